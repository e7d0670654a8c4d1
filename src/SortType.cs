/// <summary>
/// Lists the two sort choices, in the same order as the selection grid's captions.
/// </summary>
internal enum SortType
{
	Standard,
	Quick,
}
