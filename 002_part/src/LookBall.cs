/*
 * Turns this object every frame so its forward axis points at target.
 */
using System;
using UnityEngine;

[Serializable]
public class LookBall : MonoBehaviour
{
    public Transform target;

    public new void Update()
    {
        transform.LookAt(target.position);
    }
}
