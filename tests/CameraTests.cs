/*
 * Exercises the Follow camera through its level intro, ball tracking, overhead view and panning,
 * using xunit facts. Each fact builds a scene through Engine and Host, feeds input through the
 * static Input fields and touch helpers, advances time with Engine.Frame or Engine.Run, then reads
 * back the camera position, Follow.birdView or the static Move.freeze flag. The Level helper lets
 * LevelScene.Build place the ball and calls Rig from its callback. Most facts first run 3.2
 * seconds, because the intro test shows the ball is still held at 2.6 seconds and free by 3.2.
 */
using UnityEngine;
using Xunit;

public class FollowTests
{
	/// <summary>
	/// Builds a tagged main camera with a Follow aimed at the given ball and an overhead view 20
	/// units up, which the intro test expects as the camera's first position.
	/// </summary>
	static Follow Rig(GameObject ball)
	{
		Follow follow = null;
		// The camera is created inside Engine.Build, so the local follow is only set once the
		// callback has run.
		Engine.Build(() =>
		{
			GameObject cam = new GameObject("Main Camera");
			cam.tag = "MainCamera";
			cam.AddComponent<Camera>();
			follow = cam.AddComponent<Follow>();
			follow.target = ball.transform;
			follow.birdView = new Vector3(0, 20, 0);
		});
		return follow;
	}

	// The level's own order: the camera starts after the HUD, whose Start sets time running.
	static Follow Level(out GameObject ball)
	{
		Follow follow = null;
		ball = LevelScene.Build(b => follow = Rig(b));
		return follow;
	}

	[Fact]
	public void IntroHoldsThenReleasesTheBall()
	{
		Host.Fresh();
		LevelScene.ClearStatics();
		GameObject ball = Host.Make("Ball");
		// The HUD's Start sets time running before the camera's Start stops it.
		Host.Make("HUDClock", typeof(l));
		Rig(ball);
		Engine.Frame();
		Assert.True(Move.freeze);
		Assert.Equal(new Vector3(0, 20, 0), GameObject.Find("Main Camera").transform.position);
		// 0.1 seconds in, the fixed step is expected at 0.01.
		Engine.Run(0.1f);
		Assert.Equal(0.01f, Time.fixedDeltaTime);
		// At 2.6 seconds in total the ball is still frozen; by 3.2 it is free.
		Engine.Run(2.5f);
		Assert.True(Move.freeze);
		Engine.Run(0.6f);
		Assert.False(Move.freeze);
	}

	[Fact]
	public void CameraFollowsTheBallWithTheTiltOffset()
	{
		GameObject ball;
		Follow follow = Level(out ball);
		Engine.Run(3.2f);
		// Move.rotX and Move.freeze are static, so they are set directly; freezing keeps the ball
		// still while the camera settles for five seconds.
		ball.transform.position = new Vector3(10, 0, 6);
		Move.rotX = 10;
		Move.freeze = true;
		Engine.Run(5f);
		Vector3 cam = follow.transform.position;
		Assert.Equal(1f, cam.x, 1);
		Assert.Equal(20f, cam.y, 1);
		Assert.Equal(2f, cam.z, 1);
	}

	[Fact]
	public void OverheadViewMovesByKeysAndStopsBeforeAWall()
	{
		GameObject ball;
		Follow follow = Level(out ball);
		Engine.Run(3.2f);
		// The wall is 1 unit thick in x around 5.5, so its near face is at x = 5.
		GameObject wall = Host.Make("Wall", typeof(Collider));
		wall.transform.position = new Vector3(5.5f, 20, 0);
		wall.transform.localScale = new Vector3(1, 10, 40);
		Follow.enabledBirdView = true;
		Input.KeyDown(KeyCode.PageDown);
		// One frame with PageDown held raises the view from 20 to 21.
		Engine.Frame();
		Input.KeyUp(KeyCode.PageDown);
		Assert.Equal(21f, follow.birdView.y, 3);
		// The height is set back to 20 before the wall test.
		follow.birdView = new Vector3(0, 20, 0);
		Input.KeyDown(KeyCode.RightArrow);
		// Holding right for 0.2 seconds moves the view from 0 to 4, which stays short of the wall
		// face at 5.
		Engine.Run(0.2f);
		Assert.Equal(4f, follow.birdView.x, 3);
		// Pressing into the wall at a slant slides along it.
		Input.KeyDown(KeyCode.UpArrow);
		Engine.Run(0.1f);
		Input.KeyUp(KeyCode.RightArrow);
		Input.KeyUp(KeyCode.UpArrow);
		Assert.InRange(follow.birdView.x, 4f, 4.3f);
		Assert.True(follow.birdView.z > 2);
	}

	[Fact]
	public void OverheadDragAndPinchAndPhonePan()
	{
		GameObject ball;
		Follow follow = Level(out ball);
		Engine.Run(3.2f);
		Follow.enabledBirdView = true;
		// A single moved touch with a delta of -100 drags the overhead view toward positive x.
		Host.Touch(500, 300, TouchPhase.Moved, -100);
		Engine.Frame();
		Assert.True(follow.birdView.x > 1);
		float x = follow.birdView.x;
		// The second finger begins 100 px from the first; the next frame moves it to 150 px apart.
		Input.touches = new[] { new UnityEngine.Touch(new Vector2(400, 300), TouchPhase.Stationary, Vector2.zero), new UnityEngine.Touch(new Vector2(500, 300), TouchPhase.Began, Vector2.zero) };
		Engine.Frame();
		Input.touches = new[] { new UnityEngine.Touch(new Vector2(400, 300), TouchPhase.Stationary, Vector2.zero), new UnityEngine.Touch(new Vector2(550, 300), TouchPhase.Moved, Vector2.zero) };
		Engine.Frame();
		// Fingers 50 px further apart lower the view 5 units.
		Assert.Equal(15f, follow.birdView.y, 3);
		// The pinch changes only height, not the x reached by the drag.
		Assert.Equal(x, follow.birdView.x, 3);
		Follow.enabledBirdView = false;
		Application.platform = RuntimePlatform.IPhonePlayer;
		// With the overhead view off on a phone platform, 100 moved touches of 10 each take the
		// camera to x = 50, and five idle seconds bring it back to 0.
		for (int i = 0; i < 100; i++)
		{
			Host.Touch(500, 300, TouchPhase.Moved, 10);
			Engine.Frame();
		}
		Assert.Equal(50f, follow.transform.position.x, 0);
		Engine.Run(5f);
		Assert.Equal(0f, follow.transform.position.x, 0);
	}

	[Fact]
	public void RightMousePanIsClamped()
	{
		GameObject ball;
		Follow follow = Level(out ball);
		Engine.Run(3.2f);
		// Holding the right button freezes the ball, and moving the mouse 200 px right then pans
		// the camera to the same 50 the phone pan reaches.
		Input.MouseButton(1, true, new Vector3(100, 100, 0));
		Engine.Frame();
		Assert.True(Move.freeze);
		Input.mousePosition = new Vector3(300, 100, 0);
		Engine.Run(5f);
		Assert.Equal(50f, follow.transform.position.x, 0);
		// Releasing the button one frame later lets the ball move again.
		Input.MouseButton(1, false, Input.mousePosition);
		Engine.Frame();
		Assert.False(Move.freeze);
	}
}
