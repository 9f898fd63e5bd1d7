/*
 * Spawns a random batch of enemies whenever an uncleared room is entered. It collects that room's
 * active spawn points, reports the count through OnSetEnemyCount for the kill tracker, and holds
 * each new NavMeshAgent still for one second while a spawn effect plays at its point. On room
 * clear the collected points are emptied and both count bounds rise by one, so later rooms spawn
 * more enemies.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class EnemySpawning : MonoBehaviour
{
    [SerializeField] GameObject[] enemyPrefabsMelee;
    [SerializeField] GameObject[] enemyPrefabsRanged;
    [SerializeField] GameObject[] spawnPoints;
    [SerializeField] List<Transform> availableSpawnPoints;
    [SerializeField] int spawnCountMin;
    [SerializeField] int spawnCountMax;
    [SerializeField] GameObject VFX;
    int spawnCount;
    void SpawnEnemies(Room room)
    {
        // Revisiting a cleared room spawns nothing and reports no new count.
        if (room.isCleared) { return; }
        foreach (GameObject point in spawnPoints)
        {
            if (point.activeInHierarchy)
            {
                availableSpawnPoints.Add(point.transform);
            }
        }
        // The int overload excludes the upper bound: with min 2 and max 5 the count is 2, 3 or 4.
        spawnCount = Random.Range(spawnCountMin, spawnCountMax);
        EventManager.GameplayEvents.OnSetEnemyCount?.Invoke(spawnCount);
        for (int i = 0; i < spawnCount; i++)
        {
            int rand = Random.Range(0, 10);
            GameObject[] enemyArray;
            
            // rand runs from 0 to 9, so only 0 and 1 pick ranged prefabs: about one enemy in five.
            if(rand <= 1)
            {
                enemyArray = enemyPrefabsRanged;
            }
            else
            {
                enemyArray = enemyPrefabsMelee;
            }

            GameObject enemy = Instantiate(enemyArray[Random.Range(0, enemyArray.Length)]);
            GameObject vfx = Instantiate(VFX);
            NavMeshAgent agent = enemy.GetComponent<NavMeshAgent>();
            agent.isStopped = true;
            // Points are drawn with replacement, so several enemies can share one point; the list
            // is emptied only on room clear.
            Transform pos = availableSpawnPoints[Random.Range(0, availableSpawnPoints.Count)].transform;
            agent.nextPosition = pos.position;
            vfx.transform.position = pos.position;
            StartCoroutine(StartAgent(agent));
        }
    }

    /// <summary>
    /// Releases the hold set at spawn one second later.
    /// </summary>
    IEnumerator StartAgent(NavMeshAgent agent)
    {
        yield return new WaitForSeconds(1f);
        agent.isStopped = false;
    }

    void ClearRoom()
    {
        availableSpawnPoints.Clear();
    }

    void IncrementEnemyCount()
    {
        spawnCountMin += 1;
        spawnCountMax += 1;
    }

    public List<Transform> GetAvailableSpawnpoints()
    {
        return availableSpawnPoints;
    }

    void OnEnable()
    {
        EventManager.GameplayEvents.OnRoomEntered += SpawnEnemies;
        EventManager.GameplayEvents.OnRoomCleared += ClearRoom;
        EventManager.GameplayEvents.OnRoomCleared += IncrementEnemyCount;
    }
    void OnDisable()
    {
        EventManager.GameplayEvents.OnRoomEntered -= SpawnEnemies;
        EventManager.GameplayEvents.OnRoomCleared -= ClearRoom;
        EventManager.GameplayEvents.OnRoomCleared -= IncrementEnemyCount;
    }

}
