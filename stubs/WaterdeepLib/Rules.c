/* Stand-in of the native WaterdeepLib (not the original library): rounds and turns, and the helpers that move
 * resources and cards (each move also queues its animation event). Decisions are in Steps.c, the AI in Ai.c. */
#include <string.h>
#include "Model.h"

uint32_t rng_next(WDGame *g)
{
	uint32_t x = g->rng;
	x ^= x << 13;
	x ^= x >> 17;
	x ^= x << 5;
	g->rng = x;
	return x;
}

void shuffle(WDGame *g, uint8_t *a, int n)
{
	for (int i = n - 1; i > 0; --i) {
		int j = (int)(rng_next(g) % (uint32_t)(i + 1));
		uint8_t t = a[i];
		a[i] = a[j];
		a[j] = t;
	}
}

uint16_t next_order(WDGame *g)
{
	return (uint16_t)++g->order_counter;
}

/* ---- Turn log ---- */
static WDLog *current_log(WDGame *g)
{
	return (g->log_cur >= 0 && g->log_cur < g->log_n) ? &g->log[g->log_cur] : 0;
}

static void log_resource(WDGame *g, int p, int type, int n)
{
	WDLog *l = current_log(g);
	if (l == 0) {
		return;
	}
	if (l->player == p) {
		l->res[type] = (int16_t)(l->res[type] + n);
	}
	else {
		int f = g->players[p].faction;
		l->opp_res[f][type] = (int16_t)(l->opp_res[f][type] + n);
	}
}

void log_card(WDGame *g, int p, int c, int type)
{
	WDLog *l = current_log(g);
	if (l == 0) {
		return;
	}
	if (l->player != p) {
		l->opp_cards[g->players[p].faction] = (uint16_t)ID_CARD(c);
		return;
	}
	for (int i = 0; i < 4; ++i) {
		if (l->cards[i] == 0) {
			l->cards[i] = (uint16_t)ID_CARD(c);
			l->card_types[i] = (int8_t)type;
			return;
		}
	}
}

void log_played(WDGame *g, int c)
{
	WDLog *l = current_log(g);
	for (int i = 0; l != 0 && i < 4; ++i) {
		if (l->played[i] == 0) {
			l->played[i] = (uint16_t)ID_CARD(c);
			return;
		}
	}
}

static void begin_turn(WDGame *g, int p)
{
	g->players[p].quest_done = 0;
	g->turn++;
	g->log_cur = -1;
	if (g->log_n < MAX_LOG) {
		WDLog *l = &g->log[g->log_n];
		memset(l, 0, sizeof *l);
		l->player = (int8_t)p;
		l->round = g->round;
		l->turn = (int16_t)g->turn;
		l->first = (int8_t)(p == g->first_player);
		for (int t = 0; t < WD_RES_COUNT; ++t) {
			l->start_res[t] = (int16_t)g->players[p].res[t];
		}
		g->log_cur = g->log_n++;
	}
}

/* ---- Resources ---- */
void take_corruption(WDGame *g, int p, int n, int toLoc, int toId)
{
	for (int i = 0; i < n; ++i) {
		if (g->track > 0) {
			ev_resource(WD_RES_CORRUPTION, 1, WD_LOC_CORRUPTION, g->track, toLoc, toId);
			g->track--;
			if (toLoc == WD_LOC_PLAYER) {
				g->players[p].res[WD_RES_CORRUPTION]++;
				log_resource(g, p, WD_RES_CORRUPTION, 1);
			}
		}
		else if (toLoc == WD_LOC_PLAYER) {
			/* an empty track costs 10 VP per corruption that could not be taken */
			g->players[p].res[WD_RES_VP] -= 10;
			log_resource(g, p, WD_RES_VP, -10);
		}
	}
}

void gain(WDGame *g, int p, int type, int n, int srcLoc, int srcId)
{
	WDPlayer *pl = &g->players[p];
	if (n == 0 || p < 1 || p > g->num_players) {
		return;
	}
	if (type == WD_RES_CORRUPTION) {
		if ((g->game_type & WD_GAMETYPE_SKULLPORT) == 0) {
			return;
		}
		if (n > 0) {
			take_corruption(g, p, n, WD_LOC_PLAYER, ID_PLAYER(p));
			return;
		}
		/* losing corruption returns it to the track */
		n = -n < pl->res[type] ? n : -pl->res[type];
		n = -n <= TRACK_SIZE - g->track ? n : -(TRACK_SIZE - g->track);
		if (n < 0) {
			ev_resource(type, -n, WD_LOC_PLAYER, ID_PLAYER(p), WD_LOC_CORRUPTION_TRACK, g->track + 1);
			g->track = (int16_t)(g->track - n);
			pl->res[type] += n;
			log_resource(g, p, type, n);
		}
		return;
	}
	if (n < 0 && type != WD_RES_VP && -n > pl->res[type]) {
		n = -pl->res[type];
	}
	if (n == 0) {
		return;
	}
	pl->res[type] += n;
	log_resource(g, p, type, n);
	if (n > 0 && srcLoc != 0) {
		ev_resource(type, n, srcLoc, srcId, WD_LOC_PLAYER, ID_PLAYER(p));
	}
}

void gain_res(WDGame *g, int p, const int8_t *res, int srcLoc, int srcId)
{
	for (int t = 0; t < WD_RES_COUNT; ++t) {
		gain(g, p, t, res[t], srcLoc, srcId);
	}
}

/* ---- Cards ---- */
static int pop_deck(WDGame *g, uint8_t *deck, int16_t *n, int kind)
{
	if (*n == 0) {
		/* reshuffle the discard pile */
		for (int c = 0; c < g->card_count && *n < MAX_CARDS; ++c) {
			if (g->cards[c].kind == kind && g->cards[c].loc == L_DISCARD) {
				g->cards[c].loc = L_DECK;
				deck[(*n)++] = (uint8_t)c;
			}
		}
		shuffle(g, deck, *n);
	}
	return (*n > 0) ? deck[--(*n)] : -1;
}

void draw_intrigue(WDGame *g, int p, int n)
{
	for (int i = 0; i < n; ++i) {
		int c = pop_deck(g, g->intrigue_deck, &g->intrigue_deck_n, CK_INTRIGUE);
		if (c < 0) {
			return;
		}
		g->cards[c].loc = L_HAND;
		g->cards[c].owner = (uint8_t)p;
		g->cards[c].order = next_order(g);
		ev_card(ID_CARD(c), WD_LOC_INTRIGUE_DRAW_PILE, 0, WD_LOC_PLAYER_INTRIGUE, ID_PLAYER(p), ID_PLAYER(p));
		log_card(g, p, c, WD_LOG_CARD_INTRIGUE);
	}
}

int draw_quest(WDGame *g)
{
	return pop_deck(g, g->quest_deck, &g->quest_deck_n, CK_QUEST);
}

void take_quest_card(WDGame *g, int p, int c, int srcLoc, int srcId)
{
	g->cards[c].loc = L_ACTIVE;
	g->cards[c].owner = (uint8_t)p;
	g->cards[c].order = next_order(g);
	ev_card(ID_CARD(c), srcLoc, srcId, WD_LOC_PLAYER_ACTIVE_QUEST, ID_PLAYER(p), ID_PLAYER(p));
	ev_quest_list(ID_PLAYER(p));
	log_card(g, p, c, WD_LOG_CARD_QUEST);
}

void refill_offered(WDGame *g, int s)
{
	if (g->offered[s] != 0) {
		return;
	}
	int c = draw_quest(g);
	if (c >= 0) {
		g->offered[s] = (int16_t)(c + 1);
		g->cards[c].loc = L_OFFERED;
		g->cards[c].owner = 0;
		ev_card(ID_CARD(c), WD_LOC_QUEST_DRAW_PILE, 0, WD_LOC_OFFERED_QUEST, s, 0);
	}
}

void refill_hall(WDGame *g, int slot)
{
	if (g->hall[slot] != 0 || g->building_deck_n == 0) {
		return;
	}
	int b = g->building_deck[--g->building_deck_n];
	WDBuilding *bd = &g->buildings[b];
	bd->loc = B_HALL;
	bd->hall = (uint8_t)(slot + 1);
	bd->owner = 0;
	bd->purchase_vp = 0;
	g->hall[slot] = (int16_t)(b + 1);
	ev_building(g, b);
	if (bd->card != 0) {
		g->cards[bd->card - 1].loc = L_BUILDING;
		ev_card(ID_CARD(bd->card - 1), WD_LOC_BUILDING_DRAW_PILE, 0, WD_LOC_CARD_IN_PLAY, ID_BUILDING(b), 0);
	}
}

void discard_card(WDGame *g, int c, int srcLoc, int srcId)
{
	int kind = g->cards[c].kind;
	int pile = (kind == CK_QUEST) ? 1 : (kind == CK_INTRIGUE) ? 2 : 3;
	g->cards[c].loc = L_DISCARD;
	g->cards[c].owner = 0;
	g->cards[c].order = next_order(g);
	ev_card(ID_CARD(c), srcLoc, srcId, WD_LOC_DISCARD_PILE, pile, 0);
}

void complete_quest(WDGame *g, int p, int c)
{
	const WDCardDef *d = card_def(g, c);
	WDPlayer *pl = &g->players[p];
	for (int t = 0; t <= WD_RES_WIZARD; ++t) {
		pl->res[t] -= d->cost[t];
		log_resource(g, p, t, -d->cost[t]);
	}
	g->cards[c].loc = L_COMPLETED;
	g->cards[c].order = next_order(g);
	pl->quest_done = 1;
	ev_card(ID_CARD(c), WD_LOC_PLAYER_ACTIVE_QUEST, ID_PLAYER(p), WD_LOC_PLAYER_COMPLETED_QUEST, ID_PLAYER(p), ID_PLAYER(p));
	ev_quest_done(ID_CARD(c));
	ev_quest_list(ID_PLAYER(p));
	log_played(g, c);
	gain_res(g, p, d->reward, WD_LOC_PLAYER_COMPLETED_QUEST, ID_CARD(c));
	/* plot quests: 2 VP for each Arcana quest completed later */
	if (d->quest_type == WD_QUEST_ARCANA) {
		for (int k = 0; k < g->card_count; ++k) {
			const WDCardDef *kd = card_def(g, k);
			if (k != c && kd != 0 && (kd->flags & CF_PLOT) && g->cards[k].loc == L_COMPLETED && g->cards[k].owner == p) {
				gain(g, p, WD_RES_VP, 2, 0, 0);
				ev_plot(WD_RES_VP, 2, ID_CARD(k), ID_PLAYER(p));
			}
		}
	}
	if (d->kind == CK_QUEST && d->steps != 0) {
		push_frame(g, FR_CARD, p, c, 0);
	}
}

void push_frame(WDGame *g, int kind, int actor, int slot, int worker)
{
	if (g->frame_n >= MAX_FRAMES) {
		return;
	}
	WDFrame *f = &g->frames[g->frame_n++];
	memset(f, 0, sizeof *f);
	f->kind = (uint8_t)kind;
	f->actor = (uint8_t)actor;
	f->slot = (uint16_t)slot;
	f->worker = (uint16_t)worker;
}

void visit_building(WDGame *g, int p, int b, int worker)
{
	WDBuilding *bd = &g->buildings[b];
	if (bd->aux[WD_AUX_MATERIAL] > 0) {
		for (int t = 0; t < WD_RES_COUNT; ++t) {
			int n = bd->aux[t];
			if (n > 0) {
				/* placed tokens go straight to the visitor, corruption included */
				g->players[p].res[t] += n;
				log_resource(g, p, t, n);
				ev_resource(t, n, WD_LOC_BUILDING, ID_BUILDING(b), WD_LOC_PLAYER, ID_PLAYER(p));
			}
		}
		memset(bd->aux, 0, sizeof bd->aux);
		ev_aux(g, b);
	}
	push_frame(g, FR_BUILDING, p, b, worker);
}

/* ---- Flow ---- */
static void set_decision(WDGame *g, int kind, int p)
{
	g->dec_kind = (int8_t)kind;
	g->dec_player = (int8_t)p;
	if (player_is_human(g, p)) {
		g->local_player = (int8_t)p;
	}
}

static int next_player_with_agent(const WDGame *g, int p)
{
	for (int i = 1; i <= g->num_players; ++i) {
		int q = (p - 1 + i) % g->num_players + 1;
		if (free_worker(g, q) >= 0) {
			return q;
		}
	}
	return 0;
}

static void round_start(WDGame *g)
{
	if (g->round == 5) {
		for (int p = 1; p <= g->num_players; ++p) {
			if (g->players[p].agents < MAX_AGENTS) {
				g->players[p].agents++;
			}
		}
	}
	/* each round, round 1 too, adds 1 VP to every building in Builder's Hall */
	for (int h = 0; h < HALL_SLOTS; ++h) {
		if (g->hall[h] != 0) {
			g->buildings[g->hall[h] - 1].purchase_vp++;
			ev_building(g, g->hall[h] - 1);
		}
	}
	ev_round(g);
	g->phase = PH_TURN;
	g->turn_player = g->first_player;
}

static void take_turn(WDGame *g)
{
	int p = g->turn_player;
	int k = free_worker(g, p);
	if (k < 0) {
		p = next_player_with_agent(g, p);
		if (p == 0) {
			g->phase = PH_REASSIGN;
			return;
		}
		g->turn_player = (int8_t)p;
		k = free_worker(g, p);
	}
	begin_turn(g, p);
	ev_assigning(ID_PLAYER(p), ID_WORKER(p, k));
	set_decision(g, DEC_ASSIGN, p);
}

/* A worker on a harbour space goes to the pool, or is reassigned by its owner. */
static void reassign(WDGame *g)
{
	for (int h = 0; h < HARBOR_SLOTS; ++h) {
		WDBuilding *hb = &g->buildings[g->harbor[h]];
		if (hb->worker == 0) {
			continue;
		}
		int w = hb->worker - ID_WORKER(1, 0);
		int p = w / MAX_AGENTS + 1;
		for (int b = 0; b < g->building_count; ++b) {
			if (can_assign(g, p, b, 1)) {
				begin_turn(g, p);
				g->turn_player = (int8_t)p;
				g->reassigning = 1;
				set_decision(g, DEC_REASSIGN, p);
				return;
			}
		}
		g->players[p].worker_at[w % MAX_AGENTS] = 0;
		g->players[p].worker_spent[w % MAX_AGENTS] = 1;
		ev_worker(hb->worker, WD_LOC_AUX_CARD_IN_PLAY, ID_BUILDING(g->harbor[h]), WD_LOC_PLAYER_WORKER_RETURN, ID_PLAYER(p));
		hb->worker = 0;
		ev_harbor(g);
	}
	g->reassigning = 0;
	g->phase = PH_ROUND_END;
}

static void game_over(WDGame *g)
{
	g->over = 1;
	g->phase = PH_OVER;
	for (int p = 1; p <= g->num_players; ++p) {
		ev_lord(ID_PLAYER(p), ID_CARD(g->players[p].lord_card));
	}
	/* The end-of-game achievements are the client's to count (Popup_EndGame.HandleAchievements), so none is sent. */
	if (g->tutorial) {
		ev_game_over(0);    /* for the tutorial step that waits for the end, before the end-game popup */
	}
	ev_game_over(1);
}

static void round_end(WDGame *g)
{
	for (int p = 1; p <= g->num_players; ++p) {
		WDPlayer *pl = &g->players[p];
		for (int k = 0; k < MAX_AGENTS; ++k) {
			if (pl->worker_at[k] != 0) {
				int b = building_by_id(g, pl->worker_at[k]);
				ev_worker(ID_WORKER(p, k), WD_LOC_AUX_CARD_IN_PLAY, pl->worker_at[k], WD_LOC_PLAYER_WORKER_RETURN, ID_PLAYER(p));
				if (b >= 0) {
					g->buildings[b].worker = 0;
				}
			}
			pl->worker_at[k] = 0;
			pl->worker_spent[k] = 0;
		}
	}
	ev_harbor(g);
	if (g->round >= LAST_ROUND) {
		game_over(g);
		return;
	}
	g->round++;
	g->phase = PH_ROUND_START;
}

static void frame_done(WDGame *g)
{
	WDFrame f = g->frames[--g->frame_n];
	if (f.kind == FR_CARD && g->cards[f.slot].kind == CK_INTRIGUE) {
		if (g->cards[f.slot].loc == L_RESOLVING) {
			discard_card(g, f.slot, WD_LOC_RESOLVE, 0);
		}
		if (player_is_human(g, f.actor)) {
			g_CommitRequest = 1;
		}
	}
}

static void run_frame(WDGame *g)
{
	WDFrame *f = &g->frames[g->frame_n - 1];
	const WDStep *s = frame_step(g, f);
	if (s->op == OP_END) {
		frame_done(g);
		return;
	}
	if (s->op < OP_DECISION) {
		f->step++;
		step_immediate(g, f, s);
		return;
	}
	if (!f->begun) {
		f->begun = 1;
		step_begin(g, f, s);
	}
	if (!step_available(g, f, s)) {
		f->step++;
		f->begun = 0;
		f->count = 0;
		return;
	}
	set_decision(g, DEC_STEP, step_decider(g, f, s));
}

void rules_advance(WDGame *g)
{
	for (int guard = 0; guard < 10000 && !g->over && g->dec_kind == DEC_NONE; ++guard) {
		if (g->frame_n > 0) {
			run_frame(g);
			continue;
		}
		switch (g->phase) {
		case PH_ROUND_START: round_start(g); break;
		case PH_TURN: take_turn(g); break;
		case PH_POST: set_decision(g, DEC_POST, g->turn_player); break;
		case PH_REASSIGN: reassign(g); break;
		case PH_ROUND_END: round_end(g); break;
		default: return;
		}
	}
}

void rules_end_turn(WDGame *g)
{
	int p = g->turn_player;
	WDLog *l = current_log(g);
	if (l != 0) {
		l->score = (int16_t)g->players[p].res[WD_RES_VP];
	}
	g->log_cur = -1;
	g_SavePending = 1;
	if (g->reassigning) {
		g->phase = PH_REASSIGN;
		return;
	}
	int q = next_player_with_agent(g, p);
	if (q == 0) {
		g->phase = PH_REASSIGN;
	}
	else {
		g->phase = PH_TURN;
		g->turn_player = (int8_t)q;
	}
}
