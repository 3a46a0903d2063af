/* Stand-in of the native WaterdeepLib (not the original library): the internal game model shared by its .c files.
 * The whole game lives in one plain struct (WDGame, no pointers inside), so a save is that struct, ResumeGame copies
 * it back, and the temporary move buffer is a copy taken at the last commit. Content (buildings, cards, lords) is in
 * static tables that the struct refers to by index. */
#ifndef WD_MODEL_H
#define WD_MODEL_H

#include <stdint.h>
#include "WaterdeepLib.h"

/* Only the functions that Waterdeep.cs imports are exported; everything declared here stays inside the library. */
#pragma GCC visibility push(hidden)

#define MAX_AGENTS      5
#define MAX_BUILDINGS   40
#define MAX_CARDS       128
#define OFFERED_SLOTS   4
#define HALL_SLOTS      3
#define HARBOR_SLOTS    3
#define TRACK_SIZE      27      /* corruption track: 9 spaces of 3 */
#define MAX_REVEALED    8
#define MAX_FRAMES      6
#define MAX_LOG         400
#define MAX_OPTIONS     64
#define LAST_ROUND      8
#define MAX_OWNED       9
#define MODEL_MAGIC     0x57444731u     /* "WDG1" */

/* Instance ids share one ushort space; 0 = none. p is a 1-based player index, b/c a building/card slot. */
#define ID_PLAYER(p)        (100 + (p))
#define ID_WORKER(p, k)     (120 + ((p) - 1) * MAX_AGENTS + (k))
#define ID_BUILDING(b)      (200 + (b))
#define ID_CARD(c)          (400 + (c))

/* ---- Content ---- */
/* One step of an effect: immediate steps apply at once, the others wait for a decision (SelectionHint in brackets). */
enum {
	OP_END,
	OP_GAIN,            /* gain res (negative = lose what one has) */
	OP_OPP_GAIN,        /* each opponent gains res */
	OP_INTRIGUE,        /* draw arg intrigue cards */
	OP_FIRST,           /* take the first player marker */
	OP_RESET_QUESTS,    /* discard the offered quests and refill */
	OP_TRACK_CLEAR,     /* remove every token left on the corruption track */
	OP_OWNER_GAIN,      /* the building's owner (not the visitor) gains res */
	OP_DECISION,        /* ---- decisions below ---- */
	OP_OWNER_ACCEPT = OP_DECISION, /* owner may accept res [ACCEPT_USE_BUILDING] */
	OP_TAKE_QUEST,      /* [SELECT_OFFEREDQUEST] */
	OP_BUY,             /* arg 1: for free [SELECT_BUILDING_TOBUILD] */
	OP_PLAY_INTRIGUE,   /* [PLAY_INTRIGUE] */
	OP_RES_OPTION,      /* arg = option group [SELECT_RESOURCEOPTION] */
	OP_RES_TYPE,        /* pay 2 gold for 1 adventurer of a type [SELECT_RESOURCETYPE] */
	OP_ADVENTURERS,     /* arg = packed code; 0x10 set: gain, else pay from one's own (res[wizard]: intrigue cards a wizard paid) [SELECT_ADVENTURERS] */
	OP_PAY,             /* arg 0: The Exchange's choices, else that one choice or none [PAY_RESOURCES] */
	OP_TARGET,          /* arg = TG_* [SELECT_TARGETOPPONENT] */
	OP_GIVE_RES,        /* [GIVE_RESOURCES], the next OP_TARGET gets it */
	OP_QUEST_TYPE,      /* [SELECT_QUESTTYPE] */
	OP_GIVE_MANDATORY,  /* [GIVE_MANDATORYQUEST], the next OP_TARGET gets it */
	OP_DISCARD_QUEST,   /* [DISCARD_ACTIVEQUEST] */
	OP_DISCARD_INTRIGUE,/* discard for res [DISCARD_INTRIGUE] */
	OP_DISCARD_BUILDING,/* a Builder's Hall building, then res [DISCARD_BUILDING] */
	OP_REVEAL_QUESTS,   /* each player takes one [SELECT_REVEALEDQUEST] */
	OP_REVEAL_BUILDINGS,/* take one for free [SELECT_REVEALEDBUILDING] */
	OP_CONTROL,         /* take an opponent's building [CONTROL_BUILDING] */
	OP_USE_BUILDING,    /* use an occupied basic space [SELECT_BUILDING_TOUSE] */
	OP_TARGET_AGENT,    /* one of one's agents goes back to the pool [SELECT_TARGETAGENT] */
	OP_PLACE,           /* arg = resource type, from the supply [PLACE_GOLD..PLACE_CORRUPTION] */
	OP_TAVERN_ADV,      /* one of one's adventurers [PLACE_TAVERN_ADVENTURER] */
	OP_TAVERN_CORR,     /* one of one's corruption [PLACE_TAVERN_CORRUPTION] */
	OP_CORR_RETURN,     /* up to arg back to the track [SELECT_CORRUPTIONAMOUNT_TORETURN] */
	OP_CORR_REMOVE,     /* up to arg out of the game [SELECT_CORRUPTIONAMOUNT_TOREMOVE] */
	OP_CHOICE_ALL,      /* every player (arg 1: every opponent) picks an adventurer, event 12 [SELECT_1ADVENTURER] */
	OP_OWNER_CHOICE     /* the owner picks adventurers as OP_ADVENTURERS [SELECT_ADVENTURERS] */
};
enum { TG_MANDATORY = 1, TG_GOLD2, TG_RECEIVE, TG_GIVEN_QUEST };

typedef struct { uint8_t op; int16_t arg; int8_t res[WD_RES_COUNT]; } WDStep;

enum { BK_BOARD, BK_HARBOR, BK_PURCHASE };
typedef struct {
	const char *name;
	uint8_t kind;           /* BK_* */
	uint8_t requires;       /* gameType bits needed, 0 = always */
	int8_t cost;            /* gold, purchasable buildings */
	const WDStep *steps;
} WDBuildingDef;

enum { CK_NONE, CK_QUEST, CK_INTRIGUE, CK_BUILDING, CK_LORD, CK_MASKED };
#define CF_PLOT 1           /* Arcana completions give the owner 2 VP */
typedef struct {
	const char *name;
	uint8_t kind;           /* CK_QUEST or CK_INTRIGUE */
	int8_t quest_type;      /* WD_QUEST_*, WD_QUEST_MANDATORY for an intrigue that becomes a quest, -1 none */
	uint8_t requires;
	uint8_t copies;
	int8_t cost[WD_RES_COUNT];
	int8_t reward[WD_RES_COUNT];
	const WDStep *steps;    /* quest: reward steps; intrigue: play steps */
	uint8_t flags;
} WDCardDef;

typedef struct { const char *name; int8_t type_a, type_b; } WDLordDef;   /* type_a < 0: 6 VP per owned building */

extern const WDBuildingDef g_BuildingDefs[];
extern const int g_BuildingDefCount;
extern const WDCardDef g_CardDefs[];
extern const int g_CardDefCount;
extern const WDLordDef g_LordDefs[];
#define LORD_COUNT 11
extern const char *g_MaskedLordName;
const int8_t *resource_option(int id);      /* the reward of a SELECT_RESOURCEOPTION id */

/* ---- Game state ---- */
enum { L_NONE, L_DECK, L_OFFERED, L_HAND, L_ACTIVE, L_COMPLETED, L_DISCARD, L_RESOLVING, L_REVEALED, L_LORD, L_BUILDING };
typedef struct {
	uint8_t kind;           /* CK_* */
	uint8_t def;            /* card def, building slot or lord def */
	uint8_t loc;            /* L_* */
	uint8_t owner;          /* player index */
	uint16_t order;         /* list order */
	uint16_t pad;
} WDCard;

enum { B_OFF, B_BOARD, B_DECK, B_HALL, B_OWNED, B_DISCARD };
typedef struct {
	uint8_t def, loc, owner, hall;  /* hall: 1-based slot */
	int16_t purchase_vp;
	uint16_t order;
	uint16_t worker;        /* occupying worker id */
	uint16_t card;          /* card slot + 1, 0 none */
	int16_t aux[WD_AUX_RESOURCES]; /* tokens placed on it, [WD_AUX_MATERIAL] = their total */
} WDBuilding;

typedef struct {
	char name[WD_NAME_LEN];
	int8_t faction, avatar, type, ai_level;
	int32_t res[WD_RES_COUNT];
	int8_t agents;          /* agents owned */
	int8_t quest_done;      /* completed a quest this turn */
	uint8_t lord;           /* lord def */
	uint8_t lord_card;      /* card slot */
	uint16_t worker_at[MAX_AGENTS];    /* building id, 0 = in the pool */
	uint8_t worker_spent[MAX_AGENTS];  /* forfeited this round */
	uint8_t forfeit;        /* online: forfeited the game */
	uint8_t pad[2];
} WDPlayer;

enum { FR_BUILDING, FR_CARD };
typedef struct {
	uint8_t kind, actor, step, begun;
	uint16_t slot;          /* building or card slot */
	uint16_t worker;        /* visiting worker (FR_BUILDING), 0 if none */
	int16_t data;           /* what an earlier step chose (given resource + 1, card slot + 1) */
	int16_t count;          /* multi-player steps: answers so far */
} WDFrame;

enum { DEC_NONE, DEC_ASSIGN, DEC_POST, DEC_REASSIGN, DEC_STEP };
enum { PH_ROUND_START, PH_TURN, PH_POST, PH_REASSIGN, PH_ROUND_END, PH_OVER };

typedef struct {
	int8_t player, round, first, took_first;
	int16_t turn, score;
	uint16_t action, purchased;
	int16_t res[WD_RES_COUNT], start_res[WD_RES_COUNT];
	uint16_t cards[4];
	int8_t card_types[4];
	uint16_t played[4];
	uint16_t opp_cards[WD_MAX_PLAYERS];                 /* by faction */
	int16_t opp_res[WD_MAX_PLAYERS][WD_RES_COUNT];      /* by faction */
} WDLog;

typedef struct {
	uint32_t magic;
	int32_t version;
	int32_t size;
	uint32_t game_id, rng;
	uint16_t game_type;
	int8_t tutorial, tutorial_index;
	int8_t num_players, round, first_player, turn_player;
	int8_t phase, over, dec_kind, dec_player;
	int8_t local_player, reassigning, online;
	uint8_t tutorial_ai;            /* tutorial: the AI's next scripted choice */
	int16_t order_counter, track;
	int32_t turn;
	WDPlayer players[WD_MAX_PLAYERS + 1];       /* 1..num_players */
	WDCard cards[MAX_CARDS];
	int32_t card_count;
	WDBuilding buildings[MAX_BUILDINGS];
	int32_t building_count;
	uint8_t quest_deck[MAX_CARDS], intrigue_deck[MAX_CARDS], building_deck[MAX_BUILDINGS]; /* top = last */
	int16_t quest_deck_n, intrigue_deck_n, building_deck_n;
	int16_t offered[OFFERED_SLOTS];             /* card slot + 1 */
	int16_t hall[HALL_SLOTS];                   /* building slot + 1 */
	int16_t harbor[HARBOR_SLOTS];               /* building slot of each harbour space */
	int16_t revealed[MAX_REVEALED];             /* card slot + 1 */
	int8_t revealed_n, revealed_kind;           /* kind: 1 quests, 4 buildings (HasRevealedCards bits) */
	int8_t frame_n, choice_count;
	WDFrame frames[MAX_FRAMES];
	int8_t choice_player[WD_MAX_PLAYERS], choice_answer[WD_MAX_PLAYERS];
	int32_t log_n, log_cur;
	WDLog log[MAX_LOG];
} WDGame;

/* ---- Setup.c and Rules.c: set-up, scoring, flow, shared helpers ---- */
void rules_start(WDGame *g, const WDAppPlayerData *players, int numPlayers, uint16_t gameType, uint32_t seed);
void rules_advance(WDGame *g);
void rules_end_turn(WDGame *g);
uint32_t rng_next(WDGame *g);
uint16_t next_order(WDGame *g);
void shuffle(WDGame *g, uint8_t *a, int n);
int adventurer_total(const WDPlayer *pl);
int player_is_ai(const WDGame *g, int p);
int player_is_human(const WDGame *g, int p);
int free_worker(const WDGame *g, int p);        /* agent slot, -1 none */
int building_enabled(const WDGame *g, int b);   /* in play: board space or owned */
int building_by_id(const WDGame *g, int id);    /* slot or -1 */
int card_by_id(const WDGame *g, int id);        /* slot or -1 */
int player_by_id(const WDGame *g, int id);      /* index or 0 */
int card_quest_type(const WDGame *g, int c);
const WDCardDef *card_def(const WDGame *g, int c);
int list_cards(const WDGame *g, int loc, int owner, int kind, int *slots, int max);
int has_mandatory(const WDGame *g, int p);
int quest_completable(const WDGame *g, int p, int c);
int can_assign(const WDGame *g, int p, int b, int reassign);
int intrigue_playable(const WDGame *g, int p, int c);
void gain(WDGame *g, int p, int type, int n, int srcLoc, int srcId);
void gain_res(WDGame *g, int p, const int8_t *res, int srcLoc, int srcId);
void take_corruption(WDGame *g, int p, int n, int toLoc, int toId);
void draw_intrigue(WDGame *g, int p, int n);
void take_quest_card(WDGame *g, int p, int c, int srcLoc, int srcId);
int draw_quest(WDGame *g);
void refill_offered(WDGame *g, int slot);
void refill_hall(WDGame *g, int slot);
void discard_card(WDGame *g, int c, int srcLoc, int srcId);
void complete_quest(WDGame *g, int p, int c);
void push_frame(WDGame *g, int kind, int actor, int slot, int worker);
void visit_building(WDGame *g, int p, int b, int worker);
void log_card(WDGame *g, int p, int c, int type);
void log_played(WDGame *g, int c);
void compute_score(const WDGame *g, int p, WDGamePlayerScoreState *s);
int owned_count(const WDGame *g, int p);

/* ---- Steps.c and Apply.c: decisions, options, selections ---- */
int frame_src_loc(const WDFrame *f);
int frame_src_id(const WDFrame *f);
int visiting_owner(const WDGame *g, const WDFrame *f);
void add_option(WDGameOption *o, int *n, int hint, int id);
int step_options(const WDGame *g, const WDFrame *f, const WDStep *s, WDGameOption *o, const char **prompt);
int step_available(const WDGame *g, const WDFrame *f, const WDStep *s);
const WDStep *frame_step(const WDGame *g, const WDFrame *f);
int step_decider(const WDGame *g, const WDFrame *f, const WDStep *s);
void step_begin(WDGame *g, WDFrame *f, const WDStep *s);
void step_immediate(WDGame *g, WDFrame *f, const WDStep *s);
int build_options(const WDGame *g, WDGameOption *opts, const char **prompt);
int apply_option(WDGame *g, int index, uint32_t data);
void skip_decision(WDGame *g);
int reassign_worker(const WDGame *g);

/* ---- Ai.c and Tutorial.c ---- */
int ai_choose(const WDGame *g, const WDGameOption *opts, int n, uint32_t *data);
int ai_adventurers(const WDGame *g, int p, int code);
void ai_move(void);
void tutorial_deal(WDGame *g);
void tutorial_replay(WDGame *g, int count, const WDTutorialAIStep *setup);
int tutorial_ai_choose(WDGame *g, const WDGameOption *opts, int n, uint32_t *data);
int tutorial_scripted(const WDGame *g, int hint, int id);

/* ---- Events.c: the event queue, the option listener, the save callback ---- */
void ev_clear(void);
int ev_drain(WDEventSlot *slots, int max);
int ev_pending(void);
void ev_pause(int exclude, int type, int timer);
void ev_card(int cardId, int srcLoc, int srcId, int dstLoc, int dstId, int ownerId);
void ev_worker(int workerId, int srcLoc, int srcId, int dstLoc, int dstId);
void ev_resource(int type, int count, int srcLoc, int srcId, int dstLoc, int dstId);
void ev_assigning(int playerId, int workerId);
void ev_building(const WDGame *g, int b);
void ev_building_removed(int b);
void ev_aux(const WDGame *g, int b);
void ev_harbor(const WDGame *g);
void ev_quest_list(int playerId);
void ev_quest_done(int cardId);
void ev_plot(int type, int count, int cardId, int playerId);
void ev_revealed(int list, int activeCardId);
void ev_choice(const WDGame *g);
void ev_lord(int playerId, int cardId);
void ev_round(const WDGame *g);
void ev_load(float progress);
void ev_commit(void);
void ev_game_over(int popup);
void ev_tutorial_ai(int hint, int id);
void fill_building_data(const WDGame *g, int b, WDBuildingData *d);
void fill_harbor(const WDGame *g, WDUpdateWaterdeepHarbor *h);
void fill_choice(const WDGame *g, WDPlayerChoiceStatus *c);
typedef void (*WDOptionsListener)(int playerID, const char *prompt, int numOptions, const WDGameOption *options);
typedef void (*WDSaveFunc)(const void *data, int size, const WDShortSaveStruct *shortSave);
void send_options(const WDGame *g, int empty);
void save_game(const WDGame *g);
extern WDOptionsListener g_Listener;
extern WDSaveFunc g_SaveFunc;

/* ---- Network.c: an online game is kept on the server ---- */
void net_store_game(const WDGame *g);
void net_player_timer(int playerIndex, WDGamePlayerTimer *t);
int net_player_rating(int playerIndex);

/* ---- WaterdeepLib.c: the one game and its flags ---- */
extern WDGame g_Game;
extern int g_HoldForCommit;     /* 42 sent: options wait for CommitTemporaryMoveBuffer */
extern int g_SavePending;
extern int g_CommitRequest;    /* a human's card resolved: WaterdeepLib.c sends 42 if moves are pending */

#pragma GCC visibility pop

#endif
