/*
 * Answers the OnNetworkLoadedLevel broadcast by network-spawning Ball at this object's position
 * and rotation in group 0. On OnPlayerDisconnected it removes that player's group-0 buffered RPCs
 * and its network-spawned objects.
 */
using System;
using UnityEngine;

[Serializable]
public class Instantiate : MonoBehaviour
{
    public Transform Ball;

    public Instantiate()
    {
    }

    public virtual void OnNetworkLoadedLevel()
    {
        Network.Instantiate(this.Ball, this.transform.position, this.transform.rotation, 0);
    }

    public virtual void OnPlayerDisconnected(NetworkPlayer player)
    {
        Network.RemoveRPCs(player, 0);
        Network.DestroyPlayerObjects(player);
    }

    public virtual void Update()
    {
    }

    public virtual void Main()
    {
    }
}
