/*
 * Runs a multiplayer lobby on Unity's legacy networking. OnGUI draws a main page, a host page or a
 * client page, chosen by menuLevel, while the network callbacks and RPCs keep the shared player
 * tables in the static Multiplayer class in step. A host allocates six-slot tables, and the next
 * Update starts the server and registers it with the master server under gameName. A client picks
 * a host from the master server list and connects, then sends its nick to the server through
 * SetPlayerName. The server stores the nick in the first free slot and rebroadcasts the whole
 * table, from which each client rebuilds its own copy.
 */
using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;

[Serializable, RequireComponent(typeof(NetworkView))]
public class ConnectionGUI : MonoBehaviour
{
    public GUISkin mySkin;

    /// <summary>
    /// Used both to register this host and to request the host list, so hosts and clients only see
    /// each other when the values match.
    /// </summary>
    public string gameName;

    /// <summary>
    /// Port the server listens on, passed to InitializeServer in StartingServer.
    /// </summary>
    public int serverPort;

    public string yourIP;

    public string yourPort;

    private float timeoutHostList;

    /// <summary>
    /// Whole seconds since startup of the last host-list request. The start value of -1000 makes
    /// the first client-page frame request at once, since any time exceeds -1000 + 10.
    /// </summary>
    private int lastHostListRequest;

    /// <summary>
    /// Seconds between automatic host-list refreshes on the client page.
    /// </summary>
    private float hostListRefreshTimeout;

    /// <summary>
    /// Selects the page OnGUI draws: empty for the main page, "multiplayer_server" for the host or
    /// "multiplayer_client" for the client.
    /// </summary>
    private string menuLevel;

    private int playerCount;

    /// <summary>
    /// Set in OnConnectedToServer and cleared on disconnect. Together with syncToServer it decides
    /// whether the client page shows networkMsg or the player list.
    /// </summary>
    private bool connection;

    private string networkMsg;

    /// <summary>
    /// Becomes true once the first SyncWithServer RPC arrives, so the client lists players only
    /// after the server's table has reached it.
    /// </summary>
    private bool syncToServer;

    /// <summary>
    /// Set when a connect attempt fails; while true the client page shows a Try again button.
    /// </summary>
    private bool connectError;

    private string remoteIP;

    /// <summary>
    /// OnGUI draws nothing while this is false; Awake clears it, and so does the main page's Back
    /// button.
    /// </summary>
    [NonSerialized]
    public static bool showMenu;

    /// <summary>
    /// Host picked from the list, kept so that Try again can reconnect to the same host.
    /// </summary>
    private HostData remoteServer;

    private bool remoteServerSelected;

    private string message;

    /// <summary>
    /// Set by the Start Server button so that Update, not OnGUI, calls StartingServer once and then
    /// clears the flag.
    /// </summary>
    private bool startServer;

    private string menulevel;

    private ConnectionTesterStatus natCapable;

    private bool filterNATHosts;

    private bool probingPublicIP;

    private bool isTesting;

    private bool doneTesting;

    public ConnectionGUI()
    {
        this.gameName = "Ball3D_Race";
        this.serverPort = 25002;
        this.yourIP = string.Empty;
        this.yourPort = string.Empty;
        this.lastHostListRequest = -1000;
        this.hostListRefreshTimeout = 10f;
        this.menuLevel = string.Empty;
        this.playerCount = 1;
        this.networkMsg = "Connecting to server...";
        this.remoteIP = string.Empty;
        this.message = string.Empty;
        this.natCapable = ConnectionTesterStatus.Undetermined;
    }

    static ConnectionGUI()
    {
        showMenu = false;
    }

    /// <summary>
    /// Resets the static Multiplayer flags and this lobby's connection state whenever the component
    /// wakes, so it starts with no players, no connection and no selected host.
    /// </summary>
    public virtual void Awake()
    {
        showMenu = false;
        this.menulevel = string.Empty;
        Multiplayer.activePlayers = 0;
        Multiplayer.waiting = false;
        Multiplayer.isMultiplayer = false;
        this.networkView.group = 2;
        Multiplayer.isMainMenu = true;
        this.natCapable = Network.TestConnection();
        this.connection = false;
        this.connectError = false;
        this.syncToServer = false;
        this.remoteServer = new HostData();
        this.remoteServerSelected = false;
        this.natCapable = ConnectionTesterStatus.Undetermined;
        this.filterNATHosts = false;
        this.probingPublicIP = false;
        this.isTesting = false;
        this.doneTesting = false;
    }

    /// <summary>
    /// Redraws every frame. The 500 by 350 panel is centred by subtracting half its size, so on a
    /// 1024 by 768 screen x = 512 - 250 = 262 and y = 384 - 175 = 209. Clicks only change fields,
    /// and starting the server is left to Update.
    /// </summary>
    public virtual void OnGUI()
    {
        GUI.skin = this.mySkin;
        int y = Screen.height / 2 - 175;
        int x = Screen.width / 2 - 250;
        int row = 0;
        int backX;
        if (showMenu)
        {
            GUI.Box(new Rect(0f, 0f, Screen.width, Screen.height), string.Empty);
            if (this.menuLevel == string.Empty)
            {
                GUI.Box(new Rect(x, y, 500f, 350f), "Multi Player");
                GUI.Label(new Rect(x + 20, y + 50, 150f, 30f), "Your Name");
                Multiplayer.myNick = GUI.TextField(new Rect(x + 170, y + 50, 310f, 30f), Multiplayer.myNick);
                // The tables must exist before StartingServer writes slot 0 on the next Update.
                // Six slots cover the host plus the three connections the server accepts.
                if (GUI.Button(new Rect(x + 20, y + 110, 460f, 50f), "Start Server"))
                {
                    Multiplayer.activePlayers = 1;
                    Multiplayer.isMultiplayer = true;
                    Multiplayer.Nicks = new string[6];
                    Multiplayer.Players = new NetworkPlayer[6];
                    Multiplayer.PlayerSlots = new bool[6];
                    this.startServer = true;
                    this.menuLevel = "multiplayer_server";
                }
                if (GUI.Button(new Rect(x + 20, y + 200, 460f, 50f), "Connect"))
                {
                    this.connectError = false;
                    this.networkMsg = "Connecting to server...";
                    this.menuLevel = "multiplayer_client";
                }
                if (GUI.Button(new Rect(x + 150, y + 290, 200f, 50f), "Back"))
                {
                    if (this.menuLevel == string.Empty)
                    {
                        ConnectionGUI.showMenu = false;
                    }
                }
            }
            else if (this.menuLevel == "multiplayer_server")
            {
                backX = 0;
                GUI.Box(new Rect(x, y, 500f, 350f), "Multiplayer Server");
                // Only occupied slots get a label, and each label is placed 30 px lower per slot
                // index.
                for (int i = 0; i < Multiplayer.Players.Length; i++)
                {
                    if (Multiplayer.PlayerSlots[i])
                    {
                        GUI.Label(new Rect(x + 20, y + 50 + (30 * i), 460f, 30f), RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Player ", i + 1), ": "), Multiplayer.Nicks[i]));
                    }
                }
                if (Network.connections.Length == 0)
                {
                    GUI.Label(new Rect(x + 20, y + 110, 460f, 30f), "Waiting for other players...");
                }
                if (!string.IsNullOrEmpty(this.message))
                {
                    GUI.Label(new Rect(x + 20, y + 260, 460f, 30f), this.message);
                }
                backX = 150;
                // Start appears only once a client has taken a slot; Back then moves left to make
                // room beside it.
                if (Multiplayer.activePlayers > 1)
                {
                    backX = 25;
                    if (GUI.Button(new Rect(x + 275, y + 290, 200f, 50f), "Start"))
                    {
                        Application.LoadLevel("m_LevelChooser");
                    }
                }
                if (GUI.Button(new Rect(x + backX, y + 290, 200f, 50f), "Back"))
                {
                    // Disconnect waits up to 200 ms to notify peers before closing, and
                    // unregistering removes this game from the master server list.
                    Network.Disconnect(200);
                    MasterServer.UnregisterHost();
                    this.playerCount = 1;
                    this.menuLevel = string.Empty;
                }
            }
            else if (this.menuLevel == "multiplayer_client")
            {
                GUI.Box(new Rect(x, y, 500f, 350f), "Multiplayer Client");
                if (!this.remoteServerSelected)
                {
                    // The list is refreshed on a click or once the timeout has passed. With the
                    // last request at 12.7 s, stored as 12, the list is requested again after 22
                    // s.
                    if (GUI.Button(new Rect(x + 100, y + 50, 300f, 50f), "Refresh list") || !(Time.realtimeSinceStartup <= this.lastHostListRequest + this.hostListRefreshTimeout))
                    {
                        MasterServer.ClearHostList();
                        MasterServer.RequestHostList(this.gameName);
                        this.lastHostListRequest = (int)Time.realtimeSinceStartup;
                    }
                    // row starts at 1, so the first host button sits at y + 110 below Refresh
                    // list, and each further host is 50 px lower.
                    row = 1;
                    HostData[] hosts = MasterServer.PollHostList();
                    int hostIndex = 0;
                    while (hostIndex < hosts.Length)
                    {
                        string label = RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition(hosts[hostIndex].gameName, " "), hosts[hostIndex].connectedPlayers), " / "), hosts[hostIndex].playerLimit);
                        if (GUI.Button(new Rect(x + 20, y + 60 + (row * 50), 460f, 50f), label))
                        {
                            this.remoteIP = string.Empty;
                            // Connecting is asynchronous: OnConnectedToServer or OnFailedToConnect
                            // report the result later, and the host is kept in remoteServer for
                            // Try again.
                            Network.Connect(hosts[hostIndex]);
                            this.remoteServer = hosts[hostIndex];
                            this.remoteServerSelected = true;
                            this.connectError = false;
                            this.networkMsg = "Connecting to server...";
                        }
                        row++;
                        hostIndex++;
                    }
                }
                else if (!this.connection || !this.syncToServer)
                {
                    GUI.Label(new Rect(x + 20, y + 50, 460f, 30f), this.networkMsg);
                }
                else
                {
                    for (int i = 0; i < Multiplayer.Players.Length; i++)
                    {
                        if (Multiplayer.PlayerSlots[i])
                        {
                            GUI.Label(new Rect(x + 20, y + 50 + (30 * i), 460f, 30f), RuntimeServices.op_Addition(RuntimeServices.op_Addition(RuntimeServices.op_Addition("Player ", i + 1), ": "), Multiplayer.Nicks[i]));
                        }
                    }
                }
                if (this.connectError)
                {
                    // Showing Try again on the right moves Back to the left, the same layout as
                    // the host page's Start button.
                    backX = 25;
                    if (GUI.Button(new Rect(x + 275, y + 290, 200f, 50f), "Try again"))
                    {
                        this.connectError = false;
                        this.networkMsg = "Connecting to server...";
                        Network.Connect(this.remoteServer);
                    }
                }
                else
                {
                    backX = 150;
                }
                // Back steps up one level. With a host chosen it returns to a freshly requested
                // list; from the list it returns to the main page. In both cases disconnectByUser
                // is set before disconnecting.
                if (GUI.Button(new Rect(x + backX, y + 290, 200f, 50f), "Back"))
                {
                    if (this.remoteServerSelected)
                    {
                        this.remoteServer = new HostData();
                        this.remoteServerSelected = false;
                        MasterServer.ClearHostList();
                        MasterServer.RequestHostList(this.gameName);
                        this.lastHostListRequest = (int)Time.realtimeSinceStartup;
                    }
                    else
                    {
                        this.remoteServer = new HostData();
                        this.remoteServerSelected = false;
                        MasterServer.ClearHostList();
                        this.menuLevel = string.Empty;
                    }
                    Multiplayer.disconnectByUser = true;
                    Network.Disconnect(200);
                }
            }
        }
    }

    public virtual void Update()
    {
        if (this.startServer)
        {
            this.message = "Start server...";
            this.StartingServer();
            this.startServer = false;
        }
    }

    /// <summary>
    /// Picks the message by role. On the host it also removes the master server entry; on a client
    /// it tells a lost connection apart from a normal disconnect.
    /// </summary>
    public virtual void OnDisconnectedFromServer(NetworkDisconnection info)
    {
        this.connection = false;
        Multiplayer.isMultiplayer = false;
        if (Network.isServer)
        {
            MasterServer.UnregisterHost();
            this.networkMsg = "Local server connection disconnected";
        }
        else if (info == NetworkDisconnection.LostConnection)
        {
            this.networkMsg = "Lost connection to the server";
        }
        else
        {
            this.networkMsg = "Disconnected from the server";
        }
    }

    /// <summary>
    /// NAT punch-through is asked for only when this machine lacks a public address. The host takes
    /// slot 0 with its own nick and player, then registers under gameName with titles built from
    /// the nick, so a nick X gives "X's game".
    /// </summary>
    public virtual void StartingServer()
    {
        bool useNat = !Network.HavePublicAddress();
        Network.InitializeServer(3, this.serverPort, useNat);
        Multiplayer.Nicks[0] = Multiplayer.myNick;
        Multiplayer.Players[0] = Network.player;
        Multiplayer.PlayerSlots[0] = true;
        this.message = "Register server...";
        MasterServer.RegisterHost(this.gameName, RuntimeServices.op_Addition(Multiplayer.myNick, "'s game"), RuntimeServices.op_Addition(Multiplayer.myNick, "'s game for all"));
    }

    /// <summary>
    /// Only a successful registration changes the host page message; other master server events
    /// leave it as it is.
    /// </summary>
    public virtual void OnMasterServerEvent(MasterServerEvent msEvent)
    {
        if (msEvent == MasterServerEvent.RegistrationSucceeded)
        {
            this.message = "Server is running";
        }
    }

    public virtual void OnPlayerConnected(NetworkPlayer player)
    {
        MonoBehaviour.print("Valaki belepett!");
    }

    /// <summary>
    /// Runs on the server: it frees the leaver's buffered RPCs and network objects, closes the gap
    /// in the slot tables and rebroadcasts them. The first loop finds the leaver's slot, and the
    /// second moves each later slot down by one and clears its old place. For example, with slots
    /// 0, 1 and 2 occupied and slot 1 leaving, slot 2 moves to 1 and slot 2 is cleared. If the
    /// player is not found, slot ends past the end and nothing moves.
    /// </summary>
    public virtual void OnPlayerDisconnected(NetworkPlayer player)
    {
        Multiplayer.activePlayers--;
        Network.RemoveRPCs(player);
        Network.DestroyPlayerObjects(player);
        int slot = 0;
        while (slot < Multiplayer.Players.Length)
        {
            if (Multiplayer.Players[slot] == player)
            {
                break;
            }
            slot++;
        }
        slot++;
        while (slot < Multiplayer.Players.Length)
        {
            Multiplayer.Nicks[slot - 1] = Multiplayer.Nicks[slot];
            Multiplayer.Players[slot - 1] = Multiplayer.Players[slot];
            Multiplayer.PlayerSlots[slot - 1] = Multiplayer.PlayerSlots[slot];
            Multiplayer.Nicks[slot] = string.Empty;
            Multiplayer.Players[slot] = new NetworkPlayer();
            Multiplayer.PlayerSlots[slot] = false;
            slot++;
        }
        this.SyncWithClient();
    }

    /// <summary>
    /// Called on the server by each client's OnConnectedToServer. It fills the first free slot,
    /// counts the player and pushes the full table to all clients. With all six slots taken the
    /// name is dropped, but the table is still resent.
    /// </summary>
    [RPC]
    public virtual void SetPlayerName(string nick, NetworkPlayer player)
    {
        for (int i = 0; i < Multiplayer.Players.Length; i++)
        {
            if (!Multiplayer.PlayerSlots[i])
            {
                MonoBehaviour.print(i);
                Multiplayer.Nicks[i] = nick;
                Multiplayer.Players[i] = player;
                Multiplayer.PlayerSlots[i] = true;
                Multiplayer.activePlayers++;
                break;
            }
        }
        this.SyncWithClient();
    }

    /// <summary>
    /// Sends a reset followed by one SyncWithServer per occupied slot, in slot order, so each
    /// client rebuilds the table in the same order. OthersBuffered also stores these calls, so
    /// clients that join later replay them.
    /// </summary>
    public virtual void SyncWithClient()
    {
        this.networkView.RPC("ResetPlayersData", RPCMode.OthersBuffered);
        for (int i = 0; i < Multiplayer.Players.Length; i++)
        {
            if (Multiplayer.PlayerSlots[i])
            {
                this.networkView.RPC("SyncWithServer", RPCMode.OthersBuffered, Multiplayer.Nicks[i], Multiplayer.Players[i]);
            }
        }
    }

    /// <summary>
    /// Runs on clients. Because ResetPlayersData arrives first and empties the tables, filling the
    /// first free slot each time reproduces the server's slot order. The bounds check drops entries
    /// once no free slot is left.
    /// </summary>
    [RPC]
    public virtual void SyncWithServer(string nick, NetworkPlayer player)
    {
        int index = 0;
        while (index < Multiplayer.PlayerSlots.Length)
        {
            if (!Multiplayer.PlayerSlots[index])
            {
                break;
            }
            index++;
        }
        if (index >= Multiplayer.PlayerSlots.Length || index >= Multiplayer.Nicks.Length || index >= Multiplayer.Players.Length)
        {
            return;
        }
        Multiplayer.Nicks[index] = nick;
        Multiplayer.Players[index] = player;
        Multiplayer.PlayerSlots[index] = true;
        this.syncToServer = true;
        MonoBehaviour.print(RuntimeServices.op_Addition(RuntimeServices.op_Addition(index, ". "), nick));
    }

    /// <summary>
    /// Replaces the tables with empty six-slot arrays; SyncWithClient sends this ahead of each
    /// resync.
    /// </summary>
    [RPC]
    public virtual void ResetPlayersData()
    {
        Multiplayer.Nicks = new string[6];
        Multiplayer.Players = new NetworkPlayer[6];
        Multiplayer.PlayerSlots = new bool[6];
    }

    /// <summary>
    /// The status stays on waiting until the first SyncWithServer sets syncToServer; then the
    /// client sends its nick so the server can assign a slot.
    /// </summary>
    public virtual void OnConnectedToServer()
    {
        this.connection = true;
        this.syncToServer = false;
        this.networkMsg = "Waiting for syncronization...";
        this.networkView.RPC("SetPlayerName", RPCMode.Server, Multiplayer.myNick, Network.player);
    }

    /// <summary>
    /// Puts the error into the status message and reveals the Try again button.
    /// </summary>
    public virtual void OnFailedToConnect(NetworkConnectionError error)
    {
        this.networkMsg = RuntimeServices.op_Addition("Could not connect to server: ", error);
        this.connectError = true;
    }

    public virtual void Main()
    {
    }
}
