/*
 * Moves a slider knob along X that controls music volume, effect volume or sensitivity, chosen by
 * the object's name. Awake places the knob from the current setting. Update applies the offset and
 * the save and cancel flags that are set from outside. LateUpdate writes the setting back from the
 * knob's position every frame, so changes take effect while dragging.
 */
using System;
using UnityEngine;

[Serializable]
public class ScrollControl : MonoBehaviour
{
    public Vector2 limitX;

    public float offset;

    public bool save;

    public bool cancel;

    private float defaultX;

    private float defaultX2;

    public ScrollControl() : base()
    {
    }

    public virtual void Awake()
    {
        // Volumes map by square root: 25 gives sqrt(0.25) = 0.5, halfway between limitX.y (volume
        // 0) and limitX.x (volume 100). Sensitivity maps linearly, with 140 at limitX.y and 60 at
        // limitX.x.
        if (transform.name == "scroll_Music") defaultX = Mathf.Sqrt(GameSettings.musicVolume / 100) * (limitX.x - limitX.y) + limitX.y;
        if (transform.name == "scroll_Effect") defaultX = Mathf.Sqrt(GameSettings.soundVolume / 100) * (limitX.x - limitX.y) + limitX.y;
        if (transform.name == "scroll_Sensitive") defaultX = (140 - GameSettings.sensitivity) / 80 * (limitX.x - limitX.y) + limitX.y;
        defaultX2 = defaultX;
        transform.position = new Vector3(defaultX, transform.position.y, transform.position.z);
    }

    public virtual void Update()
    {
        if (cancel)
        {
            // defaultX2 is set only in Awake, so cancel returns the knob to its position at load,
            // not to the last save.
            defaultX = defaultX2;
            transform.position = new Vector3(defaultX, transform.position.y, transform.position.z);
            offset = 0;
            cancel = false;
            print("cancel");
        }
        else if (save)
        {
            defaultX = transform.position.x;
            offset = 0;
            save = false;
        }
        else if (offset != 0)
        {
            var x = defaultX + offset;
            // The clamp treats limitX.x as the lower bound and limitX.y as the upper one.
            if (!(x >= limitX.x)) x = limitX.x;
            if (!(x <= limitX.y)) x = limitX.y;
            transform.position = new Vector3(x, transform.position.y, transform.position.z);
        }
    }

    public virtual void LateUpdate()
    {
        float sliderValue;
        if (transform.name == "scroll_Music")
        {
            // This inverts Awake's mapping: the fraction is rounded to a whole percent and
            // squared. A knob at the halfway point gives 50, then 0.25, then a volume of 25.
            sliderValue = Mathf.Round((transform.position.x - limitX.y) / (limitX.x - limitX.y) * 100);
            sliderValue = Mathf.Pow(sliderValue / 100, 2);
            GameSettings.musicVolume = sliderValue * 100;
        }

        if (transform.name == "scroll_Effect")
        {
            sliderValue = Mathf.Round((transform.position.x - limitX.y) / (limitX.x - limitX.y) * 100);
            sliderValue = Mathf.Pow(sliderValue / 100, 2);
            GameSettings.soundVolume = sliderValue * 100;
        }

        if (transform.name == "scroll_Sensitive") GameSettings.sensitivity = 140 - Mathf.Round((transform.position.x - limitX.y) / (limitX.x - limitX.y) * 80);
    }

    public virtual void Main()
    {
    }
}
