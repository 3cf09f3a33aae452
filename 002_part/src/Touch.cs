/*
 * Logs the name of the first collider hit by a ray from the camera through a single touch when
 * that touch ends, and draws the ray in the scene view.
 */
using System;
using UnityEngine;

[Serializable]
public class Touch : MonoBehaviour
{
    private RaycastHit hit;

    private Ray ray;

    public virtual void Update()
    {
        if (Input.touchCount == 1)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Ended)
            {
                this.ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                Debug.DrawLine(this.ray.origin, this.ray.origin + this.ray.direction * 10f);
                if (Physics.Raycast(this.ray.origin, this.ray.direction * 10f, out this.hit))
                {
                    Debug.Log(this.hit.transform.name);
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
