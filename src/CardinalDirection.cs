/// <summary>
/// Lists the four compass directions, plus None for no direction.
/// </summary>
public enum CardinalDirection
{
	None,
	North,
	South,
	East,
	West,
}
