/*
 * On any collision, spawns FXPrefab if one is set and adds PowerUpValue to GamePoints.LevelPoints.
 * The pickup is moved to z = -10000 rather than destroyed, so its AudioSource stays alive to play
 * Sound.
 */
using System;
using UnityEngine;

[Serializable]
public class PowerUp : MonoBehaviour
{
    public int PowerUpValue = 10;
    public AudioClip Sound;
    public GameObject FXPrefab;

    public new void OnCollisionEnter()
    {
        if (FXPrefab)
        {
            Instantiate(FXPrefab, transform.position, Quaternion.identity);
        }
        GamePoints.LevelPoints += PowerUpValue;
        Vector3 position = transform.position;
        position.z = -10000;
        transform.position = position;
        audio.volume = GameSettings.soundVolume / 100;
        audio.PlayOneShot(Sound);
    }
}
