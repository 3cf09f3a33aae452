/*
 * Advances to the next level when the right arrow is held or a single touch ends on an object
 * named "Next", unless RatingControl's prompt is up. It adds LevelPoints to PlayerPoints, writes
 * the player record to Player.dat, clears LevelPoints and parses the level number from
 * PlayerNextLevel. Levels from 11 on need GameStore.levelPack. Without it the menu is loaded with
 * MainMenuControl.forceOpenMenu set; otherwise the level is loaded through the Loading scene.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class NextLevel : MonoBehaviour
{
    private RaycastHit hit;

    private Ray ray;
    public string[] data;
    public NextLevel() : base()
    {
    }

    public virtual void Update()
    {
        var num = 0;
        if (!RatingControl.ratingActive)
        {
            var rightPressed = Input.GetKey(KeyCode.RightArrow);
            if (rightPressed)
            {
                GamePoints.PlayerPoints += GamePoints.LevelPoints;
                // The record is one pipe-delimited line of name, time, points, stars and current
                // level, with a "|" at each end. Points are added first so the saved total
                // includes this level.
                var writeText = "|" + GamePoints.PlayerName + "|" + GamePoints.PlayerTime + "|" + GamePoints.PlayerPoints + "|" + GamePoints.PlayerStars + "|" + GamePoints.PlayerLevel + "|";
                SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents", "Player.dat", writeText);
                GamePoints.LevelPoints = 0;
                // "Level"[4] is the char 'l', so "Level12".Split('l') gives ["Leve", "12"];
                // data[1] is then the number, parsed to 12.
                data = GamePoints.PlayerNextLevel.Split("Level"[4]);
                num = UnityBuiltins.parseInt(data[1]);
                print(num);
                // With num 12 and no level pack the player is sent to the menu; with num 5 both
                // levelId and PlayerLevel become "Level5".
                if (num >= 11 && !GameStore.levelPack)
                {
                    ControlLoading.levelId = "Menu";
                    MainMenuControl.forceOpenMenu = true;
                }
                else
                {
                    ControlLoading.levelId = "Level" + data[1];
                    GamePoints.PlayerLevel = "Level" + data[1];
                }

                Application.LoadLevel("Loading");
            }
            else if (Input.touchCount == 1 && Input.GetTouch(0).phase == TouchPhase.Ended && getName.getNameisDone)
            {
                ray = Camera.main.ScreenPointToRay(Input.touches[0].position);
                Debug.DrawLine(ray.origin, ray.origin + ray.direction * 10);
                if (Physics.Raycast(ray.origin, ray.direction * 10, out hit) || rightPressed)
                {
                    Debug.Log(hit.transform.name);
                    if (hit.transform.name == "Next")
                    {
                        // On the touch path, a save that throws is logged and the level change
                        // goes ahead.
                        try
                        {
                            GamePoints.PlayerPoints += GamePoints.LevelPoints;
                            var writeText = "|" + GamePoints.PlayerName + "|" + GamePoints.PlayerTime + "|" + GamePoints.PlayerPoints + "|" + GamePoints.PlayerStars + "|" + GamePoints.PlayerLevel + "|";
                            SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents", "Player.dat", writeText);
                        }
                        catch (Exception exception)
                        {
                            Debug.LogException(exception);
                        }

                        GamePoints.LevelPoints = 0;
                        data = GamePoints.PlayerNextLevel.Split("Level"[4]);
                        num = UnityBuiltins.parseInt(data[1]);
                        if (num >= 11 && !GameStore.levelPack)
                        {
                            ControlLoading.levelId = "Menu";
                            MainMenuControl.forceOpenMenu = true;
                        }
                        else
                        {
                            ControlLoading.levelId = "Level" + data[1];
                            GamePoints.PlayerLevel = "Level" + data[1];
                        }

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
