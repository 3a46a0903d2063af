/* Stand-in of the native WaterdeepLib (not the original library): setting up a new game and scoring it. */
#include <string.h>
#include "Model.h"

/* ---- Set-up ---- */
static int add_card(WDGame *g, int kind, int def, int loc)
{
	if (g->card_count >= MAX_CARDS) {
		return -1;
	}
	int c = g->card_count++;
	g->cards[c].kind = (uint8_t)kind;
	g->cards[c].def = (uint8_t)def;
	g->cards[c].loc = (uint8_t)loc;
	return c;
}

void rules_start(WDGame *g, const WDAppPlayerData *players, int numPlayers, uint16_t gameType, uint32_t seed)
{
	static const int8_t s_Agents[WD_MAX_PLAYERS + 1] = { 4, 4, 4, 3, 2, 2, 2 };
	uint8_t lords[LORD_COUNT];
	int harbors = 0;

	memset(g, 0, sizeof *g);
	g->magic = MODEL_MAGIC;
	g->version = WD_WORLD_DATA_VERSION;
	g->size = (int32_t)sizeof *g;
	g->rng = seed * 2654435761u + 0x9E3779B9u;
	if (g->rng == 0) {
		g->rng = 1;
	}
	g->game_id = (rng_next(g) & 0x7FFFFFFFu) | 1u;
	g->game_type = gameType;
	g->num_players = (int8_t)(numPlayers < 1 ? 1 : numPlayers > WD_MAX_PLAYERS ? WD_MAX_PLAYERS : numPlayers);
	g->track = TRACK_SIZE;
	g->log_cur = -1;

	/* buildings and their cards */
	for (int d = 0; d < g_BuildingDefCount && d < MAX_BUILDINGS; ++d) {
		const WDBuildingDef *bd = &g_BuildingDefs[d];
		WDBuilding *b = &g->buildings[d];
		int inGame = (bd->requires & ~gameType) == 0;
		b->def = (uint8_t)d;
		b->order = (uint16_t)d;
		g->building_count = d + 1;
		if (inGame) {
			b->card = (uint16_t)(add_card(g, CK_BUILDING, d, bd->kind == BK_PURCHASE ? L_NONE : L_BUILDING) + 1);
		}
		if (bd->kind == BK_PURCHASE) {
			b->loc = inGame ? B_DECK : B_OFF;
			if (inGame) {
				g->building_deck[g->building_deck_n++] = (uint8_t)d;
			}
		}
		else {
			b->loc = inGame ? B_BOARD : B_OFF;
			if (bd->kind == BK_HARBOR && harbors < HARBOR_SLOTS) {
				g->harbor[harbors++] = (int16_t)d;
			}
		}
	}
	/* quests and intrigue */
	for (int d = 0; d < g_CardDefCount; ++d) {
		const WDCardDef *cd = &g_CardDefs[d];
		if ((cd->requires & ~gameType) != 0) {
			continue;
		}
		for (int k = 0; k < cd->copies; ++k) {
			int c = add_card(g, cd->kind, d, L_DECK);
			if (c < 0) {
				break;
			}
			if (cd->kind == CK_QUEST) {
				g->quest_deck[g->quest_deck_n++] = (uint8_t)c;
			}
			else {
				g->intrigue_deck[g->intrigue_deck_n++] = (uint8_t)c;
			}
		}
	}
	for (int l = 0; l < LORD_COUNT; ++l) {
		add_card(g, CK_LORD, l, L_NONE);
		lords[l] = (uint8_t)l;
	}
	add_card(g, CK_MASKED, 0, L_NONE);
	shuffle(g, g->quest_deck, g->quest_deck_n);
	shuffle(g, g->intrigue_deck, g->intrigue_deck_n);
	shuffle(g, g->building_deck, g->building_deck_n);
	shuffle(g, lords, LORD_COUNT);

	/* players */
	for (int p = 1; p <= g->num_players; ++p) {
		const WDAppPlayerData *a = &players[p - 1];
		WDPlayer *pl = &g->players[p];
		memcpy(pl->name, a->name, WD_NAME_LEN);
		pl->name[WD_NAME_LEN - 1] = 0;
		pl->faction = (int8_t)(a->playerParameters.avatarColorIndex % WD_MAX_PLAYERS);
		pl->avatar = (int8_t)a->playerParameters.avatar;
		pl->type = (int8_t)(a->playerType == WD_PLAYER_AI ? WD_PLAYER_AI : a->playerType == WD_PLAYER_HOTSEAT ? WD_PLAYER_HOTSEAT : WD_PLAYER_HUMAN);
		pl->ai_level = (int8_t)(a->aiDifficultyLevel < 0 ? 0 : a->aiDifficultyLevel > 2 ? 2 : a->aiDifficultyLevel);
		pl->agents = s_Agents[g->num_players];
		pl->res[WD_RES_GOLD] = 3 + p;
		pl->lord = lords[(p - 1) % LORD_COUNT];
		for (int c = 0; c < g->card_count; ++c) {
			if (g->cards[c].kind == CK_LORD && g->cards[c].def == pl->lord) {
				pl->lord_card = (uint8_t)c;
				g->cards[c].loc = L_LORD;
				g->cards[c].owner = (uint8_t)p;
			}
		}
		for (int k = 0; k < 2; ++k) {
			int c = draw_quest(g);
			if (c >= 0) {
				take_quest_card(g, p, c, WD_LOC_QUEST_DRAW_PILE, 0);
			}
		}
		draw_intrigue(g, p, 2);
	}
	for (int s = 0; s < OFFERED_SLOTS; ++s) {
		refill_offered(g, s);
	}
	for (int h = 0; h < HALL_SLOTS; ++h) {
		refill_hall(g, h);
	}
	g->first_player = 1;
	g->turn_player = 1;
	g->round = 1;
	g->phase = PH_ROUND_START;
	g->local_player = 1;
	for (int p = g->num_players; p >= 1; --p) {
		if (player_is_human(g, p)) {
			g->local_player = (int8_t)p;
		}
	}
}

/* ---- Scoring ---- */
void compute_score(const WDGame *g, int p, WDGamePlayerScoreState *s)
{
	const WDPlayer *pl = &g->players[p];
	const WDLordDef *lord = &g_LordDefs[pl->lord];
	int typeCount[5] = { 0, 0, 0, 0, 0 };
	memset(s, 0, sizeof *s);
	for (int c = 0; c < g->card_count; ++c) {
		int t = card_quest_type(g, c);
		if (g->cards[c].loc == L_COMPLETED && g->cards[c].owner == p && t >= 0 && t < 5) {
			typeCount[t]++;
		}
	}
	if (lord->type_a < 0) {
		s->lord_vp_card_count = owned_count(g, p);
		s->vp_from_lord = 6 * s->lord_vp_card_count;
	}
	else {
		s->lord_vp_card_count = typeCount[lord->type_a] + typeCount[lord->type_b];
		s->vp_from_lord = 4 * s->lord_vp_card_count;
	}
	s->vp_from_adventurers = adventurer_total(pl);
	s->vp_from_gold = pl->res[WD_RES_GOLD] / 2;
	/* each corruption costs the value of the highest space emptied on the track (3 tokens a space), at least 1 */
	s->vp_from_corruption = -pl->res[WD_RES_CORRUPTION] * (g->track > TRACK_SIZE - 3 ? 1 : (TRACK_SIZE - g->track + 2) / 3);
	s->gold_tiebreaker = pl->res[WD_RES_GOLD];
	s->took_corruption = pl->res[WD_RES_CORRUPTION] > 0;
	s->most_completed_quest_type = 0;
	for (int t = 1; t < 5; ++t) {
		if (typeCount[t] > typeCount[s->most_completed_quest_type]) {
			s->most_completed_quest_type = t;
		}
	}
	s->total_vp = pl->res[WD_RES_VP] + s->vp_from_adventurers + s->vp_from_gold + s->vp_from_corruption + s->vp_from_lord;
}
