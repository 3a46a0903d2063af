/*
 * Copies the library's quest, intrigue and building discard counts into the tray's three texts,
 * skipping any text left unset.
 */
using GameData;

/// <summary>
/// The discard pile counts, read from the library's deck counts.
/// </summary>
public partial class WaterdeepDiscardTray
{
	private unsafe void UpdateDiscardPileCounts()
	{
		GameDeckCounts counts = new GameDeckCounts();
		// The local's address and size are passed so the library writes the counts straight into
		// it.
		WaterdeepLib.GetGameDeckCounts(&counts, sizeof(GameDeckCounts));
		if (m_TextQuestDiscardPileCount != null) {
			m_TextQuestDiscardPileCount.text = counts.questDiscard.ToString();
		}
		if (m_TextIntrigueDiscardPileCount != null) {
			m_TextIntrigueDiscardPileCount.text = counts.intrigueDiscard.ToString();
		}
		if (m_TextBuildingDiscardPileCount != null) {
			m_TextBuildingDiscardPileCount.text = counts.buildingDiscard.ToString();
		}
	}
}
