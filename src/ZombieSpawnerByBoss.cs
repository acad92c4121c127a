using UnityEngine;

/// <summary>
/// Summons the bosses' zombies: one at each spawn point, taking the zombie prefabs in turn.
/// </summary>
public class ZombieSpawnerByBoss : MonoBehaviour
{
    public GameObject[] zombies;
    public Transform[] spawnPoints;

    public void SpawnAllZombies()
    {
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            Vector3 position = spawnPoints[i].position;
            position.z = position.y;
            Instantiate(zombies[i % zombies.Length], position, spawnPoints[i].rotation);
        }
    }
}
