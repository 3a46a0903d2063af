/// <summary>
/// Defines one tutorial script as a single public static array of TutorialStep entries, with
/// private string constants used only to build that array's messages and target names. The script
/// first replays three rounds of setup moves. It then walks the player through the first Cliffwatch
/// Inn space, popups about the Lord Khelben Arunsun and his bonus Quest types, and taking
/// Domesticate Owlbears. Next the player recruits a Cleric at The Plinth, completes that Quest, and
/// takes Study the Illusk Arch from the second Cliffwatch Inn space. The script ends by offering to
/// continue and then exiting.
/// </summary>
public class TutorialSteps2
{
#pragma warning disable CA1802 // Use 'readonly' modifier
    /// <summary>
    /// Target name given to every END_TURN step in the array, both the setup entries whose comments
    /// mark a bot's turn ending and the player's own End Turn steps, so changing it retargets all
    /// of them at once.
    /// </summary>
    private const string LOCALPLAYER_NAME = "Player";
    /// <summary>
    /// Each TEXTBEGIN_/TEXTEND_ pair wraps a name in rich-text color and bold tags and closes them
    /// in reverse order. For example, TEXTBEGIN_BUILDINGCARD+"The Plinth"+TEXTEND_BUILDINGCARD
    /// gives "&lt;color=#ff9191ff&gt;&lt;b&gt;The Plinth&lt;/b&gt;&lt;/color&gt;". A begin used
    /// without its matching end would leave the color and bold running past the name, so the two
    /// are always concatenated around the name together.
    /// </summary>
    private const string TEXTBEGIN_KEYWORD = "<color=#6fff56ff><b>";
    private const string TEXTEND_KEYWORD = "</b></color>";
    private const string TEXTBEGIN_BUILDINGCARD = "<color=#ff9191ff><b>";
    private const string TEXTEND_BUILDINGCARD = "</b></color>";
    private const string TEXTBEGIN_QUESTCARD = "<color=#21ffc3ff><b>";
    private const string TEXTEND_QUESTCARD = "</b></color>";
    /// <summary>
    /// Intrigue card names take this pair, as in the Call for Adventurers line of the last End Turn
    /// step.
    /// </summary>
    private const string TEXTBEGIN_INTRIGUECARD = "<color=#ffc311ff><b>";
    private const string TEXTEND_INTRIGUECARD = "</b></color>";
    /// <summary>
    /// Adventurer classes each get their own pair; here the Cleric pair marks the Adventurer The
    /// Plinth supplies for Domesticate Owlbears.
    /// </summary>
    private const string TEXTBEGIN_CLERIC = "<color=#b9f5ffff><b>";
    private const string TEXTEND_CLERIC = "</b></color>";
    private const string TEXTBEGIN_FIGHTER = "<color=#ffb240ff><b>";
    private const string TEXTEND_FIGHTER = "</b></color>";
    private const string TEXTBEGIN_ROGUE = "<color=#ffdc98ff><b>";
    private const string TEXTEND_ROGUE = "</b></color>";
    private const string TEXTBEGIN_WIZARD = "<color=#e08bffff><b>";
    private const string TEXTEND_WIZARD = "</b></color>";
    /// <summary>
    /// The note pairs use italic instead of bold, so the end tag closes &lt;/i&gt; before
    /// &lt;/color&gt;.
    /// </summary>
    private const string TEXTBEGIN_INTERNALNOTE = "<color=#ff00ffff><i>";
    private const string TEXTEND_INTERNALNOTE = "</i></color>";
    /// <summary>
    /// Opens the same kind of italic colored span as the internal note; any text started with it
    /// needs its own closing &lt;/i&gt;&lt;/color&gt; written out, since no end constant sits
    /// beside it.
    /// </summary>
    private const string TEXTBEGIN_COMPLETEDNOTE = "<color=#00ff00ff><i>";

    /// <summary>
    /// Short prompts passed as the argument right after a step's message. Steps that don't use one
    /// pass a literal such as "Assign an Agent" or "Tap your Avatar", so rewording a constant here
    /// changes only the steps that reference it.
    /// </summary>
    private const string TEXT_ClickToContinue = "Tap to Continue";
    private const string TEXT_ClickTheCardToContinue = "Tap the Card to Continue";
    private const string TEXT_ClickYourAvatar = "Tap your Avatar";
    private const string TEXT_ClickEndTurn = "Tap the End Turn Button";


    /// <summary>
    /// Entries are laid out in play order, as the round comments mark them. SetupAction entries
    /// come first and carry plain text, while UserAction entries name the building space or card
    /// that their SelectionHint applies to. Most UserAction steps are followed by a Wait with
    /// HideAllPopups, and the array closes with a ContinuePrompt and then ExitTutorial. The
    /// TutorialSteps3 script replays this file's setup entries and the player's moves here as its
    /// own setup, so a change to a move here calls for the same change there to keep both tutorials
    /// on the same position.
    /// </summary>
    public static TutorialStep[] m_TutorialSteps = {

        // =======================    0    Round 1 Bot set up action    ============================
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Blackstaff Tower", "Place Agent on Blackstaff Tower"),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "End Turn"), //   ==========  Bot $BOT_2 ends Turn
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Field of Triumph", "Place Agent on Field of Triumph"),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "End Turn"), //  ==========  Bot $BOT_3 ends Turn

        // =======================    Round 2 Bot set up action    ============================
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Grinning Lion Tavern", "Place Agent on The Grinning Lion Tavern"),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Safeguard Eltorchul Mage", "Complete Safeguard Eltorchul Mage", "", 1), // Complete it and go to next turn
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "End Turn"), // End turn $BOT

        // =======================     Round 3 "BARKEEP RETURNED" BOT Set up  ============================
        new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),

		// Round 3, Step 1     Cliffwatch Inn, 1st Action Space 
		new TutorialStep(TutorialStepType.UserAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn A", TEXTBEGIN_BUILDINGCARD+"Cliffwatch Inn"+TEXTEND_BUILDINGCARD+" has 3 action spaces instead of the usual one. Each space allows you to take 1 Quest card. However, each action space has a different effect;\n\nThe 1st gives you 2 Gold, the 2nd a random Intrigue card, and the 3rd replaces all the Quests with new Quests then you choose one. Assign an Agent to the 1st Space.", "Assign an Agent", 12, 0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 2, 2, "Cliffwatch Inn A") }),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),                    

		new TutorialStep(TutorialStepType.TextPopup, 4194305, 0, 0, 0, 6, "Khelben Arunsun, The Blackstaff", "Each Quest has a Quest Type listed above its picture.\nMost Lords give bonus Victory Points at the end of the game for each Quest completed of a certain type.\n\nBefore choosing a Quest, let's examine our Lord\nto find out what gives us bonus Victory Points.","Tap your Avatar",3,0, new TutorialCallout[] { new TutorialCallout(6, 1, 0) }),

        new TutorialStep(TutorialStepType.TextPopup, 2155872257 ,0,0,0,6, "Khelben Arunsun, The Blackstaff", "You are Lord Khelben Arunsun, The Blackstaff! At the end of the game Khelben grants bonus Victory Points for each completed Arcana and Warfare Quest.\n\nActive Quests of these types will display the icon of a Masked Lord while in the Active Quest tray.", TEXT_ClickTheCardToContinue,6, 0),

        new TutorialStep(TutorialStepType.UserAction, 0,SelectionHint.SELECT_OFFEREDQUEST, 0, 0 ,6 , "Domesticate Owlbears", "Since your Lord receives a bonus for completing Arcana Quests, take " + TEXTBEGIN_QUESTCARD + "Domesticate Owlbears" + TEXTEND_QUESTCARD + " from the available Quests. Drag and drop " + TEXTBEGIN_QUESTCARD + "Domesticate Owlbears" + TEXTEND_QUESTCARD + " into the Acquire Quest Tray.", "Take a Quest",9,0),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),

        new TutorialStep(TutorialStepType.UserAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "Click the End Turn button to confirm your\nchoices and complete your current turn.", TEXT_ClickEndTurn,8),
        new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),  

		new TutorialStep(TutorialStepType.UserAction, 0,SelectionHint.ASSIGN_WORKER, 0, 0 ,2 , "The Plinth", "Assign an Agent to "+TEXTBEGIN_BUILDINGCARD+"The Plinth"+TEXTEND_BUILDINGCARD+" to recruit a "+TEXTBEGIN_CLERIC+"Cleric"+TEXTEND_CLERIC+" so you can complete "+TEXTBEGIN_QUESTCARD+"Domesticate Owlbears"+TEXTEND_QUESTCARD+".", "Assign an Agent",4,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 2, 2, "The Plinth") }),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),

		new TutorialStep(TutorialStepType.UserAction, 0,SelectionHint.COMPLETE_QUEST, 0, 0 ,6 , "Domesticate Owlbears", "You can now complete the Quest "+TEXTBEGIN_QUESTCARD+"Domesticate Owlbears"+TEXTEND_QUESTCARD+". Drag and drop "+TEXTBEGIN_QUESTCARD+"Domesticate Owlbears"+TEXTEND_QUESTCARD+"\nonto the Complete Quest tray to complete it.", "Complete a Quest",9,0),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),

        new TutorialStep(TutorialStepType.UserAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "Click the End Turn button to confirm your\nchoices and complete your current turn.", TEXT_ClickEndTurn,8),
        new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),  

        // Round 4, Step 2    Cliffwatch Inn, 2nd Action Space 
		new TutorialStep(TutorialStepType.UserAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn B", "Assign an Agent to the 2nd space at "+TEXTBEGIN_BUILDINGCARD+"Cliffwatch Inn\n"+TEXTEND_BUILDINGCARD+"and take the Arcana Quest "+TEXTBEGIN_QUESTCARD+"Study The Illusk Arch"+TEXTEND_QUESTCARD+".", "Assign an Agent",9,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 2, 2, "Cliffwatch Inn B") }),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),

		new TutorialStep(TutorialStepType.UserAction, 0,SelectionHint.SELECT_OFFEREDQUEST, 0, 0 ,6 , "Study the Illusk Arch", "Assign an Agent to the 2nd space at "+TEXTBEGIN_BUILDINGCARD+"Cliffwatch Inn\n"+TEXTEND_BUILDINGCARD+"and take the Arcana Quest "+TEXTBEGIN_QUESTCARD+"Study The Illusk Arch"+TEXTEND_QUESTCARD+".","Take a Quest",9,0),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),
		
        new TutorialStep(TutorialStepType.UserAction, 268435456,SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "By placing an Agent in the 2nd Action space at "+TEXTBEGIN_BUILDINGCARD+"Cliffwatch Inn"+TEXTEND_BUILDINGCARD+", you've also\nreceived the Intrigue card\n"+TEXTBEGIN_INTRIGUECARD+"Call for Adventurers"+TEXTEND_INTRIGUECARD+".\n\nIntrigue cards can be played by assigning an Agent to "+TEXTBEGIN_BUILDINGCARD+"Waterdeep Harbor"+TEXTEND_BUILDINGCARD+". We'll cover that and more in the next tutorial.", TEXT_ClickEndTurn,6,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 2, 6, "Call for Adventurers") }),

        new TutorialStep(TutorialStepType.ContinuePrompt, 536870912,0, 3, 0, 0, "", "End of Round 2:\n\nWould you like to continue\nto the next tutorial?\t", "", 8),

        new TutorialStep(TutorialStepType.ExitTutorial),

    };


}
