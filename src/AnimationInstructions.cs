/// <summary>
/// Animation locator ids of a building in play, keyed by the building id (WD_LOC_* in WaterdeepLib.h).
/// </summary>
public static class AnimationInstructions
{
	public static class LocatorID
	{
		public const int AUX_CARD_IN_PLAY = 2;	// the building's worker spot
		public const int CARD_IN_PLAY = 6;		// the building's card
	}
}
