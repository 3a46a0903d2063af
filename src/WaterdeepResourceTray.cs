using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The tray of resource tokens placed on a building: per resource type, an icon shown while the count is above
/// zero, and the count.
/// </summary>
public class WaterdeepResourceTray : MonoBehaviour
{
	[SerializeField] private GameObject[] m_ResourceIcons = null;	// by resource type
	[SerializeField] private Text[] m_ResourceCounts = null;		// by resource type

	public void SetResourceCounts(short[] resourceCounts)
	{
		for (int i = 0; resourceCounts != null && i < resourceCounts.Length; ++i) {
			if (m_ResourceIcons != null && i < m_ResourceIcons.Length && m_ResourceIcons[i] != null) {
				m_ResourceIcons[i].SetActive(resourceCounts[i] > 0);
			}
			if (m_ResourceCounts != null && i < m_ResourceCounts.Length && m_ResourceCounts[i] != null) {
				m_ResourceCounts[i].text = resourceCounts[i].ToString();
			}
		}
	}
}
