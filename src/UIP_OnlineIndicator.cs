/*
 * Shows one of four status indicators for a player, using either a status looked up from
 * WaterdeepLib by player ID or a status passed in directly. The forfeit indicator is toggled only
 * through ShowForfeit and is left alone by SetIndicator.
 */
using UnityEngine;

public class UIP_OnlineIndicator : MonoBehaviour
{
	public GameObject m_IndicatorOnline = null;
	public GameObject m_IndicatorOffline = null;
	public GameObject m_IndicatorAway = null;
	public GameObject m_IndicatorUnknown = null;
	public GameObject m_IndicatorForfeit = null;	
	
	
	public void SetIndicator(uint playerID)
	{
		int status = WaterdeepLib.NetworkGetUserOnlineStatus(playerID);
		
		// A status that matches none of the four values hides all four indicators, and each
		// indicator field must be assigned before this runs.
		m_IndicatorOnline.SetActive(status == (int)PlayerOnlineStatus.STATUS_ONLINE);
		m_IndicatorOffline.SetActive(status == (int)PlayerOnlineStatus.STATUS_OFFLINE);
		m_IndicatorAway.SetActive(status == (int)PlayerOnlineStatus.STATUS_AWAY);
		m_IndicatorUnknown.SetActive(status == (int)PlayerOnlineStatus.STATUS_UNKNOWN);
	}
	public void SetIndicator(PlayerOnlineStatus status)
	{		
		m_IndicatorOnline.SetActive(status == PlayerOnlineStatus.STATUS_ONLINE);
		m_IndicatorOffline.SetActive(status == PlayerOnlineStatus.STATUS_OFFLINE);
		m_IndicatorAway.SetActive(status == PlayerOnlineStatus.STATUS_AWAY);
		m_IndicatorUnknown.SetActive(status == PlayerOnlineStatus.STATUS_UNKNOWN);
	}
	public void ShowForfeit(bool bShow) {
        m_IndicatorForfeit.SetActive(bShow);
	}
}
