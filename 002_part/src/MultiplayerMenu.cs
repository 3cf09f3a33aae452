/*
 * Draws the in-game network and pause GUI and handles touch pausing and frame-rate counting.
 * Unpaused, OnGUI shows connect and start-server controls when disconnected, or the local address
 * and a disconnect button when connected. A lower-left touch pauses in Update and OnGUI then draws
 * the pause menu; its resume button only raises forceQuitMenu, which Update applies next frame.
 * The static GameSettings.isPaused and Time.timeScale are always changed together.
 */
using UnityEngine;

public class MultiplayerMenu : MonoBehaviour
{
	public string remoteIP = "127.0.0.1";

	public int remotePort = 25000;

	public int listenPort = 25000;

	public bool useNAT;

	public string yourIP = string.Empty;

	public string yourPort = string.Empty;

	private object _guiRect;

	private object _guiRect2;

	private object _guiRect3;

	public GUISkin mySkin;

	private bool showHelp;

	private string menuLevel = string.Empty;

	public float updateInterval = 0.5f;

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

	private string ipaddress;

	private string port;

	public void Awake()
	{
	}

	public void OnGUI()
	{
		if (GameSettings.isPaused == false)
		{
			GUI.skin = mySkin;

			if (Network.peerType == NetworkPeerType.Disconnected)
			{
				if (GUI.Button(new Rect(10f, 10f, 150f, 30f), "Connect"))
				{
					Network.Connect(remoteIP, remotePort);
				}

				if (GUI.Button(new Rect(10f, 70f, 150f, 30f), "Start Server"))
				{
					// Allows two incoming connections, then tells every scene object the level is
					// network-ready, as OnConnectedToServer does on the client side;
					// DontRequireReceiver skips objects without the handler.
					Network.InitializeServer(2, listenPort, useNAT);
					foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
					{
						go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
					}
				}

				remoteIP = GUI.TextField(new Rect(180, 10, 200, 30), remoteIP);
				int parsedPort;
				// The field is redrawn from remotePort each frame, so text that fails to parse,
				// such as "25a", is dropped and the field shows 25000 again.
				if (int.TryParse(GUI.TextField(new Rect(400, 10, 80, 30), remotePort.ToString()), out parsedPort))
				{
					remotePort = parsedPort;
				}
			}
			else
			{
				ipaddress = Network.player.ipAddress;
				port = Network.player.port.ToString();
				GUI.Label(new Rect(140, 20, 350, 40), "IP Adress: " + ipaddress + ":" + port);
				if (GUI.Button(new Rect(10f, 10f, 100f, 50f), "Disconnect"))
				{
					// Objects are told before Network.Disconnect runs, while the connection still
					// exists; 200 is the disconnect timeout in milliseconds.
					foreach (GameObject go2 in FindObjectsOfType(typeof(GameObject)))
					{
						go2.SendMessage("OnPlayerDisconnected", Network.player, SendMessageOptions.DontRequireReceiver);
					}
					Network.Disconnect(200);
				}
			}
		}

		if (GameSettings.isPaused == true)
		{
			GUI.skin = mySkin;

			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);

			int h = Screen.height / 2 - 175;
			int w = Screen.width / 2 - 250;
			if (menuLevel == "options")
			{
				GUI.Box(new Rect(w, h, 500, 350), "Settings");

				GUI.Label(new Rect(w + 175, h + 50, 150, 30), "Sound");
				GameSettings.soundOn = GUI.Toggle(new Rect(w + 300, h + 50, 50, 30), GameSettings.soundOn, (GameSettings.soundOn == false ? "Off" : "On"));

				if (GUI.Button(new Rect(w + 175, h + 250, 150, 40), "Save"))
				{
					GameSettings.forceSave = true;
					menuLevel = string.Empty;
				}
			}
			else
			{
				GUI.Box(new Rect(w, h, 500, 250), "Game Menu");

				if (GUI.Button(new Rect(w + 20, h + 50, 460, 50), "Resume game"))
				{
					forceQuitMenu = true;
				}

				if (GUI.Button(new Rect(w + 20, h + 120, 460, 50), "Settings"))
				{
					menuLevel = "options";
				}

				if (GUI.Button(new Rect(w + 20, h + 190, 460, 50), "Return to main menu"))
				{
					// Static pause state and timeScale outlast the level load, so both are reset
					// first or the main menu would start frozen.
					GameSettings.isPaused = false;
					Time.timeScale = 1;
					Application.LoadLevel("MainMenu");
				}
			}
		}
		else
		{
			// This branch runs whenever the game is not paused, alongside the network controls
			// drawn above, so the FPS box always shows in play.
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
			if (Input.GetTouch(0).phase == TouchPhase.Began)
			{
				// pause on left top
				if (Input.GetTouch(0).position.x < 75)
				{
					// Touch positions count from the bottom-left, so this is a 75-pixel square in
					// the lower-left corner.
					if (Input.GetTouch(0).position.y < 75)
					{
						if (GameSettings.isPaused == false)
						{
							// pause game
							GameSettings.isPaused = true;
							GameObject.Find("g_Pause").guiTexture.enabled = false;
							// Zero timeScale also makes deltaTime 0, so timeleft stops counting
							// down and the FPS text holds its last value while paused.
							Time.timeScale = 0;
						}
					}
				}
			}
		}
		if (forceQuitMenu == true)
		{
			// resume game
			GameSettings.isPaused = false;
			Time.timeScale = 1;
			GameObject.Find("g_Pause").guiTexture.enabled = true;
			forceQuitMenu = false;
		}

		// calculate Fps
		timeleft -= Time.deltaTime;
		// Each sample is the frame's rate, e.g. deltaTime 1/60 at timeScale 1 adds 60. After 0.5 s
		// of such frames, Fps shows 60.00. A paused frame (deltaTime 0) adds 0.
		if (Time.deltaTime > 0) accum += Time.timeScale / Time.deltaTime;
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
	}

	/// <summary>
	/// In FixedUpdate deltaTime is the fixed step, so 0.02 at timeScale 1 adds 50; p_timeleft
	/// starts at 0, so the first call closes an interval.
	/// </summary>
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

	public void OnConnectedToServer()
	{
		foreach (GameObject go in FindObjectsOfType(typeof(GameObject)))
		{
			go.SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
		}
	}
}
