/*
 * A variant of the rating prompt that uses the same viewed.ball file, with a default of
 * "viewed=1". It fetches its link at startup and draws a counter label with a "Reset for test"
 * button. The prompt shows on _Score after name entry while PlayerLevel is "Level1", the count is
 * below 100 and no level is loading. "Yes" sets the count to 101, saves it and opens the link.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityScript.Lang;

[Serializable]
public class RatingControl_Lite : MonoBehaviour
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

    public RatingControl_Lite() : base()
    {
        kiir = string.Empty;
    }
    public virtual void Awake() => UnityEngine.Object.DontDestroyOnLoad(transform.gameObject);

    /// <summary>
    /// Start runs as a coroutine: it reads and increments the count, so a fresh file counts the
    /// first launch as 2, then waits on the download. The count is not saved here, so only an
    /// answer or the reset button writes it.
    /// </summary>
    public virtual IEnumerator Start()
    {
        if (Screen.width == 480)
            setGUIStyle = 2;
        else
            setGUIStyle = 1;
        var saveFileText = SaveLoadData.LoadDataFromFile(GameSettings.ApplicationDir + "/../../Documents", "viewed.ball");
        if (saveFileText == string.Empty)
        {
            saveFileText = "viewed=1";
            SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents", "viewed.ball", saveFileText);
        }

        var split = saveFileText.Split('=');
        viewed = UnityBuiltins.parseInt(split[1]);
        viewed++;
        var www = new WWW("http://www.publisher.example/forward/escape_from_cyborgia.txt");
        yield return www;
        // Only an absolute http or https address replaces HTTP_GAME. Empty, missing or other text
        // leaves the previous value, which starts out empty.
        var link = www.text == null ? string.Empty : www.text.Trim();
        Uri uri;
        if (Uri.TryCreate(link, UriKind.Absolute, out uri) && (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps))
            HTTP_GAME = link;
    }

    public virtual void OnGUI()
    {
        if (Screen.width == 480)
            GUI.skin = mySkin_small;
        else
            GUI.skin = mySkin;
        GUI.Label(new Rect(450 / setGUIStyle, 20, 200 / setGUIStyle, 30 / setGUIStyle), "viewed: " + viewed + " , " + showRating);
        if (GUI.Button(new Rect(450 / setGUIStyle + 200 / setGUIStyle, 10, 200 / setGUIStyle, 50 / setGUIStyle), "Reset for test"))
        {
            // Sets the count to 1, which the next Update saves, so the prompt can show again.
            viewed = 1;
            changeView = true;
        }

        if (viewed < 100 && Application.loadedLevelName == "_Score" && getName.getNameisDone && GamePoints.PlayerLevel == "Level1" && !Application.isLoadingLevel)
        {
            // This ratingActive is a separate field from RatingControl.ratingActive. Update resets
            // it to showRating, which this class never sets true, so the true set here lasts only
            // until the next Update.
            ratingActive = true;
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
            GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
            var top = Screen.height / 2 - 100 / setGUIStyle;
            var left = Screen.width / 2 - 250 / setGUIStyle;
            GUI.Label(new Rect(left + 150 / setGUIStyle, top / setGUIStyle, 300 / setGUIStyle, 30 / setGUIStyle), "Do You like this game?");
            if (GUI.Button(new Rect(left + 150 / setGUIStyle, top + 70 / setGUIStyle, 250 / setGUIStyle, 70 / setGUIStyle), "Yes"))
            {
                showRating = false;
                viewed = 101;
                CancelInvoke("OpenLink");
                Invoke("OpenLink", 0.2f);
                changeView = true;
            }
        }
    }

    public virtual void Update()
    {
        if (changeView && viewed <= 101)
        {
            SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents", "viewed.ball", "viewed=" + viewed);
            changeView = false;
        }

        ratingActive = showRating;
    }

    public virtual void OpenLink() => Application.OpenURL(HTTP_GAME);

    public virtual void Main()
    {
    }
}
