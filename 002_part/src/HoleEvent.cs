/*
 * Any object entering this trigger turns plane's collider into a trigger, so plane stops blocking.
 */
using System;
using UnityEngine;

[Serializable]
public class HoleEvent : MonoBehaviour
{
    public GameObject plane;

    public new void OnTriggerEnter(Collider other)
    {
        plane.collider.isTrigger = true;
    }
}
