/*
 * On each room-entered event, places one randomly chosen mask prefab at a random spawn point that
 * is active at that moment, unless the room is already cleared. Each placed mask is removed from
 * the list, so every entry spawns at most once. Spawning stops when the list or the active points
 * run out.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpawnPickups : MonoBehaviour
{
    [SerializeField] private List<GameObject> masks, spawnPoints;
    /// <summary>
    /// Rebuilt from spawnPoints on every call, so whatever is assigned here in the inspector is
    /// overwritten.
    /// </summary>
    [SerializeField] private List<Transform> availableSpawnPoints;

    private void SpawnMask(Room room)
    {
        if (room.isCleared)
        {
            return;
        }

        // Only spawn points that are active in the hierarchy at the moment of entry are candidates.
        availableSpawnPoints.Clear();
        foreach (GameObject spawnPoint in spawnPoints)
        {
            if (spawnPoint.activeInHierarchy)
            {
                availableSpawnPoints.Add(spawnPoint.transform);
            }
        }

        if (masks.Count == 0 || availableSpawnPoints.Count == 0)
        {
            return;
        }

        int maskIndex = Random.Range(0, masks.Count);
        int spawnIndex = Random.Range(0, availableSpawnPoints.Count);

        GameObject selectedMask = masks[maskIndex];
        if (selectedMask == null)
        {
            return;
        }
        else
        {
            GameObject spawnedMask = Instantiate(selectedMask);

            spawnedMask.transform.position = availableSpawnPoints[spawnIndex].position;

            // Removing the entry is what keeps this mask from spawning again. A null entry returns
            // above without being removed, so it can be picked again in later rooms.
            masks.RemoveAt(maskIndex);
        }
    }

    private void OnEnable()
    {
        EventManager.GameplayEvents.OnRoomEntered += SpawnMask;
    }
    
    private void OnDisable()
    {
        EventManager.GameplayEvents.OnRoomEntered -= SpawnMask;
    }
}
