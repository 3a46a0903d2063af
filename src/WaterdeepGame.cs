/*
 * Drives the game scene on top of the native WaterdeepLib, which owns the game state and emits
 * numbered events that this MonoBehaviour turns into board, animation, popup and tutorial changes.
 * Awake pins a shared scratch buffer and registers handlers on a GameEventBuffer, Start connects
 * the subsystems to it, and Initialize binds the players and rebuilds the view from library state.
 * Each Update decides whether the buffer may pull more events and, once none remain, refreshes the
 * selectable game options. Undo, load completion and player switches all go back to RebuildGame,
 * which moves objects to limbo and places them again from the current state.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Assertions;

using Assert = UnityEngine.Assertions.Assert;

using UnityEngine.EventSystems;

public partial class WaterdeepGame : MonoBehaviour
{
	/// <summary>
	/// Byte size of every scratch buffer handed to native queries; the same value is passed as the
	/// capacity argument, so the native side never writes past it.
	/// </summary>
	private const int k_maxDataSize = 1024;
	/// <summary>
	/// Capacity of the array that receives offered quest instance IDs in RebuildOfferedQuests.
	/// </summary>
	private const int k_maxOfferedQuestCount = 8;
	/// <summary>
	/// Capacity of the array that receives instance IDs from the resolution stack in
	/// RebuildResolvingCardList.
	/// </summary>
	private const int k_maxResolveCardCount = 16;

	[SerializeField]
	private WaterdeepCardManager m_CardManager = null;
	[SerializeField]
	private DragManager m_DragManager = null;
	[SerializeField]
	private WaterdeepAnimationManager m_AnimationManager = null;
	[SerializeField]
	private WaterdeepMagnifyManager m_MagnifyManager = null;
	[SerializeField]
	private WaterdeepBuildingManager m_BuildingManager = null;
	[SerializeField]
	private WaterdeepWorkerManager m_WorkerManager = null;
	[SerializeField]
	public ActionBannerManager m_ActionBannerManager = null;
	[SerializeField]
	private PlayerData m_LocalPlayerData = null;
	[SerializeField]
	private PlayerData[] m_OpponentPlayerData = null;
	[SerializeField]
	private WaterdeepWorkerTray m_LocalPlayerWorkerTray = null;
	[SerializeField]
	private WaterdeepAnimationLocator m_LocalPlayerLord = null;
	[SerializeField]
	private GameObject m_ActionSpacesUndermountain = null;
	[SerializeField]
	private GameObject m_ActionSpacesSkullport = null;
	[SerializeField]
	private WaterdeepCorruptionTrack m_CorruptionTrack = null;
	[SerializeField]
	private	WaterdeepAnimationLocator m_LocatorResolvePosition = null;
	[SerializeField]
	private	WaterdeepAnimationLocator m_LocatorIntrigueDrawPile = null;
	[SerializeField]
	private	WaterdeepAnimationLocator m_LocatorQuestDrawPile = null;
	[SerializeField]
	private	WaterdeepAnimationLocator m_LocatorBuildingDrawPile = null;
	[SerializeField]
	private	WaterdeepAnimationLocator[] m_LocatorOfferedQuests = null;
	[SerializeField]
	private	WaterdeepAnimationLocator m_LocatorQuestDiscardPile = null;
	[SerializeField]
	private	WaterdeepAnimationLocator m_LocatorIntrigueDiscardPile = null;
	[SerializeField]
	private	WaterdeepAnimationLocator m_LocatorBuildingDiscardPile = null;
	[SerializeField]
	private WaterdeepDiscardTray m_DiscardTray = null;
	[SerializeField]
	private	TransformMap m_MapRoot = null;
	[SerializeField]
	private	Text m_TextQuestDrawPileCount = null;
	[SerializeField]
	private	Text m_TextBuildingDrawPileCount = null;
	[SerializeField]
	private	Text m_TextIntrigueDrawPileCount = null;
	[SerializeField]
	private	Text m_TextRoundNumber = null;
	[SerializeField]
	private Toggle m_LocalPlayerActiveQuestToggle = null;
	[SerializeField]
	private Toggle m_LocalPlayerCompletedQuestToggle = null;
	[SerializeField]
	private Toggle m_LocalPlayerIntrigueCardToggle = null;
	[SerializeField]
	private GameObject m_MarkerTrainCastleGuards = null;
	[SerializeField]
	public GameObject m_OptionPrompt = null;
	[SerializeField]
	public Animator m_OptionPromptAnimator = null;
	[SerializeField]
	public Text m_OptionPromptText = null;
	[SerializeField]
	private	GameObject m_Button_NoAction = null;
	[SerializeField]
	private	GameObject m_Button_EndTurn = null;
	[SerializeField]
	private	GameObject m_Button_Commit = null;
	[SerializeField]
	private	GameObject m_Button_Undo = null;
	[SerializeField]
	private GameObject[] m_PrefabTavernAdventurers = null;
	[SerializeField]
	private GameObject[] m_LocatorTavernAdventurers = null;
	/// <summary>
	/// Live draggable adventurer tokens for the Tavern, one slot per prefab;
	/// UpdateGameOptionsSelectionState maps slots 0 to 3 to cleric, fighter, rogue and wizard
	/// counts, and a null slot means no token is shown.
	/// </summary>
	private WaterdeepResource[] m_TavernAdventurers = null;
	[SerializeField]
	private GameObject m_PrefabTavernCorruption = null;
	[SerializeField]
	private GameObject m_LocatorTavernCorruption = null;
	/// <summary>
	/// Live draggable corruption token for the Tavern, or null when the matching option is not
	/// selectable.
	/// </summary>
	private WaterdeepResource m_TavernCorruption = null;
	[SerializeField]
	private GameObject m_Popup_Chat = null;
	[SerializeField]
	private GameObject m_Popup_Forfeit = null;
	[SerializeField]
	private Text m_Popup_Forfeit_Text = null;
	[SerializeField]
	private WaterdeepPause m_PauseScreen = null;
	[SerializeField]
	private WaterdeepLogAndSummary m_LogSummaryScreen = null;
	[SerializeField]
	private Popup_EndGame m_Popup_EndGame = null;
	[SerializeField]
	private HotseatOverlay m_HotseatScreen = null;
	[SerializeField]
	private ColorByFactionMasterList m_colorizerList;
	[SerializeField]
	private AmbianceController m_ambiance;

	//	TUTORIALS
	[SerializeField]
	private GameObject m_TutorialRoot = null;
	[SerializeField]
	private GameObject m_TutorialPanel = null;
	[SerializeField]
	private Text m_TutorialPanelText_Label = null;
	[SerializeField]
	private Text m_TutorialPanelPrompt = null;
	[SerializeField]
	private GameObject m_TutorialPanelText_ButtonConfirm = null;
	[SerializeField]
	private Button m_TutorialPanelButton = null;
	[SerializeField]
	private GameObject m_TutorialPanelContinueButton = null;
	[SerializeField]
	private GameObject m_TutorialPanelExitButton = null;
	[SerializeField]
	private AnimationLocator m_TutorialMagnifyCardLocator = null;
	[SerializeField]
	private GameObject m_TutorialMagnifyCardPanel = null;
	[SerializeField]
	private GameObject[] m_TutorialInterfaceCallouts = null;
	[SerializeField]
	private GameObject[] m_TutorialInterfaceCalloutPrefabs = null;

	/// <summary>
	/// Game ID captured in Initialize for online games; Update stops event processing while the
	/// library reports a different current game ID, and 0 turns that check off.
	/// </summary>
	private uint m_OnlineGameID = 0;
	/// <summary>
	/// Library index of the player whose view is shown; hotseat turns change it in Update and
	/// SwitchToPlayer reads it again from the library.
	/// </summary>
	private int m_LocalPlayerIndex = 0;
	private int m_LocalPlayerInstanceID = 0;
	/// <summary>
	/// Last round announced by the library, shown on the hotseat overlay when control passes to
	/// another player.
	/// </summary>
	private int m_RoundNumber = 0;

	/// <summary>
	/// Scratch buffer shared by Update, RebuildGame and RebuildPlayerChoiceStatus; each native
	/// query overwrites it, so a struct must be marshalled out before the next query.
	/// </summary>
	private byte[] m_dataBuffer = null;
	/// <summary>
	/// Pinning handle that keeps the scratch buffer at a fixed address for the object's lifetime;
	/// it is freed in OnDestroy.
	/// </summary>
	private GCHandle m_hDataBuffer;
	/// <summary>
	/// Address of the pinned scratch buffer, passed to native calls as the output location.
	/// </summary>
	private IntPtr m_bufPtr = IntPtr.Zero;

	//	SUBSYSTEMS
	private GameEventBuffer m_GameEventBuffer = null;
	private PopupManager m_PopupManager = null;

	/// <summary>
	/// Set by the pause button; while true Update returns at once, so no events, options or
	/// tutorial steps advance.
	/// </summary>
	private bool m_bPaused = false;
	/// <summary>
	/// False until Initialize finishes, so Update does nothing before the first rebuild.
	/// </summary>
	private bool m_bInitialized = false;
	/// <summary>
	/// Set when the active player changes in a hotseat game or after a hotseat load; blocks the
	/// whole event section of Update until OnHotseatScreenPressed clears it.
	/// </summary>
	private bool m_bWaitingAfterTurn = false;
	/// <summary>
	/// Set when game over arrives while a temporary move is still uncommitted; Update starts the
	/// end-game sequence once the library no longer holds that move.
	/// </summary>
	private bool m_bEndGameWaitingForCommit = false;
	/// <summary>
	/// True when the forfeit popup reports that every opponent forfeited; passed to
	/// NetworkForfeitGame when the popup button is pressed.
	/// </summary>
	private bool m_bForfeitLastPlayer = false;
	/// <summary>
	/// Static, so it is shared by every instance; HandleEventLoadProgress sets it to 3 and Update
	/// counts it down, holding events for three frames before marking the load complete.
	/// </summary>
	private static uint m_LoadingScreenHoldUpdateCount = 0;

	/// <summary>
	/// Seconds left during which Update holds event processing; pause events only ever lengthen it
	/// and RebuildGame resets it to zero.
	/// </summary>
	private float m_PauseSimulationTimer = 0.0f;

	//	TUTORIALS
	private Tutorial m_Tutorial = null;
	/// <summary>
	/// When true, the next UpdateTutorial call advances one step and returns; SetupTutorialStep and
	/// AdvanceTutorial clear it.
	/// </summary>
	private bool m_bAdvanceTutorial = false;
	/// <summary>
	/// Objects shown for the current tutorial step that are only deactivated when the step is
	/// cleared.
	/// </summary>
	private List<GameObject> m_TutorialElementsActive = null;
	/// <summary>
	/// Deactivated and cleared with the other lists whenever the step is cleared.
	/// </summary>
	private List<GameObject> m_TutorialElementsMagnify = null;
	/// <summary>
	/// Callout instances made for the current step; unlike the other lists these are destroyed when
	/// the step is cleared.
	/// </summary>
	private List<GameObject> m_TutorialElementsCreated = null;

	public Tutorial GetTutorial()
	{
		return m_Tutorial;
	}

	public AnimationManager GetAnimationManager()
	{
		return m_AnimationManager;
	}

	public DragManager GetDragManager()
	{
		return m_DragManager;
	}

	public WaterdeepCorruptionTrack GetCorruptionTrack()
	{
		return m_CorruptionTrack;
	}

	public WaterdeepAnimationLocator GetLocatorResolvePosition()
	{
		return m_LocatorResolvePosition;
	}

	public int GetLocalPlayerIndex()
	{
		return m_LocalPlayerIndex;
	}

	public int GetLocalPlayerInstanceID()
	{
		return m_LocalPlayerInstanceID;
	}

	/// <summary>
	/// Order 0 is the local player and orders 1 to Length map to opponent slot order-1;
	/// SwitchToPlayer sorts the opponent array so this order follows the library's local opponent
	/// order, and any larger order returns null.
	/// </summary>
	public PlayerData GetPlayerInterfaceByLocalPlayerOrder(int order_index)
	{
		if (order_index == 0) {
			return m_LocalPlayerData;
		}
		else if (order_index <= m_OpponentPlayerData.Length) {
			return m_OpponentPlayerData[order_index-1];
		}
		return null;
	}

	public PlayerData GetPlayerInterfaceByInstanceID(int playerInstanceID)
	{
		// Checks the local player first, then scans opponents; slots with a null entry are skipped
		// and an unknown ID returns null.
		if (m_LocalPlayerData != null && m_LocalPlayerData.GetPlayerInstanceID() == playerInstanceID) {
			return m_LocalPlayerData;
		}
		if (m_OpponentPlayerData != null) {
			for (int i = 0; i < m_OpponentPlayerData.Length; ++i) {
				if (m_OpponentPlayerData[i] != null && m_OpponentPlayerData[i].GetPlayerInstanceID() == playerInstanceID) {
					return m_OpponentPlayerData[i];
				}
			}
		}
		return null;
	}

	public bool GetIsEndGamePopupActive()
	{
		return (m_Popup_EndGame != null) && m_Popup_EndGame.isActiveAndEnabled;
	}

	//	SAVE

	[MonoPInvokeCallback(typeof(WaterdeepLib.SaveWorldDataDelegate))]
	public static void OnSaveData(IntPtr pSaveData, int size, IntPtr pShortSaveStruct)
	{
		// Set before BinaryFormatter runs here, as in Initialize, so Mono uses its
		// reflection-based serializer.
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

		// With no target file names set, nothing is written and the native data is ignored.
		if (ScreenManager.s_shortFilename == string.Empty || ScreenManager.s_fullFilename == string.Empty) {
			return;
		}

		// Copies the size bytes of native save data into a managed array before the pointer can be
		// released by the caller.
		byte[] dataBuffer = new byte[size];
		Marshal.Copy(pSaveData, dataBuffer, 0, size);

		// Reads the native summary struct, then copies it field by field into a fresh struct that
		// adds fixed header and footer strings, a file version of 1 and the byte size of the full
		// data.
		ShortSaveStruct sss = (ShortSaveStruct)Marshal.PtrToStructure(pShortSaveStruct, typeof(ShortSaveStruct));

		ShortSaveStruct ss = new ShortSaveStruct();
		ss.bellevoHeader = "BELLEVO";
		ss.saveFileVersionNumber = 1;
		ss.packedPlayerCount = sss.packedPlayerCount;
		ss.player1Name = sss.player1Name;
		ss.player2Name = sss.player2Name;
		ss.player3Name = sss.player3Name;
		ss.player4Name = sss.player4Name;
		ss.player5Name = sss.player5Name;
		ss.player6Name = sss.player6Name;
		ss.player1Faction = sss.player1Faction;
		ss.player2Faction = sss.player2Faction;
		ss.player3Faction = sss.player3Faction;
		ss.player4Faction = sss.player4Faction;
		ss.player5Faction = sss.player5Faction;
		ss.player6Faction = sss.player6Faction;
		ss.player1State = sss.player1State;
		ss.player2State = sss.player2State;
		ss.player3State = sss.player3State;
		ss.player4State = sss.player4State;
		ss.player5State = sss.player5State;
		ss.player6State = sss.player6State;
		ss.gameID = sss.gameID;
		ss.gameType = sss.gameType;
		ss.roundNumber = sss.roundNumber;
		ss.decisionPlayerFlags = sss.decisionPlayerFlags;
		ss.currentTurnPlayerIndex = sss.currentTurnPlayerIndex;
		ss.worldDataVersion = sss.worldDataVersion;
		// Stores the length of the full data file so a reader can check it against the bytes on
		// disk.
		ss.savedDataSize = size;
		ss.bellevoFooter = "BELLEVO";

		// Writes the serialized summary to the short file name first, then the raw native bytes to
		// the full file name; the two files form one save.
		BinaryFormatter bf = new BinaryFormatter();
		FileStream fs = File.Create(ScreenManager.s_shortFilename);
		bf.Serialize(fs, ss);
		fs.Close();

		File.WriteAllBytes(ScreenManager.s_fullFilename, dataBuffer);
	}

	//	BEHAVIORS
	void Awake()
	{
		// Update checks this flag and stays idle until Initialize sets it at the end of setup.
		m_bInitialized = false;
		
		// One tavern slot per adventurer prefab; with no prefabs the array stays null and all
		// tavern adventurer logic is skipped.
		if (m_PrefabTavernAdventurers != null && m_PrefabTavernAdventurers.Length > 0) {
			m_TavernAdventurers = new WaterdeepResource[m_PrefabTavernAdventurers.Length];
		}

		//	CONNECT SUB-SYSTEM CALLBACKS
		if (m_AnimationManager != null) {
			// Animation start and end hooks keep the corruption track in step with tokens leaving
			// or reaching it.
			m_AnimationManager.AddOnBeginAnimationCallback(OnBeginAnimationCallback);
			m_AnimationManager.AddOnEndAnimationCallback(OnEndAnimationCallback);
		}
		m_PopupManager = GetComponent<PopupManager>();
		if (m_PopupManager != null) {
			// Popup changes toggle the action banners through OnCurrentPopupChanged.
			m_PopupManager.AddOnCurrentPopupChangedCallback(OnCurrentPopupChanged);
		}

		//	DATA BUFFER
		m_dataBuffer = new byte[k_maxDataSize];
		// The buffer is pinned once so m_bufPtr stays valid across native calls for the object's
		// lifetime; OnDestroy frees the handle.
		m_hDataBuffer = GCHandle.Alloc(m_dataBuffer, GCHandleType.Pinned);
		m_bufPtr = m_hDataBuffer.AddrOfPinnedObject();

		//	GAME EVENT & HANDLERS
		m_GameEventBuffer = new GameEventBuffer();
		// The buffer pulls events through WaterdeepLib.UpdateGame and sends each one to the
		// handler registered for its numeric code; subsystems add their own codes in Start.
		m_GameEventBuffer.Init();
		m_GameEventBuffer.SetUpdateDelegate(WaterdeepLib.UpdateGame);
		m_GameEventBuffer.RegisterEventHandler (1,HandleEventPause);
		m_GameEventBuffer.RegisterEventHandler (8,HandleUpdateActiveQuestList);
		m_GameEventBuffer.RegisterEventHandler (9,HandleEventQuestCompleted);
		m_GameEventBuffer.RegisterEventHandler (10,HandleEventPlotQuestEffect);
		m_GameEventBuffer.RegisterEventHandler (11,HandleEventRevealedCardList);
		m_GameEventBuffer.RegisterEventHandler (12,HandleEventPlayerChoiceStatus);
		m_GameEventBuffer.RegisterEventHandler (14,HandleEventMagnifyLordCard);
		m_GameEventBuffer.RegisterEventHandler (16,HandleEventTutorialAISelectedOption);
		m_GameEventBuffer.RegisterEventHandler (42,HandleEventCommitPlayerDecision);
		m_GameEventBuffer.RegisterEventHandler (41,HandleEventLoadProgress);
		m_GameEventBuffer.RegisterEventHandler (43,HandleEventAchievementData);
		m_GameEventBuffer.RegisterEventHandler (26,HandleEventGameOver);
		m_GameEventBuffer.RegisterEventHandler (19,HandleEventRoundAnnounce);
	}

	void OnDestroy()
	{
		// Releases the pin taken in Awake so the buffer can be collected.
		m_hDataBuffer.Free();
	}

	// Use this for initialization
	void Start ()
	{
		// The native game parameters decide which board sections exist: bit 4 of gameType shows
		// the Undermountain action spaces, and bit 8 shows the Skullport spaces and the corruption
		// track.
		IntPtr pGameParameters = WaterdeepLib.GetGameParameters();
		GameParameters gameParameters = (GameParameters)Marshal.PtrToStructure(pGameParameters, typeof(GameParameters));

		if (m_ActionSpacesUndermountain != null) {
			m_ActionSpacesUndermountain.SetActive((gameParameters.gameType & 4) != 0);
		}
		if (m_ActionSpacesSkullport != null) {
			m_ActionSpacesSkullport.SetActive((gameParameters.gameType & 8) != 0);
		}
		if (m_CorruptionTrack != null) {
			m_CorruptionTrack.gameObject.SetActive((gameParameters.gameType & 8) != 0);
		}
		if (m_MarkerTrainCastleGuards != null) {
			// Hidden at start; RebuildGame and the quest-completed handler turn it on once the
			// "Train Castle Guards" card is completed.
			m_MarkerTrainCastleGuards.SetActive(false);
		}

		if (m_OptionPromptAnimator != null) {
			m_OptionPromptAnimator.SetBool("isHidden",true);
		}

		// All action buttons start hidden; UpdateGameOptionsSelectionState and Update show them
		// when the library offers the matching options.
		if (m_Button_NoAction != null) {
			m_Button_NoAction.SetActive(false);
		}
		if (m_Button_EndTurn != null) {
			m_Button_EndTurn.SetActive(false);
		}
		if (m_Button_Commit != null) {
			m_Button_Commit.SetActive(false);
		}
		if (m_Button_Undo != null) {
			m_Button_Undo.SetActive(false);
		}

		// Subsystems register their event handlers here, after Awake created the event buffer;
		// Unity runs every Awake before any Start, so the buffer exists.
		if (m_AnimationManager != null) {
			m_AnimationManager.RegisterEventHandlers(m_GameEventBuffer);
		}
		if (m_BuildingManager != null) {
			m_BuildingManager.RegisterEventHandlers(m_GameEventBuffer);
		}
		if (m_LocalPlayerWorkerTray != null) {
			m_LocalPlayerWorkerTray.RegisterEventHandlers(m_GameEventBuffer);
			m_LocalPlayerWorkerTray.SetupAnimationManager(m_AnimationManager);
		}

		if (m_MagnifyManager != null) {
			m_MagnifyManager.SetEnableNeighborButtons(true);
			m_MagnifyManager.SetEnableMagnifyActionButtons(true);
			m_MagnifyManager.AddOnMagnifyCallback(OnMagnifyCard);
			m_MagnifyManager.AddOnUnmagnifyCallback(OnUnmagnifyCard);
		}

		// Initialize runs last, so every subsystem is wired before the first rebuild reads library
		// state.
		Initialize();
	}

	public void Initialize()
	{
		// An online game's ID is kept so Update can stop processing events if the library switches
		// to a different game.
		if (WaterdeepLib.GetIsOnlineGame()) {
			m_OnlineGameID = WaterdeepLib.GetCurrentGameID();
		}

		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		GameOptions.Initialize();
		// Hands the static save callback to the library so it can write save files on its own
		// schedule.
		WaterdeepLib.SetSaveDataFunc(OnSaveData);

		if (m_PauseScreen != null) {
			m_PauseScreen.Init(WaterdeepLib.GetIsOnlineGame());
		}
		if (m_LogSummaryScreen != null) {
			m_LogSummaryScreen.Init(m_CardManager);
		}

		m_bPaused = false;
		// Binds local and opponent player data and rebuilds the view; bInitialize true also fills
		// the pause screen's player entries.
		SwitchToPlayer(m_LocalPlayerIndex,true);

		// A second full rebuild after the player binding; the scene is rebuilt from library state
		// both times.
		RebuildGame();

		//	TUTORIALS
		if (m_TutorialRoot != null) {
			m_TutorialRoot.SetActive(false);
		}
		if (WaterdeepLib.GetIsTutorialGame()) {
			// Tutorial games start the step sequence only after the board is built, since steps
			// look up cards and buildings by instance ID.
			StartTutorial();
		}

		if (m_Popup_Chat != null) {
			if (WaterdeepLib.GetIsOnlineGame()) {
				uint myGameID = WaterdeepLib.GetCurrentGameID();
				m_Popup_Chat.GetComponent<Popup_Chat>().UpdateDisplay(myGameID);
				m_Popup_Chat.SetActive(true);
			}
			else {
				m_Popup_Chat.SetActive(false);
			}
		}
		// Set last, so Update does no work during setup.
		m_bInitialized = true;
	}

	private void StartTutorial()
	{
		// During a tutorial the magnify view's neighbor and action buttons are off;
		// HandleTutorialEnd turns them back on.
		if (m_MagnifyManager != null) {
			m_MagnifyManager.SetEnableNeighborButtons(false);
			m_MagnifyManager.SetEnableMagnifyActionButtons(false);
		}
		m_TutorialElementsActive = new List<GameObject>();
		m_TutorialElementsMagnify = new List<GameObject>();
		m_TutorialElementsCreated = new List<GameObject>();
		m_Tutorial = new Tutorial();
		m_Tutorial.Start();
		SetupTutorialStep();
	}
	/// <summary>
	/// Returns true when the current step must hold the simulation: a TextPopup step holds unless
	/// its flag bit 1 is set, a ContinuePrompt step always holds, and every other type lets events
	/// run.
	/// </summary>
	private bool PauseSimulationForTutorial()
	{
		if (m_Tutorial == null) {
			return false;
		}
		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		if (current_step != null) {
			if (current_step.m_StepType == TutorialStepType.TextPopup) {
				return (current_step.m_StepFlags & 1u) == 0;
			}
			else if (current_step.m_StepType == TutorialStepType.ContinuePrompt) {
				return true;
			}
		}
		return false;
	}
	/// <summary>
	/// Deactivates reused objects and destroys created callouts, so each step starts with no
	/// callouts or panels left from the previous one.
	/// </summary>
	private void ClearActiveTutorialElements()
	{
		if (m_TutorialElementsActive != null) {
			foreach (GameObject go in m_TutorialElementsActive) {
				go.SetActive(false);
			}
			m_TutorialElementsActive.Clear();
		}
		if (m_TutorialElementsMagnify != null) {
			foreach (GameObject go in m_TutorialElementsMagnify) {
				go.SetActive(false);
			}
			m_TutorialElementsMagnify.Clear();
		}
		if (m_TutorialElementsCreated != null) {
			foreach (GameObject go in m_TutorialElementsCreated) {
				// DestroyImmediate removes the callout at once, so a callout made for the next
				// step in the same frame does not overlap it.
				DestroyImmediate(go);
			}
			m_TutorialElementsCreated.Clear();
		}
	}
	/// <summary>
	/// Positions and fills the tutorial panel for a step; bActivateConfirmButton makes the confirm
	/// button clickable only when the step's flag bit 1 is clear.
	/// </summary>
	private void ShowTutorialPanel(TutorialStep current_step, bool bActivateConfirmButton)
	{
		if (m_TutorialPanel != null) {
			RectTransform rect_transform = m_TutorialPanel.GetComponent<RectTransform>();
			if (rect_transform != null) {
				// A step may supply its own panel layout; otherwise the panel is centered at 500
				// by 250 units.
				TutorialPanelLayout custom_layout = m_Tutorial.GetTutorialPanelLayout();
				if (custom_layout != null) {
					rect_transform.anchorMin = custom_layout.m_AnchorMin;
					rect_transform.anchorMax = custom_layout.m_AnchorMax;
					rect_transform.anchoredPosition = custom_layout.m_AnchoredPosition;
					rect_transform.sizeDelta = custom_layout.m_SizeDelta;
				}
				else {
					rect_transform.anchorMin = new Vector2(0.5f,0.5f);
					rect_transform.anchorMax = new Vector2(0.5f,0.5f);
					rect_transform.anchoredPosition = new Vector2(0f,0f);
					rect_transform.sizeDelta = new Vector2(500f,250f);
				}
			}
			if (m_TutorialRoot != null) {
				Canvas tutorial_root_canvas = m_TutorialRoot.GetComponent<Canvas>();
				if (tutorial_root_canvas != null) {
					// The top flag bit (2147483648) moves the tutorial canvas to the "Log" sorting
					// layer; otherwise it uses "InGameUI".
					if ((current_step.m_StepFlags & 2147483648u) != 0) {
						tutorial_root_canvas.sortingLayerName = "Log";
					}
					else {
						tutorial_root_canvas.sortingLayerName = "InGameUI";
					}
				}
				m_TutorialRoot.SetActive(true);
			}
			if (m_TutorialPanelText_Label != null) {
				 m_TutorialPanelText_Label.text = current_step.m_TutorialText;
			}
			if (m_TutorialPanelPrompt != null) {
				m_TutorialPanelPrompt.text = current_step.m_TutorialPrompt;
			}

			// The root is recorded so ClearActiveTutorialElements hides it when the step changes.
			m_TutorialElementsActive.Add(m_TutorialRoot);
		}

		if (m_TutorialPanelText_ButtonConfirm != null) {
			m_TutorialPanelText_ButtonConfirm.SetActive(false);
		}
		if (m_TutorialPanelButton != null) {
			m_TutorialPanelButton.interactable = bActivateConfirmButton && ((current_step.m_StepFlags & 1u) == 0);
		}
		if (m_TutorialPanelContinueButton != null) {
			// The Continue and Exit buttons appear only on ContinuePrompt steps, which the two
			// tutorial button handlers check.
			m_TutorialPanelContinueButton.SetActive(current_step.m_StepType == TutorialStepType.ContinuePrompt);
		}
		if (m_TutorialPanelExitButton != null) {
			m_TutorialPanelExitButton.SetActive(current_step.m_StepType == TutorialStepType.ContinuePrompt);
		}
	}
	/// <summary>
	/// Places each callout of a step: an instance callout (instance type above 0 with a valid
	/// prefab) is made under a card or building found by instance ID, and any other callout uses a
	/// fixed interface panel chosen by m_CalloutType.
	/// </summary>
	private void ShowTutorialCallouts(TutorialStep current_step)
	{
		if (current_step.m_Callouts == null) {
			return;
		}
		for (int i = 0; i < current_step.m_Callouts.Length; ++i) {
			TutorialCallout callout = current_step.m_Callouts[i];
			if (callout.m_CalloutInstanceType > 0 &&
			    m_TutorialInterfaceCalloutPrefabs != null &&
			    callout.m_CalloutIndex < m_TutorialInterfaceCalloutPrefabs.Length &&
			    m_TutorialInterfaceCalloutPrefabs[callout.m_CalloutIndex] != null) {
				// The library turns the callout's instance type and name into an instance ID; 0
				// means it was not found and the callout is skipped.
				int instance_id = WaterdeepLib.GetInstanceID(callout.m_CalloutInstanceType,callout.m_CalloutInstanceName);
				if (instance_id == 0) {
					continue;
				}
				GameObject go = null;
				switch (callout.m_CalloutInstanceType) {
				case (int)GameList.Card:
					go = m_CardManager.GetCardFromInstanceID(instance_id, false);
					break;
				case (int)GameData.eInstanceType.Building:
					WaterdeepBuilding building = m_BuildingManager.GetBuildingByInstanceID(instance_id, false);
					if (building != null) {
						// m_CalloutBuildingIndex picks a part of the building: 1 its VP token, 2
						// to 4 named children of its source card; any other value, or a part not
						// found, falls back to the whole building.
						switch (callout.m_CalloutBuildingIndex) {
						case 1:
							go = building.GetPurchaseVPToken();
							break;
						case 2:
							CardObject c_card = building.GetSourceCard();
							if (c_card != null) {
								Transform temp_transform = c_card.gameObject.transform.Find("Rotation/Base/Cost_Value");
								if (temp_transform != null) {
									go = temp_transform.gameObject;
								}
							}
							break;
						case 3:
							CardObject r_card = building.GetSourceCard();
							if (r_card != null) {
								Transform temp_transform = r_card.gameObject.transform.Find("Rotation/Base/ResourceR_Icon01");
								if (temp_transform != null) {
									go = temp_transform.gameObject;
								}
							}
							break;
						case 4:
							CardObject o_card = building.GetSourceCard();
							if (o_card != null) {
								Transform temp_transform = o_card.gameObject.transform.Find("Rotation/Base/Owner_TextOr");
								if (temp_transform != null) {
									go = temp_transform.gameObject;
								}
							}
							break;
						}
						if (go == null) {
							go = building.gameObject;
						}
					}
					break;
				}
				if (go == null) {
					continue;
				}
				GameObject callout_instance = GameObject.Instantiate(m_TutorialInterfaceCalloutPrefabs[callout.m_CalloutIndex]);
				// Parented to the target so it follows it, then placed at the target's world
				// position.
				callout_instance.transform.SetParent(go.transform,false);
				callout_instance.transform.position = go.transform.position;
				// An empty sorting layer name leaves the prefab's own canvas layer unchanged.
				if (callout.m_CalloutSortingLayerName != string.Empty) {
					Canvas canvas = callout_instance.GetComponent<Canvas>();
					if (canvas != null) {
						canvas.sortingLayerName = callout.m_CalloutSortingLayerName;
					}
				}
				callout_instance.SetActive(true);
				// Tracked as created so it is destroyed, not just hidden, when the step is
				// cleared.
				m_TutorialElementsCreated.Add(callout_instance);
			}
			else {
				// Interface callouts index the fixed panel array by m_CalloutType; a type outside
				// the array is ignored.
				int callout_type = callout.m_CalloutType;
				if (m_TutorialInterfaceCallouts != null) {
					if (callout_type < m_TutorialInterfaceCallouts.Length) {
						GameObject custom_callout_panel = m_TutorialInterfaceCallouts[callout_type];
						if (custom_callout_panel != null) {
							// A callout index above 0 with a valid prefab puts a fresh instance
							// inside the panel; index 0 shows the panel itself instead.
							if (callout.m_CalloutIndex > 0 &&
							    m_TutorialInterfaceCalloutPrefabs != null &&
							    callout.m_CalloutIndex < m_TutorialInterfaceCalloutPrefabs.Length &&
							    m_TutorialInterfaceCalloutPrefabs[callout.m_CalloutIndex] != null) {
								GameObject callout_instance = GameObject.Instantiate(m_TutorialInterfaceCalloutPrefabs[callout.m_CalloutIndex]);
								callout_instance.transform.SetParent(custom_callout_panel.transform,false);
								callout_instance.transform.position = custom_callout_panel.transform.position;
								callout_instance.SetActive(true);
								if (callout.m_CalloutSortingLayerName != string.Empty) {
									Canvas canvas = callout_instance.GetComponent<Canvas>();
									if (canvas != null) {
										canvas.sortingLayerName = callout.m_CalloutSortingLayerName;
									}
								}
								m_TutorialElementsCreated.Add(callout_instance);
							}
							else {
								custom_callout_panel.SetActive(true);
								m_TutorialElementsActive.Add(custom_callout_panel);
							}
						}
					}
				}
			}
		}
	}
	public void ActivateTutorialElementsMagnify()
	{
	}

	/// <summary>
	/// Advances a TextPopup step flagged StepFlag_SelectOption when the player magnifies the
	/// expected card; a selection ID of 0 accepts any card.
	/// </summary>
	private void OnMagnifyCard(CardObject magnifyCard)
	{
		if (m_Tutorial != null && !m_Tutorial.IsCompleted()) {
			TutorialStep current_step = m_Tutorial.GetCurrentStep();
			if (current_step.m_StepType == TutorialStepType.TextPopup && ((current_step.m_StepFlags & (uint)TutorialStep.EStepFlags.StepFlag_SelectOption) != 0)) {
				ushort card_ins_id = current_step.GetSelectionID();
				if (card_ins_id == 0 || card_ins_id == magnifyCard.GetCardInstanceID()) {
					AdvanceTutorial();
				}
			}
		}
	}

	/// <summary>
	/// Like OnMagnifyCard but on unmagnify, for TextPopup steps with flag bit 8388608 set; a
	/// selection ID of 0 accepts any card.
	/// </summary>
	private void OnUnmagnifyCard(CardObject magnifyCard)
	{
		if (m_Tutorial != null && !m_Tutorial.IsCompleted()) {
			TutorialStep current_step = m_Tutorial.GetCurrentStep();
			if (current_step.m_StepType == TutorialStepType.TextPopup && ((current_step.m_StepFlags & 8388608u) != 0)) {
				ushort card_ins_id = current_step.GetSelectionID();
				if (card_ins_id == 0 || card_ins_id == magnifyCard.GetCardInstanceID()) {
					AdvanceTutorial();
				}
			}
		}
	}

	/// <summary>
	/// Achievements are switched on only for this update and off again afterwards, since
	/// HandleEventLoadProgress disables them in tutorial games. CompleteAllTutorials gets one bit
	/// per tutorial index, e.g. index 3 adds 1 &lt;&lt; 3 = 8.
	/// </summary>
	private void HandleTutorialAchievements()
	{
		AchievementManagerWrapper.instance.SetEnabled(true);
		AchievementManagerWrapper.instance.ClearQueue();
		AchievementManagerWrapper.instance.IncrementAchievement(EAchievements.Complete1Tutorial, 1);
		AchievementManagerWrapper.instance.IncrementAchievement(EAchievements.CompleteAllTutorials, 1 << Tutorial.s_CurrentTutorialIndex);
		AchievementManagerWrapper.instance.CommitQueue();
		AchievementManagerWrapper.instance.SetEnabled(false);
	}

	private void HandleTutorialEnd()
	{
		// Runs when the last step is passed, giving the completion achievements and turning the
		// magnify buttons back on.
		HandleTutorialAchievements();

		//	tutorial state changes
		//		back in
		if (m_MagnifyManager != null) {
			m_MagnifyManager.SetEnableNeighborButtons(true);
			m_MagnifyManager.SetEnableMagnifyActionButtons(true);
		}
	}

	/// <summary>
	/// The game-over event advances the tutorial only when the current step has flag bit 16384 set.
	/// </summary>
	private void HandleTutorialEventGameOver()
	{
		if (m_Tutorial == null || m_Tutorial.IsCompleted()) {
			return;
		}
		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		if ((current_step.m_StepFlags & 16384u) != 0) {
			AdvanceTutorial();
		}
	}

	/// <summary>
	/// Prepares the current step after any advance, backup or restart; a completed tutorial instead
	/// commits the pending move, refreshes the options and sets m_Tutorial to null, which ends all
	/// tutorial handling in this class.
	/// </summary>
	private void SetupTutorialStep()
	{
		if (m_Tutorial == null) {
			return;
		}
		if (m_Tutorial.IsCompleted()) {
			WaterdeepLib.CommitTemporaryMoveBuffer();
			UpdateGameOptionsSelectionState(true);
			HandleTutorialEnd();
			m_Tutorial = null;
			m_bAdvanceTutorial = false;
			return;
		}

		m_bAdvanceTutorial = false;
		// Elements from the previous step are removed before this step's panel and callouts are
		// built.
		ClearActiveTutorialElements();
		UpdateGameOptionsSelectionState(true);

		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		
		if (m_PopupManager != null) {
			// The popup manager applies its own reading of the step flags before the panel is
			// shown.
			m_PopupManager.HandleTutorialFlags(current_step.m_StepFlags);
		}

		switch (current_step.m_StepType) {
		// An exit step records achievements, leaves the game and returns to the front end with the
		// "Tutorials" screen as the start screen; nothing after this runs.
		case TutorialStepType.ExitTutorial:
			HandleTutorialAchievements();
			ScreenManager.s_onStartScreen = "Tutorials";
			WaterdeepLib.ExitCurrentGame();
			ScreenManager.instance.GoToFrontEndScreens(false,0f,false);
			return;
		case TutorialStepType.UserAction:
			// UserAction steps show the panel but keep its confirm button off, since the step
			// advances through HandleTutorialGameOptionSelection.
			ShowTutorialPanel(current_step,false);
			break;
		case TutorialStepType.OpponentAction:
			break;
		case TutorialStepType.TextPopup:
			ShowTutorialPanel(current_step,true);
			break;
		case TutorialStepType.ContinuePrompt:
			ShowTutorialPanel(current_step,true);
			break;
		case TutorialStepType.Wait:
			break;
		}

		//	tutorial state changes
		//		active quests open
		if ((current_step.m_StepFlags & 16777216u) != 0) {
			if (m_LocalPlayerActiveQuestToggle != null) {
				m_LocalPlayerActiveQuestToggle.isOn = true;
			}
		}
		//		active quests closed
		if ((current_step.m_StepFlags & 33554432u) != 0) {
			if (m_LocalPlayerActiveQuestToggle != null) {
				m_LocalPlayerActiveQuestToggle.isOn = false;
			}
		}
		//		intrigue cards open
		if ((current_step.m_StepFlags & 268435456u) != 0) {
			if (m_LocalPlayerIntrigueCardToggle != null) {
				m_LocalPlayerIntrigueCardToggle.isOn = true;
			}
		}
		//		intrigue cards closed
		if ((current_step.m_StepFlags & 536870912u) != 0) {
			if (m_LocalPlayerIntrigueCardToggle != null) {
				m_LocalPlayerIntrigueCardToggle.isOn = false;
			}
		}
		//		magnify card
		if ((current_step.m_StepFlags & (uint)TutorialStep.EStepFlags.StepFlag_AdvisorCheckMessage) != 0) {
			ushort card_ins_id = current_step.GetSelectionID();
			GameObject go = m_CardManager.GetCardFromInstanceID(card_ins_id, false);
			if (go != null) {
				WaterdeepCard card = go.GetComponent<WaterdeepCard>();
				if (card != null && m_MagnifyManager != null) {
					CardObject unmagnify_card = m_MagnifyManager.GetMagnifiedCard();
					if (card != unmagnify_card) {
						WaterdeepCard target_unmagnify_card = unmagnify_card as WaterdeepCard;
						if (target_unmagnify_card != null) {
							target_unmagnify_card.Unmagnify(true ,true);
						}
						card.Magnify(true, false);
					}
				}
			}
		}
		//		end turn button
		if ((current_step.m_StepFlags & 4u) != 0) {
			if (m_Button_EndTurn != null) {
				m_Button_EndTurn.SetActive(true);
			}
		}

		ShowTutorialCallouts(current_step);
	}

	/// <summary>
	/// Called when the player picks a game option; only a UserAction step advances on it.
	/// </summary>
	public void HandleTutorialGameOptionSelection()
	{
		if (m_Tutorial == null || m_Tutorial.IsCompleted()) {
			return;
		}
		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		if (current_step.m_StepType != TutorialStepType.UserAction) {
			return;
		}
		AdvanceTutorial();
	}
	public void AdvanceTutorial()
	{
		ClearActiveTutorialElements();
		if (m_Tutorial == null) {
			m_bAdvanceTutorial = false;
			return;
		}

		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		// Flag bit 8 closes any open popup before the step advances.
		if ((current_step.m_StepFlags & 8u) != 0) {
			if (m_PopupManager != null) {
				m_PopupManager.SetPopup(EPopups.NONE);
			}
		}

		// Advance moves the step pointer and SetupTutorialStep builds the new step, or finishes
		// the tutorial if none remain.
		m_Tutorial.Advance();
		SetupTutorialStep();
	}
	public void BackupTutorial()
	{
		ClearActiveTutorialElements();
		if (m_Tutorial == null) {
			return;
		}

		m_Tutorial.Backup();
		SetupTutorialStep();
	}
	/// <summary>
	/// Runs each unpaused frame to advance steps that wait on a condition rather than a button.
	/// </summary>
	private void UpdateTutorial()
	{
		if (m_Tutorial == null) {
			return;
		}

		if (m_bAdvanceTutorial) {
			AdvanceTutorial();
			return;
		}

		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		if (current_step.m_StepType == TutorialStepType.Wait) {
			// A Wait step with bit 8192 advances once no animation is heading to the locator in
			// m_SelectionHint; a Wait step with the HideAllPopups flag advances once any game
			// option exists.
			if ((current_step.m_StepFlags & 8192u) != 0) {
				if (m_AnimationManager != null) {
					if (!m_AnimationManager.IsAnimationToDestination(current_step.m_SelectionHint)) {
						AdvanceTutorial();
						return;
					}
				}
			}
			else if ((current_step.m_StepFlags & (uint)TutorialStepFlags.HideAllPopups) != 0) {
				if (GameOptions.m_OptionCount > 0) {
					AdvanceTutorial();
					return;
				}
			}
		}
		//		active quests open
		if ((current_step.m_StepFlags & 67108864u) != 0) {
			if (m_LocalPlayerActiveQuestToggle != null) {
				if (m_LocalPlayerActiveQuestToggle.isOn) {
					AdvanceTutorial();
					return;
				}
			}
		}
		//		intrigue cards open
		if ((current_step.m_StepFlags & 1073741824u) != 0) {
			if (m_LocalPlayerIntrigueCardToggle != null) {
				if (m_LocalPlayerIntrigueCardToggle.isOn) {
					AdvanceTutorial();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Confirm advances only TextPopup steps, and never one with flag bit 1 set.
	/// </summary>
	public void OnActionConfirmButtonTutorialPressed()
	{
		if (m_Tutorial == null || m_Tutorial.IsCompleted()) {
			return;
		}
		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		if ((current_step.m_StepFlags & 1u) != 0) {
			return;
		}
		if (current_step.m_StepType == TutorialStepType.TextPopup) {
			AdvanceTutorial();
		}
	}

	public void OnButtonPressedTutorialContinue()
	{ 
		if (m_Tutorial == null || m_Tutorial.IsCompleted()) {
			return;
		}

		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		// A ContinuePrompt step's selection ID chooses the next step table: IDs 2 to 5 restart the
		// tutorial on TutorialSteps2 to TutorialSteps5, and any other ID does nothing.
		if (current_step.m_StepType == TutorialStepType.ContinuePrompt) {
			//	package continue steps have ids associated
			TutorialStep[] steps = null;
			switch (current_step.m_SelectionID) {
			case 2:
				steps = TutorialSteps2.m_TutorialSteps;
				break;
			case 3:
				steps = TutorialSteps3.m_TutorialSteps;
				break;
			case 4:
				steps = TutorialSteps4.m_TutorialSteps;
				break;
			case 5:
				steps = TutorialSteps5.m_TutorialSteps;
				break;
			}
			if (steps != null) {
				// The finished tutorial is credited before s_CurrentTutorialIndex moves to the
				// next one, so the achievement bit matches the tutorial just completed.
				HandleTutorialAchievements();

				Tutorial.s_CurrentTutorialIndex = current_step.m_SelectionID;
				Tutorial.m_CurrentTutorialSteps = steps;
				m_Tutorial.Start();
				SetupTutorialStep();
			}
		}
	}
	/// <summary>
	/// Exit simply advances a ContinuePrompt step; the step that follows decides what happens next.
	/// </summary>
	public void OnButtonPressedTutorialExit()
	{
		if (m_Tutorial == null || m_Tutorial.IsCompleted()) {
			return;
		}

		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		if (current_step.m_StepType == TutorialStepType.ContinuePrompt) {
			AdvanceTutorial();
		}
	}
	/// <summary>
	/// Advances only when the current step has flag bit 131072 set.
	/// </summary>
	public void OnButtonPressedTutorialScoreGem()
	{
		if (m_Tutorial == null || m_Tutorial.IsCompleted()) {
			return;
		}
		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		if ((current_step.m_StepFlags & 131072u) != 0) {
			AdvanceTutorial();
		}
	}
	/// <summary>
	/// Advances only when the current step has flag bit 262144 set.
	/// </summary>
	public void OnButtonPressedTutorialLogButton()
	{
		if (m_Tutorial == null || m_Tutorial.IsCompleted()) {
			return;
		}
		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		if ((current_step.m_StepFlags & 262144u) != 0) {
			AdvanceTutorial();
		}
	}
	/// <summary>
	/// Advances only when the current step has flag bit 524288 set.
	/// </summary>
	public void OnButtonPressedTutorialLogBack()
	{
		if (m_Tutorial == null || m_Tutorial.IsCompleted()) {
			return;
		}
		TutorialStep current_step = m_Tutorial.GetCurrentStep();
		if ((current_step.m_StepFlags & 524288u) != 0) {
			AdvanceTutorial();
		}
	}

	/// <summary>
	/// Refreshes the corruption track when a token starts moving away from it.
	/// </summary>
	public void OnBeginAnimationCallback(AnimateObject animateObject, int sourceLocatorIndex, int sourceLocatorInstanceID, int destinationLocatorIndex, int destinationLocatorInstanceID)
	{
		if (sourceLocatorIndex == (int)GameStruct.eResourceTokenLocation.LOCATION_CORRUPTION) {
			UpdateCorruptionTrack();
		}
	}

	/// <summary>
	/// Refreshes the corruption track when a token arrives on it, so the track shows the arrival
	/// only after the animation ends.
	/// </summary>
	public void OnEndAnimationCallback(AnimateObject animateObject, int sourceLocatorIndex, int sourceLocatorInstanceID, int destinationLocatorIndex, int destinationLocatorInstanceID)
	{
		if (destinationLocatorIndex == (int)GameStruct.eResourceTokenLocation.LOCATION_CORRUPTION_TRACK) {
			UpdateCorruptionTrack();
		}
	}

	/// <summary>
	/// Backgrounding the app while connected leaves the game and prepares a reconnect; the front
	/// end then opens on "Connecting", and the next network disconnect is ignored by the splash
	/// screen.
	/// </summary>
	public void OnApplicationPause(bool bPaused)
	{
		if (bPaused && Network.m_Network != null && Network.m_Network.m_bConnectedToServer) {
			AchievementManagerWrapper.instance.ClearQueue();

			m_bPaused = false;
			ScreenManager.s_onStartScreen = "Connecting";

			WaterdeepLib.ExitCurrentGame();
			Network.PrepareForReconnect();

			LoadLevelSplashScreen.instance.SetIgnoreNextNetworkDisconnect();

			ScreenManager.instance.GoToFrontEndScreens(false,0f,false);
		}
	}

	// Update is called once per frame
	void Update ()
	{
		// Nothing runs before Initialize completes or while paused, so events, options, buttons
		// and tutorial all freeze together.
		if (!m_bInitialized || m_bPaused) {
			return;
		}

		//	Update game speed
		if (m_MapRoot != null && m_AnimationManager != null) {
			// Animation speed follows the map zoom percent.
			float zoomScale = m_MapRoot.GetMapZoomPercent();
			m_AnimationManager.SetAnimationSpeedScale(zoomScale);
		}

		// Deferred end game from HandleEventGameOver: once the player's pending move is committed,
		// the end-game popup starts and the ambiance is turned off.
		if (m_bEndGameWaitingForCommit && !WaterdeepLib.HasTemporaryMoveBuffer()) {
			if (m_Popup_EndGame != null && !m_Popup_EndGame.GetEndGameHasStarted()) {
				m_Popup_EndGame.gameObject.SetActive(true);
				m_Popup_EndGame.Init();
				m_Popup_EndGame.StartEndGameSequence(m_CardManager,false);
				m_Button_EndTurn.SetActive(true);
				m_ambiance.Disable();
				m_bEndGameWaitingForCommit = false;
			}
		}

		// In online games, once loading ends, the local player's forfeit flag and then every
		// opponent's are read into the shared buffer; the forfeit popup opens for a local forfeit
		// or when no bound opponent is still playing.
		if (WaterdeepLib.GetIsOnlineGame() && !m_Popup_Forfeit.activeSelf && LoadLevelSplashScreen.instance.IsLoadSequenceComplete()) {
			WaterdeepLib.GetGamePlayerInfo(m_LocalPlayerIndex,m_bufPtr,k_maxDataSize);
			GamePlayerInfo my_info = (GamePlayerInfo)Marshal.PtrToStructure(m_bufPtr,typeof(GamePlayerInfo));
			if (my_info.forfeit != 0) {
				m_Popup_Forfeit.SetActive(true);
				m_Popup_Forfeit_Text.text = "You have forfeited this game.";
				m_bForfeitLastPlayer = false;
				// This inner check runs only if the load finishes between the outer check and
				// here; it marks the load complete so the popup is not hidden behind the splash.
				if (!LoadLevelSplashScreen.instance.IsLoadSequenceComplete()) {
					LoadLevelSplashScreen.instance.MarkLoadComplete(1);
				}
			}
			if (!m_Popup_Forfeit.activeSelf) {
				// Starts true and turns false at the first opponent still playing; with no
				// opponent bound (all indices 0) it stays true.
				bool bAllOthersForfeit = true;
				for (int i = 0; i < m_OpponentPlayerData.Length; ++i) {
					if (m_OpponentPlayerData[i] != null) {
						int playerIndex = m_OpponentPlayerData[i].GetPlayerIndex();
						if (playerIndex != 0 && playerIndex != m_LocalPlayerIndex) {
							WaterdeepLib.GetGamePlayerInfo(playerIndex,m_bufPtr,k_maxDataSize);
							GamePlayerInfo opponent_info = (GamePlayerInfo)Marshal.PtrToStructure(m_bufPtr,typeof(GamePlayerInfo));
							if (opponent_info.forfeit == 0) {
								bAllOthersForfeit = false;
								break;
							}
						}
					}
				}
				if (bAllOthersForfeit) {
					m_Popup_Forfeit.SetActive(true);
					m_Popup_Forfeit_Text.text = "All opponents have forfeited. You win!";
					m_bForfeitLastPlayer = true;
					if (!LoadLevelSplashScreen.instance.IsLoadSequenceComplete()) {
						LoadLevelSplashScreen.instance.MarkLoadComplete(1);
					}
				}
			}
		}

		//	check if we temporarily pause updates for popup or an animation
		if (m_MagnifyManager != null && m_MagnifyManager.PauseForMagnifyManager()) {
			return;
		}

		//	allow events to be processed
		{
			bool bUpdateEvents = true;

			//	Hold updates for a couple update loops to ensure no callbacks re-enable written events
			//		  due to the assumption that all rebuild functions will occur
			//		  on the same thread and be finished before the update loop returns
			if (m_LoadingScreenHoldUpdateCount > 0) {
				// The three frames after a load skip event processing; the frame that brings the
				// count to 0 marks the load complete.
				bUpdateEvents = false;
				--m_LoadingScreenHoldUpdateCount;
				if (m_LoadingScreenHoldUpdateCount == 0) {
					LoadLevelSplashScreen.instance.MarkLoadComplete(1);
				}
			}
			// Events stay held if the library has moved to another online game than the one this
			// scene was built for.
			if (m_OnlineGameID != 0 && m_OnlineGameID != WaterdeepLib.GetCurrentGameID()) {
				bUpdateEvents = false;
			}

			// During a hotseat hand-off, and while the animation manager asks to pause, neither
			// events nor options are processed.
			if (m_bWaitingAfterTurn == false) {
				if (m_AnimationManager == null || !m_AnimationManager.PauseForAnimationManager()) {
					// An open popup holds events only after loading ends, so events still flow
					// during the load.
					if (m_PopupManager.BlockGameUpdate() && LoadLevelSplashScreen.instance.IsLoadSequenceComplete()) {
						bUpdateEvents = false;
					}

					// Counts the pause timer down by frame time; events resume on the first frame
					// after it reaches zero or below.
					if (m_PauseSimulationTimer > 0.0f) {
						m_PauseSimulationTimer -= Time.deltaTime;
						bUpdateEvents = false;
					}
					// A visible Commit button or a holding tutorial step keeps the library from
					// moving on until the player responds.
					if ((m_Button_Commit != null && m_Button_Commit.activeInHierarchy) || PauseSimulationForTutorial()) {
						bUpdateEvents = false;
					}
					if (m_Popup_Forfeit.activeSelf) {
						bUpdateEvents = false;
					}

					if (bUpdateEvents) {
						m_GameEventBuffer.Update();
					}

					// Options are refreshed only after every queued event is handled and no popup
					// blocks, so the choices shown match the finished state.
					if (m_GameEventBuffer.GetEventsRemainingToProcess() == 0 && !m_PopupManager.BlockGameUpdate()) {
						if (GameOptions.Update()) {
							UpdateGameOptionsSelectionState(true);
						}

						//	check for player switch & update accordingly
						int playerIndex = WaterdeepLib.GetLocalPlayerIndex();
						// A new local player index from the library means a hotseat turn change:
						// the new player's instance ID is read and the overlay shown, and
						// m_bWaitingAfterTurn holds everything until OnHotseatScreenPressed.
						if (m_LocalPlayerIndex != playerIndex) {
							m_bWaitingAfterTurn = true;
							m_LocalPlayerIndex = playerIndex;

							WaterdeepLib.GetGamePlayerState(playerIndex,m_bufPtr,k_maxDataSize);
							GamePlayerState playerState = (GamePlayerState)Marshal.PtrToStructure(m_bufPtr,typeof(GamePlayerState));

							m_LocalPlayerInstanceID = playerState.playerInstanceID;
							m_HotseatScreen.SetIsVisible(true);
							m_HotseatScreen.SetData(playerState.displayName,m_RoundNumber,(uint)playerState.playerFaction);
						}
					}
				}
			}
		}

		if (m_Button_Undo != null) {
			// During a tutorial, flag bit 2 of the step alone decides whether Undo shows;
			// otherwise it shows while a temporary move exists and nothing is being dragged.
			if (m_Tutorial != null && !m_Tutorial.IsCompleted()) {
				TutorialStep current_step = m_Tutorial.GetCurrentStep();
				m_Button_Undo.SetActive((current_step.m_StepFlags & 2u) != 0);
			}
			else {
				m_Button_Undo.SetActive(WaterdeepLib.HasTemporaryMoveBuffer() && !m_DragManager.IsDraggingObject());
			}
		}
		// Hides Commit once the library no longer holds a temporary move.
		if (m_Button_Commit != null && m_Button_Commit.activeSelf && !WaterdeepLib.HasTemporaryMoveBuffer()) {
			m_Button_Commit.SetActive(false);
		}

		if (m_Tutorial != null) {
			UpdateTutorial();
		}

		UpdateDrawPileCounts();
	}

	//	EVENT HANDLERS

	private void HandleEventPause(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		// Pause events never apply to the excluded player. Type 1 sets a timer of pause_timer ×
		// 0.4 + 0.4 seconds, e.g. 3 gives 1.6, kept only if longer than the current one; type 2
		// waits for all animations and type 3 for animations to a destination.
		GameEvent.OutputEventPause event_pause = (GameEvent.OutputEventPause)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.OutputEventPause));
		if (event_pause.exclude_player_index != m_LocalPlayerIndex) {
			if (event_pause.pause_type == 1) {
				float time = event_pause.pause_timer * 0.4f + 0.4f;
				if (time > m_PauseSimulationTimer) {
					m_PauseSimulationTimer = time;
				}
			}
			else if (event_pause.pause_type == 2) {
				if (m_AnimationManager != null && m_AnimationManager.AddWaitForAllAnimation()) {
					if (event_feedback != null) {
						// Breaking from the update loop stops further events this frame so the
						// wait just added can take effect.
						event_feedback.bBreakFromUpdateLoop = true;
					}
				}
			}
			else if (event_pause.pause_type == 3) {
				if ( m_AnimationManager != null && m_AnimationManager.AddWaitForDestination((int)event_pause.animation_data)) {
					if (event_feedback != null) {
						event_feedback.bBreakFromUpdateLoop = true;
					}
				}
			}
			else {
				Debug.LogError("OutputEventPause event unknown: " + event_pause.pause_type + ":" + event_pause.animation_data);
			}
		}
	}

	private void HandleUpdateActiveQuestList(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.UpdateActiveQuestList event_data = (GameEvent.UpdateActiveQuestList)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.UpdateActiveQuestList));
		// Only the player data whose instance ID matches the event's owner rebuilds its active
		// quest list; an unknown owner changes nothing.
		if (event_data.owner_instance_id == m_LocalPlayerInstanceID) {
			if (m_LocalPlayerData != null) {
				m_LocalPlayerData.UpdateActiveQuestList();
			}
		}
		else if (m_OpponentPlayerData != null) {
			for (int i = 0; i < m_OpponentPlayerData.Length; ++i) {
				if (m_OpponentPlayerData[i] != null && m_OpponentPlayerData[i].GetPlayerInstanceID() == event_data.owner_instance_id) {
					m_OpponentPlayerData[i].UpdateActiveQuestList();
					break;
				}
			}
		}
	}

	private void HandleEventQuestCompleted(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.QuestCompleted event_data = (GameEvent.QuestCompleted)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.QuestCompleted));
		GameObject go = m_CardManager.GetCardFromInstanceID(event_data.card_instance_id, true);
		if (go != null) {
			WaterdeepCard completed = go.GetComponent<WaterdeepCard>();
			if (completed != null) {
				// Completing the "Train Castle Guards" card shows its board marker; RebuildGame
				// restores the marker from library state.
				if (completed.GetCardName() == "Train Castle Guards") {
					if (m_MarkerTrainCastleGuards != null) {
						m_MarkerTrainCastleGuards.SetActive(true);
					}
				}
			}
		}
	}

	/// <summary>
	/// Runs once when the plot quest card reaches the announce position: it removes itself, then
	/// animates the stored resources from the card to the owner.
	/// </summary>
	private void PlotQuestEffectReachedDestinationCallback(AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator)
	{
		animateObject.RemoveOnReachDestinationCallback(PlotQuestEffectReachedDestinationCallback);
		PlotQuestEffectPendingResources pendingResources = m_AnimationManager.RetrievePlotQuestEffectPendingResources(animateObject);
		if (pendingResources != null) {
			m_AnimationManager.StartAnimationResource(
				pendingResources.resource_type,
				pendingResources.resource_count,
				(int)GameStruct.eResourceTokenLocation.LOCATION_CARD,
				pendingResources.card_instance_id,
				(int)GameStruct.eResourceTokenLocation.LOCATION_PLAYER,
				pendingResources.owner_instance_id,
				0
				);
		}
	}

	private void HandleEventPlotQuestEffect(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.PlotQuestEffect event_data = (GameEvent.PlotQuestEffect)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.PlotQuestEffect));
		// effect_data packs three bytes: bits 0–7 resource type, 8–15 flags, 16–23 count; e.g.
		// 0x00030102 gives type 2, flags 1, count 3.
		uint resource_type = (event_data.effect_data >>  0) & 0x000000ff;
		uint resource_flags = (event_data.effect_data >>  8) & 0x000000ff;
		uint resource_count = (event_data.effect_data >>  16) & 0x000000ff;

		if (m_CardManager == null || m_AnimationManager == null) {
			return;
		}

		GameObject go = m_CardManager.GetCardFromInstanceID(event_data.card_instance_id,true);
		if (go != null) {
			AnimateObject plot_quest_ao = go.GetComponent<AnimateObject>();
			if (plot_quest_ao != null) {
				// The card moves from the owner's completed quest pile to the announce position,
				// waits, and is queued to go back, with the card glowing meanwhile.
				float delay_time = m_AnimationManager.AdjustAnimationPauseTime(1.25f, 4f);
				if (m_AnimationManager.StartAnimation(plot_quest_ao,(int)eLocatorIDGlobal.Player_CompletedQuest,
					event_data.owner_instance_id,
					(int)eLocatorIDGlobal.PlotQuestAnnounce, event_data.owner_instance_id, 
					2147483648u, 0.0f, delay_time)) {
					//	Make animation attractive
					m_AnimationManager.SetAnimationRatesCard(plot_quest_ao);
					WaterdeepCard plot_card = go.GetComponent<WaterdeepCard>();
					if (plot_card != null) {
						plot_card.SetGlowOverride(true,Color.white,false);
					}
					// Resource types 0 to 6 with a count above 0 also queue a resource animation,
					// which starts from the reach-destination callback, and the event stream waits
					// until the card reaches the announce position.
					if (resource_type < 7 && resource_count > 0) {
						PlotQuestEffectPendingResources pending_resources = new PlotQuestEffectPendingResources();
						pending_resources.plot_quest = plot_quest_ao;
						pending_resources.card_instance_id = event_data.card_instance_id;
						pending_resources.owner_instance_id = event_data.owner_instance_id;
						pending_resources.resource_type = resource_type;
						pending_resources.resource_count = (int)resource_count;
						pending_resources.resource_flags = resource_flags;
						m_AnimationManager.AddPlotQuestEffectPendingResources(pending_resources);
						plot_quest_ao.AddOnReachDestinationCallback(PlotQuestEffectReachedDestinationCallback);
						m_AnimationManager.AddWaitForDestination((int)eLocatorIDGlobal.PlotQuestAnnounce);
					}
					m_AnimationManager.QueueAnimation(plot_quest_ao, (int)eLocatorIDGlobal.PlotQuestAnnounce, event_data.owner_instance_id, 
						(int)eLocatorIDGlobal.Player_CompletedQuest, event_data.owner_instance_id, 0, 0f, 0f);

					// Stops further events this frame so the announce animation plays before the
					// next event.
					if (event_feedback != null) {
						event_feedback.bBreakFromUpdateLoop = true;
					}
					return;
				}
			}
		}
	}

	private void HandleEventRevealedCardList(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.RevealedCardList event_data = (GameEvent.RevealedCardList)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.RevealedCardList));

		// enable_list 0 closes a Bidding War or Rapid Expansion popup if one is open; 1 and 2 fill
		// and open those popups, and any other value changes nothing.
		if (event_data.enable_list == 0) {
			//	DELETE REVEALED CARDS & CLOSE POPUP
			if (m_PopupManager.GetActivePopup() == EPopups.BIDDING_WAR || m_PopupManager.GetActivePopup() == EPopups.RAPID_EXPANSION) {
				m_PopupManager.SetPopup(EPopups.NONE);
			}
		}
		else if (event_data.enable_list == 1) {
			//	BIDDING WAR CARDS
			ActionPopup_BiddingWar popup = m_PopupManager.GetPopup(EPopups.BIDDING_WAR) as ActionPopup_BiddingWar;
			if (popup != null) {
				popup.UpdateDisplay(event_data.active_card_instance_id,true);
				m_PopupManager.SetPopup(EPopups.BIDDING_WAR);
			}
		}
		else if (event_data.enable_list == 2) {
			//	RAPID EXPANSION CARDS
			ActionPopup_BiddingWar popup = m_PopupManager.GetPopup(EPopups.RAPID_EXPANSION) as ActionPopup_BiddingWar;
			if (popup != null) {
				popup.UpdateDisplay(event_data.active_card_instance_id,true);
				m_PopupManager.SetPopup(EPopups.RAPID_EXPANSION);
			}
		}
	}

	private void HandleEventPlayerChoiceStatus(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.PlayerChoiceStatus event_data = (GameEvent.PlayerChoiceStatus)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.PlayerChoiceStatus));

		// The status is recorded even if another popup is showing; the select-resources popup is
		// opened only when no popup is active or hidden.
		ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
		if (popup != null) {
			popup.UpdatePlayerChoiceStatus(event_data,true);
			if (!m_PopupManager.HasActiveOrHiddenPopup()) {
				m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
			}
		}
	}

	private void HandleEventMagnifyLordCard(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.MagnifyLordCard event_data = (GameEvent.MagnifyLordCard)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.MagnifyLordCard));
		// The local player's lord is magnified through MagnifyLordCard; an opponent's lord card is
		// handed to that opponent's player data.
		if (event_data.reveal_player_instance_id == m_LocalPlayerInstanceID) {
			MagnifyLordCard();
		}
		else if (m_OpponentPlayerData != null) {
			for (int i = 0; i < m_OpponentPlayerData.Length; ++i) {
				if (m_OpponentPlayerData[i] != null && m_OpponentPlayerData[i].GetPlayerInstanceID() == event_data.reveal_player_instance_id) {
					m_OpponentPlayerData[i].MagnifyLordCard(event_data.reveal_card_instance_id);
					break;
				}
			}
		}
	}

	private void HandleEventTutorialAISelectedOption(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.TutorialAISelectedOption event_data = (GameEvent.TutorialAISelectedOption)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.TutorialAISelectedOption));

		// Advances a Wait step that waits for an AI action only when both the event's selection
		// hint and selection ID match the step.
		if (m_Tutorial != null && !m_Tutorial.IsCompleted()) {
			TutorialStep current_step = m_Tutorial.GetCurrentStep();
			if (current_step.m_StepType == TutorialStepType.Wait) {
				if (current_step.IsWaitForAIAction()) {
					if (current_step.m_SelectionHint == event_data.selection_hint &&
						current_step.GetSelectionID() == event_data.selection_id) {
						AdvanceTutorial();
					}
				}
			}
		}
	}

	private void HandleEventCommitPlayerDecision(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		// In a tutorial the decision is committed at once with no prompt.
		if (m_Tutorial != null) {
			WaterdeepLib.CommitTemporaryMoveBuffer();
			AchievementManagerWrapper.instance.CommitQueue();
			return;
		}

		// Otherwise events stop and the Commit button and prompt appear; Update holds events while
		// Commit is visible and hides it once the move is committed.
		if (event_feedback != null) {
			event_feedback.bBreakFromUpdateLoop = true;
		}
		if (m_Button_Commit != null) {
			m_Button_Commit.SetActive(true);
		}
		if (m_OptionPromptAnimator != null) {
			m_OptionPromptAnimator.SetBool("isHidden",false);
		}
		if (m_OptionPromptText != null) {
			m_OptionPromptText.text = "Commit Your Decision";
		}
	}

	private void HandleEventAchievementData(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.AchievementData event_data = (GameEvent.AchievementData)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.AchievementData));
		AchievementManagerWrapper.instance.IncrementAchievement((EAchievements)event_data.achievementID, event_data.data);
	}

	private void HandleEventGameOver(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.GameOver event_data = (GameEvent.GameOver)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.GameOver));
		// playEndGamePopup 0 only lets a tutorial step react; otherwise a pending temporary move
		// defers the end game to Update, and with none the sequence starts now unless it already
		// has.
		if (event_data.playEndGamePopup == 0) {
			HandleTutorialEventGameOver();
		}
		else if (WaterdeepLib.HasTemporaryMoveBuffer()) {
			m_bEndGameWaitingForCommit = true;
			if (m_Button_Commit != null) {
				m_Button_Commit.SetActive(true);
			}
			if (m_OptionPromptAnimator != null) {
				m_OptionPromptAnimator.SetBool("isHidden",false);
			}
			if (m_OptionPromptText != null) {
				m_OptionPromptText.text = "Commit Your Decision";
			}
		}
		else if (m_Popup_EndGame != null && !m_Popup_EndGame.GetEndGameHasStarted()) {
			m_Popup_EndGame.gameObject.SetActive(true);
			m_Popup_EndGame.Init();
			m_Popup_EndGame.StartEndGameSequence(m_CardManager,false);
			m_Button_EndTurn.SetActive(true);
			m_ambiance.Disable();
		}
		// Always stops further events this frame.
		if (event_feedback != null) {
			event_feedback.bBreakFromUpdateLoop = true;
		}
	}

	private void HandleEventRoundAnnounce(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.TurnNumber event_data = (GameEvent.TurnNumber)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.TurnNumber));
		// The round number is kept for the hotseat overlay and passed to the ambiance before the
		// round popup is shown.
		m_RoundNumber = event_data.roundNumber;
		m_ambiance.SetRoundNumber(event_data.roundNumber);
		AnnouncePopup_Round popup = m_PopupManager.GetPopup(EPopups.ANNOUNCE_ROUND) as AnnouncePopup_Round;
		if (popup != null) {
			popup.SetData(event_data.roundNumber,event_data.playerName,event_data.playerFaction);
			m_PopupManager.SetPopup(EPopups.ANNOUNCE_ROUND);
		}
	}

	private void HandleEventLoadProgress(IntPtr event_buffer, GameEventFeedback event_feedback)
	{
		GameEvent.LoadProgress event_data = (GameEvent.LoadProgress)Marshal.PtrToStructure(event_buffer,typeof(GameEvent.LoadProgress));
		// A progress of exactly 2.0 is handled as a finished load; any other value only moves the
		// splash screen's progress display.
		if (event_data.progress == 2.0f) {
			// For an online game with the disconnect notice showing, the finished load is ignored
			// and nothing is rebuilt.
			if (WaterdeepLib.GetIsOnlineGame() && LoadLevelSplashScreen.instance.IsNetworkDisconnectShowing()) {
				return;
			}
			
			// A game the network reports as finished starts its end-game sequence right away, with
			// true as the second argument.
			if (WaterdeepLib.NetworkGetCurrentGameFinished() && !m_Popup_EndGame.GetEndGameHasStarted()) {
				m_Popup_EndGame.Init();
				m_Popup_EndGame.StartEndGameSequence(m_CardManager,true);
				m_Button_EndTurn.SetActive(true);
				m_ambiance.Disable();
			}
			if (event_feedback != null) {
				event_feedback.bBreakFromUpdateLoop = true;
			}
			// Holds events for three frames after the rebuild so callbacks from it cannot restart
			// them early.
			m_LoadingScreenHoldUpdateCount = 3;
			RebuildGame();
			GameOptions.ResendGameOptionsList();
			// Achievements count only outside hotseat and tutorial games.
			AchievementManagerWrapper.instance.SetEnabled(!(WaterdeepLib.GetIsHotseatGame() || WaterdeepLib.GetIsTutorialGame()));
			if (WaterdeepLib.GetIsHotseatGame()) {
				byte[] dataBuffer = new byte[k_maxDataSize];
				GCHandle hDataBuffer = GCHandle.Alloc(dataBuffer, GCHandleType.Pinned);
				IntPtr bufPtr = hDataBuffer.AddrOfPinnedObject();

				// A hotseat load shows the overlay for the player the library names next and waits
				// for the overlay press before events run.
				int nextPlayerIndex = WaterdeepLib.GetNewLocalPlayerID();
				WaterdeepLib.GetGamePlayerState(nextPlayerIndex,bufPtr,k_maxDataSize);
				GamePlayerState playerState = (GamePlayerState)Marshal.PtrToStructure(bufPtr,typeof(GamePlayerState));
				m_bWaitingAfterTurn = true;
				m_HotseatScreen.SetIsVisible(true);
				m_HotseatScreen.SetData(playerState.displayName,m_RoundNumber,(uint)playerState.playerFaction);
				hDataBuffer.Free();
			}
		}
		else {
			LoadLevelSplashScreen.instance.SetProgressDisplay(event_data.progress,1);
		}
	}

	//	SYNC GAME VIEW WITH STATE

	//	bHighlight - if button prompts should be highlighted & faded
	public void UpdateGameOptionsSelectionState(bool bHighlight)
	{
		if (m_Tutorial != null) {
			m_Tutorial.UpdateGameOptions();
		}

		if (m_CardManager != null) {
			m_CardManager.UpdateSelectionState(bHighlight,true);
		}
		if (m_WorkerManager != null) {
			m_WorkerManager.UpdateSelectionState(bHighlight);
		}
		if (m_BuildingManager != null) {
			m_BuildingManager.UpdateSelectionState(bHighlight);
		}
		if (m_LocalPlayerWorkerTray != null) {
			m_LocalPlayerWorkerTray.UpdateGameOptionsSelectionState(bHighlight);
		}
		if (m_LocalPlayerData != null) {
			m_LocalPlayerData.UpdateActiveQuestList();
		}
		if (m_OpponentPlayerData != null) {
			for (int i = 0; i < m_OpponentPlayerData.Length; ++i) {
				if (m_OpponentPlayerData[i] != null) {
					m_OpponentPlayerData[i].UpdateActiveQuestList();
				}
			}
		}

		//	Magnify Card & Confirmation Popup States
		if (!m_PopupManager.HasActiveOrHiddenPopup() || m_PopupManager.GetActivePopup() == EPopups.SELECT_RESOURCES) {
			// Each selectable hint below fills the same select-resources popup, so when several
			// are selectable the last one checked decides what it shows.
			if (GameOptions.IsSelectableHint(SelectionHint.SELECT_RESOURCEOPTION)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.SELECT_RESOURCEOPTION,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.SELECT_ADVENTURERS)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.SELECT_ADVENTURERS,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.SELECT_1ADVENTURER)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.SELECT_1ADVENTURER,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.SELECT_RESOURCETYPE)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.SELECT_RESOURCETYPE,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.GIVE_RESOURCES)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.GIVE_RESOURCES,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.PAY_RESOURCES)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.PAY_RESOURCES,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.SELECT_CORRUPTIONAMOUNT_TOREMOVE)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.SELECT_CORRUPTIONAMOUNT_TOREMOVE,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.ACCEPT_USE_BUILDING)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.ACCEPT_USE_BUILDING,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.SELECT_QUESTTYPE)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.SELECT_QUESTTYPE,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
			if (GameOptions.IsSelectableHint(SelectionHint.SELECT_TARGETOPPONENT)) {
				ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
				if (popup != null) {
					popup.UpdateDisplay(GetLocalPlayerIndex(),SelectionHint.SELECT_TARGETOPPONENT,this);
					m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
				}
			}
		}

		//	Tavern Options
		if (m_TavernAdventurers != null) {
			// With the Tavern option selectable, an adventurer token exists for each type the
			// local player holds at least one of and is removed for types the player has none of;
			// the four types map to slots 0 to 3.
			if (GameOptions.IsSelectableHint(SelectionHint.PLACE_TAVERN_ADVENTURER)) {
				byte[] dataBuffer = new byte[k_maxDataSize];
				GCHandle hDataBuffer = GCHandle.Alloc(dataBuffer, GCHandleType.Pinned);
				IntPtr bufPtr = hDataBuffer.AddrOfPinnedObject();
				WaterdeepLib.GetGamePlayerState(m_LocalPlayerIndex,bufPtr,k_maxDataSize);
				GamePlayerState playerState = (GamePlayerState)Marshal.PtrToStructure(bufPtr,typeof(GamePlayerState));

				for (int i = 0; i < m_TavernAdventurers.Length; ++i) {
					bool bActive = false; 
					switch (i) {
					case 0:
						bActive = playerState.resourceCountCleric > 0;
						break;
					case 1:
						bActive = playerState.resourceCountFighter > 0;
						break;
					case 2:
						bActive = playerState.resourceCountRogue > 0;
						break;
					case 3:
						bActive = playerState.resourceCountWizard > 0;
						break;
					}
					if (bActive) {
						if (m_TavernAdventurers[i] == null) {
							// The option index is the slot plus 1, so cleric is option 1 and
							// wizard is option 4; the corruption token uses option 0.
							m_TavernAdventurers[i] = CreatePlaceResource(m_PrefabTavernAdventurers[i],m_LocatorTavernAdventurers[i],i + 1);
						}
					}
					else {
						if (m_TavernAdventurers[i] != null) {
							GameObject.Destroy(m_TavernAdventurers[i].gameObject);
							m_TavernAdventurers[i] = null;
						}
					}
				}
				hDataBuffer.Free();
			}
			else {
				// Without the Tavern option every adventurer token is destroyed.
				for (int i = 0; i < m_TavernAdventurers.Length; ++i) {
					if (m_TavernAdventurers[i] != null) {
						GameObject.Destroy(m_TavernAdventurers[i].gameObject);
						m_TavernAdventurers[i] = null;
					}
				}
			}
		}
		if (GameOptions.IsSelectableHint(SelectionHint.PLACE_TAVERN_CORRUPTION)) {
			if (m_TavernCorruption == null) {
				m_TavernCorruption = CreatePlaceResource(m_PrefabTavernCorruption,m_LocatorTavernCorruption,0);
			}
		}
		else {
			if (m_TavernCorruption != null) {
				GameObject.Destroy(m_TavernCorruption.gameObject);
				m_TavernCorruption = null;
			}
		}

		//	NO ACTION
		if (m_Button_NoAction != null) {
			m_Button_NoAction.SetActive(bHighlight && GameOptions.IsSelectableHint(SelectionHint.NONE) && !m_PopupManager.HasActiveOrHiddenPopup());
		}
		//	END TURN
		if (m_Button_EndTurn != null) {
			// The && binds before the ||, so End Turn also shows whenever the end game has
			// started, whatever bHighlight and the options are.
			m_Button_EndTurn.SetActive(bHighlight && GameOptions.IsSelectableHint(SelectionHint.END_TURN) || m_Popup_EndGame.GetEndGameHasStarted());
		}

		//	Sets local player UI active quests toggle, used to show that additional states can be activated with button presses
		if (GameOptions.IsSelectableHint(SelectionHint.COMPLETE_QUEST)) {
			if (m_LocalPlayerActiveQuestToggle != null && m_LocalPlayerData != null) {
				WaterdeepAnimationLocator activeQuests = m_LocalPlayerData.GetListActiveQuests();
				if (activeQuests != null) {
					for (int i = 0; i < activeQuests.transform.childCount; ++i) {
						GameObject go = activeQuests.transform.GetChild(i).gameObject;
						WaterdeepCard card = go.GetComponent<WaterdeepCard>();
						if (card != null) {
							if (GameOptions.IsSelectableInstanceIDWithHint((ushort)card.GetCardInstanceID(),SelectionHint.COMPLETE_QUEST)) {
								m_LocalPlayerActiveQuestToggle.isOn = true;
								break;
							}
						}
					}
				}
			}
		}
		//		Or if plot quest effect choices are open
		if (GameOptions.IsSelectableHint(SelectionHint.DISCARD_ACTIVEQUEST) || GameOptions.IsSelectableHint(SelectionHint.GIVE_MANDATORYQUEST)) {
			if (m_LocalPlayerActiveQuestToggle != null) {
				m_LocalPlayerActiveQuestToggle.isOn = true;
			}
		}

		//	Sets local player UI intrigue cards toggle, used to show that additional states 
		//		can be activated with button presses
		//		Or if choosing who betrayed whom for deceive intrigue cards
		if (GameOptions.IsSelectableHint(SelectionHint.PLAY_INTRIGUE) || GameOptions.IsSelectableHint(SelectionHint.DISCARD_INTRIGUE)) {
			if (m_LocalPlayerIntrigueCardToggle != null) {
				m_LocalPlayerIntrigueCardToggle.isOn = true;
			}
		}

		//	Sets option prompt text
		if (m_OptionPromptText.text != "Commit Your Decision") { 
			if (m_OptionPromptAnimator != null) {
				m_OptionPromptAnimator.SetBool("isHidden",GameOptions.m_OptionPrompt == string.Empty);
			}
			if (m_OptionPromptText != null) {
				m_OptionPromptText.text = GameOptions.m_OptionPrompt;
			}
		}
	}

	/// <summary>
	/// Creates a draggable, highlighted token at the locator for one Tavern option, wired to the
	/// drag and animation managers; EndDragTavernResourceCallback handles the drop.
	/// </summary>
	private WaterdeepResource CreatePlaceResource(GameObject prefab, GameObject locator, int option_index)
	{
		Assert.IsNotNull(prefab);
		GameObject resource = GameObject.Instantiate(prefab);
		Assert.IsNotNull(resource);

		{
			AnimateObject animator = resource.GetComponent<AnimateObject>();
			if (animator != null && m_AnimationManager != null) {
				animator.SetAnimationManager(m_AnimationManager);
			}
		}
		if (locator != null) {
			// Parented while keeping its world pose, then snapped to the locator's position and
			// rotation with unit scale.
			resource.transform.SetParent(locator.transform,true);
			resource.transform.position = locator.transform.position;
			resource.transform.rotation = locator.transform.rotation;
		}
		resource.transform.localScale = Vector3.one;
		resource.SetActive(true);

		DragObject dragObject = resource.GetComponent<DragObject>();
		if (dragObject != null && m_DragManager != null) {
			dragObject.SetDragManager(m_DragManager);
		}
		WaterdeepResource mResource = resource.GetComponent<WaterdeepResource>();
		if (mResource != null) {
			mResource.AddOnEndDragCallback(EndDragTavernResourceCallback);
			mResource.SetGameOptionIndex(option_index);
			mResource.SetIsDraggable(true);
			mResource.ActivateHighlight(true);
		}
		return mResource;
	}

	/// <summary>
	/// Finds which Tavern token was dropped; a drop on a target hands it to the animation manager
	/// as pending, any other drop destroys it. The slot is then emptied and options refreshed,
	/// which makes a new token if the option is still selectable.
	/// </summary>
	private void EndDragTavernResourceCallback(DragObject dragObject, PointerEventData eventData)
	{
		if (dragObject == null) {
			return;
		}
		if (m_TavernAdventurers != null) {
			for (int i = 0; i < m_TavernAdventurers.Length; ++i) {
				if (m_TavernAdventurers[i] != null && (dragObject.gameObject == m_TavernAdventurers[i].gameObject)) {
					// Return-to-parent is cleared so the token does not snap back to the Tavern
					// locator.
					dragObject.ClearReturnToParent();
					if (m_TavernAdventurers[i].WasDragToTarget() && m_AnimationManager != null) {
						m_AnimationManager.SetPendingResourceAnimation(m_TavernAdventurers[i]);
					}
					else {
						GameObject.Destroy(m_TavernAdventurers[i].gameObject);
					}
					m_TavernAdventurers[i] = null;
					UpdateGameOptionsSelectionState(true);
					return;
				}
			}
		}
		if (m_TavernCorruption != null && dragObject.gameObject == m_TavernCorruption.gameObject) {
			dragObject.ClearReturnToParent();
			if (m_TavernCorruption.WasDragToTarget() && m_AnimationManager != null) {
				m_AnimationManager.SetPendingResourceAnimation(m_TavernCorruption);
			}
			else {
				GameObject.Destroy(m_TavernCorruption.gameObject);
			}
			m_TavernCorruption = null;
			UpdateGameOptionsSelectionState(true);
			return;
		}
	}

	/// <summary>
	/// Hides all action controls and the prompt, then selects the no-action option if the library
	/// offers it.
	/// </summary>
	public void OnButtonPressedNoAction()
	{
		if (m_Button_NoAction != null) {
			m_Button_NoAction.SetActive(false);
		}
		if (m_Button_EndTurn != null) {
			m_Button_EndTurn.SetActive(false);
		}
		if (m_Button_Undo != null) {
			m_Button_Undo.SetActive(false);
		}
		if (m_Button_Commit != null) {
			m_Button_Commit.SetActive(false);
		}
		if (m_OptionPromptAnimator != null) {
			m_OptionPromptAnimator.SetBool("isHidden",true);
		}
		if (m_OptionPromptText != null) {
			m_OptionPromptText.text = string.Empty;
		}

		if (GameOptions.IsSelectableHint(SelectionHint.NONE)) {
			GameOptions.SelectOptionByHint(SelectionHint.NONE);
		}
	}

	/// <summary>
	/// While the current tutorial step has flag bit 4 set the press does nothing. After the end
	/// game has started, the button reopens the end-game popup instead of ending a turn.
	/// </summary>
	public void OnButtonPressedEndTurn()
	{
		if (m_Tutorial != null && !m_Tutorial.IsCompleted()) {
			TutorialStep current_step = m_Tutorial.GetCurrentStep();
			if ((current_step.m_StepFlags & 4u) != 0) {
				return;
			}
		}

		if (m_Button_NoAction != null) {
			m_Button_NoAction.SetActive(false);
		}
		if (m_Button_EndTurn != null) {
			m_Button_EndTurn.SetActive(false);
		}
		if (m_Button_Undo != null) {
			m_Button_Undo.SetActive(false);
		}
		if (m_Button_Commit != null) {
			m_Button_Commit.SetActive(false);
		}
		if (m_Popup_EndGame.GetEndGameHasStarted()) {
			m_Popup_EndGame.SetMagnifyOverride(true);
			m_Popup_EndGame.gameObject.SetActive(true);
			m_Button_EndTurn.SetActive(true);
		}
		else {
			if (m_OptionPromptAnimator != null) {
				m_OptionPromptAnimator.SetBool("isHidden",true);
			}
			if (m_OptionPromptText != null) {
				m_OptionPromptText.text = string.Empty;
			}
			if (GameOptions.IsSelectableHint(SelectionHint.END_TURN)) {
				GameOptions.SelectOptionByHint(SelectionHint.END_TURN);
				// End turn is committed right away, along with queued achievements.
				WaterdeepLib.CommitTemporaryMoveBuffer();
				AchievementManagerWrapper.instance.CommitQueue();
			}
		}
	}

	public void OnButtonPressedCommit()
	{
		if (m_Button_NoAction != null) {
			m_Button_NoAction.SetActive(false);
		}
		if (m_Button_EndTurn != null) {
			m_Button_EndTurn.SetActive(false);
		}
		if (m_Button_Undo != null) {
			m_Button_Undo.SetActive(false);
		}
		if (m_Button_Commit != null) {
			m_Button_Commit.SetActive(false);
		}
		if (m_OptionPromptAnimator != null) {
			m_OptionPromptAnimator.SetBool("isHidden",true);
		}
		if (m_OptionPromptText != null) {
			m_OptionPromptText.text = string.Empty;
		}
		// Commits the temporary move to the library and the queued achievements together; Update
		// then resumes events as the Commit button is gone.
		WaterdeepLib.CommitTemporaryMoveBuffer();
		AchievementManagerWrapper.instance.CommitQueue();
	}

	/// <summary>
	/// Ignored during a tutorial. Otherwise queued events and options are dropped, the library
	/// reverts the temporary move, the view is rebuilt from the reverted state, queued achievements
	/// are cleared and the option list is sent again.
	/// </summary>
	public void OnButtonPressedUndo()
	{
		if (m_Tutorial != null && !m_Tutorial.IsCompleted()) {
			return;
		}

		if (m_Button_NoAction != null) {
			m_Button_NoAction.SetActive(false);
		}
		if (m_Button_EndTurn != null) {
			m_Button_EndTurn.SetActive(false);
		}
		if (m_Button_Undo != null) {
			m_Button_Undo.SetActive(false);
		}
		if (m_Button_Commit != null) {
			m_Button_Commit.SetActive(false);
		}
		if (m_OptionPromptText != null) {
			m_OptionPromptText.text = string.Empty;
		}

		if (m_GameEventBuffer != null) {
			m_GameEventBuffer.Reset();
		}
		GameOptions.Reset();
		WaterdeepLib.RevertTemporaryMoveBuffer();
		RebuildGame();
		AchievementManagerWrapper.instance.ClearQueue();
		GameOptions.ResendGameOptionsList();
	}

	public void OnButtonPressedLord()
	{
		MagnifyLordCard();
	}

	/// <summary>
	/// Does nothing if the lord card is unknown (0), unknown to the card manager, or already active
	/// in the scene; otherwise it places the card on the local lord locator and magnifies it.
	/// </summary>
	public void MagnifyLordCard()
	{
		if (m_LocalPlayerLord == null || m_CardManager == null) {
			return;
		}
		int lord_card_instance = WaterdeepLib.GetGamePlayerLordCard(m_LocalPlayerIndex);
		if (lord_card_instance == 0) {
			return;
		}
		GameObject lord = m_CardManager.GetCardFromInstanceID(lord_card_instance,true);
		if (lord == null || lord.activeInHierarchy) {
			return;
		}
		WaterdeepCard card = lord.GetComponent<WaterdeepCard>();
		if (card == null) {
			return;
		}
		lord.SetActive(true);
		m_LocalPlayerLord.PlaceAnimateObject(lord.GetComponent<AnimateObject>(),true,true,true);
		card.Magnify(true,false);
	}

	/// <summary>
	/// Reports the forfeit with m_bForfeitLastPlayer and returns to the front end opening on
	/// "Online Lobby".
	/// </summary>
	public void OnForfeitPopupButtonPressed()
	{
		WaterdeepLib.NetworkForfeitGame(WaterdeepLib.GetCurrentGameID(),m_bForfeitLastPlayer);
		AchievementManagerWrapper.instance.ClearQueue();
		ScreenManager.s_onStartScreen = "Online Lobby";
		ScreenManager.instance.GoToFrontEndScreens(false,0f,false);
	}

	public void OnCurrentPopupChanged(EPopups newPopup, EPopups oldPopup)
	{
		if (m_ActionBannerManager != null) {
			// Action banners are disabled under any popup except none, Bidding War and Rapid
			// Expansion.
			m_ActionBannerManager.SetDisableAllActionBanners(newPopup != EPopups.NONE && newPopup != EPopups.BIDDING_WAR && newPopup != EPopups.RAPID_EXPANSION);
		}
	}

	/// <summary>
	/// Finishes a hotseat hand-off: rebinds the view to the new player without refilling the pause
	/// screen, hides the overlay, and lets Update process events again.
	/// </summary>
	public void OnHotseatScreenPressed()
	{
		if (m_bWaitingAfterTurn) {
			SwitchToPlayer(m_LocalPlayerIndex,false);
			m_HotseatScreen.SetIsVisible(false);
			m_bWaitingAfterTurn = false;
		}
	}

	public void PauseButtonPressed()
	{
		if (!m_bPaused) {
			m_bPaused = true;
		}
	}

	public void ResumeButtonPressed()
	{
		if (m_bPaused) {
			m_bPaused = false;
		}
	}

	public void SummaryScreenStart()
	{
	}

	public void SummaryScreenEnd()
	{
	}

	/// <summary>
	/// Rebinds all player data to the library's current local player and opponents, then rebuilds
	/// the view. The playerID argument is not read; the index comes from the library.
	/// </summary>
	private void SwitchToPlayer(int playerID, bool bInitialize)
	{
		// Options are cleared first so none from the previous player carry over; the rebuild sends
		// the list again.
		GameOptions.Reset();

		m_LocalPlayerIndex = WaterdeepLib.GetLocalPlayerIndex();
		m_LocalPlayerInstanceID = WaterdeepLib.GetLocalPlayerInstanceID();

		//	Get my player info
		byte[] dataBuffer = new byte[k_maxDataSize];
		GCHandle hDataBuffer = GCHandle.Alloc(dataBuffer, GCHandleType.Pinned);
		IntPtr bufPtr = hDataBuffer.AddrOfPinnedObject();
		WaterdeepLib.GetGamePlayerState(m_LocalPlayerIndex,bufPtr,k_maxDataSize);
		GamePlayerState playerState = (GamePlayerState)Marshal.PtrToStructure(bufPtr,typeof(GamePlayerState));

		//	Chat popup
		Popup_Chat popup_chat = null;
		if (m_Popup_Chat != null && WaterdeepLib.GetIsOnlineGame()) {
			popup_chat = m_Popup_Chat.GetComponent<Popup_Chat>();
		}

		//	LOCAL PLAYER
		if (m_LocalPlayerData != null) {
			m_LocalPlayerData.SetPlayerIndex(m_LocalPlayerIndex, m_LocalPlayerInstanceID);
			m_LocalPlayerData.SetFactionIndex(playerState.playerFaction);
			if (m_colorizerList != null) {
				m_colorizerList.ColorizeLocalPlayer((uint)playerState.playerFaction);
			}
			if (m_PauseScreen != null && bInitialize) {
				m_PauseScreen.SetPlayerData(m_LocalPlayerIndex,playerState,true);
			}
			if (popup_chat != null) {
				popup_chat.ClearFactionDictionary();
				popup_chat.AddFactionIndex((uint)m_LocalPlayerIndex,playerState.playerFaction);
			}
		}
		//	OPPONENT PLAYERS
		if (m_OpponentPlayerData != null) {
			for (int i = 0; i < m_OpponentPlayerData.Length; ++i) {
				if (m_OpponentPlayerData[i] != null) {
					// Every opponent slot is unbound first, so slots left without a matching
					// faction end with index 0.
					m_OpponentPlayerData[i].SetPlayerIndex(0, 0);
				}
			}
			PlayerData mainPlayerData = null;
			int local_opponent_index = 1;
			// Walks local opponent positions from 1 until the library returns 0; each opponent's
			// player data is found by faction, gets its index and sibling order, and is swapped
			// into array slot position-1. E.g. the opponent at position 2 found in slot 0 ends up
			// in slot 1.
			do {
				int player_index = WaterdeepLib.GetLocalOpponentPlayerIndex(local_opponent_index);
				if (player_index == 0) {
					break;
				}
				int player_instance_id = WaterdeepLib.GetLocalOpponentInstanceID(local_opponent_index);
				WaterdeepLib.GetGamePlayerState(player_index,bufPtr,k_maxDataSize);
				GamePlayerState opponentState = (GamePlayerState)Marshal.PtrToStructure(bufPtr,typeof(GamePlayerState));

				if (m_PauseScreen != null && bInitialize) {
					m_PauseScreen.SetPlayerData(player_index,opponentState,false);
				}
				if (popup_chat != null) {
					popup_chat.AddFactionIndex((uint)player_index,opponentState.playerFaction);
				}

				//	find target data based on faction index
				for (int i = 0; i < m_OpponentPlayerData.Length; ++i) {
					if (m_OpponentPlayerData[i] != null && m_OpponentPlayerData[i].GetFactionIndex() == opponentState.playerFaction) {
						m_OpponentPlayerData[i].SetPlayerIndex(player_index,player_instance_id);
						m_OpponentPlayerData[i].transform.SetSiblingIndex(local_opponent_index - 1);
						// The first opponent bound becomes the one whose interface gets activated
						// and its active quest list set up.
						if (mainPlayerData == null) {
							mainPlayerData = m_OpponentPlayerData[i];
						}
						//	Swap data array so the index follows the local player target ordering
						PlayerData swapData = m_OpponentPlayerData[i];
						m_OpponentPlayerData[i] = m_OpponentPlayerData[local_opponent_index-1];
						m_OpponentPlayerData[local_opponent_index-1] = swapData;
						break;
					}
				}
				local_opponent_index++;
			} while(true);

			//	WHO IS USING THE INTERFACE
			if (mainPlayerData != null && mainPlayerData.GetInterfaceActivated() != null) {
				mainPlayerData.GetInterfaceActivated().SetAssignedPlayerData(mainPlayerData,null);

				//	LOCAL PLAYER ACTIVE LEVEL
				mainPlayerData.SetupActiveQuestList();
			}
		}
		//	LOCAL PLAYER WORKER TRAY
		if (m_LocalPlayerWorkerTray != null) {
			Sprite buildingSprite = null;
			if (m_BuildingManager != null) {
				buildingSprite = m_BuildingManager.GetBuildingFactionSprite(playerState.playerFaction);
			}
			m_LocalPlayerWorkerTray.SetPlayerIndex(m_LocalPlayerIndex,m_LocalPlayerInstanceID);
			m_LocalPlayerWorkerTray.SetFactionIndex(playerState.playerFaction,buildingSprite);
		}
		// The local buffer is freed before RebuildGame, which uses the shared buffer instead.
		hDataBuffer.Free();

		RebuildGame();
		GameOptions.ResendGameOptionsList();
	}

	/// <summary>
	/// Rebuilds the whole view from library state. Animations and pending effects are dropped and
	/// cards and workers sent to limbo first, so each step after places objects from that known
	/// state; animation locators and popups are rebuilt last.
	/// </summary>
	private void RebuildGame()
	{
		m_PauseSimulationTimer = 0.0f;

		if (m_PopupManager != null) {
			m_PopupManager.SetPopup(EPopups.NONE);
		}
		if (m_Popup_Chat != null && WaterdeepLib.GetIsOnlineGame()) {
			WaterdeepLib.GetGamePlayerInfo(m_LocalPlayerIndex,m_bufPtr,k_maxDataSize);
			GamePlayerInfo localInfo = (GamePlayerInfo)Marshal.PtrToStructure(m_bufPtr,typeof(GamePlayerInfo));
			m_Popup_Chat.GetComponent<Popup_Chat>().SetLocalUsername(localInfo.displayName);
		}
		//		Destroy all animations & associated data
		if (m_AnimationManager != null) {
			m_AnimationManager.DestroyAllAnimatingResources();
			m_AnimationManager.DestroyAllPlotQuestEffectPendingResources();
		}

		//		move all card and worker object to limbo
		if (m_CardManager != null) {
			// Cards and workers go to limbo before anything is placed again.
			m_CardManager.PlaceAllCardsInLimbo();
		}
		if (m_WorkerManager != null) {
			m_WorkerManager.PlaceAllWorkersInLimbo();
		}

		//		Rebuild Offered Quests
		RebuildOfferedQuests();
		//		Rebuild Buildings
		if (m_BuildingManager != null) {
			m_BuildingManager.ClearBuildings();
			m_BuildingManager.RebuildBuildingList();
			m_BuildingManager.RebuildBuildersHall();
			m_BuildingManager.RebuildOwnedBuildingList();
			m_BuildingManager.RebuildWaterdeepHarbor();
		}
		//		Rebuild Workers
		if (m_WorkerManager != null) {
			m_WorkerManager.RebuildWorkerList();
		}
		//		Rebuild Discard Card Tray
		if (m_DiscardTray != null) {
			m_DiscardTray.RebuildDiscardTray(m_CardManager);
		}
		//		Rebuild Final Resolve Cards
		RebuildResolvingCardList();
		//		MARKER: TRAIN CASTLE GUARDS
		if (m_MarkerTrainCastleGuards != null) {
			m_MarkerTrainCastleGuards.SetActive(WaterdeepLib.IsQuestCompleted("Train Castle Guards"));
		}

		//	INTERFACE
		//		REBUILD CARDS IN INTERFACE
		RebuildInterface();

		//	ANIMATION MANAGER
		//		INITIALIZE ALL ANIMATION START/TO POSITIONS
		//		Clear All Locators From Animation Manager
		RebuildAnimationManager();

		//	POPUPS
		//		REBUILD 
		RebuildPopups();
	}

	private void ClearOfferedQuests()
	{
		if (m_CardManager == null || m_LocatorOfferedQuests == null) {
			return;
		}

		// Places each card under every offered-quest locator in limbo; when placement succeeds the
		// index stays the same, so the loop goes on only as cards leave the locator's children or
		// a placement fails.
		for (int l = 0; l < m_LocatorOfferedQuests.Length; ++l) {
			WaterdeepAnimationLocator locatorOfferedQuest = m_LocatorOfferedQuests[l];
			if (locatorOfferedQuest != null) {
				for (int i = 0; i < locatorOfferedQuest.transform.childCount;) {
					GameObject card = locatorOfferedQuest.transform.GetChild(i).gameObject;
					if (card != null) {
						WaterdeepCard mCard = card.GetComponent<WaterdeepCard>();
						if (m_CardManager.PlaceCardInCardLimbo(mCard)) {
							continue;
						}
					}
					++i;
				}
			}
		}
	}

	private void RebuildOfferedQuests()
	{
		if (m_CardManager == null || m_LocatorOfferedQuests == null) {
			return;
		}

		ClearOfferedQuests();

		// Receives up to eight offered quest IDs; list slot i maps to locator i, a 0 ID leaves
		// that slot empty, and IDs beyond the locator count are not placed.
		int[] safeCheckArray = new int[k_maxOfferedQuestCount];
		GCHandle hsafeCheckArray = GCHandle.Alloc(safeCheckArray, GCHandleType.Pinned);
		IntPtr pSafeCheckArray = hsafeCheckArray.AddrOfPinnedObject();
		int questCount = WaterdeepLib.GetInstanceList(7,0,pSafeCheckArray,k_maxOfferedQuestCount);
		for (int i = 0; i < questCount; ++i) {
			int cardID = safeCheckArray[i];
			if (cardID == 0) {
				continue;
			}
			GameObject card = m_CardManager.GetCardFromInstanceID(cardID,true);
			if (card != null) {
				AnimateObject animator = card.GetComponent<AnimateObject>();
				if (animator != null && i < m_LocatorOfferedQuests.Length && m_LocatorOfferedQuests[i] != null) {
					m_LocatorOfferedQuests[i].PlaceAnimateObject(animator,true,true,false);
					card.SetActive(true);
				}
			}
		}
		hsafeCheckArray.Free();
	}

	//	called only on game reset and resolving
	public void RebuildResolvingCardList()
	{
		if (m_CardManager == null || m_LocatorResolvePosition == null) {
			return;
		}

		//	Make sure any resolving cards are safely released from the animation position
		for (int i = 0; i < m_LocatorResolvePosition.transform.childCount;) {
			GameObject card = m_LocatorResolvePosition.transform.GetChild(i).gameObject;
			WaterdeepCard mCard = card.GetComponent<WaterdeepCard>();
			if (mCard != null) {
				m_CardManager.PlaceCardInCardLimbo(mCard);
			}
			else {
				++i;
			}
		}

		//	Get any cards in resolution stack
		int[] safeCheckArray = new int[k_maxResolveCardCount];
		GCHandle hsafeCheckArray = GCHandle.Alloc(safeCheckArray, GCHandleType.Pinned);
		IntPtr pSafeCheckArray = hsafeCheckArray.AddrOfPinnedObject();
		// Up to sixteen IDs from the resolution stack are placed under the resolve position in
		// list order, skipping IDs the card manager does not know.
		int resolveCount = WaterdeepLib.GetInstanceList(14,0,pSafeCheckArray,k_maxResolveCardCount);

		//	Attach the card to the resolve position
		for (int i = 0; i < resolveCount; ++i) {
			int cardID = safeCheckArray[i];
			GameObject card = m_CardManager.GetCardFromInstanceID(cardID,true);
			if (card == null) {
				continue;
			}
			AnimateObject animator = card.GetComponent<AnimateObject>();
			if (animator != null) {
				card.SetActive(true);
				m_LocatorResolvePosition.PlaceAnimateObject(animator, true, true, false);
			}
		}
		hsafeCheckArray.Free();
	}

	//	Rebuild calls from C++
	public void RebuildRevealedCardPopup()
	{
		// Flag bit 1 reopens the Bidding War popup and bit 4 the Rapid Expansion popup, with the
		// last card under the resolve position as the active card; Bidding War is chosen when both
		// are set.
		uint revealedFlags = WaterdeepLib.HasRevealedCards();
		if ((revealedFlags & 1u) != 0) {
			ActionPopup_BiddingWar popup = m_PopupManager.GetPopup(EPopups.BIDDING_WAR) as ActionPopup_BiddingWar;
			if (popup != null) {
				int active_card_instance_id = 0;
				if (m_LocatorResolvePosition != null) {
					int childCount = m_LocatorResolvePosition.transform.childCount;
					GameObject go = m_LocatorResolvePosition.transform.GetChild(childCount - 1).gameObject;
					WaterdeepCard card = go.GetComponent<WaterdeepCard>();
					if (card != null) {
						active_card_instance_id = card.GetCardInstanceID();
					}
				}
				popup.UpdateDisplay(active_card_instance_id,false);
				m_PopupManager.SetPopup(EPopups.BIDDING_WAR);
			}
		}
		else if ((revealedFlags & 4u) != 0) {
			ActionPopup_BiddingWar popup = m_PopupManager.GetPopup(EPopups.RAPID_EXPANSION) as ActionPopup_BiddingWar;
			if (popup != null) {
				int active_card_instance_id = 0;
				if (m_LocatorResolvePosition != null) {
					int childCount = m_LocatorResolvePosition.transform.childCount;
					GameObject go = m_LocatorResolvePosition.transform.GetChild(childCount - 1).gameObject;
					WaterdeepCard card = go.GetComponent<WaterdeepCard>();
					if (card != null) {
						active_card_instance_id = card.GetCardInstanceID();
					}
				}
				popup.UpdateDisplay(active_card_instance_id,false);
				m_PopupManager.SetPopup(EPopups.RAPID_EXPANSION);
			}
		}
	}

	private void RebuildPlayerChoiceStatus()
	{
		// Reads the library's pending choice status into the shared buffer and opens the
		// select-resources popup only when at least one choice is pending.
		WaterdeepLib.GetPlayerChoiceStatus(m_bufPtr,k_maxDataSize);
		GameEvent.PlayerChoiceStatus event_data = (GameEvent.PlayerChoiceStatus)Marshal.PtrToStructure(m_bufPtr,typeof(GameEvent.PlayerChoiceStatus));
		if (event_data.choice_count > 0) {
			ActionPopup_SelectResources popup = m_PopupManager.GetPopup(EPopups.SELECT_RESOURCES) as ActionPopup_SelectResources;
			if (popup != null) {
				popup.UpdatePlayerChoiceStatus(event_data,false);
				m_PopupManager.SetPopup(EPopups.SELECT_RESOURCES);
			}
		}
	}

	private void RebuildInterface()
	{
		// Clears the option prompt; the next UpdateGameOptionsSelectionState fills it again.
		if (m_OptionPromptAnimator != null) {
			m_OptionPromptAnimator.SetBool("isHidden",true);
		}
		if (m_OptionPromptText != null) {
			m_OptionPromptText.text = string.Empty;
		}
		
		PlayerData playerData;
		
		playerData = m_LocalPlayerData;
		if (playerData != null) {
			// Intrigue, active and completed quest lists are rebuilt for the local player and each
			// bound opponent from library state.
			playerData.RebuildPlayerIntrigueCardList(m_CardManager);
			playerData.RebuildPlayerActiveQuestList(m_CardManager);
			playerData.RebuildPlayerCompletedQuestList(m_CardManager);
		}
		if (m_OpponentPlayerData != null) {
			for (int i = 0; i < m_OpponentPlayerData.Length; ++i) {
				if (m_OpponentPlayerData[i] != null) {
					m_OpponentPlayerData[i].RebuildPlayerIntrigueCardList(m_CardManager);
					m_OpponentPlayerData[i].RebuildPlayerActiveQuestList(m_CardManager);
					m_OpponentPlayerData[i].RebuildPlayerCompletedQuestList(m_CardManager);
				}
			}
		}
		
		if (m_LocalPlayerWorkerTray != null) {
			m_LocalPlayerWorkerTray.RebuildInterface();
		}

		if (m_ActionBannerManager != null) {
			m_ActionBannerManager.SetDragTargetZones();
		}
	}

	private void RebuildAnimationManager()
	{
		if (m_AnimationManager == null) {
			return;
		}
		// Every locator is removed before being registered again, so none from objects destroyed
		// in the rebuild remain.
		m_AnimationManager.RemoveAllAnimationLocators();

		//	Create Animation Locators
		m_AnimationManager.RebuildAnimationManager();

		if (m_LocatorResolvePosition != null) {
			// Fixed locators are registered by numeric ID and index: the discard piles share ID 12
			// with indices 1 to 3, and each offered quest slot uses ID 17 with its slot index.
			m_AnimationManager.SetAnimationLocator(4,0,m_LocatorResolvePosition);
		}
		if (m_LocatorIntrigueDrawPile != null) {
			m_AnimationManager.SetAnimationLocator(15,0,m_LocatorIntrigueDrawPile);
		}
		if (m_LocatorQuestDrawPile != null) {
			m_AnimationManager.SetAnimationLocator(14,0,m_LocatorQuestDrawPile);
		}
		if (m_LocatorBuildingDrawPile != null) {
			m_AnimationManager.SetAnimationLocator(13,0,m_LocatorBuildingDrawPile);
		}
		if (m_LocatorOfferedQuests != null) {
			for (int i = 0; i < m_LocatorOfferedQuests.Length; ++i) {
				if (m_LocatorOfferedQuests[i] != null) {
					m_AnimationManager.SetAnimationLocator(17,i,m_LocatorOfferedQuests[i]);
				}
			}
		}
		if (m_LocatorQuestDiscardPile != null) {
			m_AnimationManager.SetAnimationLocator(12,1,m_LocatorQuestDiscardPile);
		}
		if (m_LocatorIntrigueDiscardPile != null) {
			m_AnimationManager.SetAnimationLocator(12,2,m_LocatorIntrigueDiscardPile);
		}
		if (m_LocatorBuildingDiscardPile != null) {
			m_AnimationManager.SetAnimationLocator(12,3,m_LocatorBuildingDiscardPile);
		}

		//	Board locators
		if (m_BuildingManager != null) {
			m_BuildingManager.RebuildAnimationManager(m_AnimationManager);
		}
		//	Player data locators
		if (m_LocalPlayerData != null) {
			m_LocalPlayerData.RebuildAnimationManager(m_AnimationManager);
		}
		if (m_OpponentPlayerData != null) {
			for (int i = 0; i < m_OpponentPlayerData.Length; ++i) {
				if (m_OpponentPlayerData[i] != null) {
					m_OpponentPlayerData[i].RebuildAnimationManager(m_AnimationManager);
				}
			}
		}
		//	Player Lord Locators
		if (m_LocalPlayerLord != null) {
			// The lord locator is keyed by the local player's instance ID, so it follows hotseat
			// switches.
			m_AnimationManager.SetAnimationLocator(1,m_LocalPlayerInstanceID,m_LocalPlayerLord);
		}
	}

	private void RebuildPopups()
	{
		// Revealed cards and pending choices reopen their popups first; the popup manager then
		// rebuilds its own popups.
		RebuildRevealedCardPopup();
		RebuildPlayerChoiceStatus();
		if (m_PopupManager != null) {
			m_PopupManager.RebuildPopups();
		}
	}
}
