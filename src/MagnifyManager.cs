using UnityEngine;

/// <summary>
/// Shows one card at a time big at a magnify locator. The card leaves a placeholder in its place and flies back
/// there when unmagnified. With the override layer on (log, end of game), the magnified card rests under that
/// layer and the override panel is shown behind it. The game waits while a card is magnified or flying back.
/// </summary>
public class MagnifyManager : MonoBehaviour
{
	public delegate void MagnifyCallback(CardObject card);

	[SerializeField] private AnimationLocator m_MagnifyCardLocator = null;

	private MagnifyCallback m_OnMagnify;
	private MagnifyCallback m_OnUnmagnify;

	private GameObject m_OverrideLayerObject;
	private GameObject m_OverridePanelObject;
	private bool m_bUseOverrideLayer;

	private CardObject m_MagnifiedCard;			// at, or flying to, m_MagnifiedLocator
	private AnimationLocator m_MagnifiedLocator;
	private GameObject m_SavedOverrideLayer;	// the locator's own override layer
	private GameObject m_ShownPanel;
	private GameObject m_HomePlaceholder;		// the magnified card's place
	private CardObject m_ReturningCard;			// flying back to its place

	public void AddOnMagnifyCallback(MagnifyCallback callback)		{ m_OnMagnify += callback; }
	public void AddOnUnmagnifyCallback(MagnifyCallback callback)	{ m_OnUnmagnify += callback; }

	public void SetOverrideLayerObject(GameObject layer)		{ m_OverrideLayerObject = layer; }
	public void SetOverridePanelObject(GameObject panel)		{ m_OverridePanelObject = panel; }
	public void SetUseOverrideLayer(bool bUseOverrideLayer)		{ m_bUseOverrideLayer = bUseOverrideLayer; }

	public virtual AnimationLocator GetMagnifyCardLocator(CardObject magnifyCard)
	{
		return m_MagnifyCardLocator;
	}

	public CardObject GetMagnifiedCard()
	{
		return m_MagnifiedCard;
	}

	public bool PauseForMagnifyManager()
	{
		return m_MagnifiedCard != null || m_ReturningCard != null;
	}

	internal bool IsMagnifying(CardObject card)
	{
		if (card == null || (card != m_MagnifiedCard && card != m_ReturningCard)) {
			return false;
		}
		AnimateObject animateObject = card.GetComponent<AnimateObject>();
		return animateObject != null && animateObject.IsAnimating();
	}

	/// <summary>
	/// Sends the card to the magnify locator (any other magnified card goes back first). False when the card cannot
	/// move now: already magnified, still moving, or no locator.
	/// </summary>
	public virtual bool StartMagnifyCard(CardObject magnifyCard)
	{
		if (magnifyCard == null || magnifyCard == m_MagnifiedCard) {
			return false;
		}
		AnimateObject animateObject = magnifyCard.GetComponent<AnimateObject>();
		AnimationLocator locator = GetMagnifyCardLocator(magnifyCard);
		if (animateObject == null || animateObject.IsAnimating() || locator == null) {
			return false;
		}
		if (m_MagnifiedCard != null) {
			SendBack(m_MagnifiedCard);
		}

		Transform home = magnifyCard.transform;
		m_HomePlaceholder = new GameObject(magnifyCard.name + " (Placeholder)");
		m_HomePlaceholder.AddComponent<AnimatePlaceholder>().SetOwner(animateObject);
		m_HomePlaceholder.transform.SetParent(home.parent, false);
		m_HomePlaceholder.transform.SetSiblingIndex(home.GetSiblingIndex());
		m_HomePlaceholder.transform.localPosition = home.localPosition;
		m_HomePlaceholder.transform.localRotation = home.localRotation;

		m_MagnifiedCard = magnifyCard;
		m_MagnifiedLocator = locator;
		m_SavedOverrideLayer = locator.GetOverrideAnimationLayer();
		if (m_bUseOverrideLayer && m_OverrideLayerObject != null) {
			locator.SetOverrideAnimationLayer(m_OverrideLayerObject);
			if (m_OverridePanelObject != null) {
				m_ShownPanel = m_OverridePanelObject;
				m_ShownPanel.SetActive(true);
			}
		}
		animateObject.AddOnEndAnimationCallback(OnMagnifiedCardEndAnimation);

		AnimationManager animationManager = animateObject.GetAnimationManager();
		if (animationManager == null || !animationManager.StartAnimationToLocator(animateObject, locator, null)) {
			locator.PlaceAnimateObject(animateObject, true, true, false);
		}

		MagnifyCallback callback = m_OnMagnify;
		if (callback != null) {
			callback(magnifyCard);
		}
		return true;
	}

	/// <summary>
	/// Sends the magnified card back to its place; false if it is not the magnified card.
	/// </summary>
	public virtual bool RemoveMagnifiedCard(CardObject magnifyCard)
	{
		if (magnifyCard == null || magnifyCard != m_MagnifiedCard) {
			return false;
		}
		SendBack(magnifyCard);
		return true;
	}

	/// <summary>
	/// Ends the card's flight to or from the magnify locator at once.
	/// </summary>
	internal void FinishMagnify(CardObject card)
	{
		if (!IsMagnifying(card)) {
			return;
		}
		AnimateObject animateObject = card.GetComponent<AnimateObject>();
		if (card == m_MagnifiedCard) {
			m_MagnifiedLocator.PlaceAnimateObject(animateObject, true, true, false);
		}
		else {
			AnimationEntry entry = animateObject.GetAnimationManager().GetCurrentAnimationEntry(animateObject);
			if (entry != null) {
				ReturnNow(animateObject, entry.m_Placeholder, entry.m_DestinationLocator);
			}
		}
	}

	private void SendBack(CardObject card)
	{
		AnimateObject animateObject = card.GetComponent<AnimateObject>();
		m_MagnifiedLocator.SetOverrideAnimationLayer(m_SavedOverrideLayer);
		if (m_ShownPanel != null) {
			m_ShownPanel.SetActive(false);
			m_ShownPanel = null;
		}
		m_MagnifiedCard = null;
		m_MagnifiedLocator = null;

		GameObject placeholder = m_HomePlaceholder;
		m_HomePlaceholder = null;
		if (placeholder != null && placeholder.transform.parent != null) {
			m_ReturningCard = card;
			AnimationLocator homeLocator = placeholder.transform.parent.GetComponent<AnimationLocator>();
			AnimationManager animationManager = animateObject.GetAnimationManager();
			if (animationManager == null || !animationManager.StartAnimationToLocator(animateObject, homeLocator, placeholder)) {
				ReturnNow(animateObject, placeholder, homeLocator);
			}
		}
		else {
			animateObject.RemoveOnEndAnimationCallback(OnMagnifiedCardEndAnimation);
			if (placeholder != null) {
				Destroy(placeholder);
			}
		}

		MagnifyCallback callback = m_OnUnmagnify;
		if (callback != null) {
			callback(card);
		}
	}

	// Puts the card in its placeholder's place now.
	private void ReturnNow(AnimateObject animateObject, GameObject placeholder, AnimationLocator homeLocator)
	{
		if (placeholder != null) {
			animateObject.transform.SetParent(placeholder.transform.parent, false);
			animateObject.transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());
			animateObject.transform.localPosition = placeholder.transform.localPosition;
			animateObject.transform.localRotation = placeholder.transform.localRotation;
		}
		if (animateObject.GetAnimationManager() != null) {
			animateObject.GetAnimationManager().RemoveUpdateAnimateList(animateObject);
		}
		if (placeholder != null) {
			DestroyImmediate(placeholder);
		}
		animateObject.OnEndAnimation(null, homeLocator);
	}

	// Any end of a move other than the arrival at the magnify locator means the card has left it.
	private void OnMagnifiedCardEndAnimation(AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator)
	{
		CardObject card = animateObject.GetComponent<CardObject>();
		if (card == m_MagnifiedCard && destinationLocator != null && destinationLocator == m_MagnifiedLocator) {
			return;
		}
		animateObject.RemoveOnEndAnimationCallback(OnMagnifiedCardEndAnimation);
		if (card == m_ReturningCard) {
			m_ReturningCard = null;
			// A building of the board (one at no locator) shows its card only while it is magnified.
			CardInPlay building = (destinationLocator != null) ? destinationLocator.GetComponent<CardInPlay>() : null;
			if (building != null && building.GetSourceCard() == card && building.transform.parent.GetComponent<AnimationLocator>() == null) {
				card.gameObject.SetActive(false);
			}
		}
		if (card == m_MagnifiedCard) {
			// Placed somewhere else (the board was rebuilt): nothing to go back to.
			m_MagnifiedLocator.SetOverrideAnimationLayer(m_SavedOverrideLayer);
			if (m_ShownPanel != null) {
				m_ShownPanel.SetActive(false);
				m_ShownPanel = null;
			}
			if (m_HomePlaceholder != null) {
				Destroy(m_HomePlaceholder);
			}
			m_HomePlaceholder = null;
			m_MagnifiedCard = null;
			m_MagnifiedLocator = null;
		}
	}
}
