using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Loads the start's scenes and drives them with the start's own commands.</summary>
static class Game
{
    /// <summary>Game time runs on from start-up as in Unity; two seconds in, EnemyAI's first cooldown is over whatever order the tests run in.</summary>
    static Game()
    {
        Scenes.Register();
        PlayerLoop.Run(2f);
    }

    public static void Load(int scene, int seed = 1)
    {
        Random.InitState(seed);
        SceneManager.LoadScene(scene);
    }

    /// <summary>The level after its first frame, the mouse on the room's centre so that the player faces up the room.</summary>
    public static void Level(int seed = 1)
    {
        Load(1, seed);
        Run("aim 960 540", "wait 0.02");
    }

    /// <summary>What the game printed while this ran.</summary>
    public static string Output(Action action)
    {
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        try { action(); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    public static string Run(params string[] lines) => Output(() => Array.ForEach(lines, line => Commands.Run(line)));

    public static T One<T>() where T : Object => Object.FindFirstObjectByType<T>();
    public static T[] All<T>() where T : Object => Object.FindObjectsByType<T>();
    public static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    public static PlayerHealth Health => Player.GetComponent<PlayerHealth>();
    public static SpellInstance Slot(int i) => Player.GetComponent<PlayerSpells>().GetSpellInSlot(i);
    public static LevelGeneration Generation => One<LevelGeneration>();
    public static List<Door> Doors => Generation.Get<List<Door>>("doors");
    public static Vector2 Coordinates => Generation.Get<Vector2>("currentCoordinates");
    public static List<Room> Rooms => Generation.Get<List<Room>>("generatedRooms");

    /// <summary>Removes the room's enemies without counting kills.</summary>
    public static void RemoveEnemies()
    {
        foreach (var e in All<EnemyHealth>()) Object.Destroy(e.gameObject);
        PlayerLoop.Frame();
    }

    /// <summary>One of the level's enemy prefabs at that point; a still one has its agent switched off.</summary>
    public static EnemyHealth Enemy(Vector3 at, bool ranged = false, bool still = true)
    {
        var prefab = One<EnemySpawning>().Get<GameObject[]>(ranged ? "enemyPrefabsRanged" : "enemyPrefabsMelee")[0];
        var enemy = Object.Instantiate(prefab, at, Quaternion.identity);
        enemy.GetComponent<NavMeshAgent>().enabled = !still;
        return enemy.GetComponent<EnemyHealth>();
    }

    public static string KillAll() => Output(() =>
    {
        foreach (var e in All<EnemyHealth>()) e.TakeDamage(1000);
        PlayerLoop.Frame();
    });

    /// <summary>Walks the player onto a mask pickup, then back to where it stood.</summary>
    public static void PickUp(SpellPickup pickup)
    {
        var player = Player.transform;
        var back = player.position;
        player.position = new Vector3(pickup.transform.position.x, 0, pickup.transform.position.z);
        PlayerLoop.Frame();
        player.position = back;
        PlayerLoop.Frame();
    }

    /// <summary>Enters rooms until all four masks lie in the level, then picks each up; no enemies are left.</summary>
    public static void UnlockAll()
    {
        for (int i = 0; i < 3; i++) EventManager.GameplayEvents.OnRoomEntered(new Room());
        foreach (var pickup in All<SpellPickup>()) PickUp(pickup);
        RemoveEnemies();
    }

    /// <summary>Walks the player into a door's trigger and waits until the room is swapped and the screen is back.</summary>
    public static void GoThrough(Door door)
    {
        Player.transform.position = door.transform.position;
        PlayerLoop.Run(1.1f);
    }
}
