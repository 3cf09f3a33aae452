using System;
using UnityEngine;

/// <summary>
/// Returns from a detail screen to the score scene by Down arrow or a tapped Back object.
/// </summary>
[Serializable]
public class Back : MonoBehaviour
{
    private RaycastHit hit;

    private Ray ray;

    public Back() : base()
    {
    }

    public virtual void Update()
    {
        var downPressed = Input.GetKey(KeyCode.DownArrow);
        if (downPressed)
            Application.LoadLevel("_Score");
        else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
            Debug.DrawLine(ray.origin, ray.origin + ray.direction * 10);
            // downPressed is always false here, since the key branch handled it; hit is only set by a hit.
            if (Physics.Raycast(ray.origin, ray.direction * 10, out hit) || downPressed)
                if (hit.transform.name == "Back") Application.LoadLevel("_Score");
        }
    }

    public virtual void Main()
    {
    }
}
