/*
 * Moves a projectile along its facing and removes it once it passes its range. It damages any
 * player it hits except the shooter stored in playerCantHit.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Projectile : NetworkBehaviour
{
    public Rigidbody2D rb;
    public float projectileSpeed = 10.0f;
    public int projectileDamage = 50;

    public float projectileRange = 5;

    [HideInInspector]
    [SyncVar(hook = "SetPlayerCantHit")]
    public GameObject playerCantHit;

    public Color localColor;

    Vector3 originPos;

    void Start()
    {
        originPos = transform.position;

        //Change own bullet color
        if (playerCantHit.GetComponent<PlayerController>().isLocalPlayer)
        {
            GetComponent<SpriteRenderer>().color = localColor;
        }
    }

    void Update()
    {
        //Add velocity and destroy after range
        rb.velocity = transform.up * projectileSpeed;

        // Range is measured from the spawn point: speed 10 and range 5 give about half a second of
        // flight.
        if (Vector3.Distance(transform.position, originPos) > projectileRange)
        {
            GetComponent<SelfDestruct>().DestroyGameObject();
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        //If hit player, other than self, then destroy projectile and take damage
        if (other.gameObject.tag == "Player" && other.gameObject != playerCantHit)
        {
            GetComponent<SelfDestruct>().DestroyGameObject();
            // TakeDamage acts only on the server, so hits seen on clients change nothing. With
            // default values, two hits take a player's 100 health to zero.
            other.GetComponent<Health>().TakeDamage(projectileDamage);
        }
    }

    void SetPlayerCantHit(GameObject _player)
    {
    }
}
