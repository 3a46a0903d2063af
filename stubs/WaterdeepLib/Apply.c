/* Stand-in of the native WaterdeepLib (not the original library): what a selection does. apply_option checks the
 * index against the options of the current decision, applies it and runs the game on to the next decision. */
#include <string.h>
#include "Model.h"

void step_immediate(WDGame *g, WDFrame *f, const WDStep *s)
{
	int p = f->actor;
	switch (s->op) {
	case OP_GAIN:
		gain_res(g, p, s->res, frame_src_loc(f), frame_src_id(f));
		break;
	case OP_OPP_GAIN:
		for (int q = 1; q <= g->num_players; ++q) {
			if (q != p) {
				gain_res(g, q, s->res, frame_src_loc(f), frame_src_id(f));
			}
		}
		break;
	case OP_OWNER_GAIN:
		if (visiting_owner(g, f) != 0) {
			gain_res(g, visiting_owner(g, f), s->res, frame_src_loc(f), frame_src_id(f));
		}
		break;
	case OP_INTRIGUE:
		draw_intrigue(g, p, s->arg);
		break;
	case OP_FIRST:
		g->first_player = (int8_t)p;
		if (g->log_cur >= 0) {
			g->log[g->log_cur].took_first = 1;
		}
		break;
	case OP_RESET_QUESTS:
		for (int i = 0; i < OFFERED_SLOTS; ++i) {
			if (g->offered[i] != 0) {
				discard_card(g, g->offered[i] - 1, WD_LOC_OFFERED_QUEST, i);
				g->offered[i] = 0;
			}
			refill_offered(g, i);
		}
		break;
	case OP_TRACK_CLEAR:
		g->track = 0;
		break;
	default:
		break;
	}
}

static void next_step(WDFrame *f)
{
	f->step++;
	f->begun = 0;
	f->count = 0;
}

static void finish_reveal(WDGame *g)
{
	for (int i = 0; i < g->revealed_n; ++i) {
		int c = g->revealed[i] - 1;
		if (g->cards[c].kind == CK_BUILDING) {
			/* back to the bottom of the building deck */
			memmove(g->building_deck + 1, g->building_deck, (size_t)g->building_deck_n);
			g->building_deck[0] = g->cards[c].def;
			g->building_deck_n++;
			g->cards[c].loc = L_NONE;
			ev_card(ID_CARD(c), WD_LOC_BIDDING_WAR_DECK, 0, WD_LOC_BUILDING_DRAW_PILE, 0, 0);
		}
		else {
			discard_card(g, c, WD_LOC_BIDDING_WAR_DECK, 0);
		}
	}
	g->revealed_n = 0;
	g->revealed_kind = 0;
	ev_revealed(0, 0);
}

static int take_revealed(WDGame *g, int c)
{
	for (int i = 0; i < g->revealed_n; ++i) {
		if (g->revealed[i] - 1 == c) {
			memmove(&g->revealed[i], &g->revealed[i + 1], (size_t)(g->revealed_n - i - 1) * sizeof g->revealed[0]);
			g->revealed_n--;
			return 1;
		}
	}
	return 0;
}

static int valid_adventurers(const WDGame *g, int p, int code, uint32_t data)
{
	int total = 0;
	for (int t = WD_RES_CLERIC; t <= WD_RES_WIZARD; ++t) {
		int n = (int)(data >> (16 - 4 * t)) & 15;
		if (n > 0 && (code & (8 >> (t - 1))) == 0) {
			return 0;
		}
		if ((code & 0x10) == 0 && n > g->players[p].res[t]) {
			return 0;
		}
		total += n;
	}
	return (data >> 16) == 0 && total == (code >> 12);
}

/* A played mandatory-quest intrigue card gives the target a quest card of its own (a new instance, as the client
 * builds a card as a quest or an intrigue once); the intrigue card itself is discarded when it has resolved. */
static int mandatory_quest(WDGame *g, int c)
{
	if (g->card_count >= MAX_CARDS) {
		return c;
	}
	int k = g->card_count++;
	memset(&g->cards[k], 0, sizeof g->cards[k]);
	g->cards[k].kind = CK_QUEST;
	g->cards[k].def = g->cards[c].def;
	return k;
}

/* Applies the chosen option of the step; 0 if the data is not valid for it. */
static int apply_step(WDGame *g, WDFrame *f, const WDStep *s, const WDGameOption *o, uint32_t data)
{
	const int p = step_decider(g, f, s);
	const int id = o->selection_id;
	const int pid = ID_PLAYER(p);
	const int none = o->selection_hint == WD_HINT_NONE;
	int c = card_by_id(g, id), b = building_by_id(g, id), q = player_by_id(g, id);
	int more = 0;
	switch (s->op) {
	case OP_OWNER_ACCEPT:
		if (!none) {
			gain_res(g, p, s->res, WD_LOC_BUILDING, ID_BUILDING(f->slot));
		}
		break;
	case OP_TAKE_QUEST:
		for (int i = 0; i < OFFERED_SLOTS; ++i) {
			if (g->offered[i] == c + 1) {
				g->offered[i] = 0;
				take_quest_card(g, p, c, WD_LOC_OFFERED_QUEST, i);
				refill_offered(g, i);
			}
		}
		break;
	case OP_BUY: {
		WDBuilding *bd = &g->buildings[b];
		int h = bd->hall - 1;
		gain(g, p, WD_RES_GOLD, s->arg != 0 ? 0 : -g_BuildingDefs[bd->def].cost, 0, 0);
		gain(g, p, WD_RES_VP, bd->purchase_vp, WD_LOC_BUILDING, id);
		bd->loc = B_OWNED;
		bd->owner = (uint8_t)p;
		bd->hall = 0;
		bd->purchase_vp = 0;
		bd->order = next_order(g);
		g->hall[h] = 0;
		if (g->log_cur >= 0) {
			g->log[g->log_cur].purchased = (uint16_t)ID_CARD(bd->card - 1);
		}
		ev_building(g, b);
		refill_hall(g, h);
		break;
	}
	case OP_PLAY_INTRIGUE:
		g->cards[c].loc = L_RESOLVING;
		g->cards[c].order = next_order(g);
		ev_card(id, WD_LOC_PLAYER_INTRIGUE, pid, WD_LOC_RESOLVE, 0, pid);
		log_played(g, c);
		next_step(f);
		push_frame(g, FR_CARD, p, c, 0);
		return 1;
	case OP_RES_OPTION:
		gain_res(g, p, resource_option(id), frame_src_loc(f), frame_src_id(f));
		break;
	case OP_RES_TYPE:
		if (!none) {
			gain(g, p, WD_RES_GOLD, -2, 0, 0);
			gain(g, p, id, 1, frame_src_loc(f), frame_src_id(f));
		}
		break;
	case OP_ADVENTURERS:
	case OP_OWNER_CHOICE:
		if (!valid_adventurers(g, p, s->arg, data)) {
			return 0;
		}
		for (int t = WD_RES_CLERIC; t <= WD_RES_WIZARD; ++t) {
			int n = (int)(data >> (16 - 4 * t)) & 15;
			gain(g, p, t, (s->arg & 0x10) ? n : -n, frame_src_loc(f), frame_src_id(f));
		}
		if ((s->arg & 0x10) == 0) {
			draw_intrigue(g, p, (int)(data & 15) * s->res[WD_RES_WIZARD]);
		}
		break;
	case OP_PAY:
		if (id == WD_CHOICE_4F_FOR_10VP || id == WD_CHOICE_4R_FOR_10VP) {
			gain(g, p, id == WD_CHOICE_4F_FOR_10VP ? WD_RES_FIGHTER : WD_RES_ROGUE, -4, 0, 0);
			gain(g, p, WD_RES_VP, 10, frame_src_loc(f), frame_src_id(f));
		}
		else if (id == WD_CHOICE_10G_FOR_3F3R) {
			gain(g, p, WD_RES_GOLD, -10, 0, 0);
			gain(g, p, WD_RES_FIGHTER, 3, frame_src_loc(f), frame_src_id(f));
			gain(g, p, WD_RES_ROGUE, 3, frame_src_loc(f), frame_src_id(f));
		}
		else if (!none) {
			gain(g, p, WD_RES_GOLD, 4, frame_src_loc(f), frame_src_id(f));
		}
		break;
	case OP_TARGET:
		if (s->arg == TG_MANDATORY || s->arg == TG_GIVEN_QUEST) {
			int qc = s->arg == TG_MANDATORY ? mandatory_quest(g, f->slot) : f->data - 1;
			g->cards[qc].loc = L_ACTIVE;
			g->cards[qc].owner = (uint8_t)q;
			g->cards[qc].order = next_order(g);
			ev_card(ID_CARD(qc), s->arg == TG_MANDATORY ? WD_LOC_RESOLVE : WD_LOC_PLAYER_ACTIVE_QUEST, s->arg == TG_MANDATORY ? 0 : pid,
				WD_LOC_PLAYER_ACTIVE_QUEST, id, id);
			ev_quest_list(id);
			ev_quest_list(pid);
			log_card(g, q, s->arg == TG_MANDATORY ? f->slot : qc, WD_LOG_CARD_QUEST);
		}
		else if (s->arg == TG_GOLD2) {
			gain(g, q, WD_RES_GOLD, 2, frame_src_loc(f), frame_src_id(f));
		}
		else {
			gain(g, q, f->data == 1 ? WD_RES_GOLD : f->data - 1, f->data == 1 ? 2 : 1, WD_LOC_PLAYER, pid);
		}
		break;
	case OP_GIVE_RES:
		f->data = none ? 0 : (int16_t)(id + 1);
		if (!none) {
			gain(g, p, id, id == WD_RES_GOLD ? -2 : -1, 0, 0);
		}
		break;
	case OP_QUEST_TYPE:
		for (int i = g->quest_deck_n - 1; i >= 0; --i) {
			int qc = g->quest_deck[i];
			if (card_quest_type(g, qc) == id) {
				memmove(&g->quest_deck[i], &g->quest_deck[i + 1], (size_t)(g->quest_deck_n - i - 1));
				g->quest_deck_n--;
				take_quest_card(g, p, qc, WD_LOC_QUEST_DRAW_PILE, 0);
				break;
			}
		}
		break;
	case OP_GIVE_MANDATORY:
		f->data = (int16_t)(c + 1);
		break;
	case OP_DISCARD_QUEST:
		discard_card(g, c, WD_LOC_PLAYER_ACTIVE_QUEST, pid);
		ev_quest_list(pid);
		break;
	case OP_DISCARD_INTRIGUE:
		if (!none) {
			discard_card(g, c, WD_LOC_PLAYER_INTRIGUE, pid);
			gain_res(g, p, s->res, frame_src_loc(f), frame_src_id(f));
		}
		break;
	case OP_DISCARD_BUILDING: {
		WDBuilding *bd = &g->buildings[b];
		int h = bd->hall - 1;
		bd->loc = B_DISCARD;
		bd->hall = 0;
		g->hall[h] = 0;
		ev_building_removed(b);
		discard_card(g, bd->card - 1, WD_LOC_BUILDER_HALL, h);
		refill_hall(g, h);
		gain_res(g, p, s->res, frame_src_loc(f), frame_src_id(f));
		break;
	}
	case OP_REVEAL_QUESTS:
		if (!take_revealed(g, c)) {
			return 0;
		}
		take_quest_card(g, p, c, WD_LOC_BIDDING_WAR_DECK, 0);
		f->count++;
		more = f->count < g->num_players && g->revealed_n > 0;
		if (!more) {
			finish_reveal(g);
		}
		break;
	case OP_REVEAL_BUILDINGS: {
		if (!take_revealed(g, c)) {
			return 0;
		}
		WDBuilding *bd = &g->buildings[g->cards[c].def];
		bd->loc = B_OWNED;
		bd->owner = (uint8_t)p;
		bd->order = next_order(g);
		g->cards[c].loc = L_BUILDING;
		log_card(g, p, c, WD_LOG_CARD_BUILDING);
		ev_building(g, g->cards[c].def);
		ev_card(id, WD_LOC_BIDDING_WAR_DECK, 0, WD_LOC_CARD_IN_PLAY, ID_BUILDING(g->cards[c].def), pid);
		finish_reveal(g);
		break;
	}
	case OP_CONTROL:
		g->buildings[b].owner = (uint8_t)p;
		g->buildings[b].order = next_order(g);
		ev_building(g, b);
		break;
	case OP_USE_BUILDING:
		next_step(f);
		push_frame(g, FR_BUILDING, p, b, 0);
		return 1;
	case OP_TARGET_AGENT: {
		int k = id - ID_WORKER(p, 0);
		int wb = building_by_id(g, g->players[p].worker_at[k]);
		ev_worker(id, WD_LOC_AUX_CARD_IN_PLAY, ID_BUILDING(wb), WD_LOC_PLAYER_WORKER_RETURN, pid);
		g->buildings[wb].worker = 0;
		g->players[p].worker_at[k] = 0;
		if (g_BuildingDefs[g->buildings[wb].def].kind == BK_HARBOR) {
			ev_harbor(g);
		}
		break;
	}
	case OP_PLACE:
	case OP_TAVERN_ADV:
	case OP_TAVERN_CORR: {
		WDBuilding *bd = &g->buildings[b];
		int t = s->op == OP_PLACE ? s->arg : s->op == OP_TAVERN_CORR ? WD_RES_CORRUPTION : (int)data;
		if (s->op == OP_TAVERN_ADV && (t < WD_RES_CLERIC || t > WD_RES_WIZARD || g->players[p].res[t] <= 0)) {
			return 0;
		}
		if (s->op == OP_PLACE && t == WD_RES_CORRUPTION) {
			take_corruption(g, p, 1, WD_LOC_CARD_IN_PLAY, id);
		}
		else if (s->op != OP_PLACE) {
			g->players[p].res[t]--;
			ev_resource(t, 1, WD_LOC_PLAYER, pid, WD_LOC_CARD_IN_PLAY, id);
		}
		bd->aux[t] = (int16_t)(bd->aux[t] + (t == WD_RES_GOLD ? 2 : 1));
		bd->aux[WD_AUX_MATERIAL] = 0;
		for (int i = 0; i < WD_RES_COUNT; ++i) {
			bd->aux[WD_AUX_MATERIAL] = (int16_t)(bd->aux[WD_AUX_MATERIAL] + bd->aux[i]);
		}
		ev_aux(g, b);
		break;
	}
	case OP_CORR_RETURN:
		gain(g, p, WD_RES_CORRUPTION, none ? 0 : -id, 0, 0);
		break;
	case OP_CORR_REMOVE:
		g->players[p].res[WD_RES_CORRUPTION] -= none ? 0 : id;
		break;
	case OP_CHOICE_ALL:
		gain(g, p, id, 1, frame_src_loc(f), frame_src_id(f));
		g->choice_answer[f->count++] = (int8_t)id;
		ev_choice(g);
		more = f->count < g->choice_count;
		if (!more) {
			g->choice_count = 0;
		}
		break;
	default:
		return 0;
	}
	if (!more) {
		next_step(f);
	}
	return 1;
}

/* The worker on the first occupied harbour space (the one being reassigned), or -1. */
static int harbor_worker(const WDGame *g, int *harborSlot)
{
	for (int h = 0; h < HARBOR_SLOTS; ++h) {
		if (g->buildings[g->harbor[h]].worker != 0) {
			*harborSlot = g->harbor[h];
			return g->buildings[g->harbor[h]].worker;
		}
	}
	return -1;
}

/* The turn log names the visited building by its card (the log shows cards). */
static uint16_t log_action(const WDGame *g, int b)
{
	return g->buildings[b].card != 0 ? (uint16_t)ID_CARD(g->buildings[b].card - 1) : (uint16_t)ID_BUILDING(b);
}

int build_options(const WDGame *g, WDGameOption *o, const char **prompt)
{
	const int p = g->dec_player;
	int slots[MAX_CARDS];
	int n = 0;
	*prompt = "";
	switch (g->dec_kind) {
	case DEC_ASSIGN:
	case DEC_REASSIGN:
		*prompt = g->dec_kind == DEC_ASSIGN ? "Assign an agent" : "Reassign your agent from Waterdeep Harbor";
		for (int b = 0; b < g->building_count; ++b) {
			if (can_assign(g, p, b, g->dec_kind == DEC_REASSIGN)) {
				/* a tutorial reassigns as it assigns (its tables ask for ASSIGN_WORKER) */
				add_option(o, &n, g->dec_kind == DEC_ASSIGN || g->tutorial ? WD_HINT_ASSIGN_WORKER : WD_HINT_MANIPULATE_AGENT, ID_BUILDING(b));
			}
		}
		if (n == 0 && g->dec_kind == DEC_ASSIGN) {
			*prompt = "No space is left for your agent";
			add_option(o, &n, WD_HINT_ASSIGN_WORKER_FORFEIT, ID_PLAYER(p));
			add_option(o, &n, WD_HINT_NONE, 0);
		}
		break;
	case DEC_POST: {
		int k = g->players[p].quest_done ? 0 : list_cards(g, L_ACTIVE, p, 0, slots, MAX_CARDS);
		*prompt = "Complete a quest or end your turn";
		for (int i = 0; i < k; ++i) {
			if (quest_completable(g, p, slots[i]) || tutorial_scripted(g, WD_HINT_COMPLETE_QUEST, ID_CARD(slots[i]))) {
				add_option(o, &n, WD_HINT_COMPLETE_QUEST, ID_CARD(slots[i]));
			}
		}
		add_option(o, &n, WD_HINT_END_TURN, ID_PLAYER(p));
		break;
	}
	case DEC_STEP: {
		const WDFrame *f = &g->frames[g->frame_n - 1];
		n = step_options(g, f, frame_step(g, f), o, prompt);
		break;
	}
	default:
		break;
	}
	return n;
}

int apply_option(WDGame *g, int index, uint32_t data)
{
	WDGameOption opts[MAX_OPTIONS];
	const char *prompt;
	int n = build_options(g, opts, &prompt);
	if (index < 0 || index >= n) {
		return 0;
	}
	const WDGameOption o = opts[index];
	const int p = g->dec_player;
	const int b = building_by_id(g, o.selection_id);
	switch (g->dec_kind) {
	case DEC_ASSIGN: {
		int k = free_worker(g, p);
		g->dec_kind = DEC_NONE;
		if (o.selection_hint != WD_HINT_ASSIGN_WORKER) {
			g->players[p].worker_spent[k] = 1;
			rules_end_turn(g);
			break;
		}
		g->players[p].worker_at[k] = o.selection_id;
		g->buildings[b].worker = (uint16_t)ID_WORKER(p, k);
		ev_worker(ID_WORKER(p, k), WD_LOC_PLAYER_WORKER, ID_PLAYER(p), WD_LOC_AUX_CARD_IN_PLAY, o.selection_id);
		if (g_BuildingDefs[g->buildings[b].def].kind == BK_HARBOR) {
			ev_harbor(g);
		}
		if (g->log_cur >= 0) {
			g->log[g->log_cur].action = log_action(g, b);
		}
		g->phase = PH_POST;
		visit_building(g, p, b, ID_WORKER(p, k));
		break;
	}
	case DEC_POST:
		g->dec_kind = DEC_NONE;
		if (o.selection_hint == WD_HINT_COMPLETE_QUEST) {
			complete_quest(g, p, card_by_id(g, o.selection_id));
		}
		else {
			rules_end_turn(g);
		}
		break;
	case DEC_REASSIGN: {
		int from = 0;
		int w = harbor_worker(g, &from);
		if (w < 0 || (data != 0 && data != (uint32_t)w)) {
			return 0;
		}
		g->dec_kind = DEC_NONE;
		g->buildings[from].worker = 0;
		g->buildings[b].worker = (uint16_t)w;
		g->players[p].worker_at[(w - ID_WORKER(1, 0)) % MAX_AGENTS] = o.selection_id;
		ev_worker(w, WD_LOC_AUX_CARD_IN_PLAY, ID_BUILDING(from), WD_LOC_AUX_CARD_IN_PLAY, o.selection_id);
		ev_harbor(g);
		if (g->log_cur >= 0) {
			g->log[g->log_cur].action = log_action(g, b);
		}
		g->phase = PH_POST;
		visit_building(g, p, b, w);
		break;
	}
	case DEC_STEP: {
		WDFrame *f = &g->frames[g->frame_n - 1];
		if (!apply_step(g, f, frame_step(g, f), &o, data)) {
			return 0;
		}
		g->dec_kind = DEC_NONE;
		break;
	}
	default:
		return 0;
	}
	rules_advance(g);
	return 1;
}

/* A decision the AI cannot answer is skipped (a step goes on to the next one). */
void skip_decision(WDGame *g)
{
	if (g->dec_kind == DEC_STEP && g->frame_n > 0) {
		next_step(&g->frames[g->frame_n - 1]);
	}
	g->dec_kind = DEC_NONE;
	rules_advance(g);
}

/* The agent CanManipulateAgent lets the owner drag: the harbour agent being reassigned. */
int reassign_worker(const WDGame *g)
{
	int from = 0;
	return g->dec_kind == DEC_REASSIGN ? harbor_worker(g, &from) : -1;
}
