/// <summary>
/// Animation locator ids named after the moves that end there (WD_LOC_* in WaterdeepLib.h).
/// </summary>
public static class AnimationType
{
	public const int MOVE_INTRIGUE_TO_COMPLETE_QUEST = 3;
	public const int MOVE_INTRIGUEDRAWPILE_TO_INTRIGUEDRAWSTACK_PREP = 7;
	public const int MOVE_INTRIGUE_TO_ACTIVE_QUEST = 8;
	public const int DRAW_INTRIGUE = 20;
	public const int BuilderHall = 21;
}
