using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// An entry of the front-end lists that can be dragged onto a UI_DropTarget. While it is dragged a stand-in for
/// it sits in the drag layer. The drop target sets m_bDragHandled; m_DragEnd is raised when the drag ends, so the
/// owner can tell a drop outside every target.
/// </summary>
public class UI_DragSource : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public delegate void DragEndHandler(UI_DragSource source, PointerEventData eventData);

	public event DragEndHandler m_DragEnd;

	public RectTransform m_dragLayer;

	[HideInInspector]
	public bool m_bDragHandled;

	private bool m_bEnabled = true;
	private bool m_bDragging;
	private GameObject m_dragVisual;

	public bool GetIsDragging()
	{
		return m_bDragging;
	}

	public bool GetIsEnabled()
	{
		return m_bEnabled;
	}

	public void SetEnabled(bool bEnabled)
	{
		m_bEnabled = bEnabled;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (!m_bEnabled)
		{
			return;
		}
		m_bDragHandled = false;
		m_bDragging = true;
		if (m_dragLayer != null)
		{
			// The stand-in lets the pointer reach the targets under it.
			m_dragVisual = new GameObject(name + " (Dragged)", typeof(RectTransform), typeof(CanvasGroup));
			m_dragVisual.transform.SetParent(m_dragLayer, false);
			m_dragVisual.GetComponent<CanvasGroup>().blocksRaycasts = false;
			m_dragVisual.transform.position = eventData.position;
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (m_bDragging && m_dragVisual != null)
		{
			m_dragVisual.transform.position = eventData.position;
		}
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (!m_bDragging)
		{
			return;
		}
		if (m_dragVisual != null)
		{
			Destroy(m_dragVisual);
			m_dragVisual = null;
		}
		if (m_DragEnd != null)
		{
			m_DragEnd(this, eventData);
		}
		m_bDragging = false;
	}
}
