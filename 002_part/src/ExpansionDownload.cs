using UnityEngine;

/// <summary>
/// Opens the scene that the loading screen hands on once its wait is over.
/// </summary>
public class ExpansionDownload {

	public static void LoadLevel (string levelName){
		Application.LoadLevel(levelName);
	}
}
