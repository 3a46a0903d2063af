/*
 * Declares the managed side of a native game library: P/Invoke entry points for setup, per-frame
 * updates, state queries, option selection, save callbacks and network services, all bound to one
 * library name. Most queries share one shape, where the caller passes an unmanaged buffer as an
 * IntPtr with a capacity, and the native code writes into it and returns an int. Native code calls
 * back into managed code through delegates registered for option lists and saves. SelectionHint
 * supplies the 16-bit hint codes that GAME_OPTION_ID reuses, and two MonoBehaviours overwrite an
 * object's rotation on every frame.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using UnityEngine.SceneManagement;

/// <summary>
/// Holds no instance state. Apart from the private save-delegate field and its wrapper, every
/// member is a constant, an enum, a delegate type or a static extern binding resolved at first
/// call.
/// </summary>
public class WaterdeepLib
{
	/// <summary>
	/// Every DllImport here uses this constant, sometimes written as WaterdeepLib.DLL_NAME, which
	/// is the same value. The runtime adds the platform's library prefix and extension when it
	/// looks the library up.
	/// </summary>
	const string DLL_NAME = "WaterdeepLib";

	// Ids shared with the native library (stubs/WaterdeepLib/WaterdeepLib.h): animation locators, option hints
	// and resource types.
	public enum ANIMATION_LOCATION { PLAYER_WORKER = 11, WAITING_FOR_COMMAND = 18 }
	/// <summary>
	/// Each member equals a SelectionHint constant, so an option id read from native data can be
	/// compared with a hint code directly. For example, PLAY_RESOURCE_GOLD is 0xa017, which is
	/// 40983. The UInt16 constants widen implicitly to the enum's int base type.
	/// </summary>
	public enum GAME_OPTION_ID { ASSIGN_AGENT = SelectionHint.ASSIGN_WORKER, ACTIVATE_SELF_AGENT = SelectionHint.MANIPULATE_AGENT, PLAY_RESOURCE_GOLD = SelectionHint.PLACE_GOLD, PLAY_RESOURCE_CLERIC = SelectionHint.PLACE_CLERIC, PLAY_RESOURCE_FIGHTER = SelectionHint.PLACE_FIGHTER, PLAY_RESOURCE_ROGUE = SelectionHint.PLACE_ROGUE, PLAY_RESOURCE_WIZARD = SelectionHint.PLACE_WIZARD, PLAY_RESOURCE_SKULL = SelectionHint.PLACE_CORRUPTION }
	/// <summary>
	/// The values jump from 4 to 6, so casting 5 to RESOURCE_TYPE gives a value with no named
	/// member.
	/// </summary>
	public enum RESOURCE_TYPE { GOLD = 0, CLERIC = 1, FIGHTER = 2, ROGUE = 3, WIZARD = 4, SKULL = 6 }

	// Options.
	public delegate void GameOptionsListenerDelegate (int playerID, System.IntPtr pOptionPrompt, int numOptions, System.IntPtr pOptions);
	/// <summary>
	/// The delegate is marshalled to a native function pointer, and this binding keeps no managed
	/// reference to it. The caller has to keep the delegate reachable for as long as native code
	/// may call it. The callback gets the prompt and the option array as raw pointers plus a count,
	/// so it must read them during the call.
	/// </summary>
	[DllImport(DLL_NAME)]	public static extern void SetGameOptionsListener (GameOptionsListenerDelegate pGameOptionsListenerFunc);
	[DllImport(DLL_NAME)]	public static extern void SelectGameOption(int optionIndex);
	/// <summary>
	/// Same as SelectGameOption, with an extra 32-bit payload passed to native code unchanged.
	/// </summary>
	[DllImport(DLL_NAME)]	public static extern void SelectGameOptionWithData(int optionIndex, uint selectionData);
	[DllImport(DLL_NAME)]	public static extern void ResendGameOptionsList();
	
	// Get Player info
	[DllImport(DLL_NAME)]	public static extern System.IntPtr GetGameParameters();
	/// <summary>
	/// The per-player queries below all take a caller-owned buffer and a byte capacity, so the
	/// caller allocates and frees the memory. They do not all use the same player argument: some
	/// take playerID and others playerIndex.
	/// </summary>
	[DllImport(DLL_NAME)]	public static extern int GetGamePlayerInfo (int playerID, System.IntPtr pData, int maxDataSize);
	[DllImport(DLL_NAME)]	public static extern int GetGamePlayerTimer (int playerID, System.IntPtr pData, int maxDataSize);
	[DllImport(DLL_NAME)]	public static extern int GetGamePlayerState (int playerIndex, System.IntPtr pData, int maxDataSize);
	[DllImport(DLL_NAME)]	public static extern int GetGamePlayerScoreState (int playerIndex, System.IntPtr pData, int maxDataSize);
	[DllImport(DLL_NAME)]	public static extern int GetMaskedLordCard ();
	[DllImport(DLL_NAME)]	public static extern int GetGamePlayerLordCard (int playerIndex);
	[DllImport(DLL_NAME)]	public static extern int GetGamePlayerHandState (int playerID, System.IntPtr pData, int maxDataSize);
	[DllImport(DLL_NAME)]	public static extern int GetGamePlayerAIState (int playerID, System.IntPtr pData, int maxDataSize);
	
	[DllImport(DLL_NAME)]	public static extern int GetGameTurnLogCount ();
	[DllImport(DLL_NAME)]	public static extern int GetGameTurnLogBuffer (int logIndex, System.IntPtr pData, int maxDataSize);
	[DllImport(DLL_NAME)]	public static extern int GetGameTurnPlayedCards (int turnNumber, System.IntPtr pData, int maxDataSize);

	/// <summary>
	/// Takes a typed pointer rather than an IntPtr, so callers need an unsafe context and a pinned
	/// or stack GameData.GameDeckCounts. Passing sizeof of that struct as maxDataSize matches the
	/// buffer to the size argument.
	/// </summary>
	[DllImport(DLL_NAME)]	public unsafe static extern int GetGameDeckCounts (GameData.GameDeckCounts * pData, int maxDataSize);

	// Worker Interaction
	[DllImport(DLL_NAME)]	public static extern int GetAssignAgentInstanceID ();
	/// <summary>
	/// By default a bool return is marshalled as a 4-byte Win32 BOOL, so the native function must
	/// return a value of that width. The agent id is 16 bits here, but GetAssignAgentInstanceID
	/// returns int, so callers narrow it.
	/// </summary>
	[DllImport(DLL_NAME)]	public static extern bool CanManipulateAgent (System.UInt16 agentInstanceID);

	[DllImport(DLL_NAME)]	public static extern void GetWaterdeepHarborStatus (System.IntPtr pData, int maxDataSize);
	[DllImport (WaterdeepLib.DLL_NAME)]	public static extern void GetPlayerChoiceStatus (System.IntPtr pData, int maxDataSize);
	[DllImport(DLL_NAME)]	public static extern bool GetCardEventResolveState (int cardCount, System.IntPtr pCardData);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool MatchQuestToPlayerLordCard (int playerIndex, int cardInstanceID);
	/// <summary>
	/// The quest name is marshalled as a null-terminated copy with the default Ansi character set.
	/// The copy lasts only for the duration of the call.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool IsQuestCompleted (string questName);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool HasMandatoryQuest (int playerIndex);
	
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint HasRevealedCards();

	// Instance access
	[DllImport(DLL_NAME)]	public static extern int GetInstanceID (int instanceType, string instanceName);
	/// <summary>
	/// This overload and the uint overloads below bind the same native symbols through EntryPoint.
	/// C# overload resolution chooses by the type of instanceType, and both overloads pass 32 bits,
	/// so for non-negative values native code receives identical bits either way.
	/// </summary>
	[DllImport(DLL_NAME)]	public static extern int GetInstanceList (int instanceType, int playerIndex, System.IntPtr pInstanceIDs, int maxInstanceCount);
	[DllImport(DLL_NAME)]	public static extern int GetInstanceData (int instanceType, int instanceID, System.IntPtr pData, int maxDataSize);
	/// <summary>
	/// Explicit EntryPoint is required here because this overload differs from the one above only
	/// in the managed parameter type.
	/// </summary>
	[DllImport(DLL_NAME, EntryPoint = "GetInstanceList")]	public static extern int GetInstanceList (uint instanceType, int playerIndex, System.IntPtr pInstanceIDs, int maxInstanceCount);
	[DllImport(DLL_NAME, EntryPoint = "GetInstanceData")]	public static extern int GetInstanceData (uint instanceType, int instanceID, System.IntPtr pData, int maxDataSize);

	// Game Set-up.
	[DllImport(DLL_NAME)]	public static extern void Initialize (string data_path, int processorCount);
	[DllImport(DLL_NAME)]	public static extern void Shutdown ();
	/// <summary>
	/// AppPlayerData[] is marshalled as a contiguous array of structs. numPlayers is passed
	/// separately, and nothing here checks it against the array's length.
	/// </summary>
	[DllImport(DLL_NAME)]	public static extern void StartGame (System.IntPtr pGameParameters, int numPlayers, AppPlayerData[] pAppPlayerData, uint randomSeed);

	// Starting a tutorial
	[DllImport(DLL_NAME)]	public static extern void StartTutorial (System.IntPtr pGameParameters, int numPlayers, AppPlayerData[] pAppPlayerData, int tutorialIndex, uint randomSeed, int tutorialSetupStepCount, TutorialAIStep[] tutorialSetupSteps, int tutorialAIStepCount, TutorialAIStep[] tutorialAISteps, int drawDeckOrderCount, System.UInt16[] drawDeckOrder, int randomDieResultCount, System.Byte[] randomDieResults);

	// Resume data functions
	[DllImport(DLL_NAME)]	public static extern void ResumeGame (System.IntPtr pGameWorldData, int size, int WorldDataVersion);
	/// <summary>
	/// This follows the same lifetime rule as the options listener: SetSaveDataFunc keeps the instance passed
	/// to it referenced while saves can still fire.
	/// </summary>
	public delegate void SaveWorldDataDelegate(System.IntPtr pSaveData, int size, System.IntPtr pShortSave);
	/// <summary>
	/// Roots the most recently registered save delegate, so the marshalled function pointer stays
	/// valid. Each registration replaces the previous reference, and registering null clears it.
	/// </summary>
	static SaveWorldDataDelegate s_SaveDataFunc;
	/// <summary>
	/// Private and renamed, so the public SetSaveDataFunc can keep the native name while adding the
	/// rooting step. EntryPoint still binds the native symbol.
	/// </summary>
	[DllImport(DLL_NAME, EntryPoint = "SetSaveDataFunc")]	static extern void SetSaveDataFuncNative(SaveWorldDataDelegate pSaveDataFunc);
	/// <summary>
	/// The delegate is stored before it is handed to native code, so it is already rooted if a save
	/// fires during or right after registration.
	/// </summary>
	public static void SetSaveDataFunc(SaveWorldDataDelegate pSaveDataFunc) { s_SaveDataFunc = pSaveDataFunc; SetSaveDataFuncNative(pSaveDataFunc); }

	// Ending the current game
	[DllImport (WaterdeepLib.DLL_NAME)]	public static extern void ExitCurrentGame ();

	// Updating the game.
	[DllImport(DLL_NAME)]	public static extern int UpdateGame (System.IntPtr pGameEvents, int maxEvents);
	/// <summary>
	/// Same buffer shape as UpdateGame: the caller supplies room for maxEvents events and receives
	/// an int back.
	/// </summary>
	[DllImport(DLL_NAME)]	public static extern int ForceUpdateStateMachineInput (System.IntPtr pGameEvents, int maxEvents);
	[DllImport(DLL_NAME)]	public static extern bool HasTemporaryMoveBuffer ();
	[DllImport(DLL_NAME)]	public static extern void CommitTemporaryMoveBuffer();
	[DllImport(DLL_NAME)]	public static extern void RevertTemporaryMoveBuffer();

	// To distribute secret information across the Players, we need to know who we are.
	[DllImport(DLL_NAME)]	public static extern uint GetCurrentGameID ();
	/// <summary>
	/// The local player has both an index and an instance id, from separate calls. Opponents are
	/// looked up by opponent_index through the next two calls.
	/// </summary>
	[DllImport(DLL_NAME)]	public static extern int GetLocalPlayerIndex ();
    [DllImport(DLL_NAME)]   public static extern int GetLocalPlayerInstanceID();
	[DllImport(DLL_NAME)]	public static extern int GetLocalOpponentPlayerIndex (int opponent_index);
    [DllImport(DLL_NAME)]   public static extern int GetLocalOpponentInstanceID(int opponent_index);

	[DllImport(DLL_NAME)]	public static extern bool GetIsOnlineGame();
	[DllImport(DLL_NAME)]	public static extern bool GetIsTutorialGame();
	[DllImport(DLL_NAME)]	public static extern bool GetIsHotseatGame();
	[DllImport(DLL_NAME)]	public static extern bool GetIsCompletedGame();
	[DllImport(DLL_NAME)]	public static extern int GetTutorialIndex ();

	[DllImport(DLL_NAME)]	public static extern int GetNewLocalPlayerID();

	/// <summary>
	/// The string is marshalled in, and a 32-bit value computed by native code comes back.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint GetChecksumString (string stringToHash);

	// NETWORK API
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkCreate ();
	/// <summary>
	/// Credentials cross as default-marshalled null-terminated strings. The managed strings
	/// themselves are not changed.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkLogin (string pLoginEmail, string pLoginPassword);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkCreateAccount (string pLoginEmail, string pLoginPassword, string pLoginUsername);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkConnectNewsletter (string pNewsletterEmail, uint newsletterFlags);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkSetLoginPassword (string pLoginEmail, string pLoginPassword);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkSetCreateAccount (string pLoginEmail, string pLoginPassword, string pLoginUsername);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkSetNewsletter (string pNewsletterEmail, uint newsletterFlags);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkConnect ();
	/// <summary>
	/// Follows the same event-buffer convention as UpdateGame, with capacity given as a count of
	/// events.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkUpdate (System.IntPtr pNetworkEvents, int maxEvents);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkDisconnect ();
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkDestroy ();

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkResumeGame (int gameIndex);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkGameFinished ();

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkGetCurrentGameFinished ();

	/// <summary>
	/// In these game-list calls, maxGames bounds the entries written and the int result comes from
	/// native code. NetworkGetActiveGameWithID additionally filters on gameID.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetActiveGames (System.IntPtr pGames, int maxGames);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetActiveGameWithID (System.IntPtr pGames, int maxGames, uint gameID);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetCompletedGames (System.IntPtr pGames, int maxGames);
	/// <summary>
	/// No capacity is passed for pTimers, so the caller's buffer must be large enough for whatever
	/// the native side writes.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetGamePlayerTimers (uint gameID, System.IntPtr pTimers);
    [DllImport(WaterdeepLib.DLL_NAME)]  public static extern bool NetworkGetGameResultData(uint gameID, System.IntPtr pData, int maxDataSize);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkRefreshAvailableGames ();
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetAvailableGames (System.IntPtr pGames, int maxGames);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkJoinGame (int gameIndex);
	/// <summary>
	/// Invitation ids and game parameters both cross as raw pointers. Only the parameters block
	/// carries a byte size.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkCreateGame (uint maxPlayerCount, System.IntPtr invitationIds, uint startPlayerTime, System.IntPtr pGameParameters, int paramSize);
	
	/// <summary>
	/// The device id is passed as a pointer plus length rather than a string, so it need not be
	/// null-terminated.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkSetNotifyDeviceId (System.IntPtr pId, int idLen);

	[DllImport (WaterdeepLib.DLL_NAME)]	public static extern void NetworkSendLocalAvatarIndex (uint avatarIndex);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetFriendsList (System.IntPtr pFriendsBuffer, int maxFriends);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkAddFriendFromUserId (uint friendID);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkAddFriendFromUsername (string userName);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkRemoveFriendWithUserId (uint exFriendID);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkAddFriendFromEmail (string pEmail);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetUserOnlineStatus (uint userId);
	/// <summary>
	/// pUsers points to numUsers user entries owned by the caller.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkRequestUsersOnlineStatus (System.IntPtr pUsers, int numUsers);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint NetworkGetLocalID ();
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint NetworkGetLocalAvatar ();
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint NetworkGetLocalRating ();
	/// <summary>
	/// Returns IntPtr rather than string. A string return would make the marshaller free the native
	/// memory, so callers convert this with Marshal.PtrToStringAnsi or a similar call and do not
	/// free it.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern System.IntPtr NetworkGetLocalName ();
	/// <summary>
	/// userID is int here but uint in NetworkRequestPlayerProfile and the friend calls, so callers
	/// convert between the two.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkRemotePlayerProfile (int userID, System.IntPtr pProfile);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkLocalPlayerProfile (System.IntPtr pProfile);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkRequestPlayerProfile (uint userID);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetGameFriends (System.IntPtr pFriendsBuffer, int maxFriends);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetNumGameFriends ();

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetMatchmakingGames (System.IntPtr pGameBuffer, int maxGames);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkDeleteMatchmakingGame (uint requestID);
	/// <summary>
	/// Rating range, wait time and timer are passed as unsigned values. The parameters block is a
	/// raw pointer with its byte size.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkRequestMatchmaking (uint numPlayers, uint startPlayerTimer, uint maxRatingRange, uint maxWaitTime, System.IntPtr pGameParameters, uint gameParameterSize);

	/// <summary>
	/// bLastPlayer is marshalled as a 4-byte BOOL, like the bool returns.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkForfeitGame (uint gameID, bool bLastPlayer);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkSetMonitorGame (uint gameID);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkClearMonitorGame ();
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkRequestGameMonitor (uint gameID);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkDeleteGame (uint gameID);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkWithdrawFromGame (uint gameID);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkLaunchGame (uint gameID);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkAcceptGameInvite (uint gameID);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint NetworkGetChatChannelMessageCount (uint channelID);
	/// <summary>
	/// Messages are read from firstMessageIndex for at most maxMessageCount entries into a buffer
	/// of maxDataSize bytes.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint NetworkGetChatChannelMessageList (uint channelID, uint firstMessageIndex, uint maxMessageCount, System.IntPtr pData, int maxDataSize);
	/// <summary>
	/// The message goes as raw bytes with an explicit length, so no string encoding is applied by
	/// the marshaller. The caller chooses the encoding and sets chatLength to match.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkSubmitChatMessage (uint channelID, uint chatLength, System.Byte[] chatMessage);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkSubmitChatPosition (uint channelID, uint chatPositionIndex);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint NetworkGetChatPosition (uint channelID);
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint NetworkGetLastChatMessageIndex (uint channelID);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern int NetworkGetGameWaitingCount ();
	/// <summary>
	/// Both flag words are passed through as 32-bit masks.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern uint NetworkGetNextActiveGameID (uint allowedScenarioFlags, uint allowedAdditionalCardFlags);

	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkRematchGame (uint gameID);
 
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern void NetworkSendPlayerParameters (System.IntPtr pGameParameters, uint gameParameterSize);
	
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkIsConnectedToServer ();
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkIsCreatingAccount ();
	[DllImport(WaterdeepLib.DLL_NAME)]	public static extern bool NetworkIsRetreiveAvailableGameList ();

	/// <summary>
	/// The parameters pointer and index are passed through, and native code returns an int setting
	/// value.
	/// </summary>
	[DllImport(WaterdeepLib.DLL_NAME)]  public static extern int NetworkGetNotificationSetting (System.IntPtr pGameParameters, int index);
	[DllImport(WaterdeepLib.DLL_NAME)]  public static extern bool NetworkSetNotificationSetting (int index, bool bEnabled);
}

/// <summary>
/// Hint codes shared with native option data, all 16-bit values from 0xa000 to 0xa025.
/// GAME_OPTION_ID aliases some of them, so changing a value here changes that enum as well.
/// </summary>
public class SelectionHint
{
    public const System.UInt16 END_TURN = 0xa000;
    public const System.UInt16 NONE = 0xa001;
    public const System.UInt16 ASSIGN_WORKER = 0xa002;
    public const System.UInt16 ASSIGN_WORKER_FORFEIT = 0xa003;

    public const System.UInt16 SELECT_OFFEREDQUEST = 0xa004;
    public const System.UInt16 COMPLETE_QUEST = 0xa005;

    public const System.UInt16 SELECT_BUILDING_TOBUILD = 0xa006;
    public const System.UInt16 SELECT_BUILDING_TOUSE = 0xa007;

    /// <summary>
    /// No constant uses 0xa009, so that code has no name here.
    /// </summary>
    public const System.UInt16 PLAY_INTRIGUE = 0xa008;

    public const System.UInt16 SELECT_TARGETOPPONENT = 0xa00a;
    public const System.UInt16 SELECT_TARGETAGENT = 0xa00b;
    public const System.UInt16 GIVE_RESOURCES = 0xa00c;
    public const System.UInt16 DISCARD_ACTIVEQUEST = 0xa00d;
    public const System.UInt16 DISCARD_BUILDING = 0xa00e;
    public const System.UInt16 SELECT_QUESTTYPE = 0xa00f;

    public const System.UInt16 SELECT_RESOURCEOPTION = 0xa010;
    public const System.UInt16 SELECT_REVEALEDQUEST = 0xa011;
    public const System.UInt16 SELECT_RESOURCETYPE = 0xa012;

    public const System.UInt16 SELECT_ADVENTURERS = 0xa013;
    public const System.UInt16 SELECT_1ADVENTURER = 0xa014;
    public const System.UInt16 DISCARD_INTRIGUE = 0xa015;

    public const System.UInt16 PAY_RESOURCES = 0xa016;

    public const System.UInt16 PLACE_GOLD = 0xa017;
    public const System.UInt16 PLACE_CLERIC = 0xa018;
    public const System.UInt16 PLACE_FIGHTER = 0xa019;
    public const System.UInt16 PLACE_ROGUE = 0xa01a;
    public const System.UInt16 PLACE_WIZARD = 0xa01b;
    public const System.UInt16 PLACE_CORRUPTION = 0xa01c;
    public const System.UInt16 PLACE_TAVERN_ADVENTURER = 0xa01d;

    public const System.UInt16 MANIPULATE_AGENT = 0xa01e;
    public const System.UInt16 ACCEPT_USE_BUILDING = 0xa01f;

    public const System.UInt16 PLACE_TAVERN_CORRUPTION = 0xa020;
    public const System.UInt16 GIVE_MANDATORYQUEST = 0xa021;
    public const System.UInt16 SELECT_REVEALEDBUILDING = 0xa022;

    public const System.UInt16 CONTROL_BUILDING = 0xa023;
    public const System.UInt16 SELECT_CORRUPTIONAMOUNT_TORETURN = 0xa024;
    public const System.UInt16 SELECT_CORRUPTIONAMOUNT_TOREMOVE = 0xa025;
}

/// <summary>
/// Each frame, tilts this object about x by a scaled copy of the map's x angle, offset by 325
/// degrees, and zeroes y and z.
/// </summary>
public class MapBuildingRot : MonoBehaviour {
    /// <summary>
    /// Must be assigned before play, because Update reads its transform on every frame.
    /// </summary>
    public GameObject map;

    void Update() {
        // Example: a map x angle of 30 gives 30 × 0.17 + 325 = 330.1. eulerAngles reads back in 0
        // to 360, so a map tilt of −10 reads as 350 and gives 384.5, which as an angle equals
        // 24.5.
        Vector3 d = new Vector3(map.transform.eulerAngles.x * 0.17f + 325.0f, 0.0f, 0.0f);
        // Setting eulerAngles replaces the world rotation outright, so any rotation from a parent
        // or another script is overwritten each frame.
        gameObject.transform.eulerAngles = d;
    }
}
/// <summary>
/// Forces this object's world rotation back to identity each frame, so it stays unrotated however
/// its parent turns.
/// </summary>
public class MapInvertRot : MonoBehaviour {
    // Update is called once per frame
    void Update() {
        // eulerAngles is world-space, so the local rotation becomes whatever cancels the parent's
        // rotation. Running in Update means a parent rotated earlier in the same frame can show
        // for that frame.
        gameObject.transform.eulerAngles = Vector3.zero;
    }
}
