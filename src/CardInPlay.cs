using UnityEngine;

/// <summary>
/// A card put into play on the board (a building): its own instance id, and the card it came from, which may be
/// looked up later by its id.
/// </summary>
public class CardInPlay : MonoBehaviour
{
	protected CardObject m_SourceCard;

	private int m_SourceCardInstanceID;
	private int m_CardInPlayInstanceID;

	public virtual void SetSourceCard(CardObject sourceCard)
	{
		m_SourceCard = sourceCard;
		if (sourceCard != null) {
			m_SourceCardInstanceID = sourceCard.GetCardInstanceID();
		}
	}

	public CardObject GetSourceCard()						{ return m_SourceCard; }
	public int GetSourceCardInstanceID()					{ return m_SourceCardInstanceID; }
	public void SetSourceCardInstanceID(int instanceID)		{ m_SourceCardInstanceID = instanceID; }
	public int GetCardInPlayInstanceID()					{ return m_CardInPlayInstanceID; }
	public void SetCardInPlayInstanceID(int instanceID)		{ m_CardInPlayInstanceID = instanceID; }

	public virtual void UpdateSelectionState(bool bHighlight)
	{
		if (m_SourceCard != null) {
			m_SourceCard.UpdateSelectionState(bHighlight);
		}
	}
}
