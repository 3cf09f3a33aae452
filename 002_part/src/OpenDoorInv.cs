/*
 * Each frame, while distanceObject is at least EnableDistant away and doorCooldown is 0, plays
 * Sound and the "EndDoorOpen" animation. It then sets doorCooldown to 10, which blocks repeats
 * until the value is 0 again.
 */
using System;
using UnityEngine;

[Serializable]
public class OpenDoorInv : MonoBehaviour
{
    public Transform distanceObject;
    public int EnableDistant = 15;
    public AudioClip Sound;
    public int doorCooldown;

    public new void Update()
    {
        if (distanceObject)
        {
            float distance = Vector3.Distance(distanceObject.position, gameObject.transform.position);
            if (!(distance < EnableDistant) && doorCooldown == 0)
            {
                audio.PlayOneShot(Sound);
                animation.Play("EndDoorOpen");
                doorCooldown = 10;
            }
        }
    }
}
