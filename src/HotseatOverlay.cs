using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The screen between hotseat turns that asks to pass the device to the next player. Its tap is wired in the
/// scene to WaterdeepGame.OnHotseatScreenPressed.
/// </summary>
public class HotseatOverlay : MonoBehaviour
{
	[SerializeField] private Text m_PlayerNameText = null;
	[SerializeField] private Text m_RoundText = null;
	[SerializeField] private GameObject[] m_FactionIcons = null;	// by faction index

	public void SetIsVisible(bool bVisible)
	{
		gameObject.SetActive(bVisible);
	}

	public void SetData(string playerName, int round, uint faction)
	{
		if (m_PlayerNameText != null) {
			m_PlayerNameText.text = playerName;
		}
		if (m_RoundText != null) {
			m_RoundText.text = "Round " + round;
		}
		if (m_FactionIcons != null) {
			for (int i = 0; i < m_FactionIcons.Length; ++i) {
				if (m_FactionIcons[i] != null) {
					m_FactionIcons[i].SetActive(faction == i);
				}
			}
		}
	}
}
