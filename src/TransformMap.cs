using UnityEngine;

/// <summary>
/// The root of the board map, seen through the map camera (which PinchZoomMap zooms). Its zoom is how much larger the
/// camera shows the map than at the start.
/// </summary>
public class TransformMap : MonoBehaviour
{
	[SerializeField] private Camera m_MapCamera = null;

	private float m_StartViewSize = 1f;

	void Awake()
	{
		m_StartViewSize = GetViewSize();
	}

	// The height the camera sees: its orthographic size, or the tangent of half its field of view.
	private float GetViewSize()
	{
		if (m_MapCamera == null) {
			return 1f;
		}
		return m_MapCamera.orthographic ? m_MapCamera.orthographicSize : Mathf.Tan(m_MapCamera.fieldOfView * 0.5f * Mathf.Deg2Rad);
	}

	/// <summary>
	/// 1 at the starting zoom, 2 when the map is shown twice as large.
	/// </summary>
	public float GetMapZoomPercent()
	{
		float viewSize = GetViewSize();
		return (viewSize > 0f) ? m_StartViewSize / viewSize : 1f;
	}
}
