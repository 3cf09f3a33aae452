/*
 * Checks the smaller scripts that follow, face or move toward a target, and a set of debug pieces.
 * Every fact starts from Host.Fresh, places objects with At or Host.Make, wires each component's
 * public target fields by hand, then advances frames and checks positions, facing angles or static
 * flags. Angle checks use Vector3.Angle against an expected direction with a small tolerance,
 * because facing is set by rotation rather than stored. Debug pieces are checked through
 * Debug.logged, Host.Press and input clicks.
 */
using UnityEngine;
using Xunit;

public class FollowerTests
{
	/// <summary>
	/// Creates the object with the given components and places it before any frame runs, so their
	/// Start sees the position.
	/// </summary>
	static GameObject At(string name, Vector3 p, params System.Type[] components)
	{
		GameObject go = Host.Make(name, components);
		go.transform.position = p;
		return go;
	}

	[Fact]
	public void SecurityCameraWatchesThePlayerWhileInSight()
	{
		Host.Fresh();
		// The ball is 10 units ahead on +z with a collider, so a sight line to it can be blocked.
		GameObject ball = At("Ball", new Vector3(0, 0, 10), typeof(Collider));
		ball.tag = "Player";
		GameObject cam = At("SecurityCam", Vector3.zero, typeof(Camera), typeof(cam_FollowBall));
		cam_FollowBall watch = cam.GetComponent<cam_FollowBall>();
		watch.target = ball.transform;
		watch.camActive = true;
		Engine.Run(2f);
		Assert.True(watch.seeTarget);
		// After two seconds the camera renders to a texture 320 wide and looks along +z at the
		// ball.
		Assert.Equal(320, cam.camera.targetTexture.width);
		Assert.True(Vector3.Angle(cam.transform.forward, new Vector3(0, 0, 1)) < 1);
		// A wall at z = 5 cuts the line of sight; sight is lost on the next frame and the camera
		// is off on the one after.
		At("Wall", new Vector3(0, 0, 5), typeof(Collider));
		Engine.Frame();
		Assert.False(watch.seeTarget);
		Engine.Frame();
		Assert.False(cam.camera.enabled);
	}

	[Fact]
	public void PathCameraStaysOnItsPathAtDistance()
	{
		Host.Fresh();
		// This flag is static and carries over between facts, so it is cleared before the camera
		// is built.
		MySmoothFollow.prevPos = false;
		GameSettings.TPSCameraControlAF = true;
		GameObject path = Host.Make("Path");
		// Twenty-five points 2 apart lay the path along x from 0 to 48.
		for (int i = 0; i < 25; i++)
		{
			GameObject point = new GameObject("p" + i);
			point.transform.position = new Vector3(i * 2, 0, 0);
			point.transform.parent = path.transform;
		}
		GameObject ball = At("Ball", new Vector3(20, 0, 1), typeof(Collider));
		GameObject cam = null;
		Engine.Build(() =>
		{
			cam = new GameObject("Camera");
			MySmoothFollow f = cam.AddComponent<MySmoothFollow>();
			f.path = path;
			f.target = ball.transform;
		});
		Engine.Run(10f);
		// The ball is at (20, 0, 1), so from (10, 0, 0) the way to it is (10, 0, 1), which is the
		// (1, 0, 0.1) the angle check uses.
		Assert.Equal(10f, cam.transform.position.x, 1);
		Assert.Equal(0f, cam.transform.position.z, 1);
		Assert.True(Vector3.Angle(cam.transform.forward, new Vector3(1, 0, 0.1f)) < 2);
		// Facing back near the end, the camera walks forward and stops at the last point.
		GameSettings.TPSCameraControlAF = false;
		// The ball is turned to face -x near the far end of the path.
		ball.transform.position = new Vector3(39, 0, 0);
		ball.transform.forward = new Vector3(-1, 0, 0);
		Engine.Run(10f);
		Assert.Equal(49f, cam.transform.position.x, 0);
	}

	[Fact]
	public void GizmosFollowTheBall()
	{
		Host.Fresh();
		GameObject ball = At("Ball", new Vector3(0, 0, 0));
		GameObject gizmo = At("Gizmo", Vector3.zero, typeof(gizmoFollowBall));
		gizmo.GetComponent<gizmoFollowBall>().target = ball.transform;
		// The second gizmo copies x and z at once but is expected to lag in y, reaching only
		// between 0.001 and 1.9 after 0.1 seconds.
		GameObject old = At("OldGizmo", Vector3.zero, typeof(gizmoFollowBall_bak));
		old.GetComponent<gizmoFollowBall_bak>().target = ball.transform;
		Engine.Frame();
		ball.transform.position = new Vector3(3, 2, 1);
		Engine.Run(0.1f);
		Assert.Equal(new Vector3(3, 2, 1), gizmo.transform.position);
		Assert.Equal(3f, old.transform.position.x);
		Assert.Equal(1f, old.transform.position.z);
		Assert.InRange(old.transform.position.y, 0.001f, 1.9f);
		// Forty frames moving 0.1 along x turn the first gizmo toward +x and let the second rise
		// above 1.9.
		for (int i = 0; i < 40; i++)
		{
			ball.transform.position = ball.transform.position + new Vector3(0.1f, 0, 0);
			Engine.Frame();
		}
		Assert.True(Vector3.Angle(gizmo.transform.forward, new Vector3(1, 0, 0)) < 5);
		Assert.True(old.transform.position.y > 1.9f);
	}

	[Fact]
	public void SimpleFollowersCopyOrFaceTheirTarget()
	{
		Host.Fresh();
		GameObject ball = At("Ball", new Vector3(1, 2, 3));
		ball.transform.forward = new Vector3(1, 0, 0);
		// Look sits 10 units behind the ball on z, so A, placed on the ball, faces -z.
		GameObject look = At("Look", new Vector3(1, 2, -7));
		GameObject a = At("A", Vector3.zero, typeof(FollowBall));
		a.GetComponent<FollowBall>().target = ball.transform;
		a.GetComponent<FollowBall>().target2 = look.transform;
		GameObject b = At("B", Vector3.zero, typeof(FollowCamera));
		b.GetComponent<FollowCamera>().target = ball.transform;
		GameObject c = At("C", Vector3.zero, typeof(FollowTransform));
		c.GetComponent<FollowTransform>().targetTransform = ball.transform;
		c.GetComponent<FollowTransform>().faceForward = true;
		// D sits 10 units beyond the ball on z, so looking at it points along -z.
		GameObject d = At("D", new Vector3(1, 2, 13), typeof(LookBall));
		d.GetComponent<LookBall>().target = ball.transform;
		Engine.Frame();
		// A, B and C all take the ball's position in the first frame; only C also copies its +x
		// facing.
		Assert.Equal(ball.transform.position, a.transform.position);
		Assert.True(Vector3.Angle(a.transform.forward, new Vector3(0, 0, -1)) < 0.1f);
		Assert.Equal(ball.transform.position, b.transform.position);
		Assert.Equal(ball.transform.position, c.transform.position);
		Assert.True(Vector3.Angle(c.transform.forward, new Vector3(1, 0, 0)) < 0.1f);
		Assert.True(Vector3.Angle(d.transform.forward, new Vector3(0, 0, -1)) < 0.1f);
	}

	[Fact]
	public void GoToObjectGoesThereWaitsAndComesBack()
	{
		Host.Fresh();
		GameObject target = At("Target", new Vector3(2, 0, 0));
		GameObject mover = At("Mover", Vector3.zero, typeof(GoToObject));
		mover.GetComponent<GoToObject>().target = target.transform;
		// A fixed step of 0.03 is used for every run: the mover reaches x = 2 by 2.2 seconds, is
		// still there at 4.7, is between 0.2 and 1.8 at 6.2, and is back at 0 by 7.2.
		Engine.Run(2.2f, 0.03f);
		Assert.Equal(2f, mover.transform.position.x, 1);
		Engine.Run(2.5f, 0.03f);
		Assert.Equal(2f, mover.transform.position.x, 1);
		Engine.Run(1.5f, 0.03f);
		Assert.InRange(mover.transform.position.x, 0.2f, 1.8f);
		Engine.Run(1f, 0.03f);
		Assert.Equal(0f, mover.transform.position.x, 1);
	}

	[Fact]
	public void ScrollingCaptionComesUpScrollsAndWraps()
	{
		Host.Fresh();
		GameObject caption = At("Caption", new Vector3(0, 0, 0), typeof(Renderer), typeof(TextMesh));
		caption.transform.localScale = new Vector3(2, 1, 1);
		GameObject bar = At("Bar", new Vector3(0, -6, 0), typeof(ControlScrollingText));
		ControlScrollingText text = bar.GetComponent<ControlScrollingText>();
		text.captionGameObject = caption;
		text.scrollSpeed = 2;
		Engine.Run(1f);
		// The bar starts at y = -6, is near -5 after one second and stays at -4 from 2.2 seconds
		// on.
		Assert.InRange(bar.transform.position.y, -5.1f, -4.9f);
		Engine.Run(1.2f);
		Assert.Equal(-4f, bar.transform.position.y, 1);
		float x = caption.transform.position.x;
		Engine.Run(1f);
		// One second moves the caption 2 units, the scroll speed, and three more take it past 0.
		Assert.Equal(x + 2, caption.transform.position.x, 1);
		Engine.Run(3f);
		Assert.True(caption.transform.position.x < 0);
		text.SetText("Hello");
		Assert.Equal("Hello", caption.GetComponent<TextMesh>().text);
		// SetText is expected to set the text and a white material at once.
		Assert.Equal(Color.white, caption.renderer.material.color);
	}
}

public class DebugPieceTests
{
	/// <summary>
	/// Places the main camera 10 up, looking straight down, so a tap or click at (512, 384) is
	/// expected to hit the object made at the origin.
	/// </summary>
	static GameObject TopCamera()
	{
		GameObject cam = Host.MainCamera();
		cam.transform.position = new Vector3(0, 10, 0);
		cam.transform.rotation = Quaternion.LookRotation(new Vector3(0, -1, 0));
		return cam;
	}

	[Fact]
	public void FrameRateCounterRuns()
	{
		Host.Fresh();
		// The run is expected to leave timeScale at 1.
		Time.timeScale = 0.5f;
		GameObject go = Host.Make("Fps", typeof(l));
		Engine.Run(0.6f);
		Assert.Equal(1f, Time.timeScale);
		// Reads the component's non-public instance field named Fps through reflection and expects
		// its text to start with "5".
		Assert.StartsWith("5", (string)typeof(l).GetField("Fps", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(go.GetComponent<l>()));
	}

	[Fact]
	public void TapLogsWhatIsUnderIt()
	{
		Host.Fresh();
		TopCamera();
		Host.Make("Target", typeof(Collider));
		Host.Make("Tapper", typeof(Touch));
		Host.Touch(512, 384, TouchPhase.Ended);
		Engine.Frame();
		Assert.Contains("Target", Debug.logged);
	}

	[Fact]
	public void UpButtonLiftsThePlayer()
	{
		Host.Fresh();
		// The name matches a spawned clone, which the debug button is expected to find.
		GameObject player = Host.Make("Player(Clone)");
		Host.Make("Debug", typeof(Control));
		Engine.Frame();
		// One press of the up button moves the player from the origin to (0, 5, 0).
		Host.Press("up");
		Assert.Equal(new Vector3(0, 5, 0), player.transform.position);
	}

	[Fact]
	public void ClickTogglesTheOverheadFlag()
	{
		Host.Fresh();
		// The flag is static and is reset so the first click turns it on.
		birdView.birdViewEnabled = false;
		TopCamera();
		Host.Make("Eye", typeof(Collider), typeof(birdView));
		Input.Click(512, 384);
		Engine.Frame();
		Assert.True(birdView.birdViewEnabled);
		Input.Click(512, 384);
		Engine.Frame();
		Assert.False(birdView.birdViewEnabled);
		Assert.Contains("False", Debug.logged);
	}

	[Fact]
	public void OnePassSwitchesOffPointLightsOnly()
	{
		Host.Fresh();
		Light point = Host.Make("Lamp", typeof(Light)).GetComponent<Light>();
		Light spot = Host.Make("Spot", typeof(Light)).GetComponent<Light>();
		spot.type = LightType.Spot;
		TurnoffPointLights t = Host.Make("Switch", typeof(TurnoffPointLights)).GetComponent<TurnoffPointLights>();
		// One frame with run set switches off only the light left at its default type, leaves the
		// spot on and clears run.
		t.run = true;
		Engine.Frame();
		Assert.False(point.enabled);
		Assert.True(spot.enabled);
		Assert.False(t.run);
		// With run cleared, a light switched back on stays on the next frame.
		point.enabled = true;
		Engine.Frame();
		Assert.True(point.enabled);
	}
}
