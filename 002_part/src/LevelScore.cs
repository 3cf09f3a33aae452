/*
 * Each GUI pass draws aTexture once for every resolution in Screen.resolutions, sized to that
 * resolution, shifted 100 pixels left and scaled to fit without alpha blending.
 */
using System;
using UnityEngine;

[Serializable]
public class LevelScore : MonoBehaviour
{
    public Texture aTexture;

    public new void OnGUI()
    {
        Resolution[] screenResolutions = Screen.resolutions;
        foreach (Resolution resolution in screenResolutions)
        {
            GUI.DrawTexture(new Rect(-100, 0, resolution.width, resolution.height), aTexture, ScaleMode.ScaleToFit, false);
        }
    }
}
