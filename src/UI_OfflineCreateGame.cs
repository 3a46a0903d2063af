/*
 * Builds an offline game of up to six seats and starts it. Seats are filled from AI buttons, a
 * friends list, a name-and-avatar panel for a new human, or by dragging, and each change calls
 * CheckCanCreateGame to refresh rename buttons, grey out seated friends and show or hide the start
 * button. Expansion toggles gate the sixth seat and the long game, and scenario flags from the
 * purchase wrapper lock options not owned. Choices are saved to player preferences on exit and on
 * start and restored on entry; CreateGame packs the seated players and a bit-packed game type into
 * WaterdeepLib.StartGame.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_OfflineCreateGame : MonoBehaviour
{
	public GameObject m_startButton;

	public UIC_FriendsList m_profileList;

	public GameObject m_oppList;

	public GameObject m_avatarSelect;

	public GameObject m_avatarSelectBlockerL;

	public GameObject m_avatarSelectBlockerR;

	public InputField m_nameField;

	public Toggle[] m_avatars;

	public Button[] m_renameButtons;

	public UIP_CreateGameSlot[] m_factionSlots;

	public UIP_CreateGameDraggable[] m_defaultDraggables;

	public UI_DragSource[] m_factionDragSlots;

	public GameObject m_sixthPlayerSlotBase;

	public Toggle m_skullportToggle;

	public GameObject m_skullportLockObj;

	public Toggle m_undermountainToggle;

	public GameObject m_undermountainLockObj;

	public Toggle m_longGameToggle;

	public GameObject m_longGameLockObj;

	public GameObject m_dragLayer;

	private ProfileManager m_offlineProfileManager;

	/// <summary>
	/// The seat that the name-and-avatar panel fills on confirm; it is set by the level-0 AI
	/// button, a rename or a Human Player drop.
	/// </summary>
	private int m_genericHumanSlotIndex;

	/// <summary>
	/// Set by a Human Player drop so that LateUpdate opens the name-and-avatar panel after the drop
	/// has been handled.
	/// </summary>
	private bool m_bTurnOnAvatarSelectOnUpdate;

	private List<GameObject> m_createdDraggables;

	private InAppPurchaseWrapper m_InAppPurchase;

	private void Awake()
	{
		if (m_InAppPurchase == null)
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag("IAP Manager");
			if (gameObject != null)
			{
				m_InAppPurchase = gameObject.GetComponent<InAppPurchaseWrapper>();
			}
		}
		if (m_offlineProfileManager == null)
		{
			GameObject screenManager = GameObject.FindGameObjectWithTag("Screen Manager");
			m_offlineProfileManager = screenManager.GetComponent<ProfileManager>();
		}
		if (m_createdDraggables == null)
		{
			m_createdDraggables = new List<GameObject>();
		}
		for (int i = 0; i < m_factionDragSlots.Length; i++)
		{
			// Lets a slot that is dragged away without landing on a target be cleared.
			m_factionDragSlots[i].m_DragEnd += HandleSlotOnEndDrag;
		}
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		// Entries 0 to 2 are AI levels 1 to 3 and entry 3 is the human with level 0, so AI level n
		// always uses m_defaultDraggables[n - 1].
		for (int j = 0; j < 4; j++)
		{
			m_defaultDraggables[j].m_aiLevel = (uint)(j + 1);
			m_defaultDraggables[j].m_profile = new ProfileManager.OfflineProfileEntry();
			m_offlineProfileManager.InitializeNewEntry(ref m_defaultDraggables[j].m_profile);
			switch (j)
			{
			case 0:
				m_defaultDraggables[j].m_profile.name = "AI Player - Easy";
				break;
			case 1:
				m_defaultDraggables[j].m_profile.name = "AI Player - Medium";
				break;
			case 2:
				m_defaultDraggables[j].m_profile.name = "AI Player - Hard";
				break;
			case 3:
				m_defaultDraggables[j].m_profile.name = "Human Player";
				m_defaultDraggables[j].m_aiLevel = 0;
				break;
			default:
				m_defaultDraggables[j].m_profile.name = "Player";
				m_defaultDraggables[j].m_aiLevel = 0;
				break;
			}
			m_defaultDraggables[j].m_profile.avatarIndex = 1;
		}
		for (int k = 0; k < 6; k++)
		{
			m_factionSlots[k].ClearSlot();
		}
		CheckCanCreateGame();
	}

	public void OnEnterMenu()
	{
		for (int i = 0; i < m_createdDraggables.Count; i++)
		{
			UnityEngine.Object.Destroy(m_createdDraggables[i].gameObject);
		}
		m_oppList.SetActive(true);
		m_avatarSelect.SetActive(false);
		m_avatarSelectBlockerL.SetActive(false);
		m_avatarSelectBlockerR.SetActive(false);
		m_nameField.text = string.Empty;
		m_createdDraggables.Clear();
		m_profileList.Initialize(null, HandleClickOnSlot, this);
		// Settings are restored between the disable and enable calls on the audio handler, so the
		// toggle changes they make happen inside that window.
		if (ScreenManager.instance.m_audioHandler != null)
		{
			ScreenManager.instance.m_audioHandler.DisableToggleSoundEffects();
		}
		RetreiveSettings();
		CheckSixthPlayerSlot();
		OnGameTypeChanged();
		CheckCanCreateGame();
		if (ScreenManager.instance.m_audioHandler != null)
		{
			ScreenManager.instance.m_audioHandler.EnableToggleSoundEffects();
		}
	}

	private void LateUpdate()
	{
		if (m_bTurnOnAvatarSelectOnUpdate)
		{
			m_oppList.SetActive(false);
			m_avatarSelect.SetActive(true);
			m_avatarSelectBlockerL.SetActive(true);
			m_avatarSelectBlockerR.SetActive(true);
			m_nameField.text = string.Empty;
			m_bTurnOnAvatarSelectOnUpdate = false;
		}
	}

	private void HandleClickOnSlot(UIP_Profile slot, UIP_Profile.ClickEventType evt)
	{
		for (int i = 0; i < m_factionSlots.Length; i++)
		{
			// The sixth seat counts only while its base is shown, otherwise the search stops after
			// five; if no seat is free, the click does nothing.
			if (i == 5 && !m_sixthPlayerSlotBase.activeSelf)
			{
				break;
			}
			if (!m_factionSlots[i].m_bActive)
			{
				m_factionSlots[i].SetData(true, slot.GetOfflineProfile(), 0);
				break;
			}
		}
		CheckCanCreateGame();
	}

	public void HandleClickOnAI(int aiLevel)
	{
		// A child under the drag layer means a drag is in progress, so clicks are ignored until it
		// ends.
		if (m_dragLayer.transform.childCount > 0)
		{
			return;
		}
		for (int i = 0; i < m_factionSlots.Length; i++)
		{
			if (i == 5 && !m_sixthPlayerSlotBase.activeSelf)
			{
				break;
			}
			if (!m_factionSlots[i].m_bActive)
			{
				// Level 0 asks for a name and avatar first and remembers seat i for
				// HandleCreateGenericHumanConfirm; other levels seat a default AI, so level 2 uses
				// entry 1, "AI Player - Medium".
				if (aiLevel == 0)
				{
					m_oppList.SetActive(false);
					m_avatarSelect.SetActive(true);
					m_avatarSelectBlockerL.SetActive(true);
					m_avatarSelectBlockerR.SetActive(true);
					m_nameField.text = string.Empty;
					m_genericHumanSlotIndex = i;
				}
				else
				{
					m_factionSlots[i].SetData(true, m_defaultDraggables[aiLevel - 1].m_profile, (uint)aiLevel);
				}
				break;
			}
		}
		CheckCanCreateGame();
	}

	public void HandleCreateGenericHumanConfirm()
	{
		if (string.IsNullOrEmpty(m_nameField.text))
		{
			return;
		}
		int avatarIndex = 1;
		// Avatar indexes are one-based: the first toggle that is on gives its position plus one,
		// so toggle 2 gives 3, and with none on the index stays 1.
		for (int i = 0; i < m_avatars.Length; i++)
		{
			if (m_avatars[i].isOn)
			{
				avatarIndex = i + 1;
				break;
			}
		}
		ProfileManager.OfflineProfileEntry profileData = new ProfileManager.OfflineProfileEntry();
		profileData.name = m_nameField.text;
		profileData.avatarIndex = (byte)avatarIndex;
		m_factionSlots[m_genericHumanSlotIndex].SetData(true, profileData, 0);
		m_oppList.SetActive(true);
		m_avatarSelect.SetActive(false);
		m_avatarSelectBlockerL.SetActive(false);
		m_avatarSelectBlockerR.SetActive(false);
		m_nameField.text = string.Empty;
		CheckCanCreateGame();
	}

	public void OnExitMenu(bool bUnderPopup)
	{
		StoreSettings();
		m_profileList.Destroy();
	}

	public void OnAvatarSelectPressed(bool bIsRightPlayer)
	{
	}

	public void OnGameTypeChanged()
	{
		// With both expansions on, the long game is forced on, and with neither it is forced off;
		// with only one, the long-game toggle keeps the player's setting.
		if (m_undermountainToggle.isOn && m_skullportToggle.isOn)
		{
			m_longGameToggle.isOn = true;
		}
		else if (!m_undermountainToggle.isOn && !m_skullportToggle.isOn)
		{
			m_longGameToggle.isOn = false;
		}
		CheckCanCreateGame();
	}

	public void OnPlayerRenamePressed(int index)
	{
		m_oppList.SetActive(false);
		m_avatarSelect.SetActive(true);
		m_avatarSelectBlockerL.SetActive(true);
		m_avatarSelectBlockerR.SetActive(true);
		m_nameField.text = m_factionSlots[index].m_playerName.text;
		// Slot avatars are one-based, so avatar 3 selects toggle 2.
		m_avatars[m_factionSlots[index].m_avatar.GetIndex() - 1].isOn = true;
		m_genericHumanSlotIndex = index;
	}

	public void OnPlayerPressed(int index)
	{
		if (!m_factionSlots[index].m_bActive)
		{
			m_factionSlots[index].SetData(true, m_defaultDraggables[0].m_profile, 1);
		}
		else
		{
			// Each press cycles the seat: empty, Easy (1), Medium (2), Hard (3), human (0), then
			// empty again, because 0 + 1 = 1 clears the seat and 3 + 1 = 4 seats the default
			// human.
			uint nextAiLevel = m_factionSlots[index].m_aiLevel + 1;
			if (nextAiLevel == 1)
			{
				m_factionSlots[index].ClearSlot();
			}
			else if (nextAiLevel > 3)
			{
				m_factionSlots[index].SetData(true, m_defaultDraggables[3].m_profile, 0);
			}
			else
			{
				m_factionSlots[index].SetData(true, m_defaultDraggables[nextAiLevel - 1].m_profile, nextAiLevel);
			}
		}
		CheckCanCreateGame();
	}

	private void HandleSlotOnEndDrag(UI_DragSource dragger, PointerEventData evt)
	{
		// A drag that no drop target handled clears the slot it came from, so dragging a seat off
		// the board empties it.
		if (!dragger.m_bDragHandled)
		{
			UIP_CreateGameSlot slot = dragger.gameObject.GetComponent<UIP_CreateGameSlot>();
			if (slot != null)
			{
				slot.ClearSlot();
				CheckCanCreateGame();
			}
		}
	}

	public void PlayerSlotDropped(UI_DragSource src, UI_DropTarget target)
	{
		if (src != null)
		{
			// Marking the drag handled keeps HandleSlotOnEndDrag from clearing the source slot.
			src.m_bDragHandled = true;
			if (!src.GetIsEnabled() || !src.GetIsDragging())
			{
				return;
			}
			// Three cases are tried in turn: a palette draggable, a friends-list profile, and a
			// seat moved onto another seat; each one looks for the slot on the target and then in
			// its children.
			bool bHandled = false;
			UIP_CreateGameDraggable draggable = src.gameObject.GetComponent<UIP_CreateGameDraggable>();
			if (draggable != null)
			{
				UIP_CreateGameSlot targetSlot = target.gameObject.GetComponent<UIP_CreateGameSlot>();
				if (targetSlot == null)
				{
					targetSlot = target.gameObject.GetComponentInChildren<UIP_CreateGameSlot>();
				}
				if (targetSlot != null)
				{
					// The default Human Player is not seated directly; LateUpdate opens the
					// name-and-avatar panel for the target seat instead.
					if (draggable.m_profile == m_defaultDraggables[3].m_profile)
					{
						m_bTurnOnAvatarSelectOnUpdate = true;
						m_genericHumanSlotIndex = (int)targetSlot.index;
					}
					else
					{
						targetSlot.SetData(true, draggable.m_profile, draggable.m_aiLevel);
					}
					bHandled = true;
				}
			}
			if (!bHandled)
			{
				UIP_Profile profile = src.gameObject.GetComponent<UIP_Profile>();
				if (profile != null)
				{
					UIP_CreateGameSlot profileTargetSlot = target.gameObject.GetComponent<UIP_CreateGameSlot>();
					if (profileTargetSlot == null)
					{
						profileTargetSlot = target.gameObject.GetComponentInChildren<UIP_CreateGameSlot>();
					}
					if (profileTargetSlot != null)
					{
						profileTargetSlot.SetData(true, profile.GetOfflineProfile(), 0);
						bHandled = true;
					}
				}
			}
			if (!bHandled)
			{
				UIP_CreateGameSlot sourceSlot = src.gameObject.GetComponent<UIP_CreateGameSlot>();
				if (sourceSlot != null)
				{
					UIP_CreateGameSlot swapTargetSlot = target.gameObject.GetComponent<UIP_CreateGameSlot>();
					if (swapTargetSlot == null)
					{
						swapTargetSlot = target.gameObject.GetComponentInChildren<UIP_CreateGameSlot>();
					}
					if (swapTargetSlot != null)
					{
						// The target's values are copied first because SetData overwrites them;
						// then the two seats trade contents, an empty seat included.
						bool bTargetActive = swapTargetSlot.m_bActive;
						ProfileManager.OfflineProfileEntry targetProfile = swapTargetSlot.m_profile;
						uint targetAiLevel = swapTargetSlot.m_aiLevel;
						swapTargetSlot.SetData(sourceSlot.m_bActive, sourceSlot.m_profile, sourceSlot.m_aiLevel);
						sourceSlot.SetData(bTargetActive, targetProfile, targetAiLevel);
					}
					else
					{
						// A seat dropped on something that has no slot is emptied.
						sourceSlot.ClearSlot();
					}
					bHandled = true;
				}
			}
		}
		CheckCanCreateGame();
	}

	private void CheckCanCreateGame()
	{
		int playerCount = 0;
		int humanCount = 0;
		// Every friend is made clickable again, then any friend matching a seated human by name
		// and avatar is greyed out.
		m_profileList.SetAllInteractable();
		for (int i = 0; i < 6; i++)
		{
			m_renameButtons[i].interactable = false;
			if (m_factionSlots[i].m_bActive)
			{
				playerCount++;
				if (m_factionSlots[i].m_aiLevel == 0)
				{
					humanCount++;
					m_renameButtons[i].interactable = true;
					UIP_Profile profileSlot = m_profileList.GetFriendSlotByNameAndAvatar(m_factionSlots[i].m_profile.name, m_factionSlots[i].m_profile.avatarIndex);
					if (profileSlot != null)
					{
						profileSlot.SetInteractable(false);
					}
				}
			}
		}
		// Six players force the long game on.
		if (playerCount == 6)
		{
			m_longGameToggle.isOn = true;
		}
		// Starting needs at least two seats and at least one human, so two AI seats alone keep the
		// button hidden.
		m_startButton.SetActive(playerCount >= 2 && humanCount >= 1);
	}

	public void CreateGame()
	{
		uint num = 0u;
		int emptySlot = UIC_OfflineGameList.GetEmptySlot();
		// A negative value means there is no free save slot, so nothing starts.
		if (emptySlot < 0)
		{
			return;
		}
		GameParameters gameParameters = default(GameParameters);
		gameParameters.gameType = 0;
		// Bits: 2 for the long game, 4 for Undermountain and 8 for Skullport, so all three on
		// gives 14.
		gameParameters.gameType |= (ushort)(m_longGameToggle.isOn ? 2 : 0);
		gameParameters.gameType |= (ushort)(m_undermountainToggle.isOn ? 4 : 0);
		gameParameters.gameType |= (ushort)(m_skullportToggle.isOn ? 8 : 0);
		if (m_InAppPurchase != null)
		{
			num = gameParameters.gameType;
			// Every requested bit must be among the available flags: a request of 14 against
			// available flags of 6 gives 6, not 14, so the game does not start.
			if ((num & m_InAppPurchase.GetAvailableScenarioFlags()) != num)
			{
				return;
			}
		}
		AppPlayerData[] players = new AppPlayerData[6];
		int playerCount = 0;
		bool bFirstHumanSeated = false;
		// Seats are packed without gaps, skipping hidden or empty slots, so playerCount is also
		// the next array index; ids count up from 100, while the colour index keeps the seat
		// number i.
		for (int i = 0; i < 6; i++)
		{
			if (!m_factionSlots[i].gameObject.activeSelf || !m_factionSlots[i].m_bActive)
			{
				continue;
			}
			players[playerCount].name = m_factionSlots[i].m_profile.name;
			players[playerCount].id = 100 + playerCount;
			players[playerCount].userAvatar = 1;
			players[playerCount].userRating = 0;
			players[playerCount].playerParameters = default(PlayerParameters);
			players[playerCount].playerParameters.avatar = m_factionSlots[i].m_profile.avatarIndex;
			players[playerCount].playerParameters.avatarColorIndex = (byte)i;
			// The first human gets player type 0 and any later human gets type 1; AI seats get
			// type 2 with difficulty equal to level minus one, and any level above 2 maps to 2.
			if (m_factionSlots[i].m_aiLevel == 0)
			{
				if (bFirstHumanSeated)
				{
					players[playerCount].playerType = 1;
				}
				else
				{
					players[playerCount].playerType = 0;
					bFirstHumanSeated = true;
				}
				players[playerCount].aiDifficultyLevel = 0;
			}
			else if (m_factionSlots[i].m_aiLevel == 1)
			{
				players[playerCount].playerType = 2;
				players[playerCount].aiDifficultyLevel = 0;
			}
			else if (m_factionSlots[i].m_aiLevel == 2)
			{
				players[playerCount].playerType = 2;
				players[playerCount].aiDifficultyLevel = 1;
			}
			else
			{
				players[playerCount].playerType = 2;
				players[playerCount].aiDifficultyLevel = 2;
			}
			players[playerCount].networkPlayerState = 0;
			players[playerCount].networkPlayerTimer = 0;
			playerCount++;
		}
		System.Random random = new System.Random();
		ScreenManager.s_shortFilename = UIC_OfflineGameList.GetShortFileName(emptySlot);
		ScreenManager.s_fullFilename = UIC_OfflineGameList.GetFullFileName(emptySlot);
		uint mapRandomSeed = (uint)random.Next();
		// Pinning keeps the parameters at a fixed address during the StartGame call, and the
		// handle is freed right after it.
		GCHandle hGameParameters = GCHandle.Alloc(gameParameters, GCHandleType.Pinned);
		WaterdeepLib.StartGame(hGameParameters.AddrOfPinnedObject(), playerCount, players, mapRandomSeed);
		hGameParameters.Free();
		StoreSettings();
		ScreenManager.instance.LoadIntoGameScreen(1);
	}

	public void CheckSixthPlayerSlot()
	{
		// The sixth seat exists only while an expansion is on; hiding it also empties it.
		if (m_undermountainToggle.isOn || m_skullportToggle.isOn)
		{
			m_sixthPlayerSlotBase.SetActive(true);
		}
		else
		{
			m_sixthPlayerSlotBase.SetActive(false);
			m_factionSlots[5].ClearSlot();
		}
	}

	private void RetreiveSettings()
	{
		int value = PlayerPrefs.GetInt("OfflineCreateGame_Undermountain", 0);
		m_undermountainToggle.isOn = value == 1;
		value = PlayerPrefs.GetInt("OfflineCreateGame_Skullport", 0);
		m_skullportToggle.isOn = value == 1;
		value = PlayerPrefs.GetInt("OfflineCreateGame_LongGame", 0);
		m_longGameToggle.isOn = value == 1;
		if (m_InAppPurchase != null)
		{
			uint availableScenarioFlags = m_InAppPurchase.GetAvailableScenarioFlags();
			// Each scenario bit missing from the available flags shows its lock, turns its toggle
			// off and makes the toggle unclickable.
			if ((availableScenarioFlags & 2) == 0)
			{
				m_longGameLockObj.SetActive(true);
				m_longGameToggle.isOn = false;
				m_longGameToggle.interactable = false;
			}
			else
			{
				m_longGameLockObj.SetActive(false);
				m_longGameToggle.interactable = true;
			}
			if ((availableScenarioFlags & 4) == 0)
			{
				m_undermountainLockObj.SetActive(true);
				m_undermountainToggle.isOn = false;
				m_undermountainToggle.interactable = false;
			}
			else
			{
				m_undermountainLockObj.SetActive(false);
				m_undermountainToggle.interactable = true;
			}
			if ((availableScenarioFlags & 8) == 0)
			{
				m_skullportLockObj.SetActive(true);
				m_skullportToggle.isOn = false;
				m_skullportToggle.interactable = false;
			}
			else
			{
				m_skullportLockObj.SetActive(false);
				m_skullportToggle.interactable = true;
			}
		}
		for (int i = 0; i < 6; i++)
		{
			if (PlayerPrefs.GetInt("OfflineCreateGame_Slot" + i + "_Active", 0) != 0)
			{
				uint aiLevel = (uint)PlayerPrefs.GetInt("OfflineCreateGame_Slot" + i + "_AI", 0);
				// A nonzero AI level reuses the default AI profile; a human seat is rebuilt from
				// its saved name and avatar, which default to "Human Player" and 1.
				if (aiLevel != 0)
				{
					m_factionSlots[i].SetData(true, m_defaultDraggables[aiLevel - 1].m_profile, aiLevel);
					continue;
				}
				ProfileManager.OfflineProfileEntry profileData = new ProfileManager.OfflineProfileEntry();
				profileData.name = PlayerPrefs.GetString("OfflineCreateGame_Slot" + i + "_Name", "Human Player");
				profileData.avatarIndex = (byte)PlayerPrefs.GetInt("OfflineCreateGame_Slot" + i + "_Avatar", 1);
				m_factionSlots[i].SetData(true, profileData, 0);
			}
			else
			{
				m_factionSlots[i].ClearSlot();
			}
		}
		// This runs after the toggles are restored, so a saved sixth seat is dropped when no
		// expansion is on.
		CheckSixthPlayerSlot();
		CheckCanCreateGame();
	}

	private void StoreSettings()
	{
		PlayerPrefs.SetInt("OfflineCreateGame_Undermountain", m_undermountainToggle.isOn ? 1 : 0);
		PlayerPrefs.SetInt("OfflineCreateGame_Skullport", m_skullportToggle.isOn ? 1 : 0);
		PlayerPrefs.SetInt("OfflineCreateGame_LongGame", m_longGameToggle.isOn ? 1 : 0);
		// All six seats are written, empty ones included, so no earlier value remains under any
		// seat's keys.
		for (int i = 0; i < 6; i++)
		{
			PlayerPrefs.SetInt("OfflineCreateGame_Slot" + i + "_Active", m_factionSlots[i].m_bActive ? 1 : 0);
			PlayerPrefs.SetInt("OfflineCreateGame_Slot" + i + "_Avatar", m_factionSlots[i].m_profile.avatarIndex);
			PlayerPrefs.SetInt("OfflineCreateGame_Slot" + i + "_AI", (int)m_factionSlots[i].m_aiLevel);
			PlayerPrefs.SetString("OfflineCreateGame_Slot" + i + "_Name", m_factionSlots[i].m_profile.name);
		}
	}
}
