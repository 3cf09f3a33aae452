/*
 * Tests the start screen and the main menu. StartScreenTests drives the on-screen GUI menu with
 * touches and Host.Press. MainMenuTests builds the menu scene with MenuScene.Build, clicks its 3D
 * items at their world positions, and then checks which panels are active, what the static menu
 * and store state holds, what was saved, and which scene is loaded. After a menu item is clicked,
 * its panel appears only several seconds later, so tests run Engine.Run(4f) before clicking inside
 * it.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StartScreenTests
{
	[Fact]
	public void TapOpensTheMenuWhichClosesAfterTheLastTap()
	{
		Host.Fresh();
		GameSettings.soundOn = true;
		ConnectionGUI.showMenu = false;
		Host.Make("Start", typeof(create_gui_mainmenu));
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Tap the screen to start!"));
		// An ended touch, not a began one, opens the menu from the start screen.
		Host.Touch(10, 10, TouchPhase.Ended);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Game Menu"));
		Host.Press("Settings");
		Engine.Frame();
		// While sound is on the toggle reads "On [x]", and pressing it turns sound off.
		Host.Press("On [x]");
		Assert.False(GameSettings.soundOn);
		Input.acceleration = new Vector3(0.1f, 0.2f, -0.8f);
		Host.Press("Calibration");
		Assert.Equal(Input.acceleration, GameSettings.defCenter);
		// Here slider 0 is sensitivity, and at its right end it gives 0.2, a different scale from
		// the HUD's.
		Host.Slide(0, 1);
		Assert.Equal(0.2f, GameSettings.sensitivity, 2);
		Host.Press("Save");
		Assert.True(GameSettings.forceSave);
		// A second after Save, the start screen is shown again.
		Engine.Run(1f);
		Assert.NotNull(Host.Drawn("Tap the screen to start!"));
		Host.Touch(10, 10, TouchPhase.Ended);
		Engine.Frame();
		Host.Press("Single Player");
		Assert.Equal("LevelChooser", Application.loadedLevelName);
	}
}

public class MainMenuTests
{
	static bool Active(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void MusicAndRatingAreMadeOnceAndPurchasesAreKept()
	{
		MenuScene.Build();
		// With no saved purchases, the first load writes defaults. The file is then overwritten
		// and the scene reloaded; the test expects still one music and one rating clone, and both
		// packs read as bought.
		Assert.Equal("lvlPack1=TRUE|lvlPack2=TRUE|lvlPack3=TRUE|megapack=FALSE|", Host.Saved("purchaseditems.dat"));
		Host.Save("purchaseditems.dat", "lvlPack1=TRUE|lvlPack2=TRUE|lvlPack3=TRUE|levelPack=TRUE|megapack=TRUE|");
		Engine.LoadNow("Menu");
		Engine.Frame();
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Music(Clone)");
		Assert.Single(GameObject.FindGameObjectsWithTag("Untagged"), g => g.name == "Rating(Clone)");
		Assert.True(GameStore.levelPack && GameStore.megaPack);
	}

	[Fact]
	public void LevelMenuOpensPlaysAndCloses()
	{
		MenuScene.Build();
		// The panel does not open on the click itself. After 4 s it is active and the item is
		// hidden.
		MenuScene.Click("Menu1");
		Assert.False(Active("LevelMenu"));
		Engine.Run(4f);
		Assert.True(Active("LevelMenu"));
		Assert.False(Active("Menu1"));
		Assert.True(GameObject.Find("Selector").animation.isPlaying || GameObject.Find("Selector").animation["MenuOpen"] != null);
		MainMenuControl.highScoreAvailable = true;
		// With highScoreAvailable set, the button swaps the level panel for the high-score panel,
		// and btn_right swaps them back.
		MenuScene.Click("LevelMenu/btn_HighScore");
		Assert.True(Active("HighScoreMenu"));
		Assert.False(Active("LevelMenu"));
		MenuScene.Click("HighScoreMenu/btn_right");
		Assert.True(Active("LevelMenu"));
		MenuScene.Click("LevelMenu/btn_right");
		Engine.Frame();
		Assert.False(Active("LevelMenu"));
		Assert.True(Active("Menu1"));
		Engine.Run(2f);
		MenuScene.Click("Menu1");
		Engine.Run(4f);
		// With level 3 selected and enabled, btn_left loads it through Loading as Level3, and the
		// music clone survives the load.
		MainMenuControl.selectedLevelEnabled = true;
		MainMenuControl.selectedLevel = 3;
		MenuScene.Click("LevelMenu/btn_left");
		Assert.Equal("Level3", ControlLoading.levelId);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Music(Clone)"));
	}

	[Fact]
	public void MouseOnTheLevelStripFeedsTheChooser()
	{
		MenuScene.Build();
		Engine.Build(() => MenuScene.Item("LevelSelect", new Vector3(0, -1, 0)));
		// The press lands one unit below the center, on the strip at y = -1, and reaches the
		// chooser as a touch. A 10 pixel move arrives as a delta of -50, five times the pixel
		// distance.
		Input.MouseButton(0, true, new Vector3(512, 384 - 384 / 5f, 0));
		Engine.Frame();
		Assert.Equal("Began", ControlLevelChooser.myTouchPhase);
		Assert.Equal(1, ControlLevelChooser.myTouchCount);
		Input.mousePosition = Input.mousePosition + new Vector3(-10, 0, 0);
		Engine.Frame();
		Assert.Equal("Moved", ControlLevelChooser.myTouchPhase);
		Assert.Equal(new Vector2(-50, 0), ControlLevelChooser.myTouchdeltaPosition);
		Input.MouseButton(0, false, Input.mousePosition);
		Engine.Frame();
		// Two frames after the release, the touch count is back to 0.
		Engine.Frame();
		Assert.Equal(0, ControlLevelChooser.myTouchCount);
	}

	[Fact]
	public void LevelPackButtonShowsTheBuyMenu()
	{
		MenuScene.Build();
		Host.Make("BuyLevelMenu", typeof(BuyLevelMenu));
		MenuScene.Click("Menu1");
		Engine.Run(4f);
		// The level pack button draws the buy menu on the next frame.
		MenuScene.Click("LevelMenu/levelpack1");
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Level Packs"));
	}

	[Fact]
	public void OptionsSaveCancelCalibrateAndReset()
	{
		MenuScene.Build();
		GameSettings.musicVolume = 25;
		MenuScene.Click("Menu2");
		Engine.Run(4f);
		Assert.True(Active("OptionsMenu"));
		// The music knob sits at sqrt(0.25) of the way from the right end (2) to the left (-2): at 0.
		GameObject knob = GameObject.Find("OptionsMenu/scroll_Music");
		Vector3 from = knob.transform.position;
		Input.MouseButton(0, true, Host.ScreenOf(from));
		Engine.Frame();
		// Ten units of screen motion, at 384/5 pixels each, carry the pointer well past the knob's
		// limit.
		Input.mousePosition = Input.mousePosition + new Vector3(384 / 5f * 10, 0, 0);
		Engine.Frame();
		Engine.Frame();
		// The knob stops at the right end, where the volume is 0.
		Assert.Equal(2f, knob.transform.position.x, 3);
		Assert.Equal(0f, GameSettings.musicVolume, 1);
		Input.MouseButton(0, false, Input.mousePosition);
		Engine.Frame();
		Input.acceleration = new Vector3(0.3f, 0, -0.9f);
		MenuScene.Click("OptionsMenu/btn_Calibration");
		Assert.Equal(Input.acceleration, GameSettings.defCenter);
		MenuScene.Click("OptionsMenu/btn_Reset");
		Assert.Equal(new Vector3(0, 0, -1), GameSettings.defCenter);
		// btn_right cancels: the knob returns to where it started and the panel closes within 0.2
		// s.
		MenuScene.Click("OptionsMenu/btn_right");
		Engine.Frame();
		Assert.Equal(from.x, knob.transform.position.x, 3);
		Engine.Run(0.2f);
		Assert.False(Active("OptionsMenu"));
		Engine.Run(2f);
		MenuScene.Click("Menu2");
		Engine.Run(4f);
		// btn_left saves, and the file holds 25 because the drag was cancelled.
		MenuScene.Click("OptionsMenu/btn_left");
		Assert.Contains("|musicVolume=25|", Host.Saved("settings.ball"));
	}

	[Fact]
	public void StoryAndProductsItems()
	{
		MenuScene.Build();
		// Menu4 opens a web page instead of a panel, and Engine.opened records the address.
		MenuScene.Click("Menu4");
		Assert.Equal("http://www.gamestudio.example/products/", Engine.opened[0]);
		// Menu3 loads the story through the Loading scene once its 4 s run is over.
		MenuScene.Click("Menu3");
		Engine.Run(4f);
		Assert.Equal("Story", ControlLoading.levelId);
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeAsksBeforeQuitting()
	{
		MenuScene.Build();
		// Escape asks first: No closes the question, and Yes quits once, as counted by
		// Engine.quitCount.
		Input.Tap(KeyCode.Escape);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Do you want to quit?"));
		Host.Press("No");
		Engine.Frame();
		Assert.Null(Host.Drawn("Do you want to quit?"));
		Input.Tap(KeyCode.Escape);
		Engine.Frame();
		Host.Press("Yes");
		Assert.Equal(1, Engine.quitCount);
	}

	[Fact]
	public void ScoresAreGroupedByThousands()
	{
		// Spaces split the digits into groups of three from the right; numbers under 1000 get no
		// space.
		Assert.Equal("1 234 567", MainMenuControl.FormatScore(1234567));
		Assert.Equal("999", MainMenuControl.FormatScore(999));
		Assert.Equal("1 000", MainMenuControl.FormatScore(1000));
	}
}
