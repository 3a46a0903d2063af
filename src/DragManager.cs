using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Knows the drop zones and the object being dragged. When a drag begins, each zone learns what a drop on it would
/// select: an action banner takes the dragged object's own options whose hint is of the banner's kind; a building
/// takes its own options of the worker-space kind (agents and tokens dropped on it, never cards).
/// </summary>
public class DragManager : MonoBehaviour
{
	// Action banner zones, indexed by DragTargetZoneType.
	public DragTargetZone[] m_DragTargetZones = new DragTargetZone[System.Enum.GetValues(typeof(DragTargetZoneType)).Length];

	// The kind of hint each action banner takes, in DragTargetZoneType order.
	private static readonly InterfaceSelectionHints.EDragTargetType[] s_BannerTargetTypes = {
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_PLAYINTRIGUE,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_DISCARDINTRIGUE,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_ACQUIREQUEST,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_COMPLETEQUEST,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_DISCARDQUEST,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_GIVEQUEST,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_SELECTBUILDING,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_DISCARDBUILDING,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_REVEALEDQUEST,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_REVEALEDBUILDING,
		InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_RETURNAGENT,
	};

	// Dragged objects fly above the board under this layer (optional).
	[SerializeField] private GameObject m_DragLayer = null;

	private List<DragTargetZone> m_AdditionalDragTargetZones = new List<DragTargetZone>();
	private DragObject m_DraggingObject;

	public void AddAdditionalDragTargetZone(DragTargetZone zone)
	{
		if (zone != null && !m_AdditionalDragTargetZones.Contains(zone)) {
			m_AdditionalDragTargetZones.Add(zone);
		}
	}

	public bool IsDraggingObject()
	{
		return m_DraggingObject != null;
	}

	internal GameObject GetDragLayer()
	{
		return m_DragLayer;
	}

	internal void BeginDrag(DragObject dragObject)
	{
		m_DraggingObject = dragObject;
		SetDragTargetZones(dragObject.GetOwnSelectionID());
	}

	internal void EndDrag(DragObject dragObject)
	{
		if (m_DraggingObject == dragObject) {
			m_DraggingObject = null;
		}
	}

	/// <summary>
	/// Sets, for the dragged selection id, what a drop on each zone selects.
	/// </summary>
	public void SetDragTargetZones(ushort selectionID)
	{
		for (int i = 0; i < m_DragTargetZones.Length && i < s_BannerTargetTypes.Length; ++i) {
			if (m_DragTargetZones[i] != null) {
				m_DragTargetZones[i].SetDropSelection(selectionID, FindSelectionHint(selectionID, s_BannerTargetTypes[i]));
			}
		}
		bool bDraggingCard = m_DraggingObject != null && m_DraggingObject.GetComponent<CardObject>() != null;
		foreach (DragTargetZone zone in m_AdditionalDragTargetZones) {
			if (zone != null) {
				ushort zoneID = zone.GetDragTargetInstanceID();
				zone.SetDropSelection(zoneID, bDraggingCard ? (ushort)0 : FindSelectionHint(zoneID, InterfaceSelectionHints.EDragTargetType.E_DRAGTARGET_ASSIGNWORKER));
			}
		}
	}

	// The first option hint of that id whose mapping entry is of that target kind, or 0.
	private static ushort FindSelectionHint(ushort selectionID, InterfaceSelectionHints.EDragTargetType targetType)
	{
		if (selectionID == 0) {
			return 0;
		}
		foreach (ushort hint in GameOptions.GetSelectionHints(selectionID)) {
			foreach (DragSelectionHintDefinition definition in InterfaceSelectionHints.m_DragSelectionHintMapping) {
				if (definition.m_SelectionHint == hint && definition.m_DragTargetType == targetType) {
					return hint;
				}
			}
		}
		return 0;
	}

	/// <summary>
	/// The hint of the registered zone at or above the object under the pointer, and the id a drop there selects.
	/// </summary>
	internal ushort GetDropSelectionHint(GameObject pointerEnter, out ushort selectionID)
	{
		selectionID = 0;
		for (Transform t = (pointerEnter != null) ? pointerEnter.transform : null; t != null; t = t.parent) {
			DragTargetZone zone = t.GetComponent<DragTargetZone>();
			if (zone != null && zone.GetDropSelectionHint() != 0 && (System.Array.IndexOf(m_DragTargetZones, zone) >= 0 || m_AdditionalDragTargetZones.Contains(zone))) {
				selectionID = zone.GetDropSelectionID();
				return zone.GetDropSelectionHint();
			}
		}
		return 0;
	}
}
