/*
 * Counts enemy deaths against the count announced for the current room, then raises OnRoomCleared
 * and plays a door sound once the kills reach it. Its own ClearKillCount listens to that event and
 * resets the tally for the next room.
 */
using UnityEngine;

public class CheckCleared : MonoBehaviour
{
    int enemyCount;
    int enemiesKilled;

    [SerializeField] AudioClip doorOpenSFX;

    void EnemyKilled()
    {
        enemiesKilled++;
        // Example: with a count of 3, the third kill clears the room.
        if(enemiesKilled >= enemyCount)
        {
            EventManager.GameplayEvents.OnRoomCleared?.Invoke();
            EventManager.AudioEvents.OnPlaySFX.Invoke(doorOpenSFX);
        }
    }

    void SetEnemyCount(int count)
    {
        enemyCount = count;
    }

    void ClearKillCount()
    {
        enemiesKilled = 0;
    }

    void OnEnable()
    {
        EventManager.GameplayEvents.OnEnemyKilled += EnemyKilled;
        EventManager.GameplayEvents.OnSetEnemyCount += SetEnemyCount;
        EventManager.GameplayEvents.OnRoomCleared += ClearKillCount;
    }
    void OnDisable()
    {
        EventManager.GameplayEvents.OnEnemyKilled -= EnemyKilled;
        EventManager.GameplayEvents.OnSetEnemyCount -= SetEnemyCount;
        EventManager.GameplayEvents.OnRoomCleared -= ClearKillCount;
    }
}
