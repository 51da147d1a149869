/*
 * When a player touches the plankton, it is removed, the spawner's count drops, the player gains a
 * point and the player is slowed.
 */
using UnityEngine;
using UnityEngine.Networking;

public class Plankton : NetworkBehaviour
{
    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player")
        {
            Destroy(gameObject);
            FindObjectOfType<SpawnPlankton>().planktonCount--;                       

            PlayerScore playerScore = other.GetComponent<PlayerScore>();
            playerScore.score = playerScore.score + 1;

            // The slowdown shrinks as speed drops: speed 5 with speedDecreaseUponEat 1 becomes 5 -
            // 1/5 = 4.8.
            other.GetComponent<PlayerController>().speed -= other.GetComponent<PlayerController>().speedDecreaseUponEat / other.GetComponent<PlayerController>().speed;

            if (other.GetComponent<PlayerController>().isLocalPlayer)
            {                
                // PlayerController.Update resets speed from these two fields every frame, so the
                // reduced value lasts only through them.
                other.GetComponent<PlayerController>().regularMoveSpeed = other.GetComponent<PlayerController>().speed;
                other.GetComponent<PlayerController>().firingMoveSpeed = other.GetComponent<PlayerController>().speed / 2;
            }
        }
    }
}
