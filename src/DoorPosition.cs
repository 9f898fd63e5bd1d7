/// <summary>
/// The four sides of a room, in the order the doors arrays keep.
/// </summary>
public enum DoorPosition
{
    Up, Down, Left, Right
}
