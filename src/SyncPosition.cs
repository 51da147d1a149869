/*
 * The local player sends its position to the server after moving more than threshold since its
 * last send. The server stores it in a SyncVar, and the other instances ease toward that value
 * every frame. The local player also shows its round-trip time in a text field.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Networking;

public class SyncPosition : NetworkBehaviour
{

    [SyncVar]
    private Vector3 syncPos;

    [SerializeField] float lerpRate = 15;
    [SerializeField] float threshold = 0.1f;

    private Vector3 lastPos;

    NetworkClient nClient;
    int latency;
    Text latencyText;

    public override void OnStartLocalPlayer()
    {
        // These are set only for the local player, which is why ShowLatency checks isLocalPlayer
        // before using them.
        nClient = FindObjectOfType<NetworkManager>().client;
        latencyText = GameObject.Find("Text Latency").GetComponent<Text>();
    }

    // Update is called once per frame
    void Update()
    {
        TransmitPosition();
        LerpPosition();
        ShowLatency();
    }

    void LerpPosition()
    {
        if (!isLocalPlayer)
            transform.position = Vector3.Lerp(transform.position, syncPos, lerpRate * Time.deltaTime);
    }


    [Command]
    void CmdProvidePositionToServer(Vector3 pos)
    {
        syncPos = pos;
    }

    [Client]
    void TransmitPosition()
    {
        if (isLocalPlayer && Vector3.Distance(transform.position, lastPos) > threshold)
        {
            CmdProvidePositionToServer(transform.position);
            // lastPos starts at zero, so the first send happens once the player is more than
            // threshold from the origin.
            lastPos = transform.position;
        }
    }

    void ShowLatency()
    {        
        if (isLocalPlayer) {
        latency = nClient.GetRTT();
        latencyText.text = latency.ToString();
        }
    }
}
