/*
 * Keeps powerups on a set of spawn points, moving each point between an available list and an
 * occupied list. Start fills every available point and parents each powerup to its point. When a
 * powerup reports collection, the spawner reads the point from the powerup's parent, frees the
 * point, destroys the powerup and spawns a new one there after respawnTime.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PowerupSpawner : MonoBehaviour
{
    [SerializeField] private List<Transform> availableSpawnPoints = new List<Transform>();
    private List<Transform> occupiedSpawnPoints = new List<Transform>();
    public GameObject powerupPrefab;
    public float respawnTime = 10f;

    // Start is called before the first frame update
    void Start()
    {
        if (availableSpawnPoints.Count <= 0)
        {
            // With no points assigned, every child transform becomes a point;
            // GetComponentsInChildren also returns this object's own transform, so the next line
            // removes it.
            availableSpawnPoints.AddRange(GetComponentsInChildren<Transform>());
            availableSpawnPoints.Remove(transform);
        }
        SpawnPowerups();
    }

    private void SpawnPowerups()
    {
        // Iterates over a copy because the loop removes each point from the list it is walking.
        foreach (var spawnLoc in availableSpawnPoints.ToArray())
        {
            var powerup = Instantiate(powerupPrefab, spawnLoc.position, spawnLoc.rotation);
            // This parent link is how OnPowerupCollected later finds the spawn point.
            powerup.transform.parent = spawnLoc;
            var powerupScript = powerup.GetComponent<Powerup>();
            if(powerupScript != null ) 
            {
                powerupScript.SetSpawner(this);
            }
            availableSpawnPoints.Remove(spawnLoc);
            occupiedSpawnPoints.Add(spawnLoc);
        }
    }

    public void OnPowerupCollected(Powerup collectedPowerup)
    {
        Transform spawnPoint = collectedPowerup.transform.parent;
        if (spawnPoint == null)
        {
            Debug.LogWarning("Powerup collected without a valid spawn point."); 
            return;
        }
        availableSpawnPoints.Add(spawnPoint);
        occupiedSpawnPoints.Remove(spawnPoint);

        Destroy(collectedPowerup.gameObject);

        StartCoroutine(RespawnPowerup(spawnPoint));
    }

    private IEnumerator RespawnPowerup(Transform spawnPoint)
    {
        if (spawnPoint == null)
        {
            Debug.LogWarning("Cannot respawn powerup: spawn point is null");
            yield break;
        }
        // The coroutine runs on the spawner, so it still finishes after the collected powerup has
        // been destroyed.
        yield return new WaitForSeconds(respawnTime);

        var powerup = Instantiate(powerupPrefab, spawnPoint.position, spawnPoint.rotation);
        powerup.transform.parent = spawnPoint;
        var powerupScript = powerup.GetComponent<Powerup>();
        if (powerupScript != null)
        {
            powerupScript.SetSpawner(this);
        }
        availableSpawnPoints.Remove(spawnPoint);
        occupiedSpawnPoints.Add(spawnPoint);
    }
}
