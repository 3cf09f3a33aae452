/*
 * Restarts the current level while no rating is active, either on the left arrow key or when a
 * single touch ends on the object named Reaply. The touch path also waits until name entry is
 * done. Both paths zero the level score, derive the level id from GamePoints.PlayerLevel and load
 * the Loading scene.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class Reaply : MonoBehaviour
{
    private RaycastHit hit;

    private Ray ray;

    public string[] data;

    public virtual void Update()
    {
        if (!RatingControl.ratingActive)
        {
            bool leftPressed = Input.GetKey(KeyCode.LeftArrow);
            if (leftPressed)
            {
                GamePoints.LevelPoints = 0;
                // "Level"[4] is the lowercase l, so splitting a value like "Level3" gives "Leve"
                // and "3". data[1] with the prefix added back is "Level3" again.
                this.data = GamePoints.PlayerLevel.Split(new char[] { "Level"[4] });
                ControlLoading.levelId = RuntimeServices.op_Addition("Level", this.data[1]);
                Application.LoadLevel("Loading");
            }
            else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended && getName.getNameisDone == true)
            {
                this.ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                Debug.DrawLine(this.ray.origin, this.ray.origin + this.ray.direction * 10f);
                // The hit object's name decides whether the touch means replay.
                if (Physics.Raycast(this.ray.origin, this.ray.direction * 10f, out this.hit) || leftPressed)
                {
                    if (this.hit.transform.name == "Reaply")
                    {
                        GamePoints.LevelPoints = 0;
                        this.data = GamePoints.PlayerLevel.Split(new char[] { "Level"[4] });
                        ControlLoading.levelId = RuntimeServices.op_Addition("Level", this.data[1]);
                        Application.LoadLevel("Loading");
                    }
                }
            }
        }
    }

    public virtual void Main()
    {
    }
}
