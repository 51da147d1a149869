/*
 * Starts the NetworkManager's matchmaker when the scene starts, if it is not already running. Also
 * holds a room name and a room size, which defaults to six players.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.Networking.Match;

public class HostGame : NetworkBehaviour
{
    [SerializeField]
    private uint roomSize = 6;

    private string roomName;

    private NetworkManager netManager;

    // Use this for initialization
    void Start()
    {
        netManager = NetworkManager.singleton;
        if (netManager.matchMaker == null)
        {
            netManager.StartMatchMaker();
        }
    }

    public void SetRoomName(string _name)
    {
        roomName = _name;
    }
}
