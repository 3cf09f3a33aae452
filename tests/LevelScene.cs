// A level as its scene file held it: settings, the ball, the HUD with its GUI prefab and skins.
using System;
using UnityEngine;

static class LevelScene
{
	/// <summary>
	/// Child names under the GUI prefab. HudTests look them up as GUI/&lt;part&gt; and read their
	/// GUITexture.
	/// </summary>
	public static readonly string[] HudParts = { "checkpoint", "slowmotion", "zoom", "pause", "reset", "checkpoint_reset", "bg_time", "bg_points" };

	/// <summary>
	/// These statics outlive a test and the tests read them, so Build sets them back to start
	/// values before any component awakes.
	/// </summary>
	public static void ClearStatics()
	{
		Move.freeze = false;
		Move.rotX = Move.rotY = Move.rotZ = 0;
		Follow.enabledBirdView = false;
		Respawn.respawn = Respawn.forceRespawn = Respawn.ballDestroying = false;
		GamePoints.LevelPoints = 0;
		GameSettings.isPaused = false;
		GameSettings.soundOn = true;
		GameSettings.soundVolume = 100;
		GameSettings.sensitivity = 100;
		GameSettings.controlID = 0;
		GameSettings.defCenter = new Vector3(0, 0, -1);
	}

	public static void Resources()
	{
		// The prefab is registered under the name GUI, with a child for every HudParts entry. Its
		// 0.5 s clip is the counter sound the score test listens for.
		Engine.Register("GUI", Engine.Prefab(() =>
		{
			GameObject gui = new GameObject("GUI");
			gui.AddComponent<AudioSource>().clip = new AudioClip("counter", 0.5f);
			foreach (string part in HudParts)
			{
				GameObject child = new GameObject(part);
				child.AddComponent<GUITexture>();
				child.transform.parent = gui.transform;
			}
			return gui;
		}));
		// Registers six skins, one for every size and kind pair, named GUISkin_<size><kind>; the
		// empty kind gives plain GUISkin_small and GUISkin_normal.
		foreach (string size in new[] { "small", "normal" })
			foreach (string kind in new[] { "", "_point_red", "_point_green" })
			{
				GUISkin skin = new GUISkin();
				skin.name = "GUISkin_" + size + kind;
				Engine.Register(skin.name, skin);
			}
	}

	public static GameObject MakeBall(Vector3 at)
	{
		GameObject ball = Host.Make("Ball");
		// Adding the components inside one Build makes them awake together once the block ends.
		Engine.Build(() =>
		{
			ball.tag = "Player";
			ball.transform.position = at;
			ball.AddComponent<Rigidbody>();
			ball.AddComponent<Collider>();
			ball.AddComponent<AudioSource>();
			ball.AddComponent<Move>();
			ball.AddComponent<Ball>().audio1 = new AudioClip("impact", 0.2f);
			Respawn respawn = ball.AddComponent<Respawn>();
			respawn.respawnPosY = -20;
		});
		return ball;
	}

	/// <summary>A fresh level: settings, a ball at (0, 1, 0), what beforeHud adds, the music and the HUD; one frame run.</summary>
	public static GameObject Build(Action<GameObject> beforeHud = null)
	{
		Host.Fresh();
		ClearStatics();
		Resources();
		Host.Make("GameSettings", typeof(SaveLoadData), typeof(GameSettings));
		GameObject ball = MakeBall(new Vector3(0, 1, 0));
		if (beforeHud != null) beforeHud(ball);
		Host.Make("Music(Clone)", typeof(AudioSource));
		// The checkpoint prefab is set on the HUD inside the same Build that makes it, before the
		// HUD awakes. HudTests look up its clone as the marker.
		GameObject checkpoint = Engine.Prefab(() => new GameObject("Checkpoint"));
		Engine.Build(() => Host.Make("HUD").AddComponent<create_gui>().checkpoint = checkpoint);
		// One frame is run so the HUD's first update has already happened when a test starts.
		Engine.Frame();
		return ball;
	}
}
