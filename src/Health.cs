/*
 * Tracks a player's health on the server, syncs it to clients and resizes an optional health bar.
 * It also restores full health after a delay without hits and resets a defeated player. Only the
 * server changes health, in TakeDamage. The SyncVar hook then runs on clients to update the bar,
 * and RpcRespawn moves the owning client's player back to the origin.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Health : NetworkBehaviour
{
    [HideInInspector]
    [SyncVar(hook = "OnHealthChange")]
    public int health = 100;
    public int maxHealth = 100;

    public bool hasHealthBar;
    public RectTransform healthBarRect;
    public GameObject newHealthBar;

    private bool startHealthRegen;
    public float regenTime = 3;
    private float regenTimer;

    public GameObject planktonGO;
    public int planktonAmount = 4;

    private void Start()
    {
        if (isServer)
        {
            health = maxHealth;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (hasHealthBar)
        {
            // The bar follows the player 0.8 units above it every frame.
            newHealthBar.transform.position = transform.position + new Vector3(0, 0.8f, 0);
            newHealthBar.transform.rotation = Quaternion.Euler(0, 0, -transform.rotation.z);
        }

        if (startHealthRegen)
        {
            regenTimer += Time.deltaTime;
            // Regen is all-or-nothing: once regenTime seconds pass with no new hit, health jumps
            // straight to maxHealth. Only the server sets startHealthRegen, so the refill happens
            // there and reaches clients through the SyncVar.
            if (regenTimer >= regenTime && health < maxHealth)
            {
                startHealthRegen = false;
                regenTimer = 0;
                health = maxHealth;             
            }
        }                   
    }

    void OnHealthChange(int newHealth)
    {
        health = newHealth;

        if (hasHealthBar)
        {
            // Width scales with health: 100 gives 2 and 50 gives 1.
            healthBarRect.sizeDelta = new Vector2(health * 0.02f, healthBarRect.sizeDelta.y);
        }
    }

    public void TakeDamage(int amount)
    {
        if (isServer)
        {
            health = health - amount;
            startHealthRegen = true;
            // Each hit restarts the regen countdown.
            regenTimer = 0;

            if (health <= 0)
            {
                health = maxHealth;
                RpcRespawn();

                for (int i = 0; i < planktonAmount; i++)
                {
                    //Creates plankton on respawn
                    Vector3 planktonPos = new Vector3(Random.Range(-1, 1), Random.Range(-1, 1), 0);
                    // With int arguments, Random.Range returns -1 or 0, so each drop lands on one
                    // of four points beside the origin.
                    GameObject newPlankton = Instantiate(planktonGO, planktonPos, Quaternion.identity);
                    NetworkServer.Spawn(newPlankton);                   
                }
            }
        }
    }

    [ClientRpc]
    void RpcRespawn()
    {
        if (isLocalPlayer)
        {
            transform.position = Vector3.zero;
            GetComponent<Rigidbody2D>().velocity = Vector3.zero;
            GetComponent<Rigidbody2D>().angularVelocity = 0;
        }
    }
}
