using UnityEngine;

[System.Serializable]
public class m_create_gui : MonoBehaviour {
	
	public GUISkin mySkin;
	
	public static bool showMenu;
	private bool showHelp;
	
	private string menuLevel = string.Empty;
	
	// FPS
    public float updateInterval = 0.5f;
	private bool forceQuitMenu;
	
    private string Fps = string.Empty;
	
    private float accum;
    private int frames;
    private float timeleft;
	
	private float p_accum;
    private int p_frames;
    private float p_timeleft;
	private string pFps = string.Empty;
	
	private float timeleft2;
	
	private object _guiRect;
	
	private object _guiRect2;
	
	private object _guiRect3;
	
	public virtual void  Awake (){
		
		// showMenu is static, so it is cleared whenever this object loads.
		showMenu = false;
	}

	public virtual void  OnGUI (){

		if(showMenu == true){
			GUI.skin = mySkin;
				
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			
			int y = Screen.height/2-175;
			int x = Screen.width/2-250;
			
			if(menuLevel == "options"){
				
				// Settings
				GUI.Box(new Rect(x, y, 500, 350), "Settings");
				
				// Sound
				GUI.Label(new Rect(x+175, y+50, 150, 30), "Sound");
				GameSettings.soundOn = GUI.Toggle(new Rect(x+300, y+50, 50, 30), GameSettings.soundOn, (GameSettings.soundOn == false) ? "Off" : "On");
				
				// Calibration
				if(GUI.Button(new Rect(x+100, y+100, 300, 40), "Calibration"))
						GameSettings.defCenter = new Vector3(Input.acceleration.x, Input.acceleration.y, Input.acceleration.z);
				
				// Sensitivity
				GUI.Label(new Rect(x+175, y+150, 150, 30), "Sensitivity");
				
				// The range is 0.5–1.5. m_Move divides tilt by this value, so higher values give
				// less force.
				GameSettings.sensitivity = GUI.HorizontalSlider(new Rect(x+100, y+190, 300, 40), GameSettings.sensitivity, 0.5f, 1.5f);
				
				// Save
				if(GUI.Button(new Rect(x+175, y+290, 150, 40), "Save")){
					// Save only raises the flag and returns to the main menu page.
					GameSettings.forceSave = true;
					menuLevel = string.Empty;
				}

				
			} else {
				
				// Game menu
				GUI.Box(new Rect(x, y, 500, 250), "Game Menu");
				
				// resume button
				if(GUI.Button(new Rect(x+20, y+50, 460, 50), "Resume game"))
					forceQuitMenu = true;
				
				// settings button
				if(GUI.Button(new Rect(x+20, y+120, 460, 50), "Settings"))
						menuLevel = "options";
				
				// exit game button
				if(GUI.Button(new Rect(x+20, y+190, 460, 50), "Quit game")){
					showMenu = false;
					
					// The flag is set before disconnecting so Multiplayer does not show the
					// lost-connection menu.
					Multiplayer.disconnectByUser = true;
					
					// The server removes its host entry, and a client clears its cached host list,
					// while the peer type still tells which one this is.
					if(Network.isServer)
						MasterServer.UnregisterHost();
					else
						MasterServer.ClearHostList();
					
					Network.Disconnect();
					
					Application.LoadLevel("MainMenu");
				}
				
			}
			
		} else {
			
			// The cursor is hidden only while the menu is closed, and nothing here shows it again.
			Screen.showCursor = false;
			
			GUI.skin = mySkin;
			
			// Info
			GUI.Box(new Rect(Screen.width-140, 5, 110, 50), "Info");
			
			// FPS
			GUI.Label(new Rect(Screen.width-130, 30, 100, 30), "Fps: "+Fps);
		
		}
		
		
		
	}
	
	public virtual void  Start (){
		 timeleft = updateInterval;
		timeleft2 = updateInterval;
	}
	public virtual void  Update (){
		
		
		// Open menu (mobile platform) "Menu button"
		if (Input.touchCount > 0){
		
			// The menu button is the 75×75 pixel bottom-left corner, since touch coordinates start
			// at the bottom-left. It is ignored while paused.
			if (Input.touches[0].phase == TouchPhase.Began){
				if(Input.touches[0].position.x < 75)
				if(Input.touches[0].position.y < 75)
				if(!GameSettings.isPaused)
				{
					showMenu = true;
					// Needs a scene object named "g_Pause" with a GUITexture.
					GameObject.Find("g_Pause").guiTexture.enabled = false;
				}
			}
			
		}
		// !end
		
		if (forceQuitMenu){
			showMenu = false;
			GameObject.Find("g_Pause").guiTexture.enabled = true;
			forceQuitMenu = false;
		}
		
		 timeleft -= Time.deltaTime;
        // The FPS is averaged over updateInterval. For example, 30 frames of 1/60 s give 60.00,
        // and frames with timeScale 0 (and so deltaTime 0) add 0.
        if (Time.deltaTime > 0) accum += Time.timeScale / Time.deltaTime;
        ++frames;
 
        // Interval ended - update GUI text and start new interval
        if( timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            Fps = (accum / frames).ToString("f2");
            timeleft = updateInterval;
            accum = 0.0f;
            frames = 0;
        }
		
	}
	
	public virtual void FixedUpdate(){
		
		
		p_timeleft -= Time.deltaTime;
        p_accum += Time.timeScale / Time.deltaTime;
        ++p_frames;
 
        // Interval ended - update GUI text and start new interval
        if( p_timeleft <= 0.0 )
        {
            // display two fractional digits (f2 format)
            pFps = (p_accum / p_frames).ToString("f2");
            p_timeleft = updateInterval;
            p_accum = 0.0f;
            p_frames = 0;
        }
		
		
		
	}
}
