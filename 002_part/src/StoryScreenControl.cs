/*
 * Plays the story animation "Take 001" after a delay, easing its speed up from 0, and sets the
 * static animDone a set time after the animation stops. Each frame a ray from the screen centre
 * plays the sound for any "box_sound_0N" collider it newly hits. Any released click or ended touch
 * leaves for the menu through the Loading scene.
 */
using System;
using UnityEngine;

[Serializable]
public class StoryScreenControl : MonoBehaviour
{
    public float animSpeed;

    public float smoothTime;

    public float startAfterLoad;

    public float exitAfterEnd;

    public AudioClip[] sounds;

    [NonSerialized]
    public static bool animStarted;

    [NonSerialized]
    public static bool animDone;

    [NonSerialized]
    public static bool reset;

    private float speedVelocity;

    private float startTime;

    private float endTime;

    private bool setEndTime;

    private bool firstRun;

    private int aktSoundId;

    public StoryScreenControl() : base()
    {
        animSpeed = 0.025f;
        smoothTime = 0.3f;
        startAfterLoad = 2f;
        exitAfterEnd = 2f;
        firstRun = true;
    }
    static StoryScreenControl()
    {
        reset = true;
    }

    public virtual void Start()
    {
        // These statics persist across scene loads, so each Start clears them.
        animDone = false;
        animStarted = false;
        setEndTime = false;
        startTime = Time.time;
    }

    public virtual void Update()
    {
        if (animation.isPlaying)
            animation["Take 001"].speed = Mathf.SmoothDamp(animation["Take 001"].speed, animSpeed, ref speedVelocity, smoothTime);
        else if (!(Time.time <= startTime + startAfterLoad) && !animStarted)
        {
            // The animation starts at speed 0 so the SmoothDamp branch ramps it toward animSpeed
            // over about smoothTime.
            animation["Take 001"].speed = 0;
            animation.Play("Take 001");
            animStarted = true;
        }
        else if (animStarted && !setEndTime)
        {
            // Runs once the animation is no longer playing after it has started; endTime marks
            // that moment.
            endTime = Time.time;
            setEndTime = true;
        }

        if (!(Time.time <= endTime + exitAfterEnd) && setEndTime) animDone = true;
        RaycastHit hit;
        var ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
        if (Physics.Raycast(ray.origin, ray.direction * 7, out hit, 7))
        {
            var soundId = CheckObjectIsSound(hit.collider.name);
            // Zero means no sound box was hit. A repeat of the last id is skipped, so a box plays
            // only once until the ray meets a different one.
            if (soundId != 0 && soundId != aktSoundId)
            {
                aktSoundId = soundId;
                audio.volume = GameSettings.soundVolume / 100;
                audio.PlayOneShot(sounds[aktSoundId - 1]);
            }
        }

        if (!Input.GetMouseButtonUp(0) && (Input.touchCount <= 0 || Input.GetTouch(0).phase != TouchPhase.Ended)) return;
        ControlLoading.levelId = "Menu";
        Application.LoadLevel("Loading");
    }

    public virtual short CheckObjectIsSound(string name)
    {
        var soundId = 0;
        string prefix = string.Empty;
        if (name.Length == 12)
        {
            for (var i = 0; i < 11; i++) prefix = prefix + name[i];
            // "box_sound_03" has 12 characters and the prefix "box_sound_0", so the id is 3 and
            // sounds[2] plays.
            if (prefix == "box_sound_0") soundId = name[11] - '0';
        }

        return (short)soundId;
    }

    public virtual void Main()
    {
    }
}
