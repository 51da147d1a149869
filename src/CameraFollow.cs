/*
 * Keeps the camera over the assigned player each frame, ten units back along z.
 */
using UnityEngine;

public class CameraFollow : MonoBehaviour
{
    [HideInInspector]
    public Transform player;

    private void Update()
    {
        if (player != null)
        {
            transform.position = player.position - new Vector3(0f, 0f, 10f);
        }
    }
}
