/*
 * Runs the start screen: a tap prompt until the first touch ends, then a main menu with single
 * player, multiplayer and settings pages. Update shows the menu when a touch ends and restarts a
 * countdown of menuHide seconds on each such tap; once the countdown runs out the menu hides
 * again. While the static ConnectionGUI.showMenu is set, OnGUI draws nothing, leaving the screen
 * to the multiplayer lobby.
 */
using UnityEngine;

public class create_gui_mainmenu : MonoBehaviour
{
	private object _guiRect;

	private object _guiRect2;

	private object _guiRect3;

	public GUISkin mySkin;

	private bool showMenu;

	private string menuLevel = string.Empty;

	public float updateInterval = 0.5f;

	public float menuHide = 1f;

	/// <summary>
	/// Seconds left before the menu hides; reset to menuHide on every ended touch and counted down
	/// only while the menu shows.
	/// </summary>
	private float lastTap = 1.0f;

	private bool forceQuitMenu;

	private string Fps = string.Empty;

	private float accum;

	private int frames;

	private float timeleft;

	private float timeleft2;

	private float p_accum;

	private int p_frames;

	private float p_timeleft;

	private string pFps = string.Empty;

	private string remoteIP = "127.0.0.1";

	private int remotePort = 25000;

	private int listenPort = 25000;

	private bool useNAT;

	private string yourIP = string.Empty;

	private string yourPort = string.Empty;

	public void Awake()
	{
	}

	public void OnGUI()
	{
		int h = 0;
		int w = 0;
		// The multiplayer lobby covers the start screen and takes its taps.
		if (ConnectionGUI.showMenu)
		{
			return;
		}
		// The prompt and the else branch below both run while the menu is hidden, so the FPS box
		// shows alongside the prompt.
		if (showMenu == false)
		{
			GUI.skin = mySkin;
			h = Screen.height / 2 - 25;
			w = Screen.width / 2 - 200;
			GUI.Box(new Rect(w, h, 400, 50), "Tap the screen to start!");
		}
		if (showMenu == true)
		{
			GUI.skin = mySkin;

			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

			h = Screen.height / 2 - 175;
			w = Screen.width / 2 - 250;
			if (menuLevel == "options")
			{
				GUI.Box(new Rect(w, h, 500, 350), "Settings");

				GUI.Label(new Rect(w + 175, h + 50, 150, 30), "Sound");
				GameSettings.soundOn = GUI.Toggle(new Rect(w + 300, h + 50, 50, 30), GameSettings.soundOn, (GameSettings.soundOn == false ? "Off" : "On"));

				if (GUI.Button(new Rect(w + 100, h + 100, 300, 40), "Calibration"))
				{
					// Stores the current accelerometer reading as the neutral tilt in
					// GameSettings.defCenter.
					GameSettings.defCenter = new Vector3(Input.acceleration.x, Input.acceleration.y, Input.acceleration.z);
				}

				GUI.Label(new Rect(w + 175, h + 150, 150, 30), "Sensitivity");
				// Left end is 1 and right end 0.2, so dragging right lowers sensitivity.
				GameSettings.sensitivity = GUI.HorizontalSlider(new Rect(w + 100, h + 190, 300, 40), GameSettings.sensitivity, 1f, 0.2f);

				if (GUI.Button(new Rect(w + 175, h + 290, 150, 40), "Save"))
				{
					GameSettings.forceSave = true;
					menuLevel = string.Empty;
				}
			}
			else
			{
				GUI.Box(new Rect(w, h, 500, 280), "Game Menu");

				if (GUI.Button(new Rect(w + 20, h + 50, 460, 50), "Single Player"))
				{
					Application.LoadLevel("LevelChooser");
				}

				if (GUI.Button(new Rect(w + 20, h + 130, 460, 50), "Multi Player"))
				{
					// OnGUI checks this flag first, so the menu stops drawing from the next GUI
					// pass.
					ConnectionGUI.showMenu = true;
				}

				if (GUI.Button(new Rect(w + 20, h + 210, 460, 50), "Settings"))
				{
					menuLevel = "options";
				}
			}
		}
		else
		{
			Screen.showCursor = false;

			// Display FPS
			GUI.skin = mySkin;

			// Info-box
			GUI.Box(new Rect(Screen.width - 140, 5, 110, 50), "Info");

			GUI.Label(new Rect(Screen.width - 130, 30, 100, 30), "Fps: " + Fps);
		}
	}

	public void Start()
	{
		timeleft = updateInterval;
		timeleft2 = updateInterval;
	}

	public void Update()
	{
		// touch detection
		if (Input.touchCount > 0)
		{
			if (Input.GetTouch(0).phase == TouchPhase.Ended)
			{
				if (showMenu == false)
				{
					showMenu = true;
				}
				if (forceQuitMenu == true)
				{
					showMenu = false;
					forceQuitMenu = false;
				}
				// Example with menuHide 1: a single tap leaves the menu up for about one second of
				// frames before the check at the end of Update hides it.
				lastTap = menuHide;
			}
		}

		if (showMenu == true)
		{
			lastTap -= Time.deltaTime;
		}

		// calculate Fps
		timeleft -= Time.deltaTime;
		accum += Time.timeScale / Time.deltaTime;
		++frames;

		// Interval ended - update GUI text and start new interval
		if (timeleft <= 0.0f)
		{
			// display two fractional digits (f2 format)
			Fps = (accum / frames).ToString("f2");
			timeleft = updateInterval;
			accum = 0.0f;
			frames = 0;
		}
		// Checked after the tap handling, so a tap this frame has already reset the countdown.
		if (lastTap <= 0)
		{
			showMenu = false;
		}
	}

	public void FixedUpdate()
	{
		p_timeleft -= Time.deltaTime;
		p_accum += Time.timeScale / Time.deltaTime;
		++p_frames;

		// Interval ended - update GUI text and start new interval
		if (p_timeleft <= 0.0f)
		{
			// display two fractional digits (f2 format)
			pFps = (p_accum / p_frames).ToString("f2");
			p_timeleft = updateInterval;
			p_accum = 0.0f;
			p_frames = 0;
		}
	}
}
