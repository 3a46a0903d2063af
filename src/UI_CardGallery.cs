/*
 * Shows a carousel of card prefabs filtered by exactly one set toggle and one type toggle.
 * RebuildCardListsAsync loads each matching m_cards entry from Resources into its card field, then
 * fills seven nodes centred on the first loaded card. MoveLeft and MoveRight shift every node and
 * load only the node that wraps to the far end. m_currentIndex indexes m_cards, while
 * m_currentNodeIndex names the node at the centre. ClearCardLists drops all loaded prefabs;
 * OnMenuEnter runs it before every rebuild.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UI_CardGallery : MonoBehaviour
{
	[System.Serializable]
	public struct CardGalleryCard
	{
		[HideInInspector]
		public GameObject card;

		public CardGalleryType cardType;

		public CardGallerySet cardSet;

		public string cardFileName;

		[TextArea(3, 10)]
		public string desc;
	}

	/// <summary>
	/// Values are single bits so they can be tested against the masks built from the toggles.
	/// </summary>
	public enum CardGalleryType
	{
		Faction = 1,
		Lord = 2,
		Intrigue = 4,
		Quest = 8,
		Building = 0x10
	}

	public enum CardGallerySet
	{
		/// <summary>
		/// A card in this set passes every set filter.
		/// </summary>
		Any = 1,
		Base = 2,
		Undermountian = 4,
		Skullport = 8
	}

	[Tooltip("Must be size 7")]
	public UIP_CardGalleryNode[] m_nodes;

	public CardGalleryCard[] m_cards;

	public Toggle m_setToggleBase;

	public Toggle m_setToggleUM;

	public Toggle m_setToggleSP;

	public Toggle m_typeToggleFaction;

	public Toggle m_typeToggleLord;

	public Toggle m_typeToggleIntrigue;

	public Toggle m_typeToggleQuest;

	public Toggle m_typeToggleBuilding;

	public Animator m_backgroundAnimator;

	public GameObject m_debugHalfHeightObject;

	public Toggle m_debugHalfHeightToggle;

	public Text m_lowerText;

	public GameObject m_infoBox;

	public Text m_infoBoxText;

	public GameObject m_loadingScreen;

	/// <summary>
	/// Index into m_cards of the centred card; -1 while no card has loaded.
	/// </summary>
	private int m_currentIndex;

	/// <summary>
	/// Which of the seven nodes is currently in the centre position.
	/// </summary>
	private int m_currentNodeIndex;

	public float m_scaleForFactions = 1f;

	public float m_scaleForLords = 1f;

	public float m_scaleForIntrigue = 1f;

	public float m_scaleForQuests = 1f;

	public float m_scaleForBuildings = 1f;

	private float m_currentScale = 1f;

	private void Awake()
	{
		if (m_debugHalfHeightToggle != null)
		{
			Object.Destroy(m_debugHalfHeightObject);
			m_debugHalfHeightObject = null;
			m_debugHalfHeightToggle = null;
		}
	}

	public void OnMenuEnter()
	{
		ClearCardLists();
		RebuildCardLists();
	}

	public void OnMenuExit(bool bUnderPopup)
	{
		ClearCardLists();
	}

	public void MoveLeft()
	{
		// With no card loaded there is nothing to move to (GetIndex would never finish).
		if (m_currentIndex < 0 || m_cards[m_currentIndex].card == null)
		{
			return;
		}
		for (int i = 0; i < 7; i++)
		{
			m_nodes[i].MoveLeft();
		}
		// The centre advances one node, wrapping from 6 back to 0.
		if (++m_currentNodeIndex >= 7)
		{
			m_currentNodeIndex = 0;
		}
		m_currentIndex = m_nodes[m_currentNodeIndex].m_index;
		// The node three places past the new centre (for example, centre 6 becomes 0, giving
		// target 3) receives the loaded card three steps past the current one.
		int index = GetIndex(m_nodes[m_currentNodeIndex].m_index, 3);
		int targetNode = m_currentNodeIndex + 3;
		if (targetNode >= 7)
		{
			targetNode -= 7;
		}
		m_nodes[targetNode].SetCard(m_cards[index].card, index, m_currentScale);
		SetInfoBox();
		Debug.Log("m_currentNodeIndex = " + m_currentNodeIndex + ", card = " + m_cards[m_currentIndex].cardFileName);
	}

	public void MoveRight()
	{
		// With no card loaded there is nothing to move to (GetIndex would never finish).
		if (m_currentIndex < 0 || m_cards[m_currentIndex].card == null)
		{
			return;
		}
		for (int i = 0; i < 7; i++)
		{
			m_nodes[i].MoveRight();
		}
		// Mirrors MoveLeft: the centre moves back one node, wrapping from 0 to 6. The node three
		// places before it is refilled.
		if (--m_currentNodeIndex < 0)
		{
			m_currentNodeIndex = 6;
		}
		m_currentIndex = m_nodes[m_currentNodeIndex].m_index;
		int index = GetIndex(m_nodes[m_currentNodeIndex].m_index, -3);
		int targetNode = m_currentNodeIndex - 3;
		if (targetNode < 0)
		{
			targetNode += 7;
		}
		m_nodes[targetNode].SetCard(m_cards[index].card, index, m_currentScale);
		SetInfoBox();
		Debug.Log("m_currentNodeIndex = " + m_currentNodeIndex + ", card = " + m_cards[m_currentIndex].cardFileName);
	}

	private void SetInfoBox()
	{
		if (string.IsNullOrEmpty(m_cards[m_currentIndex].desc))
		{
			m_infoBox.SetActive(false);
		}
		else
		{
			m_infoBox.SetActive(true);
			m_infoBoxText.text = m_cards[m_currentIndex].desc;
		}
		// Only faction cards change the background. The first code found in the file name picks
		// BG_Index; if none matches, the previous background stays.
		if (m_cards[m_currentIndex].cardType != CardGalleryType.Faction)
		{
			return;
		}
		if (m_cards[m_currentIndex].cardFileName.Contains("KS"))
		{
			m_backgroundAnimator.SetInteger("BG_Index", 0);
		}
		else if (m_cards[m_currentIndex].cardFileName.Contains("CG"))
		{
			m_backgroundAnimator.SetInteger("BG_Index", 1);
		}
		else if (m_cards[m_currentIndex].cardFileName.Contains("SS"))
		{
			m_backgroundAnimator.SetInteger("BG_Index", 2);
		}
		else if (m_cards[m_currentIndex].cardFileName.Contains("HP"))
		{
			m_backgroundAnimator.SetInteger("BG_Index", 3);
		}
		else if (m_cards[m_currentIndex].cardFileName.Contains("RS"))
		{
			m_backgroundAnimator.SetInteger("BG_Index", 4);
		}
		else if (m_cards[m_currentIndex].cardFileName.Contains("GH"))
		{
			m_backgroundAnimator.SetInteger("BG_Index", 5);
		}
	}

	private void ResetNodes()
	{
		for (int i = 0; i < 7; i++)
		{
			m_nodes[i].ClearCard();
			// Places the nodes at positions 1 to 7, with node 3 in the centre.
			m_nodes[i].ForceMove(i + 1);
		}
		m_currentNodeIndex = 3;
		m_currentIndex = 0;
	}

	public void RebuildCardLists()
	{
		StartCoroutine(RebuildCardListsAsync());
	}

	private IEnumerator RebuildCardListsAsync()
	{
		Debug.Log("Rebuild Card List");
		// Bit values match CardGallerySet and CardGalleryType so the masks can be ANDed with a
		// card's fields.
		int setFlags = 0;
		if (m_setToggleBase.isOn)
		{
			setFlags |= 2;
		}
		if (m_setToggleUM.isOn)
		{
			setFlags |= 4;
		}
		if (m_setToggleSP.isOn)
		{
			setFlags |= 8;
		}
		int typeFlags = 0;
		if (m_typeToggleLord.isOn)
		{
			typeFlags |= 2;
		}
		if (m_typeToggleFaction.isOn)
		{
			typeFlags |= 1;
		}
		if (m_typeToggleIntrigue.isOn)
		{
			typeFlags |= 4;
		}
		if (m_typeToggleQuest.isOn)
		{
			typeFlags |= 8;
		}
		if (m_typeToggleBuilding.isOn)
		{
			typeFlags |= 16;
		}
		// Exactly one set and one type must be on. Otherwise the coroutine stops, leaving the
		// current list and nodes untouched.
		if (!AchievementManagerWrapper.CountBits(setFlags).Equals(1) || !AchievementManagerWrapper.CountBits(typeFlags).Equals(1))
		{
			yield break;
		}
		m_loadingScreen.SetActive(true);
		m_infoBox.SetActive(false);
		ClearCardLists();
		// The loading screen is shown and the list cleared before the coroutine yields.
		yield return new WaitForEndOfFrame();
		string path = string.Empty;
		if (m_typeToggleLord.isOn)
		{
			m_lowerText.text = "Lords";
			path = "Cards/Lords/";
			m_currentScale = m_scaleForLords;
		}
		else if (m_typeToggleFaction.isOn)
		{
			m_lowerText.text = "Factions";
			path = "Cards/Factions/";
			m_currentScale = m_scaleForFactions;
		}
		else if (m_typeToggleIntrigue.isOn)
		{
			m_lowerText.text = "Intrigue";
			path = "Cards/Intrigue/";
			m_currentScale = m_scaleForIntrigue;
		}
		else if (m_typeToggleQuest.isOn)
		{
			m_lowerText.text = "Quests";
			path = "Cards/Quest/";
			m_currentScale = m_scaleForQuests;
		}
		else if (m_typeToggleBuilding.isOn)
		{
			m_lowerText.text = "Buildings";
			path = "Cards/Buildings/";
			m_currentScale = m_scaleForBuildings;
		}
		yield return new WaitForEndOfFrame();
		m_currentIndex = -1;
		for (int i = 0; i < m_cards.GetLength(0); i++)
		{
			CardGalleryCard card = m_cards[i];
			// Skips a card unless its set bit is in the mask or it is marked Any. Example: with
			// only Skullport (8) on, a Base card (2) gives 2 & 8 = 0 and is skipped.
			if (((uint)card.cardSet & (uint)setFlags) == 0 && card.cardSet != CardGallerySet.Any)
			{
				continue;
			}
			if (((uint)card.cardType & (uint)typeFlags) != 0)
			{
				string finalPath = path + m_cards[i].cardFileName;
				if (m_debugHalfHeightToggle != null && m_debugHalfHeightToggle.isOn)
				{
					finalPath += "_HH";
				}
				ResourceRequest resourceRequest = Resources.LoadAsync<GameObject>(finalPath);
				// Cards load one at a time; the coroutine resumes when each request finishes.
				yield return resourceRequest;
				m_cards[i].card = (GameObject)resourceRequest.asset;
				if (m_cards[i].card == null)
				{
					Debug.LogWarning("CardGallery: Unable to get card: " + finalPath);
					continue;
				}
				// Removes any EventTrigger and AudioSource from the loaded object before it is
				// handed to the nodes.
				if (m_cards[i].card.GetComponent<UnityEngine.EventSystems.EventTrigger>() != null)
				{
					Object.Destroy(m_cards[i].card.GetComponent<UnityEngine.EventSystems.EventTrigger>());
				}
				if (m_cards[i].card.GetComponent<AudioSource>() != null)
				{
					Object.Destroy(m_cards[i].card.GetComponent<AudioSource>());
				}
				// The first card that loads successfully becomes the centred card.
				if (m_currentIndex == -1 && m_cards[i].card != null)
				{
					m_currentIndex = i;
				}
			}
		}
		// If no card loaded, the nodes stay cleared from ClearCardLists and only the loading
		// screen is hidden.
		if (m_currentIndex == -1)
		{
			m_loadingScreen.SetActive(false);
			yield break;
		}
		// Node j+3 gets the card j loaded steps from the current one, so node 3 holds the current
		// card, matching m_currentNodeIndex from ResetNodes. With fewer than seven loaded cards,
		// the wrap-around repeats cards.
		for (int j = -3; j <= 3; j++)
		{
			int index = GetIndex(m_currentIndex, j);
			m_nodes[j + 3].SetCard(m_cards[index].card, index, m_currentScale);
		}
		SetInfoBox();
		Debug.Log("m_currentNodeIndex = " + m_currentNodeIndex + ", card = " + m_cards[m_currentIndex].cardFileName);
		yield return new WaitForEndOfFrame();
		m_loadingScreen.SetActive(false);
	}

	/// <summary>
	/// Walks around m_cards one entry at a time, wrapping at both ends, and counts a step only on
	/// entries whose card is loaded. Example: if entries 0, 2 and 5 of six are loaded, GetIndex(5,
	/// 1) wraps past the end to 0 and returns 0, and GetIndex(0, -1) wraps to 5.
	/// </summary>
	private int GetIndex(int startingIndex, int steps)
	{
		int index = startingIndex;
		while (steps != 0)
		{
			index += ((steps > 0) ? 1 : (-1));
			if (index < 0)
			{
				index = m_cards.Length - 1;
			}
			else if (index > m_cards.Length - 1)
			{
				index = 0;
			}
			if (m_cards[index].card != null)
			{
				steps += ((steps > 0) ? (-1) : 1);
			}
		}
		return index;
	}

	private void ClearCardLists()
	{
		// Resets the nodes first so they no longer show the prefabs released below.
		ResetNodes();
		for (int i = 0; i < m_cards.GetLength(0); i++)
		{
			if (m_cards[i].card != null)
			{
				m_cards[i].card = null;
			}
		}
		// Releasing every card reference lets Unity unload the prefabs no longer in use.
		Resources.UnloadUnusedAssets();
	}
}
