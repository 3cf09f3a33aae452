/*
 * Runs the in-level HUD and pause menu. Awake instantiates the GUI prefab and picks skins by
 * screen width, and Start places the checkpoint marker and fills the eleven bar strings. Update
 * turns keys and touches into pause, slow motion, bird view, checkpoint and respawn actions while
 * animating the shown score, and OnGUI draws either the menu or the time and score labels. Most
 * shared state lives in static fields of GameSettings, GamePoints, Follow, Move, Ball and Respawn,
 * which Update and OnGUI both read and write.
 */
using System;
using UnityEngine;
using UnityScript;

[Serializable]
public class create_gui : MonoBehaviour
{
	public GUISkin mySkin;
	public GUISkin mySkin_small;
	
	/// <summary>
	/// Seconds between refreshes of the frame-rate averages; Start also uses it as the first
	/// countdown.
	/// </summary>
	public float updateInterval = 0.5f;
	public GameObject checkpoint;
	/// <summary>
	/// Start fills this with eleven strings, where index n shows n marks out of ten; OnGUI indexes
	/// it by the size of a penalty.
	/// </summary>
	public UnityScript.Lang.Array score = new UnityScript.Lang.Array();
	/// <summary>
	/// Cost of slow motion, taken only when LevelPoints covers it; OnGUI also divides penalties by
	/// it to choose a bar.
	/// </summary>
	private int slowMotionValue = 1500;
	/// <summary>
	/// Cost of moving the checkpoint to the ball, taken only when LevelPoints covers it.
	/// </summary>
	private int checkpointValue = 1000;
	
	/// <summary>
	/// Time scale that slow motion eases toward through SmoothDamp.
	/// </summary>
	private float SlowMotion = 0.3f;
	/// <summary>
	/// Slow motion ends once fixed time since its start exceeds this times the current scale; with
	/// the scale settled at 0.3 the limit is 1.8.
	/// </summary>
	private float SlowMotionDuration = 6f;
	
	private object _guiRect;
	private object _guiRect2;
	private object _guiRect3;
	
	private bool showHelp;
	/// <summary>
	/// "options" draws the settings panel; any other value, including the initial empty string,
	/// draws the main pause menu.
	/// </summary>
	private string menuLevel = "";
	private float startLevel;
	/// <summary>
	/// Set by the Resume button in OnGUI and consumed by the next Update, which unpauses and clears
	/// it.
	/// </summary>
	private bool forceQuitMenu;
	private string Fps = "";

	private float accum = 0.0f;
	private int frames = 0;
	private float timeleft;
	private float p_accum = 0.0f;
	private int p_frames = 0;
	private float p_timeleft;

	private string pFps = "";
	
	Vector3 acc = Vector3.zero;
	float startTimeInSlow;
	bool SlowMotionEnabled;
	
	public float smoothTime = 0.3f;
	/// <summary>
	/// SmoothDamp velocity carried between frames while Time.timeScale is eased.
	/// </summary>
	private float yVelocity;
	private float yVelocity2;
	
	/// <summary>
	/// Score currently displayed; it trails GamePoints.LevelPoints and catches up in Update.
	/// </summary>
	private int gui_Score;
	/// <summary>
	/// Points still to be counted into gui_Score, shown as a red or green label.
	/// </summary>
	private int gui_scoreDif;
	/// <summary>
	/// When the latest change was noticed; counting starts one second later.
	/// </summary>
	private float scoreChangeTime;
	/// <summary>
	/// The shown score at that moment, used as the start of the count.
	/// </summary>
	private int tmp_Score;
	private GUISkin guiSkin;
	private GUISkin guiSkin_pointRed;
	private GUISkin guiSkin_pointGreen;
	
	/// <summary>
	/// The instantiated GUI object, found by name; its AudioSource plays while the score counts.
	/// </summary>
	private GameObject counterSound;
	private float SlowMotionFloat;
	
	/// <summary>
	/// Every layout size is divided by this value, so a 480-pixel-wide screen gets all rects and
	/// touch zones at half size; Update skips touches while it is still 0.
	/// </summary>
	private int setGUIStyle; // 0 = unset, 1 = normal, 2 = small
	
	private float timeleft2 = 0.0f;

	public virtual void  Awake ()
	{
		setGUIStyle = 0;
		// Naming the instance GUI lets counterSound and the later GUI/... path lookups find it and
		// its children.
		var go = (GameObject)(UnityEngine.Object.Instantiate(Resources.Load("GUI")));
		go.name = "GUI";
		// Only a width of exactly 480 gets the small skins; every other width gets the normal
		// ones.
		if (Screen.width == 480)
		{
			guiSkin = (GUISkin)(UnityEngine.Object.Instantiate(Resources.Load("GUISkin_small")));
			guiSkin_pointRed = (GUISkin)(UnityEngine.Object.Instantiate(Resources.Load("GUISkin_small_point_red")));
			guiSkin_pointGreen = (GUISkin)(UnityEngine.Object.Instantiate(Resources.Load("GUISkin_small_point_green")));
		}
		else
		{
			guiSkin = (GUISkin)(UnityEngine.Object.Instantiate(Resources.Load("GUISkin_normal")));
			guiSkin_pointRed = (GUISkin)(UnityEngine.Object.Instantiate(Resources.Load("GUISkin_normal_point_red")));
			guiSkin_pointGreen = (GUISkin)(UnityEngine.Object.Instantiate(Resources.Load("GUISkin_normal_point_green")));
		}
		counterSound = GameObject.Find("GUI");
	}

	public virtual void  OnGUI ()
	{
		// Resolved lazily on the first OnGUI; Update reads no touch before the first GUI pass.
		if (0 == setGUIStyle)
		{
			if (Screen.width == 480)
			{
				setGUIStyle = 2;
			}
			else
			{
				setGUIStyle = 1;
			}
		}
		
		// While paused, every GUI pass forces the scale to 0 and covers the whole screen with an
		// empty box before the menu.
		if (GameSettings.isPaused)
		{
			
			Screen.showCursor = true;
			Time.timeScale = 0;
			
			if (Screen.width == 480)
			{
				GUI.skin = mySkin_small;
			}
			else
			{
				GUI.skin = mySkin;
			}
			
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), "");
			
			var top = 0;
			var left = 0;
			
			if (menuLevel == "options")
			{
				// Panels are centered; with setGUIStyle 1 on a 1280×720 screen the settings box
				// starts at x 640 − 450 = 190 and y 360 − 290 = 70.
				top = ((Screen.height / 2) - (290 / setGUIStyle));
				left = ((Screen.width / 2) - (450 / setGUIStyle));
				GUI.Box(new Rect(left, top, (900 / setGUIStyle), (580 / setGUIStyle)), "Settings");
				
				GUI.Label(new Rect((left + (50 / setGUIStyle)), (top + (100 / setGUIStyle)), (150 / setGUIStyle), (30 / setGUIStyle)), "Music Volume");
				GameSettings.musicVolume = GUI.HorizontalSlider(new Rect((left + (270 / setGUIStyle)), (top + (100 / setGUIStyle)), (550 / setGUIStyle), (40 / setGUIStyle)), GameSettings.musicVolume, 0, 100);
				
				GUI.Label(new Rect((left + (50 / setGUIStyle)), (top + (200 / setGUIStyle)), (150 / setGUIStyle), (30 / setGUIStyle)), "Effect Volume");
				GameSettings.soundVolume = GUI.HorizontalSlider(new Rect((left + (270 / setGUIStyle)), (top + (200 / setGUIStyle)), (550 / setGUIStyle), (40 / setGUIStyle)), GameSettings.soundVolume, 0, 100);
				
				GUI.Label(new Rect((left + (50 / setGUIStyle)), (top + (300 / setGUIStyle)), (150 / setGUIStyle), (30 / setGUIStyle)), "Sensitivity");
				// This slider's left end is 140 and its right end is 60.
				GameSettings.sensitivity = GUI.HorizontalSlider(new Rect((left + (270 / setGUIStyle)), (top + (300 / setGUIStyle)), (550 / setGUIStyle), (40 / setGUIStyle)), GameSettings.sensitivity, 140, 60);
				
				GUI.Label(new Rect((left + (50 / setGUIStyle)), (top + (400 / setGUIStyle)), (150 / setGUIStyle), (30 / setGUIStyle)), "Calibration");
				if (GUI.Button(new Rect((left + (250 / setGUIStyle)), (top + (400 / setGUIStyle)), (200 / setGUIStyle), (60 / setGUIStyle)), "Calibration"))
				{
					// Calibration stores the current accelerometer reading in defCenter; Reset
					// puts back (0, 0, -1).
					GameSettings.defCenter = new Vector3(Input.acceleration.x, Input.acceleration.y, Input.acceleration.z);
				}
				if (GUI.Button(new Rect((left + (500 / setGUIStyle)), (top + (400 / setGUIStyle)), (200 / setGUIStyle), (60 / setGUIStyle)), "Reset"))
				{
					GameSettings.defCenter = new Vector3(0, 0, -1);
				}
				
				if (GUI.Button(new Rect((left + (350 / setGUIStyle)), (top + (500 / setGUIStyle)), (200 / setGUIStyle), (60 / setGUIStyle)), "Save"))
				{
					// Save raises GameSettings.forceSave for other code to act on and returns to
					// the main pause menu.
					GameSettings.forceSave = true;
					menuLevel = "";
				}
				// Volumes apply on every settings pass, not only on Save: the 0–100 slider values
				// are divided by 100 for AudioSource.volume, and every other AudioSource
				// FindObjectsOfTypeAll returns gets the effect volume.
				GameObject.Find("Music(Clone)").audio.volume = GameSettings.musicVolume / 100;
				
				AudioSource[] sAudio = (AudioSource[])(Resources.FindObjectsOfTypeAll(typeof(AudioSource)));
				foreach (var source in sAudio)
				{
					if (source.name != "Music(Clone)")
					{
						source.volume = GameSettings.soundVolume / 100;
					}
				}
			}
			else
			{
				top = ((Screen.height / 2) - (200 / setGUIStyle));
				left = ((Screen.width / 2) - (250 / setGUIStyle));
				GUI.Box(new Rect(left, top, (500 / setGUIStyle), (400 / setGUIStyle)), "Game Menu");
				
				if (GUI.Button(new Rect((left + (20 / setGUIStyle)), (top + (70 / setGUIStyle)), (460 / setGUIStyle), (70 / setGUIStyle)), "Resume game"))
				{
					// Handled in Update rather than here, so unpausing and restoring textures
					// happen outside the GUI pass.
					forceQuitMenu = true;
				}
				if (GUI.Button(new Rect((left + (20 / setGUIStyle)), (top + (170 / setGUIStyle)), (460 / setGUIStyle), (70 / setGUIStyle)), "Settings"))
				{
					menuLevel = "options";
				}
				
				if (GUI.Button(new Rect((left + (20 / setGUIStyle)), (top + (270 / setGUIStyle)), (460 / setGUIStyle), (70 / setGUIStyle)), "Return to main menu"))
				{
					// The target level id is set before the Loading scene is loaded.
					ControlLoading.levelId = "Menu";
					Application.LoadLevel("Loading");
				}
			}
		}
		else
		{
			Screen.showCursor = false;
			
			GUI.skin = guiSkin;
			
			// Time and score labels are hidden in bird view.
			if (!Follow.enabledBirdView)
			{
				GUI.Label(new Rect(((30 / setGUIStyle)), ((18 / setGUIStyle)), ((126 / setGUIStyle)), ((36 / setGUIStyle))), string.Empty + GamePoints.PlayerTime);
				
				// Anchored 186 scaled pixels from the right edge so it stays in the corner at any
				// width.
				GUI.Label(new Rect((Screen.width - (186 / setGUIStyle)), ((16 / setGUIStyle)), ((156 / setGUIStyle)), ((28 / setGUIStyle))), string.Empty + MainMenuControl.FormatScore(gui_Score));
			}
			
			
			// A nonzero difference means points are still being counted; a negative one gets the
			// red skin and the bar, a positive one the green skin and a "+ " prefix.
			if (gui_scoreDif != 0)
			{
				var prefix = "";
				if (gui_scoreDif < 0)
				{
					SlowMotionFloat = gui_scoreDif;
					GUI.skin = guiSkin_pointRed;
					// A penalty of 1500 gives -1500 / 1500 * 10 = -10, so index 10 draws the full
					// bar; a larger penalty (slow motion and a checkpoint together) also draws it.
					GUI.Box(new Rect(((Screen.width / 2.5f)), ((10)), ((80)), ((20))), string.Empty + score[Math.Min(10, -1 * UnityScript.Lang.UnityBuiltins.parseInt((SlowMotionFloat / slowMotionValue * 10)))]);
				}
				else
				{
					GUI.skin = guiSkin_pointGreen;
					prefix = "+ ";
				}
				
				GUI.Label(new Rect((Screen.width - (170 / setGUIStyle)), ((42 / setGUIStyle)), ((120 / setGUIStyle)), ((20 / setGUIStyle))), prefix + string.Empty + MainMenuControl.FormatScore(gui_scoreDif));
			}
		}
	}

	public virtual void  Start ()
	{
		timeleft = updateInterval;
		timeleft2 = updateInterval;
		
		// The marker starts at Ball.lastCheckpoint; Update later moves it by finding its
		// "Checkpoint(Clone)" name.
		Instantiate(checkpoint, Ball.lastCheckpoint, Quaternion.identity);
		
		// Update compares this with Time.time to leave fixedDeltaTime alone for the first 2.5
		// seconds.
		startLevel = Time.fixedTime;
		// Time.timeScale outlives scene loads, and returning to the menu from the pause screen
		// leaves it at 0.
		Time.timeScale = 1.0f;
		
		score.Push("----------");
		score.Push("I---------");
		score.Push("II--------");
		score.Push("III-------");
		score.Push("IIII------");
		score.Push("IIIII-----");
		score.Push("IIIIII----");
		score.Push("IIIIIII---");
		score.Push("IIIIIIII--");
		score.Push("IIIIIIIII-");
		score.Push("IIIIIIIIII");
	}

	public virtual void  Update ()
	{
		// A lag between the shown score and LevelPoints starts the count; once they match, the
		// difference is cleared.
		if (GamePoints.LevelPoints != gui_Score)
		{
			// A target different from shown plus pending means a new change, so the one-second
			// wait restarts from the current shown score.
			if (GamePoints.LevelPoints != gui_Score + gui_scoreDif)
			{
				scoreChangeTime = Time.time;
				gui_scoreDif = GamePoints.LevelPoints - gui_Score;
				tmp_Score = gui_Score;
			}
			
			// After the wait the sound starts once and the count runs; for example, from 1000 to
			// 2500 the label shows 1750 at 1.5 seconds after the change.
			if (!(Time.time <= scoreChangeTime + 1))
			{
				if (!counterSound.audio.isPlaying)
				{
					counterSound.audio.volume = GameSettings.soundVolume / 100;
					counterSound.audio.Play();
				}
				// Mathf.Lerp clamps its factor at 1, so two seconds after the change the shown
				// score equals the target exactly.
				gui_Score = (int)(Mathf.Lerp(tmp_Score, gui_Score + gui_scoreDif, Time.time - scoreChangeTime - 1));
				gui_scoreDif = GamePoints.LevelPoints - gui_Score;
			}
		}
		else
		{
			gui_scoreDif = 0;
		}
		
		acc = Vector3.zero;
		// The player's time is whole seconds since the level loaded.
		GamePoints.PlayerTime = UnityScript.Lang.UnityBuiltins.parseInt(Time.timeSinceLevelLoad);
		
		// acc is the sum of all accelerometer samples reported since the previous frame.
		foreach (AccelerationEvent ua in Input.accelerationEvents)
		{
			acc += ua.acceleration;
		}
		
		// h toggles bird view: entering sets Move.freeze and hides the control and background
		// textures, while leaving clears it and also shows zoom and pause.
		if (Input.GetKeyUp("h"))
		{
			if (Follow.enabledBirdView)
			{
				Follow.enabledBirdView = false;
				Follow.forceToUnfixed = true;
				Move.freeze = false;
				
				GameObject.Find("GUI/checkpoint").guiTexture.enabled = true;
				GameObject.Find("GUI/slowmotion").guiTexture.enabled = true;
				GameObject.Find("GUI/zoom").guiTexture.enabled = true;
				GameObject.Find("GUI/pause").guiTexture.enabled = true;
				
				GameObject.Find("GUI/reset").guiTexture.enabled = true;
				GameObject.Find("GUI/checkpoint_reset").guiTexture.enabled = true;
				
				GameObject.Find("GUI/bg_time").guiTexture.enabled = true;
				GameObject.Find("GUI/bg_points").guiTexture.enabled = true;
			}
			else
			{
				Follow.enabledBirdView = true;
				Follow.forceToUnfixed = true;
				Move.freeze = true;
				
				GameObject.Find("GUI/checkpoint").guiTexture.enabled = false;
				GameObject.Find("GUI/slowmotion").guiTexture.enabled = false;
				
				GameObject.Find("GUI/reset").guiTexture.enabled = false;
				GameObject.Find("GUI/checkpoint_reset").guiTexture.enabled = false;
				
				GameObject.Find("GUI/bg_time").guiTexture.enabled = false;
				GameObject.Find("GUI/bg_points").guiTexture.enabled = false;
			}
		}
		// g starts slow motion only when not paused, not already slowed and LevelPoints is at
		// least 1500, and the cost is taken at once.
		if (Input.GetKeyUp("g") && !GameSettings.isPaused && !SlowMotionEnabled && GamePoints.LevelPoints - slowMotionValue >= 0)
		{
			SlowMotionEnabled = true;
			startTimeInSlow = Time.fixedTime;
			GamePoints.LevelPoints -= slowMotionValue;
		}
		
		// c puts the respawn point one unit above the ball and the marker at the ball itself, for
		// 1000 points.
		if (Input.GetKeyUp("c") && !GameSettings.isPaused && GamePoints.LevelPoints - checkpointValue >= 0)
		{
			print(Ball.lastCheckpoint);
			Ball.lastCheckpoint = (GameObject.Find("Ball").transform.position + new Vector3(0, 1, 0));
			print(Ball.lastCheckpoint);
			GameObject.Find("Checkpoint(Clone)").transform.position = GameObject.Find("Ball").transform.position;
			GamePoints.LevelPoints -= checkpointValue;
		}
		
		// r returns the respawn point to Ball.firstCheckpoint at no cost.
		if (Input.GetKeyUp("r") && !GameSettings.isPaused)
		{
			Ball.lastCheckpoint = Ball.firstCheckpoint;
			GameObject.Find("Checkpoint(Clone)").transform.position = Ball.lastCheckpoint;
			print("c megnyomva: " + Ball.lastCheckpoint);
		}
		
		// Escape only pauses; unpausing goes through the Resume button and forceQuitMenu.
		if (Input.GetKeyUp(KeyCode.Escape) && !GameSettings.isPaused)
		{
			GameSettings.isPaused = true;
			GameObject.Find("GUI/checkpoint").guiTexture.enabled = false;
			GameObject.Find("GUI/slowmotion").guiTexture.enabled = false;
			GameObject.Find("GUI/zoom").guiTexture.enabled = false;
			GameObject.Find("GUI/pause").guiTexture.enabled = false;
			
			GameObject.Find("GUI/reset").guiTexture.enabled = false;
			GameObject.Find("GUI/checkpoint_reset").guiTexture.enabled = false;
			
			GameObject.Find("GUI/bg_time").guiTexture.enabled = false;
			GameObject.Find("GUI/bg_points").guiTexture.enabled = false;
			
			Time.timeScale = 0;
		}
		
		// Only the first touch is read, and only on the frame it begins; each zone is measured
		// from the bottom-left corner in pixels scaled by setGUIStyle, so none is read before the
		// first OnGUI has set it.
		if (Input.touchCount > 0 && setGUIStyle != 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// Bottom-left square, 112 pixels or 56 with setGUIStyle 2: pause.
				if (Input.GetTouch(0).position.x < (112 / setGUIStyle))
				{
					if (Input.GetTouch(0).position.y < (112 / setGUIStyle))
					{
						if (!GameSettings.isPaused)
						{
							GameSettings.isPaused = true;
							GameObject.Find("GUI/checkpoint").guiTexture.enabled = false;
							GameObject.Find("GUI/slowmotion").guiTexture.enabled = false;
							GameObject.Find("GUI/zoom").guiTexture.enabled = false;
							GameObject.Find("GUI/pause").guiTexture.enabled = false;
							
							GameObject.Find("GUI/reset").guiTexture.enabled = false;
							GameObject.Find("GUI/checkpoint_reset").guiTexture.enabled = false;
							
							GameObject.Find("GUI/bg_time").guiTexture.enabled = false;
							GameObject.Find("GUI/bg_points").guiTexture.enabled = false;
							
							Time.timeScale = 0;
						}
					}
				}
				
				// Right-edge strip 96 wide and 134 to 230 high: slow motion, with the same rules
				// as g and not in bird view.
				if (Input.GetTouch(0).position.x > Screen.width - (96 / setGUIStyle))
				{
					if (Input.GetTouch(0).position.y > (134 / setGUIStyle))
					{
						if (Input.GetTouch(0).position.y < (230 / setGUIStyle))
						{
							if (!GameSettings.isPaused && !SlowMotionEnabled && !Follow.enabledBirdView && GamePoints.LevelPoints - slowMotionValue >= 0)
							{
								SlowMotionEnabled = true;
								startTimeInSlow = Time.fixedTime;
								GamePoints.LevelPoints -= slowMotionValue;
							}
						}
					}
				}
				
				// Left-edge strip at the same height: forced respawn, unless a ball is already
				// being destroyed.
				if (Input.GetTouch(0).position.x < (96 / setGUIStyle))
				{
					if (Input.GetTouch(0).position.y > (134 / setGUIStyle))
					{
						if (Input.GetTouch(0).position.y < (230 / setGUIStyle))
						{
							if (!GameSettings.isPaused && !Respawn.ballDestroying && !Follow.enabledBirdView)
							{
								Respawn.forceRespawn = true;
							}
						}
					}
				}
				
				// Bottom-right 112 square: checkpoint at the ball, with the same cost as c.
				if (Input.GetTouch(0).position.x > Screen.width - (112 / setGUIStyle))
				{
					if (Input.GetTouch(0).position.y < (112 / setGUIStyle))
					{
						if (!GameSettings.isPaused && !Follow.enabledBirdView && GamePoints.LevelPoints - checkpointValue >= 0)
						{
							Ball.lastCheckpoint = (GameObject.Find("Ball").transform.position + new Vector3(0, 1, 0));
							GameObject.Find("Checkpoint(Clone)").transform.position = GameObject.Find("Ball").transform.position;
							GamePoints.LevelPoints -= checkpointValue;
						}
					}
				}
				// Bottom strip 230 to 134 from the right edge: bird-view toggle, blocked in slow
				// motion; entering here keeps zoom and pause visible, unlike h.
				if (Input.GetTouch(0).position.x > Screen.width - (230 / setGUIStyle))
				{
					if (Input.GetTouch(0).position.x < Screen.width - (134 / setGUIStyle))
					{
						if (Input.GetTouch(0).position.y < (96 / setGUIStyle))
						{
							if (!GameSettings.isPaused && !SlowMotionEnabled)
							{
								if (Follow.enabledBirdView)
								{
									Follow.enabledBirdView = false;
									Follow.forceToUnfixed = true;
									Move.freeze = false;
									
									GameObject.Find("GUI/checkpoint").guiTexture.enabled = true;
									GameObject.Find("GUI/slowmotion").guiTexture.enabled = true;
									GameObject.Find("GUI/zoom").guiTexture.enabled = true;
									GameObject.Find("GUI/pause").guiTexture.enabled = true;
									
									GameObject.Find("GUI/reset").guiTexture.enabled = true;
									GameObject.Find("GUI/checkpoint_reset").guiTexture.enabled = true;
									
									GameObject.Find("GUI/bg_time").guiTexture.enabled = true;
									GameObject.Find("GUI/bg_points").guiTexture.enabled = true;
								}
								else
								{
									Follow.enabledBirdView = true;
									Follow.forceToUnfixed = true;
									Move.freeze = true;
									
									GameObject.Find("GUI/checkpoint").guiTexture.enabled = false;
									GameObject.Find("GUI/slowmotion").guiTexture.enabled = false;
									GameObject.Find("GUI/zoom").guiTexture.enabled = true;
									GameObject.Find("GUI/pause").guiTexture.enabled = true;
									
									GameObject.Find("GUI/reset").guiTexture.enabled = false;
									GameObject.Find("GUI/checkpoint_reset").guiTexture.enabled = false;
									
									GameObject.Find("GUI/bg_time").guiTexture.enabled = false;
									GameObject.Find("GUI/bg_points").guiTexture.enabled = false;
								}
							}
						}
					}
				}
				// Bottom strip 134 to 230 from the left edge: respawn point back to the first
				// checkpoint, outside bird view.
				if (Input.GetTouch(0).position.x > (134 / setGUIStyle))
				{
					if (Input.GetTouch(0).position.x < (230 / setGUIStyle))
					{
						if (Input.GetTouch(0).position.y < (96 / setGUIStyle))
						{
							if (!Follow.enabledBirdView)
							{
								Ball.lastCheckpoint = Ball.firstCheckpoint;
								GameObject.Find("Checkpoint(Clone)").transform.position = Ball.lastCheckpoint;
							}
						}
					}
				}
			}
		}
		// The reset texture hides while a ball is being destroyed and reappears afterwards unless
		// paused or in bird view.
		if (Respawn.ballDestroying)
		{
			GameObject.Find("GUI/reset").guiTexture.enabled = false;
		}
		else if (!GameSettings.isPaused && !Follow.enabledBirdView)
		{
			GameObject.Find("GUI/reset").guiTexture.enabled = true;
		}
		
		// Resume restores scale 1 and every HUD texture, and always leaves bird view.
		if (forceQuitMenu)
		{
			GameSettings.isPaused = false;
			Time.timeScale = 1;
			
			GameObject.Find("GUI/checkpoint").guiTexture.enabled = true;
			GameObject.Find("GUI/slowmotion").guiTexture.enabled = true;
			GameObject.Find("GUI/zoom").guiTexture.enabled = true;
			GameObject.Find("GUI/pause").guiTexture.enabled = true;
			
			GameObject.Find("GUI/reset").guiTexture.enabled = true;
			GameObject.Find("GUI/checkpoint_reset").guiTexture.enabled = true;
			
			GameObject.Find("GUI/bg_time").guiTexture.enabled = true;
			GameObject.Find("GUI/bg_points").guiTexture.enabled = true;
			
			Follow.enabledBirdView = false;
			Follow.forceToUnfixed = true;
			Move.freeze = false;
			
			forceQuitMenu = false;
		}
		
		timeleft -= Time.deltaTime;
		// Each frame adds timeScale over deltaTime; at scale 1 and 0.02-second frames that is 50,
		// so Fps reads 50.00.
		accum += Time.timeScale / Time.deltaTime;
		++frames;
		
		if (timeleft <= 0.0)
		{
			Fps = (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}						
		
		// Easing runs only while unpaused, so the scale 0 set by pausing stays put.
		if (!GameSettings.isPaused)
		{
			if (SlowMotionEnabled)
			{
				Time.timeScale = Mathf.SmoothDamp(Time.timeScale, SlowMotion, ref yVelocity, smoothTime);
			}
			else if (!(Time.timeScale >= 1f))
			{
				Time.timeScale = Mathf.SmoothDamp(Time.timeScale, 1f, ref yVelocity, smoothTime);
			}
			
			// This is also checked while slow motion is off, where it only keeps the flag false.
			if ((Time.fixedTime - startTimeInSlow) > SlowMotionDuration * Time.timeScale)
			{
				SlowMotionEnabled = false;
			}
		}
		
		// After 2.5 seconds fixedDeltaTime follows the frame time; at scale 1 a 0.02-second frame
		// sets 0.01, giving about two physics steps per frame.
		if (!(Time.time - startLevel <= 2.5f))
		{
			Time.fixedDeltaTime = 0.5f * Time.deltaTime * Time.timeScale;
		}
	}

	public virtual void  FixedUpdate ()
	{
		// Inside FixedUpdate Time.deltaTime returns the fixed step, so this averages the physics
		// step rate.
		p_timeleft -= Time.deltaTime;
		p_accum += Time.timeScale / Time.deltaTime;
		++p_frames;
		
		if (p_timeleft <= 0.0)
		{
			pFps = (p_accum / p_frames).ToString("f2");
			p_timeleft = updateInterval;
			p_accum = 0.0f;
			p_frames = 0;
		}
	}
}
