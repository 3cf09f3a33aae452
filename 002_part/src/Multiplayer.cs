/*
 * Keeps a six-slot player roster in shared static arrays and runs a synchronized, networked level
 * change and game start. Update turns a non-empty LoadingLevel into a buffered LoadLevel RPC with
 * the next level prefix. LoadLevel pauses network traffic while the level loads, then resumes it.
 * The server then asks the other peers whether they are ready. Each peer answers ReadyToPlay, and
 * once every occupied slot is ready, StartGame runs a one-second countdown. At the end of the
 * countdown, CountingDown tells every GameObject that the level is loaded. OnGUI draws the first
 * that applies of: the disconnect menu, the countdown, or the waiting box.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]

public class Multiplayer : MonoBehaviour {
	
	// Players
	public GUISkin mySkin;
	public static string myNick = "Client";
	public static string[] Nicks;
	public static NetworkPlayer[] Players; 
	public static bool[] PlayerSlots;
	public static bool[] playerReady; 
	public static bool isMultiplayer;
	public static bool showMenu;
	public static int activePlayers;
	public static bool disconnectByUser;
	public static bool waiting;
	public static bool isMainMenu;
	
	// Others
	public static string LoadingLevel = string.Empty;
	private int lastLevelPrefix;
	private string networkMsg = string.Empty;
	
	//Level change 
	private int countDown = -1;
	
	// Sync
	bool syncToServer;
	 
	// Use this for initialization
	public virtual void Awake () {
		
		// Keeps this object alive through Application.LoadLevel, so the LoadLevel coroutine and
		// the roster survive the level they load.
		DontDestroyOnLoad(this);
		
		// The four arrays are parallel: slot i is Nicks[i], Players[i], PlayerSlots[i] and
		// playerReady[i], and the size 6 caps the roster.
		Nicks 			= new string[6];
		Players 		= new NetworkPlayer[6];
		playerReady 	= new bool[6];
		PlayerSlots 	= new bool[6];
				
		// RPCs sent through this view fall in group 1, which Update clears with
		// RemoveRPCsInGroup(1) before buffering a new LoadLevel.
		networkView.group 	= 1;
		isMultiplayer 		= false;
	}
	
	public virtual void OnGUI(){
		
		GUI.skin = mySkin;
			
		// Top-left corner of a centred 500x350 box; on a 1024x768 screen w is 262 and h is 209.
		int h = Screen.height/2-175;
		int w = Screen.width/2-250;
		
		if(showMenu){		
			
			// Background
			GUI.Box(new Rect(0, 0, Screen.width, Screen.height), string.Empty);
			
			// Menu
			GUI.Box(new Rect(w, h, 500, 350), "Multi Player");
			
			// Network message
			GUI.Label( new Rect(w+20, h+50, 460, 30), networkMsg );
			

			// exit game button
			if(GUI.Button(new Rect(w+150, h+290, 200, 50), "Quit")){
				// disconnectByUser is set before Disconnect so that OnDisconnectedFromServer skips
				// its message and menu.
				showMenu = false;
				disconnectByUser = true;
				isMultiplayer = false;
				
				Network.Disconnect(200);
				MasterServer.UnregisterHost();
				
				Application.LoadLevel("MainMenu");
			}
			
		} else if(countDown > -1) {
			
			h = Screen.height/2-25;
			w = Screen.width/2-150;
			
			// A countDown of 3, 2 or 1 is shown as a number and 0 as "Start"; at -1 nothing is
			// drawn.
			if(countDown > 0){
				// Countdown
				GUI.Box(new Rect(w, h, 200, 50), string.Empty+countDown);
			} else {
				// Start
				GUI.Box(new Rect(w, h, 200, 50), "Start");
			}
			
		} else if(waiting){
			
			h = Screen.height/2-25;
			w = Screen.width/2-200;
			
			// Waiting
			GUI.Box(new Rect(w, h, 400, 50), "Waiting for other players...");
			
		}
		
	}
	
	public virtual void Update () {
	
		
		// LoadingLevel is public and static, so any script can request a level; it is cleared
		// below, so each request sends one RPC.
		if(string.IsNullOrEmpty(LoadingLevel) == false){
	
			isMainMenu = false;
			
			// All ready flags start false, so the readiness round for the new level begins with
			// nobody ready.
			playerReady = new bool[6];
			
			// Removes buffered calls from the previous level, so players connecting later don't
			// replay them.
			Network.RemoveRPCsInGroup(0);
			Network.RemoveRPCsInGroup(1);
			Network.RemoveRPCsInGroup(2);
			
			// The prefix goes up by one per load, for example 2 to 3; every peer stores it back
			// into lastLevelPrefix in LoadLevel.
			networkView.RPC("LoadLevel", RPCMode.AllBuffered, LoadingLevel, lastLevelPrefix + 1);
		
			LoadingLevel = string.Empty;
		
		}
		
	}
	
	//level change
	public virtual void CountingDown(){
		// InvokeRepeating from StartGame calls this every second, taking countDown from 3 down to
		// 0 and then to -1.
		countDown--;
		
		if(countDown < 0) {
			
			// CancelInvoke with no argument stops every Invoke on this component, including this
			// repeat.
			CancelInvoke();
			
			int z = 0;
			
			// DontRequireReceiver lets objects without an OnNetworkLoadedLevel method be skipped
			// without an error.
			GameObject[] objects = (GameObject[])Object.FindObjectsOfType( typeof(GameObject) );
			
			for(; z < objects.Length; z++)
		 		objects[z].SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
			
		 }
		
	}
	
	
	
	public void OnDisconnectedFromServer(NetworkDisconnection info) {
		
		// A disconnect the user started skips the message and menu.
		if(disconnectByUser == false){
		
			isMultiplayer = false;
			
			if(Network.isServer)
				networkMsg = "Local server connection disconnected";
			else
				if(info == NetworkDisconnection.LostConnection)
					networkMsg = "Lost connection to the server";
				else
					networkMsg = "Diconnected from the server";
			
			
			// The menu appears only inside a fully loaded level other than MainMenu, and timeScale
			// 0 freezes play behind it.
			if(Application.loadedLevelName != "MainMenu" && Application.isLoadingLevel == false){
				showMenu = true;
				
				Time.timeScale = 0;
				GameSettings.isPaused = false;
			}
		}
		
		// The flag is reset after every disconnect, so the next unexpected one is reported again.
		disconnectByUser = false;
		
	}
	
	public void OnPlayerDisconnected(NetworkPlayer player) {
		
		if(isMainMenu == false){
	
			// The roster isn't touched while in the main menu.
			activePlayers--;
		
			Network.RemoveRPCs(player);
	        Network.DestroyPlayerObjects(player);
		
			// If the player isn't found, i ends at Players.Length and neither the clearing nor the
			// shifting runs.
			int i = 0;
			for(; i < Players.Length; i++)
				if(Players[i] == player)
					break;
		
			// The departed player's slot is freed, which is all there is to do for the last slot.
			if(i < Players.Length)
				PlayerSlots[i] = playerReady[i] = false;
		
			i++;
		
			// Later slots move down by one, with their ready flags, so occupied slots stay packed
			// from index 0.
			for(; i < Players.Length; i++){
			
				// For example, if slot 1 of occupied slots 0 to 3 leaves, slot 2 moves to 1 and
				// slot 3 moves to 2, and each source slot is emptied after it is copied.
				Nicks[i-1] = Nicks[i];
				Players[i-1] = Players[i];
				PlayerSlots[i-1] = PlayerSlots[i];
				playerReady[i-1] = playerReady[i];
			
				Nicks[i] = string.Empty;
				Players[i] = new NetworkPlayer();
				PlayerSlots[i] = false;
				playerReady[i] = false;
			
			}
		
			// With more than one active player left, the compacted roster is pushed to the
			// clients; otherwise the game freezes and shows the message.
			if(activePlayers > 1)
				SyncWithClient();
			else {
				networkMsg = "There is no more other players!";
				showMenu = true;
			
				Time.timeScale = 0;
				GameSettings.isPaused = false;
			}
		}
	}
	
	
	// Level change RPC
	[RPC]
	public IEnumerator LoadLevel(string level, int levelPrefix) {
		
		// Stored so that the next request from Update uses this prefix plus one.
		lastLevelPrefix 				= levelPrefix;
		
        // Group 0 sending and incoming message handling stay off while the level loads, so no
        // network message is handled against the old or half-loaded scene.
        Network.SetSendingEnabled(0, false);	
        Network.isMessageQueueRunning 	= false;
		
        Network.SetLevelPrefix(levelPrefix);
        Application.LoadLevel(level);
		
        // Waits two frames so the newly loaded level exists before messages resume.
        yield return null;
        yield return null;
		
		waiting = true;
		
        Network.isMessageQueueRunning 	= true;
        Network.SetSendingEnabled(0, true);
		
		// The server marks slot 0 ready for itself and asks the others; OthersBuffered also
		// reaches players who connect later.
		if(Network.isServer){
			playerReady[0] = true;
			networkView.RPC("AreYouReady", RPCMode.OthersBuffered);
		}

 	}
	
	
	[RPC]
	public void StartGame(){
		
		waiting = false;
		// The first CountingDown runs after 1 s and then every second, so "Start" shows after
		// about 3 s.
		countDown = 3;
		InvokeRepeating("CountingDown", 1, 1);
	}
	
	
	/// <summary>
	/// Clients clear their roster and then get one SyncWithServer per occupied slot, in index
	/// order. Because each call fills the first free slot, client indices match the server's.
	/// </summary>
	public void SyncWithClient(){
		
		networkView.RPC("ResetPlayersData", RPCMode.Others);
		
		for(int i = 0; i < Players.Length; i++)
			if(PlayerSlots[i])
				networkView.RPC("SyncWithServer", RPCMode.Others, Nicks[i], Players[i]);
		
		
	}
	
	[RPC]
	public void ReadyToPlay(bool ready, NetworkPlayer player){
		
		// Updates the sender's flag, then lets any occupied but unready slot block the start. For
		// example, with slots 0 to 2 occupied and 0 and 1 ready, a true from slot 2 starts the
		// game.
		bool allReady = true;
		
		for(int i = 0; i < Players.Length; i++) {
			if(Players[i] == player) 
				playerReady[i] = ready;
		
			if(PlayerSlots[i] == true && playerReady[i] == false) 
				allReady = false;
		}
		
		print(allReady);
		if(allReady)
			networkView.RPC("StartGame", RPCMode.AllBuffered);
		
	}
	
	[RPC]
	public void SyncWithServer(string nick, NetworkPlayer player) {
		
		// Takes the first free slot; when all six are occupied, the call is ignored.
		int i = 0;
		
		for(; i < Players.Length; i++)
			if(PlayerSlots[i] == false)
				break;
		
		if(i >= Players.Length || i >= Nicks.Length || i >= PlayerSlots.Length)
			return;
		
		Nicks[i] = nick;
		Players[i] = player;
		PlayerSlots[i] = true;
		
		syncToServer = true;
	}
	
	[RPC]
	public void ResetPlayersData(){
		
		// New empty arrays of the same size as in Awake; SyncWithServer then refills them.
		Nicks 			= new string[6];
		Players 		= new NetworkPlayer[6];
		playerReady 	= new bool[6];
		PlayerSlots 	= new bool[6];
		
	}
	
	[RPC]
	public void AreYouReady(){
		// Sends this peer's own NetworkPlayer, so the server can find its slot in ReadyToPlay.
		networkView.RPC("ReadyToPlay", RPCMode.Server, true, Network.player);
	}
	
	

}
