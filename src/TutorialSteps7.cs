/*
 * Holds a scripted Corruption tutorial as one static array of step records, written as an ordered
 * script. It opens with a long run of SetupAction entries that replay earlier rounds move by move
 * (agent placements, quests taken and completed, buildings bought, intrigue cards played,
 * adventurer and corruption choices, turn ends), so the lesson begins on a late-game position. A
 * Wait entry that hides popups then leads into TextPopup steps explaining the rules, followed by
 * UserAction steps that ask for one move each, mostly separated by further Wait entries. Message
 * text is built from the markup constants above the table.
 */
using System;

/// <summary>
/// Has only constants and one static field and no methods, so it works as a data holder read
/// through m_TutorialSteps. The constants have no access modifier and are therefore private, while
/// the array is public. The numeric slots change meaning with the SelectionHint. For example,
/// SELECT_CORRUPTIONAMOUNT_TORETURN entries put their amount in the first numeric slot: it is 1 in
/// the setup entries and 3 in the UserAction entry whose text says the quest lets you return up to
/// 3.
/// </summary>
public class TutorialSteps7
{
    /// <summary>
    /// Target name passed by the END_TURN steps, in the same slot where other steps name a board
    /// space or a card. Using one constant keeps all those entries on an identical string, so
    /// changing it here changes them together. Being a const string, it folds into the array
    /// initializer at compile time like the markup constants below.
    /// </summary>
    const string LOCALPLAYER_NAME = "Player";
    
    /// <summary>
    /// Opening half of a rich-text markup pair: a color tag with an eight-digit hex value (six
    /// color digits plus a final ff alpha pair, fully opaque) followed by a bold tag. Each
    /// TEXTBEGIN constant goes before a word and its TEXTEND partner after it, as in
    /// TEXTBEGIN_CORRUPTION + "Corruption" + TEXTEND_CORRUPTION. Because every piece is a constant
    /// or a literal, these concatenations are constant expressions and cost nothing at run time.
    /// </summary>
    const string TEXTBEGIN_KEYWORD                      = "<color=#6fff56ff><b>";
    /// <summary>
    /// Closes bold before color, the reverse of the opening order, so the tags nest instead of
    /// overlapping. Every bold TEXTEND constant in this class has this same text. The separate
    /// names only let each begin constant be paired with an end constant of the same name, which
    /// keeps a later change to one category's tags local to that pair.
    /// </summary>
    const string TEXTEND_KEYWORD                        = "</b></color>";
    /// <summary>
    /// Wraps building names inside UserAction messages, such as Waterdeep Harbor, The Poisoned
    /// Quill and The Plinth. The wrapped display name need not equal the step's target string. For
    /// example, one message wraps "Grinning Lion Tavern" while the target and callout name are "The
    /// Grinning Lion Tavern", so edits to the message text do not change which space the step
    /// names.
    /// </summary>
    const string TEXTBEGIN_BUILDINGCARD                 = "<color=#ff9191ff><b>";
    /// <summary>
    /// Pairs with TEXTBEGIN_BUILDINGCARD. Each message opens and closes the pair within one
    /// concatenation, for example "...final Action Space in " + begin + "Waterdeep Harbor" + end +
    /// " and we'll...", so the highlight stops before the following plain text.
    /// </summary>
    const string TEXTEND_BUILDINGCARD                   = "</b></color>";
    /// <summary>
    /// Marks quest titles in prompts, such as Bury the Bodies, Enter the Tower of Seven Woes and
    /// Institute Reforms. The COMPLETE_QUEST steps carry the same titles unwrapped as their target
    /// strings. Renaming a quest therefore means changing both the bare target and the wrapped
    /// mention, or the message and the step would name different quests.
    /// </summary>
    const string TEXTBEGIN_QUESTCARD                    = "<color=#21ffc3ff><b>";
    const string TEXTEND_QUESTCARD                      = "</b></color>";
    /// <summary>
    /// Marks Intrigue card names in the PLAY_INTRIGUE prompts, such as Corrupting Influence and
    /// Release the Hounds. As with quests, the PLAY_INTRIGUE target string holds the plain card
    /// name, separate from the highlighted copy in the message.
    /// </summary>
    const string TEXTBEGIN_INTRIGUECARD                 = "<color=#ffc311ff><b>";
    const string TEXTEND_INTRIGUECARD                   = "</b></color>";
    /// <summary>
    /// First of the adventurer-class highlights. It has the same color-then-bold shape and the same
    /// closing text as the card markers, and differs only in its hex value, so text marked with it
    /// renders bold in its own color.
    /// </summary>
    const string TEXTBEGIN_CLERIC                       = "<color=#b9f5ffff><b>";
    const string TEXTEND_CLERIC                         = "</b></color>";
    /// <summary>
    /// Adventurer-class highlight with the same bold-plus-color structure as TEXTBEGIN_CLERIC,
    /// differing only in hex value. It closes with TEXTEND_FIGHTER, which has the same text as the
    /// other bold end constants.
    /// </summary>
    const string TEXTBEGIN_FIGHTER                      = "<color=#ffb240ff><b>";
    const string TEXTEND_FIGHTER                        = "</b></color>";
    /// <summary>
    /// Highlights Rogues in the UserAction messages about the opponent's Bury the Bodies quest,
    /// where the text explains that she needs 2 Rogues and that corruption placed on the Slavers'
    /// Market makes taking them costlier.
    /// </summary>
    const string TEXTBEGIN_ROGUE                        = "<color=#ffdc98ff><b>";
    const string TEXTEND_ROGUE                          = "</b></color>";
    /// <summary>
    /// Highlights Wizards in the SELECT_ADVENTURERS prompt that asks for 7 of them to complete
    /// Enter the Tower of Seven Woes, the quest the following message says granted 4 Corruption.
    /// </summary>
    const string TEXTBEGIN_WIZARD                       = "<color=#e08bffff><b>";
    const string TEXTEND_WIZARD                         = "</b></color>";
    /// <summary>
    /// The most used marker: nearly every mention of Corruption in the popups and prompts is
    /// written as begin + "Corruption" + end inline. To change the highlight, edit only these two
    /// constants; to change the word, edit each string. The messages state fixed results: -6 points
    /// per Corruption at first, -7 after two are placed on the board, -8 after the quest grants 4,
    /// -9 once the track is emptied, and -8 again after returning 3. These are literal text, so
    /// nothing updates them if the earlier steps change.
    /// </summary>
    const string TEXTBEGIN_CORRUPTION                   = "<color=#00b6ffff><b>";
    const string TEXTEND_CORRUPTION                     = "</b></color>";
    /// <summary>
    /// Unlike the card and class markers, this opens an italic run rather than bold. Its end
    /// constant therefore closes with &lt;/i&gt; before &lt;/color&gt;, which keeps the tags nested
    /// in the same way as the bold pairs.
    /// </summary>
    const string TEXTBEGIN_INTERNALNOTE                 = "<color=#ff00ffff><i>";
    const string TEXTEND_INTERNALNOTE                   = "</i></color>";
    /// <summary>
    /// Opens an italic color run with the same structure as TEXTBEGIN_INTERNALNOTE, but its own hex
    /// value.
    /// </summary>
    const string TEXTBEGIN_COMPLETEDNOTE                = "<color=#00ff00ff><i>";

    /// <summary>
    /// Bottom prompt for TextPopup steps, which pass it in the slot after the main message. The
    /// SetupAction entries pass string.Empty there, and most UserAction steps pass a literal prompt
    /// such as "Assign an Agent" or "Complete a Quest".
    /// </summary>
    const string TEXT_ClickToContinue                   = "Tap to Continue";
    /// <summary>
    /// Used instead of a literal prompt by the UserAction END_TURN steps whose message ends by
    /// asking the player to finish the turn. Examples are the step after the -8 Victory Point
    /// explanation, the one after the -9 explanation, and the closing step that leads to final
    /// scoring.
    /// </summary>
    const string TEXT_ClickEndTurn                      = "Tap the End Turn Button";
    
    /// <summary>
    /// Each entry passes a step type, a flags value, a SelectionHint, two numbers, a small number
    /// that varies with the target kind (2 for board spaces, 6 for quest and intrigue cards, 1 for
    /// END_TURN), the target name, the message, the bottom prompt, two more numbers and an optional
    /// TutorialCallout array. Wait and TextPopup entries pass a literal 0 as the SelectionHint,
    /// which C# converts implicitly to any enum. The field is public, static and not readonly, so
    /// other code can reassign it or its elements. Text is cumulative: 3 untaken Corruption at 10VP
    /// each gives the 30VP loss in one popup.
    /// </summary>
    public static TutorialStep[] m_TutorialSteps = new TutorialStep[]
    {
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Cliffwatch Inn A"						, "Place Agent on Cliffwatch Inn A"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_OFFEREDQUEST	, 0	, 0		, 6	, "Swindle the Builders' Guilds"			, "Take Swindle the Builders' Guilds"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Field of Triumph"						, "Place Agent on Field of Triumph"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "The Plinth"								, "Place Agent on The Plinth"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Waterdeep Harbor 1"						, "Place Agent on Waterdeep Harbor 1"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.PLAY_INTRIGUE	, 0	, 0		, 6	, "Recruit Spies"							, "Play Recruit Spies"					, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Castle Waterdeep"						, "Place Agent on Castle Waterdeep"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "The Grinning Lion Tavern"				, "Place Agent on The Grinning Lion Tavern"	, string.Empty	, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.COMPLETE_QUEST	, 0	, 0		, 6	, "Swindle the Builders' Guilds"			, "Complete Swindle the Builders' Guilds"	, string.Empty	, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_BUILDING_TOBUILD	, 0	, 0		, 2	, "The Poisoned Quill"						, "Purchase The Poisoned Quill"			, string.Empty		, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_BUILDING_TOBUILD	, 0	, 0		, 2	, "The Thrown Gauntlet"						, "Purchase The Thrown Gauntlet"		, string.Empty		, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Field of Triumph"						, "Place Agent on Field of Triumph"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Hall of the Voice"						, "Place Agent on Hall of the Voice"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_OFFEREDQUEST	, 0	, 0		, 6	, "Discover Hidden Temple of Lolth"			, "Take Discover Hidden Temple of Lolth"	, string.Empty	, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Blackstaff Tower"						, "Place Agent on Blackstaff Tower"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "The Poisoned Quill"						, "Place Agent on The Poisoned Quill"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.PLAY_INTRIGUE	, 0	, 0		, 6	, "Ambush"									, "Play Ambush"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Cliffwatch Inn A"						, "Place Agent on Cliffwatch Inn A"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_OFFEREDQUEST	, 0	, 0		, 6	, "Institute Reforms"						, "Take Institute Reforms"				, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Field of Triumph"						, "Place Agent on Field of Triumph"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Skull Island"							, "Place Agent on Skull Island"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_ADVENTURERS	, 8319	, 8192	, 0	, string.Empty								, "Select Adventurers"					, string.Empty		, 3, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.COMPLETE_QUEST	, 0	, 0		, 6	, "Hunt Hidden Ghoul"						, "Complete Hunt Hidden Ghoul"			, string.Empty		, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Hall of the Voice"						, "Place Agent on Hall of the Voice"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_OFFEREDQUEST	, 0	, 0		, 6	, "Assassinate Rivals"						, "Take Assassinate Rivals"				, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Field of Triumph"						, "Place Agent on Field of Triumph"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Skull Island"							, "Place Agent on Skull Island"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_ADVENTURERS	, 8319	, 32	, 0	, string.Empty								, "Select Adventurers"					, string.Empty		, 3, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.COMPLETE_QUEST	, 0	, 0		, 6	, "Assassinate Rivals"						, "Complete Assassinate Rivals"			, string.Empty		, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "The Thrown Gauntlet"						, "Place Agent on The Thrown Gauntlet"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.NONE	, 0	, 0		, 0	, string.Empty								, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Cliffwatch Inn B"						, "Place Agent on Cliffwatch Inn B"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_OFFEREDQUEST	, 0	, 0		, 6	, "Deliver an Ultimatum"					, "Take Deliver an Ultimatum"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "The Plinth"								, "Place Agent on The Plinth"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Slavers' Market"							, "Place Agent on Slavers' Market"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.COMPLETE_QUEST	, 0	, 0		, 6	, "Rescue a Victim from the Skulls"			, "Complete Rescue a Victim from the Skulls"	, string.Empty	, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_ADVENTURERS	, 4127	, 1		, 0	, string.Empty								, "Select Adventurers"					, string.Empty		, 3, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN	, 1	, 0		, 0	, string.Empty								, "Select Corruption to Return"			, string.Empty		, 3, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Skull Island"							, "Place Agent on Skull Island"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_ADVENTURERS	, 8319	, 2		, 0	, string.Empty								, "Select Adventurers"					, string.Empty		, 3, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Cliffwatch Inn A"						, "Place Agent on Cliffwatch Inn A"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_OFFEREDQUEST	, 0	, 0		, 6	, "Investigate Thayan Vessel"				, "Take Investigate Thayan Vessel"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "The Poisoned Quill"						, "Place Agent on The Poisoned Quill"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.PLAY_INTRIGUE	, 0	, 0		, 6	, "Arcane Mishap"							, "Play Arcane Mishap"					, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.COMPLETE_QUEST	, 0	, 0		, 6	, "Steal Spellbook from Silverhand"			, "Complete Steal Spellbook from Silverhand"	, string.Empty	, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Slavers' Market"							, "Place Agent on Slavers' Market"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Castle Waterdeep"						, "Place Agent on Castle Waterdeep"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Cliffwatch Inn B"						, "Place Agent on Cliffwatch Inn B"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_OFFEREDQUEST	, 0	, 0		, 6	, "Enter the Tower of Seven Woes"			, "Take Enter the Tower of Seven Woes"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "The Plinth"								, "Place Agent on The Plinth"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Cliffwatch Inn C"						, "Place Agent on Cliffwatch Inn C"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_OFFEREDQUEST	, 0	, 0		, 6	, "Raid on Undermountain"					, "Take Raid on Undermountain"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "The Grinning Lion Tavern"				, "Place Agent on The Grinning Lion Tavern"	, string.Empty	, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "The Poisoned Quill"						, "Place Agent on The Poisoned Quill"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.PLAY_INTRIGUE	, 0	, 0		, 6	, "Scapegoat"								, "Play Scapegoat"						, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_ADVENTURERS	, 4111	, 256	, 0	, string.Empty								, "Play Scapegoat"						, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN	, 1	, 0		, 0	, string.Empty								, "Select Corruption to Return"			, string.Empty		, 3, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Blackstaff Tower"						, "Place Blackstaff Tower"				, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Hall of the Voice"						, "Place Agent on Hall of the Voice"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_OFFEREDQUEST	, 0	, 0		, 6	, "Protect the House of Wonder"				, "Take Protect the House of Wonder"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.COMPLETE_QUEST	, 0	, 0		, 6	, "Investigate Thayan Vessel"				, "Complete Investigate Thayan Vessel"	, string.Empty		, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_ADVENTURERS	, 8223	, 4112	, 0	, string.Empty								, "Play Scapegoat"						, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Builder's Hall"							, "Place Agent on Builder's Hall"		, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_BUILDING_TOBUILD	, 0	, 0		, 2	, "The Frontal Lobe"						, "Purchase The Frontal Lobe"			, string.Empty		, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 1, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Waterdeep Harbor 1"						, "Place Agent on Waterdeep Harbor 1"	, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.PLAY_INTRIGUE	, 0	, 0		, 6	, "Free Drinks!"							, "Play Free Drinks!"					, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_ADVENTURERS	, 4383	, 256	, 0	, string.Empty								, "Select Adventurers"					, string.Empty		, 3, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Skull Island"							, "Place Agent on Skull Island"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.SELECT_ADVENTURERS	, 8319	, 2		, 0	, string.Empty								, "Select Adventurers"					, string.Empty		, 3, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0		, 2	, "Tower of the Order"						, "Place Tower of the Order"			, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.SetupAction , 0 , SelectionHint.END_TURN	, 0	, 0		, 1	, LOCALPLAYER_NAME							, "End Turn"							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "Skullport - also known as the Port of Shadow - is nestled in the heart of Undermountain, deep below the streets of Waterdeep. It is a haven for nefarious crimes, underhanded deals, and back-alley murders.\n\nThose who visit Skullport do so at their own peril, for around every corner are new ways to make people disappear."               , TEXT_ClickToContinue    , 1, 0, null ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "This tutorial will focus on Skullport's new resource, "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+", and the risks associated with being corrupt.\n\n"+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" is represented as a skull-shaped icon on cards, buildings and Tokens on the Corruption Track."               , TEXT_ClickToContinue    , 1, 0, null ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "Unlike Adventurers and Gold, you are penalized for having "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" in your tavern at the end of the game.\n\nThe amount of "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" you have accumulated is displayed along with your other resources in your tavern at the bottom of the screen."               , TEXT_ClickToContinue    , 2, 0, new TutorialCallout[]{                new TutorialCallout( 3 , 0 , 0 , string.Empty , 0 , string.Empty ) } ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" is commonly gained through the use of the cards and the buildings of Skullport. However, the Buildings, Quests, and Intrigue cards that produce "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" also offer more plentiful rewards.\n\nThus you must strike a balance between your greed and the potential harm of "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" at the end of the game."               , TEXT_ClickToContinue    , 1, 0, new TutorialCallout[]{                new TutorialCallout( 0 , 2 , 2 , "Hall of the Voice" , 0 , string.Empty ),                new TutorialCallout( 0 , 2 , 2 , "Slavers' Market" , 0 , string.Empty ),                new TutorialCallout( 0 , 2 , 2 , "Skull Island" , 0 , string.Empty )} ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "Whenever an effect requires you to gain, or take a "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+", it is taken from the space closest to the bottom of the Corruption Track. If you are ever required to take a "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+", but the track is empty you immediately lose 10VP for each "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" you could not take."               , TEXT_ClickToContinue    , 2, 0, new TutorialCallout[]{                new TutorialCallout( 10 , 0 , 0 , string.Empty , 0 , string.Empty ),				new TutorialCallout( 11 , 0 , 0 , string.Empty , 0 , string.Empty ) } ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "Inversely when an effect instructs you to return "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" to the track it will be placed in the space farthest from the bottom of the Corruption Track that does not contain 3 "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+"."               , TEXT_ClickToContinue    , 2, 0, new TutorialCallout[]{                new TutorialCallout( 10 , 0 , 0 , string.Empty , 0 , string.Empty ),				new TutorialCallout( 11 , 0 , 0 , string.Empty , 0 , string.Empty ) } ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" that is removed from the game is not placed back onto the track."               , TEXT_ClickToContinue    , 2, 0, new TutorialCallout[]{                new TutorialCallout( 10 , 0 , 0 , string.Empty , 0 , string.Empty ),				new TutorialCallout( 11 , 0 , 0 , string.Empty , 0 , string.Empty ) } ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "During the Scoring phase each "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" in a player's tavern reduces his or her Victory Point total by an amount equal to the number on the empty space farthest from the bottom of the Corruption Track. Currently, each "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" is\nworth -6 Points.", TEXT_ClickToContinue    , 2, 0, new TutorialCallout[]{                new TutorialCallout( 10 , 0 , 0 , string.Empty , 0 , string.Empty ),				new TutorialCallout( 12 , 0 , 0 , string.Empty , 0 , string.Empty ) } ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "Some Buildings, Quests, and Intrigue cards will allow you to place "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" on an Action Space. When this happens the first player to Assign an Agent to that Action Space will gain the "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" placed on that Action Space, then gain the benefit of the Action Space as normal.\n\nNow let's show you "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" in action.", TEXT_ClickToContinue    , 1, 0, null ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "It's the 8th and final round of the game and you are 30 Points behind your opponent. That isn't the worst of it, you have 2 more "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" than they do!\n\nLet's see what we can do about this.", TEXT_ClickToContinue    , 1, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0	, 2	, "Waterdeep Harbor 3"	, "Your opponent just acquired the Quest "+TEXTBEGIN_QUESTCARD+"Bury the Bodies"+TEXTEND_QUESTCARD+" and only needs 2 "+TEXTBEGIN_ROGUE+"Rogues"+TEXTEND_ROGUE+" to complete it. Assign your last Agent to the final Action Space in "+TEXTBEGIN_BUILDINGCARD+"Waterdeep Harbor"+TEXTEND_BUILDINGCARD+" and we'll make this task a little more difficult for her.", "Assign an Agent"		, 14, 0, new TutorialCallout[]{new TutorialCallout( 0 , 2 , 2 , "Waterdeep Harbor 3" , 0 , string.Empty )} ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.PLAY_INTRIGUE	, 0	, 0	, 6	, "Corrupting Influence"	, "Now play the Intrigue card "+TEXTBEGIN_INTRIGUECARD+"Corrupting Influence"+TEXTEND_INTRIGUECARD+"."					, "Play an Intrigue Card"		, 13, 0, null ),
        new TutorialStep( TutorialStepType.Wait , 536903680	, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.PLACE_CORRUPTION	, 0	, 0	, 2	, "The Grinning Lion Tavern"	, "You need to place 2 Corruption on the board, taken from the Corruption Track. Drag the first, as you would an Agent from the Agent Pool, to the Action Space of the "+TEXTBEGIN_BUILDINGCARD+"Grinning Lion Tavern"+TEXTEND_BUILDINGCARD+".", "Place Corruption on an Action Space"		, 3, 0, new TutorialCallout[]{new TutorialCallout( 0 , 2 , 2 , "The Grinning Lion Tavern" , 0 , string.Empty ), new TutorialCallout( 19 , 2 , 0 , string.Empty , 0 , string.Empty )} ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.PLACE_CORRUPTION	, 0	, 0	, 2	, "Slavers' Market"	, "Drag the next "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" to the "+TEXTBEGIN_BUILDINGCARD+"Slaver's Market"+TEXTEND_BUILDINGCARD+". Your opponent will now have to take more "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" if she wants those "+TEXTBEGIN_ROGUE+"Rogues"+TEXTEND_ROGUE+". You can see that 2 "+TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" were removed from the Corruption Track to complete this action, and the value of " +TEXTBEGIN_CORRUPTION+"Corruption"+TEXTEND_CORRUPTION+" has changed\nto -7 Points.", "Place Corruption on an Action Space"		, 3, 0, new TutorialCallout[]{new TutorialCallout( 0 , 2 , 2 , "Slavers' Market" , 0 , string.Empty ), new TutorialCallout( 19 , 2 , 0 , string.Empty , 0 , string.Empty )} ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.COMPLETE_QUEST	, 0	, 0	, 6	, "Enter the Tower of Seven Woes"	, "Now complete the Piety Quest\n" + TEXTBEGIN_QUESTCARD + "Enter the Tower of Seven Woes" + TEXTEND_QUESTCARD + ".", "Complete a Quest"		, 9, 0, null ),
        new TutorialStep( TutorialStepType.Wait , 33587200	, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.SELECT_ADVENTURERS	, 28687	, 7	, 0	, string.Empty		, "Since you have a surplus of "+TEXTBEGIN_WIZARD+"Wizards"+TEXTEND_WIZARD+", let's use 7 "+TEXTBEGIN_WIZARD+"Wizards"+TEXTEND_WIZARD+" to complete this quest."				, "Select Adventurers"					, 11, 0, null ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.END_TURN	, 0	, 0	, 1	, LOCALPLAYER_NAME	, "By completing " + TEXTBEGIN_QUESTCARD + "Enter the Tower of Seven Woes" + TEXTEND_QUESTCARD + " you’ve received 4 " + TEXTBEGIN_CORRUPTION + "Corruption" + TEXTEND_CORRUPTION + " and each " + TEXTBEGIN_CORRUPTION + "Corruption" + TEXTEND_CORRUPTION + " is now worth -8 Victory Points. You're even more corrupt than you were a moment ago.\n\nBut don’t worry, you’ve got one more quest to complete.", TEXT_ClickEndTurn	, 1, 0, new TutorialCallout[]{                                                    new TutorialCallout( 10 , 0 , 0 , string.Empty , 0 , string.Empty ),                                                    new TutorialCallout( 13 , 0 , 0 , string.Empty , 0 , string.Empty ) } ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0	, 2	, "The Poisoned Quill"	, "The game is almost over and it's time to reassign your Agents from "+TEXTBEGIN_BUILDINGCARD+"Waterdeep Harbor"+TEXTEND_BUILDINGCARD+".\n\nReassign your first Agent to " + TEXTBEGIN_BUILDINGCARD + "The Poisoned Quill" + TEXTEND_BUILDINGCARD + ".", "Reassign an Agent"		, 3, 0, new TutorialCallout[]{                new TutorialCallout( 0 , 2 , 2 , "The Poisoned Quill" , 0 , string.Empty )} ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.PLAY_INTRIGUE	, 0	, 0	, 6	, "Release the Hounds"	, "Now play the Intrigue card " + TEXTBEGIN_INTRIGUECARD + "Release the Hounds" + TEXTEND_INTRIGUECARD + " and empty the Corruption track. " , "Play an Intrigue Card"		, 13, 0, null ),
        new TutorialStep( TutorialStepType.Wait , 536903680	, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.END_TURN	, 0	, 0	, 1	, LOCALPLAYER_NAME	, "Now each " + TEXTBEGIN_CORRUPTION + "Corruption" + TEXTEND_CORRUPTION + " is worth -9 Victory Points.\nThough you could complete a quest,\njust end your turn for now.", TEXT_ClickEndTurn	, 3, 0, new TutorialCallout[]{                new TutorialCallout( 10 , 0 , 0 , string.Empty , 0 , string.Empty ),                new TutorialCallout( 14 , 0 , 0 , string.Empty , 0 , string.Empty )} ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "Your opponent leapt before she looked. She was required to take 3 " + TEXTBEGIN_CORRUPTION + "Corruption" + TEXTEND_CORRUPTION+", one for the action space she assigned her Agent to, and two for completing " + TEXTBEGIN_QUESTCARD + "Bury the Bodies" + TEXTEND_QUESTCARD + ", but there were none left. That will cost her 30VP.", TEXT_ClickToContinue    , 3, 0, null   ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.ASSIGN_WORKER	, 0	, 0	, 2	, "The Plinth"	, "Let’s complete the Quest " + TEXTBEGIN_QUESTCARD + "Institute Reforms" + TEXTEND_QUESTCARD + " and hope it is enough to call it close.\n\n First, Assign an Agent to\n" + TEXTBEGIN_BUILDINGCARD + "The Plinth" + TEXTEND_BUILDINGCARD + ".", "Assign an Agent"		, 4, 0, new TutorialCallout[]{                new TutorialCallout( 0 , 2 , 2 , "The Plinth" , 0 , string.Empty )} ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.COMPLETE_QUEST	, 0	, 0	, 6	, "Institute Reforms"	, "Now complete the Piety Quest\n" + TEXTBEGIN_QUESTCARD + "Institute Reforms" + TEXTEND_QUESTCARD + ".", "Complete a Quest"		,9, 0, null ),
        new TutorialStep( TutorialStepType.Wait , 33587200	, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN	, 3	, 0	, 0	, string.Empty	, "Some Buildings, Quests, and Intrigue cards in Skullport allow you to return " + TEXTBEGIN_CORRUPTION + "Corruption" + TEXTEND_CORRUPTION+".  This quest designates you can \"Return up to X "+ TEXTBEGIN_CORRUPTION + "Corruption" + TEXTEND_CORRUPTION + ".\"\n\nIn this case, you can return up to 3, and will want to return all 3 at this time." , "Return 3 Corruption" , 11, 0, null ),
        new TutorialStep( TutorialStepType.Wait , (uint)TutorialStepFlags.HideAllPopups		, 0		, 0		, 0		, 0	, string.Empty								, string.Empty							, string.Empty		, 0, 0, null ),
        new TutorialStep( TutorialStepType.TextPopup , 0 , 0	, 0	, 0	, 0	, string.Empty	, "You returned 3 " + TEXTBEGIN_CORRUPTION + "Corruption" + TEXTEND_CORRUPTION + " to the Corruption Track. Now the penalty for each Corruption in your Tavern\nhas dropped back down to -8 Victory Points."               , TEXT_ClickToContinue    , 3, 0, new TutorialCallout[]{                new TutorialCallout( 10 , 0 , 0 , string.Empty , 0 , string.Empty ),                new TutorialCallout( 13 , 0 , 0 , string.Empty , 0 , string.Empty ) } ),
        new TutorialStep( TutorialStepType.UserAction , 0 , SelectionHint.END_TURN	, 0	, 0	, 1	, LOCALPLAYER_NAME	, "With that you have done all you can, and the game is over. The game will calculate your score including any bonus points, and the negative points for " + TEXTBEGIN_CORRUPTION + "Corruption" + TEXTEND_CORRUPTION + ".\n\nLet's see how you did."												, TEXT_ClickEndTurn	, 1, 0, null ),
	};
}
