/*
 * On any collision, sets the "Take 001" animation on SelectObjectAnim1 to AnimSpeed, plays Sound
 * and swaps in matOn, recording GamePoints.PlayerTime on the first hit. OnGUI then draws
 * GuiTexture and activates CameraCount until ShowTime has passed since CurrentTime, which a
 * collision exit restamps.
 */
using System;
using UnityEngine;

[Serializable]
public class HammerAnimSpeedChange : MonoBehaviour
{
    public GameObject SelectObjectAnim1;
    public float AnimSpeed = 0.3f;
    public AudioClip Sound;
    public float SoundVolume = 1f;
    public GameObject SelectSwichObjectMaterial;
    public Material matOn;
    public GameObject CameraCount;
    public Texture GuiTexture;
    /// <summary>
    /// Becomes 1 on the first collision and stays 1; while it is 0, OnGUI only deactivates
    /// CameraCount.
    /// </summary>
    public int enable;
    public int ShowTime = 3;
    public int CurrentTime;

    public new void OnCollisionEnter()
    {
        SelectObjectAnim1.animation["Take 001"].speed = AnimSpeed;
        audio.volume = GameSettings.soundVolume / 100;
        audio.PlayOneShot(Sound);
        SelectSwichObjectMaterial.renderer.material = matOn;
        if (enable == 0)
        {
            enable = 1;
            CurrentTime = GamePoints.PlayerTime;
        }
    }

    public new void OnCollisionExit()
    {
        CurrentTime = GamePoints.PlayerTime;
    }

    public new void OnGUI()
    {
        if (GuiTexture && enable == 1 && CurrentTime + ShowTime > GamePoints.PlayerTime)
        {
            GUI.DrawTexture(new Rect(0, 50, 200, 200), GuiTexture);
            CameraCount.active = true;
        }
        else if (CameraCount)
        {
            CameraCount.active = false;
        }
    }
}
