using System;
using UnityEngine;

/// <summary>
/// Opens the high score scene from the score screen unless the rating prompt is showing.
/// </summary>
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
        var x = true;
        // Blocks taps through the rating overlay; reads RatingControl, not the Lite flag.
        if (!RatingControl.ratingActive)
        {
            var num = Input.GetKey(KeyCode.UpArrow);
            if (num)
                Application.LoadLevel("_HighScore");
            else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended && getName.getNameisDone == x)
            {
                ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                Debug.DrawLine(ray.origin, ray.origin + ray.direction * 10);
                if (Physics.Raycast(ray.origin, ray.direction * 10, out hit) || num)
                    if (hit.transform.name == "HighScore") Application.LoadLevel("_HighScore");
            }
        }
    }

    public virtual void Main()
    {
    }
}
