/* Stand-in of the native WaterdeepLib (not the original library): the numbers and structs shared with the C# side.
 * This header is the single source of every id, code and layout that crosses the boundary; the C# boundary types
 * (GameEvent, GameStruct, GameData, GamePlayer*, ShortSaveStruct, ...) copy them field by field.
 * All bools are int32_t 0/1, strings are fixed char arrays (UTF-8, zero-terminated), player indices are 1-based. */
#ifndef WATERDEEPLIB_H
#define WATERDEEPLIB_H

#include <stdint.h>

#define WD_NAME_LEN         32
#define WD_CARD_NAME_LEN    64
#define WD_MAX_PLAYERS      6
#define WD_AUX_RESOURCES    8   /* BuildingData / BuildingInPlayStatus auxiliary_resources[] */
#define WD_LOG_ARRAY        8   /* length of every int array in the turn log */

/* ---- Resource types (GameStruct.eResourceType, WaterdeepLib.RESOURCE_TYPE, turn log resources[]) ---- */
#define WD_RES_GOLD         0   /* COIN / GOLD */
#define WD_RES_CLERIC       1
#define WD_RES_FIGHTER      2
#define WD_RES_ROGUE        3
#define WD_RES_WIZARD       4
#define WD_RES_VP           5   /* VICTORYPOINT */
#define WD_RES_CORRUPTION   6   /* CORRUPTION / SKULL */
#define WD_RES_COUNT        7
/* Consts.AuxiliaryResource: indices 0..6 are the resource types above placed on a building, 7 is Material,
 * the total of placed tokens (the tray shows while it is > 0). */
#define WD_AUX_MATERIAL     7

/* ---- Animation locator ids: one id space for the card/worker/resource animation events ----
 * Keys (the "instance id" half of a locator) in brackets. FIXED = literal in the C# code. */
#define WD_LOC_PLAYER_LORD              1   /* FIXED lord card [player instance] */
#define WD_LOC_AUX_CARD_IN_PLAY         2   /* AnimationInstructions.LocatorID.AUX_CARD_IN_PLAY = GameData.eInstanceType.Building:
                                               a building's worker spot [building id] */
#define WD_LOC_PLAYER_COMPLETED_QUEST   3   /* FIXED plot-quest card source: eLocatorIDGlobal.Player_CompletedQuest
                                               = AnimationType.MOVE_INTRIGUE_TO_COMPLETE_QUEST [player instance];
                                               also eResourceTokenLocation.LOCATION_CARD for resources [card id] */
#define WD_LOC_RESOLVE                  4   /* FIXED resolve position [0] */
#define WD_LOC_PLOT_QUEST_ANNOUNCE      5   /* FIXED plot-quest showcase: eLocatorIDGlobal.PlotQuestAnnounce [player instance] */
#define WD_LOC_CARD_IN_PLAY             6   /* AnimationInstructions.LocatorID.CARD_IN_PLAY: a building's card [building id] */
#define WD_LOC_PLAYER_INTRIGUE          7   /* eLocatorIDGlobal.Player_IntrigueCard
                                               = AnimationType.MOVE_INTRIGUEDRAWPILE_TO_INTRIGUEDRAWSTACK_PREP [player instance] */
#define WD_LOC_PLAYER_ACTIVE_QUEST      8   /* eLocatorIDGlobal.Player_ActiveQuest = AnimationType.MOVE_INTRIGUE_TO_ACTIVE_QUEST [player instance] */
#define WD_LOC_PLAYER_WORKER            11  /* eLocatorIDGlobal.Player_Worker = WaterdeepLib.ANIMATION_LOCATION.PLAYER_WORKER [player instance] */
#define WD_LOC_DISCARD_PILE             12  /* FIXED discard piles [1 quest, 2 intrigue, 3 building] */
#define WD_LOC_BUILDING_DRAW_PILE       13  /* FIXED [0] */
#define WD_LOC_QUEST_DRAW_PILE          14  /* FIXED [0] */
#define WD_LOC_INTRIGUE_DRAW_PILE       15  /* FIXED [0] */
#define WD_LOC_PLAYER_WORKER_RETURN     16  /* eLocatorIDGlobal.Player_WorkerReturn [player instance] */
#define WD_LOC_OFFERED_QUEST            17  /* FIXED offered quest slot [slot 0..3] */
#define WD_LOC_WAITING_FOR_COMMAND      18  /* WaterdeepLib.ANIMATION_LOCATION.WAITING_FOR_COMMAND [player instance] */
#define WD_LOC_BUILDING                 19  /* eResourceTokenLocation.LOCATION_BUILDING: resources from a building [building id] */
#define WD_LOC_PLAYER                   20  /* FIXED eResourceTokenLocation.LOCATION_PLAYER = AnimationType.DRAW_INTRIGUE:
                                               resources to/from a player [player instance] */
#define WD_LOC_BUILDER_HALL             21  /* AnimationType.BuilderHall [hall slot 0..2] */
#define WD_LOC_DISCARD_ANNOUNCE         22  /* GameStruct.eCardLocation.LOCATION_DISCARD [0,1 visible, 2 hidden] */
#define WD_LOC_CARD_WORLD_INFORM        22  /* GameStruct.eMaterialLocation.CARD_WORLD_INFORM [1 visible, 2 hidden]: the announce
                                               locators of LOCATION_DISCARD, where the C# sends its inform step */
#define WD_LOC_CORRUPTION               24  /* FIXED eResourceTokenLocation.LOCATION_CORRUPTION [track node, 1-based from the end] */
#define WD_LOC_CORRUPTION_TRACK         25  /* FIXED eResourceTokenLocation.LOCATION_CORRUPTION_TRACK [first free node] */
/* C#-only locators (never sent by the library), kept in the same space: */
#define WD_LOC_WAIT_ANIMATION_END       4   /* WaterdeepAnimationTargetType.WAIT_ANIMATION_END: a dismissed popup's card goes
                                               back to the resolve position */
#define WD_LOC_BIDDING_WAR_RESOLVING    27  /* WaterdeepAnimationTargetType.BIDDING_WAR_RESOLVING_CARD */
#define WD_LOC_BIDDING_WAR_DECK         28  /* WaterdeepAnimationTargetType.BIDDING_WAR_CARD_DECK */
#define WD_LOC_SYNC_NONE                4   /* SynchronizedAnimation.k_None: back to the resolve position, as above */
#define WD_LOC_SYNC_USER_SELECT         30  /* SynchronizedAnimation.k_UserSelectResources [0 quest, 1 intrigue, 2 building] */
#define WD_LOC_TEMPORARY_WORKER_DRAG    31  /* EA.TemporaryWorkerDrag */

/* ---- Game event ids (UpdateGame slots; GameEventBuffer handler ids) ---- */
#define WD_EVENT_PAUSE                      1   /* GameEvent.OutputEventPause */
#define WD_EVENT_ANIMATION_CARD             2   /* GameStruct.eEventType.ANIMATION_CARD */
#define WD_EVENT_ANIMATION_WORKER           3   /* GameStruct.eEventType.ANIMATION_WORKER = GameEvent.OUTPUT_EVENT_ID.ANIMATION_WORKER */
#define WD_EVENT_ANIMATION_RESOURCE         4   /* GameStruct.eEventType.ANIMATION_RESOURCE */
#define WD_EVENT_ASSIGNING_AGENT            5   /* GameEvent.OUTPUT_EVENT_ID.ASSIGNING_AGENT */
#define WD_EVENT_BUILDING_IN_PLAY           6   /* GameEvent.Code.BuildingInPlay */
#define WD_EVENT_BUILDING_AUX_RESOURCES     7   /* GameEvent.Code.BuildingAuxiliaryResourcesChanged */
#define WD_EVENT_UPDATE_ACTIVE_QUEST_LIST   8
#define WD_EVENT_QUEST_COMPLETED            9
#define WD_EVENT_PLOT_QUEST_EFFECT          10
#define WD_EVENT_REVEALED_CARD_LIST         11
#define WD_EVENT_PLAYER_CHOICE_STATUS       12
#define WD_EVENT_UPDATE_WATERDEEP_HARBOR    13  /* GameEvent.Code.UpdateWaterdeepHarbor */
#define WD_EVENT_MAGNIFY_LORD_CARD          14
#define WD_EVENT_TUTORIAL_AI_SELECTED       16
#define WD_EVENT_TURN_NUMBER                19
#define WD_EVENT_GAME_OVER                  26
#define WD_EVENT_LOAD_PROGRESS              41  /* progress 2.0 exactly = load complete */
#define WD_EVENT_COMMIT_PLAYER_DECISION     42  /* no payload */
#define WD_EVENT_ACHIEVEMENT_DATA           43

/* One event = one fixed slot; UpdateGame(slots, maxEvents) returns the number written. The C# hands
 * &payload (slot + 8) to the handlers. */
#define WD_EVENT_SLOT_SIZE      256
#define WD_EVENT_PAYLOAD_SIZE   248
typedef struct {
	int32_t event_id;
	int32_t payload_size;
	uint8_t payload[WD_EVENT_PAYLOAD_SIZE];
} WDEventSlot;

/* ---- Event payloads (GameEvent.*) ---- */
typedef struct { int32_t exclude_player_index; int32_t pause_type; int32_t pause_timer; uint32_t animation_data; } WDOutputEventPause;
typedef struct { int32_t owner_instance_id; } WDUpdateActiveQuestList;
typedef struct { int32_t card_instance_id; } WDQuestCompleted;
typedef struct { uint32_t effect_data; int32_t card_instance_id; int32_t owner_instance_id; } WDPlotQuestEffect;
typedef struct { int32_t enable_list; int32_t active_card_instance_id; } WDRevealedCardList;
typedef struct {
	int32_t choice_count;
	int32_t choice_hint;                    /* WD_CHOICE_* */
	int32_t choice_player_instance_id[WD_MAX_PLAYERS];
	int32_t player_choice[WD_MAX_PLAYERS];  /* -1 not answered yet */
} WDPlayerChoiceStatus;
typedef struct { int32_t reveal_player_instance_id; int32_t reveal_card_instance_id; } WDMagnifyLordCard;
typedef struct { uint16_t selection_hint; uint16_t selection_id; } WDTutorialAISelectedOption;
typedef struct { int32_t achievementID; int32_t data; } WDAchievementData;
typedef struct { int32_t playEndGamePopup; } WDGameOver;
typedef struct { int32_t roundNumber; char playerName[WD_NAME_LEN]; int32_t playerFaction; } WDTurnNumber;
typedef struct { float progress; } WDLoadProgress;
typedef struct {
	int32_t card_instance_id;
	int32_t animation_source_location;
	int32_t animation_source_instance_id;
	int32_t animation_destination_location;
	int32_t animation_destination_instance_id;
	int32_t animation_owner_instance_id;
	uint32_t animation_extra_data;
	int32_t animation_event_hint;
	int32_t effect_type;
} WDOutputEventAnimationCard;
typedef struct {
	int32_t worker_instance_id;
	int32_t animation_source_location;
	int32_t animation_source_instance_id;
	int32_t animation_destination_location;
	int32_t animation_destination_instance_id;
} WDOutputEventAnimationWorker;
typedef struct {
	uint32_t animation_card_instance_id;    /* type bits 0-7, delay bits 8-15, signed count bits 16-31 */
	uint32_t animation_source_location;
	uint32_t animation_source_instance_id;
	uint32_t animation_destination_location;
	uint32_t animation_destination_instance_id;
} WDOutputEventAnimationResource;
typedef struct { int32_t assign_player_instance_id; int32_t assign_agent_instance_id; } WDAssigningAgent;
typedef struct {
	int32_t cardinplay_instance_id;
	int32_t remove_building;        /* 1 = removed */
	int32_t order_id;
	int32_t owner_index;            /* owner's player index, 0 = in the Builder's Hall */
	int32_t hall_index;             /* 1-based hall slot when owner_index is 0 */
	int32_t owner_faction_index;    /* -1 none */
	int32_t purchase_vp;
	int32_t accumulate_resource;
	int16_t auxiliary_resources[WD_AUX_RESOURCES];
} WDBuildingInPlayStatus;
typedef struct { int32_t cardinplay_instance_id; int16_t auxiliary_resources[WD_AUX_RESOURCES]; } WDBuildingAuxiliaryResources;
typedef struct {
	int32_t waterdeep_harbor_closed;        /* all three spaces taken */
	uint16_t waterdeep_harbor_instance_id[3];
	int32_t waterdeep_harbor_open[3];       /* 1 = the space is free */
} WDUpdateWaterdeepHarbor;

/* ---- Options: the listener gets (playerID, prompt, count, WDGameOption[count]); SelectGameOption takes the index ---- */
typedef struct {
	uint16_t selection_hint;    /* SelectionHint code 0xa000..0xa025 */
	uint16_t selection_id;      /* instance id or choice code, per hint */
	uint32_t option_data;       /* 0 for ordinary options */
} WDGameOption;

#define WD_HINT_END_TURN                    0xa000
#define WD_HINT_NONE                        0xa001
#define WD_HINT_ASSIGN_WORKER               0xa002
#define WD_HINT_ASSIGN_WORKER_FORFEIT       0xa003
#define WD_HINT_SELECT_OFFEREDQUEST         0xa004
#define WD_HINT_COMPLETE_QUEST              0xa005
#define WD_HINT_SELECT_BUILDING_TOBUILD     0xa006
#define WD_HINT_SELECT_BUILDING_TOUSE       0xa007
#define WD_HINT_PLAY_INTRIGUE               0xa008
#define WD_HINT_SELECT_TARGETOPPONENT       0xa00a
#define WD_HINT_SELECT_TARGETAGENT          0xa00b
#define WD_HINT_GIVE_RESOURCES              0xa00c
#define WD_HINT_DISCARD_ACTIVEQUEST         0xa00d
#define WD_HINT_DISCARD_BUILDING            0xa00e
#define WD_HINT_SELECT_QUESTTYPE            0xa00f
#define WD_HINT_SELECT_RESOURCEOPTION       0xa010
#define WD_HINT_SELECT_REVEALEDQUEST        0xa011
#define WD_HINT_SELECT_RESOURCETYPE         0xa012
#define WD_HINT_SELECT_ADVENTURERS          0xa013
#define WD_HINT_SELECT_1ADVENTURER          0xa014
#define WD_HINT_DISCARD_INTRIGUE            0xa015
#define WD_HINT_PAY_RESOURCES               0xa016
#define WD_HINT_PLACE_GOLD                  0xa017
#define WD_HINT_PLACE_CLERIC                0xa018
#define WD_HINT_PLACE_FIGHTER               0xa019
#define WD_HINT_PLACE_ROGUE                 0xa01a
#define WD_HINT_PLACE_WIZARD                0xa01b
#define WD_HINT_PLACE_CORRUPTION            0xa01c
#define WD_HINT_PLACE_TAVERN_ADVENTURER     0xa01d
#define WD_HINT_MANIPULATE_AGENT            0xa01e
#define WD_HINT_ACCEPT_USE_BUILDING         0xa01f
#define WD_HINT_PLACE_TAVERN_CORRUPTION     0xa020
#define WD_HINT_GIVE_MANDATORYQUEST         0xa021
#define WD_HINT_SELECT_REVEALEDBUILDING     0xa022
#define WD_HINT_CONTROL_BUILDING            0xa023
#define WD_HINT_SELECT_CORRUPTIONAMOUNT_TORETURN 0xa024
#define WD_HINT_SELECT_CORRUPTIONAMOUNT_TOREMOVE 0xa025

/* Player choice hints (PlayerChoiceStatus.choice_hint; also PAY_RESOURCES selection ids 0xC..0x15) */
#define WD_CHOICE_UNKNOWN           0x0
#define WD_CHOICE_GIVE_GOLD         0x1
#define WD_CHOICE_GIVE_CLERIC       0x2
#define WD_CHOICE_GIVE_FIGHTER      0x3
#define WD_CHOICE_GIVE_ROGUE        0x4
#define WD_CHOICE_GIVE_WIZARD       0x5
#define WD_CHOICE_CLERIC_LOST       0x6
#define WD_CHOICE_FIGHTER_LOST      0x7
#define WD_CHOICE_ROGUE_LOST        0x8
#define WD_CHOICE_WIZARD_LOST       0x9
#define WD_CHOICE_DISCARD_QUEST     0xA
#define WD_CHOICE_CHOOSE_ADVENTURER 0xB
#define WD_CHOICE_4F_FOR_10VP       0xC
#define WD_CHOICE_4R_FOR_10VP       0xD
#define WD_CHOICE_10G_FOR_3F3R      0xE
#define WD_CHOICE_TAKE_4G_1X        0xF
#define WD_CHOICE_TAKE_1C_1X        0x10
#define WD_CHOICE_TAKE_2F_1X        0x11
#define WD_CHOICE_TAKE_2R_1X        0x12
#define WD_CHOICE_TAKE_1W_1X        0x13
#define WD_CHOICE_PAY_4G_1X         0x14
#define WD_CHOICE_PAY_2A_1X         0x15

/* ---- Instance types (GetInstanceID / GetInstanceList / GetInstanceData) ---- */
#define WD_TYPE_PLAYER              1   /* GetInstanceID(1, display name) */
#define WD_TYPE_BUILDING            2   /* DataType.BuildingInPlay = WaterdeepInstanceDataType.BUILDING = eInstanceType.Building:
                                           list [0] = every building with an instance; data = WDBuildingData */
#define WD_TYPE_WORKER              3   /* eInstanceType.Worker: list [player index, 0 = all]; data = WDWorkerData */
#define WD_TYPE_BUILDERS            4   /* DataType.Builders: the 3 hall slots, 0 = empty */
#define WD_TYPE_OWNED_BUILDINGS     5   /* DataType.OwnedBuildings: every purchased building */
#define WD_TYPE_CARD                6   /* GameList.Card: data = WDCardData; GetInstanceID(6, card name) */
#define WD_TYPE_OFFERED_QUESTS      7   /* offered quests by slot, 0 = empty */
#define WD_TYPE_PLAYER_INTRIGUE     8   /* WaterdeepInstanceListType.PLAYER_INTRIGUE [player index] */
#define WD_TYPE_PLAYER_QUESTS       9   /* PLAYER_QUEST: active quests [player index] */
#define WD_TYPE_PLAYER_COMPLETED    10  /* PLAYER_COMPLETED [player index] */
#define WD_TYPE_PLAYER_BUILDINGS    11  /* PLAYER_BUILDING: owned building ids [player index] */
#define WD_TYPE_DISCARD_QUEST       12  /* GameList.DiscardQuest */
#define WD_TYPE_DISCARD_INTRIGUE    13  /* GameList.DiscardIntrigue */
#define WD_TYPE_RESOLVING           14  /* resolving cards, bottom to top */
#define WD_TYPE_DISCARD_BUILDING    15  /* GameList.DiscardBuilding */
#define WD_TYPE_FIELD_BIDDING_WAR   16  /* WaterDeepGameInfoType.FIELD_BIDDING_WAR: revealed cards */
#define WD_BIDDING_WAR_REVEALED_CARDS 1 /* BiddingWarFieldType.REVEALED_QUEST_CARD_INSTANCE_ID (the playerIndex argument) */

/* Card types (CardData.card_type, GameValue.CardType) and quest types (quest_type) */
#define WD_CARD_QUEST       0
#define WD_CARD_INTRIGUE    1
#define WD_CARD_BUILDING    2
#define WD_CARD_LORD        4
#define WD_QUEST_ARCANA         0
#define WD_QUEST_COMMERCE       1
#define WD_QUEST_PIETY          2
#define WD_QUEST_SKULLDUGGERY   3
#define WD_QUEST_WARFARE        4
#define WD_QUEST_MANDATORY      5   /* GameValue.QuestType.MandatoryQuest, WaterdeepQuestType.QUEST_TYPE_MANDATORY */
#define WD_QUEST_RESOURCE       6   /* WaterdeepQuestType.QUEST_TYPE_RESOURCE */
#define WD_QUEST_FOR_RIVALRY    0x10 /* WaterdeepQuestType.QUEST_TYPE_FOR_RIVALRY (a flag) */

/* ---- Instance data records ---- */
typedef struct {
	int32_t building_instance_id;   /* echo; -1 for an unknown id */
	char building_name[WD_NAME_LEN];
	int32_t sourcecard_instance_id;
	int32_t owner_index;            /* owner's player index, 0 = none */
	int32_t owner_faction_index;    /* -1 none */
	int32_t purchase_vp;
	int32_t accumulate_resource;
	int16_t auxiliary_resources[WD_AUX_RESOURCES];
	int32_t order_id;
} WDBuildingData;
typedef struct {
	int32_t worker_instance_id;     /* echo; -1 for an unknown id */
	int32_t owner_instance_id;      /* -1 = ambassador */
	char owner_name[WD_NAME_LEN];
	int32_t owner_faction_index;
	int32_t assigned_location_instance_id; /* 0 = in the owner's pool */
} WDWorkerData;
typedef struct {
	int32_t card_instance_id;       /* echo; -1 for an unknown id */
	int32_t card_type;
	int16_t quest_type;
	int16_t intrigue_type;
	char scene_name[WD_CARD_NAME_LEN];  /* prefab name: "Quest_<name>", "Intrigue_<name>", "Buildings_<name>", "Lord_<name>" */
	char card_name[WD_CARD_NAME_LEN];
} WDCardData;

/* ---- Player records (GetGamePlayer*) ---- */
typedef struct {
	int32_t playerIndex;
	int32_t playerInstanceID;
	char displayName[WD_NAME_LEN];
	int32_t playerFaction;
	int32_t playerAvatar;
	int32_t playerRating;
	int32_t resourceCountGold;
	int32_t resourceCountCleric;
	int32_t resourceCountFighter;
	int32_t resourceCountRogue;
	int32_t resourceCountWizard;
	int32_t resourceCountVP;
	int32_t resourceCountCorruption;
	int32_t workerCount;
	int32_t ownedBuildingCount;
	int32_t cardCountIntrigue;
	int32_t cardCountActiveQuests;
	int32_t cardCountCompletedQuests;
	int32_t firstPlayer;
	int32_t hasAmbassador;
	int32_t activePlayer;
	int32_t isLordRevealed;
	int32_t isBlackmailed;
	int32_t lordCardInstanceID;
	int32_t lordIndex;              /* 1..11 */
} WDGamePlayerState;
typedef struct {
	int32_t total_vp;
	int32_t vp_from_adventurers;
	int32_t vp_from_gold;
	int32_t vp_from_corruption;     /* <= 0 */
	int32_t vp_from_lord;
	int32_t lord_vp_card_count;
	int32_t gold_tiebreaker;
	int32_t took_corruption;
	int32_t most_completed_quest_type;
} WDGamePlayerScoreState;
typedef struct { int32_t forfeit; char displayName[WD_NAME_LEN]; } WDGamePlayerInfo;
typedef struct { int32_t timerHours; int32_t timerMinutes; int32_t timerSeconds; } WDGamePlayerTimer;
typedef struct { int32_t isAIPlayer; int32_t isAIThinking; float aiThinkingPercentage; } WDGamePlayerAIState; /* isAIPlayer 0 human, 1 easy, 2 medium, 3 hard */

/* ---- Turn log (GetGameTurnLogBuffer) ---- */
#define WD_LOG_CARD_INTRIGUE    7   /* cardRewardType values */
#define WD_LOG_CARD_QUEST       8
#define WD_LOG_CARD_BUILDING    9
typedef struct {
	int32_t bFirstPlayer;
	int32_t bLiutenant;
	int32_t bAmbassador;
	int32_t cardRewardType[WD_LOG_ARRAY];
	int32_t cardRewardInstanceIDs[WD_LOG_ARRAY];    /* 0-terminated */
	int32_t resources[WD_LOG_ARRAY];                /* by resource type */
	int32_t sourceInstanceIDs[WD_LOG_ARRAY];
} WDGameTurnLogReward;
typedef struct {
	int32_t player;                 /* player index */
	int32_t round;
	int32_t turn;
	int32_t actionInstanceID;
	int32_t purchasedInstanceID;
	int32_t bIsStartingPlayer;
	int32_t bHasAmbassador;
	int32_t score;
	WDGameTurnLogReward rewards;
	int32_t agents[WD_LOG_ARRAY];
	int32_t playedInstanceIDs[WD_LOG_ARRAY];        /* 0-terminated */
	int32_t startingResources[WD_LOG_ARRAY];
	WDGameTurnLogReward oppRewards[WD_MAX_PLAYERS]; /* by faction */
} WDGameTurnLogEntry;

typedef struct {
	int32_t questDraw;
	int32_t questDiscard;
	int32_t intrigueDraw;
	int32_t intrigueDiscard;
	int32_t buildingDraw;
	int32_t buildingDiscard;
	int32_t corruptionTrackCount;
	uint32_t corruptionAnimationFlags;
} WDGameDeckCounts;

/* ---- Game set-up ---- */
typedef struct { uint16_t gameType; } WDGameParameters;    /* bits: 2 long game, 4 Undermountain spaces, 8 Skullport spaces + corruption */
#define WD_GAMETYPE_LONG            2
#define WD_GAMETYPE_UNDERMOUNTAIN   4
#define WD_GAMETYPE_SKULLPORT       8

typedef struct { uint8_t avatar; uint8_t avatarColorIndex; } WDPlayerParameters; /* avatarColorIndex = faction 0..5 */
#define WD_PLAYER_HUMAN     0
#define WD_PLAYER_HOTSEAT   1
#define WD_PLAYER_AI        2
typedef struct {
	char name[WD_NAME_LEN];
	int32_t id;
	int32_t userAvatar;
	int32_t userRating;
	WDPlayerParameters playerParameters;
	int32_t playerType;             /* WD_PLAYER_* */
	int32_t aiDifficultyLevel;      /* 0 easy, 1 medium, 2 hard */
	int32_t networkPlayerState;
	uint32_t networkPlayerTimer;
} WDAppPlayerData;

typedef struct {
	uint16_t selectionHint;
	uint16_t selectionID;
	uint32_t optionalData;
	int32_t instanceType;           /* WD_TYPE_PLAYER / BUILDING / CARD, resolved by name */
	char instanceName[WD_CARD_NAME_LEN];
} WDTutorialAIStep;

/* Save summary handed to the save callback with the world blob (ShortSaveStruct, same field order). */
#define WD_SAVE_TAG_LEN 16
typedef struct {
	char bellevoHeader[WD_SAVE_TAG_LEN];
	int32_t saveFileVersionNumber;
	uint32_t packedPlayerCount;     /* player count in bits 16-31 */
	char player1Name[WD_NAME_LEN], player2Name[WD_NAME_LEN], player3Name[WD_NAME_LEN];
	char player4Name[WD_NAME_LEN], player5Name[WD_NAME_LEN], player6Name[WD_NAME_LEN];
	int32_t player1Faction, player2Faction, player3Faction, player4Faction, player5Faction, player6Faction;
	int32_t player1State, player2State, player3State, player4State, player5State, player6State;
	uint32_t player1ID, player2ID, player3ID, player4ID, player5ID, player6ID;
	int32_t player1Avatar, player2Avatar, player3Avatar, player4Avatar, player5Avatar, player6Avatar;
	uint32_t player1Rating, player2Rating, player3Rating, player4Rating, player5Rating, player6Rating;
	int32_t gameID;
	uint32_t gameType;
	int32_t roundNumber;
	uint32_t decisionPlayerFlags;
	int32_t currentTurnPlayerIndex;
	int32_t worldDataVersion;
	int32_t savedDataSize;
	uint32_t updateTime;
	char bellevoFooter[WD_SAVE_TAG_LEN];
} WDShortSaveStruct;
#define WD_WORLD_DATA_VERSION 1

/* ---- Online ---- */
typedef struct { int32_t event_type; int32_t event_data; } WDNetworkEvent;   /* NetworkEvent */
#define WD_NET_EVENT_NONE                   0
#define WD_NET_EVENT_CONNECTED_TO_SERVER    1
#define WD_NET_EVENT_CONNECT_FAILED         2
#define WD_NET_EVENT_LOGIN_SUCCEEDED        3
#define WD_NET_EVENT_LOGIN_FAILED           4
#define WD_NET_EVENT_DISCONNECTED           5
#define WD_NET_EVENT_JOIN_GAME_REPLY        6   /* data = game id, 0 = refused */
#define WD_NET_EVENT_UPDATED_ONLINE_STATUS  7   /* data = user id */
#define WD_NET_EVENT_UPDATED_PLAYER_PROFILE 8   /* data = user id */
#define WD_NET_EVENT_MATCHMAKING_REPLY      9   /* data = WD_MATCHMAKING_* */

#define WD_STATUS_UNKNOWN   0   /* PlayerOnlineStatus */
#define WD_STATUS_OFFLINE   1
#define WD_STATUS_ONLINE    2
#define WD_STATUS_AWAY      3

#define WD_MATCHMAKING_PENDING          0   /* ECreateMatchmakingError */
#define WD_MATCHMAKING_SUCCESS          1
#define WD_MATCHMAKING_FAILED           2
#define WD_MATCHMAKING_TOO_MANY_OPEN    3

/* Seat states of an online game record (ShortSaveStruct playerNState in the game lists) */
#define WD_NET_SEAT_OPEN        0
#define WD_NET_SEAT_INVITED     1
#define WD_NET_SEAT_JOINED      2
#define WD_NET_SEAT_FORFEIT     3

typedef struct {
	uint32_t userID;
	uint16_t userAvatar;
	uint32_t userRating;
	char displayName[WD_NAME_LEN];
} WDFriendInfo;
typedef struct { uint32_t userRating; } WDUserGameStats;
typedef struct {
	uint32_t userID;
	char displayName[WD_NAME_LEN];
	uint16_t userAvatar;
	WDUserGameStats userGameStats;
} WDPlayerProfile;
typedef struct { uint32_t userID; int32_t initialRating; int32_t updatedRating; } WDNetworkGameResultPlayer;
typedef struct { WDNetworkGameResultPlayer result_player_data[WD_MAX_PLAYERS]; } WDNetworkGameResultData;
typedef struct {
	uint32_t chatUserID;
	char chatUserDisplayName[WD_NAME_LEN];
	char chatTimestamp[WD_NAME_LEN];    /* "date HH:MM" */
	char chatMessage[256];
} WDChatChannelMessageEntry;

/* ---- Achievement ids (EAchievements values, event 43) ---- */
enum {
	WD_ACH_COMPLETE_1_TUTORIAL, WD_ACH_COMPLETE_ALL_TUTORIALS, WD_ACH_PLAY_1_ONLINE_GAME, WD_ACH_PLAY_10_ONLINE_GAMES,
	WD_ACH_PLAY_10_OFFLINE_GAMES, WD_ACH_PLAY_30_OFFLINE_GAMES, WD_ACH_SCORE_125_POINTS, WD_ACH_WIN_1_GAME,
	WD_ACH_WIN_5_GAMES, WD_ACH_WIN_100_GAMES, WD_ACH_WIN_10_ONLINE_GAMES, WD_ACH_WIN_AS_ALL_11_BASIC_LORDS,
	WD_ACH_WIN_WITH_4_OR_FEWER_COMPLETED_QUESTS, WD_ACH_WIN_WITH_0_CORRUPTION_IN_SKULLPORT_GAME,
	WD_ACH_START_FIRST_END_LAST_4_PLUS, WD_ACH_START_LAST_END_FIRST_4_PLUS
};

#endif
