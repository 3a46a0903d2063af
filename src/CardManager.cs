using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes the card objects and keeps them by instance id. A new card waits, inactive, under this object until it is
/// placed; it gets the scene's animation, drag and magnify managers.
/// </summary>
public class CardManager : MonoBehaviour
{
	[SerializeField] private AnimationManager m_AnimationManager = null;
	[SerializeField] private DragManager m_DragManager = null;
	[SerializeField] private MagnifyManager m_MagnifyManager = null;

	protected Dictionary<int, GameObject> m_MasterCardList = new Dictionary<int, GameObject>();

	/// <summary>
	/// Made by the game's card manager; null when the card cannot be made.
	/// </summary>
	public virtual GameObject CreateCardFromInstanceID(int instanceID, bool bAddToMasterList = true)
	{
		return null;
	}

	/// <summary>
	/// Gives a newly made card its id and managers, and parks it inactive under this object.
	/// </summary>
	protected void FinishCreateCard(GameObject card, int instanceID)
	{
		CardObject cardObject = card.GetComponent<CardObject>();
		if (cardObject != null) {
			cardObject.SetCardInstanceID(instanceID);
			cardObject.SetupCallbacks(this);
		}
		AnimateObject animateObject = card.GetComponent<AnimateObject>();
		if (animateObject != null && m_AnimationManager != null) {
			animateObject.SetAnimationManager(m_AnimationManager);
		}
		DragObject dragObject = card.GetComponent<DragObject>();
		if (dragObject != null) {
			dragObject.SetDragManager(m_DragManager);
			dragObject.SetDragSelectionID((ushort)instanceID);
		}
		card.transform.SetParent(transform, false);
		card.SetActive(false);
	}

	/// <summary>
	/// The card with that id, made now if it is missing and bCreateIfMissing is set; null if there is none.
	/// </summary>
	public GameObject GetCardFromInstanceID(int instanceID, bool bCreateIfMissing)
	{
		GameObject card;
		if (m_MasterCardList.TryGetValue(instanceID, out card) && card != null) {
			return card;
		}
		if (!bCreateIfMissing) {
			return null;
		}
		m_MasterCardList.Remove(instanceID);
		return CreateCardFromInstanceID(instanceID, true);
	}

	public MagnifyManager GetMagnifyManager()
	{
		return m_MagnifyManager;
	}

	/// <summary>
	/// Refreshes the selectable state of every card (only those shown when bIncludeInactive is false).
	/// </summary>
	public void UpdateSelectionState(bool bHighlight, bool bIncludeInactive)
	{
		foreach (GameObject card in m_MasterCardList.Values) {
			if (card != null && (bIncludeInactive || card.activeInHierarchy)) {
				CardObject cardObject = card.GetComponent<CardObject>();
				if (cardObject != null) {
					cardObject.UpdateSelectionState(bHighlight);
				}
			}
		}
	}
}
