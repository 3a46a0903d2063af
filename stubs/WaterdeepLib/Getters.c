/* Stand-in of the native WaterdeepLib (not the original library): the exported getters of the offline game.
 * Every write stops at maxDataSize (or maxCount ids); an unknown id zero-fills the record and puts -1 in its id. */
#include <string.h>
#include "Model.h"

#define G (&g_Game)

static int copy_out(void *dst, int max, const void *src, int size)
{
	int n = size < max ? size : max;
	if (dst == 0 || n <= 0) {
		return 0;
	}
	memcpy(dst, src, (size_t)n);
	return n;
}

static int unknown_out(void *dst, int max, int size)
{
	int n = size < max ? size : max;
	if (dst == 0 || n <= 0) {
		return 0;
	}
	memset(dst, 0, (size_t)n);
	if (n >= 4) {
		int32_t minus = -1;
		memcpy(dst, &minus, 4);
	}
	return 0;
}

static int valid_player(int p)
{
	return p >= 1 && p <= G->num_players;
}

static int count_cards(int loc, int owner, int kind)
{
	int slots[MAX_CARDS];
	return list_cards(G, loc, owner, kind, slots, MAX_CARDS);
}

/* ---- Players ---- */
int GetGamePlayerState(int playerIndex, void *pData, int maxDataSize)
{
	WDGamePlayerState s;
	memset(&s, 0, sizeof s);
	if (!valid_player(playerIndex)) {
		copy_out(pData, maxDataSize, &s, sizeof s);
		return 0;
	}
	const WDPlayer *pl = &G->players[playerIndex];
	s.playerIndex = playerIndex;
	s.playerInstanceID = ID_PLAYER(playerIndex);
	memcpy(s.displayName, pl->name, WD_NAME_LEN);
	s.playerFaction = pl->faction;
	s.playerAvatar = pl->avatar;
	s.playerRating = net_player_rating(playerIndex);
	s.resourceCountGold = pl->res[WD_RES_GOLD];
	s.resourceCountCleric = pl->res[WD_RES_CLERIC];
	s.resourceCountFighter = pl->res[WD_RES_FIGHTER];
	s.resourceCountRogue = pl->res[WD_RES_ROGUE];
	s.resourceCountWizard = pl->res[WD_RES_WIZARD];
	s.resourceCountVP = pl->res[WD_RES_VP];
	s.resourceCountCorruption = pl->res[WD_RES_CORRUPTION];
	for (int k = 0; k < pl->agents; ++k) {
		s.workerCount += pl->worker_at[k] == 0 && !pl->worker_spent[k];
	}
	s.ownedBuildingCount = owned_count(G, playerIndex);
	s.cardCountIntrigue = count_cards(L_HAND, playerIndex, 0);
	s.cardCountActiveQuests = count_cards(L_ACTIVE, playerIndex, 0);
	s.cardCountCompletedQuests = count_cards(L_COMPLETED, playerIndex, 0);
	s.firstPlayer = G->first_player == playerIndex;
	s.activePlayer = !G->over && G->turn_player == playerIndex;
	s.isLordRevealed = G->over;
	s.lordCardInstanceID = ID_CARD(pl->lord_card);
	s.lordIndex = pl->lord + 1;
	copy_out(pData, maxDataSize, &s, sizeof s);
	return 1;
}

int GetGamePlayerScoreState(int playerIndex, void *pData, int maxDataSize)
{
	WDGamePlayerScoreState s;
	memset(&s, 0, sizeof s);
	if (valid_player(playerIndex)) {
		compute_score(G, playerIndex, &s);
	}
	copy_out(pData, maxDataSize, &s, sizeof s);
	return valid_player(playerIndex);
}

int GetGamePlayerInfo(int playerIndex, void *pData, int maxDataSize)
{
	WDGamePlayerInfo s;
	memset(&s, 0, sizeof s);
	if (valid_player(playerIndex)) {
		memcpy(s.displayName, G->players[playerIndex].name, WD_NAME_LEN);
		s.forfeit = G->players[playerIndex].forfeit;
	}
	copy_out(pData, maxDataSize, &s, sizeof s);
	return valid_player(playerIndex);
}

int GetGamePlayerTimer(int playerIndex, void *pData, int maxDataSize)
{
	WDGamePlayerTimer s;
	memset(&s, 0, sizeof s);
	if (valid_player(playerIndex)) {
		net_player_timer(playerIndex, &s);
	}
	copy_out(pData, maxDataSize, &s, sizeof s);
	return valid_player(playerIndex);
}

int GetGamePlayerAIState(int playerIndex, void *pData, int maxDataSize)
{
	WDGamePlayerAIState s;
	memset(&s, 0, sizeof s);
	if (player_is_ai(G, playerIndex)) {
		s.isAIPlayer = G->players[playerIndex].ai_level + 1;
		s.isAIThinking = !G->over && G->dec_kind != DEC_NONE && G->dec_player == playerIndex;
		s.aiThinkingPercentage = s.isAIThinking ? 50.0f : 0.0f;
	}
	copy_out(pData, maxDataSize, &s, sizeof s);
	return valid_player(playerIndex);
}

int GetGamePlayerHandState(int playerIndex, void *pData, int maxDataSize)
{
	(void)playerIndex; (void)pData; (void)maxDataSize;
	return 0;
}

int GetMaskedLordCard(void)
{
	for (int c = 0; c < G->card_count; ++c) {
		if (G->cards[c].kind == CK_MASKED) {
			return ID_CARD(c);
		}
	}
	return 0;
}

int GetGamePlayerLordCard(int playerIndex)
{
	return valid_player(playerIndex) ? ID_CARD(G->players[playerIndex].lord_card) : 0;
}

int MatchQuestToPlayerLordCard(int playerIndex, int cardInstanceID)
{
	int c = card_by_id(G, cardInstanceID);
	if (!valid_player(playerIndex) || c < 0 || G->cards[c].kind != CK_QUEST) {
		return 0;
	}
	const WDLordDef *lord = &g_LordDefs[G->players[playerIndex].lord];
	int t = card_quest_type(G, c);
	return t == lord->type_a || t == lord->type_b;
}

int IsQuestCompleted(const char *questName)
{
	for (int c = 0; questName != 0 && c < G->card_count; ++c) {
		const WDCardDef *d = card_def(G, c);
		if (d != 0 && G->cards[c].loc == L_COMPLETED && strcmp(d->name, questName) == 0) {
			return 1;
		}
	}
	return 0;
}

int HasMandatoryQuest(int playerIndex)
{
	return valid_player(playerIndex) && has_mandatory(G, playerIndex);
}

uint32_t HasRevealedCards(void)
{
	return G->revealed_n > 0 ? (uint32_t)G->revealed_kind : 0;
}

/* ---- Turn log and decks ---- */
int GetGameTurnLogCount(void)
{
	return G->num_players > 0 ? G->log_n : 0;
}

int GetGameTurnLogBuffer(int logIndex, void *pData, int maxDataSize)
{
	static WDGameTurnLogEntry e;
	if (logIndex < 0 || logIndex >= GetGameTurnLogCount()) {
		return unknown_out(pData, maxDataSize, sizeof e);
	}
	const WDLog *l = &G->log[logIndex];
	memset(&e, 0, sizeof e);
	e.player = l->player;
	e.round = l->round;
	e.turn = l->turn;
	e.actionInstanceID = l->action;
	e.purchasedInstanceID = l->purchased;
	e.bIsStartingPlayer = l->first;
	e.score = l->score;
	e.rewards.bFirstPlayer = l->took_first;
	e.agents[0] = G->players[l->player].agents;
	for (int i = 0; i < 4; ++i) {
		e.rewards.cardRewardInstanceIDs[i] = l->cards[i];
		e.rewards.cardRewardType[i] = l->cards[i] != 0 ? l->card_types[i] : 0;
		e.playedInstanceIDs[i] = l->played[i];
	}
	for (int t = 0; t < WD_RES_COUNT; ++t) {
		e.rewards.resources[t] = l->res[t];
		e.startingResources[t] = l->start_res[t];
		for (int f = 0; f < WD_MAX_PLAYERS; ++f) {
			e.oppRewards[f].resources[t] = l->opp_res[f][t];
		}
	}
	for (int f = 0; f < WD_MAX_PLAYERS; ++f) {
		e.oppRewards[f].cardRewardInstanceIDs[0] = l->opp_cards[f];
		e.oppRewards[f].cardRewardType[0] = l->opp_cards[f] != 0 ? WD_LOG_CARD_QUEST : 0;
	}
	return copy_out(pData, maxDataSize, &e, sizeof e);
}

int GetGameTurnPlayedCards(int turnNumber, void *pData, int maxDataSize)
{
	(void)turnNumber; (void)pData; (void)maxDataSize;
	return 0;
}

int GetGameDeckCounts(WDGameDeckCounts *pData, int maxDataSize)
{
	WDGameDeckCounts d;
	memset(&d, 0, sizeof d);
	d.questDraw = G->quest_deck_n;
	d.questDiscard = count_cards(L_DISCARD, 0, CK_QUEST);
	d.intrigueDraw = G->intrigue_deck_n;
	d.intrigueDiscard = count_cards(L_DISCARD, 0, CK_INTRIGUE);
	d.buildingDraw = G->building_deck_n;
	d.buildingDiscard = count_cards(L_DISCARD, 0, CK_BUILDING);
	d.corruptionTrackCount = G->num_players > 0 ? G->track : TRACK_SIZE;
	return copy_out(pData, maxDataSize, &d, sizeof d);
}

/* ---- Workers, harbour, choices ---- */
int GetAssignAgentInstanceID(void)
{
	int p = G->dec_player;
	if (G->over || G->dec_kind != DEC_ASSIGN || p != G->local_player || !player_is_human(G, p) || free_worker(G, p) < 0) {
		return 0;
	}
	return ID_WORKER(p, free_worker(G, p));
}

int CanManipulateAgent(uint16_t agentInstanceID)
{
	return G->dec_player == G->local_player && reassign_worker(G) == agentInstanceID;
}

void GetWaterdeepHarborStatus(void *pData, int maxDataSize)
{
	WDUpdateWaterdeepHarbor h;
	fill_harbor(G, &h);
	copy_out(pData, maxDataSize, &h, sizeof h);
}

void GetPlayerChoiceStatus(void *pData, int maxDataSize)
{
	WDPlayerChoiceStatus c;
	fill_choice(G, &c);
	copy_out(pData, maxDataSize, &c, sizeof c);
}

int GetCardEventResolveState(int cardCount, void *pCardData)
{
	(void)cardCount; (void)pCardData;
	return 0;
}

/* ---- Instances ---- */
static const char *card_name(int c)
{
	const WDCard *cd = &G->cards[c];
	switch (cd->kind) {
	case CK_QUEST:
	case CK_INTRIGUE: return g_CardDefs[cd->def].name;
	case CK_BUILDING: return g_BuildingDefs[cd->def].name;
	case CK_LORD: return g_LordDefs[cd->def].name;
	default: return g_MaskedLordName;
	}
}

int GetInstanceID(int instanceType, const char *instanceName)
{
	if (instanceName == 0) {
		return 0;
	}
	if (instanceType == WD_TYPE_PLAYER) {
		for (int p = 1; p <= G->num_players; ++p) {
			if (strcmp(G->players[p].name, instanceName) == 0) {
				return ID_PLAYER(p);
			}
		}
	}
	else if (instanceType == WD_TYPE_BUILDING) {
		for (int b = 0; b < G->building_count; ++b) {
			if (G->buildings[b].loc != B_OFF && strcmp(g_BuildingDefs[G->buildings[b].def].name, instanceName) == 0) {
				return ID_BUILDING(b);
			}
		}
	}
	else if (instanceType == WD_TYPE_CARD) {
		for (int c = 0; c < G->card_count; ++c) {
			if (strcmp(card_name(c), instanceName) == 0) {
				return ID_CARD(c);
			}
		}
	}
	return 0;
}

static void put(int32_t *ids, int max, int *n, int id)
{
	if (*n < max) {
		ids[(*n)++] = id;
	}
}

int GetInstanceList(int instanceType, int playerIndex, int32_t *ids, int maxCount)
{
	int slots[MAX_CARDS];
	int n = 0, k = 0;
	if (ids == 0 || maxCount <= 0 || G->num_players == 0) {
		return 0;
	}
	switch (instanceType) {
	case WD_TYPE_PLAYER:
		for (int p = 1; p <= G->num_players; ++p) {
			put(ids, maxCount, &n, ID_PLAYER(p));
		}
		return n;
	case WD_TYPE_BUILDING:
	case WD_TYPE_OWNED_BUILDINGS:
	case WD_TYPE_PLAYER_BUILDINGS:
		for (int b = 0; b < G->building_count; ++b) {
			int loc = G->buildings[b].loc;
			if (instanceType == WD_TYPE_BUILDING ? (loc == B_BOARD || loc == B_HALL || loc == B_OWNED)
				: loc == B_OWNED && (instanceType == WD_TYPE_OWNED_BUILDINGS || G->buildings[b].owner == playerIndex)) {
				put(ids, maxCount, &n, ID_BUILDING(b));
			}
		}
		return n;
	case WD_TYPE_WORKER:
		for (int p = 1; p <= G->num_players; ++p) {
			for (int a = 0; (playerIndex == 0 || playerIndex == p) && a < G->players[p].agents; ++a) {
				put(ids, maxCount, &n, ID_WORKER(p, a));
			}
		}
		return n;
	case WD_TYPE_BUILDERS:
		for (int h = 0; h < HALL_SLOTS; ++h) {
			put(ids, maxCount, &n, G->hall[h] != 0 ? ID_BUILDING(G->hall[h] - 1) : 0);
		}
		return n;
	case WD_TYPE_OFFERED_QUESTS:
		for (int s = 0; s < OFFERED_SLOTS; ++s) {
			put(ids, maxCount, &n, G->offered[s] != 0 ? ID_CARD(G->offered[s] - 1) : 0);
		}
		return n;
	case WD_TYPE_PLAYER_INTRIGUE: k = list_cards(G, L_HAND, playerIndex, 0, slots, MAX_CARDS); break;
	case WD_TYPE_PLAYER_QUESTS: k = list_cards(G, L_ACTIVE, playerIndex, 0, slots, MAX_CARDS); break;
	case WD_TYPE_PLAYER_COMPLETED: k = list_cards(G, L_COMPLETED, playerIndex, 0, slots, MAX_CARDS); break;
	case WD_TYPE_DISCARD_QUEST: k = list_cards(G, L_DISCARD, 0, CK_QUEST, slots, MAX_CARDS); break;
	case WD_TYPE_DISCARD_INTRIGUE: k = list_cards(G, L_DISCARD, 0, CK_INTRIGUE, slots, MAX_CARDS); break;
	case WD_TYPE_DISCARD_BUILDING: k = list_cards(G, L_DISCARD, 0, CK_BUILDING, slots, MAX_CARDS); break;
	case WD_TYPE_RESOLVING: k = list_cards(G, L_RESOLVING, 0, 0, slots, MAX_CARDS); break;
	case WD_TYPE_FIELD_BIDDING_WAR:
		for (int i = 0; playerIndex == WD_BIDDING_WAR_REVEALED_CARDS && i < G->revealed_n; ++i) {
			put(ids, maxCount, &n, ID_CARD(G->revealed[i] - 1));
		}
		return n;
	default:
		return 0;
	}
	if ((instanceType == WD_TYPE_PLAYER_INTRIGUE || instanceType == WD_TYPE_PLAYER_QUESTS || instanceType == WD_TYPE_PLAYER_COMPLETED) && !valid_player(playerIndex)) {
		return 0;
	}
	for (int i = 0; i < k; ++i) {
		put(ids, maxCount, &n, ID_CARD(slots[i]));
	}
	return n;
}

static int card_data(int id, void *pData, int maxDataSize)
{
	WDCardData d;
	int c = card_by_id(G, id);
	if (c < 0) {
		return unknown_out(pData, maxDataSize, sizeof d);
	}
	static const char *s_Prefix[] = { "", "Quest_", "Intrigue_", "Buildings_", "Lord_", "Lord_" };
	static const int s_Type[] = { 0, WD_CARD_QUEST, WD_CARD_INTRIGUE, WD_CARD_BUILDING, WD_CARD_LORD, WD_CARD_LORD };
	const WDCard *cd = &G->cards[c];
	int qt = card_quest_type(G, c);
	memset(&d, 0, sizeof d);
	d.card_instance_id = id;
	d.card_type = s_Type[cd->kind];
	d.quest_type = (int16_t)(qt >= 0 ? qt : 0);
	d.intrigue_type = (int16_t)(qt == WD_QUEST_MANDATORY);
	strncpy(d.scene_name, s_Prefix[cd->kind], WD_CARD_NAME_LEN - 1);
	strncat(d.scene_name, card_name(c), WD_CARD_NAME_LEN - 1 - strlen(d.scene_name));
	strncpy(d.card_name, card_name(c), WD_CARD_NAME_LEN - 1);
	return copy_out(pData, maxDataSize, &d, sizeof d);
}

int GetInstanceData(int instanceType, int instanceID, void *pData, int maxDataSize)
{
	if (instanceType == WD_TYPE_BUILDING || instanceType == WD_TYPE_BUILDERS || instanceType == WD_TYPE_OWNED_BUILDINGS || instanceType == WD_TYPE_PLAYER_BUILDINGS) {
		WDBuildingData d;
		int b = G->num_players > 0 ? building_by_id(G, instanceID) : -1;
		if (b < 0) {
			return unknown_out(pData, maxDataSize, sizeof d);
		}
		fill_building_data(G, b, &d);
		return copy_out(pData, maxDataSize, &d, sizeof d);
	}
	if (instanceType == WD_TYPE_WORKER) {
		WDWorkerData d;
		int w = instanceID - ID_WORKER(1, 0);
		int p = w / MAX_AGENTS + 1, k = w % MAX_AGENTS;
		if (w < 0 || !valid_player(p) || k >= G->players[p].agents) {
			return unknown_out(pData, maxDataSize, sizeof d);
		}
		memset(&d, 0, sizeof d);
		d.worker_instance_id = instanceID;
		d.owner_instance_id = ID_PLAYER(p);
		memcpy(d.owner_name, G->players[p].name, WD_NAME_LEN);
		d.owner_faction_index = G->players[p].faction;
		d.assigned_location_instance_id = G->players[p].worker_at[k];
		return copy_out(pData, maxDataSize, &d, sizeof d);
	}
	if (instanceType >= WD_TYPE_CARD && instanceType <= WD_TYPE_FIELD_BIDDING_WAR && G->num_players > 0) {
		return card_data(instanceID, pData, maxDataSize);
	}
	return unknown_out(pData, maxDataSize, sizeof(int32_t));
}
