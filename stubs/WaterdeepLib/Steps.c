/* Stand-in of the native WaterdeepLib (not the original library): the options offered for each decision and what a
 * selection does. A decision is either a turn decision (assign, complete/end turn, harbour reassignment) or the
 * current step of the effect on top of the frame stack. */
#include <string.h>
#include "Model.h"

static const WDStep s_End = { OP_END, 0, { 0 } };

const WDStep *frame_step(const WDGame *g, const WDFrame *f)
{
	const WDStep *steps = 0;
	if (f->kind == FR_BUILDING) {
		steps = g_BuildingDefs[g->buildings[f->slot].def].steps;
	}
	else if (card_def(g, f->slot) != 0) {
		steps = card_def(g, f->slot)->steps;
	}
	if (steps == 0) {
		return &s_End;
	}
	for (int i = 0; i < f->step; ++i) {
		if (steps[i].op == OP_END) {
			return &steps[i];
		}
	}
	return &steps[f->step];
}

int frame_src_loc(const WDFrame *f)
{
	return f->kind == FR_BUILDING ? WD_LOC_BUILDING : WD_LOC_PLAYER_COMPLETED_QUEST;
}

int frame_src_id(const WDFrame *f)
{
	return f->kind == FR_BUILDING ? ID_BUILDING(f->slot) : ID_CARD(f->slot);
}

int visiting_owner(const WDGame *g, const WDFrame *f)
{
	if (f->kind != FR_BUILDING || f->worker == 0) {
		return 0;
	}
	const WDBuilding *b = &g->buildings[f->slot];
	return (b->loc == B_OWNED && b->owner != f->actor) ? b->owner : 0;
}

int step_decider(const WDGame *g, const WDFrame *f, const WDStep *s)
{
	if (s->op == OP_OWNER_ACCEPT || s->op == OP_OWNER_CHOICE) {
		return visiting_owner(g, f);
	}
	if (s->op == OP_REVEAL_QUESTS || s->op == OP_CHOICE_ALL) {
		return (f->actor - 1 + f->count + (s->op == OP_CHOICE_ALL ? s->arg : 0)) % g->num_players + 1;
	}
	return f->actor;
}

/* The revealed cards fly from their pile to the popup (opened by event 11 before them). */
static void reveal_cards(const WDGame *g, int pile)
{
	for (int i = 0; i < g->revealed_n; ++i) {
		ev_card(ID_CARD(g->revealed[i] - 1), pile, 0, WD_LOC_BIDDING_WAR_DECK, 0, 0);
	}
}

void step_begin(WDGame *g, WDFrame *f, const WDStep *s)
{
	if (s->op == OP_REVEAL_QUESTS) {
		g->revealed_n = 0;
		while (g->revealed_n < MAX_REVEALED && g->revealed_n < g->num_players + 1) {
			int c = draw_quest(g);
			if (c < 0) {
				break;
			}
			g->cards[c].loc = L_REVEALED;
			g->revealed[g->revealed_n++] = (int16_t)(c + 1);
		}
		if (g->revealed_n > 0) {
			g->revealed_kind = 1;
			ev_revealed(1, ID_CARD(f->slot));
			reveal_cards(g, WD_LOC_QUEST_DRAW_PILE);
		}
	}
	else if (s->op == OP_REVEAL_BUILDINGS) {
		g->revealed_n = 0;
		while (g->revealed_n < 3 && g->building_deck_n > 0) {
			int b = g->building_deck[--g->building_deck_n];
			int c = g->buildings[b].card - 1;
			g->cards[c].loc = L_REVEALED;
			g->revealed[g->revealed_n++] = (int16_t)(c + 1);
		}
		if (g->revealed_n > 0) {
			g->revealed_kind = 4;
			ev_revealed(2, ID_CARD(f->slot));
			reveal_cards(g, WD_LOC_BUILDING_DRAW_PILE);
		}
	}
	else if (s->op == OP_CHOICE_ALL) {
		g->choice_count = (int8_t)(g->num_players - s->arg);
		for (int i = 0; i < g->choice_count; ++i) {
			g->choice_player[i] = (int8_t)((f->actor - 1 + i + s->arg) % g->num_players + 1);
			g->choice_answer[i] = -1;
		}
		ev_choice(g);
	}
}

void add_option(WDGameOption *o, int *n, int hint, int id)
{
	if (*n < MAX_OPTIONS) {
		o[*n].selection_hint = (uint16_t)hint;
		o[*n].selection_id = (uint16_t)id;
		o[*n].option_data = 0;
		(*n)++;
	}
}

static int place_target(const WDGame *g, int b)
{
	return ((g->buildings[b].loc == B_BOARD && g_BuildingDefs[g->buildings[b].def].kind == BK_BOARD) || g->buildings[b].loc == B_OWNED) &&
		g->buildings[b].worker == 0;
}

static int basic_building(int b_def)
{
	const WDStep *s = g_BuildingDefs[b_def].steps;
	return g_BuildingDefs[b_def].kind == BK_BOARD && s[0].op == OP_GAIN && s[1].op == OP_END;
}

static int in_frame_building(const WDGame *g, int b)
{
	for (int i = 0; i < g->frame_n; ++i) {
		if (g->frames[i].kind == FR_BUILDING && g->frames[i].slot == b) {
			return 1;
		}
	}
	return 0;
}

/* Options of a step; NONE entries are declines. */
int step_options(const WDGame *g, const WDFrame *f, const WDStep *s, WDGameOption *o, const char **prompt)
{
	const int p = step_decider(g, f, s);
	const WDPlayer *pl = &g->players[p];
	int slots[MAX_CARDS];
	int n = 0, k;
	*prompt = "Make a choice";
	switch (s->op) {
	case OP_OWNER_ACCEPT:
		if (p != 0) {
			*prompt = "Accept the owner's benefit";
			add_option(o, &n, WD_HINT_ACCEPT_USE_BUILDING, f->worker);
			add_option(o, &n, WD_HINT_NONE, 0);
		}
		break;
	case OP_TAKE_QUEST:
		*prompt = "Take a quest";
		for (int i = 0; i < OFFERED_SLOTS; ++i) {
			if (g->offered[i] != 0) {
				add_option(o, &n, WD_HINT_SELECT_OFFEREDQUEST, ID_CARD(g->offered[i] - 1));
			}
		}
		break;
	case OP_BUY:
		*prompt = "Purchase a building";
		for (int h = 0; h < HALL_SLOTS && owned_count(g, p) < MAX_OWNED; ++h) {
			if (g->hall[h] != 0 && (s->arg != 0 || pl->res[WD_RES_GOLD] >= g_BuildingDefs[g->buildings[g->hall[h] - 1].def].cost)) {
				add_option(o, &n, WD_HINT_SELECT_BUILDING_TOBUILD, ID_BUILDING(g->hall[h] - 1));
			}
		}
		break;
	case OP_PLAY_INTRIGUE:
		*prompt = "Play an intrigue card";
		for (int c = 0; c < g->card_count; ++c) {
			if (intrigue_playable(g, p, c)) {
				add_option(o, &n, WD_HINT_PLAY_INTRIGUE, ID_CARD(c));
			}
		}
		break;
	case OP_RES_OPTION:
		*prompt = "Choose a reward";
		for (int i = 0; i < (s->arg == 0 ? 5 : 3); ++i) {
			add_option(o, &n, WD_HINT_SELECT_RESOURCEOPTION, s->arg + i);
		}
		break;
	case OP_RES_TYPE:
		*prompt = "Pay 2 gold for an adventurer";
		for (int t = WD_RES_CLERIC; t <= WD_RES_WIZARD && pl->res[WD_RES_GOLD] >= 2; ++t) {
			add_option(o, &n, WD_HINT_SELECT_RESOURCETYPE, t);
		}
		add_option(o, &n, WD_HINT_NONE, 0);
		break;
	case OP_OWNER_CHOICE:
		if (p == 0) {
			break;
		}
		/* fall through */
	case OP_ADVENTURERS:
		*prompt = (s->arg & 0x10) ? "Select adventurers" : "Select adventurers to pay";
		k = 0;
		for (int t = WD_RES_CLERIC; t <= WD_RES_WIZARD; ++t) {
			k += (s->arg & (8 >> (t - 1))) ? pl->res[t] : 0;
		}
		if ((s->arg & 0x10) || k >= (s->arg >> 12)) {
			add_option(o, &n, WD_HINT_SELECT_ADVENTURERS, s->arg);
		}
		break;
	case OP_PAY:
		*prompt = "Choose a payment";
		if (s->arg != 0) {
			/* one payment only, or none */
			if (pl->res[WD_RES_ROGUE] >= 4 && s->arg == WD_CHOICE_4R_FOR_10VP) {
				add_option(o, &n, WD_HINT_PAY_RESOURCES, s->arg);
			}
			add_option(o, &n, WD_HINT_NONE, 0);
			break;
		}
		if (pl->res[WD_RES_FIGHTER] >= 4) {
			add_option(o, &n, WD_HINT_PAY_RESOURCES, WD_CHOICE_4F_FOR_10VP);
		}
		if (pl->res[WD_RES_ROGUE] >= 4) {
			add_option(o, &n, WD_HINT_PAY_RESOURCES, WD_CHOICE_4R_FOR_10VP);
		}
		if (pl->res[WD_RES_GOLD] >= 10) {
			add_option(o, &n, WD_HINT_PAY_RESOURCES, WD_CHOICE_10G_FOR_3F3R);
		}
		add_option(o, &n, WD_HINT_PAY_RESOURCES, WD_CHOICE_TAKE_4G_1X);
		add_option(o, &n, WD_HINT_NONE, 0);
		break;
	case OP_TARGET:
		*prompt = "Select an opponent";
		if ((s->arg == TG_RECEIVE || s->arg == TG_GIVEN_QUEST) && f->data == 0) {
			break;
		}
		for (int q = 1; q <= g->num_players; ++q) {
			if (q != p) {
				add_option(o, &n, WD_HINT_SELECT_TARGETOPPONENT, ID_PLAYER(q));
			}
		}
		break;
	case OP_GIVE_RES:
		*prompt = "Give a resource to an opponent";
		if (pl->res[WD_RES_GOLD] >= 2) {
			add_option(o, &n, WD_HINT_GIVE_RESOURCES, 0);
		}
		for (int t = WD_RES_CLERIC; t <= WD_RES_WIZARD; ++t) {
			if (pl->res[t] > 0) {
				add_option(o, &n, WD_HINT_GIVE_RESOURCES, t);
			}
		}
		add_option(o, &n, WD_HINT_NONE, 0);
		break;
	case OP_QUEST_TYPE:
		*prompt = "Choose a quest type";
		for (int t = WD_QUEST_ARCANA; t <= WD_QUEST_WARFARE; ++t) {
			add_option(o, &n, WD_HINT_SELECT_QUESTTYPE, t);
		}
		break;
	case OP_GIVE_MANDATORY:
	case OP_DISCARD_QUEST:
		*prompt = s->op == OP_GIVE_MANDATORY ? "Give a mandatory quest" : "Discard a quest";
		k = list_cards(g, L_ACTIVE, p, 0, slots, MAX_CARDS);
		for (int i = 0; i < k; ++i) {
			if ((card_quest_type(g, slots[i]) == WD_QUEST_MANDATORY) == (s->op == OP_GIVE_MANDATORY)) {
				add_option(o, &n, s->op == OP_GIVE_MANDATORY ? WD_HINT_GIVE_MANDATORYQUEST : WD_HINT_DISCARD_ACTIVEQUEST, ID_CARD(slots[i]));
			}
		}
		break;
	case OP_DISCARD_INTRIGUE:
		*prompt = "Discard an intrigue card";
		k = list_cards(g, L_HAND, p, 0, slots, MAX_CARDS);
		for (int i = 0; i < k; ++i) {
			add_option(o, &n, WD_HINT_DISCARD_INTRIGUE, ID_CARD(slots[i]));
		}
		add_option(o, &n, WD_HINT_NONE, 0);
		break;
	case OP_DISCARD_BUILDING:
		*prompt = "Discard a building from Builder's Hall";
		for (int h = 0; h < HALL_SLOTS; ++h) {
			if (g->hall[h] != 0) {
				add_option(o, &n, WD_HINT_DISCARD_BUILDING, ID_BUILDING(g->hall[h] - 1));
			}
		}
		break;
	case OP_REVEAL_QUESTS:
	case OP_REVEAL_BUILDINGS:
		if (!f->begun) {
			/* before the reveal: playable while the deck has cards */
			if (s->op == OP_REVEAL_QUESTS ? g->quest_deck_n > 0 : (g->building_deck_n > 0 && owned_count(g, p) < MAX_OWNED)) {
				add_option(o, &n, s->op == OP_REVEAL_QUESTS ? WD_HINT_SELECT_REVEALEDQUEST : WD_HINT_SELECT_REVEALEDBUILDING, 0);
			}
			break;
		}
		*prompt = s->op == OP_REVEAL_QUESTS ? "Take a revealed quest" : "Take a revealed building";
		if (f->count < (s->op == OP_REVEAL_QUESTS ? g->num_players : 1)) {
			for (int i = 0; i < g->revealed_n; ++i) {
				add_option(o, &n, s->op == OP_REVEAL_QUESTS ? WD_HINT_SELECT_REVEALEDQUEST : WD_HINT_SELECT_REVEALEDBUILDING, ID_CARD(g->revealed[i] - 1));
			}
		}
		break;
	case OP_CONTROL:
		*prompt = "Take control of a building";
		for (int b = 0; b < g->building_count && owned_count(g, p) < MAX_OWNED; ++b) {
			if (g->buildings[b].loc == B_OWNED && g->buildings[b].owner != p) {
				add_option(o, &n, WD_HINT_CONTROL_BUILDING, ID_BUILDING(b));
			}
		}
		break;
	case OP_USE_BUILDING:
		*prompt = "Use an occupied building";
		for (int b = 0; b < g->building_count; ++b) {
			if (g->buildings[b].loc == B_BOARD && g->buildings[b].worker != 0 && basic_building(g->buildings[b].def)) {
				add_option(o, &n, WD_HINT_SELECT_BUILDING_TOUSE, ID_BUILDING(b));
			}
		}
		break;
	case OP_TARGET_AGENT:
		*prompt = "Recall one of your agents";
		for (k = 0; k < pl->agents; ++k) {
			int b = building_by_id(g, pl->worker_at[k]);
			if (b >= 0 && !in_frame_building(g, b)) {
				add_option(o, &n, WD_HINT_SELECT_TARGETAGENT, ID_WORKER(p, k));
			}
		}
		break;
	case OP_PLACE:
	case OP_TAVERN_ADV:
	case OP_TAVERN_CORR:
		*prompt = "Place a resource on an action space";
		if (s->op == OP_PLACE) {
			k = s->arg == WD_RES_CORRUPTION ? (g->track > 0) : 1;
		}
		else if (s->op == OP_TAVERN_ADV) {
			k = adventurer_total(pl) > 0;
		}
		else {
			k = pl->res[WD_RES_CORRUPTION] > 0;
		}
		for (int b = 0; k && b < g->building_count; ++b) {
			if (place_target(g, b)) {
				add_option(o, &n, s->op == OP_TAVERN_ADV ? WD_HINT_PLACE_TAVERN_ADVENTURER : s->op == OP_TAVERN_CORR ? WD_HINT_PLACE_TAVERN_CORRUPTION :
					s->arg == WD_RES_CORRUPTION ? WD_HINT_PLACE_CORRUPTION : WD_HINT_PLACE_GOLD + s->arg, ID_BUILDING(b));
			}
		}
		break;
	case OP_CORR_RETURN:
	case OP_CORR_REMOVE:
		*prompt = s->op == OP_CORR_RETURN ? "Return corruption to the track" : "Remove corruption from the game";
		k = s->arg < pl->res[WD_RES_CORRUPTION] ? s->arg : pl->res[WD_RES_CORRUPTION];
		if (s->op == OP_CORR_RETURN && k > TRACK_SIZE - g->track) {
			k = TRACK_SIZE - g->track;
		}
		for (int i = 1; i <= k; ++i) {
			add_option(o, &n, s->op == OP_CORR_RETURN ? WD_HINT_SELECT_CORRUPTIONAMOUNT_TORETURN : WD_HINT_SELECT_CORRUPTIONAMOUNT_TOREMOVE, i);
		}
		add_option(o, &n, WD_HINT_NONE, 0);
		break;
	case OP_CHOICE_ALL:
		*prompt = "Choose an adventurer";
		if (!f->begun || f->count < g->choice_count) {
			for (int t = WD_RES_CLERIC; t <= WD_RES_WIZARD; ++t) {
				add_option(o, &n, WD_HINT_SELECT_1ADVENTURER, t);
			}
		}
		break;
	default:
		break;
	}
	return n;
}

int step_available(const WDGame *g, const WDFrame *f, const WDStep *s)
{
	WDGameOption o[MAX_OPTIONS];
	const char *prompt;
	int n = step_options(g, f, s, o, &prompt);
	for (int i = 0; i < n; ++i) {
		if (o[i].selection_hint != WD_HINT_NONE) {
			return 1;
		}
	}
	return 0;
}
