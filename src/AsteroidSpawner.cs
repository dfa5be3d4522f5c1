/*
 * Spawns a random asteroid prefab on a jittered timer at a random spot on this spawner's z plane.
 * Each asteroid flies toward negative z with random spin and is destroyed after three seconds.
 */
using UnityEngine;

public class AsteroidSpawner : MonoBehaviour
{
    private float spawntime = 2.0f;
    private float spawnRandomizer = 1.1f;

    public GameObject[] Assteroids;

    private float timeSinceLastSpawn;

    private void Start()
    {

    }

    private void Update()
    {
        timeSinceLastSpawn += Time.deltaTime;

        // The timer plus a random extra from 0 to 1.1 must exceed 2, so a spawn can happen as
        // early as 0.9 s after the last one and happens at the latest once the timer itself passes
        // 2 s.
        if (timeSinceLastSpawn + Random.Range(0.0f, spawnRandomizer) > spawntime)
        {
            // The int overload of Random.Range excludes its maximum, so any prefab of the list can
            // be picked.
            GameObject currentAssteroid = Instantiate(Assteroids[Random.Range(0, Assteroids.Length)], GetRandomPosition(), Quaternion.identity);
            currentAssteroid.GetComponent<Rigidbody>().velocity = Vector3.back * 15;
            currentAssteroid.GetComponent<Rigidbody>().AddTorque(Random.rotation.eulerAngles, ForceMode.Impulse);
            timeSinceLastSpawn = 0;

            // The scheduled destroy removes every spawned asteroid three seconds after it appears,
            // whether or not it hit anything.
            Destroy(currentAssteroid, 3.0f);
        }
    }

    private Vector3 GetRandomPosition()
    {
        // The x and y offsets are picked in world units, while z stays at the spawner's own depth.
        return new Vector3(Random.Range(-2.0f, 3.0f), Random.Range(-1.0f, 1.0f), this.transform.position.z);
    }
}
