/* Stand-in of the native WaterdeepLib (not the original library): the online server's games (see Network.c): their
 * lists, what the players do with them, matchmaking, and the game itself in the rules model. */
#include <string.h>
#include "Network.h"

void ResumeGame(const void *data, int size, int worldDataVersion);   /* WaterdeepLib.c */

static int open_seat(const NetGame *r)
{
	for (int s = 0; s < r->seat_n; ++s) {
		if (r->seats[s].user == 0) {
			return s;
		}
	}
	return -1;
}

int net_open_games(void)
{
	int n = 0;
	for (int i = 0; i < MAX_NET_GAMES; ++i) {
		int state = g_NetGames[i].state;
		n += (state == NG_REQUEST || state == NG_WAITING || state == NG_PLAYING) && net_seat_of(&g_NetGames[i], g_NetMe->id) >= 0;
	}
	return n;
}

/* ---- The game in the rules model: accounts play themselves, stand-in users are the AI ---- */
void net_start_model(NetGame *r)
{
	WDAppPlayerData players[WD_MAX_PLAYERS];
	memset(players, 0, sizeof players);
	for (int s = 0; s < r->seat_n; ++s) {
		const NetUser *u = net_find_user(r->seats[s].user);
		net_copy_text(players[s].name, u != 0 ? u->name : "", WD_NAME_LEN);
		players[s].id = (int32_t)r->seats[s].user;
		players[s].userAvatar = u != 0 ? u->avatar : 0;
		players[s].userRating = u != 0 ? (int32_t)u->rating : 0;
		players[s].playerParameters.avatar = (uint8_t)players[s].userAvatar;
		players[s].playerParameters.avatarColorIndex = (uint8_t)r->seats[s].faction;
		players[s].playerType = (u != 0 && u->email[0] != 0) ? WD_PLAYER_HUMAN : WD_PLAYER_AI;
		players[s].aiDifficultyLevel = 1;
	}
	rules_start(&r->game, players, r->seat_n, r->game_type, r->id);
	r->game.game_id = r->id;
	r->game.online = 1;
	for (int s = 0; s < r->seat_n; ++s) {
		r->game.players[s + 1].forfeit = r->seats[s].state == WD_NET_SEAT_FORFEIT;
	}
	rules_advance(&r->game);
	r->started = 1;
}

/* Every seat played by the AI to the end (a sample's completed game). */
void net_play_out(WDGame *g)
{
	int8_t types[WD_MAX_PLAYERS + 1];
	for (int p = 1; p <= g->num_players; ++p) {
		types[p] = g->players[p].type;
		g->players[p].type = WD_PLAYER_AI;
	}
	for (int guard = 0; guard < 20000 && !g->over; ++guard) {
		WDGameOption opts[MAX_OPTIONS];
		const char *prompt;
		uint32_t data = 0;
		int n = build_options(g, opts, &prompt);
		int i = n > 0 ? ai_choose(g, opts, n, &data) : -1;
		if (i < 0 || !apply_option(g, i, data)) {
			skip_decision(g);
		}
	}
	for (int p = 1; p <= g->num_players; ++p) {
		g->players[p].type = types[p];
	}
}

/* The game ends: players that did not forfeit rank by score (gold breaks ties), then the ratings change. */
void net_complete(NetGame *r)
{
	int32_t key[WD_MAX_PLAYERS];
	for (int s = 0; s < r->seat_n; ++s) {
		WDGamePlayerScoreState score;
		memset(&score, 0, sizeof score);
		if (r->started) {
			compute_score(&r->game, s + 1, &score);
		}
		key[s] = (r->seats[s].state != WD_NET_SEAT_FORFEIT) * 1000000 + (score.total_vp + 1000) * 500 + score.gold_tiebreaker;
	}
	memset(&r->result, 0, sizeof r->result);
	for (int s = 0; s < r->seat_n; ++s) {
		NetUser *u = net_find_user(r->seats[s].user);
		int delta = 0;
		for (int t = 0; t < r->seat_n; ++t) {
			delta += key[t] < key[s] ? RATING_STEP : key[t] > key[s] ? -RATING_STEP : 0;
		}
		r->result.result_player_data[s].userID = (uint32_t)(s + 1);
		r->result.result_player_data[s].initialRating = u != 0 ? (int32_t)u->rating : 0;
		r->result.result_player_data[s].updatedRating = r->result.result_player_data[s].initialRating + delta;
	}
	for (int s = 0; s < r->seat_n; ++s) {
		NetUser *u = net_find_user(r->seats[s].user);
		if (u != 0) {
			u->rating = (uint32_t)(r->result.result_player_data[s].updatedRating > 0 ? r->result.result_player_data[s].updatedRating : 0);
		}
	}
	r->state = NG_COMPLETED;
}

/* A waiting game whose stand-in owner sees every seat taken starts at once. */
static void launch_if_full(NetGame *r)
{
	const NetUser *owner = net_find_user(r->seats[0].user);
	for (int s = 0; s < r->seat_n; ++s) {
		if (r->seats[s].state != WD_NET_SEAT_JOINED) {
			return;
		}
	}
	if (owner != 0 && owner->email[0] == 0) {
		r->state = NG_PLAYING;
	}
}

/* Hooks of the rules model (Model.h): an online game's save goes to the server; its turn clocks and ratings. */
void net_store_game(const WDGame *g)
{
	NetGame *r = net_find_game(g->game_id);
	if (r != 0 && r->state == NG_PLAYING) {
		r->game = *g;
		if (g->over) {
			net_complete(r);
		}
	}
}

void net_player_timer(int playerIndex, WDGamePlayerTimer *t)
{
	NetGame *r = net_current();
	if (r == 0) {
		return;
	}
	int turn = g_Game.dec_kind != DEC_NONE ? g_Game.dec_player : g_Game.turn_player;
	if (r->turn_player != turn) {
		r->turn_player = turn;
		r->turn_start = time(0);
	}
	long left = (long)r->timer - (playerIndex == turn && !g_Game.over ? (long)(time(0) - r->turn_start) : 0);
	left = left < 0 ? 0 : left;
	t->timerHours = (int32_t)(left / 3600);
	t->timerMinutes = (int32_t)(left / 60 % 60);
	t->timerSeconds = (int32_t)(left % 60);
}

int net_player_rating(int playerIndex)
{
	const NetUser *u = net_find_user(net_resolve((uint32_t)playerIndex));
	return (net_current() != 0 && u != 0) ? (int)u->rating : 0;
}

/* ---- Game lists: records shaped as ShortSaveStruct ---- */
static void fill_record(const NetGame *r, WDShortSaveStruct *s)
{
	char *names[WD_MAX_PLAYERS] = { s->player1Name, s->player2Name, s->player3Name, s->player4Name, s->player5Name, s->player6Name };
	int32_t *factions[WD_MAX_PLAYERS] = { &s->player1Faction, &s->player2Faction, &s->player3Faction, &s->player4Faction, &s->player5Faction, &s->player6Faction };
	int32_t *states[WD_MAX_PLAYERS] = { &s->player1State, &s->player2State, &s->player3State, &s->player4State, &s->player5State, &s->player6State };
	uint32_t *ids[WD_MAX_PLAYERS] = { &s->player1ID, &s->player2ID, &s->player3ID, &s->player4ID, &s->player5ID, &s->player6ID };
	int32_t *avatars[WD_MAX_PLAYERS] = { &s->player1Avatar, &s->player2Avatar, &s->player3Avatar, &s->player4Avatar, &s->player5Avatar, &s->player6Avatar };
	uint32_t *ratings[WD_MAX_PLAYERS] = { &s->player1Rating, &s->player2Rating, &s->player3Rating, &s->player4Rating, &s->player5Rating, &s->player6Rating };
	int inPlay = r->state == NG_PLAYING || r->state == NG_COMPLETED;
	memset(s, 0, sizeof *s);
	strcpy(s->bellevoHeader, "BELLEVO");
	strcpy(s->bellevoFooter, "BELLEVO");
	s->saveFileVersionNumber = 1;
	s->packedPlayerCount = (uint32_t)r->seat_n << 16;
	for (int k = 0; k < r->seat_n; ++k) {
		const NetUser *u = net_find_user(r->seats[k].user);
		net_copy_text(names[k], u != 0 ? u->name : "", WD_NAME_LEN);
		*factions[k] = r->seats[k].faction;
		*states[k] = r->seats[k].state;
		*ids[k] = r->seats[k].user;
		*avatars[k] = u != 0 ? u->avatar : 0;
		*ratings[k] = u != 0 ? u->rating : 0;
	}
	s->gameID = (int32_t)r->id;
	s->gameType = r->game_type;
	s->roundNumber = inPlay ? (r->started ? r->game.round : 1) : 0;
	s->decisionPlayerFlags = (r->started && r->game.dec_kind != DEC_NONE) ? 1u << (r->game.dec_player - 1) : 0;
	s->currentTurnPlayerIndex = r->started ? r->game.turn_player : (inPlay ? 1 : 0);
	s->worldDataVersion = WD_WORLD_DATA_VERSION;
	s->savedDataSize = (int32_t)sizeof(WDGame);
	s->updateTime = r->timer;
}

enum { LIST_ACTIVE, LIST_MATCHMAKING, LIST_COMPLETED, LIST_AVAILABLE };
static int list_games(void *games, int maxGames, int which)
{
	int n = 0;
	for (int i = 0; g_NetMe != 0 && games != 0 && i < MAX_NET_GAMES && n < maxGames; ++i) {
		const NetGame *r = &g_NetGames[i];
		int mine = net_seat_of(r, g_NetMe->id) >= 0;
		int open = open_seat(r) >= 0;
		int shown = which == LIST_ACTIVE ? mine && (r->state == NG_WAITING || r->state == NG_PLAYING)
			: which == LIST_MATCHMAKING ? mine && r->state == NG_REQUEST
			: which == LIST_COMPLETED ? mine && r->state == NG_COMPLETED
			: !mine && r->state == NG_WAITING && open;
		if (shown) {
			fill_record(r, &((WDShortSaveStruct *)games)[n++]);
		}
	}
	return n;
}

int NetworkGetActiveGames(void *games, int maxGames) { return list_games(games, maxGames, LIST_ACTIVE); }
int NetworkGetMatchmakingGames(void *games, int maxGames) { return list_games(games, maxGames, LIST_MATCHMAKING); }
int NetworkGetCompletedGames(void *games, int maxGames) { return list_games(games, maxGames, LIST_COMPLETED); }
int NetworkGetAvailableGames(void *games, int maxGames) { return list_games(games, maxGames, LIST_AVAILABLE); }
void NetworkRefreshAvailableGames(void) {}
int NetworkIsRetreiveAvailableGameList(void) { return 0; }

int NetworkGetActiveGameWithID(void *games, int maxGames, uint32_t gameID)
{
	NetGame *r = net_find_game(gameID);
	if (r == 0 || games == 0 || maxGames < 1) {
		return 0;
	}
	fill_record(r, (WDShortSaveStruct *)games);
	return 1;
}

/* ---- Acting on a game; each answers whether the server did it ---- */
static NetGame *my_game(uint32_t gameID, int state)
{
	NetGame *r = net_find_game(gameID);
	return (r != 0 && g_NetMe != 0 && r->state == state && net_seat_of(r, g_NetMe->id) >= 0) ? r : 0;
}

void NetworkJoinGame(int gameIndex)
{
	NetGame *r = net_find_game((uint32_t)gameIndex);
	int s = (r != 0 && g_NetMe != 0 && r->state == NG_WAITING && net_seat_of(r, g_NetMe->id) < 0) ? open_seat(r) : -1;
	if (s >= 0) {
		net_set_seat(r, s, g_NetMe->id, WD_NET_SEAT_JOINED, g_NetParams.avatarColorIndex);
		launch_if_full(r);
	}
	net_push(WD_NET_EVENT_JOIN_GAME_REPLY, s >= 0 ? gameIndex : 0);
}

int NetworkAcceptGameInvite(uint32_t gameID)
{
	NetGame *r = my_game(gameID, NG_WAITING);
	int s = r != 0 ? net_seat_of(r, g_NetMe->id) : -1;
	if (s < 0 || r->seats[s].state != WD_NET_SEAT_INVITED) {
		return 0;
	}
	net_set_seat(r, s, g_NetMe->id, WD_NET_SEAT_JOINED, g_NetParams.avatarColorIndex);
	launch_if_full(r);
	return 1;
}

int NetworkWithdrawFromGame(uint32_t gameID)
{
	NetGame *r = my_game(gameID, NG_WAITING);
	int s = r != 0 ? net_seat_of(r, g_NetMe->id) : -1;
	if (s <= 0) {
		return 0;
	}
	net_set_seat(r, s, 0, WD_NET_SEAT_OPEN, r->seats[s].faction);
	return 1;
}

int NetworkLaunchGame(uint32_t gameID)
{
	NetGame *r = my_game(gameID, NG_WAITING);
	for (int s = 0; r != 0 && s < r->seat_n; ++s) {
		if (r->seats[s].state != WD_NET_SEAT_JOINED) {
			return 0;
		}
	}
	if (r == 0 || r->seats[0].user != g_NetMe->id) {
		return 0;
	}
	r->state = NG_PLAYING;
	return 1;
}

/* The owner deletes a game still waiting for players; a completed game leaves the list. */
int NetworkDeleteGame(uint32_t gameID)
{
	NetGame *r = my_game(gameID, NG_WAITING);
	r = (r != 0 && r->seats[0].user == g_NetMe->id) ? r : my_game(gameID, NG_COMPLETED);
	if (r == 0) {
		return 0;
	}
	r->state = NG_FREE;
	return 1;
}

int NetworkDeleteMatchmakingGame(uint32_t requestID)
{
	NetGame *r = my_game(requestID, NG_REQUEST);
	if (r == 0) {
		return 0;
	}
	r->state = NG_FREE;
	return 1;
}

/* Forfeiting ends the game for the stand-in users too; the last player left (lastPlayer) wins it. */
int NetworkForfeitGame(uint32_t gameID, int lastPlayer)
{
	NetGame *r = my_game(gameID, NG_PLAYING);
	if (r == 0) {
		return 0;
	}
	int s = net_seat_of(r, g_NetMe->id);
	if (!lastPlayer) {
		r->seats[s].state = WD_NET_SEAT_FORFEIT;
		r->game.players[s + 1].forfeit = 1;
		if (net_current() == r) {
			g_Game.players[s + 1].forfeit = 1;
		}
	}
	net_complete(r);
	return 1;
}

void NetworkRematchGame(uint32_t gameID)
{
	NetGame *old = net_find_game(gameID);
	NetGame *r = old != 0 ? net_new_game(NG_PLAYING, old->seat_n, old->game_type, old->timer) : 0;
	for (int s = 0; r != 0 && s < r->seat_n; ++s) {
		net_set_seat(r, s, old->seats[s].user, WD_NET_SEAT_JOINED, old->seats[s].faction);
	}
}

int NetworkRequestMatchmaking(uint32_t numPlayers, uint32_t startPlayerTimer, uint32_t maxRatingRange, uint32_t maxWaitTime, void *params, uint32_t paramSize)
{
	WDGameParameters p = { 0 };
	int candidates = 0;
	(void)maxWaitTime;
	if (!g_NetConnected) {
		return 0;
	}
	if (params != 0) {
		memcpy(&p, params, paramSize < sizeof p ? paramSize : sizeof p);
	}
	for (int k = 0; k < STANDIN_USERS; ++k) {
		candidates += maxRatingRange == 0 || (g_NetUsers[k].rating + maxRatingRange >= g_NetMe->rating && g_NetUsers[k].rating <= g_NetMe->rating + maxRatingRange);
	}
	net_push(WD_NET_EVENT_MATCHMAKING_REPLY, WD_MATCHMAKING_PENDING);
	if (net_open_games() >= MAX_OPEN_GAMES) {
		net_push(WD_NET_EVENT_MATCHMAKING_REPLY, WD_MATCHMAKING_TOO_MANY_OPEN);
		return 1;
	}
	NetGame *r = (numPlayers >= 2 && numPlayers <= WD_MAX_PLAYERS && candidates >= (int)numPlayers - 1)
		? net_new_game(NG_REQUEST, (int)numPlayers, p.gameType, startPlayerTimer) : 0;
	if (r == 0) {
		net_push(WD_NET_EVENT_MATCHMAKING_REPLY, WD_MATCHMAKING_FAILED);
		return 1;
	}
	r->rating_range = maxRatingRange;
	net_set_seat(r, 0, g_NetMe->id, WD_NET_SEAT_JOINED, g_NetParams.avatarColorIndex);
	return 1;
}

/* ---- The current online game ---- */
void NetworkResumeGame(int gameIndex)
{
	NetGame *r = net_find_game((uint32_t)gameIndex);
	int s = (r != 0 && g_NetMe != 0 && (r->state == NG_PLAYING || r->state == NG_COMPLETED)) ? net_seat_of(r, g_NetMe->id) : -1;
	if (s < 0) {
		return;
	}
	if (!r->started) {
		net_start_model(r);
	}
	ResumeGame(&r->game, (int)sizeof r->game, WD_WORLD_DATA_VERSION);
	g_Game.local_player = (int8_t)(s + 1);
}

void NetworkGameFinished(void) {}
int NetworkGetCurrentGameFinished(void) { return net_current() != 0 && g_Game.over; }

int NetworkGetGameResultData(uint32_t gameID, void *data, int maxDataSize)
{
	NetGame *r = net_find_game(gameID);
	if (r == 0 || r->state != NG_COMPLETED || data == 0) {
		return 0;
	}
	memcpy(data, &r->result, (size_t)(maxDataSize < (int)sizeof r->result ? (maxDataSize > 0 ? maxDataSize : 0) : (int)sizeof r->result));
	return 1;
}

/* Each player's time left: the whole turn time, counting down for the player to move in the current game. */
int NetworkGetGamePlayerTimers(uint32_t gameID, void *timers)
{
	NetGame *r = net_find_game(gameID);
	for (int s = 0; r != 0 && timers != 0 && s < r->seat_n; ++s) {
		WDGamePlayerTimer *t = &((WDGamePlayerTimer *)timers)[s];
		t->timerHours = (int32_t)(r->timer / 3600);
		t->timerMinutes = (int32_t)(r->timer / 60 % 60);
		t->timerSeconds = (int32_t)(r->timer % 60);
		if (r == net_current()) {
			net_player_timer(s + 1, t);
		}
	}
	return r != 0 ? r->seat_n : 0;
}

/* ---- Not used by the client ---- */
int NetworkCreateGame(uint32_t maxPlayerCount, void *invitationIds, uint32_t startPlayerTime, void *params, int paramSize)
{
	(void)maxPlayerCount; (void)invitationIds; (void)startPlayerTime; (void)params; (void)paramSize;
	return 0;
}
void NetworkSetNotifyDeviceId(void *id, int idLen) { (void)id; (void)idLen; }
void NetworkSetMonitorGame(uint32_t gameID) { (void)gameID; }
void NetworkClearMonitorGame(void) {}
void NetworkRequestGameMonitor(uint32_t gameID) { (void)gameID; }
int NetworkGetGameWaitingCount(void) { return 0; }
uint32_t NetworkGetNextActiveGameID(uint32_t scenarioFlags, uint32_t cardFlags) { (void)scenarioFlags; (void)cardFlags; return 0; }
int NetworkGetNotificationSetting(void *params, int index) { (void)params; (void)index; return 0; }
int NetworkSetNotificationSetting(int index, int enabled) { (void)index; (void)enabled; return 0; }

