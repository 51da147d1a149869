/*
 * On the server only, spawns an initial batch of plankton at random positions. It then checks
 * every two seconds and adds one more whenever planktonCount is below amountSpawned.
 */
using UnityEngine;
using UnityEngine.Networking;

public class SpawnPlankton : NetworkBehaviour
{
    public GameObject planktonPrefab;
    public int planktonCount = 0;
    public int spawnRange = 38;
    public int amountSpawned = 50;

    // Use this for initialization
    void Start()
    {
        if (isServer)
        {
            for (int i = 0; i < amountSpawned; i++)
            {
                // spawnRange / 2 is integer division, so with 38 the int Random.Range gives whole
                // coordinates from -19 up to 18, because its max is exclusive.
                Vector2 spawnPos = new Vector2(Random.Range(-spawnRange / 2, spawnRange / 2), Random.Range(-spawnRange / 2, spawnRange / 2));
                GameObject plankton = Instantiate(planktonPrefab, spawnPos, Quaternion.identity);
                NetworkServer.Spawn(plankton);
                planktonCount++;
            }
            // The first call comes after two seconds and repeats every two seconds.
            InvokeRepeating("SpawnContinous", 2, 2);
        }


    }

    void SpawnContinous()
    {

        // This method is the only place the count rises, so spawning resumes only if something
        // lowers planktonCount below amountSpawned.
        if(planktonCount >= amountSpawned)
        {
            return;
        }
        Vector2 spawnPos = new Vector2(Random.Range(-spawnRange / 2, spawnRange / 2), Random.Range(-spawnRange / 2, spawnRange / 2));
        GameObject plankton = Instantiate(planktonPrefab, spawnPos, Quaternion.identity);
        NetworkServer.Spawn(plankton);
        planktonCount++;
    }
}
