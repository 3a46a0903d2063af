using GameData;

/// <summary>
/// The draw pile counts and the corruption track, read from the library's deck counts.
/// </summary>
public partial class WaterdeepGame
{
	private static unsafe GameDeckCounts GetGameDeckCounts()
	{
		GameDeckCounts counts = new GameDeckCounts();
		WaterdeepLib.GetGameDeckCounts(&counts, sizeof(GameDeckCounts));
		return counts;
	}

	private void UpdateDrawPileCounts()
	{
		GameDeckCounts counts = GetGameDeckCounts();
		if (m_TextQuestDrawPileCount != null) {
			m_TextQuestDrawPileCount.text = counts.questDraw.ToString();
		}
		if (m_TextBuildingDrawPileCount != null) {
			m_TextBuildingDrawPileCount.text = counts.buildingDraw.ToString();
		}
		if (m_TextIntrigueDrawPileCount != null) {
			m_TextIntrigueDrawPileCount.text = counts.intrigueDraw.ToString();
		}
		// The track follows the library's count each frame as well: a token's flight from the track carries no
		// source locator (its begin callback cannot tell), and a load or undo rebuilds no animation at all.
		if (m_CorruptionTrack != null) {
			m_CorruptionTrack.SetCorruptionCount(counts.corruptionTrackCount, counts.corruptionAnimationFlags);
		}
	}

	private void UpdateCorruptionTrack()
	{
		if (m_CorruptionTrack != null) {
			GameDeckCounts counts = GetGameDeckCounts();
			m_CorruptionTrack.SetCorruptionCount(counts.corruptionTrackCount, counts.corruptionAnimationFlags);
		}
	}
}
