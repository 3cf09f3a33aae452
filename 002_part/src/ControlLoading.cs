/*
 * Shows a loading screen whose Hatter texture is chosen by the static levelId: "Menu", "Story", or
 * any other value for the game image. Start also resets the time scale and fixed step and unloads
 * unused assets. Once waitingTime seconds have passed, Update calls ExpansionDownload.LoadLevel
 * with levelId on every frame.
 */
using System;
using UnityEngine;

[Serializable]
public class ControlLoading : MonoBehaviour
{
	[NonSerialized]
	public static string levelId = "Menu";

	public float waitingTime = 2f;

	private float startTime;

	public virtual void Start()
	{
		string text = levelId;
		if (text == "Menu")
		{
			GameObject.Find("Hatter").renderer.material.mainTexture = (Texture2D)Resources.Load("loading_menu", typeof(Texture2D));
		}
		else if (text == "Story")
		{
			GameObject.Find("Hatter").renderer.material.mainTexture = (Texture2D)Resources.Load("loading_story", typeof(Texture2D));
		}
		else
		{
			GameObject.Find("Hatter").renderer.material.mainTexture = (Texture2D)Resources.Load("loading_game", typeof(Texture2D));
		}
		startTime = Time.time;
		Time.timeScale = 1f;
		Time.fixedDeltaTime = 0.01f;
		Resources.UnloadUnusedAssets();
	}

	public virtual void Update()
	{
		if (!(Time.time - startTime <= waitingTime))
		{
			ExpansionDownload.LoadLevel(levelId);
		}
	}
}
