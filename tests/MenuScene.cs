// The main menu as its scene held it: four menu items, the animated selector, the level, high-score,
// options, story and products panels, the news bar and the Facebook button.
using System;
using UnityEngine;

static class MenuScene
{
	/// <summary>
	/// Menu, store and binding statics outlive a test, so they are reset before the scene loads.
	/// The binding call lists are cleared so that each test sees only its own calls.
	/// </summary>
	public static void ClearStatics()
	{
		MainMenuControl.forceOpenMenu = MainMenuControl.selectedLevelEnabled = MainMenuControl.highScoreAvailable = MainMenuControl.buying = false;
		MainMenuControl.selectedLevel = -1;
		RatingControl.ratingActive = false;
		GameSettings.tryToLoginGameCenter = false;
		GameSettings.isPaused = false;
		GameStore.levelPack = GameStore.megaPack = GameStore.gotProduct = false;
		GameCenterBinding.available = GameCenterBinding.authenticated = false;
		GameCenterBinding.calls.Clear();
		StoreKitBinding.paymentsAllowed = false;
		StoreKitBinding.calls.Clear();
		ControlLevelChooser.myTouchCount = 0;
		ControlLevelChooser.myTouchPhase = "";
		ControlLevelChooser.ShowWaiting = ControlLevelChooser.ClearLoadedLevelData = false;
	}

	/// <summary>
	/// Gives a clickable scene object a renderer and a collider and places it at a world point,
	/// optionally under a parent. When clip names are given, it adds an Animation with each clip
	/// 0.3 s long.
	/// </summary>
	public static GameObject Item(string name, Vector3 at, Transform parent = null, params string[] clips)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<Renderer>();
		go.AddComponent<Collider>();
		go.transform.position = at;
		if (parent != null) go.transform.parent = parent;
		if (clips.Length > 0)
		{
			Animation a = go.AddComponent<Animation>();
			foreach (string clip in clips) a.AddClip(clip, 0.3f);
		}
		return go;
	}

	static GameObject Panel(string name, params string[] buttons)
	{
		GameObject panel = new GameObject(name);
		// The buttons are one unit apart along y = -3, starting at x = -3, so the fourth sits at x
		// = 0. The position is set before parenting, so it is also the world point Click aims at.
		for (int i = 0; i < buttons.Length; i++) Item(buttons[i], new Vector3(-3 + i, -3, 0), panel.transform);
		return panel;
	}

	public static GameObject Scroll(string name, float y, Transform parent)
	{
		GameObject knob = Item(name, new Vector3(0, y, 0), parent);
		// The knob's travel is limited to x from -2 to 2.
		knob.AddComponent<ScrollControl>().limitX = new Vector2(-2, 2);
		return knob;
	}

	/// <summary>Clicks the object at its place on the screen (the camera looks along +z from z = -5): down, then up.</summary>
	public static void Click(string path)
	{
		Vector3 at = GameObject.Find(path).transform.position;
		// ScreenOf maps one world unit to 384/5 pixels around the screen center (512, 384).
		Vector3 screen = Host.ScreenOf(at);
		// The press and the release each get their own frame, so the two edges are seen
		// separately.
		Input.MouseButton(0, true, screen);
		Engine.Frame();
		Input.MouseButton(0, false, screen);
		Engine.Frame();
	}

	/// <summary>The menu scene, loaded and run until the four items have come in.</summary>
	public static MainMenuControl Build()
	{
		Host.Fresh();
		ClearStatics();
		// Music and rating are prefabs handed to the menu control; MainMenuTests count their
		// clones after a reload.
		GameObject music = Engine.Prefab(() =>
		{
			GameObject m = new GameObject("Music");
			m.AddComponent<AudioSource>();
			MusicControl c = m.AddComponent<MusicControl>();
			c.menuMusics = new[] { new AudioClip("menu", 5) };
			c.levelMusics = new[] { new AudioClip("level", 5) };
			return m;
		});
		GameObject rating = Engine.Prefab(() =>
		{
			GameObject r = new GameObject("Rating");
			r.AddComponent<RatingControl>();
			return r;
		});
		MainMenuControl menu = null;
		// The scene is registered as a build function, so Engine.LoadNow can build it again when a
		// test reloads the menu.
		Engine.Scene("Menu", () =>
		{
			Host.MainCamera();
			GameObject facebook = new GameObject("Facebook");
			facebook.AddComponent<GUITexture>();
			GameObject news = new GameObject("News");
			news.AddComponent<ControlNewsScroll>().enabled = false;
			GameObject levels = Panel("LevelMenu", "btn_left", "btn_HighScore", "levelpack1", "btn_right");
			GameObject options = Panel("OptionsMenu", "btn_left", "btn_Calibration", "btn_Reset", "btn_right");
			Scroll("scroll_Music", 1, options.transform);
			Scroll("scroll_Effect", 0, options.transform);
			Scroll("scroll_Sensitive", -1, options.transform);
			GameObject board = Item("board", new Vector3(0, 0, 1), options.transform);
			// The board sits one unit behind the knobs, on layer 31, scaled to 40 by 10.
			board.layer = 31;
			board.transform.localScale = new Vector3(40, 10, 1);
			menu = new GameObject("MenuControl").AddComponent<MainMenuControl>();
			menu.MusicPrefab = music;
			menu.RatingPrefab = rating;
			menu.Menuitem1 = Item("Menu1", new Vector3(-3, 2, 0), null, "MenuItemIn", "MenuItemOut");
			menu.Menuitem2 = Item("Menu2", new Vector3(-1, 2, 0), null, "MenuItemIn", "MenuItemOut");
			menu.Menuitem3 = Item("Menu3", new Vector3(1, 2, 0), null, "MenuItemIn", "MenuItemOut");
			menu.Menuitem4 = Item("Menu4", new Vector3(3, 2, 0), null, "MenuItemIn", "MenuItemOut");
			menu.SelectObjectAnim1 = Item("Selector", new Vector3(0, 4, 0), null, "MenuOpen", "MenuClose");
			menu.menuTop = new Material(Shader.Find("Diffuse"));
			menu.menuBottom = new Material(Shader.Find("Diffuse"));
			menu.Menu1 = levels;
			menu.Menu11 = Panel("HighScoreMenu", "btn_right");
			menu.Menu2 = options;
			menu.Menu3 = Panel("StoryMenu");
			menu.Menu4 = Panel("ProductsMenu", "btn_right");
			menu.scrollingText = news;
			// All panels start inactive, so GameObject.Find misses them until a menu item opens
			// one; the tests' Active check depends on this.
			foreach (GameObject panel in new[] { levels, menu.Menu11, options, menu.Menu3, menu.Menu4 }) panel.SetActiveRecursively(false);
			GameObject settings = new GameObject("GameSettings");
			settings.AddComponent<SaveLoadData>();
			settings.AddComponent<GameSettings>();
		});
		Engine.LoadNow("Menu");
		// The 2.5 s run lets the four items come in before a test clicks them.
		Engine.Run(2.5f);
		return menu;
	}
}
