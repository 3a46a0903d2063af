/* Stand-in of the native WaterdeepLib (not the original library): the queue of game events that UpdateGame hands
 * out in fixed slots, their emitters, the options listener and the save callback. */
#include <string.h>
#include <time.h>
#include "Model.h"

#define QUEUE_SIZE 1024

static WDEventSlot s_Queue[QUEUE_SIZE];
static int s_Head, s_Count;

WDOptionsListener g_Listener;
WDSaveFunc g_SaveFunc;

void ev_clear(void)
{
	s_Head = 0;
	s_Count = 0;
}

int ev_pending(void)
{
	return s_Count;
}

static void push(int id, const void *payload, int size)
{
	if (s_Count >= QUEUE_SIZE) {
		return;
	}
	WDEventSlot *e = &s_Queue[(s_Head + s_Count) % QUEUE_SIZE];
	memset(e, 0, sizeof *e);
	e->event_id = id;
	e->payload_size = size;
	if (size > 0) {
		memcpy(e->payload, payload, (size_t)size);
	}
	s_Count++;
}

int ev_drain(WDEventSlot *slots, int max)
{
	int n = 0;
	while (n < max && s_Count > 0) {
		slots[n++] = s_Queue[s_Head];
		s_Head = (s_Head + 1) % QUEUE_SIZE;
		s_Count--;
	}
	return n;
}

void ev_pause(int exclude, int type, int timer)
{
	WDOutputEventPause e = { exclude, type, timer, 0 };
	push(WD_EVENT_PAUSE, &e, sizeof e);
}

void ev_card(int cardId, int srcLoc, int srcId, int dstLoc, int dstId, int ownerId)
{
	WDOutputEventAnimationCard e;
	memset(&e, 0, sizeof e);
	e.card_instance_id = cardId;
	e.animation_source_location = srcLoc;
	e.animation_source_instance_id = srcId;
	e.animation_destination_location = dstLoc;
	e.animation_destination_instance_id = dstId;
	e.animation_owner_instance_id = ownerId;
	push(WD_EVENT_ANIMATION_CARD, &e, sizeof e);
}

void ev_worker(int workerId, int srcLoc, int srcId, int dstLoc, int dstId)
{
	WDOutputEventAnimationWorker e = { workerId, srcLoc, srcId, dstLoc, dstId };
	push(WD_EVENT_ANIMATION_WORKER, &e, sizeof e);
}

void ev_resource(int type, int count, int srcLoc, int srcId, int dstLoc, int dstId)
{
	WDOutputEventAnimationResource e;
	e.animation_card_instance_id = ((uint32_t)type & 0xFF) | ((uint32_t)count << 16);
	e.animation_source_location = (uint32_t)srcLoc;
	e.animation_source_instance_id = (uint32_t)srcId;
	e.animation_destination_location = (uint32_t)dstLoc;
	e.animation_destination_instance_id = (uint32_t)dstId;
	push(WD_EVENT_ANIMATION_RESOURCE, &e, sizeof e);
}

void ev_assigning(int playerId, int workerId)
{
	WDAssigningAgent e = { playerId, workerId };
	push(WD_EVENT_ASSIGNING_AGENT, &e, sizeof e);
}

void fill_building_data(const WDGame *g, int b, WDBuildingData *d)
{
	const WDBuilding *bd = &g->buildings[b];
	int owned = bd->loc == B_OWNED;
	memset(d, 0, sizeof *d);
	d->building_instance_id = ID_BUILDING(b);
	strncpy(d->building_name, g_BuildingDefs[bd->def].name, WD_NAME_LEN - 1);
	d->sourcecard_instance_id = bd->card != 0 ? ID_CARD(bd->card - 1) : 0;
	d->owner_index = owned ? bd->owner : 0;
	d->owner_faction_index = owned ? g->players[bd->owner].faction : -1;
	d->purchase_vp = bd->purchase_vp;
	memcpy(d->auxiliary_resources, bd->aux, sizeof d->auxiliary_resources);
	d->order_id = bd->order;
}

void ev_building(const WDGame *g, int b)
{
	WDBuildingData d;
	WDBuildingInPlayStatus e;
	fill_building_data(g, b, &d);
	memset(&e, 0, sizeof e);
	e.cardinplay_instance_id = d.building_instance_id;
	e.order_id = d.order_id;
	e.owner_index = d.owner_index;
	e.hall_index = g->buildings[b].loc == B_HALL ? g->buildings[b].hall : 0;
	e.owner_faction_index = d.owner_faction_index;
	e.purchase_vp = d.purchase_vp;
	memcpy(e.auxiliary_resources, d.auxiliary_resources, sizeof e.auxiliary_resources);
	push(WD_EVENT_BUILDING_IN_PLAY, &e, sizeof e);
}

void ev_building_removed(int b)
{
	WDBuildingInPlayStatus e;
	memset(&e, 0, sizeof e);
	e.cardinplay_instance_id = ID_BUILDING(b);
	e.remove_building = 1;
	e.owner_faction_index = -1;
	push(WD_EVENT_BUILDING_IN_PLAY, &e, sizeof e);
}

void ev_aux(const WDGame *g, int b)
{
	WDBuildingAuxiliaryResources e;
	e.cardinplay_instance_id = ID_BUILDING(b);
	memcpy(e.auxiliary_resources, g->buildings[b].aux, sizeof e.auxiliary_resources);
	push(WD_EVENT_BUILDING_AUX_RESOURCES, &e, sizeof e);
}

void fill_harbor(const WDGame *g, WDUpdateWaterdeepHarbor *h)
{
	memset(h, 0, sizeof *h);
	h->waterdeep_harbor_closed = 1;
	for (int k = 0; k < HARBOR_SLOTS && g->num_players > 0; ++k) {
		const WDBuilding *bd = &g->buildings[g->harbor[k]];
		h->waterdeep_harbor_instance_id[k] = (uint16_t)ID_BUILDING(g->harbor[k]);
		h->waterdeep_harbor_open[k] = bd->worker == 0;
		h->waterdeep_harbor_closed &= bd->worker != 0;
	}
	if (g->num_players == 0) {
		h->waterdeep_harbor_closed = 0;
	}
}

void ev_harbor(const WDGame *g)
{
	WDUpdateWaterdeepHarbor e;
	fill_harbor(g, &e);
	push(WD_EVENT_UPDATE_WATERDEEP_HARBOR, &e, sizeof e);
}

void ev_quest_list(int playerId)
{
	WDUpdateActiveQuestList e = { playerId };
	push(WD_EVENT_UPDATE_ACTIVE_QUEST_LIST, &e, sizeof e);
}

void ev_quest_done(int cardId)
{
	WDQuestCompleted e = { cardId };
	push(WD_EVENT_QUEST_COMPLETED, &e, sizeof e);
}

void ev_plot(int type, int count, int cardId, int playerId)
{
	WDPlotQuestEffect e = { ((uint32_t)type & 0xFF) | (((uint32_t)count & 0xFF) << 16), cardId, playerId };
	push(WD_EVENT_PLOT_QUEST_EFFECT, &e, sizeof e);
}

void ev_revealed(int list, int activeCardId)
{
	WDRevealedCardList e = { list, activeCardId };
	push(WD_EVENT_REVEALED_CARD_LIST, &e, sizeof e);
}

void fill_choice(const WDGame *g, WDPlayerChoiceStatus *c)
{
	memset(c, 0, sizeof *c);
	c->choice_count = g->choice_count;
	c->choice_hint = g->choice_count > 0 ? WD_CHOICE_CHOOSE_ADVENTURER : WD_CHOICE_UNKNOWN;
	for (int i = 0; i < g->choice_count && i < WD_MAX_PLAYERS; ++i) {
		c->choice_player_instance_id[i] = ID_PLAYER(g->choice_player[i]);
		c->player_choice[i] = g->choice_answer[i];
	}
}

void ev_choice(const WDGame *g)
{
	WDPlayerChoiceStatus e;
	fill_choice(g, &e);
	push(WD_EVENT_PLAYER_CHOICE_STATUS, &e, sizeof e);
}

void ev_lord(int playerId, int cardId)
{
	WDMagnifyLordCard e = { playerId, cardId };
	push(WD_EVENT_MAGNIFY_LORD_CARD, &e, sizeof e);
}

void ev_round(const WDGame *g)
{
	WDTurnNumber e;
	memset(&e, 0, sizeof e);
	e.roundNumber = g->round;
	memcpy(e.playerName, g->players[g->first_player].name, WD_NAME_LEN);
	e.playerFaction = g->players[g->first_player].faction;
	push(WD_EVENT_TURN_NUMBER, &e, sizeof e);
}

void ev_load(float progress)
{
	WDLoadProgress e = { progress };
	push(WD_EVENT_LOAD_PROGRESS, &e, sizeof e);
}

void ev_commit(void)
{
	push(WD_EVENT_COMMIT_PLAYER_DECISION, 0, 0);
}

void ev_game_over(int popup)
{
	WDGameOver e = { popup };
	push(WD_EVENT_GAME_OVER, &e, sizeof e);
}

void ev_tutorial_ai(int hint, int id)
{
	WDTutorialAISelectedOption e = { (uint16_t)hint, (uint16_t)id };
	push(WD_EVENT_TUTORIAL_AI_SELECTED, &e, sizeof e);
}

/* The current decision's options (or an empty list) go to the listener. */
void send_options(const WDGame *g, int empty)
{
	static WDGameOption s_Options[MAX_OPTIONS];
	const char *prompt = "";
	int n = empty ? 0 : build_options(g, s_Options, &prompt);
	if (g_Listener != 0) {
		g_Listener(g->dec_player, n > 0 ? prompt : "", n, s_Options);
	}
}

void save_game(const WDGame *g)
{
	WDShortSaveStruct s;
	char *names[WD_MAX_PLAYERS] = { s.player1Name, s.player2Name, s.player3Name, s.player4Name, s.player5Name, s.player6Name };
	int32_t *factions[WD_MAX_PLAYERS] = { &s.player1Faction, &s.player2Faction, &s.player3Faction, &s.player4Faction, &s.player5Faction, &s.player6Faction };
	int32_t *states[WD_MAX_PLAYERS] = { &s.player1State, &s.player2State, &s.player3State, &s.player4State, &s.player5State, &s.player6State };
	uint32_t *ids[WD_MAX_PLAYERS] = { &s.player1ID, &s.player2ID, &s.player3ID, &s.player4ID, &s.player5ID, &s.player6ID };
	int32_t *avatars[WD_MAX_PLAYERS] = { &s.player1Avatar, &s.player2Avatar, &s.player3Avatar, &s.player4Avatar, &s.player5Avatar, &s.player6Avatar };
	if (g->online) {
		net_store_game(g);
		return;
	}
	if (g_SaveFunc == 0 || g->num_players == 0) {
		return;
	}
	memset(&s, 0, sizeof s);
	strcpy(s.bellevoHeader, "BELLEVO");
	strcpy(s.bellevoFooter, "BELLEVO");
	s.saveFileVersionNumber = 1;
	s.packedPlayerCount = (uint32_t)g->num_players << 16;
	for (int p = 1; p <= g->num_players; ++p) {
		memcpy(names[p - 1], g->players[p].name, WD_NAME_LEN);
		*factions[p - 1] = g->players[p].faction;
		*states[p - 1] = g->players[p].type;
		*ids[p - 1] = (uint32_t)ID_PLAYER(p);
		*avatars[p - 1] = g->players[p].avatar;
	}
	s.gameID = (int32_t)g->game_id;
	s.gameType = g->game_type;
	s.roundNumber = g->round;
	s.decisionPlayerFlags = g->dec_player > 0 ? 1u << (g->dec_player - 1) : 0;
	s.currentTurnPlayerIndex = g->turn_player;
	s.worldDataVersion = WD_WORLD_DATA_VERSION;
	s.savedDataSize = (int32_t)sizeof *g;
	s.updateTime = (uint32_t)time(0);
	g_SaveFunc(g, (int)sizeof *g, &s);
}
