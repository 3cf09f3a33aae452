/*
 * Gives a bare connect panel at fixed screen positions. While disconnected it offers Connect to
 * the typed address and port, or Start Server on listenPort; once connected it shows this peer's
 * address and a Disconnect button. Starting a server and connecting as a client both broadcast
 * OnNetworkLoadedLevel to every GameObject in the scene. Disconnect broadcasts
 * OnPlayerDisconnected with this peer's own player before closing.
 */
using System;
using UnityEngine;

[Serializable]
public class ConnectionGUI_bak : MonoBehaviour
{
    public string remoteIP;

    public int remotePort;

    public int listenPort;

    public bool useNAT;

    public string yourIP;

    public string yourPort;
    
    public ConnectionGUI_bak()
    {
        this.remoteIP = "127.0.0.1";
        this.remotePort = 25000;
        this.listenPort = 25000;
        this.yourIP = string.Empty;
        this.yourPort = string.Empty;
    }

    public virtual void OnGUI()
    {
        if (Network.peerType == NetworkPeerType.Disconnected)
        {
            if (GUI.Button(new Rect(10f, 10f, 100f, 30f), "Connect"))
            {
                Network.Connect(this.remoteIP, this.remotePort);
            }
            if (GUI.Button(new Rect(10f, 50f, 100f, 30f), "Start Server"))
            {
                // NAT punch-through is requested only without a public address, and the server
                // accepts up to 32 connections.
                this.useNAT = !Network.HavePublicAddress();
                Network.InitializeServer(32, this.listenPort, this.useNAT);
                int index = 0;
                // DontRequireReceiver lets the message pass over objects that have no such method
                // instead of logging an error.
                GameObject[] objects = (GameObject[]) UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
                for (int count = objects.Length; index < count; index++)
                {
                    objects[index].SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
                }
            }
            this.remoteIP = GUI.TextField(new Rect(120f, 10f, 100f, 20f), this.remoteIP);
            // The port field goes through text each frame, so typing edits remotePort directly.
            this.remotePort = UnityScript.Lang.UnityBuiltins.parseInt(GUI.TextField(new Rect(230f, 10f, 40f, 20f), this.remotePort.ToString()));
        }
        else
        {
            string ipAddress = Network.player.ipAddress;
            string port = Network.player.port.ToString();
            GUI.Label(new Rect(140f, 20f, 250f, 40f), "IP Adress: " + ipAddress + ":" + port);

            if (GUI.Button(new Rect(10f, 10f, 100f, 50f), "Disconnect"))
            {
                int index = 0;
                GameObject[] objects = (GameObject[]) UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
                for (int count = objects.Length; index < count; index++)
                {
                    // SendMessage runs the handlers at once, so they finish before the Disconnect
                    // call below.
                    objects[index].SendMessage("OnPlayerDisconnected", Network.player, SendMessageOptions.DontRequireReceiver);
                }
                Network.Disconnect(200);
            }
        }
    }

    public virtual void OnConnectedToServer()
    {
        int index = 0;
        GameObject[] objects = (GameObject[]) UnityEngine.Object.FindObjectsOfType(typeof(GameObject));
        for (int count = objects.Length; index < count; index++)
        {
            objects[index].SendMessage("OnNetworkLoadedLevel", SendMessageOptions.DontRequireReceiver);
        }
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
