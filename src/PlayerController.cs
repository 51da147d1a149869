/*
 * Drives the local player. Each physics step it turns toward the mouse cursor and glides toward
 * it. Each frame it handles firing: it halves speed while the button is held and asks the server
 * to spawn projectiles. Remote copies return early, so only the owning client moves its player.
 * speed is rebuilt every frame from regularMoveSpeed or firingMoveSpeed, which Start and plankton
 * eating set.
 */
using UnityEngine;
using UnityEngine.Networking;

public class PlayerController : NetworkBehaviour
{
    public Rigidbody2D rb;
    Vector2 input;
    public float speed;

    [HideInInspector]
    public Camera cam;

    public GameObject projectile;
    public Transform projectileSpawn;

    public float fireRate = 0.2f;
    private float fireTimer;
    private bool isFiring;

    [HideInInspector]
    public float regularMoveSpeed;
    [HideInInspector]
    public float firingMoveSpeed;

    public float speedDecreaseUponEat;

    void Start()
    {
        // Make sure we only move our local player, and not players on other PCs.
        if (!isLocalPlayer) { return; }
        regularMoveSpeed = speed;
        firingMoveSpeed = speed / 2;
    }

    void FixedUpdate()
    {
        // Make sure we only move our local player, and not players on other PCs.
        if (!isLocalPlayer) { return; }

        // Rotate the player towards the mouse cursor

        Vector3 mousePos = cam.ScreenToWorldPoint(Input.mousePosition);
        // The look vector points from the cursor to the player with z as up. Keeping only the z
        // Euler angle flattens this to a 2D turn, and clearing angular velocity stops physics from
        // spinning the player further.
        Quaternion wantedRotation = Quaternion.LookRotation(transform.position - mousePos, Vector3.forward);
        transform.rotation = wantedRotation;
        transform.eulerAngles = new Vector3(0f, 0f, transform.eulerAngles.z);
        rb.angularVelocity = 0.0f;

        // Move the player towards the mouse cursor
        transform.position = Vector2.MoveTowards(transform.position, mousePos, speed * Time.deltaTime);
    }

    void Update()
    {
        // Make sure we only move our local player, and not players on other PCs.
        if (!isLocalPlayer) { return; }

        // If we get input from LMB then fire projectile on server
        if (Input.GetKey(KeyCode.Mouse0))
        {
            isFiring = true;

            // Shots fire once fireTimer reaches fireRate. Starting from 0.1 with the default 0.2,
            // the first shot fires after another 0.1 s of holding, and later shots every 0.2 s.
            if (fireTimer >= fireRate)
            {
                fireTimer = 0;
                CmdShoot(transform.rotation); //Fire at fireRate
                isFiring = false; //Authorise player to move at full speed
            }
        }

        if (!Input.GetKey(KeyCode.Mouse0)) 
        {
            fireTimer = 0.1f; //Shoot immediatlely when fire button pressed
            isFiring = false; //Authorise player to move at full speed
        }

        //Fire timer and movespeed is effected while holding the fire button
        if (isFiring)
        {
            // The shot frame clears isFiring, so on that frame the timer stays at zero and speed
            // takes the full regular value.
            fireTimer += Time.deltaTime;
            speed = firingMoveSpeed;
        }

        else { speed = regularMoveSpeed; }


    }

    [Command]
    void CmdShoot(Quaternion rot)
    {
        // Runs on the server, so the spawn point and scale come from the server's copy of this
        // player; the projectile is a fifth of the player's size.
        GameObject projectileInstance = Instantiate(projectile, projectileSpawn.position, rot);
        projectileInstance.transform.rotation = rot;
        projectileInstance.GetComponent<Projectile>().playerCantHit = gameObject; //Player can't hit themselves
        projectileInstance.transform.localScale = new Vector3(transform.localScale.x * 0.2f, transform.localScale.y * 0.2f, 1.0f);
        NetworkServer.Spawn(projectileInstance); 
    }
}
