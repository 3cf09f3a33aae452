// The score screen as its scene held it: a camera looking at the on-screen keyboard and the result
// texts, and the result's scripts in their start order: getName, GameSettings, the high-score objects.
using System;
using UnityEngine;

static class ScoreScene
{
	public static void ClearStatics()
	{
		GamePoints.ScoreStored = false;
		GamePoints.PlayerName = "";
		GamePoints.PlayerPosition = "36";
		string[] names = { "---", "---", "---", "---", "---", "---", "---", "---", "---", "---" };
		for (int i = 1; i <= 10; i++)
			typeof(GamePoints).GetField("Hs" + i).SetValue(null, i + ";" + names[i - 1] + ";" + (110 - i * 10) + ";1");
		HighScore.resultData = "";
		HighScore.resultIsDone = HighScore.upload = false;
		RatingControl.ratingActive = false;
		GameStore.levelPack = false;
		GameCenterBinding.available = GameCenterBinding.authenticated = false;
		GameCenterBinding.calls.Clear();
	}

	/// <summary>A tap ending on the named object, in a frame of dt seconds.</summary>
	public static void Tap(string path, float dt = 0.02f)
	{
		Vector2 at = Host.ScreenOf(GameObject.Find(path).transform.position);
		Host.Touch(at.x, at.y, TouchPhase.Ended);
		Engine.Frame(dt);
	}

	static GameObject Key(string name, float x, float y, Transform parent = null)
	{
		GameObject key = new GameObject(name);
		key.AddComponent<Renderer>();
		key.AddComponent<Collider>();
		key.transform.position = new Vector3(x, y, 0);
		if (parent != null) key.transform.parent = parent;
		return key;
	}

	static void Text(string name, Type script)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Renderer>();
		go.AddComponent<TextMesh>();
		if (script != null) go.AddComponent(script);
	}

	/// <summary>The score screen, built and run one frame; the high scores go to the given url.</summary>
	public static void Build(string url)
	{
		HighScore.highscore_url = url;
		Engine.Build(() =>
		{
			Host.MainCamera(-10);
			GameObject keyboard = new GameObject("Keyboard");
			GameObject name = new GameObject("Name");
			name.AddComponent<TextMesh>();
			name.transform.parent = keyboard.transform;
			string keys = "ANS";
			for (int i = 0; i < keys.Length; i++) Key(keys[i].ToString(), -4 + i, 2, keyboard.transform);
			Key("shift", -4, 1, keyboard.transform);
			Key("space", -3, 1, keyboard.transform);
			Key("del", -2, 1, keyboard.transform);
			Key("ok", -1, 1, keyboard.transform);
			Key("Next", 3, -3);
			Key("Reaply", -3, -3);
			Key("HighScore", 0, -3);
			Key("NextLevel", 3, -2);
			Key("HighscoreText", 0, -2);
			Key("ReaplyText", -3, -2);
			// GameSettings reloads the saves and reopens the name entry: it starts after getName and
			// before HighScoreNetRefresh rates the run.
			new GameObject("Name entry").AddComponent<getName>();
			GameObject settings = new GameObject("GameSettings");
			settings.AddComponent<SaveLoadData>();
			settings.AddComponent<GameSettings>();
			GameObject score = new GameObject("Score");
			score.AddComponent<HighScore>();
			score.AddComponent<HighScoreNetRefresh>();
			score.AddComponent<NextLevel>();
			score.AddComponent<Reaply>();
			score.AddComponent<HiScoreDisplay>();
			Text("Points", typeof(Points));
			Text("Stars", typeof(Stars));
			Text("LevelTime", typeof(LevelTime));
			Text("HiPosition", typeof(HiPosition));
			Text("PlayerName", typeof(PlayerName));
		});
		Engine.Frame();
	}
}
