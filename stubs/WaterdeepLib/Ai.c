/* Stand-in of the native WaterdeepLib (not the original library): the greedy AI. It takes the same options as a
 * human: each option gets a plain value (what it brings towards the quest closest to completion, VP, cards) and the
 * best one is chosen, the first on a tie. The AI level does not change the rule. */
#include <string.h>
#include "Model.h"

/* What the player lacks for the active quest closest to completion. */
static void needs(const WDGame *g, int p, int need[WD_RES_COUNT])
{
	int slots[MAX_CARDS];
	int n = list_cards(g, L_ACTIVE, p, 0, slots, MAX_CARDS);
	int best = 1000;
	memset(need, 0, sizeof(int) * WD_RES_COUNT);
	for (int i = 0; i < n; ++i) {
		const WDCardDef *d = card_def(g, slots[i]);
		int missing = 0;
		for (int t = 0; t <= WD_RES_WIZARD; ++t) {
			int m = d->cost[t] - g->players[p].res[t];
			missing += m > 0 ? m : 0;
		}
		if (missing > 0 && missing < best) {
			best = missing;
			for (int t = 0; t <= WD_RES_WIZARD; ++t) {
				int m = d->cost[t] - g->players[p].res[t];
				need[t] = m > 0 ? m : 0;
			}
		}
	}
}

static int res_value(const int need[WD_RES_COUNT], const int8_t *res)
{
	static const int s_Unit[WD_RES_COUNT] = { 1, 2, 2, 2, 2, 2, -5 };
	int v = 0;
	for (int t = 0; t < WD_RES_COUNT; ++t) {
		v += res[t] * s_Unit[t];
		if (res[t] > 0 && need[t] > 0) {
			v += 4 * (res[t] < need[t] ? res[t] : need[t]);
		}
	}
	return v;
}

/* What the best occupied basic space would give (SELECT_BUILDING_TOUSE). */
static int used_building_value(const WDGame *g, const int need[WD_RES_COUNT])
{
	int best = 0;
	for (int b = 0; b < g->building_count; ++b) {
		const WDStep *s = g_BuildingDefs[g->buildings[b].def].steps;
		if (g->buildings[b].loc == B_BOARD && g->buildings[b].worker != 0 && s[0].op == OP_GAIN && s[1].op == OP_END && res_value(need, s[0].res) > best) {
			best = res_value(need, s[0].res);
		}
	}
	return best;
}

static int building_value(const WDGame *g, int p, int b, const int need[WD_RES_COUNT])
{
	int slots[MAX_CARDS];
	int v = 0;
	int8_t aux[WD_RES_COUNT];
	for (const WDStep *s = g_BuildingDefs[g->buildings[b].def].steps; s->op != OP_END; ++s) {
		switch (s->op) {
		case OP_GAIN: v += res_value(need, s->res); break;
		case OP_OWNER_GAIN: case OP_OWNER_ACCEPT: case OP_RESET_QUESTS: break;
		case OP_INTRIGUE: v += 3 * s->arg; break;
		case OP_FIRST: v += 2; break;
		case OP_TAKE_QUEST: v += list_cards(g, L_ACTIVE, p, 0, slots, MAX_CARDS) < 3 ? 8 : 3; break;
		case OP_BUY: v += 7; break;
		case OP_USE_BUILDING: v += used_building_value(g, need); break;
		case OP_PLAY_INTRIGUE: v += 6; break;
		case OP_ADVENTURERS: v += 3 * (s->arg >> 12); break;
		case OP_RES_OPTION: case OP_QUEST_TYPE: v += 5; break;
		default: v += 2; break;
		}
	}
	for (int t = 0; t < WD_RES_COUNT; ++t) {
		aux[t] = (int8_t)g->buildings[b].aux[t];
	}
	return v + res_value(need, aux);
}

static int quest_value(const WDGame *g, int p, int c)
{
	const WDCardDef *d = card_def(g, c);
	const WDLordDef *lord = &g_LordDefs[g->players[p].lord];
	int v = 20 + d->reward[WD_RES_VP];
	for (int t = 0; t <= WD_RES_WIZARD; ++t) {
		v -= d->cost[t];
	}
	return v + ((d->quest_type == lord->type_a || d->quest_type == lord->type_b) ? 4 : 0);
}

/* Packed adventurer counts for a SELECT_ADVENTURERS code: gains go to what is needed, payments take what is not. */
int ai_adventurers(const WDGame *g, int p, int code)
{
	int need[WD_RES_COUNT];
	int count[WD_RES_COUNT] = { 0 };
	int slots = code >> 12;
	int gainMode = (code & 0x10) != 0;
	needs(g, p, need);
	while (slots > 0) {
		int best = -1, bestScore = -1000;
		for (int t = WD_RES_CLERIC; t <= WD_RES_WIZARD; ++t) {
			if ((code & (8 >> (t - 1))) == 0 || (!gainMode && count[t] >= g->players[p].res[t])) {
				continue;
			}
			int score = gainMode ? need[t] - count[t] : -(need[t] - count[t]);
			if (score > bestScore) {
				bestScore = score;
				best = t;
			}
		}
		if (best < 0) {
			break;
		}
		count[best]++;
		slots--;
	}
	return (count[WD_RES_CLERIC] << 12) | (count[WD_RES_FIGHTER] << 8) | (count[WD_RES_ROGUE] << 4) | count[WD_RES_WIZARD];
}

static int option_value(const WDGame *g, int p, const WDGameOption *o, const int need[WD_RES_COUNT], uint32_t *data)
{
	const int id = o->selection_id;
	const int b = building_by_id(g, id);
	const int c = card_by_id(g, id);
	int best = 0;
	switch (o->selection_hint) {
	case WD_HINT_ASSIGN_WORKER:
	case WD_HINT_SELECT_BUILDING_TOUSE:
		return building_value(g, p, b, need);
	case WD_HINT_MANIPULATE_AGENT:
		*data = (uint32_t)reassign_worker(g);
		return building_value(g, p, b, need);
	case WD_HINT_COMPLETE_QUEST:
		return 100 + card_def(g, c)->reward[WD_RES_VP];
	case WD_HINT_END_TURN:
	case WD_HINT_NONE:
		return 0;
	case WD_HINT_GIVE_RESOURCES:
		return -1;
	case WD_HINT_SELECT_OFFEREDQUEST:
	case WD_HINT_SELECT_REVEALEDQUEST:
		return quest_value(g, p, c);
	case WD_HINT_SELECT_BUILDING_TOBUILD:
	case WD_HINT_CONTROL_BUILDING:
		return 2 * g_BuildingDefs[g->buildings[b].def].cost + g->buildings[b].purchase_vp;
	case WD_HINT_SELECT_REVEALEDBUILDING:
		return g_BuildingDefs[g->cards[c].def].cost;
	case WD_HINT_SELECT_TARGETOPPONENT:
		return 10 + g->players[player_by_id(g, id)].res[WD_RES_VP];
	case WD_HINT_ACCEPT_USE_BUILDING:
		return 5;
	case WD_HINT_SELECT_RESOURCEOPTION:
		return res_value(need, resource_option(id));
	case WD_HINT_SELECT_RESOURCETYPE:
	case WD_HINT_SELECT_1ADVENTURER:
		return 2 + 4 * need[id];
	case WD_HINT_SELECT_ADVENTURERS:
		*data = (uint32_t)ai_adventurers(g, p, id);
		return 10;
	case WD_HINT_PAY_RESOURCES:
		return id == WD_CHOICE_TAKE_4G_1X ? 4 : id == WD_CHOICE_10G_FOR_3F3R ? 8 : 10;
	case WD_HINT_SELECT_QUESTTYPE:
		return id == g_LordDefs[g->players[p].lord].type_a ? 5 : 1;
	case WD_HINT_SELECT_CORRUPTIONAMOUNT_TORETURN:
	case WD_HINT_SELECT_CORRUPTIONAMOUNT_TOREMOVE:
		return id;
	case WD_HINT_PLACE_TAVERN_ADVENTURER:
		for (int t = WD_RES_CLERIC; t <= WD_RES_WIZARD; ++t) {
			if (g->players[p].res[t] > best) {
				best = g->players[p].res[t];
				*data = (uint32_t)t;
			}
		}
		return 1;
	default:
		return 1;
	}
}

int ai_choose(const WDGame *g, const WDGameOption *opts, int n, uint32_t *data)
{
	int need[WD_RES_COUNT];
	int best = 0, bestValue = -100000;
	uint32_t bestData = 0;
	needs(g, g->dec_player, need);
	for (int i = 0; i < n; ++i) {
		uint32_t d = 0;
		int v = option_value(g, g->dec_player, &opts[i], need, &d);
		if (v > bestValue) {
			bestValue = v;
			best = i;
			bestData = d;
		}
	}
	*data = bestData;
	return best;
}
