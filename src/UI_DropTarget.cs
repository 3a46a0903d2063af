using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// A place a UI_DragSource can be dropped on; the drop is handed to the handler the scene wires to m_onDrop.
/// </summary>
public class UI_DropTarget : MonoBehaviour, IDropHandler
{
	[System.Serializable]
	public class DropEvent : UnityEvent<UI_DragSource, UI_DropTarget> { }

	public DropEvent m_onDrop = new DropEvent();

	public void OnDrop(PointerEventData eventData)
	{
		UI_DragSource source = (eventData.pointerDrag != null) ? eventData.pointerDrag.GetComponent<UI_DragSource>() : null;
		if (source != null && source.GetIsEnabled() && source.GetIsDragging())
		{
			m_onDrop.Invoke(source, this);
		}
	}
}
