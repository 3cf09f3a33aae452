/*
 * Runs the ball's steering in a built level scene. Keys, mouse axes or phone tilt set the static
 * Move.rotX and Move.rotZ, and those values push the ball's rigidbody. The tests also cover when
 * the force applies, namely on the floor or just after leaving it, how freezing puts the ball to
 * sleep, and when a hard turn plays an impact sound. The statics Move, Ball and Respawn carry
 * state between the script and the tests.
 */
using UnityEngine;
using Xunit;

public class SteeringTests
{
	[Fact]
	public void KeysPushTheBallAndSpaceResets()
	{
		GameObject ball = LevelScene.Build();
		Input.KeyDown(KeyCode.RightArrow);
		// Holding the right arrow adds 1 to rotX each frame, so ten frames give 10.
		for (int i = 0; i < 10; i++) Engine.Frame();
		Input.KeyUp(KeyCode.RightArrow);
		Assert.Equal(10f, Move.rotX);
		Assert.True(ball.rigidbody.velocity.x > 0);
		Input.KeyDown(KeyCode.LeftShift);
		Input.SetAxis("Mouse Y", 1);
		Engine.Frame();
		Assert.Equal(1f, Move.rotZ);
		// Space sets rotX back to 0, while the ball keeps the ground it gained in x.
		Input.Tap("space");
		Engine.Frame();
		Engine.Frame();
		Assert.Equal(0f, Move.rotX);
		Assert.True(ball.transform.position.x > 0);
	}

	[Fact]
	public void TiltDrivesTheForceOnAPhone()
	{
		LevelScene.Build();
		Application.platform = RuntimePlatform.IPhonePlayer;
		// controlID, tilt and the (rotX, rotZ) it gives after the dead zone, the clamp and the swap.
		var cases = new[]
		{
			(0, new Vector3(0.1f, 0.25f, -1), 20f, 50f),
			(1, new Vector3(0, 0.25f, -0.9f), -20f, 50f),
			(2, new Vector3(0.1f, 0.25f, -1), -20f, -50f),
			(3, new Vector3(0, 0.9f, -0.9f), 20f, 100f),
			(0, new Vector3(0, 0.004f, -1), 0f, 0f),
		};
		// Each row is run for one frame with its controlID and tilt. In the first row a tilt of
		// 0.1 gives 20 and 0.25 gives 50, and 0.004 falls in the dead zone and gives 0.
		foreach (var c in cases)
		{
			GameSettings.controlID = c.Item1;
			Input.acceleration = c.Item2;
			Engine.Frame();
			Assert.Equal(c.Item3, Move.rotX, 3);
			Assert.Equal(c.Item4, Move.rotZ, 3);
		}
	}

	[Fact]
	public void ForceOnlyOnGroundOrJustAfterLeavingIt()
	{
		GameObject ball = LevelScene.Build();
		GameObject ground = Host.Tagged("Floor", "palya");
		Move.rotX = 10;
		Engine.Frame();
		// After the ball leaves the floor, the force still applies for a short time: 0.06 seconds
		// later the speed has grown.
		Host.Hit(ball, "OnCollisionExit", ground);
		Engine.Run(0.06f);
		float soon = ball.rigidbody.velocity.x;
		Assert.True(soon > 0);
		Engine.Run(0.3f);
		float later = ball.rigidbody.velocity.x;
		Engine.Run(0.3f);
		// Later in the air no force applies, so the speed stays the same, and touching the floor
		// again lets the force raise it.
		Assert.Equal(later, ball.rigidbody.velocity.x);
		Host.Hit(ball, "OnCollisionEnter", ground);
		Engine.Frame();
		Assert.True(ball.rigidbody.velocity.x > later);
	}

	[Fact]
	public void FreezeSleepsTheBall()
	{
		GameObject ball = LevelScene.Build();
		ball.rigidbody.velocity = new Vector3(3, 0, 0);
		Move.freeze = true;
		Vector3 at = ball.transform.position;
		Engine.Run(0.2f);
		// While frozen, the ball does not move despite its speed of 3 and is marked asleep; it
		// wakes on the first frame after the freeze ends.
		Assert.Equal(at, ball.transform.position);
		Assert.True(Ball.sleep);
		Move.freeze = false;
		Engine.Frame();
		Assert.False(Ball.sleep);
	}

	[Fact]
	public void BallKeepsItsStartAndSoundsHardTurns()
	{
		GameObject ball = LevelScene.Build();
		Assert.Equal(new Vector3(0, 1, 0), Ball.firstCheckpoint);
		Assert.Equal(Ball.firstCheckpoint, Ball.lastCheckpoint);
		ball.rigidbody.velocity = new Vector3(12, 0, 0);
		Engine.Frame();
		ball.rigidbody.velocity = new Vector3(0, 0, 2);
		Engine.Frame();
		// A fast ball (12 in x) turned sharply into z plays one impact sound at volume 0.5.
		Assert.Single(ball.audio.oneShots);
		Assert.Equal(0.5f, ball.audio.volume, 3);
		// A slow or straight change is silent, and so is the first impact after a respawn.
		ball.rigidbody.velocity = new Vector3(2, 0, 0);
		Engine.Frame();
		ball.rigidbody.velocity = new Vector3(12, 0, 0);
		Engine.Frame();
		ball.rigidbody.velocity = new Vector3(3, 0, 0);
		Engine.Frame();
		// With the respawn flag set, the next sharp turn is silent and clears the flag, so the
		// sound count stays at one.
		Respawn.respawn = true;
		ball.rigidbody.velocity = new Vector3(12, 0, 0);
		Engine.Frame();
		ball.rigidbody.velocity = new Vector3(0, 0, 1);
		Engine.Frame();
		Assert.Single(ball.audio.oneShots);
		Assert.False(Respawn.respawn);
	}
}
