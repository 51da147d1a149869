/*
 * Destroys its object locally with Destroy, or across the network by having a client command ask
 * the server.
 */
using UnityEngine;
using UnityEngine.Networking;


public class SelfDestruct : NetworkBehaviour
{
    public void DestroyGameObject ()
    {
        Destroy(this.gameObject);
    }

    [Command]
     void CmdDestroyGameObject ()
    {
        ServerDestroyGameObject();
    }

    [Server]
    void ServerDestroyGameObject ()
    {
        // Removes the object on the server and all clients.
        NetworkServer.Destroy(this.gameObject);
    }
}
