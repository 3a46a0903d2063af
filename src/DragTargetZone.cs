using UnityEngine;

/// <summary>
/// A drop target of the DragManager: an action banner (registered by its DragTargetZoneType) or a building
/// (registered as an additional zone, with the building's id). While an object is dragged, the manager sets the
/// hint a drop here selects, and the id it selects with (0 = the zone takes no drop).
/// </summary>
public class DragTargetZone : MonoBehaviour
{
	private ushort m_DragTargetInstanceID;
	private ushort m_SelectionID;
	private ushort m_SelectionHint;

	public void SetDragTargetInstanceID(ushort instanceID)
	{
		m_DragTargetInstanceID = instanceID;
	}

	internal ushort GetDragTargetInstanceID()
	{
		return m_DragTargetInstanceID;
	}

	internal void SetDropSelection(ushort selectionID, ushort selectionHint)
	{
		m_SelectionID = selectionID;
		m_SelectionHint = selectionHint;
	}

	internal ushort GetDropSelectionID()
	{
		return m_SelectionID;
	}

	internal ushort GetDropSelectionHint()
	{
		return m_SelectionHint;
	}
}
