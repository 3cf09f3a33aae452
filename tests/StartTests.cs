/*
 * Checks the loading screen and the settings and save-file handling. The loading tests confirm
 * that ControlLoading picks a picture from the level it was asked for and loads that level about
 * two seconds later. The settings tests build a GameSettings object next to a SaveLoadData, write
 * or read the encoded files through Host, and check the statics GameSettings fills, including
 * controlID, which comes from the bands of the calibrated centre. The order of Host.Save, Scene
 * and the first frame decides whether a saved file exists when the settings start.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class LoadingTests
{
	[Fact]
	public void LoadingScreenShowsThePictureThenLoadsTheLevel()
	{
		Host.Fresh();
		// The scene is built by Engine.LoadNow, so Hatter belongs to the Loading scene and
		// disappears when Level3 replaces it.
		Engine.Scene("Loading", () =>
		{
			new GameObject("Hatter").AddComponent<Renderer>();
			new GameObject("Loader").AddComponent<ControlLoading>();
		});
		ControlLoading.levelId = "Level3";
		Engine.LoadNow("Loading");
		Engine.Frame();
		// The Hatter picture becomes loading_game for any level outside Menu and Story; the next
		// test covers those two.
		Assert.Equal("loading_game", GameObject.Find("Hatter").renderer.material.mainTexture.name);
		// At 1.9 seconds the Loading scene is still shown, and by 2.1 seconds Level3 has been
		// loaded.
		Engine.Run(1.9f);
		Assert.Equal("Loading", Application.loadedLevelName);
		Engine.Run(0.2f);
		Assert.Equal("Level3", Application.loadedLevelName);
		Assert.Null(GameObject.Find("Hatter"));
	}

	[Fact]
	public void MenuAndStoryPickTheirOwnPictures()
	{
		foreach (string level in new[] { "Menu", "Story" })
		{
			Host.Fresh();
			GameObject hatter = Host.Make("Hatter", typeof(Renderer));
			Host.Make("Loader", typeof(ControlLoading));
			ControlLoading.levelId = level;
			Engine.Frame();
			// Menu gives loading_menu and Story gives loading_story, built from the lowered level
			// name.
			Assert.Equal("loading_" + level.ToLower(), hatter.renderer.material.mainTexture.name);
		}
	}
}

public class SettingsTests
{
	/// <summary>
	/// SaveLoadData sits on the same object as GameSettings, which uses it to read and write the
	/// settings files.
	/// </summary>
	static GameObject Scene()
	{
		return Host.Make("GameSettings", typeof(SaveLoadData), typeof(GameSettings));
	}

	[Fact]
	public void FirstRunWritesTheDefaults()
	{
		Host.Fresh();
		GameSettings.soundOn = true;
		GameSettings.defCenter = new Vector3(0, 0, -1);
		GameSettings.sensitivity = 100;
		GameSettings.musicVolume = 65;
		GameSettings.soundVolume = 100;
		Scene();
		Engine.Frame();
		// Host.Saved returns the decoded text, whose keys run in this order and end with a bar;
		// the raw file on disk does not contain the readable name Ball3D.
		Assert.True(File.Exists(Path.Combine(Application.persistentDataPath, "settings.ball")));
		Assert.Equal("ApplicationName=Ball3D|ApplicationVersion=v1.0|soundOn=true|defCenter.x=0|defCenter.y=0|defCenter.z=-1|sensitivity=100|musicVolume=65|soundVolume=100|",
			Host.Saved("settings.ball"));
		Assert.DoesNotContain("Ball3D", File.ReadAllText(Path.Combine(Application.persistentDataPath, "settings.ball")));
		// A defCenter of (0, 0, -1) has z at or below -0.7, which gives controlID 0.
		Assert.Equal(0, GameSettings.controlID);
	}

	[Fact]
	public void SavedSettingsAreReadBack()
	{
		Host.Fresh();
		// This first object's GameSettings is disabled, so it neither reads nor writes settings;
		// it only adds a SaveLoadData before the file is stored, and the second Scene call does
		// the reading.
		Scene().GetComponent<GameSettings>().enabled = false;
		Host.Save("settings.ball", "ApplicationName=Ball3D|ApplicationVersion=v1.0|soundOn=false|defCenter.x=-0.9|defCenter.y=0.1|defCenter.z=0.2|sensitivity=50|musicVolume=20|soundVolume=30|");
		GameSettings.soundVolume = 100;
		AudioSource effect = Host.Make("Effect", typeof(AudioSource)).audio;
		Scene();
		Engine.Frame();
		// Effect volume is soundVolume over 100: the stored 30 gives 0.3, which replaces the 100
		// set above.
		Assert.Equal(0.3f, effect.volume, 3);
		Assert.False(GameSettings.soundOn);
		Assert.Equal(new Vector3(-0.9f, 0.1f, 0.2f), GameSettings.defCenter);
		Assert.Equal(50f, GameSettings.sensitivity);
		Assert.Equal(20f, GameSettings.musicVolume);
		Assert.Equal(30f, GameSettings.soundVolume);
		// The stored x of -0.9 is at or below -0.7, so controlID becomes 1.
		Assert.Equal(1, GameSettings.controlID);
	}

	[Fact]
	public void ShortFileKeepsTheMissingValues()
	{
		Host.Fresh();
		Scene().GetComponent<GameSettings>().enabled = false;
		GameSettings.sensitivity = 77;
		// The file stops after defCenter.x, so sensitivity keeps the 77 already in memory while
		// the values that are present still apply.
		Host.Save("settings.ball", "ApplicationName=Ball3D|ApplicationVersion=v1.0|soundOn=false|defCenter.x=0.5|");
		Scene();
		Engine.Frame();
		Assert.False(GameSettings.soundOn);
		Assert.Equal(0.5f, GameSettings.defCenter.x);
		Assert.Equal(77f, GameSettings.sensitivity);
	}

	[Fact]
	public void AnotherGamesFileIsRewrittenWithTheDefaults()
	{
		Host.Fresh();
		Scene().GetComponent<GameSettings>().enabled = false;
		GameSettings.soundOn = true;
		// A file written under another ApplicationName is not read: soundOn stays true and the
		// file is written again with this game's values.
		Host.Save("settings.ball", "ApplicationName=Other|ApplicationVersion=v9|soundOn=false|");
		Scene();
		Engine.Frame();
		Assert.True(GameSettings.soundOn);
		Assert.StartsWith("ApplicationName=Ball3D|ApplicationVersion=v1.0|soundOn=true|", Host.Saved("settings.ball"));
	}

	[Fact]
	public void ProfileAndLevelScoresAreRead()
	{
		Host.Fresh();
		Scene().GetComponent<GameSettings>().enabled = false;
		// The profile fields are name, an unread field, points and stars; the level file holds ten
		// score entries and then the player's position.
		Host.Save("Player.dat", "|Anna|x|4200|17|");
		Host.Save("Level2.dat", "|1;A;900;3|2;B;800;3|3;C;700;2|4;D;600;2|5;E;500;2|6;F;400;1|7;G;300;1|8;H;200;1|9;I;100;1|10;J;50;1|4|");
		GamePoints.PlayerLevel = "Level2";
		Scene();
		Engine.Frame();
		Assert.Equal("Anna", GamePoints.PlayerName);
		Assert.Equal(4200, GamePoints.PlayerPoints);
		Assert.Equal(17, GamePoints.PlayerStars);
		Assert.Equal("1;A;900;3", GamePoints.Hs1);
		Assert.Equal("10;J;50;1", GamePoints.Hs10);
		Assert.Equal("4", GamePoints.PlayerPosition);
	}

	[Fact]
	public void EffectVolumeSkipsTheMusic()
	{
		Host.Fresh();
		GameSettings.soundVolume = 40;
		AudioSource effect = Host.Make("Effect", typeof(AudioSource)).audio;
		// Only the object named Music(Clone) keeps its volume at 1; other audio sources take
		// soundVolume over 100, so 40 gives 0.4.
		AudioSource music = Host.Make("Music(Clone)", typeof(AudioSource)).audio;
		Scene();
		Engine.Frame();
		Assert.Equal(0.4f, effect.volume, 3);
		Assert.Equal(1f, music.volume);
	}

	[Fact]
	public void ForceSaveSavesOnTheNextUpdate()
	{
		Host.Fresh();
		Scene();
		Engine.Frame();
		GameSettings.musicVolume = 12;
		GameSettings.defCenter = new Vector3(0, 0, 0.9f);
		// Setting forceSave makes the next update write the file and clear the flag; the new z of
		// 0.9 is above 0.7, which gives controlID 2.
		GameSettings.forceSave = true;
		Engine.Frame();
		Assert.False(GameSettings.forceSave);
		Assert.Contains("|musicVolume=12|", Host.Saved("settings.ball"));
		Assert.Equal(2, GameSettings.controlID);
	}

	[Fact]
	public void ControlIdFollowsTheCalibrationBands()
	{
		GameSettings settings = new GameSettings();
		// Each tuple is (x, z, expected id): x at or below -0.7 gives 1, z above 0.7 gives 2, z at
		// or below -0.7 gives 0, and the rest give 3. So -0.7 still gives 1 and -0.69 gives 3,
		// while z 0.7 gives 3 and 0.71 gives 2.
		foreach (var c in new[] { (0f, -0.7f, 0), (-0.7f, 0f, 1), (-0.69f, 0f, 3), (0f, 0.7f, 3), (0f, 0.71f, 2) })
		{
			GameSettings.defCenter = new Vector3(c.Item1, 0, c.Item2);
			settings.SetControlID();
			Assert.Equal(c.Item3, GameSettings.controlID);
		}
	}

	[Fact]
	public void SaveDataRoundTripsAndHidesTheText()
	{
		Host.Fresh();
		Host.Make("Saver", typeof(SaveLoadData));
		string data = "Name=Anna|points=120|";
		// The encoded text differs from the input and decodes back to it exactly; reading a file
		// that does not exist gives an empty string.
		string saved = SaveLoadData.CreateSaveDataFromData(data);
		Assert.NotEqual(data, saved);
		Assert.Equal(data, SaveLoadData.CreateDataFromSaveData(saved));
		Assert.Equal("", Host.Saved("missing.dat"));
	}
}
