// The host's part for one play-through: it builds the scenes that the game's scene files held,
// starts at the loading screen and drives frames, keys and collision messages on the engine
// stand-in (stubs/UnityEngine), then prints what the game did.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	/// <summary>
	/// Components are added in the order given, so within one object that order is also the order
	/// in which their Awake, Start and per-frame messages arrive. The "Name entry" and
	/// "GameSettings" objects of the score scene depend on this.
	/// </summary>
	static GameObject Make(string name, Vector3 at, params Type[] components)
	{
		GameObject go = new GameObject(name);
		go.transform.position = at;
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	/// <summary>
	/// The message goes straight to the receiving object's scripts. Its contact point is that
	/// object's own position, with the normal pointing up. DontRequireReceiver lets an object that
	/// has no handler for the message take it without complaint.
	/// </summary>
	static void Hit(GameObject go, string message, GameObject other)
	{
		go.SendMessage(message, new Collision(other, Vector3.zero, new ContactPoint(go.transform.position, Vector3.up)), SendMessageOptions.DontRequireReceiver);
	}

	// The HUD's prefab and skins, which the game kept under Resources.
	static void RegisterHud()
	{
		// The HUD is built inside Engine.Prefab, so the parts that Make hangs under it are prefab
		// objects too. None of them runs until something clones it, and Resources.Load("GUI")
		// returns it.
		Engine.Register("GUI", Engine.Prefab(() =>
		{
			GameObject gui = new GameObject("GUI");
			gui.AddComponent<AudioSource>().clip = new AudioClip("counter", 0.5f);
			foreach (string part in new[] { "checkpoint", "slowmotion", "zoom", "pause", "reset", "checkpoint_reset", "bg_time", "bg_points" })
				Make(part, Vector3.zero, typeof(GUITexture)).transform.parent = gui.transform;
			return gui;
		}));
		// Each skin is an empty GUISkin that carries only its name, registered so that
		// Resources.Load finds it under that name.
		foreach (string skin in new[] { "GUISkin_small", "GUISkin_small_point_red", "GUISkin_small_point_green", "GUISkin_normal", "GUISkin_normal_point_red", "GUISkin_normal_point_green" })
		{
			GUISkin s = new GUISkin();
			s.name = skin;
			Engine.Register(skin, s);
		}
	}

	// A tap on a key of the score screen's keyboard, seen through its camera (5 units to half the screen's height).
	static void Tap(string key)
	{
		// The tap is placed in screen pixels on the default 1024×768 screen. A scene unit is 384/5
		// pixels, measured from the screen's centre. The "N" key at (1, 2) lands at (588.8,
		// 537.6).
		Vector3 at = GameObject.Find("Keyboard/" + key).transform.position;
		// The touch is given in its Ended phase, so the tap counts as a finished press in the
		// single frame that follows.
		Input.touches = new[] { new UnityEngine.Touch(new Vector2(512 + at.x * 384 / 5, 384 + at.y * 384 / 5), TouchPhase.Ended, Vector2.zero) };
		Engine.Frame();
	}

	/// <summary>
	/// The server lives only for the run. Because highscore_url is set before Play, the score posts
	/// go to its in-memory table rather than anywhere else.
	/// </summary>
	public static void Main()
	{
		using (GameServer server = new GameServer())
		{
			HighScore.highscore_url = server.Url + "highscore.php";
			Play();
		}
	}

	static void Play()
	{
		// A fresh data folder for each run means earlier saves and the PlayerPrefs file cannot
		// change the stars, points or rank printed below.
		Application.persistentDataPath = Path.Combine(Path.GetTempPath(), "ball3d-example");
		if (Directory.Exists(Application.persistentDataPath)) Directory.Delete(Application.persistentDataPath, true);
		RegisterHud();
		// These two prefabs are handed to the HUD and the power-up, which clone them as checkpoint
		// markers and as the pickup effect.
		GameObject checkpoint = Engine.Prefab(() => new GameObject("Checkpoint"));
		GameObject sparkle = Engine.Prefab(() => new GameObject("Sparkle"));
		Engine.Scene("Loading", () =>
		{
			Make("Hatter", Vector3.zero, typeof(Renderer));
			Make("Loader", Vector3.zero, typeof(ControlLoading));
		});
		Engine.Scene("Level1", () =>
		{
			Make("GameSettings", Vector3.zero, typeof(SaveLoadData), typeof(GameSettings));
			Make("Floor", Vector3.zero, typeof(Collider)).tag = "palya";
			GameObject ball = Make("Ball", new Vector3(0, 1, 0), typeof(Rigidbody), typeof(Collider), typeof(AudioSource), typeof(Move), typeof(Ball), typeof(Respawn));
			ball.tag = "Player";
			GameObject camera = Make("Main Camera", new Vector3(0, 20, 0), typeof(Camera), typeof(Follow));
			camera.tag = "MainCamera";
			camera.GetComponent<Follow>().target = ball.transform;
			camera.GetComponent<Follow>().birdView = new Vector3(0, 20, 0);
			GameObject star = Make("PowerUp", new Vector3(4, 1, 0), typeof(AudioSource), typeof(PowerUp));
			star.GetComponent<PowerUp>().PowerUpValue = 500;
			star.GetComponent<PowerUp>().FXPrefab = sparkle;
			Make("LevelEnd", new Vector3(8, 1, 0), typeof(LeveleEnd)).GetComponent<LeveleEnd>().LoadLevel = "Level2";
			Make("HUD", Vector3.zero, typeof(create_gui)).GetComponent<create_gui>().checkpoint = checkpoint;
		});
		Engine.Scene("_Score", () =>
		{
			Make("Main Camera", new Vector3(0, 0, -10), typeof(Camera)).tag = "MainCamera";
			GameObject keyboard = new GameObject("Keyboard");
			Make("Name", Vector3.zero, typeof(TextMesh)).transform.parent = keyboard.transform;
			string[] keys = { "A", "N", "ok", "shift" };
			for (int i = 0; i < keys.Length; i++)
				Make(keys[i], new Vector3(i, 2, 0), typeof(Renderer), typeof(Collider)).transform.parent = keyboard.transform;
			foreach (string shown in new[] { "NextLevel", "HighscoreText", "ReaplyText" })
				Make(shown, new Vector3(0, -3, 0), typeof(Renderer));
			// GameSettings reloads the saves and reopens the name entry: it starts after getName and
			// before HighScoreNetRefresh rates the run.
			Make("Name entry", Vector3.zero, typeof(getName));
			Make("GameSettings", Vector3.zero, typeof(SaveLoadData), typeof(GameSettings));
			Make("Score", Vector3.zero, typeof(HighScore), typeof(HighScoreNetRefresh), typeof(NextLevel));
			Make("Stars", new Vector3(0, -2, 0), typeof(Renderer), typeof(TextMesh), typeof(Stars));
			Make("HiPosition", new Vector3(0, -1, 0), typeof(Renderer), typeof(TextMesh), typeof(HiPosition));
		});

		// ControlLoading reads the level to open from here. It has to be set before the loading
		// scene starts.
		ControlLoading.levelId = "Level1";
		Engine.LoadNow("Loading");
		Console.WriteLine("Scene: " + Application.loadedLevelName);
		while (Application.loadedLevelName == "Loading") Engine.Frame();
		Console.WriteLine("Scene: " + Application.loadedLevelName);

		GameObject player = GameObject.Find("Ball");
		// 3.2 s at the default 0.02 s step is 160 frames, which is long enough to pass the intro
		// before steering starts.
		Engine.Run(3.2f);
		Console.WriteLine("Intro over; the ball is at " + player.transform.position);
		// Frame by frame, so that each collision is sent in the frame the ball reaches its object.
		Input.KeyDown(KeyCode.RightArrow);
		// The loop stops in the first frame that puts the ball at x ≥ 4, the power-up's position.
		// At 50 frames per second, frame / 50f is the elapsed time, so frame 25 prints 0.5 s. A
		// line is printed every fifth frame.
		for (int frame = 1; player.transform.position.x < 4; frame++)
		{
			Engine.Frame();
			if (frame % 5 == 0) Console.WriteLine("Steering right, " + frame / 50f + " s: ball at " + player.transform.position);
		}
		Input.KeyUp(KeyCode.RightArrow);
		Hit(GameObject.Find("PowerUp"), "OnCollisionEnter", player);
		Console.WriteLine("Power-up taken at " + player.transform.position + ": LevelPoints " + GamePoints.LevelPoints);
		while (player.transform.position.x < 8) Engine.Frame();
		Console.WriteLine("Ball at the level end: " + player.transform.position + ", PlayerTime " + GamePoints.PlayerTime + " s");
		Hit(GameObject.Find("LevelEnd"), "OnCollisionEnter", player);
		// The level that the collision asks for is loaded at the end of this frame. The scene name
		// is therefore read after it.
		Engine.Frame();
		Console.WriteLine("Scene: " + Application.loadedLevelName + " (level " + GamePoints.PlayerLevel + ", next " + GamePoints.PlayerNextLevel + ")");
		// Start of the newly loaded scene's scripts runs at the beginning of this second frame.
		// Only after that are the stars and points read.
		Engine.Frame();
		Console.WriteLine("Stars " + GamePoints.PlayerStars + ", points with the time bonus " + GamePoints.LevelPoints + ", local rank " + GamePoints.PlayerPosition);
		foreach (string key in new[] { "A", "N", "N", "ok" }) Tap(key);
		Console.WriteLine("Name typed on the keyboard: " + GamePoints.PlayerName);
		// WWW requests complete on a background task, and a coroutine waiting on one resumes only
		// in a frame after it is done. The loop therefore polls for up to 10 s of real time, with
		// a short sleep between frames.
		DateTime end = DateTime.Now.AddSeconds(10);
		while (!GamePoints.ScoreStored && DateTime.Now < end)
		{
			System.Threading.Thread.Sleep(5);
			Engine.Frame();
		}
		// The server's reply has one line per entry, so it is flattened onto one line for
		// printing.
		Console.WriteLine("Rank from the high-score server: " + GamePoints.PlayerPosition + " (" + HighScore.resultData.Replace("\n", " ").Trim() + ")");
		Console.WriteLine("Files written: " + string.Join(", ", Array.ConvertAll(Directory.GetFiles(Application.persistentDataPath), Path.GetFileName)));
	}
}
