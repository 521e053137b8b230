/*
 * Spawns the duck prefab forever, one every 0.4 to 1 second, from a coroutine started in Start.
 * Each duck appears at a random spawn point that is more than 4 units from the player.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameHandler : MonoBehaviour
{
    public static GameHandler instance;
    [SerializeField] private GameObject duck;
    [SerializeField] private List<Transform> spawnPoints;

    private float minSpawnDistanceFromPlayer = 4f;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        StartCoroutine(SpawnLoop());
    }

    private IEnumerator SpawnLoop()
    {
        while (true)
        {
            yield return new WaitForSeconds(Random.Range(.4f, 1f));
            SpawnDuck();
        }
    }

    private void SpawnDuck()
    {
        // No spawn point is far enough from the player: skip this spawn
        if (!spawnPoints.Exists(point => Vector3.Distance(point.position, PlayerMovement.instance.transform.position) > minSpawnDistanceFromPlayer)) return;

        // The check above ensures the retry loop below can end, because that loop keeps picking
        // random points until one passes the same distance test.
        GameObject dude = Instantiate(duck);

        bool validSpawnPosition = false;
        Vector3 spawnPointPosition;

        do 
        {
            spawnPointPosition = spawnPoints[Random.Range(0, spawnPoints.Count)].position;

            if(Vector3.Distance(spawnPointPosition, PlayerMovement.instance.transform.position) > minSpawnDistanceFromPlayer) {
                validSpawnPosition = true;
            }
        } while (!validSpawnPosition);

        dude.transform.position = spawnPointPosition;
    }

}
