using UnityEngine;

/// <summary>
/// Where the tutorial panel sits (RectTransform values).
/// </summary>
public class TutorialPanelLayout
{
	public Vector2 m_AnchorMin;
	public Vector2 m_AnchorMax;
	public Vector2 m_AnchoredPosition;
	public Vector2 m_SizeDelta;

	public TutorialPanelLayout(Vector2 anchor, Vector2 anchoredPosition, Vector2 sizeDelta)
	{
		m_AnchorMin = anchor;
		m_AnchorMax = anchor;
		m_AnchoredPosition = anchoredPosition;
		m_SizeDelta = sizeDelta;
	}
}
