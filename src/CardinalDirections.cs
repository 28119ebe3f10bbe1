/// <summary>
/// The four ways out of an overworld road segment.
/// </summary>
public enum CardinalDirections
{
    North,
    South,
    West,
    East,
}
