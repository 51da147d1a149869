/*
 * When the local player starts, creates its own camera ten units behind it and links that camera
 * to CameraFollow and PlayerController. It then disables the object named Scene Camera.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerNetworkStart : NetworkBehaviour
{
    public GameObject cam;
    public GameObject playerUIprefab;
    [HideInInspector]
    public GameObject playerUIInstance;

    public override void OnStartLocalPlayer()
    {
        GameObject newCam = Instantiate(cam, transform.position - new Vector3(0f, 0f, 10), Quaternion.identity);

        newCam.GetComponent<CameraFollow>().player = transform;
        GetComponent<PlayerController>().cam = newCam.GetComponent<Camera>();

        //Turn off Scene Camera
        GameObject sceneCam = GameObject.Find("Scene Camera");
        sceneCam.SetActive(false);
    }
}
