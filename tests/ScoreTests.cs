/*
 * Tests the result screen that ScoreScene builds: points and stars from the run time, ranking into
 * the ten Hs rows, saving to Level*.dat and Player.dat, posting to and reading from a high-score
 * server, the on-screen name keyboard, the result texts, the Next, Replay and High Score moves,
 * and the two high-score screens. Each row is a string of rank;name;points;stars. ClearStatics
 * resets the table to ten --- rows worth 100 down to 10 before a run, because GamePoints and
 * HighScore keep their values in statics between tests.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LevelResultTests
{
	/// <summary>
	/// Sets up a finished run of the given level, points and time, together with a SaveLoadData
	/// object for the result to save through.
	/// </summary>
	static void Finished(string level, int points, int time)
	{
		Host.Fresh();
		ScoreScene.ClearStatics();
		GamePoints.PlayerLevel = level;
		GamePoints.LevelPoints = points;
		GamePoints.PlayerTime = time;
		Host.Make("Saver", typeof(SaveLoadData));
	}

	static void Type(params string[] keys)
	{
		foreach (string k in keys) ScoreScene.Tap("Keyboard/" + k);
	}

	[Fact]
	public void ResultIsRankedSavedAndSentOnline()
	{
		using (GameServer server = new GameServer())
		{
			Finished("Level2", 1000, 30);
			// A second play: the profile and the level's table are saved already.
			Host.Save("Player.dat", "|Ann|40|500|1|Level1|");
			Host.Save("Level2.dat", "|1;Bo;900;2|2;---;90;1|3;---;80;1|4;---;70;1|5;---;60;1|6;---;50;1|7;---;40;1|8;---;30;1|9;---;20;1|10;---;10;1|5|");
			GameCenterBinding.available = GameCenterBinding.authenticated = true;
			GCScore.Value = 0;
			ScoreScene.Build(server.Url + "highscore.php");
			// 1000 + 10000 * 50 / 30, three stars at or under 3/4 of the level's 50 s.
			Assert.Equal(17666, GamePoints.LevelPoints);
			Assert.Equal(3, GamePoints.PlayerStars);
			// 17666 beats Bo's 900, so the run ranks first and every row moves down one: Bo
			// becomes row 2, the old row 9 worth 20 becomes row 10, and the 10 drops off.
			Assert.Equal("1", GamePoints.PlayerPosition);
			Assert.Equal("2;Bo;900;2", GamePoints.Hs2);
			Assert.Equal("10;---;20;1", GamePoints.Hs10);
			// Because the leaderboard is available and signed in, the new points are reported to
			// it.
			Assert.Contains("reportScore 17666 fenrifen_alltime", GameCenterBinding.calls);
			// Pressing ok ends the name entry and starts the save and the upload; ScoreStored is
			// awaited because the upload takes several frames.
			Type("ok");
			Assert.True(Host.Until(() => GamePoints.ScoreStored));
			Assert.StartsWith("|1;Ann;17666;3|2;Bo;900;2|", Host.Saved("Level2.dat"));
			Assert.Equal("1", GamePoints.PlayerPosition);
			// The server's reply begins with error=-1; and then lists the rows, here the one just
			// stored.
			Assert.Equal("error=-1;\n1;Ann;17666;3\n", HighScore.resultData);
		}
	}

	[Fact]
	public void OnlineTopTenReplacesTheLocalRowsWhenComplete()
	{
		using (GameServer server = new GameServer())
		{
			string url = server.Url + "highscore.php";
			Host.Fresh();
			for (int i = 0; i < 10; i++)
			{
				HighScore.highscore_url = url;
				HighScore.HighScoreSet(3, "P" + i, 90000 + i, 2);
				// Each post is run by a new HighScore object, and resultIsDone is awaited before
				// the next post starts.
				Host.Make("Poster", typeof(HighScore));
				Assert.True(Host.Until(() => HighScore.resultIsDone));
			}
			Finished("Level3", 100, 150);
			GamePoints.PlayerName = "Bo";
			ScoreScene.Build(url);
			// Marking the name entry as done lets the result be saved without any keyboard input.
			getName.getNameisDone = true;
			Assert.True(Host.Until(() => GamePoints.ScoreStored));
			Assert.Equal("11", GamePoints.PlayerPosition);
			Assert.Equal("1;P9;90009;2", GamePoints.Hs1);
			Assert.Equal("10;P0;90000;2", GamePoints.Hs10);
		}
	}

	[Fact]
	public void StarBandsTiesAndTheLocalTable()
	{
		// Level1's reference time is 35 s: 3/4 is 27 (integer), 5/4 is 43.
		foreach (var c in new[] { (27, 3), (28, 2), (43, 2), (44, 1) })
		{
			Finished("Level1", 1, c.Item1);
			Host.Make("Score", typeof(HighScoreNetRefresh));
			Engine.Frame();
			Assert.Equal(c.Item2, GamePoints.PlayerStars);
		}
		// A score equal to the fifth row ranks below it.
		Finished("Level1", 60 - 10000 * 35 / 35, 35);
		Host.Make("Score", typeof(HighScoreNetRefresh));
		Engine.Frame();
		Assert.Equal("6", GamePoints.PlayerPosition);
		Assert.Equal("5;---;60;1", GamePoints.Hs5);
		Assert.Equal(";60;2", GamePoints.Hs6.Substring(2));
		Assert.Equal("7;---;50;1", GamePoints.Hs7);
		Assert.Empty(GameCenterBinding.calls);
		// Nothing happens for zero points.
		Finished("Level1", 0, 35);
		Host.Make("Score", typeof(HighScoreNetRefresh));
		Engine.Frame();
		Assert.Equal(0, GamePoints.LevelPoints);
		Assert.Equal("36", GamePoints.PlayerPosition);
	}

	[Fact]
	public void ServerDownGivesAnErrorText()
	{
		Host.Fresh();
		// Nothing serves port 1, so the query ends with an error text.
		HighScore.highscore_url = "http://127.0.0.1:1/highscore.php";
		HighScore.HighScoreGet(1);
		Host.Make("Poster", typeof(HighScore));
		Assert.True(Host.Until(() => HighScore.resultIsDone));
		Assert.StartsWith("Error downloading: ", HighScore.resultData);
		// The result screen then keeps its local table and finishes.
		Finished("Level1", 100, 35);
		ScoreScene.Build(HighScore.highscore_url);
		getName.getNameisDone = true;
		Assert.True(Host.Until(() => GamePoints.ScoreStored));
		// The local Level1 table still gets the run: 100 + 10000 x 35 / 35 = 10100, an empty name
		// and two stars.
		Assert.StartsWith("|1;;10100;2|", Host.Saved("Level1.dat"));
	}
}

public class NameEntryTests
{
	[Fact]
	public void KeyboardTypesTheNameThenShowsTheResult()
	{
		Host.Fresh();
		ScoreScene.ClearStatics();
		GamePoints.PlayerLevel = "Level1";
		GamePoints.LevelPoints = 0;
		ScoreScene.Build("http://127.0.0.1:1/");
		Assert.False(getName.getNameisDone);
		// The first letter is a capital and later ones are small unless shift comes first, and del
		// removes the last character: A N shift S space A del N gives AnS n.
		foreach (string k in new[] { "A", "N", "shift", "S", "space", "A", "del", "N" }) ScoreScene.Tap("Keyboard/" + k);
		Assert.Equal("AnS n", GamePoints.PlayerName);
		Assert.Equal("AnS n", GameObject.Find("Keyboard/Name").GetComponent<TextMesh>().text);
		// The name is capped at 12 characters, so five plus ten taps give 12.
		for (int i = 0; i < 10; i++) ScoreScene.Tap("Keyboard/A");
		Assert.Equal(12, GamePoints.PlayerName.Length);
		// ok closes the keyboard and shows the next-level button and the position text.
		ScoreScene.Tap("Keyboard/ok");
		Engine.Frame();
		Assert.True(getName.getNameisDone);
		Assert.Null(GameObject.Find("Keyboard"));
		Assert.True(GameObject.Find("NextLevel").renderer.enabled);
		Assert.True(GameObject.Find("HiPosition").renderer.enabled);
	}

	[Fact]
	public void ResultTextsShowTheRun()
	{
		Host.Fresh();
		ScoreScene.ClearStatics();
		GamePoints.PlayerLevel = "Level1";
		GamePoints.LevelPoints = 0;
		GamePoints.PlayerStars = 2;
		GamePoints.PlayerTime = 41;
		GameCenterBinding.alias = "Kiki";
		ScoreScene.Build("http://127.0.0.1:1/");
		Assert.Equal("0", GameObject.Find("Points").GetComponent<TextMesh>().text);
		// Two stars show as two asterisks, and the name text is the leaderboard alias.
		Assert.Equal("**", GameObject.Find("Stars").GetComponent<TextMesh>().text);
		Assert.Equal("41", GameObject.Find("LevelTime").GetComponent<TextMesh>().text);
		Assert.Equal("Kiki", GameObject.Find("PlayerName").GetComponent<TextMesh>().text);
		// The position text follows PlayerPosition on the next frame.
		GamePoints.PlayerPosition = "4";
		Engine.Frame();
		Assert.Equal("4", GameObject.Find("HiPosition").GetComponent<TextMesh>().text);
		Assert.Equal(Color.white, GameObject.Find("Stars").renderer.material.color);
	}
}

public class ScoreMoveTests
{
	/// <summary>
	/// A result screen for a zero-point run with the name entry marked done, so the move buttons
	/// respond.
	/// </summary>
	static void Scene()
	{
		Host.Fresh();
		ScoreScene.ClearStatics();
		GamePoints.LevelPoints = 0;
		ScoreScene.Build("http://127.0.0.1:1/");
		getName.getNameisDone = true;
	}

	[Fact]
	public void NextBanksThePointsAndOpensTheNextLevel()
	{
		Scene();
		GamePoints.PlayerLevel = "Level3";
		GamePoints.PlayerNextLevel = "Level4";
		GamePoints.PlayerName = "Ann";
		GamePoints.PlayerPoints = 100;
		GamePoints.LevelPoints = 50;
		// The right arrow acts as Next: the level's 50 points are added to the player's 100,
		// giving 150, which is saved to Player.dat. The level points are then cleared, and the
		// Loading scene is set to open Level4.
		Input.KeyDown(KeyCode.RightArrow);
		Engine.Frame();
		Input.KeyUp(KeyCode.RightArrow);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Level4", ControlLoading.levelId);
		Assert.Equal(0, GamePoints.LevelPoints);
		Assert.StartsWith("|Ann|", Host.Saved("Player.dat"));
		Assert.Contains("|150|", Host.Saved("Player.dat"));
	}

	[Fact]
	public void TapOnNextFromLevelElevenWithoutThePackGoesToTheMenu()
	{
		Scene();
		// Without the level pack, Next from Level11 goes to the menu and forces it open.
		GamePoints.PlayerNextLevel = "Level11";
		MainMenuControl.forceOpenMenu = false;
		ScoreScene.Tap("Next");
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Menu", ControlLoading.levelId);
		Assert.True(MainMenuControl.forceOpenMenu);
	}

	[Fact]
	public void ReplayAndHighScoreMoves()
	{
		Scene();
		GamePoints.PlayerLevel = "Level6";
		ScoreScene.Tap("Reaply");
		Assert.Equal("Level6", ControlLoading.levelId);
		Assert.Equal("Loading", Application.loadedLevelName);

		Scene();
		// While the rating prompt is active the up arrow does nothing; once the prompt is off, the
		// held key opens the high-score scene.
		RatingControl.ratingActive = true;
		Input.KeyDown(KeyCode.UpArrow);
		Engine.Frame();
		Assert.NotEqual("_HighScore", Application.loadedLevelName);
		RatingControl.ratingActive = false;
		Engine.Frame();
		Input.KeyUp(KeyCode.UpArrow);
		Assert.Equal("_HighScore", Application.loadedLevelName);

		// A tap in a short frame, with no physics step in it.
		Scene();
		ScoreScene.Tap("HighScore", 0.01f);
		Assert.Equal("_HighScore", Application.loadedLevelName);
	}

	[Fact]
	public void BackButtonsReturn()
	{
		Host.Fresh();
		Host.MainCamera(-10);
		// Tapping the Back collider loads _Score; GameEndBack on the down arrow goes through
		// Loading to Menu.
		Host.Make("Back", typeof(Collider));
		Host.Make("Buttons", typeof(Back));
		ScoreScene.Tap("Back");
		Assert.Equal("_Score", Application.loadedLevelName);
		Host.Make("Buttons", typeof(GameEndBack));
		Input.KeyDown(KeyCode.DownArrow);
		Engine.Frame();
		Input.KeyUp(KeyCode.DownArrow);
		Assert.Equal("Loading", Application.loadedLevelName);
		Assert.Equal("Menu", ControlLoading.levelId);
	}
}

public class HighScoreScreenTests
{
	[Fact]
	public void LocalRowsArePaddedAndTheMarkerSitsAtThePlayersRow()
	{
		Host.Fresh();
		ScoreScene.ClearStatics();
		// Row 3 is shown by two LocalHighScore components, one for the name and one with
		// NameOrPoints 1 for the points.
		GamePoints.Hs3 = "3;Ann;4200;2";
		GamePoints.PlayerPosition = "3";
		GameObject name = Host.Make("Name3", typeof(TextMesh));
		GameObject points = Host.Make("Points3", typeof(TextMesh));
		Engine.Build(() =>
		{
			name.AddComponent<LocalHighScore>().ShowRank = 3;
			LocalHighScore p = points.AddComponent<LocalHighScore>();
			p.ShowRank = 3;
			p.NameOrPoints = 1;
			HighScorePlayer marker = new GameObject("Marker").AddComponent<HighScorePlayer>();
			marker.p3 = Host.Make("Row3").transform;
			marker.p3.position = new Vector3(0, -3, 0);
		});
		Engine.Frame();
		// The name text is the rank, padding and the name, all padded to 32. The points are
		// zero-padded to seven digits, padded to 20 and followed by one asterisk per star.
		Assert.Equal("3               Ann".PadRight(32), name.GetComponent<TextMesh>().text);
		Assert.Equal("0004200".PadRight(20) + "**", points.GetComponent<TextMesh>().text);
		// The marker moves to p3, the row that matches PlayerPosition 3.
		Assert.Equal(new Vector3(0, -3, 0), GameObject.Find("Marker").transform.position);
	}

	[Fact]
	public void OnlineTableFillsTheRowsAndBlanksTheRest()
	{
		Host.Fresh();
		Material filled = new Material(Shader.Find("Diffuse")), empty = new Material(Shader.Find("Diffuse"));
		Engine.Build(() =>
		{
			GameObject menu = new GameObject("menu_highscore");
			new GameObject("text_LevelName2").AddComponent<TextMesh>().transform.parent = menu.transform;
			for (int row = 1; row <= 10; row++)
			{
				GameObject data = new GameObject("data" + row);
				data.transform.parent = menu.transform;
				foreach (string part in new[] { "text_data_id", "text_data_nick", "text_data_score" })
					new GameObject(part).AddComponent<TextMesh>().transform.parent = data.transform;
				foreach (string star in new[] { "text_Star1", "text_Star2", "text_Star3" })
					new GameObject(star).AddComponent<Renderer>().transform.parent = data.transform;
			}
			HighScoreTable table = new GameObject("Table").AddComponent<HighScoreTable>();
			table.filledStar = filled;
			table.emptyStar = empty;
			new GameObject("Background").AddComponent<LevelScore>().aTexture = new Texture2D(8, 8);
		});
		HighScoreTable.createTableFinish = false;
		MainMenuControl.selectedLevelName = "Level 5";
		// A one-row reply; with createTableFinish cleared, the table is filled on the next frame.
		HighScore.resultData = "error=-1;\n1;Ann;1234567;2\n";
		Engine.Frame();
		Assert.Equal("Level 5", GameObject.Find("menu_highscore/text_LevelName2").GetComponent<TextMesh>().text);
		// Scores are split into groups of three digits by spaces. Rows without data show " - " and
		// their rank followed by a dot.
		Assert.Equal("1 234 567", GameObject.Find("menu_highscore/data1/text_data_score").GetComponent<TextMesh>().text);
		Assert.Equal("Ann", GameObject.Find("menu_highscore/data1/text_data_nick").GetComponent<TextMesh>().text);
		// Stars up to the row's count of 2 use the filled material, and the rest use the empty
		// one.
		Assert.Same(filled, GameObject.Find("menu_highscore/data1/text_Star2").renderer.material);
		Assert.Same(empty, GameObject.Find("menu_highscore/data1/text_Star3").renderer.material);
		Assert.Equal(" - ", GameObject.Find("menu_highscore/data10/text_data_nick").GetComponent<TextMesh>().text);
		Assert.Equal("10.", GameObject.Find("menu_highscore/data10/text_data_id").GetComponent<TextMesh>().text);
		// The background draws its texture as well.
		Assert.NotNull(Host.Drawn(null, "Texture"));
	}
}
