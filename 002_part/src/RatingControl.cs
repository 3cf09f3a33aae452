/*
 * Counts launches and returns from pause in viewed.ball, stored as "viewed=N". At counts 3, 10,
 * 25, 50 and 100 it shows a full-screen "Do You like this game?" prompt, either in the Menu or in
 * _Score once name entry is done. "Yes" sets the count to 101, which stops further counting, and
 * opens HTTP_GAME shortly after. The static ratingActive copies the prompt state on each Update so
 * other scripts can hold back their input.
 */
using System;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RatingControl : MonoBehaviour
{
    public GUISkin mySkin;

    public GUISkin mySkin_small;

    [NonSerialized]
    public static string HTTP_GAME = string.Empty;

    private bool showRating;

    private int setGUIStyle;

    private int viewed;

    private bool changeView;

    private string kiir;

    [NonSerialized]
    public static bool ratingActive;

    public RatingControl() : base()
    {
        kiir = string.Empty;
    }

    public virtual void Awake() => UnityEngine.Object.DontDestroyOnLoad(transform.gameObject);

    public virtual void Start()
    {
        // A 480-pixel-wide screen gets the small skin and a divisor of 2, which halves the fixed
        // GUI sizes.
        if (Screen.width == 480)
            setGUIStyle = 2;
        else
            setGUIStyle = 1;
        var text = SaveLoadData.LoadDataFromFile(GameSettings.ApplicationDir + "/../../Documents", "viewed.ball");
        // An empty read is treated as a missing file: the count starts at 0 and the file is
        // created, so the first launch counts as 1.
        if (text == string.Empty)
        {
            text = "viewed=0";
            SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents", "viewed.ball", text);
        }

        var fields = text.Split('=');
        viewed = UnityBuiltins.parseInt(fields[1]);
        viewed++;
        kiir = "viewed: " + viewed;
        if (viewed == 3 || viewed == 10 || viewed == 25 || viewed == 50 || viewed == 100) showRating = true;
        changeView = true;
        HTTP_GAME = "http://gamehs.example/szavazas/skyrex.html";
    }

    public virtual void OnGUI()
    {
        if (Screen.width == 480)
            GUI.skin = mySkin_small;
        else
            GUI.skin = mySkin;
        if (showRating && (Application.loadedLevelName == "Menu" || Application.loadedLevelName == "_Score" && getName.getNameisDone))
        {
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
            // The layout uses integer maths to centre a 500-by-200 block, scaled by the divisor.
            // On a 480x320 screen with divisor 2, top = 160 - 50 = 110 and left = 240 - 125 = 115.
            var top = Screen.height / 2 - 100 / setGUIStyle;
            var left = Screen.width / 2 - 250 / setGUIStyle;
            GUI.Label(new Rect(left + 150 / setGUIStyle, top / setGUIStyle, 300 / setGUIStyle, 30 / setGUIStyle), "Do You like this game?");
            if (GUI.Button(new Rect(left, top + 70 / setGUIStyle, 250 / setGUIStyle, 70 / setGUIStyle), "Yes"))
            {
                showRating = false;
                viewed = 101;
                CancelInvoke("OpenLink");
                // Opening the link is deferred by 0.2 s, and CancelInvoke first leaves at most one
                // pending call however often the button is clicked.
                Invoke("OpenLink", 0.2f);
                changeView = true;
            }

            // "No" only hides the prompt and leaves the count unchanged, so the prompt shows again
            // at the next threshold.
            if (GUI.Button(new Rect(left + 300 / setGUIStyle, top + 70 / setGUIStyle, 250 / setGUIStyle, 70 / setGUIStyle), "No")) showRating = false;
        }
    }

    public virtual void Update()
    {
        if (changeView && viewed <= 101)
        {
            // Persists up to 101, the answered state, and saves at most once per change; the
            // launch after an answer counts 102, which is not written.
            SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents", "viewed.ball", "viewed=" + viewed);
            changeView = false;
        }

        ratingActive = showRating;
    }

    public virtual void OnApplicationPause(bool status)
    {
        // A status of false means the app is returning to the foreground. Each return counts like
        // a launch until the count reaches 100.
        if (!status && viewed < 100)
        {
            print("Eloterben");
            viewed++;
            if (viewed == 3 || viewed == 10 || viewed == 25 || viewed == 50 || viewed == 100) showRating = true;
            changeView = true;
        }
    }

    public virtual void OpenLink() => Application.OpenURL(HTTP_GAME);

    public virtual void Main()
    {
    }
}
