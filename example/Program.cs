// The host's part for one play-through: it builds the scenes that the game's scene files held,
// starts at the loading screen and drives frames and keys on the engine stand-in (stubs/UnityEngine).
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static void Main()
	{
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ball3d-example");
		Engine.Scene("Loading", () =>
		{
			new GameObject("Hatter").AddComponent<Renderer>();
			new GameObject("Loader").AddComponent<ControlLoading>();
		});
		Engine.Scene("Level1", () =>
		{
			GameObject camera = new GameObject("Main Camera");
			camera.tag = "MainCamera";
			camera.AddComponent<Camera>();
			GameObject settings = new GameObject("GameSettings");
			settings.AddComponent<SaveLoadData>();
			settings.AddComponent<GameSettings>();
			GameObject ball = new GameObject("Ball");
			ball.transform.position = new Vector3(0, 1, 0);
			ball.AddComponent<Rigidbody>();
			ball.AddComponent<Collider>();
			ball.AddComponent<AudioSource>();
			ball.AddComponent<Move>();
			ball.AddComponent<Ball>();
		});

		ControlLoading.levelId = "Level1";
		Engine.LoadNow("Loading");
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		while (Application.loadedLevelName == "Loading") Engine.Frame();
		Console.WriteLine("Scene: " + Application.loadedLevelName);

		GameObject player = GameObject.Find("Ball");
		Console.WriteLine("Ball starts at " + player.transform.position);
		Input.KeyDown(KeyCode.RightArrow);
		Engine.Run(1f);
		Input.KeyUp(KeyCode.RightArrow);
		Engine.Frame();
		Console.WriteLine("Ball after a second of the right arrow: " + player.transform.position);
		Console.WriteLine("Settings file: " + Path.Combine(Application.persistentDataPath, "settings.ball"));
	}
}
