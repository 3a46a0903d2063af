/*
 * Mirrors one player's game state onto a Unity UI panel and wires that panel's card lists and
 * icons into the shared animation system. SetPlayerData copies counts and flags from a
 * GamePlayerState into optional Text and GameObject widgets; the three Set…List methods first move
 * every card out of a list into the card manager's limbo and then place the cards named by
 * instance ID back in. RebuildAnimationManager registers this panel's locators under a player
 * instance ID so animations can target it. Awake installs the quest sort comparers, and Start
 * reads native game parameters to show or hide the corruption and online widgets.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class PlayerInterface : MonoBehaviour
{
	[SerializeField] private Text m_TextPlayerName = null;
	[SerializeField] private Text m_TextVictoryPoints = null;
	[SerializeField] private Text m_TextResourceGold = null;
	[SerializeField] private Text m_TextResourceCleric = null;
	[SerializeField] private Text m_TextResourceFighter = null;
	[SerializeField] private Text m_TextResourceRogue = null;
	[SerializeField] private Text m_TextResourceWizard = null;
	[SerializeField] private Text m_TextResourceCorruption = null;
	/// <summary>
	/// Indexed by resource type number; GetAnimationNodeResources returns null rather than throwing
	/// for any index outside the array.
	/// </summary>
	[SerializeField] private GameObject[] m_AnimationNodeResources = null;
	[SerializeField] private Text m_TextWorkerCount = null;
	[SerializeField] private WaterdeepMapMarkers m_MapMarker = null;
	[SerializeField] private Text m_TextIntrigueCardCount = null;
	[SerializeField] private Text m_TextActiveQuestCount = null;
	[SerializeField] private Text m_TextCompletedQuestCount = null;
	[SerializeField] private Text m_TextOwnedBuildingCount = null;
	[SerializeField] private GameObject m_FirstPlayerMarker = null;
	[SerializeField] private GameObject m_AmbassadorMarker = null;
	[SerializeField] private GameObject m_ActivePlayerObj = null;
	[SerializeField] private WaterdeepAnimationLocator m_LocatorLordCard = null;
	[SerializeField] private GameObject m_IconLordRevealed = null;
	[SerializeField] private GameObject m_IconBlackmailed = null;
	[SerializeField] private GameObject m_NodeRoot = null;
	[SerializeField] private GameObject m_NodeCorruption = null;

	[SerializeField] private WaterdeepAnimationLocator m_ListIntrigueCards;
	[SerializeField] private WaterdeepAnimationLocator m_ListActiveQuests;
	[SerializeField] private WaterdeepAnimationLocator m_ListCompletedQuests;

	[SerializeField] private WaterdeepAnimationLocator m_IconIntrigueCards;
	[SerializeField] private WaterdeepAnimationLocator m_IconActiveQuests;
	[SerializeField] private WaterdeepAnimationLocator m_IconCompletedQuests;
	[SerializeField] private WaterdeepAnimationLocator m_PlotQuestAnnounceLocator;

	[SerializeField] private WaterdeepAnimationLocator m_IconWorker;
	[SerializeField] private WaterdeepAnimationLocator m_ReturnWorker;

	[SerializeField] private Avatar_UI m_Avatar;
	[SerializeField] private GameObject m_IndicatorAIBusy;
	[SerializeField] private GameObject m_IndicatorAIProgress;
	[SerializeField] private Image m_IndicatorAIProgressImage;
	[SerializeField] private GameObject m_NodeOnlineTimer;
	[SerializeField] private Text m_TextOnlineTimer;
	[SerializeField] private GameObject m_NodeOnlineIndicatorBase;

	[SerializeField] private GameObject m_NodeOnlineIndicatorPrefab = null;
	/// <summary>
	/// Created in Start only for online games with both the base node and prefab set; otherwise it
	/// stays null and the online status and forfeit calls do nothing.
	/// </summary>
	private UIP_OnlineIndicator m_NodeOnlineIndicator = null;

	[SerializeField] private Toggle m_QuestTrayToggle;
	[SerializeField] private Toggle m_CompletedQuestTrayToggle;

	/// <summary>
	/// Holds the last value passed to SetEnabled.
	/// </summary>
	private bool m_bEnabled = true;

	/// <summary>
	/// The player data whose activation this panel switches; the lord button does nothing while it
	/// is null.
	/// </summary>
	private PlayerData m_AssignedToPlayerData = null;

	/// <summary>
	/// Zero means no lord card is currently visible for this player, which makes the lord button
	/// fall back to the masked lord card.
	/// </summary>
	private int m_VisibleLordCardInstanceID = 0;

	/// <summary>
	/// Hands activation from the previous player data to the new one, deactivating the old before
	/// activating the new; passing null only deactivates the current one.
	/// </summary>
	public void SetAssignedPlayerData(PlayerData player_data, AnimationManager animation_manager)
	{
		// Returning for the same instance keeps it from being switched off and straight back on
		// again.
		if (m_AssignedToPlayerData == player_data)
		{
			return;
		}

		if (m_AssignedToPlayerData != null)
		{
			m_AssignedToPlayerData.SetActivated(false, animation_manager);
			m_AssignedToPlayerData = null;
		}

		m_AssignedToPlayerData = player_data;
		if (m_AssignedToPlayerData != null)
		{
			m_AssignedToPlayerData.SetActivated(true, animation_manager);
		}
	}

	public void SetEnabled(bool bEnabled)
	{
		m_bEnabled = bEnabled;

		if (m_NodeRoot != null)
		{
			m_NodeRoot.SetActive(m_bEnabled);
		}
	}

	/// <summary>
	/// Passes the local player index to the active-quest component sitting on the same GameObject
	/// as the active quest list; nothing happens if either is missing.
	/// </summary>
	public void SetupActiveQuestList(int playerIndex)
	{
		if (m_ListActiveQuests != null)
		{
			WaterdeepAnimationLocatorActiveQuests questList = m_ListActiveQuests.GetComponent<WaterdeepAnimationLocatorActiveQuests>();

			if (questList != null)
			{
				questList.SetLocalPlayerIndex(playerIndex);
			}
		}
	}

	/// <summary>
	/// Sends the same local player index to the bonus indicator on both the active and the
	/// completed quest lists, handling each list independently.
	/// </summary>
	public void SetupQuestBonusIndicator(int playerIndex)
	{
		if (m_ListActiveQuests != null)
		{
			WaterdeepQuestBonusIndicator bonusIndicator = m_ListActiveQuests.GetComponent<WaterdeepQuestBonusIndicator>();

			if (bonusIndicator != null)
			{
				bonusIndicator.SetLocalPlayerIndex(playerIndex);
			}
		}

		if (m_ListCompletedQuests != null)
		{
			WaterdeepQuestBonusIndicator bonusIndicator = m_ListCompletedQuests.GetComponent<WaterdeepQuestBonusIndicator>();

			if (bonusIndicator != null)
			{
				bonusIndicator.SetLocalPlayerIndex(playerIndex);
			}
		}
	}

	/// <summary>
	/// Runs before Start, so both comparers are installed before these lists are sorted by calls
	/// made after the panel starts; lists that are not the sorted locator type keep their default
	/// order.
	/// </summary>
	void Awake()
	{
		if (m_ListActiveQuests != null)
		{
			WaterdeepAnimationLocatorSorted sortedLocator = m_ListActiveQuests as WaterdeepAnimationLocatorSorted;
			if (sortedLocator != null)
			{
				sortedLocator.SetSortCompareFunction(CustomSortActiveQuests);
			}
		}

		if (m_ListCompletedQuests != null)
		{
			WaterdeepAnimationLocatorSorted sortedLocator = m_ListCompletedQuests as WaterdeepAnimationLocatorSorted;
			if (sortedLocator != null)
			{
				sortedLocator.SetSortCompareFunction(CustomSortCompletedQuests);
			}
		}
	}

	void Start()
	{
		// The parameters live in native memory, so the pointer is marshalled into a managed
		// GameParameters struct copy before its fields are read.
		IntPtr gameParamsPtr = WaterdeepLib.GetGameParameters();
		GameParameters gameParams = (GameParameters)System.Runtime.InteropServices.Marshal.PtrToStructure(gameParamsPtr, typeof(GameParameters));

		if (m_NodeCorruption != null)
		{
			// The corruption node is shown only when the value 8 bit of gameType is set.
			m_NodeCorruption.SetActive((gameParams.gameType & 8) != 0);
		}

		if (m_NodeOnlineTimer != null)
		{
			m_NodeOnlineTimer.SetActive(WaterdeepLib.GetIsOnlineGame());
		}

		// The indicator is instantiated only when both the base node and prefab are assigned and
		// the game is online.
		if (m_NodeOnlineIndicatorBase != null && m_NodeOnlineIndicatorPrefab != null && WaterdeepLib.GetIsOnlineGame())
		{
			GameObject indicatorNode = Instantiate(m_NodeOnlineIndicatorPrefab);
			// After reparenting, the local position and scale are reset so the indicator sits at
			// the base node's origin at unit scale.
			indicatorNode.transform.SetParent(m_NodeOnlineIndicatorBase.transform);
			indicatorNode.transform.localPosition = Vector3.zero;
			indicatorNode.transform.localScale = Vector3.one;
			m_NodeOnlineIndicator = indicatorNode.GetComponent<UIP_OnlineIndicator>();
		}
	}

	public GameObject GetAnimationNodeResources(int resourceType)
	{
		if (m_AnimationNodeResources != null && resourceType >= 0 && resourceType < m_AnimationNodeResources.Length)
		{
			return m_AnimationNodeResources[resourceType];
		}
		return null;
	}

	public WaterdeepAnimationLocator GetPlotQuestAnnounceLocator()
	{
		return m_PlotQuestAnnounceLocator;
	}

	public WaterdeepAnimationLocator GetListActiveQuests()
	{
		return m_ListActiveQuests;
	}

	/// <summary>
	/// Each widget is optional: every field is checked for null, so a panel lacking some widgets
	/// still updates the ones it has.
	/// </summary>
	public void SetPlayerData(GamePlayerState player_data)
	{
		if (m_TextPlayerName != null)
		{
			m_TextPlayerName.text = player_data.displayName;
		}

		if (m_Avatar != null)
		{
			m_Avatar.SetAvatar(player_data.playerAvatar, true);
		}

		if (m_MapMarker != null)
		{
			m_MapMarker.UpdateMap(player_data.playerFaction, player_data.resourceCountVP);
		}

		// Faction colouring applies only when a ColorByFaction component sits on this same
		// GameObject; the faction is cast to uint for it.
		if (gameObject.GetComponent<ColorByFaction>() != null)
		{
			gameObject.GetComponent<ColorByFaction>().Colorize((uint)player_data.playerFaction);
		}

		if (m_TextVictoryPoints != null)
		{
			m_TextVictoryPoints.text = player_data.resourceCountVP.ToString();
		}

		if (m_TextResourceGold != null)
		{
			m_TextResourceGold.text = player_data.resourceCountGold.ToString();
		}

		if (m_TextResourceCleric != null)
		{
			m_TextResourceCleric.text = player_data.resourceCountCleric.ToString();
		}

		if (m_TextResourceFighter != null)
		{
			m_TextResourceFighter.text = player_data.resourceCountFighter.ToString();
		}

		if (m_TextResourceRogue != null)
		{
			m_TextResourceRogue.text = player_data.resourceCountRogue.ToString();
		}

		if (m_TextResourceWizard != null)
		{
			m_TextResourceWizard.text = player_data.resourceCountWizard.ToString();
		}

		if (m_TextResourceCorruption != null)
		{
			m_TextResourceCorruption.text = player_data.resourceCountCorruption.ToString();
		}

		if (m_TextWorkerCount != null)
		{
			m_TextWorkerCount.text = player_data.workerCount.ToString();
		}

		if (m_TextIntrigueCardCount != null)
		{
			m_TextIntrigueCardCount.text = player_data.cardCountIntrigue.ToString();
		}

		if (m_TextActiveQuestCount != null)
		{
			m_TextActiveQuestCount.text = player_data.cardCountActiveQuests.ToString();
		}

		if (m_TextCompletedQuestCount != null)
		{
			m_TextCompletedQuestCount.text = player_data.cardCountCompletedQuests.ToString();
		}

		if (m_TextOwnedBuildingCount != null)
		{
			// Shows the building count over a fixed 9, so a count of 4 reads "4/9".
			m_TextOwnedBuildingCount.text = player_data.ownedBuildingCount.ToString() + "/9";
		}

		if (m_FirstPlayerMarker != null)
		{
			// The player-state flags are integers, and any non-zero value counts as true.
			m_FirstPlayerMarker.SetActive(player_data.firstPlayer != 0);
		}

		if (m_AmbassadorMarker != null)
		{
			m_AmbassadorMarker.SetActive(player_data.hasAmbassador != 0);
		}

		if (m_ActivePlayerObj != null)
		{
			m_ActivePlayerObj.SetActive(player_data.activePlayer != 0);
		}

		if (m_IconLordRevealed != null)
		{
			m_IconLordRevealed.SetActive(player_data.isLordRevealed != 0);
		}

		if (m_IconBlackmailed != null)
		{
			m_IconBlackmailed.SetActive(player_data.isBlackmailed != 0);
		}

		// The lord card ID is remembered only while the lord is revealed or the player is
		// blackmailed; otherwise it is reset to 0 so the lord button asks the library for the
		// masked card.
		if (player_data.isLordRevealed != 0 || player_data.isBlackmailed != 0)
		{
			m_VisibleLordCardInstanceID = player_data.lordCardInstanceID;
		}
		else
		{
			m_VisibleLordCardInstanceID = 0;
		}
	}

	/// <summary>
	/// SetActive is called only when the state actually changes, and the fill is updated only while
	/// busy, so an idle call leaves the last fill in place.
	/// </summary>
	public void SetPlayerAIState(bool bBusy, float progressPercent)
	{
		if (m_IndicatorAIBusy != null && m_IndicatorAIBusy.activeSelf != bBusy)
		{
			m_IndicatorAIBusy.SetActive(bBusy);
		}

		if (m_IndicatorAIProgress != null && m_IndicatorAIProgress.activeSelf != bBusy)
		{
			m_IndicatorAIProgress.SetActive(bBusy);
		}

		if (m_IndicatorAIProgressImage != null && bBusy)
		{
			// The fill drains as progress rises: 25 percent gives a fill of 0.75, and 100 percent
			// empties it.
			m_IndicatorAIProgressImage.fillAmount = 1.0f - progressPercent / 100.0f;
		}
	}

	/// <summary>
	/// Formats the remaining time as days and hours when at least 24 hours remain, and as
	/// zero-padded hours, minutes and seconds otherwise.
	/// </summary>
	public void SetPlayerOnlineTimer(GamePlayerTimer playerTimerInfo)
	{
		if (m_TextOnlineTimer == null)
		{
			return;
		}

		if (playerTimerInfo.timerHours >= 24)
		{
			// For 50 hours this gives 2 days with 2 hours left, shown as "2d 2h"; minutes and
			// seconds are dropped in this form.
			int numDays = playerTimerInfo.timerHours / 24;
			int remainingHours = playerTimerInfo.timerHours - (numDays * 24);

			m_TextOnlineTimer.text = string.Empty + numDays + "d " + remainingHours + "h";
		}
		else
		{
			// For 5 hours, 3 minutes and 9 seconds this shows "05:03:09".
			m_TextOnlineTimer.text = string.Empty + playerTimerInfo.timerHours.ToString().PadLeft(2, '0') + ":" + playerTimerInfo.timerMinutes.ToString().PadLeft(2, '0') + ":" + playerTimerInfo.timerSeconds.ToString().PadLeft(2, '0');
		}
	}

	public void UpdatePlayerOnlineStatus(uint playerID)
	{
		if (m_NodeOnlineIndicator != null)
		{
			m_NodeOnlineIndicator.SetIndicator(playerID);
		}
	}
	/// <summary>
	/// Shows or hides the forfeit state on the online indicator, if one was created.
	/// </summary>
	public void UpdtaePlayerForfeitStatus(bool bForfeit)
	{
		if (m_NodeOnlineIndicator != null)
		{
			m_NodeOnlineIndicator.ShowForfeit(bForfeit);
		}
	}
	/// <summary>
	/// Rebuilds the intrigue list in two passes: every card child goes to limbo, then each listed
	/// card is fetched by instance ID, activated and placed in the list.
	/// </summary>
	public void SetIntrigueCardList(int intrigue_count, int[] intrigue_list, WaterdeepCardManager card_manager)
	{
		if (m_ListIntrigueCards == null)
		{
			return;
		}

		if (card_manager == null)
		{
			return;
		}

		// The index advances only past children without a WaterdeepCard, so the loop can finish
		// only if each limbo call removes the card from this transform's children.
		for (int i = 0; i < m_ListIntrigueCards.transform.childCount; )
		{
			GameObject go = m_ListIntrigueCards.transform.GetChild(i).gameObject;
			WaterdeepCard card = go.GetComponent<WaterdeepCard>();
			if (card != null)
			{
				card_manager.PlaceCardInCardLimbo(card);
			}
			else
			{
				++i;
			}
		}

		// intrigue_list must hold at least intrigue_count entries; IDs the manager cannot resolve,
		// and objects without an AnimateObject, are skipped.
		for (int i = 0; i < intrigue_count; ++i)
		{
			int instanceID = intrigue_list[i];

			GameObject go = card_manager.GetCardFromInstanceID(instanceID, true);
			if (go == null)
			{
				continue;
			}

			AnimateObject animateObject = go.GetComponent<AnimateObject>();
			if (animateObject != null)
			{
				// The card is activated before placement so it can be shown in the list.
				go.SetActive(true);
				m_ListIntrigueCards.PlaceAnimateObject(animateObject, true, true, false);
			}
		}
	}

	/// <summary>
	/// Same clear-then-place rebuild as the intrigue list, then refreshes the mandatory quest
	/// display once all quests are in place.
	/// </summary>
	public void SetActiveQuestList(int quest_count, int[] quest_list, WaterdeepCardManager card_manager)
	{
		if (m_ListActiveQuests == null)
		{
			return;
		}

		if (card_manager == null)
		{
			return;
		}

		for (int i = 0; i < m_ListActiveQuests.transform.childCount; )
		{
			GameObject go = m_ListActiveQuests.transform.GetChild(i).gameObject;
			WaterdeepCard card = go.GetComponent<WaterdeepCard>();
			if (card != null)
			{
				card_manager.PlaceCardInCardLimbo(card);
			}
			else
			{
				++i;
			}
		}

		for (int i = 0; i < quest_count; ++i)
		{
			int instanceID = quest_list[i];

			GameObject go = card_manager.GetCardFromInstanceID(instanceID, true);
			if (go == null)
			{
				continue;
			}

			AnimateObject animateObject = go.GetComponent<AnimateObject>();
			if (animateObject != null)
			{
				go.SetActive(true);
				m_ListActiveQuests.PlaceAnimateObject(animateObject, true, true, false);
			}
		}

		// Only an active-quests locator has a mandatory quest display; other locator types skip
		// this step.
		WaterdeepAnimationLocatorActiveQuests localizedQuestList = m_ListActiveQuests as WaterdeepAnimationLocatorActiveQuests;
		if (localizedQuestList != null)
		{
			localizedQuestList.UpdateMandatoryQuest();
		}
	}

	/// <summary>
	/// Same clear-then-place rebuild as the intrigue list, applied to completed quests, with no
	/// follow-up step.
	/// </summary>
	public void SetCompletedQuestList(int quest_count, int[] quest_list, WaterdeepCardManager card_manager)
	{
		if (m_ListCompletedQuests == null)
		{
			return;
		}

		if (card_manager == null)
		{
			return;
		}

		for (int i = 0; i < m_ListCompletedQuests.transform.childCount; )
		{
			GameObject go = m_ListCompletedQuests.transform.GetChild(i).gameObject;
			WaterdeepCard card = go.GetComponent<WaterdeepCard>();
			if (card != null)
			{
				card_manager.PlaceCardInCardLimbo(card);
			}
			else
			{
				++i;
			}
		}

		for (int i = 0; i < quest_count; ++i)
		{
			int instanceID = quest_list[i];

			GameObject go = card_manager.GetCardFromInstanceID(instanceID, true);
			if (go == null)
			{
				continue;
			}

			AnimateObject animateObject = go.GetComponent<AnimateObject>();
			if (animateObject != null)
			{
				go.SetActive(true);
				m_ListCompletedQuests.PlaceAnimateObject(animateObject, true, true, false);
			}
		}
	}

	/// <summary>
	/// Returns true only when the lord card was found, was inactive, had a WaterdeepCard, and has
	/// now been placed at the lord locator and magnified.
	/// </summary>
	public bool MagnifyLordCard(int lordCardInstanceID)
	{
		if (m_LocatorLordCard == null)
		{
			return false;
		}

		// The card manager is looked up by its root-level scene path on each call.
		var go = GameObject.Find("/Waterdeep Card Manager");
		WaterdeepCardManager card_manager = go.GetComponent<WaterdeepCardManager>();
		if (card_manager == null)
		{
			return false;
		}

		GameObject lordCard = card_manager.GetCardFromInstanceID(lordCardInstanceID, true);
		// A card already active in the hierarchy is treated as already shown, so repeated presses
		// while it is displayed do nothing.
		if (lordCard == null || lordCard.activeInHierarchy)
		{
			return false;
		}

		WaterdeepCard card = lordCard.GetComponent<WaterdeepCard>();
		if (card == null)
		{
			return false;
		}

		lordCard.SetActive(true);
		m_LocatorLordCard.PlaceAnimateObject(lordCard.GetComponent<AnimateObject>(), true, true, true);
		card.Magnify(true, false);

		return true;
	}

	/// <summary>
	/// Uses the lord card remembered by SetPlayerData, and falls back to the library's masked lord
	/// card when none is visible.
	/// </summary>
	public void OnButtonPressedLord()
	{
		if (m_AssignedToPlayerData == null)
		{
			return;
		}

		int lordCardInstanceID = m_VisibleLordCardInstanceID;
		if (lordCardInstanceID == 0)
		{
			lordCardInstanceID = WaterdeepLib.GetMaskedLordCard();
		}
		MagnifyLordCard(lordCardInstanceID);
	}

	/// <summary>
	/// For each card kind the icon locator takes priority, and the list locator is registered only
	/// when the icon is missing; all registrations are keyed by player_instance_id.
	/// </summary>
	public void RebuildAnimationManager(AnimationManager animation_manager, int player_instance_id)
	{
		if (animation_manager == null)
		{
			return;
		}

		if (m_IconIntrigueCards != null)
		{
			animation_manager.SetAnimationLocator((int)eLocatorIDGlobal.Player_IntrigueCard, player_instance_id, m_IconIntrigueCards);
		}
		else if (m_ListIntrigueCards != null)
		{
			animation_manager.SetAnimationLocator((int)eLocatorIDGlobal.Player_IntrigueCard, player_instance_id, m_ListIntrigueCards);
		}

		if (m_IconActiveQuests != null)
		{
			animation_manager.SetAnimationLocator((int)eLocatorIDGlobal.Player_ActiveQuest, player_instance_id, m_IconActiveQuests);
		}
		else if (m_ListActiveQuests != null)
		{
			animation_manager.SetAnimationLocator((int)eLocatorIDGlobal.Player_ActiveQuest, player_instance_id, m_ListActiveQuests);
		}

		if (m_IconCompletedQuests != null)
		{
			animation_manager.SetAnimationLocator((int)eLocatorIDGlobal.Player_CompletedQuest, player_instance_id, m_IconCompletedQuests);
		}
		else if (m_ListCompletedQuests != null)
		{
			animation_manager.SetAnimationLocator((int)eLocatorIDGlobal.Player_CompletedQuest, player_instance_id, m_ListCompletedQuests);
		}

		if (m_PlotQuestAnnounceLocator != null)
		{
			animation_manager.SetAnimationLocator((int)eLocatorIDGlobal.PlotQuestAnnounce, player_instance_id, m_PlotQuestAnnounceLocator);
		}

		if (m_IconWorker != null)
		{
			animation_manager.SetAnimationLocator((int)eLocatorIDGlobal.Player_Worker, player_instance_id, m_IconWorker);
		}

		if (m_ReturnWorker != null)
		{
			animation_manager.SetAnimationLocator((int)eLocatorIDGlobal.Player_WorkerReturn, player_instance_id, m_ReturnWorker);
		}
	}

	static WaterdeepAnimationLocatorSorted.SortCompareFunction s_SortActiveQuests;
	static WaterdeepAnimationLocatorSorted.SortCompareFunction s_SortCompletedQuests;

	/// <summary>
	/// Orders mandatory quests ahead of other quests; cards are found directly or through a
	/// placeholder's owner.
	/// </summary>
	public static int CustomSortActiveQuests(Transform a, Transform b)
	{
		// Get the underlying WaterdeepCard component, or try to get the underlying card through an AnimatePlaceholder.
		WaterdeepCard card_a = a.GetComponent<WaterdeepCard>();
		// When a has no resolvable card it sorts after b, and when b has none it sorts before, so
		// unresolved entries drift toward the end.
		if (card_a == null)
		{
			AnimatePlaceholder ap = a.GetComponent<AnimatePlaceholder>();
			if (ap == null)
			{
				return 1;
			}
			card_a = ap.GetOwner().GetComponent<WaterdeepCard>();
			if (card_a == null)
			{
				return 1;
			}
		}

		// Get the underlying WaterdeepCard component, or try to get the underlying card through an AnimatePlaceholder.
		WaterdeepCard card_b = b.GetComponent<WaterdeepCard>();
		if (card_b == null)
		{
			AnimatePlaceholder ap = b.GetComponent<AnimatePlaceholder>();
			if (ap == null)
			{
				return -1;
			}
			card_b = ap.GetOwner().GetComponent<WaterdeepCard>();
			if (card_b == null)
			{
				return -1;
			}
		}

		// Two cards of the same group return 0, so their relative order is left to the sorted
		// locator.
		bool bIsMandatoryA = card_a.GetQuestType() == (int)GameData.WaterdeepQuestType.QUEST_TYPE_MANDATORY;
		bool bIsMandatoryB = card_b.GetQuestType() == (int)GameData.WaterdeepQuestType.QUEST_TYPE_MANDATORY;

		if (bIsMandatoryA && !bIsMandatoryB)
		{
			return -1;
		}
		else if (bIsMandatoryB && !bIsMandatoryA)
		{
			return 1;
		}

		return 0;
	}

	/// <summary>
	/// Orders completed quests whose quest type has the 16384 bit set ahead of those without it,
	/// resolving cards the same way as the active-quest comparer.
	/// </summary>
	public static int CustomSortCompletedQuests(Transform a, Transform b)
	{
		// Get the underlying WaterdeepCard component, or try to get the underlying card through an AnimatePlaceholder.
		WaterdeepCard card_a = a.GetComponent<WaterdeepCard>();
		if (card_a == null)
		{
			AnimatePlaceholder ap = a.GetComponent<AnimatePlaceholder>();
			if (ap == null)
			{
				return 1;
			}
			card_a = ap.GetOwner().GetComponent<WaterdeepCard>();
			if (card_a == null)
			{
				return 1;
			}
		}

		// Get the underlying WaterdeepCard component, or try to get the underlying card through an AnimatePlaceholder.
		WaterdeepCard card_b = b.GetComponent<WaterdeepCard>();
		if (card_b == null)
		{
			AnimatePlaceholder ap = b.GetComponent<AnimatePlaceholder>();
			if (ap == null)
			{
				return -1;
			}
			card_b = ap.GetOwner().GetComponent<WaterdeepCard>();
			if (card_b == null)
			{
				return -1;
			}
		}

		// Only that single bit of the quest type is tested; all other bits are ignored for
		// ordering.
		bool bIsOriginalA = ((card_a.GetQuestType() & 16384) != 0);
		bool bIsOriginalB = ((card_b.GetQuestType() & 16384) != 0);

		if (bIsOriginalA && !bIsOriginalB)
		{
			return -1;
		}
		else if (bIsOriginalB && !bIsOriginalA)
		{
			return 1;
		}

		return 0;
	}
}
