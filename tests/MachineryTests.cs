/*
 * Tests the level machinery one component at a time, on objects made with Host.Make in a fresh
 * engine: teleport pads, several switch kinds that start animations, change materials and show a
 * hint, doors opened by distance, mushroom and fan pushes, the gate that splits the ball, and
 * small helpers. Collisions and triggers arrive as messages through Host.Hit or SendMessage, not
 * through physics. Timed effects are advanced with Engine.Frame and Engine.Run, and where a switch
 * times its hint by GamePoints.PlayerTime, the test sets that value by hand.
 */
using UnityEngine;
using Xunit;

public class MachineryTests
{
	/// <summary>
	/// Builds an animated target whose only clip is named Take 001, of the given length in seconds;
	/// the switch assertions read that clip's speed.
	/// </summary>
	static GameObject Animated(string name, float length = 1)
	{
		GameObject go = Host.Make(name, typeof(Animation), typeof(Renderer));
		go.animation.AddClip("Take 001", length);
		return go;
	}

	/// <summary>
	/// Builds a switch with a sound source, a renderer and component T. T is returned through out
	/// so the test can set its fields before the hit.
	/// </summary>
	static GameObject Switch<T>(out T s) where T : Component
	{
		GameObject go = Host.Make("Switch", typeof(AudioSource), typeof(Renderer), typeof(T));
		s = go.GetComponent<T>();
		return go;
	}

	/// <summary>
	/// The name "on" lets tests tell whether a switch put this material on.
	/// </summary>
	static Material On() { Material m = new Material(Shader.Find("Diffuse")); m.name = "on"; return m; }

	[Fact]
	public void TransportMovesThePlayerAndPlaysBothAnimations()
	{
		Host.Fresh();
		GameObject ball = Host.Make("Ball", typeof(Rigidbody));
		Transport t = Host.Make("Pad", typeof(AudioSource), typeof(Transport)).GetComponent<Transport>();
		t.SelectObject = ball;
		t.TransformPosition = new Vector3(7, 1, 7);
		t.ForceVector = new Vector3(0, 0, 50);
		t.SelectObjectAnim1 = Animated("A");
		t.SelectObjectAnim2 = Animated("B");
		// One hit puts the ball at TransformPosition, leaves it moving at 1 along z and starts
		// both animations.
		Host.Hit(t.gameObject, "OnCollisionEnter", ball);
		Assert.Equal(new Vector3(7, 1, 7), ball.transform.position);
		Assert.Equal(1f, ball.rigidbody.velocity.z, 3);
		Assert.True(t.SelectObjectAnim1.animation.isPlaying && t.SelectObjectAnim2.animation.isPlaying);
	}

	[Fact]
	public void SwitchPlaysAtItsSpeedAndShowsTheHintForAWhile()
	{
		Host.Fresh();
		SwichPlayAnim s;
		GameObject go = Switch(out s);
		s.SelectObjectAnim1 = Animated("A", 2);
		s.SelectObjectAnim2 = Animated("B", 2);
		s.SelectSwichObject = go;
		s.matOn = On();
		// AnimationSpeed becomes the clip speed, so a 2 s clip at speed 2 has finished by the end
		// of the 1.1 s run.
		s.AnimationSpeed = 2;
		s.GuiTexture = new Texture2D(4, 4);
		// The counter starts inactive. It is expected to be on the frame after the hit and off
		// again once PlayerTime reads 14.
		s.CameraCount = Host.Make("Counter");
		s.CameraCount.active = false;
		GamePoints.PlayerTime = 10;
		GamePoints.PlayerLevel = "Level2";
		Host.Hit(go, "OnCollisionEnter", Host.Make("Ball"));
		Assert.Equal(2f, s.SelectObjectAnim1.animation["Take 001"].speed);
		Assert.Equal("on", go.renderer.material.name);
		// The hint texture appears in the frame after the hit, not during it.
		Engine.Frame();
		Assert.NotNull(Host.Drawn(null, "Texture"));
		Assert.True(s.CameraCount.active);
		Engine.Run(1.1f);
		Assert.False(s.SelectObjectAnim1.animation.isPlaying);
		GamePoints.PlayerTime = 14;
		Engine.Frame();
		Assert.False(s.CameraCount.active);
		Assert.Null(Host.Drawn(null, "Texture"));
	}

	[Fact]
	public void OneShotSwitchesPlayTheirClip()
	{
		Host.Fresh();
		SwichOnePlayAnim one;
		GameObject a = Switch(out one);
		one.SelectObjectAnim1 = Animated("Door");
		one.SelectObjectAnim1.animation.AddClip("Open", 1);
		one.AnimationName = "Open";
		one.matOn = On();
		Host.Hit(a, "OnCollisionEnter", Host.Make("Ball"));
		Assert.True(one.SelectObjectAnim1.animation["Open"] != null && one.SelectObjectAnim1.animation.isPlaying);
		// After the hit the renderer's material is expected to be named Swich_On.
		Assert.Equal("Swich_On", a.renderer.material.name);

		SwichPlayAnimOneDeafault def;
		GameObject b = Switch(out def);
		def.SelectObjectAnim1 = Animated("Lift");
		def.matOn = On();
		// Speed -1 plays the clip backward. PlayerLevel is set before the hit, and enable reads 1
		// after it.
		def.AnimationSpeed = -1;
		GamePoints.PlayerLevel = "Level16";
		Host.Hit(b, "OnCollisionEnter", Host.Make("Ball"));
		Assert.Equal(-1f, def.SelectObjectAnim1.animation["Take 001"].speed);
		Assert.Equal(1, def.enable);
	}

	[Fact]
	public void SyncSwitchStartsByKeyWhileTheSecondPlatformMoves()
	{
		Host.Fresh();
		SwichPlayAnimSync s;
		GameObject go = Switch(out s);
		s.SelectObjectAnim1 = Animated("A");
		s.SelectObjectAnim2 = Animated("B");
		s.matOn = On();
		s.SelectObjectAnim1.animation.Play();
		s.SelectObjectAnim2.animation.Play();
		// Key 8 starts the switch without a hit. With both platforms already playing, it puts on
		// the material, keeps the first animation going and plays exactly one sound.
		Input.Tap("8");
		Engine.Frame();
		Assert.Equal("on", go.renderer.material.name);
		Assert.True(s.SelectObjectAnim1.animation.isPlaying);
		Assert.Single(go.audio.oneShots);
		// With the second platform at rest, both start together on the next frame.
		Switch(out s);
		s.SelectObjectAnim1 = Animated("C");
		s.SelectObjectAnim2 = Animated("D");
		// OnCollisionEnter is called directly, with no Collision argument; 0.1 s is enough for
		// both animations to be playing.
		s.OnCollisionEnter();
		Engine.Run(0.1f);
		Assert.True(s.SelectObjectAnim1.animation.isPlaying && s.SelectObjectAnim2.animation.isPlaying);
	}

	[Fact]
	public void LaserSwitchFadesTheBeamAndDestroysIt()
	{
		Host.Fresh();
		SwichLaserFade s;
		GameObject go = Switch(out s);
		s.SelectObjectAnim1 = Host.Make("Beam", typeof(Renderer));
		s.matOn = On();
		s.GuiTexture = new Texture2D(4, 4);
		s.CameraCount = Host.Make("Counter");
		GamePoints.PlayerTime = 0;
		// With PlayerTime at 0, the beam keeps full alpha on the first frame after the hit, drops
		// by 0.01 on the next, and is destroyed within two more seconds.
		Host.Hit(go, "OnCollisionEnter", Host.Make("Ball"));
		Engine.Frame();
		Assert.Equal(1f, s.SelectObjectAnim1.renderer.material.color.a);
		Engine.Frame();
		Assert.Equal(0.99f, s.SelectObjectAnim1.renderer.material.color.a, 3);
		Engine.Run(2f);
		Assert.Null(GameObject.Find("Beam"));
	}

	[Fact]
	public void HammerSwitchSlowsTheHammer()
	{
		Host.Fresh();
		HammerAnimSpeedChange h;
		GameObject go = Switch(out h);
		h.SelectObjectAnim1 = Animated("Hammer");
		h.SelectSwichObjectMaterial = go;
		h.matOn = On();
		h.Sound = new AudioClip("clack", 1);
		h.GuiTexture = new Texture2D(4, 4);
		h.CameraCount = Host.Make("Counter");
		GamePoints.PlayerTime = 5;
		// The hit sets the hammer clip to speed 0.3 and plays Sound once on the switch's own
		// source.
		Host.Hit(go, "OnCollisionEnter", Host.Make("Ball"));
		Assert.Equal(0.3f, h.SelectObjectAnim1.animation["Take 001"].speed);
		Assert.Equal("clack", go.audio.oneShots[0].name);
		Engine.Frame();
		Assert.True(h.CameraCount.active);
		// The counter, on after the hit at PlayerTime 5, is expected off by 9.
		GamePoints.PlayerTime = 9;
		Engine.Frame();
		Assert.False(h.CameraCount.active);
	}

	[Fact]
	public void DoorsOpenOnceByDistance()
	{
		Host.Fresh();
		GameObject ball = Host.Make("Ball");
		// At 20 units only OpenDoorInv opens; OpenDor opens once the ball is 10 away.
		ball.transform.position = new Vector3(20, 0, 0);
		GameObject near = Host.Make("Door", typeof(AudioSource), typeof(Animation), typeof(OpenDor));
		GameObject far = Host.Make("Gate", typeof(AudioSource), typeof(Animation), typeof(OpenDoorInv));
		near.animation.AddClip("EndDoorOpen", 1);
		far.animation.AddClip("EndDoorOpen", 1);
		near.GetComponent<OpenDor>().distanceObject = ball.transform;
		far.GetComponent<OpenDoorInv>().distanceObject = ball.transform;
		Engine.Frame();
		Assert.False(near.animation.isPlaying);
		Assert.True(far.animation.isPlaying);
		ball.transform.position = new Vector3(10, 0, 0);
		Engine.Frame();
		Assert.True(near.animation.isPlaying);
		// Each door plays a single sound over 2 s although the ball stays in range, so a door
		// opens only once.
		Engine.Run(2f);
		Assert.Single(near.audio.oneShots);
		Assert.Single(far.audio.oneShots);
	}

	[Fact]
	public void MushroomPushesFlat()
	{
		Host.Fresh();
		GameObject mushroom = Host.Make("Mushroom", typeof(GombaEvent));
		GameObject ball = Host.Tagged("Ball", "Player", typeof(Rigidbody));
		ball.transform.position = new Vector3(1, 2, 0);
		mushroom.SendMessage("OnCollisionEnter", new Collision(ball, Vector3.zero, new ContactPoint(ball.transform.position, Vector3.up)), SendMessageOptions.DontRequireReceiver);
		// The ball sits above and to the side, yet it is pushed at 60 along x with no y part.
		Assert.Equal(new Vector3(60, 0, 0), ball.rigidbody.velocity);
	}

	[Fact]
	public void FanBlowsByDistanceAndAngleWhenInSight()
	{
		Host.Fresh();
		GameObject fan = Host.Make("Fan", typeof(VentiEvent));
		GameObject ball = Host.Tagged("Ball", "Player", typeof(Rigidbody), typeof(Collider));
		ball.transform.position = new Vector3(0, 0, 5);
		Engine.Frame();
		// Half the distance: (1 - 0.25) of 500, over one step of 0.02 s.
		Assert.Equal(7.5f, ball.rigidbody.velocity.z, 2);
		ball.rigidbody.velocity = Vector3.zero;
		// A wall between the fan and the ball blocks the push, and so does moving the ball behind
		// the fan to z = -5.
		GameObject wall = Host.Make("Wall", typeof(Collider));
		wall.transform.position = new Vector3(0, 0, 2);
		Engine.Frame();
		Assert.Equal(Vector3.zero, ball.rigidbody.velocity);
		// DestroyImmediate removes the wall before the next frame looks for it.
		Object.DestroyImmediate(wall);
		ball.transform.position = new Vector3(0, 0, -5);
		Engine.Frame();
		Assert.Equal(Vector3.zero, ball.rigidbody.velocity);
	}

	[Fact]
	public void GateSplitsTheBallAndBringsItBack()
	{
		Host.Fresh();
		// Two named sphere children with colliders, which the test later finds under the clone by
		// path.
		GameObject half = Engine.Prefab(() =>
		{
			GameObject h = new GameObject("HalfBall");
			foreach (string n in new[] { "Sphere01", "Sphere02" })
			{
				GameObject s = new GameObject(n);
				s.AddComponent<Collider>();
				s.transform.parent = h.transform;
			}
			return h;
		});
		GameObject gate = Host.Make("Gate", typeof(KapuEvent));
		gate.GetComponent<KapuEvent>().halfBall = half;
		GameObject ball = Host.Tagged("Ball", "Player", typeof(Renderer), typeof(Rigidbody), typeof(Collider));
		// Entering the trigger hides the ball and raises forceRespawn. The flag is then cleared so
		// the later checks do not see it.
		gate.SendMessage("OnTriggerEnter", ball.collider, SendMessageOptions.DontRequireReceiver);
		Assert.False(ball.renderer.enabled);
		Assert.True(Respawn.forceRespawn);
		Respawn.forceRespawn = false;
		// By 3.1 s the second half's collider is a trigger. By 4.1 s the clone is gone and the
		// ball is visible again with gravity on.
		Engine.Run(3.1f);
		Assert.True(GameObject.Find("HalfBall(Clone)/Sphere02").collider.isTrigger);
		Engine.Run(1f);
		Assert.True(ball.renderer.enabled && ball.rigidbody.useGravity);
		Assert.Null(GameObject.Find("HalfBall(Clone)"));
	}

	[Fact]
	public void SmallLevelPieces()
	{
		Host.Fresh();
		GameObject plane = Host.Make("Plane", typeof(Collider));
		GameObject hole = Host.Make("Hole", typeof(HoleEvent));
		hole.GetComponent<HoleEvent>().plane = plane;
		// The plane's collider entering the hole makes the plane a trigger.
		hole.SendMessage("OnTriggerEnter", plane.collider, SendMessageOptions.DontRequireReceiver);
		Assert.True(plane.collider.isTrigger);

		GameObject saw = Animated("Saw");
		saw.AddComponent<SetAnimSpeed>();
		// Placed 60 units from the saw, the object is hidden; at 50 it shows again.
		GameObject far = Host.Make("Far", typeof(Renderer), typeof(VisibilityDistance));
		far.GetComponent<VisibilityDistance>().TargetObject = saw.transform;
		far.transform.position = new Vector3(60, 0, 0);
		// At a screen width of 1024, KeyboardScale is expected to set the x scale to 0.89.
		Screen.width = 1024;
		GameObject keyboard = Host.Make("Keyboard", typeof(KeyboardScale));
		Engine.Frame();
		Assert.Equal(0.5f, saw.animation["Take 001"].speed);
		Assert.False(far.renderer.enabled);
		Assert.Equal(new Vector3(0.89f, 1, 1), keyboard.transform.localScale);
		far.transform.position = new Vector3(50, 0, 0);
		Engine.Frame();
		Assert.True(far.renderer.enabled);
	}
}
