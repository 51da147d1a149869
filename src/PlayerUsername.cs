/*
 * Names the player object after the given username.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerUsername : NetworkBehaviour
{
    public void Setup(string _username)
    {
        transform.name = _username;
    }
}
