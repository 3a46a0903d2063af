using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A card made by a CardManager: its instance id, its selectable state, and magnifying it through the manager's
/// MagnifyManager. The card moves and drags through its AnimateObject and DragObject components.
/// </summary>
public class CardObject : MonoBehaviour
{
	protected CardManager m_CardManager;

	private int m_CardInstanceID;
	private bool m_bSelectable;

	public int GetCardInstanceID()
	{
		return m_CardInstanceID;
	}

	internal void SetCardInstanceID(int instanceID)
	{
		m_CardInstanceID = instanceID;
	}

	/// <summary>
	/// Called by the CardManager once the card is made.
	/// </summary>
	public virtual void SetupCallbacks(CardManager cardManager)
	{
		m_CardManager = cardManager;
	}

	public virtual void SetSelectable(bool bSelectable, Color highlightColor)
	{
		m_bSelectable = bSelectable;
	}

	public bool IsSelectable()
	{
		return m_bSelectable;
	}

	/// <summary>
	/// Selectable, in the colour of the first option hint of this card that has a mapping; else not selectable.
	/// </summary>
	public void UpdateSelectionState(bool bHighlight)
	{
		if (bHighlight) {
			List<ushort> hints = GameOptions.GetSelectionHints((ushort)m_CardInstanceID);
			foreach (ushort hint in hints) {
				foreach (DragSelectionHintDefinition definition in InterfaceSelectionHints.m_DragSelectionHintMapping) {
					if (definition.m_SelectionHint == hint) {
						SetSelectable(true, definition.m_HighlightColor);
						return;
					}
				}
			}
		}
		SetSelectable(false, Color.white);
	}

	public virtual bool CanMagnify(bool bAllowShowingCardBack)
	{
		return true;
	}

	private MagnifyManager GetMagnifyManager()
	{
		return (m_CardManager != null) ? m_CardManager.GetMagnifyManager() : null;
	}

	// The second argument carries no meaning here (every caller passes false).
	public void Magnify(bool bAllowShowingCardBack, bool bReserved)
	{
		MagnifyManager magnifyManager = GetMagnifyManager();
		if (magnifyManager != null && CanMagnify(bAllowShowingCardBack)) {
			magnifyManager.StartMagnifyCard(this);
		}
	}

	/// <summary>
	/// Sends the card back from the magnify locator; ignored while it is still flying there unless forced. The
	/// second argument carries no meaning here (every caller passes true).
	/// </summary>
	public void Unmagnify(bool bForce, bool bReserved)
	{
		MagnifyManager magnifyManager = GetMagnifyManager();
		if (magnifyManager != null && (bForce || !magnifyManager.IsMagnifying(this))) {
			magnifyManager.RemoveMagnifiedCard(this);
		}
	}

	/// <summary>
	/// True while the card flies to or from the magnify locator.
	/// </summary>
	public bool IsMagnifying()
	{
		MagnifyManager magnifyManager = GetMagnifyManager();
		return magnifyManager != null && magnifyManager.IsMagnifying(this);
	}

	public bool IsMagnified()
	{
		MagnifyManager magnifyManager = GetMagnifyManager();
		return magnifyManager != null && magnifyManager.GetMagnifiedCard() == this;
	}

	/// <summary>
	/// Ends a flight to or from the magnify locator at once.
	/// </summary>
	public void FinishMagnify()
	{
		MagnifyManager magnifyManager = GetMagnifyManager();
		if (magnifyManager != null) {
			magnifyManager.FinishMagnify(this);
		}
	}
}
