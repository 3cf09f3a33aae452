/*
 * Loads and saves the player profile, level scores and options as files in a Documents folder two
 * levels above Application.dataPath, and publishes the results through static fields. Awake resets
 * pause and records the data path and level identity; Start reads Player.dat, the current level's
 * .dat file and settings.ball, applies the effect volume to audio sources and derives controlID
 * from defCenter. settings.ball holds '|'-separated key=value pairs read by position, not by key.
 * Other code asks for a save by setting forceSave, which the next Update turns into SaveSettings
 * plus a controlID refresh.
 */
using System;
using Boo.Lang.Runtime;
using UnityScript.Lang;

[Serializable]
public class GameSettings : UnityEngine.MonoBehaviour
{
	public GameSettings()
	{
		// Copied into the static actualLevel on Awake.
		this.level_index = 1;
	}

	public virtual void Awake()
	{
		// The screen never dims during play.
		UnityEngine.Screen.sleepTimeout = UnityEngine.SleepTimeout.NeverSleep;
		GameSettings.isPaused = false;
		GameSettings.ApplicationDir = UnityEngine.Application.dataPath;
		GameSettings.actualLevel = this.level_index;
		GameSettings.levelName = UnityEngine.Application.loadedLevelName;
	}

	public virtual void Start()
	{
		GamePoints.ScoreStored = false;
		getName.getNameisDone = false;
		GameSettings.isPaused = false;
		UnityEngine.QualitySettings.currentLevel = UnityEngine.QualityLevel.Fast;
		// Fields 1, 3 and 4 of Player.dat are read as name, points and stars; int.Parse throws on
		// non-numeric text. An empty result skips the load and keeps the GamePoints defaults, and
		// its single empty split field is never indexed.
		string profileData = SaveLoadData.LoadDataFromFile(RuntimeServices.op_Addition(GameSettings.ApplicationDir, "/../../Documents"), "Player.dat");
		string[] profileFields = profileData.Split(new char[]
		{
			'|'
		});
		if (!string.IsNullOrEmpty(profileData))
		{
			GamePoints.PlayerName = profileFields[1];
			GamePoints.PlayerPoints = int.Parse(profileFields[3]);
			GamePoints.PlayerStars = int.Parse(profileFields[4]);
		}
		
		// The level file name comes from GamePoints.PlayerLevel; fields 1 to 10 become the score
		// rows and field 11 the position, so a non-empty file needs at least 12 fields.
		string levelData = SaveLoadData.LoadDataFromFile(RuntimeServices.op_Addition(GameSettings.ApplicationDir, "/../../Documents"), RuntimeServices.op_Addition(GamePoints.PlayerLevel, ".dat"));
		string[] levelFields = levelData.Split(new char[]
		{
			'|'
		});
		
		if (!string.IsNullOrEmpty(levelData))
		{
			GamePoints.Hs1 = levelFields[1];
			GamePoints.Hs2 = levelFields[2];
			GamePoints.Hs3 = levelFields[3];
			GamePoints.Hs4 = levelFields[4];
			GamePoints.Hs5 = levelFields[5];
			GamePoints.Hs6 = levelFields[6];
			GamePoints.Hs7 = levelFields[7];
			GamePoints.Hs8 = levelFields[8];
			GamePoints.Hs9 = levelFields[9];
			GamePoints.Hs10 = levelFields[10];
			GamePoints.PlayerPosition = levelFields[11];
		}
		
		string settingsData = SaveLoadData.LoadDataFromFile(RuntimeServices.op_Addition(GameSettings.ApplicationDir, "/../../Documents"), "settings.ball");
		// With no settings file the current defaults are written out and the same text is rebuilt
		// in memory, so the parser below reads those defaults.
		if (settingsData == string.Empty)
		{
			this.SaveSettings();
			settingsData = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("ApplicationName=", GameSettings.ApplicationName), "|ApplicationVersion="), GameSettings.ApplicationVersion), "|soundOn="), (!GameSettings.soundOn) ? "false" : "true"), "|defCenter.x="), GameSettings.defCenter.x), "|defCenter.y="), GameSettings.defCenter.y), "|defCenter.z="), GameSettings.defCenter.z), "|sensitivity="), GameSettings.sensitivity), "|musicVolume="), GameSettings.musicVolume), "|soundVolume="), GameSettings.soundVolume), "|");
		}
		string[] settingsFields = settingsData.Split(new char[]
		{
			'|'
		});
		// Field 0 is "ApplicationName=Ball3D" when saved by this code; only a matching name lets
		// stored values load.
		string[] keyValue = settingsFields[0].Split(new char[]
		{
			'='
		});
		if (keyValue[1] == GameSettings.ApplicationName)
		{
			// Field 1, the version, is skipped; soundOn becomes true only for the exact text
			// "true".
			keyValue = settingsFields[2].Split(new char[]
			{
				'='
			});
			GameSettings.soundOn = (keyValue[1] == "true");
			// Later fields are optional: each is read only if present and holding a value after
			// '=', so a shorter file keeps the defaults for what it lacks. The trailing '|' leaves
			// an empty tenth field that is never read.
			if (settingsFields.Length > 3)
			{
				keyValue = settingsFields[3].Split(new char[]
				{
					'='
				});
				if (keyValue.Length > 1)
				{
					GameSettings.defCenter.x = UnityBuiltins.parseFloat(keyValue[1]);
				}
			}
			if (settingsFields.Length > 4)
			{
				keyValue = settingsFields[4].Split(new char[]
				{
					'='
				});
				if (keyValue.Length > 1)
				{
					GameSettings.defCenter.y = UnityBuiltins.parseFloat(keyValue[1]);
				}
			}
			if (settingsFields.Length > 5)
			{
				keyValue = settingsFields[5].Split(new char[]
				{
					'='
				});
				if (keyValue.Length > 1)
				{
					GameSettings.defCenter.z = UnityBuiltins.parseFloat(keyValue[1]);
				}
			}
			if (settingsFields.Length > 6)
			{
				keyValue = settingsFields[6].Split(new char[]
				{
					'='
				});
				if (keyValue.Length > 1)
				{
					GameSettings.sensitivity = UnityBuiltins.parseFloat(keyValue[1]);
				}
			}
			if (settingsFields.Length > 7)
			{
				keyValue = settingsFields[7].Split(new char[]
				{
					'='
				});
				if (keyValue.Length > 1)
				{
					GameSettings.musicVolume = UnityBuiltins.parseFloat(keyValue[1]);
				}
			}
			if (settingsFields.Length > 8)
			{
				keyValue = settingsFields[8].Split(new char[]
				{
					'='
				});
				if (keyValue.Length > 1)
				{
					GameSettings.soundVolume = UnityBuiltins.parseFloat(keyValue[1]);
				}
			}
		}
		else
		{
			// A name mismatch rewrites the file from the current static values; the rebuilt text
			// is not parsed again.
			this.SaveSettings();
			settingsData = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("ApplicationName=", GameSettings.ApplicationName), "|ApplicationVersion="), GameSettings.ApplicationVersion), "|soundOn="), (!GameSettings.soundOn) ? "false" : "true"), "|defCenter.x="), GameSettings.defCenter.x), "|defCenter.y="), GameSettings.defCenter.y), "|defCenter.z="), GameSettings.defCenter.z), "|sensitivity="), GameSettings.sensitivity), "|musicVolume="), GameSettings.musicVolume), "|soundVolume="), GameSettings.soundVolume), "|");
		}
		UnityEngine.AudioSource[] audioSources = (UnityEngine.AudioSource[])UnityEngine.Resources.FindObjectsOfTypeAll(typeof(UnityEngine.AudioSource));
		foreach (UnityEngine.AudioSource audioSource in audioSources)
		{
			// Applied once the settings file is read. The music source is left out here, so
			// soundVolume reaches only effect sources, scaled from 0-100 down to 0-1.
			if (audioSource.name != "Music(Clone)")
			{
				audioSource.volume = GameSettings.soundVolume / 100f;
			}
		}
		// Time runs at normal speed once settings are in, and controlID is derived from the loaded
		// defCenter.
		UnityEngine.Time.timeScale = 1f;
		this.SetControlID();
	}

	/// <summary>
	/// Buckets defCenter by ±0.7 thresholds: z ≤ -0.7 gives 0, z &gt; 0.7 gives 2, and in between x
	/// ≤ -0.7 gives 1, anything else 3. The default (0,0,-1) gives 0; (-1,0,0) gives 1.
	/// </summary>
	public virtual void SetControlID()
	{
		if (GameSettings.defCenter.z <= -0.7f)
		{
			GameSettings.controlID = 0;
		}
		else if (GameSettings.defCenter.z <= 0.7f)
		{
			if (GameSettings.defCenter.x <= -0.7f)
			{
				GameSettings.controlID = 1;
			}
			else
			{
				GameSettings.controlID = 3;
			}
		}
		else
		{
			GameSettings.controlID = 2;
		}
	}
	
	public virtual void Update()
	{
		// One-shot flag: cleared after saving so each request writes the file once.
		if (GameSettings.forceSave)
		{
			this.SaveSettings();
			this.SetControlID();
			GameSettings.forceSave = false;
		}
	}

	/// <summary>
	/// Writes nine key=value fields, each ended by '|', in the order Start parses them; inserting
	/// or reordering a field shifts every position read there.
	/// </summary>
	public virtual void SaveSettings()
	{
		string str = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("ApplicationName=", GameSettings.ApplicationName), "|ApplicationVersion="), GameSettings.ApplicationVersion), "|soundOn="), (!GameSettings.soundOn) ? "false" : "true"), "|defCenter.x="), GameSettings.defCenter.x), "|defCenter.y="), GameSettings.defCenter.y), "|defCenter.z="), GameSettings.defCenter.z), "|sensitivity="), GameSettings.sensitivity), "|musicVolume="), GameSettings.musicVolume), "|soundVolume="), GameSettings.soundVolume), "|");
		SaveLoadData.SaveDataToFile(RuntimeServices.op_Addition(GameSettings.ApplicationDir, "/../../Documents"), "settings.ball", str);
	}

	public virtual void Main()
	{
	}

	[NonSerialized]
	public static bool isPaused;

	[NonSerialized]
	public static int graphicsLevel;

	[NonSerialized]
	public static bool soundOn = true;

	[NonSerialized]
	public static int graphicsLevel_byUser = 5;

	[NonSerialized]
	public static string ApplicationName = "Ball3D";

	[NonSerialized]
	public static string ApplicationVersion = "v1.0";

	/// <summary>
	/// Set from Application.dataPath in Awake; every file path is built from it.
	/// </summary>
	[NonSerialized]
	public static string ApplicationDir = string.Empty;

	[NonSerialized]
	public static bool forceSave;

	public int level_index;

	[NonSerialized]
	public static int successLevel;

	[NonSerialized]
	public static int actualLevel;

	[NonSerialized]
	public static string levelName;

	[NonSerialized]
	public static float sensitivityX = 0.5f;

	[NonSerialized]
	public static float sensitivityY = 0.5f;

	[NonSerialized]
	public static bool TPSCameraControlAF = true;

	/// <summary>
	/// 0 to 3, set by SetControlID from defCenter.
	/// </summary>
	[NonSerialized]
	public static int controlID;

	/// <summary>
	/// Saved and loaded as three separate fields.
	/// </summary>
	[NonSerialized]
	public static UnityEngine.Vector3 defCenter = new UnityEngine.Vector3(0f, 0f, -1f);

	[NonSerialized]
	public static bool tryToLoginAppstore;

	[NonSerialized]
	public static bool tryToLoginGameCenter;

	/// <summary>
	/// Volumes use a 0-100 scale; soundVolume is divided by 100 before reaching AudioSource.volume.
	/// </summary>
	[NonSerialized]
	public static float musicVolume = 65f;

	[NonSerialized]
	public static float soundVolume = 100f;

	[NonSerialized]
	public static float sensitivity = 100f;
	
	[NonSerialized]
	public static float soundVolume2 = 40f;
}
