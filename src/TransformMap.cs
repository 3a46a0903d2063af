using UnityEngine;

/// <summary>
/// The root of the board map. Its zoom is its scale relative to the scale it started with.
/// </summary>
public class TransformMap : MonoBehaviour
{
	private float m_StartScale = 1f;

	void Awake()
	{
		m_StartScale = transform.localScale.x;
	}

	/// <summary>
	/// 1 at the starting zoom, 2 when the map is shown twice as large.
	/// </summary>
	public float GetMapZoomPercent()
	{
		return (m_StartScale != 0f) ? transform.localScale.x / m_StartScale : 1f;
	}
}
