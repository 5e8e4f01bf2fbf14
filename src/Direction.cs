/// <summary>
/// The side a HerpElement slides in from and out to.
/// </summary>
public enum Direction
{
    Up,
    Down
}
