/// <summary>
/// The popups of the PopupManager; each value indexes its m_Popups list.
/// </summary>
public enum EPopups
{
	NONE = 0,
	SELECT_RESOURCES = 1,
	BIDDING_WAR = 2,
	RAPID_EXPANSION = 3,	// another ActionPopup_BiddingWar
	ANNOUNCE_ROUND = 4,
}
