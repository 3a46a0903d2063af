/* Stand-in of the native WaterdeepLib (not the original library): the plain content of the offline game.
 * Board spaces, purchasable buildings, quests, intrigue cards and lords. Names that the tutorial tables use are kept
 * verbatim; every other name is a plain stand-in. Each decision kind (SelectionHint) is reached by at least one entry.
 * Resources are listed as {gold, cleric, fighter, rogue, wizard, VP, corruption}. */
#include "Model.h"

#define RES(g, c, f, r, w, vp, cor)     { g, c, f, r, w, vp, cor }
#define GAIN(g, c, f, r, w, vp, cor)    { OP_GAIN, 0, RES(g, c, f, r, w, vp, cor) }
#define OWNER(g, c, f, r, w)            { OP_OWNER_GAIN, 0, RES(g, c, f, r, w, 0, 0) }
#define STEP(op, arg)                   { op, arg, RES(0, 0, 0, 0, 0, 0, 0) }
#define END                             STEP(OP_END, 0)
#define NONE_RES                        RES(0, 0, 0, 0, 0, 0, 0)

/* ---- Board spaces ---- */
static const WDStep s_Blackstaff[] = { GAIN(0, 0, 0, 0, 1, 0, 0), END };
static const WDStep s_Field[] = { GAIN(0, 0, 2, 0, 0, 0, 0), END };
static const WDStep s_Tavern[] = { GAIN(0, 0, 0, 2, 0, 0, 0), END };
static const WDStep s_Plinth[] = { GAIN(0, 1, 0, 0, 0, 0, 0), END };
static const WDStep s_Shop[] = { GAIN(4, 0, 0, 0, 0, 0, 0), END };
static const WDStep s_Castle[] = { STEP(OP_FIRST, 0), STEP(OP_INTRIGUE, 1), END };
static const WDStep s_BuildersHall[] = { STEP(OP_BUY, 0), END };
static const WDStep s_InnA[] = { STEP(OP_TAKE_QUEST, 0), GAIN(2, 0, 0, 0, 0, 0, 0), END };
static const WDStep s_InnB[] = { STEP(OP_TAKE_QUEST, 0), STEP(OP_INTRIGUE, 1), END };
static const WDStep s_InnC[] = { STEP(OP_RESET_QUESTS, 0), STEP(OP_TAKE_QUEST, 0), END };
static const WDStep s_Harbor[] = { STEP(OP_PLAY_INTRIGUE, 0), END };
static const WDStep s_HallOfMirrors[] = { STEP(OP_RES_OPTION, 0x100), END };
static const WDStep s_EntryWell[] = { STEP(OP_PLACE, WD_RES_GOLD), STEP(OP_PLACE, WD_RES_WIZARD), STEP(OP_INTRIGUE, 1), END };
static const WDStep s_GrimStatue[] = { GAIN(2, 0, 0, 0, 0, 0, 0), STEP(OP_PLACE, WD_RES_FIGHTER), STEP(OP_PLACE, WD_RES_ROGUE), END };
static const WDStep s_SkullIsland[] = { STEP(OP_ADVENTURERS, 0x207F), GAIN(0, 0, 0, 0, 0, 0, 1), END };
static const WDStep s_SlaversMarket[] = { GAIN(0, 0, 2, 2, 0, 0, 1), END };
static const WDStep s_HallOfTheVoice[] = { STEP(OP_TAKE_QUEST, 0), GAIN(5, 0, 0, 0, 0, 0, 1), END };

/* ---- Purchasable buildings (the owner's benefit comes first) ---- */
static const WDStep s_FetlockCourt[] = { STEP(OP_OWNER_CHOICE, 0x1015), GAIN(0, 0, 1, 0, 1, 0, 0), END };   /* owner: a fighter or a wizard */
static const WDStep s_TowerOfLuck[] = { STEP(OP_OWNER_CHOICE, 0x101A), GAIN(0, 1, 0, 2, 0, 0, 0), END };    /* owner: a cleric or a rogue */
static const WDStep s_HouseOfWonder[] = { OWNER(2, 0, 0, 0, 0), STEP(OP_QUEST_TYPE, 0), END };
static const WDStep s_Shadowdusk[] = { OWNER(0, 0, 0, 2, 0), GAIN(3, 0, 0, 1, 0, 0, 0), END };
static const WDStep s_Librarium[] = { OWNER(2, 0, 0, 0, 0), GAIN(0, 0, 0, 0, 2, 0, 0), STEP(OP_PLACE, WD_RES_WIZARD), END };
static const WDStep s_PoisonedQuill[] = { OWNER(2, 0, 0, 0, 0), STEP(OP_PLAY_INTRIGUE, 0), END };
static const WDStep s_ThrownGauntlet[] = { OWNER(0, 0, 1, 0, 0), GAIN(0, 0, 3, 0, 0, 0, 0), END };
static const WDStep s_FrontalLobe[] = { OWNER(2, 0, 0, 0, 0), STEP(OP_RES_TYPE, 0), END };
static const WDStep s_TowerOfTheOrder[] = { OWNER(0, 0, 0, 0, 1), GAIN(0, 0, 0, 0, 2, 0, 0), END };
static const WDStep s_Exchange[] = { OWNER(2, 0, 0, 0, 0), STEP(OP_PAY, 0), END };
static const WDStep s_Shipyard[] = { { OP_OWNER_ACCEPT, 0, RES(2, 0, 0, 0, 0, 0, 0) }, STEP(OP_USE_BUILDING, 0), END };   /* the owner may take 2 gold */
static const WDStep s_GuildArchive[] = { OWNER(2, 0, 0, 0, 0), { OP_DISCARD_INTRIGUE, 0, RES(0, 0, 0, 0, 2, 0, 0) }, END };

const WDBuildingDef g_BuildingDefs[] = {
	{ "Blackstaff Tower", BK_BOARD, 0, 0, s_Blackstaff },
	{ "Field of Triumph", BK_BOARD, 0, 0, s_Field },
	{ "The Grinning Lion Tavern", BK_BOARD, 0, 0, s_Tavern },
	{ "The Plinth", BK_BOARD, 0, 0, s_Plinth },
	{ "Aurora's Realms Shop", BK_BOARD, 0, 0, s_Shop },
	{ "Castle Waterdeep", BK_BOARD, 0, 0, s_Castle },
	{ "Builder's Hall", BK_BOARD, 0, 0, s_BuildersHall },
	{ "Cliffwatch Inn A", BK_BOARD, 0, 0, s_InnA },
	{ "Cliffwatch Inn B", BK_BOARD, 0, 0, s_InnB },
	{ "Cliffwatch Inn C", BK_BOARD, 0, 0, s_InnC },
	{ "Waterdeep Harbor 1", BK_HARBOR, 0, 0, s_Harbor },
	{ "Waterdeep Harbor 2", BK_HARBOR, 0, 0, s_Harbor },
	{ "Waterdeep Harbor 3", BK_HARBOR, 0, 0, s_Harbor },
	{ "Hall of Mirrors", BK_BOARD, WD_GAMETYPE_UNDERMOUNTAIN, 0, s_HallOfMirrors },
	{ "Entry Well", BK_BOARD, WD_GAMETYPE_UNDERMOUNTAIN, 0, s_EntryWell },
	{ "The Grim Statue", BK_BOARD, WD_GAMETYPE_UNDERMOUNTAIN, 0, s_GrimStatue },
	{ "Skull Island", BK_BOARD, WD_GAMETYPE_SKULLPORT, 0, s_SkullIsland },
	{ "Slavers' Market", BK_BOARD, WD_GAMETYPE_SKULLPORT, 0, s_SlaversMarket },
	{ "Hall of the Voice", BK_BOARD, WD_GAMETYPE_SKULLPORT, 0, s_HallOfTheVoice },
	{ "Fetlock Court", BK_PURCHASE, 0, 8, s_FetlockCourt },
	{ "The Tower of Luck", BK_PURCHASE, 0, 4, s_TowerOfLuck },
	{ "House of Wonder", BK_PURCHASE, 0, 4, s_HouseOfWonder },
	{ "Shadowdusk Hold", BK_PURCHASE, 0, 4, s_Shadowdusk },
	{ "The Librarium", BK_PURCHASE, 0, 6, s_Librarium },
	{ "The Poisoned Quill", BK_PURCHASE, 0, 4, s_PoisonedQuill },
	{ "The Thrown Gauntlet", BK_PURCHASE, 0, 4, s_ThrownGauntlet },
	{ "The Frontal Lobe", BK_PURCHASE, 0, 6, s_FrontalLobe },
	{ "Tower of the Order", BK_PURCHASE, 0, 5, s_TowerOfTheOrder },
	{ "The Exchange", BK_PURCHASE, 0, 4, s_Exchange },
	{ "Old Shipyard", BK_PURCHASE, 0, 4, s_Shipyard },
	{ "Guild Archive", BK_PURCHASE, 0, 4, s_GuildArchive },
};
const int g_BuildingDefCount = sizeof(g_BuildingDefs) / sizeof(g_BuildingDefs[0]);

/* The rewards of SELECT_RESOURCEOPTION: ids 0..4 (Call in a Favor), then 0x100..0x102 (Hall of Mirrors). */
static const int8_t s_ResourceOptions[8][WD_RES_COUNT] = {
	RES(4, 0, 0, 0, 0, 0, 0), RES(0, 0, 2, 0, 0, 0, 0), RES(0, 0, 0, 2, 0, 0, 0), RES(0, 0, 0, 0, 1, 0, 0), RES(0, 1, 0, 0, 0, 0, 0),
	RES(0, 1, 0, 0, 0, 0, 0), RES(0, 0, 0, 0, 1, 0, 0), RES(0, 0, 1, 1, 0, 0, 0)
};

const int8_t *resource_option(int id)
{
	return s_ResourceOptions[(id & 0xFF) + (id >= 0x100 ? 5 : 0)];
}

/* ---- Quest reward steps and intrigue play steps ---- */
static const WDStep s_DrawIntrigue[] = { STEP(OP_INTRIGUE, 1), END };
static const WDStep s_TwoAdventurers[] = { STEP(OP_ADVENTURERS, 0x201F), END };
static const WDStep s_CallForAdventurers[] = { STEP(OP_ADVENTURERS, 0x201F), STEP(OP_CHOICE_ALL, 1), END };   /* each opponent: 1 */
static const WDStep s_RescueVictim[] = { STEP(OP_ADVENTURERS, 0x101F), STEP(OP_CORR_RETURN, 1), END };
static const WDStep s_SevenWoes[] = { STEP(OP_ADVENTURERS, 0x700F), END };   /* the cost: any 7 of one's adventurers */
static const WDStep s_Halaster[] = { { OP_ADVENTURERS, 0x400F, RES(0, 0, 0, 0, 1, 0, 0) }, END };   /* any 4; an intrigue card a wizard */
static const WDStep s_RogueBounty[] = { STEP(OP_PAY, WD_CHOICE_4R_FOR_10VP), END };
static const WDStep s_Swindle[] = { STEP(OP_BUY, 1), STEP(OP_BUY, 1), END };    /* two buildings for free */
static const WDStep s_InstituteReforms[] = { STEP(OP_CORR_RETURN, 3), END };
static const WDStep s_GiveMandatory[] = { STEP(OP_TARGET, TG_MANDATORY), END };
static const WDStep s_Betrayal[] = { STEP(OP_TARGET, TG_GOLD2), STEP(OP_ADVENTURERS, 0x113F), END };
static const WDStep s_FreeDrinks[] = { STEP(OP_ADVENTURERS, 0x111F), END };
static const WDStep s_Scapegoat[] = { STEP(OP_ADVENTURERS, 0x100F), STEP(OP_CORR_RETURN, 1), END };
static const WDStep s_Corrupting[] = { STEP(OP_PLACE, WD_RES_CORRUPTION), STEP(OP_PLACE, WD_RES_CORRUPTION), END };
static const WDStep s_Proselytize[] = { GAIN(0, 1, 0, 0, 0, 0, 0), STEP(OP_PLACE, WD_RES_CLERIC), END };
static const WDStep s_Ambush[] = { GAIN(0, 0, 1, 0, 0, 0, 0), { OP_OPP_GAIN, 0, RES(0, 0, -1, 0, 0, 0, 0) }, END };
static const WDStep s_ArcaneMishap[] = { GAIN(0, 0, 0, 0, 1, 0, 0), STEP(OP_INTRIGUE, 1), END };
static const WDStep s_RecruitSpies[] = { GAIN(0, 0, 0, 2, 0, 0, 0), END };
static const WDStep s_Hounds[] = { GAIN(0, 0, 2, 0, 0, 0, 0), STEP(OP_TRACK_CLEAR, 0), END };
static const WDStep s_Favor[] = { STEP(OP_RES_OPTION, 0), END };
static const WDStep s_OpenRecruitment[] = { STEP(OP_CHOICE_ALL, 0), GAIN(2, 0, 0, 0, 0, 0, 0), END };
static const WDStep s_Goodwill[] = { STEP(OP_GIVE_RES, 0), STEP(OP_TARGET, TG_RECEIVE), GAIN(0, 0, 0, 0, 0, 2, 0), END };
static const WDStep s_ChangeOfPlans[] = { STEP(OP_DISCARD_QUEST, 0), STEP(OP_TAKE_QUEST, 0), END };
static const WDStep s_QuestAuction[] = { STEP(OP_REVEAL_QUESTS, 0), END };
static const WDStep s_LandGrant[] = { STEP(OP_REVEAL_BUILDINGS, 0), END };
static const WDStep s_Takeover[] = { STEP(OP_CONTROL, 0), END };
static const WDStep s_Demolition[] = { { OP_DISCARD_BUILDING, 0, RES(2, 0, 0, 0, 0, 0, 0) }, END };
static const WDStep s_RecallOrders[] = { STEP(OP_TARGET_AGENT, 0), END };
static const WDStep s_ShiftBurden[] = { STEP(OP_GIVE_MANDATORY, 0), STEP(OP_TARGET, TG_GIVEN_QUEST), END };
static const WDStep s_Smuggler[] = { STEP(OP_TAVERN_ADV, 0), GAIN(4, 0, 0, 0, 0, 0, 0), END };
static const WDStep s_FrameRival[] = { STEP(OP_TAVERN_CORR, 0), GAIN(2, 0, 0, 0, 0, 0, 0), END };
static const WDStep s_Bribe[] = { STEP(OP_CORR_REMOVE, 2), END };

#define QUEST(name, type, req, cost, reward, steps, flags) { name, CK_QUEST, type, req, 1, cost, reward, steps, flags }
#define INTRIGUE(name, req, copies, steps) { name, CK_INTRIGUE, -1, req, copies, NONE_RES, NONE_RES, steps, 0 }
#define A WD_QUEST_ARCANA
#define C WD_QUEST_COMMERCE
#define P WD_QUEST_PIETY
#define S WD_QUEST_SKULLDUGGERY
#define W WD_QUEST_WARFARE
#define U WD_GAMETYPE_UNDERMOUNTAIN
#define K WD_GAMETYPE_SKULLPORT

const WDCardDef g_CardDefs[] = {
	QUEST("Safeguard Eltorchul Mage", C, 0, RES(4, 0, 1, 1, 1, 0, 0), RES(0, 0, 0, 0, 2, 4, 0), 0, 0),
	QUEST("Domesticate Owlbears", A, 0, RES(0, 1, 0, 0, 2, 0, 0), RES(2, 0, 0, 0, 0, 8, 0), 0, 0),
	QUEST("Study the Illusk Arch", A, 0, RES(0, 1, 0, 0, 2, 0, 0), RES(0, 0, 0, 0, 0, 4, 0), 0, CF_PLOT),
	QUEST("Recruit for Blackstaff Academy", A, 0, RES(2, 0, 1, 1, 0, 0, 0), RES(0, 0, 0, 0, 2, 4, 0), 0, 0),
	QUEST("Investigate Aberrant Infestation", A, 0, RES(0, 1, 1, 0, 1, 0, 0), RES(0, 0, 0, 0, 0, 8, 0), s_DrawIntrigue, 0),
	QUEST("Ally With House Thann", C, 0, RES(6, 0, 0, 1, 1, 0, 0), RES(0, 0, 0, 0, 0, 8, 0), 0, 0),
	QUEST("Bolster City Guard", W, 0, RES(0, 0, 9, 2, 0, 0, 0), RES(0, 0, 0, 0, 0, 25, 0), 0, 0),
	QUEST("Train Castle Guards", W, 0, RES(4, 0, 2, 1, 0, 0, 0), RES(0, 0, 0, 0, 0, 8, 0), 0, 0),
	QUEST("Assassinate Rivals", S, 0, RES(0, 0, 1, 3, 0, 0, 0), RES(0, 0, 0, 0, 0, 10, 0), 0, 0),
	QUEST("Hunt Hidden Ghoul", W, 0, RES(0, 2, 0, 0, 0, 0, 0), RES(0, 0, 1, 0, 0, 6, 0), 0, 0),
	QUEST("Investigate Thayan Vessel", S, 0, RES(0, 0, 0, 2, 0, 0, 0), RES(0, 0, 0, 0, 0, 4, 0), s_TwoAdventurers, 0),
	QUEST("Rescue a Victim from the Skulls", P, K, RES(0, 1, 1, 0, 0, 0, 0), RES(0, 0, 0, 0, 0, 6, 0), s_RescueVictim, 0),
	QUEST("Steal Spellbook from Silverhand", A, 0, RES(0, 0, 1, 1, 1, 0, 0), RES(4, 0, 0, 0, 0, 7, 0), 0, 0),
	QUEST("Deliver an Ultimatum", W, 0, RES(0, 0, 2, 1, 1, 0, 0), RES(4, 0, 0, 0, 0, 11, 0), 0, 0),
	QUEST("Enter the Tower of Seven Woes", P, K, NONE_RES, RES(0, 0, 0, 0, 0, 20, 4), s_SevenWoes, 0),
	QUEST("Institute Reforms", P, K, RES(0, 2, 0, 0, 0, 0, 0), RES(0, 0, 0, 0, 0, 8, 0), s_InstituteReforms, 0),
	QUEST("Protect the House of Wonder", P, 0, RES(2, 2, 1, 0, 0, 0, 0), RES(0, 0, 0, 0, 0, 10, 0), 0, 0),
	QUEST("Raid on Undermountain", W, 0, RES(0, 1, 4, 1, 1, 0, 0), RES(2, 0, 0, 0, 0, 20, 0), 0, 0),
	QUEST("Discover Hidden Temple of Lolth", S, 0, RES(0, 2, 1, 2, 0, 0, 0), RES(0, 0, 0, 0, 0, 10, 0), 0, 0),
	QUEST("Bury the Bodies", S, K, RES(0, 0, 0, 2, 0, 0, 0), RES(0, 0, 0, 0, 0, 6, 2), 0, 0),
	QUEST("Survive a Meeting with Halaster", A, U, RES(0, 1, 1, 0, 0, 0, 0), RES(0, 0, 0, 0, 0, 15, 0), s_Halaster, 0),
	QUEST("Unleash Crime Spree", S, U, RES(0, 1, 0, 0, 0, 0, 0), RES(0, 0, 0, 0, 0, 12, 0), s_RogueBounty, 0),
	QUEST("Deal With the Black Viper", S, 0, RES(2, 0, 1, 2, 0, 0, 0), RES(0, 0, 0, 0, 0, 8, 0), 0, 0),
	QUEST("Break into Blackstaff Tower", A, 0, RES(4, 0, 0, 2, 1, 0, 0), RES(0, 0, 0, 0, 0, 9, 0), 0, 0),
	QUEST("Swindle the Builders' Guilds", C, 0, RES(4, 0, 1, 2, 0, 0, 0), RES(0, 0, 0, 0, 0, 9, 0), s_Swindle, 0),
	QUEST("Fund the Market Guild", C, 0, RES(8, 1, 0, 0, 0, 0, 0), RES(0, 0, 0, 0, 0, 10, 0), 0, 0),
	QUEST("Escort a Merchant Caravan", C, 0, RES(2, 0, 2, 1, 0, 0, 0), RES(6, 0, 0, 0, 0, 4, 0), 0, 0),
	QUEST("Tend the City Shrines", P, 0, RES(0, 2, 0, 0, 1, 0, 0), RES(0, 0, 0, 0, 0, 8, 0), 0, 0),
	INTRIGUE("Call for Adventurers", 0, 2, s_CallForAdventurers),
	{ "Repel Drow Invaders", CK_INTRIGUE, WD_QUEST_MANDATORY, 0, 2, RES(0, 0, 2, 1, 0, 0, 0), RES(0, 0, 0, 0, 0, 2, 0), s_GiveMandatory, 0 },
	INTRIGUE("Inevitable Betrayal", 0, 1, s_Betrayal),
	INTRIGUE("Free Drinks!", 0, 1, s_FreeDrinks),
	INTRIGUE("Scapegoat", K, 1, s_Scapegoat),
	INTRIGUE("Corrupting Influence", K, 1, s_Corrupting),
	INTRIGUE("Proselytize", U, 1, s_Proselytize),
	INTRIGUE("Ambush", 0, 1, s_Ambush),
	INTRIGUE("Arcane Mishap", 0, 1, s_ArcaneMishap),
	INTRIGUE("Recruit Spies", 0, 1, s_RecruitSpies),
	INTRIGUE("Release the Hounds", K, 1, s_Hounds),
	INTRIGUE("Call in a Favor", 0, 1, s_Favor),
	INTRIGUE("Open Recruitment", 0, 1, s_OpenRecruitment),
	INTRIGUE("Goodwill Gift", 0, 1, s_Goodwill),
	INTRIGUE("Change of Plans", 0, 1, s_ChangeOfPlans),
	INTRIGUE("Quest Auction", 0, 1, s_QuestAuction),
	INTRIGUE("Land Grant", 0, 1, s_LandGrant),
	INTRIGUE("Hostile Takeover", 0, 1, s_Takeover),
	INTRIGUE("Demolition Order", 0, 1, s_Demolition),
	INTRIGUE("Recall Orders", 0, 1, s_RecallOrders),
	INTRIGUE("Shift the Burden", 0, 1, s_ShiftBurden),
	INTRIGUE("Smuggler's Favor", U, 1, s_Smuggler),
	INTRIGUE("Frame a Rival", K, 1, s_FrameRival),
	INTRIGUE("Bribe the Watch", K, 1, s_Bribe),
};
const int g_CardDefCount = sizeof(g_CardDefs) / sizeof(g_CardDefs[0]);

/* lordIndex = position + 1 */
const WDLordDef g_LordDefs[LORD_COUNT] = {
	{ "Khelben Arunsun, The Blackstaff", A, W },
	{ "Lord of Arcana and Commerce", A, C },
	{ "Lord of Arcana and Piety", A, P },
	{ "Lord of Arcana and Skullduggery", A, S },
	{ "Lord of Commerce and Piety", C, P },
	{ "Lord of Commerce and Skullduggery", C, S },
	{ "Lord of Commerce and Warfare", C, W },
	{ "Lord of Piety and Skullduggery", P, S },
	{ "Lord of Piety and Warfare", P, W },
	{ "Lord of Skullduggery and Warfare", S, W },
	{ "Lord of the Builders", -1, -1 },
};
const char *g_MaskedLordName = "Masked Lord";
