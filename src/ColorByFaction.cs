using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tints its graphics with a faction's colour; a faction past the list takes the first colour.
/// </summary>
public class ColorByFaction : MonoBehaviour
{
	public Color[] m_factionColors;

	public Graphic[] m_graphics;

	public void Colorize(uint factionIndex)
	{
		if (m_factionColors == null || m_factionColors.Length == 0 || m_graphics == null)
		{
			return;
		}
		Color color = m_factionColors[factionIndex < m_factionColors.Length ? factionIndex : 0];
		foreach (Graphic graphic in m_graphics)
		{
			if (graphic != null)
			{
				graphic.color = color;
			}
		}
	}
}
