/*
 * When a Player-tagged object collides, stores the current scene and the LoadLevel target in
 * GamePoints, then loads the "_Score" scene.
 */
using System;
using UnityEngine;

[Serializable]
public class LeveleEnd : MonoBehaviour
{
    public string LoadLevel = "Level";

    public new void OnCollisionEnter(Collision collision)
    {
        if (collision.gameObject.tag == "Player")
        {
            GamePoints.PlayerLevel = Application.loadedLevelName;
            GamePoints.PlayerNextLevel = LoadLevel;
            Application.LoadLevel("_Score");
        }
    }
}
