using System;
using UnityEngine;

/// <summary>
/// Static events that join the game's parts. Listeners subscribe in OnEnable and unsubscribe in
/// OnDisable; raisers call Invoke.
/// </summary>
public static class EventManager
{
    public static class AudioEvents
    {
        public static Action OnToggleMusic;
        public static Action OnToggleAmbience;
        public static Action<AudioClip> OnPlaySFX;
    }

    public static class GameplayEvents
    {
        public static Action<Room> OnRoomEntered;
        public static Action OnRoomCleared;
        public static Action OnEnemyKilled;
        public static Action<int> OnSetEnemyCount;
        public static Action<Door> OnDoorEntered;
    }
}
