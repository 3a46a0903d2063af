/* Stand-in of the native WaterdeepLib (not the original library): the exported lifecycle of the offline game.
 * Start, resume, the update pump (events out, AI moves paced one per call, options to the listener), selections,
 * the temporary move buffer and the identity flags. The getters are in Getters.c, the online API in Network.c. */
#include <string.h>
#include "Model.h"

WDGame g_Game;
int g_HoldForCommit;
int g_SavePending;
int g_CommitRequest;

static WDGame s_Snapshot;       /* the game at the last commit */
static int s_Moves;             /* human moves since the last commit */
static int s_OptionsDirty;      /* the current decision's list is still to be sent */
static int s_ListValid;         /* a selection refers to the last list sent */
static int s_SentEmpty;         /* the last list sent was empty */
static WDGameParameters s_Params;

void Initialize(const char *data_path, int processorCount)
{
	(void)data_path;
	(void)processorCount;
}

void Shutdown(void)
{
}

void SetGameOptionsListener(WDOptionsListener listener)
{
	g_Listener = listener;
}

void SetSaveDataFunc(WDSaveFunc func)
{
	g_SaveFunc = func;
}

const WDGameParameters *GetGameParameters(void)
{
	return &s_Params;
}

static int human_decision(void)
{
	return !g_Game.over && g_Game.dec_kind != DEC_NONE && player_is_human(&g_Game, g_Game.dec_player) && !g_HoldForCommit;
}

static void commit(void)
{
	s_Snapshot = g_Game;
	s_Moves = 0;
}

/* Nothing held, saved or requested is pending, and the current decision's list is still to be sent. */
static void clear_pending(void)
{
	g_HoldForCommit = 0;
	g_SavePending = 0;
	g_CommitRequest = 0;
	s_OptionsDirty = 1;
	s_ListValid = 0;
	s_SentEmpty = 0;
}

static void begin_game(void)
{
	commit();
	clear_pending();
	s_Params.gameType = g_Game.game_type;
}

static void start(const void *params, int numPlayers, const WDAppPlayerData *players, uint32_t seed, int tutorial, int tutorialIndex,
	int setupCount, const WDTutorialAIStep *setup)
{
	uint16_t gameType = params != 0 ? ((const WDGameParameters *)params)->gameType : 0;
	ev_clear();
	if (players == 0 || numPlayers < 1) {
		memset(&g_Game, 0, sizeof g_Game);
		begin_game();
		return;
	}
	rules_start(&g_Game, players, numPlayers, gameType, seed);
	g_Game.tutorial = (int8_t)tutorial;
	g_Game.tutorial_index = (int8_t)tutorialIndex;
	if (tutorial) {
		tutorial_deal(&g_Game);
	}
	ev_clear();
	ev_load(0.5f);
	ev_load(1.0f);
	/* a loaded game knows its round before the load ends (here, and on a tutorial's or a saved game's load) */
	ev_round(&g_Game);
	ev_load(2.0f);
	rules_advance(&g_Game);
	if (tutorial) {
		tutorial_replay(&g_Game, setupCount, setup);
	}
	begin_game();
}

void StartGame(const void *pGameParameters, int numPlayers, const WDAppPlayerData *players, uint32_t randomSeed)
{
	start(pGameParameters, numPlayers, players, randomSeed, 0, 0, 0, 0);
}

/* A tutorial is a new game dealt and replayed to the tutorial's position (Tutorial.c); its AI plays the tutorial's
 * script there. The cards, the AI's choices and the dice come with that script, so the last arguments are unused. */
void StartTutorial(const void *pGameParameters, int numPlayers, const WDAppPlayerData *players, int tutorialIndex, uint32_t randomSeed,
	int setupCount, const WDTutorialAIStep *setup, int aiCount, const WDTutorialAIStep *ai,
	int deckCount, const uint16_t *drawDeckOrder, int dieCount, const uint8_t *dieResults)
{
	(void)aiCount; (void)ai; (void)deckCount; (void)drawDeckOrder; (void)dieCount; (void)dieResults;
	start(pGameParameters, numPlayers, players, randomSeed, 1, tutorialIndex, setupCount, setup);
}

void ResumeGame(const void *data, int size, int worldDataVersion)
{
	const WDGame *saved = (const WDGame *)data;
	ev_clear();
	if (data != 0 && size == (int)sizeof(WDGame) && worldDataVersion == WD_WORLD_DATA_VERSION &&
		saved->magic == MODEL_MAGIC && saved->version == WD_WORLD_DATA_VERSION && saved->size == (int32_t)sizeof(WDGame)) {
		memcpy(&g_Game, data, sizeof g_Game);
		ev_round(&g_Game);
	}
	ev_load(0.5f);
	ev_load(2.0f);
	begin_game();
}

void ExitCurrentGame(void)
{
	memset(&g_Game, 0, sizeof g_Game);
	ev_clear();
	begin_game();
}

/* The AI player whose decision it is makes one move; a pause event paces it. */
void ai_move(void)
{
	WDGameOption opts[MAX_OPTIONS];
	const char *prompt;
	uint32_t data = 0;
	int n = build_options(&g_Game, opts, &prompt);
	int i = n <= 0 ? -1 : g_Game.tutorial ? tutorial_ai_choose(&g_Game, opts, n, &data) : ai_choose(&g_Game, opts, n, &data);
	if (i < 0 || !apply_option(&g_Game, i, data)) {
		skip_decision(&g_Game);
	}
	ev_pause(0, 1, 0);
	g_CommitRequest = 0;
	commit();
	s_OptionsDirty = 1;
}

int UpdateGame(WDEventSlot *slots, int maxEvents)
{
	if (g_Game.num_players == 0 || slots == 0 || maxEvents <= 0) {
		return 0;
	}
	if (g_SavePending && s_Moves == 0) {
		g_SavePending = 0;
		save_game(&g_Game);
	}
	if (ev_pending() == 0 && !g_Game.over && !g_HoldForCommit && g_Game.dec_kind != DEC_NONE && player_is_ai(&g_Game, g_Game.dec_player)) {
		ai_move();
		if (g_SavePending) {
			g_SavePending = 0;
			save_game(&g_Game);
		}
	}
	if (human_decision()) {
		if (s_OptionsDirty) {
			send_options(&g_Game, 0);
			s_OptionsDirty = 0;
			s_ListValid = 1;
			s_SentEmpty = 0;
		}
	}
	else if (!s_SentEmpty) {
		send_options(&g_Game, 1);
		s_SentEmpty = 1;
		s_ListValid = 0;
		s_OptionsDirty = 1;
	}
	return ev_drain(slots, maxEvents);
}

int ForceUpdateStateMachineInput(WDEventSlot *slots, int maxEvents)
{
	(void)slots;
	(void)maxEvents;
	return 0;
}

void ResendGameOptionsList(void)
{
	if (g_Game.num_players == 0) {
		return;
	}
	int human = human_decision();
	send_options(&g_Game, !human);
	s_ListValid = human;
	s_SentEmpty = !human;
	s_OptionsDirty = !human;
}

/* A selection is applied at once; its events and the next list go out from the next UpdateGame. */
static void select_option(int index, uint32_t data)
{
	int inTurn = g_Game.dec_player == g_Game.turn_player;
	if (!s_ListValid || !human_decision()) {
		return;
	}
	if (!apply_option(&g_Game, index, data)) {
		s_OptionsDirty = 1;     /* the client dropped its copy of the list when it selected: it gets it again */
		return;
	}
	s_ListValid = 0;
	s_OptionsDirty = 1;
	s_SentEmpty = 0;
	if (inTurn) {
		s_Moves++;
	}
	else {
		commit();
	}
	if (g_CommitRequest) {
		g_CommitRequest = 0;
		if (s_Moves > 0 && !g_Game.over) {
			ev_commit();
			g_HoldForCommit = 1;
		}
	}
}

void SelectGameOption(int optionIndex)
{
	select_option(optionIndex, 0);
}

void SelectGameOptionWithData(int optionIndex, uint32_t selectionData)
{
	select_option(optionIndex, selectionData);
}

int HasTemporaryMoveBuffer(void)
{
	return s_Moves > 0;
}

void CommitTemporaryMoveBuffer(void)
{
	commit();
	if (g_HoldForCommit) {
		g_HoldForCommit = 0;
		s_OptionsDirty = 1;
	}
}

void RevertTemporaryMoveBuffer(void)
{
	if (s_Moves == 0) {
		return;
	}
	g_Game = s_Snapshot;
	s_Moves = 0;
	ev_clear();
	clear_pending();
}

/* ---- Identity ---- */
uint32_t GetCurrentGameID(void)
{
	return g_Game.game_id;
}

int GetLocalPlayerIndex(void)
{
	return g_Game.num_players > 0 ? g_Game.local_player : 0;
}

int GetLocalPlayerInstanceID(void)
{
	return g_Game.num_players > 0 ? ID_PLAYER(g_Game.local_player) : 0;
}

/* k = 1..n-1: the other players in seat order after the local one; 0 (and anything else) ends the list. */
int GetLocalOpponentPlayerIndex(int k)
{
	int n = g_Game.num_players;
	return (k >= 1 && k < n) ? (g_Game.local_player - 1 + k) % n + 1 : 0;
}

int GetLocalOpponentInstanceID(int k)
{
	int p = GetLocalOpponentPlayerIndex(k);
	return p != 0 ? ID_PLAYER(p) : 0;
}

int GetNewLocalPlayerID(void)
{
	return GetLocalPlayerIndex();
}

int GetIsOnlineGame(void)
{
	return g_Game.num_players > 0 && g_Game.online;
}

int GetIsTutorialGame(void)
{
	return g_Game.num_players > 0 && g_Game.tutorial;
}

int GetIsHotseatGame(void)
{
	int humans = 0;
	for (int p = 1; p <= g_Game.num_players; ++p) {
		humans += player_is_human(&g_Game, p);
	}
	return humans >= 2;
}

int GetIsCompletedGame(void)
{
	return g_Game.num_players > 0 && g_Game.over;
}

int GetTutorialIndex(void)
{
	return g_Game.tutorial_index;
}

uint32_t GetChecksumString(const char *text)
{
	uint32_t h = 5381;
	for (; text != 0 && *text != 0; ++text) {
		h = h * 33u + (uint8_t)*text;
	}
	return h;
}
