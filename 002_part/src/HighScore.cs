/*
 * Sends high score requests to a web script. HighScoreSet and HighScoreGet only fill the static
 * request fields and raise upload. The next Update of an instance starts the Uploading coroutine,
 * which posts the fields as a form. When the reply arrives, it stores the text or an error message
 * in resultData and sets resultIsDone for callers to poll.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class HighScore : MonoBehaviour {

	public static string game_id = "teszt";

	public static string highscore_url = "http://highscores.example/highscore.php";
	
	public static string resultData = "";
	
	public static string action;
	
	public static string playerName;
	
	public static int level;
	
	public static int score;
	
	public static int star;

	public static bool upload = false;

	public static bool resultIsDone = false;

	public static void HighScoreSet(object _level, object _playerName, object _score, object _star)
	{
		action = "set_score";
		// Convert.ToInt32 gives 0 for null and throws for text that is not a number.
		level = System.Convert.ToInt32(_level);
		playerName = System.Convert.ToString(_playerName);
		score = System.Convert.ToInt32(_score);
		star = System.Convert.ToInt32(_star);
		upload = true;
		resultIsDone = false;
		resultData = "";
	}

	public static void HighScoreGet(object _level)
	{
		action = "get_score";
		level = System.Convert.ToInt32(_level);
		playerName = "";
		score = 0;
		star = 0;
		upload = true;
		resultIsDone = false;
		resultData = "";
	}

	
	
	public virtual void Update ()
	{
		if(upload)
		{
			// The coroutine builds its form before its first yield, so two calls in one frame send
			// one request with the fields the later call left.
			StartCoroutine(Uploading());
			upload = false;
		}
	}
	
	
	public virtual IEnumerator Uploading () {
		
	// Create a form object for sending high score data to the server
	WWWForm form = new WWWForm();
	form.AddField( "action", action );
	form.AddField( "game_id", game_id ); // The name of the game
	form.AddField( "level", level );
	form.AddField( "name", playerName ); // The name of the player
	form.AddField( "score", score ); // The score
	form.AddField( "star", star );
	// Create a download object
	WWW download = new WWW(highscore_url, form);

	// Wait until the download is done
	yield return download;
	
	if(!string.IsNullOrEmpty(download.error)) {
		resultData = "Error downloading: " + download.error;
	} else {
		resultData = download.text;
	
	}
	
	resultIsDone = true;
	
	}
}
