/*
 * Drives the multiplayer screens through frames, presses and touches. It covers the lobby
 * (starting a server, the player list, joining a listed game and syncing), the older connect
 * panels, the in-level session with its ready check and countdown, the networked ball's skin,
 * tilt, follow camera and respawn, and the in-game menu. Each test begins with Host.Fresh and then
 * sets the statics it relies on, such as Multiplayer.myNick or GameSettings.isPaused, because
 * those keep their values from one test to the next. Actions are followed by Engine.Frame so that
 * the screen they lead to is drawn before Host.Drawn looks for it.
 */
using UnityEngine;
using Xunit;

public class LobbyTests
{
	/// <summary>
	/// Reaches the lobby as a player would: an ended touch on the start screen, then a press on
	/// Multi Player, with a frame after each so the next screen exists before the next input. The
	/// nick is set to Ann and disconnectByUser is cleared first, since other tests change both
	/// statics.
	/// </summary>
	static ConnectionGUI Lobby()
	{
		Host.Fresh();
		Multiplayer.myNick = "Ann";
		Multiplayer.disconnectByUser = false;
		// The start screen's Game Menu opens the lobby.
		Host.Make("Start", typeof(create_gui_mainmenu));
		ConnectionGUI gui = Host.Make("Lobby", typeof(ConnectionGUI)).GetComponent<ConnectionGUI>();
		Host.Touch(10, 10, TouchPhase.Ended);
		Engine.Frame();
		Host.Press("Multi Player");
		Engine.Frame();
		return gui;
	}

	[Fact]
	public void ServerRunsListsPlayersAndStartsTheLevelChooser()
	{
		ConnectionGUI gui = Lobby();
		Assert.NotNull(Host.Drawn("Multi Player"));
		// GUI.typed is the text the next pressed field receives, so pressing the field that shows
		// Ann turns the nick into Zed.
		GUI.typed = "Zed";
		Host.Press("Ann");
		Assert.Equal("Zed", Multiplayer.myNick);
		Host.Press("Start Server");
		// Two frames let the server come up and register with the master server before its status
		// and host entry are checked.
		Engine.Frame();
		Engine.Frame();
		Assert.True(Network.isServer);
		Assert.NotNull(Host.Drawn("Server is running"));
		Assert.Null(Host.Drawn("Settings"));
		Assert.NotNull(Host.Drawn("Player 1: Zed"));
		Assert.NotNull(Host.Drawn("Waiting for other players..."));
		// The registered game name is the nick followed by 's game, so Zed gives Zed's game.
		Assert.Equal("Zed's game", MasterServer.hosts[0].gameName);
		// With a single player, no Start button is offered.
		Assert.Null(Host.Drawn("Start"));
		// Each added player is named through SetPlayerName, which sends SyncWithServer with
		// OthersBuffered, so players who join later also receive the list.
		NetworkPlayer bob = Network.AddPlayer(25010);
		gui.SetPlayerName("Bob", bob);
		NetworkPlayer cy = Network.AddPlayer(25011);
		gui.SetPlayerName("Cy", cy);
		Assert.Contains("SyncWithServer OthersBuffered", NetworkView.sent);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Player 3: Cy"));
		// Removing Bob closes the gap: Cy moves from Player 3 to Player 2 and the active count
		// drops from 3 to 2.
		Network.RemovePlayer(bob);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Player 2: Cy"));
		Assert.Equal(2, Multiplayer.activePlayers);
		// With two players, Start loads the level chooser scene.
		Host.Press("Start");
		Assert.Equal("m_LevelChooser", Application.loadedLevelName);
	}

	[Fact]
	public void BackStopsTheServer()
	{
		// Back while serving disconnects and removes the host entry at once; the frame after that
		// shows the Multi Player screen again.
		Lobby();
		Host.Press("Start Server");
		Engine.Frame();
		Host.Press("Back");
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Assert.Empty(MasterServer.hosts);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Multi Player"));
	}

	[Fact]
	public void ClientJoinsAListedGameAndSyncs()
	{
		ConnectionGUI gui = Lobby();
		// Two games are listed, but only port 25002 is in Network.listening, so joining Old game
		// on 25020 fails with ConnectionFailed.
		MasterServer.hosts.Add(new HostData("Old game", 25020, 1, 3));
		MasterServer.hosts.Add(new HostData("Eve's game", 25002, 1, 3));
		Network.listening.Add(25002);
		Host.Press("Connect");
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Multiplayer Client"));
		Assert.Null(Host.Drawn("Settings"));
		// Each game's button reads its name followed by the player count out of the maximum, here
		// 1 / 3.
		Host.Press("Old game 1 / 3");
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Could not connect to server: ConnectionFailed"));
		Host.Press("Back");
		Engine.Frame();
		Host.Press("Eve's game 1 / 3");
		Engine.Frame();
		Assert.Equal(NetworkPeerType.Client, Network.peerType);
		Assert.NotNull(Host.Drawn("Waiting for syncronization..."));
		// On joining, the client sends SetPlayerName to the server.
		Assert.Contains("SetPlayerName Server", NetworkView.sent);
		// The server's resend is played by hand: the client clears its list, then receives Eve on
		// 25002 followed by itself, which lands as Player 2.
		gui.ResetPlayersData();
		gui.SyncWithServer("Eve", new NetworkPlayer("127.0.0.1", 25002));
		gui.SyncWithServer("Ann", Network.player);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Player 2: Ann"));
		// A lost connection the user did not ask for shows the message, and no Try again button is
		// offered.
		Network.LoseConnection();
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Lost connection to the server"));
		Assert.Null(Host.Drawn("Try again"));
	}
}

public class ConnectPanelTests
{
	[Fact]
	public void OldPanelConnectsByAddressOrServesAndDisconnects()
	{
		Host.Fresh();
		GameObject ball = Engine.Prefab(() => new GameObject("m_Ball"));
		// The Spawn object's Instantiate script holds the ball prefab and, once connected, places
		// the clone at its own position (1, 2, 3).
		GameObject spawn = Host.Make("Spawn", typeof(Instantiate));
		spawn.GetComponent<Instantiate>().Ball = ball.transform;
		spawn.transform.position = new Vector3(1, 2, 3);
		ConnectionGUI_bak panel = Host.Make("Panel", typeof(ConnectionGUI_bak)).GetComponent<ConnectionGUI_bak>();
		Engine.Frame();
		// Pressing the port field that shows 25000, with 25005 typed, sets remotePort to 25005,
		// and only that port is listening.
		GUI.typed = "25005";
		Host.Press("25000");
		Assert.Equal(25005, panel.remotePort);
		Network.listening.Add(25005);
		Host.Press("Connect");
		Assert.Equal(NetworkPeerType.Client, Network.peerType);
		Engine.Frame();
		Assert.Equal(new Vector3(1, 2, 3), GameObject.Find("m_Ball(Clone)").transform.position);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("IP Adress: 127.0.0.1:25006"));
		Host.Press("Disconnect");
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Engine.Frame();
		Host.Press("Start Server");
		Assert.True(Network.isServer);
		// After connecting, disconnecting and starting a server, exactly one ball clone exists.
		Assert.Single(System.Array.FindAll(Engine.Objects, g => g.name == "m_Ball(Clone)"));
	}

	[Fact]
	public void MultiplayerMenuKeepsTheLastPortAndPauses()
	{
		Host.Fresh();
		GameSettings.isPaused = false;
		Host.Make("g_Pause", typeof(GUITexture));
		MultiplayerMenu menu = Host.Make("Menu", typeof(MultiplayerMenu)).GetComponent<MultiplayerMenu>();
		// After 0.6 s the menu has measured its frame rate and shows Fps: 50.00.
		Engine.Run(0.6f);
		Assert.NotNull(Host.Drawn("Fps: 50.00"));
		// Typed text that is not a number leaves remotePort at 25000.
		GUI.typed = "abc";
		Host.Press("25000");
		Assert.Equal(25000, menu.remotePort);
		// Nothing listens on 25000, so Connect leaves the peer disconnected.
		Host.Press("Connect");
		Engine.Frame();
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		// A touch opens the pause: isPaused is set, the time scale becomes 0 and the g_Pause
		// texture is hidden; Resume game later clears the flag and shows the texture again.
		Host.Touch(10, 10);
		Engine.Frame();
		Assert.True(GameSettings.isPaused);
		Assert.Equal(0f, Time.timeScale);
		Assert.False(GameObject.Find("g_Pause").guiTexture.enabled);
		Host.Press("Settings");
		Engine.Frame();
		// Save in the settings screen raises GameSettings.forceSave.
		Host.Press("Save");
		Assert.True(GameSettings.forceSave);
		Engine.Frame();
		Host.Press("Resume game");
		Engine.Frame();
		Assert.False(GameSettings.isPaused);
		Assert.True(GameObject.Find("g_Pause").guiTexture.enabled);
		Host.Touch(10, 10);
		Engine.Frame();
		// Return to main menu loads MainMenu and puts the time scale back to 1, which the pause
		// had set to 0.
		Host.Press("Return to main menu");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
	}
}

public class SessionTests
{
	/// <summary>
	/// Builds the in-level Multiplayer object on a server on port 25002 with room for 3
	/// connections. Ann is written into slot 0 with one active player by hand, because no lobby ran
	/// to fill those statics.
	/// </summary>
	static GameObject Session()
	{
		Host.Fresh();
		Multiplayer.disconnectByUser = false;
		Multiplayer.showMenu = false;
		GameSettings.isPaused = false;
		GameObject go = Host.Make("Multiplayer", typeof(NetworkView), typeof(Multiplayer));
		Network.InitializeServer(3, 25002, false);
		Multiplayer.Nicks[0] = "Ann";
		Multiplayer.Players[0] = Network.player;
		Multiplayer.PlayerSlots[0] = true;
		Multiplayer.activePlayers = 1;
		return go;
	}

	[Fact]
	public void LevelLoadsThenEveryoneReadyCountsDownAndStarts()
	{
		GameObject go = Session();
		NetworkPlayer bob = Network.AddPlayer(25010);
		go.GetComponent<Multiplayer>().SyncWithServer("Bob", bob);
		Multiplayer.activePlayers = 2;
		GameObject spawn = null;
		Engine.Scene("m_Level1", () => spawn = new GameObject("Spawn"));
		// Setting LoadingLevel makes the session load m_Level1. The Multiplayer object survives
		// the load, marks Ann ready and sends a buffered AreYouReady to the others.
		Multiplayer.LoadingLevel = "m_Level1";
		Engine.Frame();
		Engine.Run(0.1f);
		Assert.Equal("m_Level1", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Multiplayer"));
		Assert.True(Multiplayer.waiting && Multiplayer.playerReady[0]);
		Assert.Contains("AreYouReady OthersBuffered", NetworkView.sent);
		Assert.NotNull(Host.Drawn("Waiting for other players..."));
		GameObject ball = Engine.Prefab(() => new GameObject("m_Ball"));
		spawn.AddComponent<Instantiate>().Ball = ball.transform;
		// Bob's answer comes in as an RPC to the server. Once every occupied slot is ready, the
		// countdown starts at 3.
		go.networkView.RPC("ReadyToPlay", RPCMode.Server, true, bob);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("3"));
		// The countdown shows 1 after two more seconds and Start after a third; the ball is
		// spawned only a second after Start appears.
		Engine.Run(2f);
		Assert.NotNull(Host.Drawn("1"));
		Engine.Run(1f);
		Assert.NotNull(Host.Drawn("Start"));
		Assert.Null(GameObject.Find("m_Ball(Clone)"));
		Engine.Run(1f);
		Assert.NotNull(GameObject.Find("m_Ball(Clone)"));
		// Bob leaves: the game stops, as Ann is alone.
		Network.RemovePlayer(bob);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("There is no more other players!"));
		// The game halts with the time scale at 0, and Quit both disconnects and loads MainMenu.
		Assert.Equal(0f, Time.timeScale);
		Host.Press("Quit");
		Assert.Equal("MainMenu", Application.loadedLevelName);
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
	}

	[Fact]
	public void ReadyWaitsForEveryOccupiedSlot()
	{
		GameObject go = Session();
		Multiplayer m = go.GetComponent<Multiplayer>();
		// Bob and Cy never connect, so SyncWithServer and ReadyToPlay are called directly rather
		// than arriving as RPCs.
		NetworkPlayer bob = new NetworkPlayer("127.0.0.1", 25010), cy = new NetworkPlayer("127.0.0.1", 25011);
		m.SyncWithServer("Bob", bob);
		m.SyncWithServer("Cy", cy);
		Multiplayer.playerReady[0] = true;
		// With Ann and Bob ready but Cy not, no countdown is shown; Cy's answer starts it.
		m.ReadyToPlay(true, bob);
		Engine.Frame();
		Assert.Null(Host.Drawn("3"));
		m.ReadyToPlay(true, cy);
		Engine.Frame();
		Assert.NotNull(Host.Drawn("3"));
		// Slots fill in order of the next free index: Ann 0, Bob 1, Cy 2, then P0 3, P1 4 and P2
		// 5.
		for (int i = 0; i < 4; i++) m.SyncWithServer("P" + i, new NetworkPlayer("127.0.0.1", 26000 + i));
		Assert.Equal("P2", Multiplayer.Nicks[5]);
		// The player in the last slot leaves, and the slot is free.
		Multiplayer.activePlayers = 6;
		m.OnPlayerDisconnected(new NetworkPlayer("127.0.0.1", 26002));
		Assert.False(Multiplayer.PlayerSlots[5]);
		// A client's reset before the server's resend empties every slot.
		m.ResetPlayersData();
		Assert.DoesNotContain(true, Multiplayer.PlayerSlots);
	}

	[Fact]
	public void LostConnectionShowsTheMenuUnlessTheUserQuit()
	{
		Session();
		// The helper's server is stopped first. A connect while nothing listens on 25002 does not
		// produce a client.
		Network.Disconnect();
		Network.Connect("127.0.0.1", 25002);
		Assert.NotEqual(NetworkPeerType.Client, Network.peerType);
		Network.listening.Add(25002);
		// With 25002 listening the connect succeeds, and a level is loaded so that the loss
		// happens in game.
		Network.Connect("127.0.0.1", 25002);
		Engine.LoadNow("m_Level1");
		Network.LoseConnection();
		Engine.Frame();
		// A loss the user did not ask for opens the menu with the message and stops time.
		Assert.True(Multiplayer.showMenu);
		Assert.NotNull(Host.Drawn("Lost connection to the server"));
		Assert.Equal(0f, Time.timeScale);
		Multiplayer.showMenu = false;
		Time.timeScale = 1;
		// With disconnectByUser set, the disconnect opens no menu, and the flag is cleared so that
		// a later loss is reported again.
		Multiplayer.disconnectByUser = true;
		Network.Connect("127.0.0.1", 25002);
		Network.Disconnect();
		Assert.False(Multiplayer.showMenu);
		Assert.False(Multiplayer.disconnectByUser);
	}
}

public class NetworkedBallTests
{
	[Fact]
	public void SkinIdIsSentAndAppliedInRange()
	{
		Host.Fresh();
		// The ball carries a renderer, a network view and PlayerSkin, and is given two colours.
		GameObject ball = Host.Make("m_Ball(Clone)", typeof(Renderer), typeof(NetworkView), typeof(PlayerSkin));
		PlayerSkin skin = ball.GetComponent<PlayerSkin>();
		skin.colors = new[] { Color.red, Color.yellow };
		Engine.Frame();
		// While not connected, the script sends nothing.
		Assert.DoesNotContain("Send: 0", Debug.logged);
		// While connected, the view's script writes its skin id every frame.
		Network.InitializeServer(3, 25002, false);
		Engine.Frame();
		Assert.Contains("Send: 0", Debug.logged);
		// Each id is written into a stream, rewound and handed to the script as a received update,
		// in the order 2, 3, 0. The receipt of 3 is logged, and the colour ends as the second
		// entry, yellow.
		foreach (int skinId in new[] { 2, 3, 0 })
		{
			BitStream s = new BitStream(true);
			int v = skinId;
			s.Serialize(ref v);
			s.Rewind();
			skin.OnSerializeNetworkView(s, new NetworkMessageInfo());
		}
		Assert.Equal(Color.yellow, ball.renderer.material.color);
		Assert.Contains("Get: 3", Debug.logged);
	}

	[Fact]
	public void TiltMovesTheNetworkedBallAndTheCameraFollows()
	{
		Host.Fresh();
		// Control 0, sensitivity 1 and a rest centre pointing down -Z set the acceleration-to-tilt
		// mapping that the numbers below rely on.
		GameSettings.controlID = 0;
		GameSettings.sensitivity = 1;
		GameSettings.defCenter = new Vector3(0, 0, -1);
		GameSettings.soundOn = true;
		m_Respawn.forceRespawn = false;
		GameObject ball = Host.Make("m_Ball(Clone)", typeof(Rigidbody), typeof(AudioSource), typeof(m_Ball), typeof(m_Respawn));
		// A heavy ball barely moves, so the camera settles where the tilt leads it.
		ball.rigidbody.mass = 1E+06f;
		GameObject cam = Host.Make("Camera", typeof(m_Follow));
		cam.transform.position = new Vector3(0, 20, 0);
		Host.Make("Control", typeof(m_Move));
		Input.acceleration = new Vector3(-0.9f, 0.2f, -1);
		Engine.Run(1f);
		// 0.2 g is 20, / 50 x 25 = 10; -0.9 g gives 90 / 50 x 25 = 45, clamped to 25.
		Assert.Equal(10f, m_Move.rotX, 3);
		Assert.Equal(25f, m_Move.rotZ, 3);
		// Starting 20 units up, the camera settles near x -1, z -2.5 beside the barely moving
		// ball.
		Assert.InRange(cam.transform.position.x, -1.05f, -0.95f);
		Assert.InRange(cam.transform.position.z, -2.55f, -2.45f);
		// At normal mass, the same tilt rolls the ball towards +x and +z.
		ball.rigidbody.mass = 1;
		Engine.Run(1f);
		Assert.True(ball.rigidbody.velocity.x > 0 && ball.rigidbody.velocity.z > 0);
		for (int i = 0; i < 10; i++)
		{
			// Ten moved touches swing the follow camera past x = 1.
			Host.Touch(100, 100, TouchPhase.Moved, 100);
			Engine.Frame();
		}
		Assert.True(cam.transform.position.x > 1);
		Input.acceleration = new Vector3(0, 0, -1);
		// A ball that has fallen to y -21 is put back at reSpawn0, and the respawn flag is set.
		Host.Make("reSpawn0").transform.position = new Vector3(0, 5, 0);
		ball.transform.position = new Vector3(0, -21, 0);
		Engine.Frame();
		Assert.Equal(new Vector3(0, 5, 0), ball.transform.position);
		Assert.True(m_Respawn.respawn);
		// The first hard turn after the respawn is silent; the next one sounds.
		ball.rigidbody.velocity = new Vector3(12, 0, 0);
		Engine.Frame();
		Assert.Empty(ball.audio.oneShots);
		Assert.False(m_Respawn.respawn);
		ball.rigidbody.velocity = new Vector3(0, 0, 2);
		Engine.Frame();
		Assert.Single(ball.audio.oneShots);
	}

	[Fact]
	public void InGameMenuResumesOrQuitsToTheMainMenu()
	{
		Host.Fresh();
		GameSettings.isPaused = false;
		Host.Make("g_Pause", typeof(GUITexture));
		Host.Make("Menu", typeof(m_create_gui));
		// The server is running and registered, so quitting has to both disconnect and unregister.
		Network.InitializeServer(3, 25002, false);
		MasterServer.RegisterHost("Ball3D_Race", "Ann's game", "");
		// A touch opens the Game Menu; Resume game closes it and shows the g_Pause texture again.
		Host.Touch(10, 10);
		Engine.Frame();
		Assert.True(m_create_gui.showMenu);
		Assert.NotNull(Host.Drawn("Game Menu"));
		Host.Press("Resume game");
		Engine.Frame();
		Assert.False(m_create_gui.showMenu);
		Assert.True(GameObject.Find("g_Pause").guiTexture.enabled);
		Host.Touch(10, 10);
		Engine.Frame();
		Host.Press("Settings");
		Engine.Frame();
		Assert.NotNull(Host.Drawn("Settings"));
		Input.acceleration = new Vector3(-0.9f, 0.1f, 0.3f);
		// Calibration stores the current acceleration as the new rest centre.
		Host.Press("Calibration");
		Assert.Equal(Input.acceleration, GameSettings.defCenter);
		Host.Press("Save");
		Engine.Frame();
		// Quit game disconnects, leaves no host in the list and loads MainMenu.
		Host.Press("Quit game");
		Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
		Assert.Empty(MasterServer.PollHostList());
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
