/// <summary>
/// Four movement directions; values follow declaration order, Up 0 to Right 3.
/// </summary>
public enum Direction
{
    Up,
    Down,
    Left,
    Right
}
