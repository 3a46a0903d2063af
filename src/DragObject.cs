using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// An animated object the player can drag onto drop zones. While it is dragged, the zone under the pointer gives it
/// a selection hint (and, for a building, the building's id as the selection id); the end drag callbacks decide
/// what the drop selects. An ended drag returns the object to where it was unless ClearReturnToParent is called.
/// </summary>
public class DragObject : AnimateObject, IBeginDragHandler, IDragHandler, IEndDragHandler
{
	public delegate void DragObjectCallback(DragObject dragObject, PointerEventData eventData);

	// A drag mostly along an axis set here moves the parent scroll rect instead of this object.
	public bool m_bSendHorizontalDragToParentScrollRect;
	public bool m_bSendVerticalDragToParentScrollRect;

	private DragManager m_DragManager;
	private DragObjectCallback m_OnBeginDrag;
	private DragObjectCallback m_OnEndDrag;
	private DragObjectCallback m_OnDragHint;
	private DragObjectCallback m_OverrideDrag;

	private bool m_bDraggable = true;
	private ushort m_DragSelectionID;
	private ushort m_DragSelectionOverrideID;
	private ushort m_DropSelectionID;		// the id the zone under the pointer selects, while dragging
	private ushort m_DragSelectionHint;

	private bool m_bDragging;
	private ScrollRect m_ScrollRect;		// the scroll rect taking this drag
	private bool m_bReturnToParent;
	private Transform m_ReturnParent;
	private int m_ReturnSiblingIndex;
	private Vector3 m_ReturnLocalPosition;
	private float m_ReturnTargetScale;

	public void AddOnBeginDragCallback(DragObjectCallback callback)		{ m_OnBeginDrag += callback; }
	public void AddOnEndDragCallback(DragObjectCallback callback)		{ m_OnEndDrag += callback; }
	public void AddOnDragHintCallback(DragObjectCallback callback)		{ m_OnDragHint += callback; }

	/// <summary>
	/// While set, a begin drag calls it instead of dragging this object.
	/// </summary>
	public void AddOverrideDragCallback(DragObjectCallback callback)	{ m_OverrideDrag += callback; }
	public void RemoveOverrideDragCallback(DragObjectCallback callback)	{ m_OverrideDrag -= callback; }

	public DragManager GetDragManager()						{ return m_DragManager; }
	public void SetDragManager(DragManager dragManager)		{ m_DragManager = dragManager; }

	public void SetIsDraggable(bool bDraggable)				{ m_bDraggable = bDraggable; }

	public void SetSendHorizontalDragToParentScrollRect(bool bSend)	{ m_bSendHorizontalDragToParentScrollRect = bSend; }
	public void SetSendVerticalDragToParentScrollRect(bool bSend)	{ m_bSendVerticalDragToParentScrollRect = bSend; }

	public void SetDragSelectionID(ushort selectionID)					{ m_DragSelectionID = selectionID; }
	public void SetDragSelectionOverrideID(ushort selectionID)			{ m_DragSelectionOverrideID = selectionID; }

	/// <summary>
	/// The id the drop selects: the drop zone's while it gives one, else the override id, else the own id.
	/// </summary>
	public ushort GetDragSelectionID()
	{
		if (m_DropSelectionID != 0) {
			return m_DropSelectionID;
		}
		return (m_DragSelectionOverrideID != 0) ? m_DragSelectionOverrideID : m_DragSelectionID;
	}

	// The id before any drop zone: what the zones are matched against.
	internal ushort GetOwnSelectionID()
	{
		return (m_DragSelectionOverrideID != 0) ? m_DragSelectionOverrideID : m_DragSelectionID;
	}

	/// <summary>
	/// The hint of the drop zone under the pointer (0 = none).
	/// </summary>
	public ushort GetDragSelectionHint()					{ return m_DragSelectionHint; }
	public void SetDragSelectionHint(ushort hint)			{ m_DragSelectionHint = hint; }

	public void ClearReturnToParent()
	{
		m_bReturnToParent = false;
	}

	public void OnBeginDrag(PointerEventData eventData)
	{
		if (m_OverrideDrag != null) {
			m_OverrideDrag(this, eventData);
			return;
		}
		if (!m_bDraggable || m_bDragging) {
			return;
		}

		Vector2 delta = eventData.delta;
		bool bHorizontal = Mathf.Abs(delta.x) > Mathf.Abs(delta.y);
		bool bVertical = Mathf.Abs(delta.y) > Mathf.Abs(delta.x);
		if ((bHorizontal && m_bSendHorizontalDragToParentScrollRect) || (bVertical && m_bSendVerticalDragToParentScrollRect)) {
			for (Transform parent = transform.parent; parent != null && m_ScrollRect == null; parent = parent.parent) {
				m_ScrollRect = parent.GetComponent<ScrollRect>();
			}
			IBeginDragHandler handler = m_ScrollRect as IBeginDragHandler;
			if (handler != null) {
				handler.OnBeginDrag(eventData);
			}
			if (m_ScrollRect != null) {
				return;
			}
		}

		m_bDragging = true;
		m_bReturnToParent = true;
		m_ReturnParent = transform.parent;
		m_ReturnSiblingIndex = transform.GetSiblingIndex();
		m_ReturnLocalPosition = transform.localPosition;
		m_ReturnTargetScale = GetCurrentScale();
		m_DropSelectionID = 0;
		m_DragSelectionHint = 0;

		if (m_DragManager != null) {
			GameObject dragLayer = m_DragManager.GetDragLayer();
			if (dragLayer != null) {
				transform.SetParent(dragLayer.transform, true);
			}
			m_DragManager.BeginDrag(this);
		}

		DragObjectCallback callback = m_OnBeginDrag;
		if (callback != null) {
			callback(this, eventData);
		}
	}

	public void OnDrag(PointerEventData eventData)
	{
		if (m_ScrollRect != null) {
			IDragHandler handler = m_ScrollRect as IDragHandler;
			if (handler != null) {
				handler.OnDrag(eventData);
			}
			return;
		}
		if (!m_bDragging) {
			return;
		}
		transform.position = eventData.position;
		UpdateDropZone(eventData);
	}

	public void OnEndDrag(PointerEventData eventData)
	{
		if (m_ScrollRect != null) {
			IEndDragHandler handler = m_ScrollRect as IEndDragHandler;
			if (handler != null) {
				handler.OnEndDrag(eventData);
			}
			m_ScrollRect = null;
			return;
		}
		if (!m_bDragging) {
			return;
		}
		UpdateDropZone(eventData);
		m_bDragging = false;
		if (m_DragManager != null) {
			m_DragManager.EndDrag(this);
		}

		DragObjectCallback callback = m_OnEndDrag;
		if (callback != null) {
			callback(this, eventData);
		}

		m_DropSelectionID = 0;
		m_DragSelectionHint = 0;
		if (m_bReturnToParent && this != null) {
			m_bReturnToParent = false;
			if (m_ReturnParent != null) {
				transform.SetParent(m_ReturnParent, false);
				transform.SetSiblingIndex(m_ReturnSiblingIndex);
			}
			transform.localPosition = m_ReturnLocalPosition;
			SetTargetScale(m_ReturnTargetScale);
		}
	}

	// Takes the hint and id of the drop zone under the pointer; the hint callbacks run when they change.
	private void UpdateDropZone(PointerEventData eventData)
	{
		ushort selectionID = 0;
		ushort hint = 0;
		if (m_DragManager != null) {
			hint = m_DragManager.GetDropSelectionHint(eventData.pointerEnter, out selectionID);
		}
		if (hint == m_DragSelectionHint && selectionID == m_DropSelectionID) {
			return;
		}
		m_DragSelectionHint = hint;
		m_DropSelectionID = selectionID;
		DragObjectCallback callback = m_OnDragHint;
		if (callback != null) {
			callback(this, eventData);
		}
	}
}
