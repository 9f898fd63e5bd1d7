/*
 * Hides one of four door objects by position, with index 0 for Up, 1 for Down, 2 for Left and 3
 * for Right, and records that position as open.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelSegment : MonoBehaviour
{
    [SerializeField] GameObject[] doors;

    /// <summary>
    /// Only opened positions get an entry, so a position that was never opened is absent rather
    /// than false, and reading it through the indexer throws.
    /// </summary>
    public Dictionary<DoorPosition, bool> isDoorOpen { get; private set; } = new Dictionary<DoorPosition, bool>();
    public void OpenDoor(DoorPosition position)
    {
        switch (position)
        {
            case DoorPosition.Up:
                doors[0].SetActive(false);
                isDoorOpen[DoorPosition.Up] = true;
                break;

            case DoorPosition.Down:
                doors[1].SetActive(false);
                isDoorOpen[DoorPosition.Down] = true;
                break;

            case DoorPosition.Left:
                doors[2].SetActive(false);
                isDoorOpen[DoorPosition.Left] = true;
                break;

            case DoorPosition.Right:
                doors[3].SetActive(false);
                isDoorOpen[DoorPosition.Right] = true;
                break;
        }
    }
}
