/*
 * Runs the main menu scene: four menu items slide in and out, the clicked item opens a sub-menu
 * (levels, options, high scores), and the exit prompt is drawn with the immediate-mode GUI. Update
 * turns mouse or first-touch input into raycasts each frame, drives the option sliders and fakes
 * touch data for the level chooser through its static fields. The integer MenuOpened and the four
 * hide flags are the shared state that gates every click. Most transitions are chains of Invoke
 * calls with delays divided by animSpeed, so one click stages animations, content swaps and state
 * changes over several seconds.
 */
using UnityEngine;

[System.Serializable]
public class MainMenuControl : MonoBehaviour {
	
	public GameObject MusicPrefab;
	
	public GameObject SelectObjectAnim1;
	public GameObject Menuitem1;
	public GameObject Menuitem2;
	public GameObject Menuitem3;
	public GameObject Menuitem4;
	public Texture2D menu1Texture;
	public Texture2D menu2Texture;
	public Texture2D menu3Texture;
	public Texture2D menu1TopTexture;
	public Texture2D menu1BottomTexture;
	public Texture2D menu2TopTexture;
	public Texture2D menu2BottomTexture;
	public Texture2D menu3TopTexture;
	public Texture2D menu3BottomTexture;
	public Texture2D menu4TopTexture;
	public Material menuTop;
	public Material menuBottom;
	public Material menu1Mat;
	public Material menu2Mat;
	public Material menu3Mat;
	public GameObject Menu1;
	public GameObject Menu11;
	public GameObject Menu2;
	public GameObject Menu3;
	public GameObject Menu4;
	public Camera levelSelectCamera;
	public float animSpeed = 1;
	
	public GameObject RatingPrefab;
	public GameObject scrollingText;
	
	private int MenuOpened = 0;
	// 0 = no menu opened
	// 1 = story menu
	// 2 = options menu
	// 11 = high score menu
	
	private bool Menuitem1isHide = true;
	/// <summary>
	/// Together with Menuitem1isHide, true while an item is hidden or sliding out; menu clicks need
	/// all four false, and Update queues the show animations only when all four are true and
	/// MenuOpened is 0.
	/// </summary>
	private bool Menuitem2isHide = true;
	private bool Menuitem3isHide = true;
	private bool Menuitem4isHide = true;
	
	/// <summary>
	/// Slider drag state: the slider object hit on press, the world x of the press point, and
	/// whether a drag is active.
	/// </summary>
	private Transform scrollName;
	private float scrollX;
	private bool scrollEnable;
	/// <summary>
	/// Recomputed each frame from whether any item or the selector animation is playing, and also
	/// set right after a transition is queued so a second click in the same frame is refused.
	/// </summary>
	private bool animating = false;
	
	private AsyncOperation async;
	
	/// <summary>
	/// True while a press that began on the object named LevelSelect is held; Update then writes
	/// fake touch data into ControlLevelChooser.
	/// </summary>
	private bool MouseControl = false;
	private Vector2 prevMousePosition = new Vector2(0,0);
	private bool touchControl = true;
	
	public AudioClip menuEffect;
	
	/// <summary>
	/// Static so the values outlive scene loads; they are read and written by code outside this
	/// class as well as here.
	/// </summary>
	[System.NonSerialized] public static int selectedLevel = -1; 
	[System.NonSerialized] public static string selectedLevelName = ""; 
	[System.NonSerialized] public static bool highScoreAvailable = false; 
	[System.NonSerialized] public static bool selectedLevelEnabled = false; 
	[System.NonSerialized] public static bool buying = false; 
	
	/// <summary>
	/// When set before this scene starts, Start skips the main items and opens the level menu
	/// directly.
	/// </summary>
	[System.NonSerialized] public static bool forceOpenMenu = false; 
	
	private bool getGCPoint = false;
	
	public GUISkin mySkin;
	public GUISkin mySkin_small;
	
	private bool showExit = false;
	/// <summary>
	/// Divisor for every OnGUI size: 1 for the normal skin, 2 for the small one.
	/// </summary>
	private int setGUIStyle = 1;
	
	public virtual void Awake() {
		// Looks the music and rating objects up by their clone names, so loading this scene again
		// does not add a second one while one already exists.
		GameObject prefabInstance = GameObject.Find("Music(Clone)");
		if(prefabInstance == null)
			Instantiate(MusicPrefab, new Vector3(0,0,0), Quaternion.identity);
				
		prefabInstance = GameObject.Find("Rating(Clone)");
		if(prefabInstance == null)
			Instantiate(RatingPrefab, new Vector3(0,0,0), Quaternion.identity);
		
		// Each item and the selector gets its own non-3D (panLevel 0) source fully panned to one
		// side, playing the shared menu click clip.
		Menuitem1.AddComponent("AudioSource");
		Menuitem1.audio.playOnAwake = false;
		Menuitem1.audio.panLevel = 0;
		Menuitem1.audio.pan = 1;
		Menuitem1.audio.clip = menuEffect;
		
		Menuitem2.AddComponent("AudioSource");
		Menuitem2.audio.playOnAwake = false;
		Menuitem2.audio.panLevel = 0;
		Menuitem2.audio.pan = 1;
		Menuitem2.audio.clip = menuEffect;
		
		Menuitem3.AddComponent("AudioSource");
		Menuitem3.audio.playOnAwake = false;
		Menuitem3.audio.panLevel = 0;
		Menuitem3.audio.pan = 1;
		Menuitem3.audio.clip = menuEffect;
		
		Menuitem4.AddComponent("AudioSource");
		Menuitem4.audio.playOnAwake = false;
		Menuitem4.audio.panLevel = 0;
		Menuitem4.audio.pan = 1;
		Menuitem4.audio.clip = menuEffect;
		
		SelectObjectAnim1.AddComponent("AudioSource");
		SelectObjectAnim1.audio.playOnAwake = false;
		SelectObjectAnim1.audio.panLevel = 0;
		SelectObjectAnim1.audio.pan = 1;
		SelectObjectAnim1.audio.clip = menuEffect;
	
		// Listed desktop and editor platforms use the mouse with a visible cursor; any other
		// platform reads Input.GetTouch(0) and hides the cursor.
		if(Application.platform == RuntimePlatform.OSXEditor ||
			Application.platform == RuntimePlatform.WindowsPlayer ||
			Application.platform == RuntimePlatform.WindowsEditor ||
			Application.platform == RuntimePlatform.WindowsWebPlayer) {
			touchControl = false;
			Screen.showCursor = true;
		} else {
			touchControl = true;
			Screen.showCursor = false;
		}
	}

	public virtual void OnMouseUp() {
		
	}
	
	// Use this for initialization
	public virtual void Start () {
		if(GameCenterBinding.isGameCenterAvailable()) {
			// GameSettings.tryToLoginGameCenter makes the sign-in attempt happen once, not on
			// every menu load.
			if(!GameSettings.tryToLoginGameCenter && !GameCenterBinding.isPlayerAuthenticated()) {
				GameCenterBinding.authenticateLocalPlayer();
				GameSettings.tryToLoginGameCenter = true;
			}
		}
		
		string purchasedItem = SaveLoadData.LoadDataFromFile(GameSettings.ApplicationDir + "/../../Documents", "purchaseditems.dat");
		// Any non-empty file sets all three level packs and levelPack to true; megaPack is read
		// only from a fifth pipe-separated field that has text after '='.
		if(!string.IsNullOrEmpty(purchasedItem) && purchasedItem != string.Empty) {
			print(purchasedItem);
			var items = purchasedItem.Split("|"[0]);
			var item = items[0].Split("="[0]);
			GameStore.lvlPack1 = true;
			GameStore.lvlPack2 = true;
			GameStore.lvlPack3 = true;
			GameStore.levelPack = true;
			if(items.Length > 4) {
				item = items[4].Split("="[0]);
				if(item.Length > 1)
					GameStore.megaPack = item[1] == "TRUE" ? true : false;
			}
		} else {
			// With no saved file, the current store flags are written in the form
			// key=TRUE|key=FALSE|, one field per pack, so the next start takes the branch above.
			purchasedItem = "lvlPack1=" +  (GameStore.lvlPack1 ? "TRUE" : "FALSE") +
							"|lvlPack2=" + (GameStore.lvlPack2 ? "TRUE" : "FALSE") +
							"|lvlPack3=" + (GameStore.lvlPack3 ? "TRUE" : "FALSE") +
							"|megapack=" + (GameStore.megaPack ? "TRUE" : "FALSE") + "|";
			SaveLoadData.SaveDataToFile(GameSettings.ApplicationDir + "/../../Documents", "purchaseditems.dat", purchasedItem);
		}
		
		// Same staging as a Menu1 click, with longer delays: with animSpeed 1 item 2 leaves at 0.5
		// s, item 3 at 0.7 s, item 1 and the opening at 1 s, and content appears at 4.3 s.
		if(forceOpenMenu) {
			forceOpenMenu = false;
			selectedLevel = 0;
			menuTop.mainTexture = menu1TopTexture;
			menuBottom.mainTexture = menu1BottomTexture;
			menuTop.SetTexture("_AlphaMap", menu1TopTexture);
			menuBottom.SetTexture("_AlphaMap", menu1BottomTexture);
			
			MenuOpened = 1;
			
			Invoke("MenuOpen", 1/animSpeed);
			Invoke("MenuitemHide1", 1/animSpeed);
			Invoke("MenuitemHide2", 0.5f/animSpeed);
			Invoke("MenuitemHide3", 0.7f/animSpeed);
			Invoke("ShowMenuContent", 4.3f/animSpeed);
			animating = true;
		}
	}
	
	// Update is called once per frame
	public virtual void Update () {
		// While the rating prompt is active, only the Escape key below is handled.
		if(!RatingControl.ratingActive) {
			if(Menuitem1.animation.isPlaying || Menuitem2.animation.isPlaying ||
				Menuitem3.animation.isPlaying || Menuitem4.animation.isPlaying ||
				SelectObjectAnim1.animation.isPlaying) {
				animating = true;
			} else {
				animating = false;
			}
			
			Ray ray = new Ray();
			RaycastHit hitInfo = new RaycastHit();
			RaycastHit scrollHitInfo = new RaycastHit();
			ScrollControl cControl = null;
			LayerMask selectObjLayer = int.MinValue;
			
			// The release below sets the phase to Ended for one frame; this resets the fake touch
			// at the start of the next frame so the chooser sees the Ended phase once.
			if(ControlLevelChooser.myTouchPhase == "Ended") {
				ControlLevelChooser.myTouchCount = 0;
				MouseControl = false;
				ControlLevelChooser.myTouchdeltaPosition = new Vector2(0,0);
			}
	
			//Mouse kezelese
			if(scrollEnable) {
				if(!touchControl)
					ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				else
					ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				
				// While a slider is held, its offset is the current hit x minus the x where the
				// press landed, e.g. press at 1.2 and now 1.5 gives 0.3.
				if(Physics.Raycast(ray, out scrollHitInfo, 10, selectObjLayer)) {
					cControl = ((ScrollControl)scrollName.GetComponent(typeof(ScrollControl)));
					cControl.offset = scrollHitInfo.point.x - scrollX;
				}
			}
			
			// Fakes a one-finger drag: delta is previous minus current with x negated, then times
			// 5. Moving from (100,200) to (110,190) gives (-10,10), then (10,10), then (50,50).
			if(MouseControl) {
				ControlLevelChooser.myTouchCount = 1;
				Vector2 deltaPos = new Vector2();
				
				if(!touchControl) {
					deltaPos = prevMousePosition - (Vector2)Input.mousePosition;
					prevMousePosition = (Vector2)Input.mousePosition;
				} else {
					deltaPos = prevMousePosition - Input.GetTouch(0).position;
					prevMousePosition = Input.GetTouch(0).position;
				}
				
				deltaPos.x *= -1;
				
				if(deltaPos.magnitude != 0) {
					ControlLevelChooser.myTouchPhase = "Moved";
				} else {
					ControlLevelChooser.myTouchPhase = "Stationary";
				}
				ControlLevelChooser.myTouchdeltaPosition = deltaPos  * 5;
			}
			
			// A press picks what it starts: a slider (by one of three object names) or the level
			// chooser; both take a raycast of length 10.
			if(Input.GetMouseButtonDown(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Began)) {
				if(!touchControl)
					ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				else
					ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray, out hitInfo, 10)) {	
					if(hitInfo.transform.name == "scroll_Effect" || hitInfo.transform.name == "scroll_Music" || hitInfo.transform.name == "scroll_Sensitive") {
						print("Scrollt talaltam!");
						scrollName = hitInfo.transform;
						scrollEnable = true;
						if(Physics.Raycast(ray, out scrollHitInfo, 10, selectObjLayer)) {
							print(scrollHitInfo.transform.name);
							scrollX = scrollHitInfo.point.x;
						}
					
					} 

					if(hitInfo.transform.name == "LevelSelect") {
						MouseControl = true;
						if(!touchControl) {
							prevMousePosition = (Vector2)Input.mousePosition;
						} else {
							prevMousePosition = Input.GetTouch(0).position;
						}
						ControlLevelChooser.myTouchCount = 1;
						ControlLevelChooser.myTouchPhase = "Began";
						ControlLevelChooser.myTouchdeltaPosition = new Vector2(0,0);
					}
				}
			}
			
			// Release ends any slider drag, which sets the slider's save flag, then raycasts again
			// and handles button taps for the current MenuOpened state.
			if(Input.GetMouseButtonUp(0) || (Input.touchCount > 0 && Input.GetTouch(0).phase == TouchPhase.Ended)) {
				ControlLevelChooser.myTouchPhase = "Ended";
				ControlLevelChooser.myTouchdeltaPosition = new Vector2(0,0);
				
				scrollX = 0;
				if(scrollEnable) {
					cControl = ((ScrollControl)scrollName.GetComponent(typeof(ScrollControl)));
					cControl.save = true;
					scrollEnable = false;
				}
				
				if(!touchControl)
					ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				else
					ray = Camera.main.ScreenPointToRay(Input.GetTouch(0).position);
				if(Physics.Raycast(ray, out hitInfo)) {
					if(MenuOpened == 0) {
						// Main items only react when all four are fully shown and nothing is
						// animating. For Menu1 with animSpeed 1, item 2 leaves at once, item 3 at
						// 0.2 s, item 1 and the selector opening at 0.4 s, item 4 at 0.6 s, and
						// content appears at 3.8 s.
						if(hitInfo.transform.name == "Menu1" && 
							!animating && !Menuitem1isHide && !Menuitem2isHide && !Menuitem3isHide && !Menuitem4isHide) { 
							selectedLevel = 0;
							menuTop.mainTexture = menu1TopTexture;
							menuBottom.mainTexture = menu1BottomTexture;
							menuTop.SetTexture("_AlphaMap", menu1TopTexture);
							menuBottom.SetTexture("_AlphaMap", menu1BottomTexture);
							
							MenuOpened = 1;
							
							Invoke("MenuOpen", 0.4f/animSpeed);
							Invoke("MenuitemHide1", 0.4f/animSpeed);
							Invoke("MenuitemHide2", 0);
							Invoke("MenuitemHide3", 0.2f/animSpeed);
							Invoke("MenuitemHide4", 0.6f/animSpeed);
							Invoke("ShowMenuContent", 3.8f/animSpeed);
							animating = true;
						}
						
						if(hitInfo.transform.name == "Menu2" && 
							!animating && !Menuitem1isHide && !Menuitem2isHide && !Menuitem3isHide && !Menuitem4isHide) {
							menuTop.mainTexture = menu2TopTexture;
							menuBottom.mainTexture = menu2BottomTexture;
							menuTop.SetTexture("_AlphaMap", menu2TopTexture);
							menuBottom.SetTexture("_AlphaMap", menu2BottomTexture);
							
							MenuOpened = 2;
							
							Invoke("MenuOpen", 0.4f/animSpeed);
							Invoke("MenuitemHide1", 0);
							Invoke("MenuitemHide2", 0.4f/animSpeed);
							Invoke("MenuitemHide3", 0.2f/animSpeed);
							Invoke("MenuitemHide4", 0.6f/animSpeed);
							Invoke("ShowMenuContent", 3.8f/animSpeed);
							animating = true;
						}
						
						// No selector animation here; ShowMenuContent sees MenuOpened 3 and loads
						// the Story scene instead of showing a panel.
						if(hitInfo.transform.name == "Menu3" && 
							!animating && !Menuitem1isHide && !Menuitem2isHide && !Menuitem3isHide && !Menuitem4isHide) {
							MenuOpened = 3;
							
							Invoke("MenuitemHide1", 0.4f/animSpeed);
							Invoke("MenuitemHide2", 0.2f/animSpeed);
							Invoke("MenuitemHide3", 0);
							Invoke("MenuitemHide4", 0.6f/animSpeed);
							Invoke("ShowMenuContent", 3.8f/animSpeed);
							animating = true;
						}
						
						if(hitInfo.transform.name == "Menu4" && 
							!animating && !Menuitem1isHide && !Menuitem2isHide && !Menuitem3isHide && !Menuitem4isHide) {
							Application.OpenURL("http://www.gamestudio.example/products/");

						}
					}
					
					// MouseControl is still true in the frame a LevelSelect drag is released, so
					// ending a drag over a button does not also count as tapping it.
					if(MenuOpened == 1 && !MouseControl) {
						// Play needs an enabled level, a selected index of 0 or more, and no
						// running animation.
						if(selectedLevelEnabled && hitInfo.transform.name == "btn_left" && selectedLevel > -1) {
							if(!animating)
								PrepareLoading("Level" + selectedLevel);
						}
						
						if(hitInfo.transform.name == "btn_right") {
							selectedLevelEnabled = false;
							Invoke("HideMenuContent", 0f);
							Invoke("MenuClose", 0);
						}
						
						// Swaps the level panel for the high score panel without any animation and
						// clears the table's finish flag.
						if(hitInfo.transform.name == "btn_HighScore" && highScoreAvailable) {
							MenuOpened = 11;
							Menu1.SetActiveRecursively(false);
							Menu11.SetActiveRecursively(true);
							HighScoreTable.createTableFinish = false;
						}
						
						if(hitInfo.transform.name == "levelpack1" && !buying) {
							ShowBuyMenu();
						}
						
						if(hitInfo.transform.name == "levelpack2" && !buying) {
							ShowBuyMenu();
						}
						
						if(hitInfo.transform.name == "levelpack3" && !buying) {
							ShowBuyMenu();
						}
					}
					
					if(MenuOpened == 11 && !animating) {
							if(hitInfo.transform.name == "btn_right") {
							MenuOpened = 1;
							Menu11.SetActiveRecursively(false);
							Menu1.SetActiveRecursively(true);
						}
					}
					
					if(MenuOpened == 2 && !animating) {
						// Cancel: each of the three sliders gets its cancel flag, then the panel
						// closes after 0.1 s.
						if(hitInfo.transform.name == "btn_right") {
							cControl = ((ScrollControl)GameObject.Find("scroll_Effect").GetComponent(typeof(ScrollControl)));
							cControl.cancel = true;
							cControl = ((ScrollControl)GameObject.Find("scroll_Music").GetComponent(typeof(ScrollControl)));
							cControl.cancel = true;
							cControl = ((ScrollControl)GameObject.Find("scroll_Sensitive").GetComponent(typeof(ScrollControl)));
							cControl.cancel = true;
							Invoke("HideMenuContent", 0.1f);
							Invoke("MenuClose", 0.1f);
						}
						
						// Confirm: forceSave is set for GameSettings, then the panel closes at
						// once.
						if(hitInfo.transform.name == "btn_left") {
							GameSettings.forceSave = true;
							Invoke("HideMenuContent", 0f);
							Invoke("MenuClose", 0);
						}
						
						// Stores the current accelerometer reading as the neutral tilt; btn_Reset
						// puts it back to (0,0,-1).
						if(hitInfo.transform.name == "btn_Calibration")
							GameSettings.defCenter = new Vector3(Input.acceleration.x, Input.acceleration.y, Input.acceleration.z);
						
						if(hitInfo.transform.name == "btn_Reset")
							GameSettings.defCenter = new Vector3(0, 0, -1);
					}
					
					if(MenuOpened == 4 && !animating) {
						if(hitInfo.transform.name == "btn_right") {
							selectedLevelEnabled = false;
							Invoke("HideMenuContent", 0f);
							Invoke("MenuClose", 0);
						}
					}
				}
			}
			
			// Queued once: the items stay hidden until the first show call runs.
			if (Menuitem1isHide && Menuitem2isHide && Menuitem3isHide && Menuitem4isHide
				&& MenuOpened == 0 && !Menuitem1.animation.isPlaying && !Menuitem2.animation.isPlaying &&
				!Menuitem3.animation.isPlaying && !Menuitem4.animation.isPlaying && !IsInvoking("MenuitemShow1")) {
				// Staggered by 0.2 s / animSpeed per item, e.g. 0.4, 0.6, 0.8 and 1.0 s at speed
				// 1. The IsInvoking check stops the calls from being queued again every frame
				// while they wait.
				Invoke("MenuitemShow1", 0.4f/animSpeed);
				Invoke("MenuitemShow2", 0.6f/animSpeed);
				Invoke("MenuitemShow3", 0.8f/animSpeed);
				Invoke("MenuitemShow4", 1.0f/animSpeed);
				Invoke("FacebookShow", 1f);
			} 
			
			// The play button is visible only in the level menu with an enabled level; elsewhere
			// it is hidden whenever it exists.
			if(selectedLevelEnabled && MenuOpened == 1 && GameObject.Find("btn_Play")) {
				GameObject.Find("btn_Play").renderer.enabled = true;
			} else if(GameObject.Find("btn_Play")) {
				GameObject.Find("btn_Play").renderer.enabled = false;
			}
			
			// The buy button shows only when the status text reads "Access denied", nothing
			// animates and no enabled level is selected; when hidden it moves to the Ignore
			// Raycast layer so taps pass through it.
			if(MenuOpened == 1 && ControlLevelChooser.myTouchPhase == "Ended") {
				GameObject buyObj = GameObject.Find("btn_Buy");
				if(buyObj) {
					TextMesh txtMsh = null;
					if(GameObject.Find("text_Status2"))
						txtMsh = (TextMesh)GameObject.Find("text_Status2").GetComponent("TextMesh");
					if(txtMsh && txtMsh.text == "Access denied") {
						buyObj.renderer.enabled = !animating && !selectedLevelEnabled;
					} else {
						buyObj.renderer.enabled = false;
					}
					if(buyObj.renderer.enabled)
						buyObj.layer = LayerMask.NameToLayer("Default");
					else
						buyObj.layer = LayerMask.NameToLayer("Ignore Raycast");
				}
			}
			
			// The object that FacebookShow enables stays hidden while any sub-menu is open.
			if(MenuOpened != 0) {
				GameObject.Find("Facebook").guiTexture.enabled = false;
			}
		}
		
		// Escape only raises the quit prompt from the top-level menu.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			//quit stuff
			if(MenuOpened == 0) {
				showExit = true;
			}
		}
		
		if(buying)
			Debug.Log("Buying is not supported on android");
	}
	
	public virtual void OnGUI() {
		if(showExit) {
			// A screen exactly 480 wide uses the small skin and halves all sizes. With height 320,
			// middle = 160 - 50 = 110 and middleX = 240 - 125 = 115, using integer division.
			if(Screen.width == 480) {
				GUI.skin = mySkin_small;
				setGUIStyle = 2;
			} else {
				GUI.skin = mySkin;
				setGUIStyle = 1;
			}
			
			GUI.Box(new Rect(0,0,Screen.width, Screen.height), "");
			GUI.Box(new Rect(0,0,Screen.width, Screen.height), "");
			int middle = Screen.height/2-100/setGUIStyle;
			int middleX = Screen.width/2 - 250/setGUIStyle;
				
			GUI.Label(new Rect(middleX+200/setGUIStyle, middle/setGUIStyle, 300/setGUIStyle, 30/setGUIStyle), "Do you want to quit?");
			if(GUI.Button(new Rect(middleX, middle+70/setGUIStyle, 250/setGUIStyle, 70/setGUIStyle), "Yes")) {
				Application.Quit();
			}
			
			if(GUI.Button(new Rect(middleX+300/setGUIStyle, middle+70/setGUIStyle, 250/setGUIStyle, 70/setGUIStyle), "No")) {
				showExit = false;
			}
		}
	}
	
	/// <summary>
	/// Both selector animations run at animSpeed, so the Invoke delays elsewhere, also divided by
	/// animSpeed, stay in step with them.
	/// </summary>
	public virtual void MenuOpen() {
		SelectObjectAnim1.animation.Play("MenuOpen");
		SelectObjectAnim1.animation["MenuOpen"].speed = animSpeed;
	}
	
	public virtual void MenuClose() {
		SelectObjectAnim1.animation.Play("MenuClose");
		SelectObjectAnim1.animation["MenuClose"].speed = animSpeed;
	}
	
	/// <summary>
	/// Called after the items have slid out; shows the panel for MenuOpened, sends Down to the news
	/// scroller, then deactivates the item objects.
	/// </summary>
	public virtual void ShowMenuContent() {
		switch(MenuOpened) {
			case 1:
				Menu1.SetActiveRecursively(true);
				break;
			case 2:
				Menu2.SetActiveRecursively(true);
				break;
			case 3:
				PrepareLoading("Story");
				break;
			case 4:
				Menu4.SetActiveRecursively(true);
				break;
		}
		
		scrollingText.GetComponent("ControlNewsScroll").SendMessage("Down");
		
		Menuitem1.SetActiveRecursively(false);
		Menuitem2.SetActiveRecursively(false);
		Menuitem3.SetActiveRecursively(false);
		Menuitem4.SetActiveRecursively(false);
	}
	
	/// <summary>
	/// Reverses ShowMenuContent and sets MenuOpened to 0; with the hide flags still true, this is
	/// what lets Update queue the items to slide back in.
	/// </summary>
	public virtual void HideMenuContent() {
		switch(MenuOpened) {
			case 1:
				Menu1.SetActiveRecursively(false);
				break;
			case 2:
				Menu2.SetActiveRecursively(false);
				break;
			case 3:
				Menu3.SetActiveRecursively(false);
				break;
			case 4:
				break;
		}
		scrollingText.GetComponent("ControlNewsScroll").SendMessage("Up");
		Menuitem1.SetActiveRecursively(true);
		Menuitem2.SetActiveRecursively(true);
		Menuitem3.SetActiveRecursively(true);
		Menuitem4.SetActiveRecursively(true);
		
		MenuOpened = 0;
	}
	
	/// <summary>
	/// Volume is GameSettings.soundVolume divided by 100; the click starts only if this item's
	/// source is not already playing.
	/// </summary>
	public virtual void MenuitemHide1() {
		Menuitem1.audio.volume = GameSettings.soundVolume / 100;
		if(!Menuitem1.audio.isPlaying) Menuitem1.audio.Play();
		Menuitem1.animation.Play("MenuItemOut");
		Menuitem1.animation["MenuItemOut"].speed = animSpeed;
		Menuitem1isHide = true;
	}
	
	public virtual void MenuitemHide2() {
		Menuitem2.audio.volume = GameSettings.soundVolume / 100;
		if(!Menuitem2.audio.isPlaying) Menuitem2.audio.Play();
		Menuitem2.animation.Play("MenuItemOut");
		Menuitem2.animation["MenuItemOut"].speed = animSpeed;
		Menuitem2isHide = true;
	}
	
	public virtual void MenuitemHide3() {
		Menuitem3.audio.volume = GameSettings.soundVolume / 100;
		if(!Menuitem3.audio.isPlaying) Menuitem3.audio.Play();
		Menuitem3.animation.Play("MenuItemOut");
		Menuitem3.animation["MenuItemOut"].speed = animSpeed;
		Menuitem3isHide = true;
	}
	
	public virtual void MenuitemHide4() {
		Menuitem4.audio.volume = GameSettings.soundVolume / 100;
		if(!Menuitem4.audio.isPlaying) Menuitem4.audio.Play();
		Menuitem4.animation.Play("MenuItemOut");
		Menuitem4.animation["MenuItemOut"].speed = animSpeed;
		Menuitem4isHide = true;
	}
	
	/// <summary>
	/// Only ever queued by Update, 1 s after the items start to slide in, without the animSpeed
	/// scaling.
	/// </summary>
	public virtual void FacebookShow() {
		GameObject.Find("Facebook").guiTexture.enabled = true;
	}
	
	/// <summary>
	/// Mirrors MenuitemHide1 with the MenuItemIn animation and clears the flag, which lets menu
	/// clicks through once all four are clear.
	/// </summary>
	public virtual void MenuitemShow1() {
		Menuitem1.audio.volume = GameSettings.soundVolume / 100;
		if(!Menuitem1.audio.isPlaying) Menuitem1.audio.Play();
		Menuitem1.animation.Play("MenuItemIn");
		Menuitem1.animation["MenuItemIn"].speed = animSpeed;
		Menuitem1isHide = false;
	}
	
	public virtual void MenuitemShow2() {
		Menuitem2.audio.volume = GameSettings.soundVolume / 100;
		if(!Menuitem2.audio.isPlaying) Menuitem2.audio.Play();
		Menuitem2.animation.Play("MenuItemIn");
		Menuitem2.animation["MenuItemIn"].speed = animSpeed;
		Menuitem2isHide = false;
	}
	
	public virtual void MenuitemShow3() {
		Menuitem3.audio.volume = GameSettings.soundVolume / 100;
		if(!Menuitem3.audio.isPlaying) Menuitem3.audio.Play();
		Menuitem3.animation.Play("MenuItemIn");
		Menuitem3.animation["MenuItemIn"].speed = animSpeed;
		Menuitem3isHide = false;
	}
	
	public virtual void MenuitemShow4() {
		Menuitem4.audio.volume = GameSettings.soundVolume / 100;
		if(!Menuitem4.audio.isPlaying) Menuitem4.audio.Play();
		Menuitem4.animation.Play("MenuItemIn");
		Menuitem4.animation["MenuItemIn"].speed = animSpeed;
		Menuitem4isHide = false;
	}
	
	/// <summary>
	/// ControlLoading.levelId carries the target name across the load of the scene named Loading,
	/// e.g. "Level0" or "Story". The menu objects are destroyed before the load.
	/// </summary>
	public virtual void PrepareLoading(string scene) {
		ControlLoading.levelId = scene;
		Menu1.SetActiveRecursively(false);
		Destroy(Menu1);
		Destroy(Menu11);
		Destroy(Menu2);
		Destroy(Menu3);
		Destroy(SelectObjectAnim1);
		Destroy(Menuitem1);
		Destroy(Menuitem2);
		Destroy(Menuitem3);
		Destroy(Menuitem4);
		
		// Destroys Level1, Level2 and so on in order, and stops at the first number with no object
		// of that name.
		for(int i=1; GameObject.Find("Level" + i); i++)
			Destroy(GameObject.Find("Level" + i));
		
		Destroy(GameObject.Find("menu_1"));
		Destroy(GameObject.Find("menu_2"));
		Application.LoadLevel("Loading");
	}
	
	/// <summary>
	/// The buy panel is reached by name and message, so nothing happens if no object named
	/// BuyLevelMenu exists.
	/// </summary>
	public virtual void ShowBuyMenu() {
		GameObject BuyLevelMenu = GameObject.Find("BuyLevelMenu");
		if(BuyLevelMenu)
			BuyLevelMenu.SendMessage("Show");
	}
	
	/// <summary>
	/// Adds a space before every group of three digits, counting from the right. 1234567 becomes "1
	/// 234 567"; numbers of up to three digits come back unchanged.
	/// </summary>
	public static string FormatScore(int score) {
		string str = "" + score, txt = "";
		int count = 1;
		for(int i = str.Length -1; i >= 0; i--) {
			if(count > 3) {
				txt = " " + txt;
				count = 1;
			}
			txt = str[i] + txt;
			
			count++;
			
		}
		return txt;
	}}
