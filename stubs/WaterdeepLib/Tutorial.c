/* Stand-in of the native WaterdeepLib (not the original library): tutorial games. A tutorial is a new game dealt as
 * its script says (hands, offered quests, deck tops, Builder's Hall, lords, agents), then the client's set-up rows are
 * replayed silently (each resolved by instance type and name; END_TURN by its hint) while the AI plays its script.
 * The AI's script is every AI choice the tutorials' texts tell of (their Wait rows name only those they wait for); each
 * scripted choice is announced by event 16. Tutorials 0-5 are one game (rounds 1-4 scripted, then free play). */
#include <string.h>
#include "Model.h"

int GetInstanceID(int instanceType, const char *instanceName);

/* The deal, in order; the lines after D_POSITION set the position the tutorial starts from once the rows are replayed. */
enum {
	D_END, D_AGENTS, D_LORD,
	D_QUEST, D_INTRIGUE, D_OFFER,           /* a player's active quest or intrigue card, an offered quest */
	D_QUESTS, D_INTRIGUES, D_BUILDINGS,     /* the next card of a deck, the first named drawn first */
	D_HALL,                                 /* a building in Builder's Hall */
	D_POSITION, D_SET, D_LEAD, D_TRACK      /* set a resource, set it to player 1's plus n, the tokens on the corruption track */
};
typedef struct { uint8_t op; int8_t player, type; int16_t n; const char *name; } WDDeal;
typedef struct { const WDDeal *deal; const WDTutorialAIStep *play; int playCount; } WDStory;

#define AGENTS(n)               { D_AGENTS, 0, 0, n, 0 }
#define LORD(p, name)           { D_LORD, p, 0, 0, name }
#define QUEST_OF(p, name)       { D_QUEST, p, 0, 0, name }
#define INTRIGUE_OF(p, name)    { D_INTRIGUE, p, 0, 0, name }
#define OFFER(name)             { D_OFFER, 0, 0, 0, name }
#define NEXT_QUEST(name)        { D_QUESTS, 0, 0, 0, name }
#define NEXT_INTRIGUE(name)     { D_INTRIGUES, 0, 0, 0, name }
#define NEXT_BUILDING(name)     { D_BUILDINGS, 0, 0, 0, name }
#define HALL(name)              { D_HALL, 0, 0, 0, name }
#define DEAL_END                { D_END, 0, 0, 0, 0 }

#define ASSIGN(name)            { WD_HINT_ASSIGN_WORKER, 0, 0, WD_TYPE_BUILDING, name }
#define PICK(hint, type, name)  { hint, 0, 0, type, name }
#define CARD(hint, name)        PICK(hint, WD_TYPE_CARD, name)
#define END_TURN                { WD_HINT_END_TURN, 0, 0, WD_TYPE_PLAYER, "" }

/* ---- Tutorials 0-5: Player (first) and AI Player 2, 3 agents each until round 5 ---- */
static const WDDeal s_MainDeal[] = {
	AGENTS(3), LORD(1, "Khelben Arunsun, The Blackstaff"), LORD(2, "Lord of Commerce and Piety"),
	QUEST_OF(1, "Bolster City Guard"), QUEST_OF(1, "Safeguard Eltorchul Mage"),
	QUEST_OF(2, "Ally With House Thann"), QUEST_OF(2, "Hunt Hidden Ghoul"),
	OFFER("Domesticate Owlbears"), OFFER("Study the Illusk Arch"), OFFER("Recruit for Blackstaff Academy"), OFFER("Tend the City Shrines"),
	NEXT_QUEST("Deliver an Ultimatum"), NEXT_QUEST("Assassinate Rivals"), NEXT_QUEST("Escort a Merchant Caravan"),
	NEXT_QUEST("Investigate Aberrant Infestation"),
	NEXT_INTRIGUE("Recruit Spies"), NEXT_INTRIGUE("Call for Adventurers"), NEXT_INTRIGUE("Repel Drow Invaders"), NEXT_INTRIGUE("Arcane Mishap"),
	HALL("Fetlock Court"), HALL("House of Wonder"), HALL("The Tower of Luck"),
	DEAL_END
};
static const WDTutorialAIStep s_MainPlay[] = {
	/* round 1: the player takes Blackstaff Tower, Field of Triumph and The Grinning Lion Tavern */
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("The Plinth"), END_TURN, ASSIGN("Castle Waterdeep"), END_TURN,
	/* round 2 (the AI first): Cliffwatch Inn A, The Plinth, Cliffwatch Inn B */
	ASSIGN("The Grinning Lion Tavern"), END_TURN, ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("Field of Triumph"), END_TURN,
	/* round 3: Aurora's Realms Shop, Builder's Hall, Waterdeep Harbor 1; Blackstaff Tower is taken when the player
	 * reassigns */
	ASSIGN("Blackstaff Tower"), END_TURN, ASSIGN("Field of Triumph"), END_TURN, ASSIGN("The Grinning Lion Tavern"), END_TURN,
	/* round 4: Cliffwatch Inn B, Waterdeep Harbor 1 (Repel Drow Invaders for the AI), Cliffwatch Inn C; the AI
	 * completes Ally With House Thann, then reassigns to the player's Fetlock Court */
	ASSIGN("Waterdeep Harbor 2"), CARD(WD_HINT_PLAY_INTRIGUE, "Recruit Spies"), END_TURN,
	ASSIGN("Aurora's Realms Shop"), END_TURN,
	ASSIGN("Blackstaff Tower"), CARD(WD_HINT_COMPLETE_QUEST, "Ally With House Thann"), END_TURN,
	ASSIGN("Fetlock Court"), END_TURN,
};

/* ---- Tutorial 6 (Undermountain): Player (first), AI Player 1 and AI Player 2 ---- */
static const WDDeal s_UMDeal[] = {
	QUEST_OF(1, "Survive a Meeting with Halaster"), QUEST_OF(1, "Unleash Crime Spree"),
	INTRIGUE_OF(1, "Inevitable Betrayal"), INTRIGUE_OF(1, "Proselytize"),
	QUEST_OF(2, "Raid on Undermountain"), QUEST_OF(3, "Protect the House of Wonder"), INTRIGUE_OF(3, "Recruit Spies"),
	OFFER("Deal With the Black Viper"), OFFER("Assassinate Rivals"), OFFER("Fund the Market Guild"), OFFER("Tend the City Shrines"),
	NEXT_QUEST("Hunt Hidden Ghoul"), NEXT_QUEST("Break into Blackstaff Tower"), NEXT_INTRIGUE("Arcane Mishap"),
	HALL("Shadowdusk Hold"), HALL("The Librarium"), HALL("House of Wonder"),
	DEAL_END
};
static const WDTutorialAIStep s_UMPlay[] = {
	/* round 1: the player takes The Grinning Lion Tavern, Field of Triumph and Waterdeep Harbor 3, then reassigns to
	 * Builder's Hall */
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("Castle Waterdeep"), END_TURN,
	ASSIGN("The Plinth"), END_TURN, ASSIGN("Blackstaff Tower"), END_TURN,
	ASSIGN("Cliffwatch Inn A"), CARD(WD_HINT_SELECT_OFFEREDQUEST, "Assassinate Rivals"), END_TURN,
	ASSIGN("Hall of Mirrors"), { WD_HINT_SELECT_RESOURCEOPTION, 0x101, 0, 0, "" }, END_TURN,
	/* round 2 (AI Player 2 first): The Librarium, Blackstaff Tower, Waterdeep Harbor 2; AI Player 1 places a rogue on
	 * Cliffwatch Inn C and takes the cleric the player places on Shadowdusk Hold */
	ASSIGN("Builder's Hall"), PICK(WD_HINT_SELECT_BUILDING_TOBUILD, WD_TYPE_BUILDING, "The Librarium"), END_TURN,
	ASSIGN("Aurora's Realms Shop"), END_TURN,
	ASSIGN("Waterdeep Harbor 1"), CARD(WD_HINT_PLAY_INTRIGUE, "Recruit Spies"), END_TURN,
	ASSIGN("The Grim Statue"), PICK(WD_HINT_PLACE_FIGHTER, WD_TYPE_BUILDING, "Field of Triumph"),
	PICK(WD_HINT_PLACE_ROGUE, WD_TYPE_BUILDING, "Cliffwatch Inn C"), END_TURN,
	ASSIGN("The Plinth"), END_TURN,
	ASSIGN("Shadowdusk Hold"), END_TURN,
	ASSIGN("The Grinning Lion Tavern"), END_TURN,
};

/* ---- Tutorial 7 (Skullport): Player (first every round) and AI Player 2; it starts in round 8, 30 VP behind ---- */
static const WDDeal s_SPDeal[] = {
	QUEST_OF(1, "Hunt Hidden Ghoul"), QUEST_OF(1, "Rescue a Victim from the Skulls"), QUEST_OF(1, "Steal Spellbook from Silverhand"),
	INTRIGUE_OF(1, "Recruit Spies"), INTRIGUE_OF(1, "Ambush"), INTRIGUE_OF(1, "Arcane Mishap"), INTRIGUE_OF(1, "Scapegoat"),
	INTRIGUE_OF(1, "Free Drinks!"), INTRIGUE_OF(1, "Corrupting Influence"), INTRIGUE_OF(1, "Release the Hounds"),
	QUEST_OF(2, "Bolster City Guard"), QUEST_OF(2, "Fund the Market Guild"), INTRIGUE_OF(2, "Call in a Favor"),
	OFFER("Swindle the Builders' Guilds"), OFFER("Discover Hidden Temple of Lolth"), OFFER("Institute Reforms"), OFFER("Assassinate Rivals"),
	NEXT_QUEST("Deliver an Ultimatum"), NEXT_QUEST("Investigate Thayan Vessel"), NEXT_QUEST("Enter the Tower of Seven Woes"),
	NEXT_QUEST("Tend the City Shrines"), NEXT_QUEST("Escort a Merchant Caravan"), NEXT_QUEST("Deal With the Black Viper"),
	NEXT_QUEST("Break into Blackstaff Tower"), NEXT_QUEST("Raid on Undermountain"), NEXT_QUEST("Protect the House of Wonder"),
	NEXT_QUEST("Bury the Bodies"),
	HALL("Tower of the Order"), HALL("The Poisoned Quill"), HALL("The Thrown Gauntlet"),
	NEXT_BUILDING("House of Wonder"), NEXT_BUILDING("The Frontal Lobe"), NEXT_BUILDING("The Exchange"),
	/* round 8: the AI 30 VP ahead with 2 corruption less and no rogue, 9 tokens left on the track (-6 a corruption) */
	{ D_POSITION, 0, 0, 0, 0 }, { D_LEAD, 2, WD_RES_VP, 30, 0 }, { D_LEAD, 2, WD_RES_CORRUPTION, -2, 0 },
	{ D_SET, 2, WD_RES_ROGUE, 0, 0 }, { D_TRACK, 0, 0, 9, 0 },
	DEAL_END
};
static const WDTutorialAIStep s_SPPlay[] = {
	/* rounds 1-7: the spaces the player does not take later in the round */
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("Blackstaff Tower"), END_TURN, ASSIGN("The Grinning Lion Tavern"), END_TURN,
	ASSIGN("Builder's Hall"), PICK(WD_HINT_SELECT_BUILDING_TOBUILD, WD_TYPE_BUILDING, "Tower of the Order"), END_TURN,
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("The Plinth"), END_TURN, ASSIGN("Skull Island"), END_TURN,
	ASSIGN("Slavers' Market"), END_TURN,
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("Blackstaff Tower"), END_TURN, ASSIGN("The Grinning Lion Tavern"), END_TURN,
	ASSIGN("The Plinth"), END_TURN,
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("Blackstaff Tower"), END_TURN, ASSIGN("The Grinning Lion Tavern"), END_TURN,
	ASSIGN("The Plinth"), END_TURN,
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("Blackstaff Tower"), END_TURN, ASSIGN("Field of Triumph"), END_TURN,
	ASSIGN("The Grinning Lion Tavern"), END_TURN, ASSIGN("Tower of the Order"), END_TURN,
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("Blackstaff Tower"), END_TURN, ASSIGN("Field of Triumph"), END_TURN,
	ASSIGN("The Grinning Lion Tavern"), END_TURN, ASSIGN("Tower of the Order"), END_TURN,
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("Field of Triumph"), END_TURN, ASSIGN("The Plinth"), END_TURN,
	ASSIGN("Skull Island"), END_TURN, ASSIGN("Tower of the Order"), END_TURN,
	/* round 8: Waterdeep Harbor 2, then Bury the Bodies just before the player's last agent; the harbour agent goes to
	 * Slavers' Market for the rogues, with the corruption track empty */
	ASSIGN("Aurora's Realms Shop"), END_TURN, ASSIGN("Waterdeep Harbor 2"), CARD(WD_HINT_PLAY_INTRIGUE, "Call in a Favor"), END_TURN,
	ASSIGN("Blackstaff Tower"), END_TURN,
	ASSIGN("Hall of the Voice"), CARD(WD_HINT_SELECT_OFFEREDQUEST, "Bury the Bodies"), END_TURN,
	ASSIGN("Field of Triumph"), END_TURN,
	ASSIGN("Slavers' Market"), CARD(WD_HINT_COMPLETE_QUEST, "Bury the Bodies"), END_TURN,
};

#define STORY(deal, play)       { deal, play, sizeof play / sizeof play[0] }
static const WDStory s_Stories[8] = {
	STORY(s_MainDeal, s_MainPlay), STORY(s_MainDeal, s_MainPlay), STORY(s_MainDeal, s_MainPlay),
	STORY(s_MainDeal, s_MainPlay), STORY(s_MainDeal, s_MainPlay), STORY(s_MainDeal, s_MainPlay),
	STORY(s_UMDeal, s_UMPlay), STORY(s_SPDeal, s_SPPlay),
};

static const WDStory *story(const WDGame *g)
{
	return (g->tutorial && g->tutorial_index >= 0 && g->tutorial_index < 8) ? &s_Stories[g->tutorial_index] : 0;
}

/* ---- The deal ---- */
/* The quest, intrigue or building deck (top = last) */
static uint8_t *deck(WDGame *g, int op, int16_t **n)
{
	*n = op == D_BUILDINGS ? &g->building_deck_n : op == D_INTRIGUE || op == D_INTRIGUES ? &g->intrigue_deck_n : &g->quest_deck_n;
	return op == D_BUILDINGS ? g->building_deck : op == D_INTRIGUE || op == D_INTRIGUES ? g->intrigue_deck : g->quest_deck;
}

static const char *entry_name(const WDGame *g, int op, int e)
{
	return op == D_BUILDINGS ? g_BuildingDefs[e].name : g_CardDefs[g->cards[e].def].name;
}

/* Takes the first copy of a named card (or building) out of its deck, the one GetInstanceID names; -1 if none is
 * left there. */
static int take(WDGame *g, int op, const char *name)
{
	int16_t *n;
	uint8_t *d = deck(g, op, &n);
	int at = -1;
	for (int i = 0; i < *n; ++i) {
		if (strcmp(entry_name(g, op, d[i]), name) == 0 && (at < 0 || d[i] < d[at])) {
			at = i;
		}
	}
	if (at < 0) {
		return -1;
	}
	int e = d[at];
	memmove(&d[at], &d[at + 1], (size_t)(*n - at - 1));
	(*n)--;
	return e;
}

static void insert(WDGame *g, int op, int at, int e)
{
	int16_t *n;
	uint8_t *d = deck(g, op, &n);
	memmove(d + at + 1, d + at, (size_t)(*n - at));
	d[at] = (uint8_t)e;
	(*n)++;
}

static void give_lord(WDGame *g, int p, const char *name)
{
	for (int c = 0; c < g->card_count; ++c) {
		if (g->cards[c].kind == CK_LORD && strcmp(g_LordDefs[g->cards[c].def].name, name) == 0) {
			WDPlayer *pl = &g->players[p];
			int q = g->cards[c].loc == L_LORD ? g->cards[c].owner : 0;
			/* the lord's holder takes this player's lord */
			if (q != 0) {
				g->players[q].lord = pl->lord;
				g->players[q].lord_card = pl->lord_card;
			}
			g->cards[pl->lord_card].loc = q != 0 ? L_LORD : L_NONE;
			g->cards[pl->lord_card].owner = (uint8_t)q;
			g->cards[c].loc = L_LORD;
			g->cards[c].owner = (uint8_t)p;
			pl->lord = g->cards[c].def;
			pl->lord_card = (uint8_t)c;
			return;
		}
	}
}

void tutorial_deal(WDGame *g)
{
	const WDStory *st = story(g);
	int offered = 0, hall = 0, top[3] = { 0, 0, 0 };
	if (st == 0) {
		return;
	}
	/* the random deal goes back: hands, offered quests and Builder's Hall */
	for (int c = 0; c < g->card_count; ++c) {
		if ((g->cards[c].kind == CK_QUEST || g->cards[c].kind == CK_INTRIGUE) &&
			(g->cards[c].loc == L_ACTIVE || g->cards[c].loc == L_HAND || g->cards[c].loc == L_OFFERED)) {
			insert(g, g->cards[c].kind == CK_QUEST ? D_QUESTS : D_INTRIGUES, 0, c);
			g->cards[c].loc = L_DECK;
			g->cards[c].owner = 0;
		}
	}
	memset(g->offered, 0, sizeof g->offered);
	for (int h = 0; h < HALL_SLOTS; ++h) {
		if (g->hall[h] != 0) {
			WDBuilding *b = &g->buildings[g->hall[h] - 1];
			b->loc = B_DECK;
			b->hall = 0;
			g->cards[b->card - 1].loc = L_NONE;
			insert(g, D_BUILDINGS, 0, b->def);
			g->hall[h] = 0;
		}
	}
	for (const WDDeal *d = st->deal; d->op != D_END && d->op != D_POSITION; ++d) {
		int e = d->op >= D_QUEST && d->op <= D_HALL ? take(g, d->op == D_HALL ? D_BUILDINGS : d->op, d->name) : -1;
		int16_t *n;
		switch (d->op) {
		case D_AGENTS:
			for (int p = 1; p <= g->num_players; ++p) {
				g->players[p].agents = (int8_t)d->n;
			}
			break;
		case D_LORD:
			give_lord(g, d->player, d->name);
			break;
		case D_QUEST:
		case D_INTRIGUE:
		case D_OFFER:
			if (e >= 0) {
				g->cards[e].loc = d->op == D_QUEST ? L_ACTIVE : d->op == D_INTRIGUE ? L_HAND : L_OFFERED;
				g->cards[e].owner = (uint8_t)d->player;
				g->cards[e].order = next_order(g);
				if (d->op == D_OFFER && offered < OFFERED_SLOTS) {
					g->offered[offered++] = (int16_t)(e + 1);
				}
			}
			break;
		case D_QUESTS:
		case D_INTRIGUES:
		case D_BUILDINGS:
			if (e >= 0) {
				int k = d->op - D_QUESTS;
				deck(g, d->op, &n);
				insert(g, d->op, *n - top[k]++, e);
			}
			break;
		case D_HALL:
			if (e >= 0 && hall < HALL_SLOTS) {
				g->buildings[e].loc = B_HALL;
				g->buildings[e].hall = (uint8_t)(hall + 1);
				g->cards[g->buildings[e].card - 1].loc = L_BUILDING;
				g->hall[hall++] = (int16_t)(e + 1);
			}
			break;
		default:
			break;
		}
	}
	for (int s = 0; s < OFFERED_SLOTS; ++s) {
		refill_offered(g, s);
	}
	for (int h = 0; h < HALL_SLOTS; ++h) {
		refill_hall(g, h);
	}
}

/* The lines after D_POSITION, once the rows are replayed. */
static void position(WDGame *g)
{
	const WDStory *st = story(g);
	const WDDeal *d = st != 0 ? st->deal : 0;
	while (d != 0 && d->op != D_END && d->op != D_POSITION) {
		++d;
	}
	for (; d != 0 && d->op != D_END; ++d) {
		if (d->op == D_SET || d->op == D_LEAD) {
			int v = d->n + (d->op == D_LEAD ? g->players[1].res[d->type] : 0);
			g->players[d->player].res[d->type] = v > 0 || d->type == WD_RES_VP ? v : 0;
		}
		else if (d->op == D_TRACK) {
			g->track = d->n;
		}
	}
}

/* ---- Scripted choices ---- */
/* The option a scripted step names: its hint, and its selection id, or the id its name resolves to (END_TURN by
 * hint alone, since the rows name the local player even for others' turns); -1 if none is offered. */
static int find_option(const WDGameOption *opts, int n, const WDTutorialAIStep *s)
{
	int id = s->selectionID != 0 ? s->selectionID : s->instanceName[0] != 0 ? GetInstanceID(s->instanceType, s->instanceName) : -1;
	if (id == 0) {
		return -1;
	}
	for (int i = 0; i < n; ++i) {
		if (opts[i].selection_hint == s->selectionHint && (s->selectionHint == WD_HINT_END_TURN || id < 0 || opts[i].selection_id == id)) {
			return i;
		}
	}
	return -1;
}

static const WDTutorialAIStep *next_play(const WDGame *g)
{
	const WDStory *st = story(g);
	return (st != 0 && g->tutorial_ai < st->playCount) ? &st->play[g->tutorial_ai] : 0;
}

/* The AI's next scripted choice when it is offered (announced by event 16), else its own choice. */
int tutorial_ai_choose(WDGame *g, const WDGameOption *opts, int n, uint32_t *data)
{
	const WDTutorialAIStep *s = next_play(g);
	int i = s != 0 ? find_option(opts, n, s) : -1;
	if (i < 0) {
		return ai_choose(g, opts, n, data);
	}
	g->tutorial_ai++;
	*data = s->optionalData;
	ev_tutorial_ai(opts[i].selection_hint, opts[i].selection_id);
	return i;
}

/* A choice the AI's script makes next (or is making: the cursor moves on before the choice is applied) is offered
 * even where the rules would not offer it. */
int tutorial_scripted(const WDGame *g, int hint, int id)
{
	const WDStory *st = story(g);
	WDGameOption o = { (uint16_t)hint, (uint16_t)id, 0 };
	for (int k = g->tutorial_ai - 1; st != 0 && player_is_ai(g, g->dec_player) && k <= g->tutorial_ai; ++k) {
		if (k >= 0 && k < st->playCount && find_option(&o, 1, &st->play[k]) == 0) {
			return 1;
		}
	}
	return 0;
}

/* ---- The set-up rows ---- */
static void ai_until_human(WDGame *g)
{
	for (int guard = 0; guard < 1000 && !g->over && g->dec_kind != DEC_NONE && player_is_ai(g, g->dec_player); ++guard) {
		ai_move();
	}
}

/* Each row is the local player's choice; a choice between turns that the rows do not name (a step of someone
 * else's card) is made as the AI would make it. A row that is not offered is passed over. */
void tutorial_replay(WDGame *g, int count, const WDTutorialAIStep *setup)
{
	if (count <= 0 || setup == 0) {
		return;
	}
	for (int k = 0; k < count && !g->over; ++k) {
		for (int tries = 0; tries < 8; ++tries) {
			WDGameOption opts[MAX_OPTIONS];
			const char *prompt;
			uint32_t data = 0;
			ai_until_human(g);
			int n = build_options(g, opts, &prompt);
			int i = find_option(opts, n, &setup[k]);
			if (i >= 0) {
				apply_option(g, i, setup[k].optionalData);
				break;
			}
			if (g->dec_kind != DEC_STEP || g->frames[g->frame_n - 1].actor == g->dec_player || n == 0) {
				break;
			}
			apply_option(g, ai_choose(g, opts, n, &data), data);
		}
	}
	ai_until_human(g);
	position(g);
	ev_clear();
	ev_load(0.5f);
	ev_load(1.0f);
	ev_round(g);
	ev_load(2.0f);
}
