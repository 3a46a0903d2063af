/// <summary>
/// Animation locator ids used by the revealed-cards popup only (WD_LOC_* in WaterdeepLib.h).
/// </summary>
public static class WaterdeepAnimationTargetType
{
	public const int WAIT_ANIMATION_END = 4;
	public const int BIDDING_WAR_RESOLVING_CARD = 27;
	public const int BIDDING_WAR_CARD_DECK = 28;
}
