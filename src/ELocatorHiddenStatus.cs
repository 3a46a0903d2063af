/// <summary>
/// Which side a locator shows to the local player. UNDEFINED takes the side of the source locator; CUSTOM asks
/// WaterdeepAnimationLocator.IsHidden per card. Serialized, so the values stay fixed.
/// </summary>
public enum ELocatorHiddenStatus
{
	UNDEFINED = 0,
	VISIBLE = 1,
	HIDDEN = 2,
	CUSTOM = 3,
}
