/// <summary>
/// Names the kinds of counted values, from points and gold to items.
/// </summary>
public enum CounterType
{
	Points,
	Gold,
	Maps,
	Potions,
	FlashBatteries,
	GrappleHooks,
	Gems,
	Compasses,
}
