using System.Runtime.InteropServices;

/// <summary>
/// A player's final score and its parts (WDGamePlayerScoreState); quest VP is what the parts leave of total_vp.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GamePlayerScoreState
{
	public int total_vp;
	public int vp_from_adventurers;
	public int vp_from_gold;
	public int vp_from_corruption;
	public int vp_from_lord;
	public int lord_vp_card_count;
	public int gold_tiebreaker;
	public int took_corruption;
	public int most_completed_quest_type;
}
