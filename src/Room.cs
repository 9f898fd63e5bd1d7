/*
 * Holds what LevelGeneration stores for each generated room: its segment, Y rotation, grid
 * coordinates, the doors to open once cleared, and the cleared flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class Room 
{
    public GameObject segment;
    public GameObject[] spawnPoints;
    public float segmentRotation;
    public List<Door> openDoors;
    public Vector2 coordinates;
    public bool isCleared;
}
