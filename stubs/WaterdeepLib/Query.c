/* Stand-in of the native WaterdeepLib (not the original library): read-only questions about the game state. */
#include <string.h>
#include "Model.h"

int player_is_ai(const WDGame *g, int p)
{
	return p >= 1 && p <= g->num_players && g->players[p].type == WD_PLAYER_AI;
}

int player_is_human(const WDGame *g, int p)
{
	return p >= 1 && p <= g->num_players && g->players[p].type != WD_PLAYER_AI;
}

int free_worker(const WDGame *g, int p)
{
	const WDPlayer *pl = &g->players[p];
	for (int k = 0; k < pl->agents; ++k) {
		if (pl->worker_at[k] == 0 && !pl->worker_spent[k]) {
			return k;
		}
	}
	return -1;
}

int building_enabled(const WDGame *g, int b)
{
	return b >= 0 && b < g->building_count && (g->buildings[b].loc == B_BOARD || g->buildings[b].loc == B_OWNED);
}

int building_by_id(const WDGame *g, int id)
{
	int b = id - ID_BUILDING(0);
	return (b >= 0 && b < g->building_count && g->buildings[b].loc != B_OFF) ? b : -1;
}

int card_by_id(const WDGame *g, int id)
{
	int c = id - ID_CARD(0);
	return (c >= 0 && c < g->card_count) ? c : -1;
}

int player_by_id(const WDGame *g, int id)
{
	int p = id - ID_PLAYER(0);
	return (p >= 1 && p <= g->num_players) ? p : 0;
}

const WDCardDef *card_def(const WDGame *g, int c)
{
	if (c < 0 || c >= g->card_count) {
		return 0;
	}
	return (g->cards[c].kind == CK_QUEST || g->cards[c].kind == CK_INTRIGUE) ? &g_CardDefs[g->cards[c].def] : 0;
}

int card_quest_type(const WDGame *g, int c)
{
	const WDCardDef *d = card_def(g, c);
	if (d != 0) {
		return d->quest_type;
	}
	if (c >= 0 && c < g->card_count && g->cards[c].kind == CK_LORD) {
		return g_LordDefs[g->cards[c].def].type_a;
	}
	return -1;
}

/* Cards at loc (owner 0 = any, kind 0 = any) in list order. */
int list_cards(const WDGame *g, int loc, int owner, int kind, int *slots, int max)
{
	int n = 0;
	for (int c = 0; c < g->card_count && n < max; ++c) {
		const WDCard *cd = &g->cards[c];
		if (cd->loc != loc || (owner != 0 && cd->owner != owner) || (kind != 0 && cd->kind != kind)) {
			continue;
		}
		int i = n++;
		while (i > 0 && g->cards[slots[i - 1]].order > cd->order) {
			slots[i] = slots[i - 1];
			--i;
		}
		slots[i] = c;
	}
	return n;
}

int has_mandatory(const WDGame *g, int p)
{
	for (int c = 0; c < g->card_count; ++c) {
		if (g->cards[c].loc == L_ACTIVE && g->cards[c].owner == p && card_quest_type(g, c) == WD_QUEST_MANDATORY) {
			return 1;
		}
	}
	return 0;
}

int owned_count(const WDGame *g, int p)
{
	int n = 0;
	for (int b = 0; b < g->building_count; ++b) {
		n += (g->buildings[b].loc == B_OWNED && g->buildings[b].owner == p);
	}
	return n;
}

int adventurer_total(const WDPlayer *pl)
{
	return pl->res[WD_RES_CLERIC] + pl->res[WD_RES_FIGHTER] + pl->res[WD_RES_ROGUE] + pl->res[WD_RES_WIZARD];
}

int quest_completable(const WDGame *g, int p, int c)
{
	const WDCardDef *d = card_def(g, c);
	const WDPlayer *pl = &g->players[p];
	if (d == 0 || g->cards[c].loc != L_ACTIVE || g->cards[c].owner != p) {
		return 0;
	}
	if (d->quest_type != WD_QUEST_MANDATORY && has_mandatory(g, p)) {
		return 0;
	}
	for (int t = 0; t <= WD_RES_WIZARD; ++t) {
		if (pl->res[t] < d->cost[t]) {
			return 0;
		}
	}
	/* A cost paid with any adventurers comes first in the reward steps. */
	if (d->kind == CK_QUEST && d->steps != 0 && d->steps[0].op == OP_ADVENTURERS && (d->steps[0].arg & 0x10) == 0) {
		return adventurer_total(pl) >= (d->steps[0].arg >> 12);
	}
	return 1;
}

static int steps_have(const WDStep *s, int op)
{
	for (; s != 0 && s->op != OP_END; ++s) {
		if (s->op == op) {
			return 1;
		}
	}
	return 0;
}

int intrigue_playable(const WDGame *g, int p, int c)
{
	const WDCardDef *d = card_def(g, c);
	if (d == 0 || d->kind != CK_INTRIGUE || g->cards[c].loc != L_HAND || g->cards[c].owner != p) {
		return 0;
	}
	WDFrame f;
	memset(&f, 0, sizeof f);
	f.kind = FR_CARD;
	f.actor = (uint8_t)p;
	f.slot = (uint16_t)c;
	for (const WDStep *s = d->steps; s != 0 && s->op != OP_END; ++s) {
		if (s->op >= OP_DECISION) {
			return step_available(g, &f, s);
		}
	}
	return 1;
}

static int can_buy_any(const WDGame *g, int p)
{
	if (owned_count(g, p) >= MAX_OWNED) {
		return 0;
	}
	for (int h = 0; h < HALL_SLOTS; ++h) {
		if (g->hall[h] != 0 && g->players[p].res[WD_RES_GOLD] >= g_BuildingDefs[g->buildings[g->hall[h] - 1].def].cost) {
			return 1;
		}
	}
	return 0;
}

static int has_playable_intrigue(const WDGame *g, int p)
{
	for (int c = 0; c < g->card_count; ++c) {
		if (intrigue_playable(g, p, c)) {
			return 1;
		}
	}
	return 0;
}

int can_assign(const WDGame *g, int p, int b, int reassign)
{
	if (!building_enabled(g, b) || g->buildings[b].worker != 0) {
		return 0;
	}
	const WDBuildingDef *d = &g_BuildingDefs[g->buildings[b].def];
	if (d->kind == BK_HARBOR && reassign) {
		return 0;
	}
	if (steps_have(d->steps, OP_PLAY_INTRIGUE) && !has_playable_intrigue(g, p)) {
		return 0;
	}
	if (steps_have(d->steps, OP_BUY) && !can_buy_any(g, p)) {
		return 0;
	}
	return 1;
}
