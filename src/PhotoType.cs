/// <summary>
/// Lists photo subject kinds, with None for no subject.
/// </summary>
public enum PhotoType
{
	None,
	Skeleton,
	Plant,
	Artefact,
	Monster,
}
