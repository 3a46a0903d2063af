using UnityEngine;

/// <summary>
/// One of the seven places of the card gallery's ring. It shows a copy of one card, knows which entry of the
/// gallery's card list that is (m_index), and moves one place along the ring at a time: positions 1 to 7 from
/// left to right, 4 being the middle. The Animator's "Position" shows the place.
/// </summary>
public class UIP_CardGalleryNode : MonoBehaviour
{
	public int m_index;

	public Transform m_cardRoot;

	public Animator m_animator;

	private const int k_ringSize = 7;

	private GameObject m_card;
	private int m_position = 1;

	public void SetCard(GameObject card, int index, float scale)
	{
		ClearCard();
		m_index = index;
		if (card != null)
		{
			m_card = Instantiate(card, m_cardRoot != null ? m_cardRoot : transform);
			m_card.transform.localScale = new Vector3(scale, scale, scale);
		}
	}

	public void ClearCard()
	{
		if (m_card != null)
		{
			Destroy(m_card);
			m_card = null;
		}
	}

	/// <summary>
	/// Puts the node at a place of the ring at once.
	/// </summary>
	public void ForceMove(int position)
	{
		m_position = position;
		ShowPosition();
	}

	/// <summary>
	/// One place to the left; the leftmost node goes round to the right end.
	/// </summary>
	public void MoveLeft()
	{
		m_position = (m_position > 1) ? m_position - 1 : k_ringSize;
		ShowPosition();
	}

	/// <summary>
	/// One place to the right; the rightmost node goes round to the left end.
	/// </summary>
	public void MoveRight()
	{
		m_position = (m_position < k_ringSize) ? m_position + 1 : 1;
		ShowPosition();
	}

	private void ShowPosition()
	{
		if (m_animator != null)
		{
			m_animator.SetInteger("Position", m_position);
		}
	}
}
