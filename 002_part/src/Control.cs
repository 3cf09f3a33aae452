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
            GameObject.Find("Player(Clone)").transform.position = new Vector3(0f, 5f, 0f);
        }
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
