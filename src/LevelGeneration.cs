/*
 * Builds and tracks a grid of rooms that share one list of Door objects, indexed 0 to 3, and a
 * pool of segment objects. Entering a door shifts the current grid coordinates by that door's
 * offset. A room already recorded at the new cell is restored with its segment, rotation and door
 * set; otherwise a random segment, rotation and door set are chosen and stored as a new Room.
 * Either way the doors close and OnRoomEntered is raised, and once the room is cleared its stored
 * doors open and upgrade choices are offered.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class LevelGeneration : MonoBehaviour
{
    [Header("Prefabs"), SerializeField] GameObject[] screens;

    [Header("Components"), SerializeField] List<Door> doors;
    [SerializeField] List<Room> generatedRooms;
    [SerializeField] Vector2 currentCoordinates;

    [Header("Private values")]
    GameObject lastScreen;
    Transform player;
    Rigidbody playerRB;
    PlayerMovement playerMovement;
    Room currentRoom;

    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player").transform;
        playerRB = player.GetComponent<Rigidbody>();
        playerMovement = player.GetComponent<PlayerMovement>();
        // The first room is generated with doors[0] as its entry door, so that door is always in
        // its open set.
        GenerateRoom(doors[0]);
    }

    void CheckRoom(Door doorEntered)
    {
        doorEntered.OpenDoor();
        // Example: from (0,0), entering doors[1] adds (0,1), so the lookup targets (0,1).
        currentCoordinates += GetCoordinates(doorEntered);
        // A linear search over every recorded room; a match restores that room and returns before
        // any new room is made.
        foreach (Room room in generatedRooms)
        {
            if (room.coordinates == currentCoordinates)
            {
                OpenGeneratedRoom(room);
                Debug.Log(doorEntered.exitPos);
                player.position = doorEntered.exitPos.position;
                // Undoes the kinematic state and disabled movement that EnterDoor set before the
                // fade.
                playerRB.isKinematic = false;
                playerRB.linearVelocity = Vector2.zero;

                playerMovement.enabled = true;
                Debug.Log($"Opened {room.segment} at {room.coordinates}");
                return;
            }
        }
        // A new room records the opposite door as its entry, so the way back opens once the room
        // is cleared.
        GenerateRoom(doorEntered.oppositeDoor);
        player.position = doorEntered.exitPos.position;
        playerRB.isKinematic = false;
        playerRB.linearVelocity = Vector2.zero;
        playerMovement.enabled = true;
        
    }

    /// <summary>
    /// Every door the room does not keep open closes. A cleared room then reopens only its stored
    /// doors; those are not closed first, since reopening does not reach panels that stand open.
    /// </summary>
    void OpenGeneratedRoom(Room room)
    {
        foreach (Door door in doors)
        {
            if (!room.isCleared || !room.openDoors.Contains(door))
            {
                door.CloseDoor();
            }
        }
        if (room.isCleared)
        {
            foreach (Door d in room.openDoors)
            {
                d.OpenDoor();
            }
        }

        // Only one segment is active at a time; the previous one is hidden before the next is
        // shown.
        if (lastScreen != null)
        {
            lastScreen.gameObject.SetActive(false);
        }

        room.segment.SetActive(true);
        // The stored angle is set outright, so the room comes back as it was first shown.
        room.segment.transform.rotation = Quaternion.Euler(0f, room.segmentRotation, 0f);
        lastScreen = room.segment;
        currentRoom = room;
        // Raised for revisits too; EnemySpawning returns early when the room is already cleared.
        EventManager.GameplayEvents.OnRoomEntered?.Invoke(currentRoom);
    }

    void GenerateRoom(Door doorEntered)
    {
        // Segments are scene objects reused across rooms, so several Room records can share one
        // segment with different rotations.
        GameObject segment = screens[UnityEngine.Random.Range(0, screens.Length)];

        if (lastScreen != null)
        {
            lastScreen.gameObject.SetActive(false);
        }

        segment.gameObject.SetActive(true);

        // Resetting to identity first makes the random turn absolute, so the returned angle
        // matches the segment's final rotation.
        segment.transform.rotation = Quaternion.identity;
        int rotation = SetRandomRotation(segment.transform);

        lastScreen = segment;

        
        // Up to three random doors, plus the entry door added below.
        List<Door> open = OpenRandomDoors();

        if (doorEntered != null)
        {
            open.Add(doorEntered);
        }
        else
        {
            Debug.LogWarning("Entered door is null");
        }
        Room generated = new Room
        {
            segment = segment,
            segmentRotation = rotation,
            openDoors = open,
            coordinates = currentCoordinates
        };

        generatedRooms.Add(generated);

        // All doors start closed; they open through OpenSelectDoors once the room is cleared.
        foreach (Door door in doors)
        {
            door.CloseDoor();
        }

        currentRoom = generated;
        EventManager.GameplayEvents.OnRoomEntered?.Invoke(currentRoom);
    }

    List<Door> OpenRandomDoors()
    {
        List<Door> open = new List<Door>();
        foreach (Door door in doors)
        {
            door.CloseDoor();
        }
        // Three draws from indices 0–3 with repeats allowed, so a room gets one to three distinct
        // random doors; this needs at least four entries in doors.
        for (int i = 0; i < 3; i++)
        {
            int rand = UnityEngine.Random.Range(0, 4);
            open.Add(doors[rand]);
        }
        return open;
    }
    /// <summary>
    /// Collects the doors whose trigger collider is enabled, the state that Door.IsOpen reports.
    /// </summary>
    List<Door> GetOpenDoors()
    {
        List<Door> doorList = new List<Door>();
        foreach (Door door in doors)
        {
            if (door.IsOpen())
            {
                doorList.Add(door);
            }
        }
        return doorList;
    }

    

    /// <summary>
    /// Applies one of four quarter turns to the unturned segment and returns the angle so it can be
    /// stored.
    /// </summary>
    int SetRandomRotation(Transform segment)
    {
        switch (UnityEngine.Random.Range(0, 4))
        {
            case 0:
                segment.Rotate(0, 0, 0);
                return 0;
            case 1:
                segment.Rotate(0, 90, 0);
                return 90;
            case 2:
                segment.Rotate(0, 180, 0);
                return 180;
            case 3:
                segment.Rotate(0, -90, 0);
                return -90;
            default: return 0;
        }
    }

    Vector2 GetCoordinates(Door door)
    {
        // Maps list index 0–3 to a grid step; a door that is not in the list gives (0,0) and
        // leaves the coordinates unchanged.
        switch (doors.IndexOf(door))
        {
            case 0:
                return new Vector2(0, -1);
            case 1:
                return new Vector2(0, 1);
            case 2:
                return new Vector2(-1, 0);
            case 3:
                return new Vector2(1, 0);
            default:
                return new Vector2(0, 0);
        }
    }

    void OpenSelectDoors()
    {
        foreach (Door door in currentRoom.openDoors)
        {
            door.OpenDoor();
        }
    }
    
    public void ClearedRoom()
    {
        // Marks the room so that revisits reopen its stored doors and skip spawning.
        currentRoom.isCleared = true;

        // Show upgrades after room is cleared
        if (UpgradeManager.Instance != null)
        {
            UpgradeManager.Instance.ShowUpgradeChoices();
        }
    }

    void OnEnable()
    {   
        EventManager.GameplayEvents.OnDoorEntered += CheckRoom;
        EventManager.GameplayEvents.OnRoomCleared += OpenSelectDoors;
        EventManager.GameplayEvents.OnRoomCleared += ClearedRoom;
    }
    void OnDisable()
    {
        EventManager.GameplayEvents.OnDoorEntered -= CheckRoom;
        EventManager.GameplayEvents.OnRoomCleared -= OpenSelectDoors;
        EventManager.GameplayEvents.OnRoomCleared -= ClearedRoom;
    }
}
