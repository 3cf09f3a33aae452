/*
 * Drives the level HUD through LevelScene.Build and checks what it draws and does, using the
 * static game state and the recorded GUI passes: time and score labels, pausing by key or corner
 * touch, the settings sliders and their save, returning to the menu, slow motion, checkpoints,
 * respawn, the overhead view and the physics step. Every test builds a fresh level first, because
 * the values it checks live in statics that Build resets. Input queued on Input takes effect only
 * when Engine.Frame or Engine.Run advances the loop.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class HudTests
{
	/// <summary>
	/// A missing part makes this throw a null dereference rather than return false.
	/// </summary>
	static bool Shown(string part) { return GameObject.Find("GUI/" + part).guiTexture.enabled; }

	[Fact]
	public void HudShowsTimeAndCountsTheScoreUp()
	{
		LevelScene.Build();
		// After about 1.5 s the time label is expected to read 1.
		Engine.Run(1.5f);
		Assert.NotNull(Host.Drawn("1", "Label"));
		// Points set mid-level first show as a pending "+ 500" beside an unchanged total of 0. The
		// counter sound follows, and about 2 s after the points were set the total reads 500 and
		// the pending label is gone.
		GamePoints.LevelPoints = 500;
		Engine.Run(0.9f);
		Assert.NotNull(Host.Drawn("0", "Label"));
		Assert.NotNull(Host.Drawn("+ 500", "Label"));
		Engine.Run(0.5f);
		Assert.True(GameObject.Find("GUI").audio.isPlaying);
		Engine.Run(0.7f);
		Assert.NotNull(Host.Drawn("500", "Label"));
		Assert.Null(Host.Drawn("+ 500", "Label"));
	}

	[Fact]
	public void EscapePausesAndResumeContinues()
	{
		LevelScene.Build();
		// Tap only queues the key, so the pause is checked after a frame has run.
		Input.Tap(KeyCode.Escape);
		Engine.Frame();
		Assert.True(GameSettings.isPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(Shown("checkpoint"));
		Assert.NotNull(Host.Drawn("Game Menu", "Box"));
		// Press clicks in its own frame. The extra frame lets the HUD finish resuming before the
		// time scale and button are checked.
		Host.Press("Resume game");
		Engine.Frame();
		Assert.False(GameSettings.isPaused);
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("checkpoint"));
	}

	[Fact]
	public void CornerTouchPausesAndSettingsAreSaved()
	{
		LevelScene.Build();
		// With y counted up from the bottom, a touch at (50, 50) in the bottom-left corner acts as
		// the pause button.
		Host.Touch(50, 50);
		Engine.Frame();
		Assert.True(GameSettings.isPaused);
		Host.Press("Settings");
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Settings", "Box"));
		// Sliders are indexed in the order they are drawn: 0 music, 1 effects, 2 sensitivity. Half
		// of slider 0 gives 50, and the music source gets 50 / 100 = 0.5.
		Host.Slide(0, 0.5f);
		Assert.Equal(50f, GameSettings.musicVolume, 1);
		Assert.Equal(0.5f, GameObject.Find("Music(Clone)").audio.volume, 2);
		Host.Slide(1, 0.25f);
		Assert.Equal(25f, GameSettings.soundVolume, 1);
		Assert.Equal(0.25f, GameObject.Find("Ball").audio.volume, 2);
		// A quarter of the sensitivity slider gives 120, so its range does not start at 0 like the
		// volumes.
		Host.Slide(2, 0.25f);
		Assert.Equal(120f, GameSettings.sensitivity, 1);
		Input.acceleration = new Vector3(0.1f, 0.2f, -0.9f);
		Host.Press("Calibration");
		Assert.Equal(Input.acceleration, GameSettings.defCenter);
		Host.Press("Reset");
		Assert.Equal(new Vector3(0, 0, -1), GameSettings.defCenter);
		// Save only raises forceSave. The file is written on the next frame as a |-separated list
		// of name=value pairs.
		Host.Press("Save");
		Assert.True(GameSettings.forceSave);
		Engine.Frame();
		Assert.Contains("|musicVolume=50|", Host.Saved("settings.ball"));
		Assert.NotNull(Host.Drawn("Game Menu", "Box"));
	}

	[Fact]
	public void ReturnToMainMenuGoesThroughLoading()
	{
		LevelScene.Build();
		Input.Tap(KeyCode.Escape);
		Engine.Frame();
		// The Loading scene is loaded during the click itself, with the target passed in
		// ControlLoading.levelId.
		Host.Press("Return to main menu");
		Assert.Equal("Menu", ControlLoading.levelId);
		Assert.Equal("Loading", Application.loadedLevelName);
	}

	[Fact]
	public void SlowMotionCostsPointsAndEasesTime()
	{
		LevelScene.Build();
		// With 1499 points, g leaves the points untouched.
		GamePoints.LevelPoints = 1499;
		Input.Tap("g");
		Engine.Frame();
		Assert.Equal(1499, GamePoints.LevelPoints);
		GamePoints.LevelPoints = 2500;
		Engine.Run(2.5f);
		// g and c in the same frame spend all 2500 points. A checkpoint costs 1000, as the next
		// test shows, which leaves 1500 for slow motion.
		Input.Tap("g");
		Input.Tap("c");
		Engine.Frame();
		Assert.Equal(0, GamePoints.LevelPoints);
		Engine.Frame();
		// The penalty bar shows the points spent, full for slow motion and a checkpoint.
		Assert.NotNull(Host.Drawn("IIIIIIIIII", "Box"));
		// Time first drops to between 0.3 and 0.9, keeps slowing, and is back above 0.95 about
		// eight seconds later.
		Engine.Run(0.5f);
		float slow = Time.timeScale;
		Assert.True(slow < 0.9f && slow > 0.3f);
		Engine.Run(1.5f);
		Assert.True(Time.timeScale < slow);
		Engine.Run(6f);
		Assert.True(Time.timeScale > 0.95f);
	}

	[Fact]
	public void CheckpointMovesForPointsAndResetsToTheStart()
	{
		GameObject ball = LevelScene.Build();
		GameObject marker = GameObject.Find("Checkpoint(Clone)");
		Assert.Equal(new Vector3(0, 1, 0), marker.transform.position);
		ball.transform.position = new Vector3(5, 1, 0);
		// With no points, c leaves the checkpoint at the start.
		Input.Tap("c");
		Engine.Frame();
		Assert.Equal(Ball.firstCheckpoint, Ball.lastCheckpoint);
		// With 1000 points, the checkpoint goes one unit above the ball and the marker onto the
		// ball, and all points are spent.
		GamePoints.LevelPoints = 1000;
		Input.Tap("c");
		Engine.Frame();
		Assert.Equal(new Vector3(5, 2, 0), Ball.lastCheckpoint);
		Assert.Equal(new Vector3(5, 1, 0), marker.transform.position);
		Assert.Equal(0, GamePoints.LevelPoints);
		Input.Tap("r");
		Engine.Frame();
		Assert.Equal(Ball.firstCheckpoint, Ball.lastCheckpoint);
		Assert.Equal(Ball.firstCheckpoint, marker.transform.position);
		GamePoints.LevelPoints = 1000;
		// Touches near the bottom edge act as buttons: x = 1000 sets a checkpoint like c, and x =
		// 180 resets it like r.
		Host.Touch(1000, 50);
		Engine.Frame();
		Assert.Equal(new Vector3(5, 2, 0), Ball.lastCheckpoint);
		Host.Touch(180, 50);
		Engine.Frame();
		Assert.Equal(Ball.firstCheckpoint, Ball.lastCheckpoint);
	}

	[Fact]
	public void RespawnTouchAsksForARespawn()
	{
		GameObject ball = LevelScene.Build();
		ball.transform.position = new Vector3(3, 1, 3);
		// A touch at (50, 180), above the pause corner, asks for a respawn. After two frames the
		// ball sits on the last checkpoint and the flag is cleared.
		Host.Touch(50, 180);
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(Ball.lastCheckpoint, ball.transform.position);
		Assert.False(Respawn.forceRespawn);
	}

	[Fact]
	public void OverheadViewSwapsTheHudAndFreezesTheBall()
	{
		LevelScene.Build();
		// h freezes the ball and swaps the checkpoint and reset buttons for zoom. A touch at x =
		// 844 along the bottom returns to the normal view.
		Input.Tap("h");
		Engine.Frame();
		Assert.True(Follow.enabledBirdView);
		Assert.True(Move.freeze);
		Assert.False(Shown("checkpoint"));
		Assert.False(Shown("reset"));
		Assert.True(Shown("zoom"));
		Host.Touch(1024 - 180, 50);
		Engine.Frame();
		Assert.False(Follow.enabledBirdView);
		Assert.False(Move.freeze);
		Assert.True(Shown("checkpoint"));
	}

	[Fact]
	public void PhysicsStepFollowsTheFrameAfterTwoAndAHalfSeconds()
	{
		LevelScene.Build();
		// A 0.02 s step is kept through the first 2 s and reads 0.01 s one second later.
		Time.fixedDeltaTime = 0.02f;
		Engine.Run(2f);
		Assert.Equal(0.02f, Time.fixedDeltaTime);
		Engine.Run(1f);
		Assert.Equal(0.01f, Time.fixedDeltaTime, 4);
	}
}
