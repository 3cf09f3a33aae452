/*
 * Returns to the menu through the Loading scene when the down arrow is held or a single touch ends
 * on an object named "Back". Both paths set ControlLoading.levelId to "Menu" before calling
 * LoadLevel, so the static already holds the target when the Loading scene starts.
 */
using System;
using UnityEngine;

[Serializable]
public class GameEndBack : MonoBehaviour
{
    private RaycastHit hit;

    private Ray ray;

    public GameEndBack() : base()
    {
    }

    public virtual void Update()
    {
        var downPressed = Input.GetKey(KeyCode.DownArrow);
        if (downPressed)
        {
            ControlLoading.levelId = "Menu";
            Application.LoadLevel("Loading");
        }
        else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended)
        {
            ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
            Debug.DrawLine(ray.origin, ray.origin + ray.direction * 10);
            if (Physics.Raycast(ray.origin, ray.direction * 10, out hit) || downPressed)
                if (hit.transform.name == "Back")
                {
                    ControlLoading.levelId = "Menu";
                    Application.LoadLevel("Loading");
                }
        }
    }

    public virtual void Main()
    {
    }
}
