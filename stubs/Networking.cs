/*
 * Stand-in for UNet (UnityEngine.Networking), run only as a host: the server and the local client
 * share one process and one scene, so commands and RPCs run in place. No real network.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.Networking.Match;

namespace UnityEngine.Networking;

public class SyncVarAttribute : Attribute
{
    public string hook;
}

public class CommandAttribute : Attribute
{
}

public class ClientRpcAttribute : Attribute
{
}

public class ClientAttribute : Attribute
{
}

public class ServerAttribute : Attribute
{
}

public class NetworkBehaviour : MonoBehaviour
{
    Dictionary<FieldInfo, object> synced;

    public bool isServer => NetworkServer.active;
    public bool isLocalPlayer => gameObject.localPlayer;

    public virtual void OnStartLocalPlayer()
    {
    }

    // Calls the hook of each SyncVar whose value differs from the one last noted, then notes all.
    internal void SyncHooks(bool call)
    {
        synced = call ? synced : new();
        foreach (FieldInfo field in GetType().GetFields(Engine.Members))
        {
            string hook = field.GetCustomAttribute<SyncVarAttribute>()?.hook;
            if (hook != null && call && !Equals(field.GetValue(this), synced[field]))
            {
                Engine.Send(this, hook, field.GetValue(this));
            }
            synced[field] = field.GetValue(this);
        }
    }
}

public class NetworkClient
{
    // The link's round-trip time in milliseconds, which the host sets.
    public int rtt;

    public int GetRTT() => rtt;
}

public static class NetworkServer
{
    public static bool active { get; internal set; }

    // The host has one scene, so an instantiated object is already in the game.
    public static void Spawn(GameObject obj)
    {
    }

    public static void Destroy(GameObject obj) => Object.Destroy(obj);
}

public class NetworkManager : MonoBehaviour
{
    public static NetworkManager singleton;
    public GameObject playerPrefab;
    public NetworkClient client;
    public NetworkMatch matchMaker;

    void Awake()
    {
        singleton = this;
    }

    public void StartMatchMaker()
    {
        matchMaker = gameObject.AddComponent<NetworkMatch>();
    }

    public NetworkClient StartHost()
    {
        NetworkServer.active = true;
        return client = new();
    }

    // Stand-in only: spawns a player for the local client or for a remote one, as the server
    // does when a client asks to add its player.
    public GameObject AddPlayer(bool local)
    {
        GameObject player = Instantiate(playerPrefab, Vector3.zero, Quaternion.identity);
        player.localPlayer = local;
        if (local)
        {
            foreach (NetworkBehaviour behaviour in player.components.OfType<NetworkBehaviour>())
            {
                behaviour.OnStartLocalPlayer();
            }
        }
        return player;
    }
}
