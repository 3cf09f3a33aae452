/*
 * Checks the ball's deaths, respawning, collision effects and sounds, and the score and level-end
 * pieces. Hazard facts build a level ball with LevelScene.Build, give its Respawn component small
 * named prefabs and clips through the Hazards helper, then call the collision methods through
 * Host.Hit with objects from Host.Tagged. Each death shows up as a spawned "(Clone)" object, a
 * scale change and the static Respawn.ballDestroying flag. Ball.lastCheckpoint is the position a
 * respawn is expected to return the ball to.
 */
using UnityEngine;
using Xunit;

public class HazardTests
{
	/// <summary>
	/// The prefab names give each clone a distinct name, such as "Fire(Clone)", which the facts
	/// then find.
	/// </summary>
	static Respawn Hazards(GameObject ball)
	{
		Respawn r = ball.GetComponent<Respawn>();
		r.tuzPrefab = Engine.Prefab(() => new GameObject("Fire"));
		r.savPrefab = Engine.Prefab(() => new GameObject("Acid"));
		r.kalapacsPrefab = Engine.Prefab(() => new GameObject("Hammer"));
		r.laserPrefab = Engine.Prefab(() => new GameObject("Beam"));
		r.szikraPrefab = Engine.Prefab(() =>
		{
			GameObject s = new GameObject("Spark");
			s.AddComponent<ParticleEmitter>();
			return s;
		});
		r.respawn_Sound = new AudioClip("respawn", 1);
		r.dinamics_Collision_sound = new AudioClip("bump", 1);
		return r;
	}

	[Fact]
	public void LavaSinksTheBallThenRespawnsItAtTheCheckpoint()
	{
		GameObject ball = LevelScene.Build();
		Hazards(ball);
		Ball.lastCheckpoint = new Vector3(2, 2, 2);
		ball.transform.position = new Vector3(4, 1, 4);
		Host.Hit(ball, "OnCollisionEnter", Host.Tagged("Lava", "lava"));
		Assert.NotNull(GameObject.Find("Fire(Clone)"));
		// The ball is turned into a trigger with gravity off as soon as it touches lava.
		Assert.True(ball.collider.isTrigger);
		Assert.False(ball.rigidbody.useGravity);
		Engine.Run(1f);
		Assert.True(Respawn.ballDestroying);
		Assert.True(ball.transform.position.y < 0.75f);
		Assert.True(ball.transform.localScale.x < 0.9f);
		Respawn.forceRespawn = true;
		// One frame after forcing a respawn the ball is not yet at the checkpoint; after 3.5 more
		// seconds it is, at full scale and solid again.
		Engine.Frame();
		Assert.NotEqual(Ball.lastCheckpoint, ball.transform.position);
		Engine.Run(3.5f);
		Assert.False(Respawn.ballDestroying);
		Assert.Equal(Ball.lastCheckpoint, ball.transform.position);
		Assert.Equal(new Vector3(1, 1, 1), ball.transform.localScale);
		Assert.False(ball.collider.isTrigger);
		Assert.True(Respawn.respawn);
	}

	[Fact]
	public void EachHazardStartsItsOwnDeath()
	{
		// Each tuple holds the tag to hit, the clone it should spawn and the x scale one frame
		// later: 0.001 for Kalapacs, 0.99 for the rest.
		foreach (var c in new[] { ("Kalapacs", "Hammer(Clone)", 0.001f), ("Laser", "Beam(Clone)", 0.99f), ("Fire", "Fire(Clone)", 0.99f), ("Sav", "Acid(Clone)", 0.99f) })
		{
			GameObject ball = LevelScene.Build();
			Hazards(ball);
			Host.Hit(ball, "OnCollisionEnter", Host.Tagged("Hazard", c.Item1));
			Engine.Frame();
			Assert.True(Respawn.ballDestroying);
			Assert.NotNull(GameObject.Find(c.Item2));
			Assert.Equal(c.Item3, ball.transform.localScale.x, 3);
		}
	}

	[Fact]
	public void RespawnPointAfterTwoSecondsAndFallingBelowTheFloor()
	{
		GameObject ball = LevelScene.Build();
		Hazards(ball);
		GameObject point = Host.Tagged("Pad", "respawnPoint");
		Host.Hit(ball, "OnCollisionEnter", point);
		// Touching the respawn point plays one sound at once.
		Assert.Single(ball.audio.oneShots);
		Engine.Run(1f);
		// Staying on the point for one second is not enough; by 2.1 seconds it forces a respawn,
		// which one frame then clears.
		Host.Hit(ball, "OnCollisionStay", point);
		Assert.False(Respawn.forceRespawn);
		Engine.Run(1.1f);
		Host.Hit(ball, "OnCollisionStay", point);
		Assert.True(Respawn.forceRespawn);
		Engine.Frame();
		Assert.False(Respawn.forceRespawn);
		// Dropping to y = -21 returns the ball to the checkpoint within one frame.
		ball.transform.position = new Vector3(3, -21, 0);
		Engine.Frame();
		Assert.Equal(Ball.lastCheckpoint, ball.transform.position);
	}

	[Fact]
	public void RailSparksBySpeedAndMovingPartsSound()
	{
		GameObject ball = LevelScene.Build();
		Hazards(ball);
		GameObject rail = Host.Tagged("Rail", "korlat");
		// A relative velocity of 1 on x makes no spark; 16 makes one with energy 2 and velocity
		// (-4, 0, 0), a quarter of it reversed.
		Host.Hit(ball, "OnCollisionEnter", rail, new Vector3(1, 0, 0));
		Assert.Null(GameObject.Find("Spark(Clone)"));
		Host.Hit(ball, "OnCollisionEnter", rail, new Vector3(16, 0, 0));
		ParticleEmitter spark = GameObject.Find("Spark(Clone)").particleEmitter;
		Assert.Equal(2f, spark.maxEnergy);
		Assert.Equal(new Vector3(-4, 0, 0), spark.worldVelocity);
		// A sound setting of 50 plays the bump at volume 0.5.
		GameSettings.soundVolume = 50;
		Host.Hit(ball, "OnCollisionEnter", Host.Tagged("Box", "Dinamics"));
		Assert.Equal("bump", ball.audio.oneShots[0].name);
		Assert.Equal(0.5f, ball.audio.volume);
	}
}

public class PointsTests
{
	[Fact]
	public void PowerUpAddsItsValueAndMovesAway()
	{
		Host.Fresh();
		GamePoints.LevelPoints = 100;
		GameObject fx = Engine.Prefab(() => new GameObject("Sparkle"));
		GameObject power = Host.Make("Star", typeof(AudioSource), typeof(PowerUp));
		power.transform.position = new Vector3(1, 1, 1);
		PowerUp p = power.GetComponent<PowerUp>();
		p.PowerUpValue = 250;
		p.FXPrefab = fx;
		p.Sound = new AudioClip("ding", 1);
		// The power-up adds 250 to the 100 points, leaves its effect at (1, 1, 1) and moves itself
		// to z = -10000.
		Host.Hit(power, "OnCollisionEnter", Host.Make("Ball"));
		Assert.Equal(350, GamePoints.LevelPoints);
		Assert.Equal(new Vector3(1, 1, 1), GameObject.Find("Sparkle(Clone)").transform.position);
		Assert.Equal(-10000f, power.transform.position.z);
		Assert.Equal("ding", power.audio.oneShots[0].name);
	}

	[Fact]
	public void LevelEndTakesThePlayerToTheScore()
	{
		Host.Fresh();
		Engine.LoadNow("Level4");
		GameObject end = Host.Make("End", typeof(LeveleEnd));
		end.GetComponent<LeveleEnd>().LoadLevel = "Level5";
		// A box tagged Dinamics is ignored; only a Player hit records the level names and loads
		// "_Score".
		Host.Hit(end, "OnCollisionEnter", Host.Tagged("Box", "Dinamics"));
		Engine.Frame();
		Assert.Equal("Level4", Application.loadedLevelName);
		Host.Hit(end, "OnCollisionEnter", Host.Tagged("Ball", "Player"));
		Engine.Frame();
		Assert.Equal("Level4", GamePoints.PlayerLevel);
		Assert.Equal("Level5", GamePoints.PlayerNextLevel);
		Assert.Equal("_Score", Application.loadedLevelName);
	}
}
