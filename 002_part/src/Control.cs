/*
 * Shows an up button that moves the object named Player(Clone) to (0, 5, 0) each time it is
 * clicked.
 */
using System;
using UnityEngine;

[Serializable]
public class Control : MonoBehaviour
{
    public Control()
    {
    }

    public virtual void OnGUI()
    {
        if (GUI.Button(new Rect(20f, 100f, 50f, 50f), "up"))
        {
            // No player may have been spawned yet.
            GameObject player = GameObject.Find("Player(Clone)");
            if (player)
                player.transform.position = new Vector3(0f, 5f, 0f);
        }
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
