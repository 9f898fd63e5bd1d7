/*
 * Checks the generated level: the first room after Play, clearing a room, walking between grid
 * cells, and a segment opening a door by position. Rooms, doors and coordinates come from
 * LevelGeneration's private fields through the Game helpers. Rooms change either by walking the
 * player or by raising OnDoorEntered directly, and each test reloads with a seed passed to
 * Random.InitState.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    /// <summary>
    /// Angle in degrees between the segment's actual rotation and the turn the room recorded. A
    /// result of 0 means the shown segment is turned as stored, for example a segmentRotation of 90
    /// with the segment at yaw 90.
    /// </summary>
    static float Turn(Room room) => Quaternion.Angle(room.segment.transform.rotation, Quaternion.Euler(0, room.segmentRotation, 0));

    [Fact]
    public void PlayLoadsTheLevelWithTheFirstRoomAtTheOriginAndItsDoorsClosed()
    {
        Game.Load(0, 3);
        Game.Run("click Play");
        Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
        Game.Run("wait 0.02");
        var room = Assert.Single(Game.Rooms);
        Assert.Equal(Vector2.zero, room.coordinates);
        Assert.Same(room.segment, Assert.Single(Game.Generation.Get<GameObject[]>("screens"), s => s.activeSelf));
        Assert.Contains(room.segmentRotation, new[] { 0f, 90f, 180f, -90f });
        Assert.Equal(0f, Turn(room), 1);
        Assert.All(Game.Doors, d => Assert.False(d.IsOpen()));
    }

    [Fact]
    public void ClearingARoomOpensItsDoorsMarksItAndRaisesTheNextCount()
    {
        Game.Level(2);
        var room = Game.Rooms[0];
        var spawning = Game.One<EnemySpawning>();
        int min = spawning.Get<int>("spawnCountMin"), max = spawning.Get<int>("spawnCountMax");
        var output = Game.KillAll();
        Assert.True(room.isCleared);
        Assert.Contains("plays one-shot DoorOpen", output);
        Assert.All(Game.Doors, d => Assert.Equal(room.openDoors.Contains(d), d.IsOpen()));
        // Each clear raises both spawn bounds by one, so bounds of 2 and 4 become 3 and 5.
        Assert.Equal((min + 1, max + 1), (spawning.Get<int>("spawnCountMin"), spawning.Get<int>("spawnCountMax")));
        // No spell is unlocked yet, so the upgrade step prints its message and no UpgradePanel is
        // found.
        Assert.Contains("No unlocked spells to upgrade!", output);
        Assert.Null(GameObject.Find("UpgradePanel"));
        Game.Run("wait 1.1");
        float Panel(string side) => Game.Doors[0].transform.Find("Panel" + side).localPosition.x;
        Assert.Equal((-5f, 5f), (Panel("Left"), Panel("Right")));
        Game.Doors[0].CloseDoor();
        Game.Run("wait 1.1");
        // 1.1 s after CloseDoor the right panel stands at about 1.6174, the same value the closed
        // doors show at the end of the door-walk test.
        Assert.Equal(1.617414f, Panel("Right"), 4);
    }

    [Fact]
    public void GoingThroughAnOpenDoorBuildsTheNextRoomAndBackRestoresTheStoredOne()
    {
        Game.Level(3);
        var first = Game.Rooms[0];
        var up = Game.Doors[0];
        Game.Player.transform.position = new Vector3(0, 0, 7);
        Game.Run("move 0 1", "wait 0.5");
        // A closed door stops the player; an open one lets it in.
        Assert.InRange(Game.Player.transform.position.z, 8.5f, 9f);
        Game.KillAll();
        // 0.3 s into the walk-in, movement is off and the fade panel is part-way, with alpha
        // between 0.1 and 0.9.
        Game.Run("move 0 0", "wait 0.3");
        Assert.False(Game.Player.GetComponent<PlayerMovement>().enabled);
        Assert.InRange(Game.One<EnterDoor>().Get<UnityEngine.UI.Image>("fadePanel").color.a, 0.1f, 0.9f);
        Game.Run("wait 0.8");
        // Door 0 leads to grid cell (0, -1). The player lands on that door's exitPos, and movement
        // and physics come back with the fade cleared.
        Assert.Equal(new Vector2(0, -1), Game.Coordinates);
        Assert.Equal(2, Game.Rooms.Count);
        Assert.Equal(up.exitPos.position.z, Game.Player.transform.position.z, 3);
        Assert.True(Game.Player.GetComponent<PlayerMovement>().enabled);
        Assert.False(Game.Player.GetComponent<Rigidbody>().isKinematic);
        Assert.Equal(0f, Game.One<EnterDoor>().Get<UnityEngine.UI.Image>("fadePanel").color.a);
        Assert.All(Game.Doors, d => Assert.False(d.IsOpen()));
        Assert.Contains(Game.Doors[1], Game.Rooms[1].openDoors);

        Game.Run("wait 1");
        // The kill count starts again from zero in each room.
        Game.All<EnemyHealth>()[0].TakeDamage(1000);
        Game.Run("wait 0.02");
        Assert.False(Game.Rooms[1].isCleared);
        Game.KillAll();
        Game.GoThrough(Game.Doors[1]);
        Assert.Equal(Vector2.zero, Game.Coordinates);
        // Going back reuses the stored room: the list stays at two, the first segment shows again
        // at its recorded turn, and the cleared room spawns no enemies.
        Assert.Equal(2, Game.Rooms.Count);
        Assert.True(first.segment.activeSelf);
        Assert.Equal(0f, Turn(first), 1);
        Assert.Empty(Game.All<EnemyHealth>());
        // Only the stored doors stand open, panels too.
        Game.Run("wait 1");
        Assert.All(Game.Doors, d => Assert.Equal(first.openDoors.Contains(d) ? (true, 5f) : (false, 1.6174f),
            (d.IsOpen(), MathF.Round(d.transform.Find("PanelRight").localPosition.x, 4))));
    }

    [Fact]
    public void DoorIndexStepsTheGridAndStoredRoomsComeBackAsFirstShown()
    {
        Game.Level(3);
        // Grid step for each door index. i ^ 1 pairs 0 with 1 and 2 with 3, so entering door i and
        // then door i ^ 1 returns to (0, 0).
        var steps = new[] { new Vector2(0, -1), new Vector2(0, 1), new Vector2(-1, 0), new Vector2(1, 0) };
        var first = Game.Rooms[0];
        for (int i = 0; i < 4; i++)
        {
            EventManager.GameplayEvents.OnDoorEntered(Game.Doors[i]);
            Assert.Equal(steps[i], Game.Coordinates);
            Assert.Equal(0f, Turn(Game.Rooms.Last()), 1);
            int enemies = Game.All<EnemyHealth>().Length;
            EventManager.GameplayEvents.OnDoorEntered(Game.Doors[i ^ 1]);
            Assert.Equal(Vector2.zero, Game.Coordinates);
            Assert.True(first.segment.activeSelf);
            Assert.Equal(0f, Turn(first), 1);
            // The first room is not cleared, so re-entering it closes every door and spawns again.
            Assert.True(Game.All<EnemyHealth>().Length > enemies);
            Assert.All(Game.Doors, d => Assert.False(d.IsOpen()));
        }
        // Four new rooms plus the first; each return reuses the stored first room instead of
        // adding one.
        Assert.Equal(5, Game.Rooms.Count);
    }

    [Fact]
    public void ASegmentOpensEachDoorByPositionAndRecordsIt()
    {
        Game.Level();
        foreach (DoorPosition position in new[] { DoorPosition.Up, DoorPosition.Down, DoorPosition.Left, DoorPosition.Right })
        {
            // Opening hides that side's door object alone.
            var segment = new GameObject("Segment").AddComponent<LevelSegment>();
            var doors = Enumerable.Range(0, 4).Select(i => new GameObject("Door" + i)).ToArray();
            // Door array indices match the DoorPosition values, so opening a position deactivates
            // doors[(int)position] and records only that key.
            segment.Set("doors", doors).OpenDoor(position);
            Assert.Equal(new Dictionary<DoorPosition, bool> { [position] = true }, segment.isDoorOpen);
            Assert.Equal(Enumerable.Range(0, 4).Select(i => i != (int)position), doors.Select(d => d.activeSelf));
        }
    }
}
