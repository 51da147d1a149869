/*
 * The local player sends its rotation once it has turned more than threshold degrees since its
 * last send, and the other instances interpolate toward the synced rotation.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SyncRotation : NetworkBehaviour
{
    [SyncVar]
    private Quaternion syncPlayerRotation;

    [SerializeField] float lerpRate = 15f;
    [SerializeField] float threshold = 5; //do not need to go completly accurate for a smooth rotation


    private Quaternion lastPlayerRot;

    // Update is called once per frame
    void Update()
    {
        TransmitRotation();
        LerpRotation();
    }

    void LerpRotation()
    {
        if (!isLocalPlayer)
            transform.rotation = Quaternion.Lerp(transform.rotation, syncPlayerRotation, lerpRate * Time.deltaTime);
    }


    [Command]
    void CmdProvideRotationToServer(Quaternion playerRot)
    {
        syncPlayerRotation = playerRot;
    }

    [Client]
    void TransmitRotation()
    {
        if (isLocalPlayer && Quaternion.Angle(transform.rotation, lastPlayerRot) > threshold)
        {
            CmdProvideRotationToServer(transform.rotation);
            // lastPlayerRot changes only on a send, so small turns add up until together they
            // exceed threshold.
            lastPlayerRot = transform.rotation;
        }
    }
}
