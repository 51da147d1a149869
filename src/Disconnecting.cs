/*
 * Stores a reference to the global NetworkManager when the component starts.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Disconnecting : MonoBehaviour
{
    NetworkManager netManager;

    void Start()
    {
        netManager = NetworkManager.singleton;
    }
}
