/*
 * Holds the fixed script for an Undermountain tutorial as one static array of TutorialStep
 * records, along with the rich-text markup and prompt strings used to build the step text. Nothing
 * here runs game logic. The array is built once when the type is initialized, and whatever reads
 * m_TutorialSteps decides how each step is played. Each BEGIN markup constant opens a Unity
 * rich-text color tag followed by a bold or italic tag, so it must be followed by its END constant
 * to keep the tags balanced. Step targets are given as display strings such as building, quest and
 * card titles.
 */
using UnityEngine;

/// <summary>
/// Groups the tutorial's markup constants and its step table. The class declares no instance
/// members, so m_TutorialSteps can be read without creating an instance.
/// </summary>
public class TutorialSteps6
{
    // ----- Constants -----
    private const string LOCALPLAYER_NAME = "Player";
    // text colors
    private const string TEXTBEGIN_KEYWORD = "<color=#6fff56ff><b>";
    /// <summary>
    /// Closes bold before color, which is the reverse of the order TEXTBEGIN_KEYWORD opens them, so
    /// the tags nest correctly. For example, TEXTBEGIN_KEYWORD + "Gold" + TEXTEND_KEYWORD yields
    /// &lt;color=#6fff56ff&gt;&lt;b&gt;Gold&lt;/b&gt;&lt;/color&gt;. In each color value the last
    /// two hex digits are the alpha, and ff means fully opaque.
    /// </summary>
    private const string TEXTEND_KEYWORD = "</b></color>";
    // building card colors
    private const string TEXTBEGIN_BUILDINGCARD = "<color=#ff9191ff><b>";
    /// <summary>
    /// Goes after building names such as Blackstaff Tower, Shadowdusk Hold, Waterdeep Harbor and
    /// Cliffwatch Inn in the step text. The closing string is the same as the other bold styles,
    /// but because it is a separate constant the building style can change without touching the
    /// others.
    /// </summary>
    private const string TEXTEND_BUILDINGCARD = "</b></color>";
    // quest card colors
    private const string TEXTBEGIN_QUESTCARD = "<color=#21ffc3ff><b>";
    /// <summary>
    /// Wraps quest titles in the narration. For example, TEXTBEGIN_QUESTCARD + "Unleash Crime
    /// Spree" + TEXTEND_QUESTCARD becomes &lt;color=#21ffc3ff&gt;&lt;b&gt;Unleash Crime
    /// Spree&lt;/b&gt;&lt;/color&gt;. A quest title shown in text does not have to match the step's
    /// target string; the target strings are plain, unwrapped titles.
    /// </summary>
    private const string TEXTEND_QUESTCARD = "</b></color>";
    // intrigue card colors
    private const string TEXTBEGIN_INTRIGUECARD = "<color=#ffc311ff><b>";
    /// <summary>
    /// Closes the intrigue-card style, which wraps Proselytize in two consecutive steps. If the
    /// begin tag changes to open more tags, this closing string has to close them in reverse order.
    /// </summary>
    private const string TEXTEND_INTRIGUECARD = "</b></color>";
    // adventurer colors
    private const string TEXTBEGIN_CLERIC = "<color=#b9f5ffff><b>";
    /// <summary>
    /// Closes the Cleric style. Some Cleric texts put a space inside the tags ("Cleric " +
    /// TEXTEND_CLERIC), so that space is colored along with the word and no extra space is needed
    /// after the closing tag.
    /// </summary>
    private const string TEXTEND_CLERIC = "</b></color>";
    /// <summary>
    /// Each adventurer type has its own opening color, while all four share the same
    /// bold-then-color closing. The Fighter style is used once, in the popup that lists the quest
    /// requirements already met.
    /// </summary>
    private const string TEXTBEGIN_FIGHTER = "<color=#ffb240ff><b>";
    /// <summary>
    /// Closes the Fighter style, in the reverse order of TEXTBEGIN_FIGHTER's color and bold tags.
    /// </summary>
    private const string TEXTEND_FIGHTER = "</b></color>";
    /// <summary>
    /// The Rogue style appears in the quest-return instructions, the Cliffwatch Inn step and the
    /// Unleash Crime Spree completion text.
    /// </summary>
    private const string TEXTBEGIN_ROGUE = "<color=#ffdc98ff><b>";
    /// <summary>
    /// Closes the Rogue style. Plural forms keep the "s" inside the tags, so "Rogues" is colored as
    /// a whole word.
    /// </summary>
    private const string TEXTEND_ROGUE = "</b></color>";
    /// <summary>
    /// The Wizard style is the most used style in the script, for both "Wizard" and "Wizards". For
    /// example, TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD gives
    /// &lt;color=#e08bffff&gt;&lt;b&gt;Wizards&lt;/b&gt;&lt;/color&gt;.
    /// </summary>
    private const string TEXTBEGIN_WIZARD = "<color=#e08bffff><b>";
    /// <summary>
    /// Closes the Wizard style. It must come right after the adventurer word so that the
    /// punctuation and spacing that follow, such as ", so let's", stay in the default style.
    /// </summary>
    private const string TEXTEND_WIZARD = "</b></color>";
    // internal note color
    private const string TEXTBEGIN_INTERNALNOTE = "<color=#ff00ffff><i>";
    /// <summary>
    /// Closes italic before color. Both TEXTBEGIN_INTERNALNOTE and TEXTBEGIN_COMPLETEDNOTE open
    /// color and then &lt;i&gt;, so this one string correctly closes either of them.
    /// </summary>
    private const string TEXTEND_INTERNALNOTE = "</i></color>";
    /// <summary>
    /// There is no separate END constant for this style. Because it opens the same tag sequence as
    /// the internal note, TEXTEND_INTERNALNOTE closes it.
    /// </summary>
    private const string TEXTBEGIN_COMPLETEDNOTE = "<color=#00ff00ff><i>";

    /// <summary>
    /// Instruction line for the plain TextPopup steps, which are the narration popups with no card
    /// to tap.
    /// </summary>
    private const string TEXT_ClickToContinue = "Tap to Continue";
    /// <summary>
    /// Instruction line for the two consecutive TextPopup steps whose target is the quest card
    /// Survive a Meeting with Halaster, where the prompt asks the player to tap that card rather
    /// than the screen.
    /// </summary>
    private const string TEXT_ClickTheCardToContinue = "Tap the Card to Continue";
    /// <summary>
    /// Instruction line for every UserAction EndTurn step. The SetupAction EndTurn steps use the
    /// literal "End Turn" instead, so changing this constant affects only the prompted turns.
    /// </summary>
    private const string TEXT_ClickEndTurn = "Tap the End Turn Button";

    /// <summary>
    /// Script in the order written: twelve SetupAction steps that each state one move (placing an
    /// Agent, playing an intrigue card, picking an opponent, choosing adventurers, buying a
    /// building, ending a turn), then TextPopup and UserAction steps, closed by ExitTutorial. Every
    /// Wait step carries HideAllPopups, and every UserAction step except the last EndTurn is
    /// followed by one. Some narration is repeated in the next step, such as the Halaster quest
    /// completion text and the Waterdeep Harbor and Proselytize pair, so a text edit must be made
    /// in both copies.
    /// </summary>
    public static TutorialStep[] m_TutorialSteps =
    {
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.AssignAgent,
            0,
            (uint)FamiliarType.None,
            2,
            "The Grinning Lion Tavern",
            "Place Agent on Grinning Lion Tavern",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.EndTurn,
            0,
            (uint)FamiliarType.None,
            1,
            LOCALPLAYER_NAME,
            "End Turn",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.AssignAgent,
            0,
            (uint)FamiliarType.None,
            2,
            "Field of Triumph",
            "Place Agent on Field of Triumph",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.EndTurn,
            0,
            (uint)FamiliarType.None,
            1,
            LOCALPLAYER_NAME,
            "End Turn",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.AssignAgent,
            0,
            (uint)FamiliarType.None,
            2,
            "Waterdeep Harbor 3",
            "Place Agent on Waterdeep Harbor 3",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.PlayIntrigue, 
            0,
            (uint)FamiliarType.None,
            6,
            "Inevitable Betrayal",
            "Play Inevitable Betrayal",
            "",
            1, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.SelectOpponent,
            0,
            (uint)FamiliarType.None,
            1,
            "AI Player 1",
            "Select AI Player 1",
            "",
            1, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.SelectAdventurers,
            4415,
            4096u,
            0,
            "",
            "Select Adventurers",
            "",
            3, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.EndTurn,
            0,
            (uint)FamiliarType.None,
            1,
            LOCALPLAYER_NAME,
            "End Turn",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.AssignAgent,
            0,
            (uint)FamiliarType.None,
            2,
            "Builder's Hall",
            "Place Agent on Builder's Hall",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.PurchaseBuilding,
            0,
            (uint)FamiliarType.None,
            2,
            "Shadowdusk Hold",
            "Purchase Shadowdusk Hold",
            "",
            1, 0, null
        ),
        new TutorialStep(
            TutorialStepType.SetupAction,
            0,
            (int)TutorialActionType.EndTurn,
            0,
            (uint)FamiliarType.None,
            1,
            LOCALPLAYER_NAME,
            "End Turn",
            "",
            1, 0, null
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),

        new TutorialStep(
            TutorialStepType.TextPopup,
            0,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",

            /************* Begin Text *************/
            "Undermountain is a vast, multileveled dungeon beneath Mount Waterdeep that once served the crazed " +
            "wizard Halaster as a site for his magical experiments.\n\n" + 
            "Now it is a labyrinthine maze with few refuges for weary adventurers.",
            /************* End Text *************/

            TEXT_ClickToContinue,
            1, 0, 
            new TutorialCallout[] 
            { 
                new TutorialCallout(
                    0,
                    2,
                    2,
                    "Hall of Mirrors", 0, "" ),
                new TutorialCallout(
                    0,
                    2,
                    2,
                    "Entry Well", 0, "" ),
                new TutorialCallout(
                    0,
                    2,
                    2,
                    "The Grim Statue", 0, ""),
            } 
        ),
        new TutorialStep(
            TutorialStepType.TextPopup,
            0,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",

            /************* Begin Text *************/
            "In this tutorial, you will experience and learn the strategy of the resource placement mechanic that is an integral part of the Undermountain expansion.\n\n" + 
            "Additional resource placement is a great source of extra Adventurers or Gold. Resource placement can be used in a few different ways, and we’ll show you how to use this to your advantage.",
            /************* End Text *************/

            TEXT_ClickToContinue,
            1, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)TutorialActionType.AssignAgent,
            0,
            (uint)FamiliarType.None,
            2,

            /************* Begin Prior Round Title *************/
            "The Librarium", 
            /************* End Prior Round Title *************/

            /************* Next Round Title *************/
            "Here we start off in a game that has recently begun. " +
            "Your opponent just purchased " +
            TEXTBEGIN_BUILDINGCARD + "The Librarium" + TEXTEND_BUILDINGCARD + ", and " +
            "you have a need for those 2 " +
            TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD + ", so let’s " +
            "start by assigning an Agent to that building.",
            /************* End Next Round Title *************/

            /******* Instructions Title ********/
            "Assign an Agent",
            /******* End Instructions Title ********/

            4, 0, 
            new TutorialCallout[] 
            { 
                new TutorialCallout(
                    0, 
                    2,
                    2,
                    "The Librarium", 
                    0, "" ),
            } 
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.TextPopup,
            0x01400001u,
            0,
            0,
            (uint)FamiliarType.None,   
            6,

            /************* Begin Prior Round Title *************/
            "Survive a Meeting with Halaster",
            /************* End Prior Round Title *************/

            /************* Next Round Title *************/
            "You've received 2 " +
            TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD + ", and " +
            "now must place a " + TEXTBEGIN_WIZARD + "Wizard" + TEXTEND_WIZARD + " from the supply " +
            "upon any Action Space.\n\n" +
            "One strategy would be to place this " +
            TEXTBEGIN_WIZARD + "Wizard" + TEXTEND_WIZARD + 
            " on the action space you'll take next and gain " +
            "this extra resource, while another would be to place it upon " +
            "a space you'd want your opponent to take." +
            "\n\nLet’s look at your quest " + 
            TEXTBEGIN_QUESTCARD + "Survive a Meeting with Halaster" + TEXTEND_QUESTCARD + 
            " then decide.",
            /************* End Next Round Title *************/

            /******* Instructions Title ********/
            TEXT_ClickTheCardToContinue,
            /******* End Instructions Title ********/

            1, 0, 
            new TutorialCallout[] 
            { 
                new TutorialCallout(
                    0,
                    2,
                    6,
                    "Survive a Meeting with Halaster", 
                    0, "" ),
            } 
        ),
        new TutorialStep(
            TutorialStepType.TextPopup,
            0x80800001u,
            0,
            0,
            (uint)FamiliarType.None,  
            6,
            /************* Begin Prior Round Title *************/
            "Survive a Meeting with Halaster", 
            /************* End Prior Round Title *************/

            /************* Next Round Title *************/
            "You already have the " +
            TEXTBEGIN_CLERIC + "Cleric " + TEXTEND_CLERIC + "and " +
            TEXTBEGIN_FIGHTER + "Fighter" + TEXTEND_FIGHTER +
            " that are required, but to get the maximum Intrigue cards you'll need 2 more " +
            TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD
            + ". ",
            /************* End Next Round Title *************/

            /******* Instructions Title ********/
            TEXT_ClickTheCardToContinue,
            /******* End Instructions Title ********/

            6, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction,
            (uint)TutorialStepFlags.RetainDialogTextures,
            (int)TutorialActionType.AssignFamiliar,
            0,
            (uint)FamiliarType.None,
            2,

            /************* Begin Prior Round Title *************/
            "Blackstaff Tower",
            /************* End Prior Round Title *************/

            /************* Next Round Title *************/
            "Drag the " + 
            TEXTBEGIN_WIZARD + "Wizard" + TEXTEND_WIZARD + 
            " from your Agent Pool like you would" +
            " an Agent to " +
            TEXTBEGIN_BUILDINGCARD + "Blackstaff Tower" + TEXTEND_BUILDINGCARD + ".\n\n" +
            "There is always the risk that someone " +
            "else will take this Action Space before you get a chance, " +
            "but we’re willing to take this risk on your behalf.",
            /************* End Next Round Title *************/

            /******* Instructions Title ********/
            "Place a Wizard",
            /******* End Instructions Title ********/

            6, 0, 
            new TutorialCallout[] 
            { 
                new TutorialCallout(
                    0,
                    2,
                    2,
                    "Blackstaff Tower", 
                    0, ""),
                new TutorialCallout(
                    19, 
                    2,
                    0,
                    "", 0, "")
            } 
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)TutorialActionType.EndTurn,
            0,
            (uint)FamiliarType.None,
            1,
            LOCALPLAYER_NAME,
            "When you see a + on any Action Space, it shows that there are additional resources that will be received " +
            "when Assigning an Agent to these Action Spaces. The tray below the Action Space shows which resources will be received. " +
            "You could complete a quest, but let's hold off for now and end your turn.",
            TEXT_ClickEndTurn,
            3, 0,
            new TutorialCallout[]{
                new TutorialCallout(
                    0,
                    2,
                    2,
                    "Blackstaff Tower", 0, "") }
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)TutorialActionType.AssignAgent,
            0,
            (uint)FamiliarType.None,
            2,

            /************* Begin Prior Round Title *************/
            "Blackstaff Tower", 
            /************* End Prior Round Title *************/

            /************* Next Round Title *************/
            "Luckily for you, your opponent's agendas differ from your own this round.\n\n" +   
            "Assign an Agent to " +
            TEXTBEGIN_BUILDINGCARD + "Blackstaff Tower" + TEXTEND_BUILDINGCARD +
            " and take the " + 
            TEXTBEGIN_WIZARD + "Wizard" + TEXTEND_WIZARD + 
            " it offers along with the one you placed last turn.",
            /************* End Next Round Title ***************/

            /******* Instructions Title ********/
            "Assign an Agent",
            /******* End Instructions Title ********/
            2, 0, 
            new TutorialCallout[] 
            { 
                new TutorialCallout(
                    0, 
                    2,
                    2,
                    "Blackstaff Tower",
                    0, "" )
            } 
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)TutorialActionType.CompleteQuest,
            0,
            (uint)FamiliarType.None,
            6,

            /************* Begin Prior Round Title *************/
            "Survive a Meeting with Halaster", 
            /************* End Prior Round Title *************/

            /************* Next Round Title *************/
            "Complete " + 
            TEXTBEGIN_QUESTCARD + "Survive a Meeting with Halaster" + TEXTEND_QUESTCARD + 
            " and choose to return a " +
            TEXTBEGIN_ROGUE + "Rogue" + TEXTEND_ROGUE + 
            " and 3 " + 
            TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD + 
            " as your choice of any 4 Adventurers. We will need that fourth " +
            TEXTBEGIN_WIZARD + "Wizard" + TEXTEND_WIZARD + " later.",
            /************* End Next Round Title ***************/

            /******* Instructions Title ********/
            "Complete a Quest",
            /******* End Instructions Title ********/

            9, 0, null
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)(TutorialStepFlags.HideAllPopups | TutorialStepFlags.RetainDialogTextures),
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),

        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)TutorialActionType.SelectAdventurers,
            16399,
            19u,

            0,
            "",

            /************* Next Round Title *************/
            "Complete " + 
            TEXTBEGIN_QUESTCARD + "Survive a Meeting with Halaster" + TEXTEND_QUESTCARD + 
            " and choose to return 3 " +
            TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD +
            " and a " +
            TEXTBEGIN_ROGUE + "Rogue" + TEXTEND_ROGUE + 
            " as your choice of any 4 Adventurers. We will need that fourth " +
            TEXTBEGIN_WIZARD + "Wizard" + TEXTEND_WIZARD + " later.",
            /************* End Next Round Title ***************/

            /******* Instructions Title ********/
            "Select Adventurers",
            /******* End Instructions Title ********/

            11, 0, null
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",

            "",

            "",
            0, 0, null
        ),

        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)TutorialActionType.EndTurn,
            0,
            (uint)FamiliarType.None,
            1,
            LOCALPLAYER_NAME,
            "Finally, end your turn.",
            TEXT_ClickEndTurn,
            8, 0, null
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction,
            0x01000000u,
            (int)TutorialActionType.AssignAgent,
            0,
            (uint)FamiliarType.None,
            2,
            
            /************* Begin Prior Round Title *************/
            "Waterdeep Harbor 2", 
            /************* End Prior Round Title ***************/
            
            /************* Next Round Title *************/
            "In your Active Quest tray, you have the Skullduggery " +
            "Quest " +
            TEXTBEGIN_QUESTCARD + "Unleash Crime Spree" + TEXTEND_QUESTCARD +
            " which you could complete if you had " +
            "a " +
            TEXTBEGIN_CLERIC + "Cleric" + TEXTEND_CLERIC + 
            ". Assign your last Agent to " +
            TEXTBEGIN_BUILDINGCARD + "Waterdeep Harbor" + TEXTEND_BUILDINGCARD +
            " and play the" +
            "\nIntrigue card " + 
            TEXTBEGIN_INTRIGUECARD + "Proselytize" + TEXTEND_INTRIGUECARD +
            ".",
            /************* End Next Round Title ************/
            
            /******* Instructions Title ********/
            "Assign an Agent",
            /******* End Instructions Title ********/

            2, 0, 
            new TutorialCallout[] 
            { 
                new TutorialCallout(
                    0, 
                    2,
                    6,
                    "Unleash Crime Spree", 0, ""),
                new TutorialCallout(
                    0,
                    2,
                    2,
                    "Waterdeep Harbor 2", 0, ""),
            } 
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)TutorialActionType.PlayIntrigue,
            0,
            (uint)FamiliarType.None,
            6,

            /************* Begin Prior Round Title *************/
            "Proselytize",
            /************* End Prior Round Title *************/

            /************* Next Round Title *************/
            "In your Active Quest tray, you have the Skullduggery " +
            "Quest " +
            TEXTBEGIN_QUESTCARD + "Unleash Crime Spree" + TEXTEND_QUESTCARD +
            " which you could complete if you had " +
            "a " +
            TEXTBEGIN_CLERIC + "Cleric" + TEXTEND_CLERIC +
            ".\n\nAssign your last Agent to " +
            TEXTBEGIN_BUILDINGCARD + "Waterdeep Harbor" + TEXTEND_BUILDINGCARD +
            " and play the Intrigue card " +
            TEXTBEGIN_INTRIGUECARD + "Proselytize" + TEXTEND_INTRIGUECARD +
            ".",
            /************* End Next Round Title *************/

            /******* Instructions Title ********/
            "Play an Intrigue Card",
            /******* End Instructions Title ********/

            13, 0, null
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups | 0x20000000u,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),

        new TutorialStep(
            TutorialStepType.TextPopup,
            0,
            (int)TutorialActionType.PlaceFamiliar,
            0,
            (uint)FamiliarType.None,
            0,
            "",

            /************* Begin Text *************/
            "Now you have everything to complete your Quest, " +
            "but first you'll need to place a " +
            TEXTBEGIN_CLERIC + "Cleric" + TEXTEND_CLERIC +
            " from the supply upon an action space. ",
            /************* End Text *************/

            TEXT_ClickToContinue,
            10, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)TutorialActionType.PlaceFamiliar,
            0,
            (uint)FamiliarType.None,
            2,

            /************* Begin Prior Round Title *************/
            "Shadowdusk Hold", 
            /************* End Prior Round Title ***************/
            
            /************* Next Round Title *************/
            "Let's see if we can't tempt AI Player 1, who seemingly needs a " +
            TEXTBEGIN_CLERIC + "Cleric " + TEXTEND_CLERIC +
            ", into using your building. " +
            "If they do, your quest could potentially be worth 22 victory points instead of 12. " +  
            "Place the " +
            TEXTBEGIN_CLERIC + "Cleric" + TEXTEND_CLERIC +
            " on " +
            TEXTBEGIN_BUILDINGCARD + "Shadowdusk Hold" + TEXTEND_BUILDINGCARD +
            ". ",
            /************* End Next Round Title ***************/

            /******* Instructions Title ********/
            "Place a Cleric",
            /******* End Instructions Title ********/

            3, 0, 
            new TutorialCallout[] 
            { 
                new TutorialCallout(
                    0, 
                    2,
                    2,
                    "Shadowdusk Hold",
                    0, ""),
                new TutorialCallout(
                    19, 
                    2,
                    0,
                    "", 0, "")
            } 
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),

        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)(TutorialActionType.EndTurn),
            0,
            (uint)FamiliarType.None,
            1,
            LOCALPLAYER_NAME,
            "You could complete the quest, but let's try to\n" +
            "get more " +
            TEXTBEGIN_ROGUE + "Rogues" + TEXTEND_ROGUE +
            " for more Victory Points.\n\n" +
            "Go ahead and end your turn.",
            TEXT_ClickEndTurn,

            3, 0, null
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.TextPopup,
            0,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",

            /************* Begin Text *************/
            "Never underestimate greed as a motive.\n\n" +
            "Now to see what AI Player 2 will do...",
            /************* End Text ***************/
            TEXT_ClickToContinue,
            5, 0, null
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction, 
            0,
            (int)TutorialActionType.AssignAgent,
            0,
            (uint)FamiliarType.None,
            2,

            /************* Begin Prior Round Title *************/
            "Cliffwatch Inn C",
            /************* End Prior Round Title ***************/

            /************* Next Round Title *************/
            "They did what we would have done, but there are " +
            "still a few options to get another " +
            TEXTBEGIN_ROGUE + "Rogue" + TEXTEND_ROGUE +
            ". Even though you may be tempted to take the Quest " +
            TEXTBEGIN_QUESTCARD + "Deal With the Black Viper" + TEXTEND_QUESTCARD +
            ", assign your agent to the 3rd action space of " +
            TEXTBEGIN_BUILDINGCARD + "Cliffwatch Inn" + TEXTEND_BUILDINGCARD +
            " to take the placed " +
            TEXTBEGIN_ROGUE + "Rogue" + TEXTEND_ROGUE +
            ".",
            /************* End Next Round Title ***************/

            /******* Instructions Title ********/
            "Assign an Agent",
            /******* End Instructions Title ********/

            3, 0, 
            new TutorialCallout[] 
            { 
                new TutorialCallout(
                    0, 
                    2,
                    2,
                    "Cliffwatch Inn C",
                    0, "" )
            } 
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction, 
            0,
            (int)TutorialActionType.TakeQuestCard,
            0,
            (uint)FamiliarType.None,
            6,

            /************* Begin Prior Round Title *************/
            "Break into Blackstaff Tower",
            /************* End Prior Round Title ***************/

            /************* Next Round Title *************/
            "By resetting the quests, you got the better end\nof the deal. Take " +
            TEXTBEGIN_QUESTCARD + "Break into Blackstaff Tower" + TEXTEND_QUESTCARD +
            ". ",
            /************* End Next Round Title ***************/

            /******* Instructions Title ********/
            "Take a Quest",
            /******* End Instructions Title ********/

            9, 0, null
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        ),
        new TutorialStep(
            TutorialStepType.UserAction, 
            0,
            (int)TutorialActionType.CompleteQuest,
            0,
            (uint)FamiliarType.None,
            6,

            /************* Begin Prior Round Title *************/
            "Unleash Crime Spree",
            /************* End Prior Round Title ***************/

            /************* Next Round Title *************/
            "Now complete the " +
            TEXTBEGIN_QUESTCARD + "Unleash Crime Spree" + TEXTEND_QUESTCARD +
            " quest." +
            "\n\nReturn 4 " +
            TEXTBEGIN_ROGUE + "Rogues" + TEXTEND_ROGUE +
            " to gain 10 Victory Points.",
            /************* End Next Round Title ***************/

            /******* Instructions Title ********/
            "Complete a Quest",
            /******* End Instructions Title ********/

            9, 0, null
        ),

        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",

            "",

            "",
            0, 0, null
        ),
        
        new TutorialStep(
            TutorialStepType.UserAction, 
            0,
            (int)TutorialActionType.SelectReturnedAdventurers,
            13,
            (uint)FamiliarType.None,
            0,
            "",

            /************* Next Round Title *************/
            "Now complete the " +
            TEXTBEGIN_QUESTCARD + "Unleash Crime Spree" + TEXTEND_QUESTCARD +
            " quest." +
            "\n\nReturn 4 " +
            TEXTBEGIN_ROGUE + "Rogues" + TEXTEND_ROGUE +
            " to gain 10 Victory Points.",
            /************* End Next Round Title ***************/

            /******* Instructions Title ********/
            "",
            /******* End Instructions Title ********/

            8, 0, null
        ),
        new TutorialStep(
            TutorialStepType.Wait,
            (uint)TutorialStepFlags.HideAllPopups,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",

            "",

            "",
            0, 0, null
        ),

        new TutorialStep(
            TutorialStepType.UserAction,
            0,
            (int)TutorialActionType.EndTurn,
            0,
            (uint)FamiliarType.None,
            1,
            LOCALPLAYER_NAME,
            "With these new tricks you should have little trouble navigating the " +
            "depths of Undermountain. Just take care on how deep you wander, for " +
            "you may end up in Skullport... The Port of Shadows.",
            TEXT_ClickEndTurn,
            9, 0, null
        ),
        new TutorialStep(
            TutorialStepType.ExitTutorial,
            0,
            0,
            0,
            (uint)FamiliarType.None,
            0,
            "",
            "",
            "",
            0, 0, null
        )
    };
}
