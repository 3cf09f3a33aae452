/*
 * Plays music that survives scene loads. It cycles through menuMusics in the Menu, Loading, Story
 * and Story2 scenes and through levelMusics everywhere else. The indexes aktMenuMusic and
 * aktLevelMusic mark which list is active, and at most one of them is above -1. When the scene
 * group changes, Update starts a fade, and once the volume is near zero a clip from the other list
 * plays. Outside a fade the volume eases toward GameSettings.musicVolume / 100.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class MusicControl : MonoBehaviour
{
    public AudioClip[] menuMusics;

    public AudioClip[] levelMusics;

    private float smoothTime;

    private float yVelocity;

    private int aktMenuMusic;

    private int aktLevelMusic;

    private bool fade;

    public MusicControl() : base()
    {
        smoothTime = 0.3f;
        aktMenuMusic = -1;
        aktLevelMusic = -1;
    }

    public virtual void Awake()
    {
        // Starting at volume 0 lets the first clip fade in through the SmoothDamp at the end of
        // Update.
        UnityEngine.Object.DontDestroyOnLoad(transform.gameObject);
        audio.volume = 0;
    }

    public virtual void OnGUI()
    {
        // Time stands still while paused, so nothing eases; OnGUI sets the volume straight from
        // the slider during the pause.
        if (GameSettings.isPaused) audio.volume = GameSettings.musicVolume / 100;
    }

    public virtual void Update()
    {
        // This branch runs when a clip has ended or none has started: the index advances within
        // the current scene's list and wraps. With three menuMusics and aktMenuMusic at 2, it
        // becomes 3, exceeds 2 and wraps to 0. It is skipped during a fade, so the fade can choose
        // the clip instead.
        if (!audio.isPlaying && !fade)
        {
            if (Application.loadedLevelName == "Menu" || Application.loadedLevelName == "Loading" || Application.loadedLevelName == "Story" || Application.loadedLevelName == "Story2")
            {
                aktLevelMusic = -1;
                aktMenuMusic++;
                if (aktMenuMusic > menuMusics.Length - 1) aktMenuMusic = 0;
                audio.clip = menuMusics[aktMenuMusic];
                audio.Play();
            }
            else
            {
                aktLevelMusic++;
                aktMenuMusic = -1;
                if (aktLevelMusic > levelMusics.Length - 1) aktLevelMusic = 0;
                audio.clip = levelMusics[aktLevelMusic];
                audio.Play();
            }
        }
        else if (!fade)
        {
            // aktLevelMusic is always -1 while menu music plays, so here it becomes 0 and the fade
            // ends on the first level clip; the branch below mirrors this for menu music.
            if (Application.loadedLevelName != "Menu" && Application.loadedLevelName != "Loading" && Application.loadedLevelName != "Story" && Application.loadedLevelName != "Story2" && aktMenuMusic > -1)
            {
                aktLevelMusic++;
                aktMenuMusic = -1;
                fade = true;
                yVelocity = 0;
            }
            else if (Application.loadedLevelName == "Menu" || Application.loadedLevelName == "Loading" || Application.loadedLevelName == "Story" || Application.loadedLevelName == "Story2")
                if (aktLevelMusic > -1)
                {
                    aktLevelMusic = -1;
                    aktMenuMusic++;
                    fade = true;
                    yVelocity = 0;
                }
        }

        if (fade)
        {
            // The volume eases toward silence over about smoothTime; below 0.01 the clip is
            // swapped and fade is cleared, so the final else ramps the volume back up. yVelocity
            // is reset at each switch so one ease does not carry its speed into the next.
            audio.volume = Mathf.SmoothDamp(audio.volume, 0, ref yVelocity, smoothTime);
            if (audio.volume < 0.01f)
            {
                if (aktMenuMusic > -1)
                {
                    audio.Stop();
                    audio.clip = menuMusics[aktMenuMusic];
                    audio.Play();
                }
                else
                {
                    audio.Stop();
                    audio.clip = levelMusics[aktLevelMusic];
                    audio.Play();
                }

                fade = false;
                yVelocity = 0;
            }
        }
        else audio.volume = Mathf.SmoothDamp(audio.volume, GameSettings.musicVolume / 100, ref yVelocity, smoothTime);
    }

    public virtual void Main()
    {
    }
}
