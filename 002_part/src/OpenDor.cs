using System;
using UnityEngine;

[Serializable]
public class OpenDor : MonoBehaviour
{
    public Transform distanceObject;
    public int EnableDistant = 15;
    public AudioClip Sound;
    public int doorCooldown;

    public new void Update()
    {
        if (distanceObject)
        {
            float res = Vector3.Distance(distanceObject.position, gameObject.transform.position);
            // Fires once distanceObject is within EnableDistant, boundary included. Nothing here
            // lowers doorCooldown, so the door plays once until something resets it to 0. The
            // object needs an AudioSource and an EndDoorOpen animation clip.
            if (!(res > EnableDistant) && doorCooldown == 0)
            {
                Transform transform = gameObject.transform;
                transform.audio.PlayOneShot(Sound);
                transform.animation.Play("EndDoorOpen");
                doorCooldown = 10;
            }
        }
    }
}
