/*
 * Checks the level chooser's glide, drag snapping, panel text, star materials and level-pack lock,
 * plus the menu scroll knobs that write back into GameSettings. The Chooser helper builds the
 * whole menu scene in one Engine.Build: a save component, a scroll item prefab, every named text
 * mesh the panel fills, three star renderers under menu_play, a camera at x = 100 that renders to
 * a texture, and n levels numbered 1 to n. Touch input reaches the chooser through its static
 * myTouchCount, myTouchPhase and myTouchdeltaPosition fields, which Drag steps through one phase
 * per frame. An item counts as chosen when it sits at x = 100, the chooser camera's x. Saved level
 * data goes in through Host.Save as pipe-separated rows of semicolon-separated fields.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelChooserTests
{
	static ControlLevelChooser Chooser(int levels)
	{
		ControlLevelChooser chooser = null;
		Engine.Build(() =>
		{
			new GameObject("Saver").AddComponent<SaveLoadData>();
			// The item is built as a prefab tagged scrollitem, with renderer, collider and
			// ControlLoadLevel; the facts later find the items by name, Level1 to Leveln.
			GameObject item = Engine.Prefab(() =>
			{
				GameObject i = new GameObject("Item");
				i.tag = "scrollitem";
				i.AddComponent<Renderer>();
				i.AddComponent<Collider>();
				i.AddComponent<ControlLoadLevel>();
				return i;
			});
			// The facts read back five of these texts; each gets a renderer and TextMesh.
			foreach (string text in new[] { "text_MoreScore", "text_HighScore", "text_HighScore_Result", "text_LevelName", "text_Login", "text_YourScore_Result", "text_Status2", "text_Status3", "text_Status4" })
			{
				GameObject t = new GameObject(text);
				t.AddComponent<Renderer>();
				t.AddComponent<TextMesh>();
			}
			GameObject stars = new GameObject("menu_play");
			for (int s = 1; s <= 3; s++) new GameObject("text_Star" + s).AddComponent<Renderer>().transform.parent = stars.transform;
			GameObject cam = new GameObject("ChooserCamera");
			cam.transform.position = new Vector3(100, 0, -5);
			Camera camera = cam.AddComponent<Camera>();
			camera.targetTexture = new RenderTexture(256, 128, 16);
			chooser = new GameObject("Chooser").AddComponent<ControlLevelChooser>();
			chooser.itemPrefab = item;
			chooser.levelSelectCamera = camera;
			chooser.levelBigPic = new GameObject("BigPic");
			chooser.levelBigPic.AddComponent<Renderer>();
			chooser.lvl1locked = new GameObject("Locked1");
			chooser.lvl2locked = new GameObject("Locked2");
			chooser.lvl3locked = new GameObject("Locked3");
			chooser.lvlwait = new GameObject("Wait");
			chooser.filledStar = new Material(Shader.Find("Diffuse"));
			chooser.emptyStar = new Material(Shader.Find("Diffuse"));
			chooser.Levels = new Level[levels];
			for (int l = 0; l < levels; l++)
			{
				chooser.Levels[l] = new Level();
				chooser.Levels[l].level = l + 1;
				chooser.Levels[l].name = "Stage " + (l + 1);
				// The panel shows the part after the bar: for level 3, text_Login becomes "Hint
				// 3".
				chooser.Levels[l].description = "Roll|Hint " + (l + 1);
				chooser.Levels[l].texture = new Texture2D(4, 4);
			}
		});
		return chooser;
	}

	static string Text(string name) { return GameObject.Find(name).GetComponent<TextMesh>().text; }

	/// <summary>
	/// Moves one touch through Began, Moved by dx and Ended on three successive steps, then runs a
	/// second so the chooser can glide and snap. The count is cleared last so later frames see no
	/// touch.
	/// </summary>
	static void Drag(float dx)
	{
		ControlLevelChooser.myTouchCount = 1;
		ControlLevelChooser.myTouchPhase = "Began";
		Engine.Frame();
		ControlLevelChooser.myTouchPhase = "Moved";
		ControlLevelChooser.myTouchdeltaPosition = new Vector2(dx, 0);
		Engine.Frame();
		ControlLevelChooser.myTouchPhase = "Ended";
		ControlLevelChooser.myTouchdeltaPosition = Vector2.zero;
		Engine.Run(1f);
		ControlLevelChooser.myTouchCount = 0;
	}

	[Fact]
	public void ChooserGlidesToTheLastOpenLevelAndFillsThePanel()
	{
		Host.Fresh();
		MenuScene.ClearStatics();
		// These touch fields are static and persist from earlier facts, so they are reset first.
		ControlLevelChooser.myTouchCount = 0;
		ControlLevelChooser.myTouchPhase = "";
		Host.Make("Saver", typeof(SaveLoadData));
		// Level1 holds two rows and Level2 one short row; Level3 has no file, and the chooser is
		// expected to open on it.
		Host.Save("Level1.dat", "|1;Ann;4200;2|2;B;100;1|");
		Host.Save("Level2.dat", "|1;Ann|");
		// The local server disposes at the end of the using block, after every assertion that
		// needs it.
		using (GameServer server = new GameServer())
		{
			HighScore.highscore_url = server.Url + "highscore.php";
			// The score for level 3 is posted first, and the wait for resultIsDone ensures the
			// chooser later reads it back from the server.
			HighScore.HighScoreSet(3, "Top", 123456, 3);
			Host.Make("Poster", typeof(HighScore));
			Assert.True(Host.Until(() => HighScore.resultIsDone));
			Chooser(4);
			// Level2's short data is rewritten from the _bak rows.
			Assert.StartsWith("|1;---;1000;5|", Host.Saved("Level2.dat"));
			Engine.Run(1f);
			Assert.Equal(100f, GameObject.Find("Level3").transform.position.x, 1);
			Assert.Equal("Level 3: Stage 3", Text("text_LevelName"));
			// Level 3 has no saved score, so the panel shows " - ".
			Assert.Equal(" - ", Text("text_YourScore_Result"));
			Assert.Equal("Hint 3", Text("text_Login"));
			Assert.Equal("Access allowed", Text("text_Status2"));
			Assert.Equal(3, MainMenuControl.selectedLevel);
			Assert.True(MainMenuControl.selectedLevelEnabled);
			Assert.True(Host.Until(() => MainMenuControl.highScoreAvailable));
			// The server's 123456 is shown with a space between thousands.
			Assert.Equal("123 456", Text("text_HighScore_Result"));
			Assert.True(GameObject.Find("text_HighScore").renderer.enabled);
			// Dragging right brings Level1 to the middle, and no further.
			Drag(40);
			Assert.Equal(100f, GameObject.Find("Level1").transform.position.x, 1);
			// Level1's own score of 4200 shows as "4 200".
			Assert.Equal("4 200", Text("text_YourScore_Result"));
			ControlLevelChooser chooser = GameObject.Find("Chooser").GetComponent<ControlLevelChooser>();
			// Level1's first row ends in 2, and the test expects star 2 filled and star 3 empty.
			Assert.Same(chooser.filledStar, GameObject.Find("menu_play/text_Star2").renderer.material);
			Assert.Same(chooser.emptyStar, GameObject.Find("menu_play/text_Star3").renderer.material);
		}
	}

	[Fact]
	public void DragSnapsToTheNearestItemAndNextPrevStayInBounds()
	{
		Host.Fresh();
		MenuScene.ClearStatics();
		// A loopback port that no server here opens, so the chooser's score request gets no
		// answer.
		HighScore.highscore_url = "http://127.0.0.1:1/";
		ControlLevelChooser chooser = Chooser(3);
		Engine.Run(1f);
		Assert.Equal(100f, GameObject.Find("Level1").transform.position.x, 1);
		Drag(-20);
		float x2 = GameObject.Find("Level2").transform.position.x, x3 = GameObject.Find("Level3").transform.position.x;
		// A 20 px drag may settle on either neighbour, so only one of the two is required at the
		// middle.
		Assert.True(System.Math.Abs(x2 - 100) < 0.1f || System.Math.Abs(x3 - 100) < 0.1f);
		Drag(-100);
		Assert.Equal(100f, GameObject.Find("Level3").transform.position.x, 1);
		chooser.PrevItem();
		Engine.Run(1f);
		Assert.Equal(100f, GameObject.Find("Level2").transform.position.x, 1);
		// Five NextItem calls past the last of three items leave Level3 in the middle.
		for (int i = 0; i < 5; i++) chooser.NextItem();
		Engine.Run(1f);
		Assert.Equal(100f, GameObject.Find("Level3").transform.position.x, 1);
	}

	[Fact]
	public void LevelsFromElevenNeedTheLevelPack()
	{
		Host.Fresh();
		MenuScene.ClearStatics();
		HighScore.highscore_url = "http://127.0.0.1:1/";
		Host.Make("Saver", typeof(SaveLoadData));
		// With levels 1 to 10 saved, the chooser is expected to open on Level11.
		for (int l = 1; l <= 10; l++) Host.Save("Level" + l + ".dat", "|1;A;10;1|");
		Chooser(11);
		Engine.Run(1f);
		Assert.Equal(100f, GameObject.Find("Level11").transform.position.x, 1);
		Assert.Equal("Access denied", Text("text_Status2"));
		Assert.Equal("You have to purchase the Level Pack", Text("text_Status3"));
		Assert.False(MainMenuControl.selectedLevelEnabled);
		Assert.NotNull(GameObject.Find("Locked1"));
		// Setting the static levelPack flag is enough: one frame later the level is enabled and
		// Locked1 is gone.
		GameStore.levelPack = true;
		Engine.Frame();
		Assert.True(MainMenuControl.selectedLevelEnabled);
		Assert.Null(GameObject.Find("Locked1"));
	}
}

public class ScrollControlTests
{
	[Fact]
	public void KnobsFollowTheSettingsAndWriteThemBack()
	{
		Host.Fresh();
		// Both settings are static, so they set the knobs' starting positions when the scroll
		// objects are built.
		GameSettings.musicVolume = 25;
		GameSettings.sensitivity = 100;
		GameObject music = null, sense = null;
		Engine.Build(() =>
		{
			music = MenuScene.Scroll("scroll_Music", 0, null);
			sense = MenuScene.Scroll("scroll_Sensitive", 1, null);
		});
		Assert.Equal(0f, music.transform.position.x, 3);
		Assert.Equal(0f, sense.transform.position.x, 3);
		ScrollControl knob = music.GetComponent<ScrollControl>();
		// An offset of -5 stops at x = -2 and gives a full volume of 100.
		knob.offset = -5;
		Engine.Frame();
		Assert.Equal(-2f, music.transform.position.x, 3);
		Assert.Equal(100f, GameSettings.musicVolume, 2);
		knob.offset = 1;
		Engine.Frame();
		Assert.Equal(1f, music.transform.position.x, 3);
		// Half way to the right gives 25 of 100: the volume is squared.
		Assert.Equal(6.25f, GameSettings.musicVolume, 2);
		// After save, a new offset adds to the saved position: 1 + 0.5 gives 1.5.
		knob.save = true;
		Engine.Frame();
		knob.offset = 0.5f;
		Engine.Frame();
		Assert.Equal(1.5f, music.transform.position.x, 3);
		// Cancel puts the knob back at 0, not at the saved 1.
		knob.cancel = true;
		Engine.Frame();
		Assert.Equal(0f, music.transform.position.x, 3);
		// The sensitivity knob moved to -2 sets sensitivity to 60.
		sense.GetComponent<ScrollControl>().offset = -2;
		Engine.Frame();
		Assert.Equal(60f, GameSettings.sensitivity, 2);
	}
}
