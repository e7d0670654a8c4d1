/// <summary>
/// Lists trap kinds: none, pit or monster.
/// </summary>
public enum TrapType
{
	None,
	Pit,
	Monster,
}
