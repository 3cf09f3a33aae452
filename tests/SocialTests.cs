/*
 * Drives the social, store-account and small menu-button scripts through the test host and engine,
 * so each check runs frames, touches or clicks and then reads back positions, recorded binding
 * calls, opened links or scene state. Most tests begin with Host.Fresh and then reset the statics
 * they rely on, such as RatingControl.ratingActive, the binding call lists and the login state,
 * because these values outlive a single test. The asserted strings are the exact calls or text the
 * scripts produce.
 */
using UnityEngine;
using Xunit;

public class SocialButtonTests
{
	/// <summary>
	/// The texture and its inset are added before the script, inside one Engine.Build, so the
	/// script added second finds a sized GUITexture on its own object.
	/// </summary>
	static GameObject Button(System.Type script, Rect inset)
	{
		GameObject go = Host.Make("Button");
		Engine.Build(() =>
		{
			go.AddComponent<GUITexture>().pixelInset = inset;
			go.AddComponent(script);
		});
		return go;
	}

	[Fact]
	public void FacebookPageOpensOnceAfterATapAndSitsByScreenWidth()
	{
		// Each tuple is (screen width, expected y, expected side). For 960 wide the button becomes
		// a 40x40 square at y = iphone4YPos = 20, pushed against the right edge at x = 960 - 40 =
		// 920. The 480 width gives a 20x20 square at iphoneYPos, and 1024 gives 40x40 at ipadYPos.
		foreach (var c in new[] { (480, 10, 20f), (960, 20, 40f), (1024, 30, 40f) })
		{
			Host.Fresh();
			RatingControl.ratingActive = false;
			Screen.width = c.Item1;
			GameObject go = Host.Make("Facebook", typeof(GUITexture));
			go.guiTexture.pixelInset = new Rect(0, 0, 20, 20);
			FacebookLink link = go.AddComponent<FacebookLink>();
			link.iphoneYPos = 10;
			link.iphone4YPos = 20;
			link.ipadYPos = 30;
			Engine.Frame();
			Rect r = go.guiTexture.pixelInset;
			Assert.Equal(new Rect(c.Item1 - c.Item3, c.Item2, c.Item3, c.Item3), r);
			// The tap starts and ends inside the placed rectangle, one frame apart.
			Host.Touch(r.x + 1, r.y + 1);
			Engine.Frame();
			Host.Touch(r.x + 1, r.y + 1, TouchPhase.Ended);
			Engine.Frame();
			// Ending the tap opens nothing straight away; the page opens once 0.3 seconds of
			// frames have run, and the list holds exactly one link.
			Assert.Empty(Engine.opened);
			Engine.Run(0.3f);
			Assert.Equal(new[] { "http://www.facebook.com/SampleStudioPage" }, Engine.opened);
		}
	}

	[Fact]
	public void GameCenterButtonsShowTheLeaderboardOrSignIn()
	{
		Host.Fresh();
		RatingControl.ratingActive = false;
		GameCenterBinding.calls.Clear();
		GameCenterBinding.available = true;
		GameCenterBinding.authenticated = false;
		// Each side of the inset doubles on the first frame: (10, 10, 20, 20) becomes (20, 20, 40,
		// 40), so the touch at (30, 30) lands inside it.
		GameObject k = Button(typeof(GameCenterkLink), new Rect(10, 10, 20, 20));
		Engine.Frame();
		Assert.Equal(new Rect(20, 20, 40, 40), k.guiTexture.pixelInset);
		Host.Touch(30, 30, TouchPhase.Ended);
		Engine.Frame();
		Engine.Frame();
		// While the player is not signed in, the only call in two frames is the sign-in request,
		// with no leaderboard call.
		Assert.Equal(new[] { "authenticateLocalPlayer" }, GameCenterBinding.calls);
		GameCenterBinding.authenticated = true;
		Engine.Frame();
		// Once the player is signed in, the leaderboard follows on the next frame without a second
		// touch.
		Assert.Equal("showLeaderboardWithTimeScope AllTime", GameCenterBinding.calls[1]);

		// The other link hides itself at start; its menu shows it again.
		GameObject parent = Host.Make("Menu", typeof(GUITexture));
		GameObject link = Button(typeof(GameCenterLink), new Rect(0, 0, 10, 10));
		link.transform.parent = parent.transform;
		GameCenterLink gc = link.GetComponent<GameCenterLink>();
		gc.ipadXPos = 5;
		gc.ipadYPos = 6;
		Engine.Frame();
		// The link turns itself inactive on its first frame and is switched back on here, as its
		// menu would do.
		Assert.False(link.active);
		link.active = true;
		gc.repositionOnUpdate = true;
		Host.Touch(1024 - 20, 10);
		Engine.Frame();
		// The 10x10 inset doubles to 20x20 and sits ipadXPos = 5 in from the right edge of the
		// 1024-wide screen: x = 1024 - 20 - 5 = 999, y = ipadYPos = 6.
		Assert.Equal(new Rect(1024 - 20 - 5, 6, 20, 20), link.guiTexture.pixelInset);
		Engine.Run(0.3f);
		Assert.Equal("showLeaderboardWithTimeScope AllTime", GameCenterBinding.calls[2]);
	}

	[Fact]
	public void ScorePostNeedsFacebookSignInFirst()
	{
		Host.Fresh();
		RatingControl.ratingActive = false;
		RatingControl.HTTP_GAME = "http://game.example/";
		// Starting signed out makes the button hide itself on its first frame, which the next
		// assertion checks.
		FacebookEvent.FbLogout();
		FacebookEvent.published.Clear();
		GamePoints.LevelPoints = 900;
		GamePoints.PlayerLevel = "Level4";
		GameObject fb = Button(typeof(FacebookControl), new Rect(10, 10, 20, 20));
		Engine.Frame();
		Assert.False(fb.active);
		fb.active = true;
		Host.Touch(30, 30);
		Engine.Frame();
		// The first frame after the touch only signs in; the score post comes two frames later,
		// and only once.
		Assert.True(FacebookEvent.FbIsLoggedIn());
		Assert.Empty(FacebookEvent.published);
		Engine.Frame();
		Engine.Frame();
		Assert.Single(FacebookEvent.published);
		Assert.Contains("I've just scored 900 points in Labyrinth Of Cyborgia on Level4!", FacebookEvent.published[0]);
		// Quitting the application signs the player out again.
		fb.SendMessage("OnApplicationQuit");
		Assert.False(FacebookEvent.FbIsLoggedIn());
	}

	[Fact]
	public void GameCenterScoreIsKept()
	{
		Host.Fresh();
		GCScore.Value = 5;
		GameObject go = Host.Make("GC", typeof(GCScore));
		GameCenterScore score = new GameCenterScore();
		go.SendMessage("SetGameCenterScore", score, SendMessageOptions.DontRequireReceiver);
		// A score left at its default value marks the lookup finished and found but keeps the
		// stored 5; a value of 7000 then replaces it, and the same object is kept as the result.
		Assert.True(GCScore.finish && GCScore.isExist);
		Assert.Equal(5, GCScore.Value);
		score.value = 7000;
		go.SendMessage("SetGameCenterScore", score, SendMessageOptions.DontRequireReceiver);
		Assert.Equal(7000, GCScore.Value);
		Assert.Same(score, GCScore.result);
		GameCenterBinding.calls.Clear();
		go.SendMessage("GetGameCenterScore");
		// Asking for the score records a single retrieval call with this player id and board name.
		Assert.Equal("retrieveScoresForPlayerId G:0 skyrex_alltime", GameCenterBinding.calls[0]);
	}
}

public class SmallMenuPieceTests
{
	[Fact]
	public void MenuItemHighlightsAndLoadsOrQuits()
	{
		Host.Fresh();
		Engine.buildOrder.AddRange(new[] { "Menu", "Level1" });
		Host.MainCamera();
		// The item sits under the centre of the screen, so the mouse at (512, 384) points at it.
		GameObject item = Host.Make("Play", typeof(Renderer), typeof(Collider), typeof(MenuItem));
		Input.mousePosition = new Vector3(512, 384, 0);
		Engine.Frame();
		// Hovering turns the item red; moving the mouse off it later turns it white again.
		Assert.Equal(Color.red, item.renderer.material.color);
		Input.Click(512, 384);
		Engine.Frame();
		Assert.Equal("Level1", Application.loadedLevelName);
		Host.MainCamera();
		GameObject quit = Host.Make("Quit", typeof(Renderer), typeof(Collider), typeof(MenuItem));
		// With isQuitBtn set, the same click quits the application and loads no level.
		quit.GetComponent<MenuItem>().isQuitBtn = true;
		Input.Click(512, 384);
		Engine.Frame();
		Assert.Equal(1, Engine.quitCount);
		Input.mousePosition = new Vector3(0, 0, 0);
		Engine.Frame();
		Assert.Equal(Color.white, quit.renderer.material.color);
	}

	[Fact]
	public void ClickOpensTheInGameMenuAndHidesItself()
	{
		Host.Fresh();
		m_create_gui.showMenu = false;
		// The in-game pause button: a GUI texture without a collider.
		GameObject button = Host.Make("g_Pause", typeof(GUITexture), typeof(click));
		button.guiTexture.pixelInset = new Rect(10, 10, 50, 50);
		Input.Click(30, 30);
		Engine.Frame();
		Assert.True(m_create_gui.showMenu);
		// After opening the menu the button hides its own texture.
		Assert.False(button.guiTexture.enabled);
	}

	[Fact]
	public void SimpleButtonSendsItsMessageOrLogsTheMissingTarget()
	{
		Host.Fresh();
		Host.MainCamera();
		GameObject target = Host.Make("News", typeof(ControlNewsScroll));
		// The target script is disabled so that its own updates do not change textVisible; only
		// the sent message does.
		target.GetComponent<ControlNewsScroll>().enabled = false;
		SimpleButton button = Host.Make("Hide", typeof(Collider), typeof(SimpleButton)).GetComponent<SimpleButton>();
		button.targetGameObjectName = "News";
		button.targetMethodName = "Down";
		Input.Click(512, 384);
		Engine.Frame();
		// The private field textVisible is read by reflection; the button has sent the message
		// named in targetMethodName to the object named in targetGameObjectName.
		Assert.False((bool)typeof(ControlNewsScroll).GetField("textVisible", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(target.GetComponent<ControlNewsScroll>()));
		button.targetGameObjectName = "Nothing";
		Input.Click(512, 384);
		Engine.Frame();
		// A target name that matches no object only writes a log line with the missing name.
		Assert.Contains("SimpleButton couldn't find target:Nothing", Debug.logged);
	}
}
