/// <summary>
/// Which view of a card a locator shows. DISPLAY_NONE leaves the card's current view unchanged. Serialized, so the
/// values stay fixed.
/// </summary>
public enum EWaterdeepCardDisplayState
{
	DISPLAY_NONE = 0,
	DISPLAY_FULL = 1,
	DISPLAY_HALF = 2,
}
