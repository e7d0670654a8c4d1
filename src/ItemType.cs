/// <summary>
/// Lists item kinds, with None meaning no item.
/// </summary>
public enum ItemType
{
	None,
	Map,
	FlareGun,
	FlashBattery,
	GrappleHook,
	Compass,
	Gem,
	Potion,
}
