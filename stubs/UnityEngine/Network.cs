// Stand-in of the Unity engine's old built-in networking (not Unity's code): a plain in-process
// loopback with one peer, server or client. Connection and master-server replies arrive in the next
// frame; RPCs whose mode includes this peer call the named
// method on the components of the view's object, the others are recorded; the master server
// list holds what this process registered; connection events go to every object as messages; while
// connected, the scripts of each networked object write their state once a frame.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum NetworkPeerType { Disconnected = 0, Server = 1, Client = 2, Connecting = 3 }

	public enum NetworkConnectionError { NoError = 0, ConnectionFailed = 15, AlreadyConnectedToAnotherServer = -1 }

	public enum NetworkDisconnection { Disconnected = 19, LostConnection = 20 }

	public enum ConnectionTesterStatus { Undetermined = -1 }

	public enum MasterServerEvent { RegistrationSucceeded = 3 }

	public enum RPCMode { Server = 0, Others = 1, OthersBuffered = 5, AllBuffered = 6 }

	public struct NetworkMessageInfo { }

	public struct NetworkPlayer
	{
		private string m_ipAddress;
		private int m_port;

		/// <summary>A peer at an address and port (the host makes the other players this way).</summary>
		public NetworkPlayer(string ipAddress, int port)
		{
			m_ipAddress = ipAddress;
			m_port = port;
		}

		public string ipAddress { get { return m_ipAddress ?? "127.0.0.1"; } }
		public int port { get { return m_port; } }

		public static bool operator ==(NetworkPlayer a, NetworkPlayer b) { return a.ipAddress == b.ipAddress && a.m_port == b.m_port; }
		public static bool operator !=(NetworkPlayer a, NetworkPlayer b) { return !(a == b); }
		public override bool Equals(object o) { return o is NetworkPlayer && this == (NetworkPlayer)o; }
		public override int GetHashCode() { return m_port; }
		public override string ToString() { return ipAddress + ":" + m_port; }
	}

	public class HostData
	{
		public string gameName;
		public int connectedPlayers;
		public int playerLimit;
		internal int port;

		public HostData() { }

		/// <summary>A game that another process registered, listening on a port of 127.0.0.1 (the host makes it).</summary>
		public HostData(string gameName, int port, int connectedPlayers, int playerLimit)
		{
			this.gameName = gameName;
			this.port = port;
			this.connectedPlayers = connectedPlayers;
			this.playerLimit = playerLimit;
		}
	}

	public class BitStream
	{
		private readonly Queue<int> values = new Queue<int>();
		private bool m_isWriting;

		/// <summary>A stream for writing (true) or reading back what was written.</summary>
		public BitStream(bool isWriting) { m_isWriting = isWriting; }

		public bool isWriting { get { return m_isWriting; } }

		/// <summary>Turns a written stream into one that reads the same values.</summary>
		public void Rewind() { m_isWriting = false; }

		public void Serialize(ref int value)
		{
			if (m_isWriting) values.Enqueue(value);
			else if (values.Count > 0) value = values.Dequeue();
		}
	}

	public class NetworkView : Behaviour
	{
		/// <summary>The RPCs not run on this peer (to others), for the host to read: "name mode".</summary>
		public static readonly List<string> sent = new List<string>();

		public int group { get; set; }

		public void RPC(string name, RPCMode mode, params object[] args)
		{
			bool here = mode == RPCMode.AllBuffered || (mode == RPCMode.Server && Network.isServer);
			if (Network.isServer ? mode != RPCMode.Server : mode != RPCMode.AllBuffered)
				sent.Add(name + " " + mode);
			if (here) Call(name, args);
		}

		// Calls the named method on the scripts of the view's object, missing arguments defaulted.
		internal void Call(string name, object[] args)
		{
			foreach (Component c in gameObject.components.ToArray())
			{
				if (!(c is MonoBehaviour)) continue;
				foreach (System.Reflection.MethodInfo m in c.GetType().GetMethods(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic))
					if (m.Name == name && m.GetParameters().Length >= args.Length)
					{
						object[] full = new object[m.GetParameters().Length];
						Array.Copy(args, full, args.Length);
						for (int i = args.Length; i < full.Length; i++) full[i] = Activator.CreateInstance(m.GetParameters()[i].ParameterType);
						Engine.Invoke((MonoBehaviour)c, m, full);
						break;
					}
			}
		}
	}

	public class Network
	{
		internal static int port, maxConnections;
		private static readonly List<NetworkPlayer> m_connections = new List<NetworkPlayer>();
		// The player that made each networked object.
		private static readonly Dictionary<GameObject, NetworkPlayer> owners = new Dictionary<GameObject, NetworkPlayer>();

		/// <summary>Host setting: the ports where a server listens (another process's game); Connect succeeds there.</summary>
		public static readonly List<int> listening = new List<int>();

		internal static void Reset()
		{
			peerType = NetworkPeerType.Disconnected;
			port = 0;
			m_connections.Clear();
			owners.Clear();
			listening.Clear();
			NetworkView.sent.Clear();
			MasterServer.hosts.Clear();
			MasterServer.polled = new HostData[0];
			isMessageQueueRunning = true;
		}

		public static NetworkPeerType peerType { get; private set; }
		public static bool isServer { get { return peerType == NetworkPeerType.Server; } }
		public static NetworkPlayer player { get { return new NetworkPlayer("127.0.0.1", port); } }
		public static NetworkPlayer[] connections { get { return m_connections.ToArray(); } }
		public static bool isMessageQueueRunning { get; set; } = true;

		/// <summary>Host: another player joins this server (OnPlayerConnected is sent to every object).</summary>
		public static NetworkPlayer AddPlayer(int playerPort)
		{
			NetworkPlayer p = new NetworkPlayer("127.0.0.1", playerPort);
			m_connections.Add(p);
			Engine.Broadcast("OnPlayerConnected", p);
			return p;
		}

		/// <summary>Host: a player leaves (OnPlayerDisconnected is sent to every object).</summary>
		public static void RemovePlayer(NetworkPlayer p)
		{
			m_connections.Remove(p);
			Engine.Broadcast("OnPlayerDisconnected", p);
		}

		public static ConnectionTesterStatus TestConnection() { return ConnectionTesterStatus.Undetermined; }

		public static bool HavePublicAddress() { return false; }

		public static NetworkConnectionError InitializeServer(int connections, int listenPort, bool useNat)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			peerType = NetworkPeerType.Server;
			port = listenPort;
			maxConnections = connections;
			Engine.BroadcastLater("OnServerInitialized");
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(string IP, int remotePort)
		{
			if (peerType != NetworkPeerType.Disconnected) return NetworkConnectionError.AlreadyConnectedToAnotherServer;
			if ((IP == "127.0.0.1" || IP == "localhost") && listening.Contains(remotePort))
			{
				peerType = NetworkPeerType.Client;
				port = remotePort + 1;
				m_connections.Add(new NetworkPlayer("127.0.0.1", remotePort));
				Engine.BroadcastLater("OnConnectedToServer");
			}
			else Engine.BroadcastLater("OnFailedToConnect", NetworkConnectionError.ConnectionFailed);
			return NetworkConnectionError.NoError;
		}

		public static NetworkConnectionError Connect(HostData hostData) { return Connect("127.0.0.1", hostData.port); }

		public static void Disconnect() { Disconnect(200); }

		public static void Disconnect(int timeout)
		{
			if (peerType == NetworkPeerType.Disconnected) return;
			// The message comes while the peer still knows whether it was the server.
			Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.Disconnected);
			peerType = NetworkPeerType.Disconnected;
			m_connections.Clear();
		}

		/// <summary>Host: the connection to the server is lost.</summary>
		public static void LoseConnection()
		{
			peerType = NetworkPeerType.Disconnected;
			m_connections.Clear();
			Engine.Broadcast("OnDisconnectedFromServer", NetworkDisconnection.LostConnection);
		}

		public static void RemoveRPCs(NetworkPlayer playerToRemove) { }
		public static void RemoveRPCs(NetworkPlayer playerToRemove, int group) { }
		public static void RemoveRPCsInGroup(int group) { }
		public static void DestroyPlayerObjects(NetworkPlayer playerToDestroy)
		{
			foreach (KeyValuePair<GameObject, NetworkPlayer> o in new List<KeyValuePair<GameObject, NetworkPlayer>>(owners))
				if (o.Value == playerToDestroy)
				{
					Object.Destroy(o.Key);
					owners.Remove(o.Key);
				}
		}

		public static void SetLevelPrefix(int prefix) { }
		public static void SetSendingEnabled(int group, bool enabled) { }

		public static Object Instantiate(Object prefab, Vector3 position, Quaternion rotation, int group)
		{
			Object clone = Object.Instantiate(prefab, position, rotation);
			owners[clone is Component ? ((Component)clone).gameObject : (GameObject)clone] = player;
			return clone;
		}

		// A view's observed script writes its state (OnSerializeNetworkView) once a frame while this
		// peer is a server or a client; the peers that would read it are not in this process.
		internal static void Serialize()
		{
			if (peerType != NetworkPeerType.Server && peerType != NetworkPeerType.Client) return;
			foreach (NetworkView view in Object.FindObjectsOfType(typeof(NetworkView)))
				view.Call("OnSerializeNetworkView", new object[] { new BitStream(true), new NetworkMessageInfo() });
		}
	}

	public class MasterServer
	{
		/// <summary>The registered games: this process's (RegisterHost) and those the host adds for other processes.</summary>
		public static readonly List<HostData> hosts = new List<HostData>();
		internal static HostData[] polled = new HostData[0];

		public static void RegisterHost(string gameTypeName, string gameName, string comment)
		{
			HostData h = new HostData();
			h.gameName = gameName;
			h.connectedPlayers = 1 + Network.connections.Length;
			h.port = Network.port;
			h.playerLimit = Network.maxConnections;
			hosts.Add(h);
			Engine.BroadcastLater("OnMasterServerEvent", MasterServerEvent.RegistrationSucceeded);
		}

		public static void UnregisterHost() { hosts.RemoveAll(h => h.port == Network.port); }

		public static void RequestHostList(string gameTypeName) { polled = hosts.ToArray(); }

		public static void ClearHostList() { polled = new HostData[0]; }

		public static HostData[] PollHostList() { return polled; }
	}
}
