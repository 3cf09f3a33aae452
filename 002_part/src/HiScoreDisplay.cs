/*
 * Opens the "_HighScore" scene when the up arrow is held or a single touch ends on an object named
 * "HighScore".
 */
using System;
using UnityEngine;

[Serializable]
public class HiScoreDisplay : MonoBehaviour
{
    private RaycastHit hit;

    private Ray ray;

    public HiScoreDisplay() : base()
    {
    }

    public virtual void Update()
    {
        // Input is ignored while RatingControl's prompt is up. Touches also wait for
        // getName.getNameisDone, so a tap during name entry does not leave the scene.
        if (!RatingControl.ratingActive)
        {
            var upPressed = Input.GetKey(KeyCode.UpArrow);
            if (upPressed)
                Application.LoadLevel("_HighScore");
            else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended && getName.getNameisDone)
            {
                ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                Debug.DrawLine(ray.origin, ray.origin + ray.direction * 10);
                if (Physics.Raycast(ray.origin, ray.direction * 10, out hit) || upPressed)
                    if (hit.transform.name == "HighScore") Application.LoadLevel("_HighScore");
            }
        }
    }

    public virtual void Main()
    {
    }
}
