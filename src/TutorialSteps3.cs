/// <summary>
/// Scripts a tutorial that picks up where the TutorialSteps2 script stops: the array first replays
/// five rounds of setup moves, then teaches buying Buildings and playing Intrigue cards. The player
/// collects Gold at Aurora's Realms Shop and reads popups on a Building's cost, effects and owner
/// benefits. The player then buys Fetlock Court at Builder's Hall and plays Call for Adventurers at
/// Waterdeep Harbor. That Agent is reassigned to Fetlock Court, and the player completes the Plot
/// Quest Study the Illusk Arch before a continue prompt and exit. Every step lives in the one
/// public static array, which the private constants feed.
/// </summary>
public class TutorialSteps3
{
    /// <summary>
    /// Target name passed to every END_TURN step below, whether the step is a replayed setup move
    /// or the player's own End Turn.
    /// </summary>
    private const string LOCALPLAYER_NAME = "Player";
    /// <summary>
    /// Begin and end constants are concatenated around a name to color and embolden it inside a
    /// message. For example, TEXTBEGIN_QUESTCARD+"Study the Illusk Arch"+TEXTEND_QUESTCARD yields
    /// "&lt;color=#21ffc3ff&gt;&lt;b&gt;Study the Illusk Arch&lt;/b&gt;&lt;/color&gt;". The end
    /// tags close in the reverse order of the begin tags, so pairs must stay matched.
    /// </summary>
    private const string TEXTBEGIN_KEYWORD = "<color=#6fff56ff><b>";
    private const string TEXTEND_KEYWORD = "</b></color>";
    /// <summary>
    /// Building names, from fixed spaces such as Waterdeep Harbor to purchasable Buildings such as
    /// Fetlock Court, are wrapped with this pair, several times within one message in the Builder's
    /// Hall and Waterdeep Harbor steps.
    /// </summary>
    private const string TEXTBEGIN_BUILDINGCARD = "<color=#ff9191ff><b>";
    private const string TEXTEND_BUILDINGCARD = "</b></color>";
    /// <summary>
    /// Quest titles use this pair; the Select Adventurers message marks Study the Illusk Arch with
    /// it to tie the Cleric and Wizard counts to that Quest.
    /// </summary>
    private const string TEXTBEGIN_QUESTCARD = "<color=#21ffc3ff><b>";
    private const string TEXTEND_QUESTCARD = "</b></color>";
    /// <summary>
    /// Wraps Call for Adventurers in the Play Intrigue and Select Adventurers messages.
    /// </summary>
    private const string TEXTBEGIN_INTRIGUECARD = "<color=#ffc311ff><b>";
    private const string TEXTEND_INTRIGUECARD = "</b></color>";
    /// <summary>
    /// Class pairs let one message highlight each Adventurer count separately; the Tower of Luck
    /// rewards read as 1 Cleric and 2 Rogues, each in its own class markup.
    /// </summary>
    private const string TEXTBEGIN_CLERIC = "<color=#b9f5ffff><b>";
    private const string TEXTEND_CLERIC = "</b></color>";
    private const string TEXTBEGIN_FIGHTER = "<color=#ffb240ff><b>";
    private const string TEXTEND_FIGHTER = "</b></color>";
    private const string TEXTBEGIN_ROGUE = "<color=#ffdc98ff><b>";
    private const string TEXTEND_ROGUE = "</b></color>";
    /// <summary>
    /// The Select Adventurers message asks for 1 Cleric and 2 Wizards in total but has the player
    /// take one Wizard there; the Fetlock Court reassignment message then supplies the reason for
    /// the additional Wizard.
    /// </summary>
    private const string TEXTBEGIN_WIZARD = "<color=#e08bffff><b>";
    private const string TEXTEND_WIZARD = "</b></color>";
    /// <summary>
    /// Note pairs swap bold for italic, so the end tag closes &lt;/i&gt; before &lt;/color&gt;.
    /// </summary>
    private const string TEXTBEGIN_INTERNALNOTE = "<color=#ff00ffff><i>";
    private const string TEXTEND_INTERNALNOTE = "</i></color>";
    /// <summary>
    /// Opens an italic colored span like the internal note; text begun with it must be closed with
    /// &lt;/i&gt;&lt;/color&gt; written out, as it has no end constant beside it.
    /// </summary>
    private const string TEXTBEGIN_COMPLETEDNOTE = "<color=#00ff00ff><i>";

    /// <summary>
    /// Prompt for popups that explain a rule, such as Builder's Hall purchases, a Building's cost
    /// and center text, or Waterdeep Harbor reassignment.
    /// </summary>
    private const string TEXT_ClickToContinue = "Tap to Continue";
    /// <summary>
    /// Prompt for popups centered on one named card, used on the Tower of Luck owner-benefit popup
    /// and the Study the Illusk Arch Plot Quest popup.
    /// </summary>
    private const string TEXT_ClickTheCardToContinue = "Tap the Card to Continue";
    /// <summary>
    /// Every UserAction END_TURN step pairs this prompt with the same two-line message about
    /// confirming choices.
    /// </summary>
    private const string TEXT_ClickEndTurn = "Tap the End Turn Button";


    /// <summary>
    /// Up to the Round 5 Setup comment, the SetupAction entries repeat the TutorialSteps2 script's
    /// moves. That means its seven opening setup entries, then the player's moves there: Cliffwatch
    /// Inn A and Domesticate Owlbears, The Plinth and completing that Quest, then Cliffwatch Inn B
    /// and Study the Illusk Arch, each round ending with End Turn. A change to those moves calls
    /// for the same change here. After that, most UserAction steps are followed by a HideAllPopups
    /// Wait; the step after completing the Plot Quest passes a numeric flag value instead. The
    /// array closes with a ContinuePrompt and ExitTutorial.
    /// </summary>
    public static TutorialStep[] m_TutorialSteps = {
		// Round 1 Setup
		// =======================    0    Round 1 Bot set up action    ============================
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Blackstaff Tower", "Place Agent on Blackstaff Tower"),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "End Turn"), //   ==========  Bot $BOT_2 ends Turn
		
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Field of Triumph", "Place Agent on Field of Triumph"),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "End Turn"), //  ==========  Bot $BOT_3 ends Turn

		// Round 2 Setup
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Grinning Lion Tavern", "Place Agent on The Grinning Lion Tavern"),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Safeguard Eltorchul Mage", "Complete Safeguard Eltorchul Mage", "",1),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "End Turn"), 
		
		// Round 3 Setup
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn A", "Place Agent on Cliffwatch Inn A", "Assign an Agent", 1),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Domesticate Owlbears", "Take Domesticate Owlbears", "", 1),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "End Turn", "", 1),

		// Round 4 Setup
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Plinth", "Place Agent on Cliffwatch Inn A", "", 1),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Domesticate Owlbears", "Complete Domesticate Owlbears", "", 1),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "End Turn", "", 1),
		
		// Round 5 Setup
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn B", "Place Agent on Cliffwatch Inn B", "", 1),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Study the Illusk Arch", "Take Study The Illusk Arch", "", 1),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "End Turn", "", 1),
		
		// Wait until the player presses "Tap to Continue" on the intro screen that details this tutorial's goal.
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),

		new TutorialStep(TutorialStepType.UserAction,0,SelectionHint.ASSIGN_WORKER,0,0,2, "Aurora's Realms Shop", "Let's purchase a building. All buildings cost a certain amount of Gold that we must spend from our Tavern.\n\nAssign an Agent to "+TEXTBEGIN_BUILDINGCARD+"Aurora's Realms Shop"+TEXTEND_BUILDINGCARD+" to collect 4 Gold.","Assign an Agent",4,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 2, 2, "Aurora's Realms Shop") }),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),                    
		new TutorialStep(TutorialStepType.UserAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "Click the End Turn button to confirm your\nchoices and complete your current turn.", TEXT_ClickEndTurn,8),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),

		new TutorialStep(TutorialStepType.TextPopup,0,0,0,0,0, "","Assigning an Agent to the "+TEXTBEGIN_BUILDINGCARD+"Builder's Hall"+TEXTEND_BUILDINGCARD+" allows players to purchase new Buildings, which adds a new action to the game.\n\nAt the start of each round, 1 Victory Point is added to each available Building that is awarded to the player who purchases them.\n\nLet's examine the available Buildings.",TEXT_ClickToContinue,1,0, new TutorialCallout[]{ 
			new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 1, 2, "Fetlock Court", 1),
			new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 1, 2, "House of Wonder", 1),
			new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 1, 2, "The Tower of Luck", 1)}),

		new TutorialStep(TutorialStepType.TextPopup,2148532224,0,0,0,6, "The Tower of Luck", "The upper left corner lists the Building's cost in Gold. Once purchased, a building is added to the right side of the map and becomes available for any player to assign their Agents to.\n\nThe player's faction is added to the Building to designate the Owner. A player may only own a total of 9 Buildings.",TEXT_ClickToContinue,6,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 7, 2, "The Tower of Luck",2,"Log") }),
		new TutorialStep(TutorialStepType.TextPopup,2148532224,0,0,0,6, "The Tower of Luck", "The center lists any special instructions as well as the rewards a player would receive by assigning their Agent to it.\n\nA player assigning their Agent to this Building would receive 1 "+TEXTBEGIN_CLERIC+"Cleric"+TEXTEND_CLERIC+" and 2 "+TEXTBEGIN_ROGUE+"Rogues"+TEXTEND_ROGUE+".",TEXT_ClickToContinue,6,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 8, 2, "The Tower of Luck",3,"Log") }),
		new TutorialStep(TutorialStepType.TextPopup,2156920833,0,0,0,6, "The Tower of Luck", "The bottom lists the Owner Benefits. Any time a player other than the Building's Owner assigns an Agent to it, the Owner will receive the listed Owner Benefits.\n\nFor this Building, the Owner could choose to receive either a "+TEXTBEGIN_CLERIC+"Cleric"+TEXTEND_CLERIC+" or a "+TEXTBEGIN_ROGUE+"Rogue"+TEXTEND_ROGUE+".",TEXT_ClickTheCardToContinue,6,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 9, 2, "The Tower of Luck",4,"Log") }),

		// Round 2, Step 1   Build new Building "Fetlock Court"
		new TutorialStep(TutorialStepType.UserAction,0,SelectionHint.ASSIGN_WORKER,0,0, 2,"Builder's Hall", "Assign an Agent to the "+TEXTBEGIN_BUILDINGCARD+"Builder's Hall"+TEXTEND_BUILDINGCARD+" and purchase "+TEXTBEGIN_BUILDINGCARD+"Fetlock Court"+TEXTEND_BUILDINGCARD+". \n\nYou will gain 3 Victory Points.", "Assign an Agent",10,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 2,2, "Builder's Hall") }),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),
		new TutorialStep(TutorialStepType.UserAction,0,SelectionHint.SELECT_BUILDING_TOBUILD,0,0, 2,"Fetlock Court", "Assign an Agent to the "+TEXTBEGIN_BUILDINGCARD+"Builder's Hall"+TEXTEND_BUILDINGCARD+" and purchase "+TEXTBEGIN_BUILDINGCARD+"Fetlock Court"+TEXTEND_BUILDINGCARD+". \n\nYou will gain 3 Victory Points.","Purchase a Building",10,0),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),
		new TutorialStep(TutorialStepType.UserAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "Click the End Turn button to confirm your\nchoices and complete your current turn.", TEXT_ClickEndTurn,8),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),                    

		// Round 3, Step 1   Play Intrigue Call for Adventures and select 1 Clergy and 1 Wizard
		new TutorialStep(TutorialStepType.UserAction,0,SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Waterdeep Harbor 1", TEXTBEGIN_BUILDINGCARD+"Waterdeep Harbor"+TEXTEND_BUILDINGCARD+" has three Action Spaces. By assigning an Agent to "+TEXTBEGIN_BUILDINGCARD+"Waterdeep Harbor"+TEXTEND_BUILDINGCARD+", you are required to play an Intrigue card.\n\nIf you don't have an Intrigue card, you'll be unable to assign an Agent there.", "Assign an Agent",2,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 2,2, "Waterdeep Harbor 1") }),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),
		new TutorialStep(TutorialStepType.UserAction,0,SelectionHint.PLAY_INTRIGUE, 0, 0, 6, "Call for Adventurers", "Play the Intrigue card\n"+TEXTBEGIN_INTRIGUECARD+"Call for Adventurers"+TEXTEND_INTRIGUECARD+".\n\nDrag and drop "+TEXTBEGIN_INTRIGUECARD+"Call for Adventurers"+TEXTEND_INTRIGUECARD+" onto the Play Intrigue Tray.", "Play an Intrigue Card",13,0),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),
		
		new TutorialStep(TutorialStepType.UserAction,0,SelectionHint.SELECT_ADVENTURERS, 8223, 4097,0, "", TEXTBEGIN_INTRIGUECARD+"Call for Adventurers"+TEXTEND_INTRIGUECARD+" allows you to recruit any 2 Adventurers, while your opponents get to select any 1 Adventurer. You only need 1 "+TEXTBEGIN_CLERIC+"Cleric"+TEXTEND_CLERIC+" and 2 "+TEXTBEGIN_WIZARD+"Wizards"+TEXTEND_WIZARD+" to complete the Quest "+TEXTBEGIN_QUESTCARD+"Study the Illusk Arch"+TEXTEND_QUESTCARD+". Take a "+TEXTBEGIN_CLERIC+"Cleric"+TEXTEND_CLERIC+" and a "+TEXTBEGIN_WIZARD+"Wizard"+TEXTEND_WIZARD+" by dragging and dropping them upon the cubes with the \"?\" symbol.", "Select Adventures",11,0),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),

		new TutorialStep(TutorialStepType.UserAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "Click the End Turn button to confirm your\nchoices and complete your current turn.", TEXT_ClickEndTurn,8),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),                    

		new TutorialStep(TutorialStepType.TextPopup,0,0,0,0,0, "","After all Agents have been assigned in the round, each player with an Agent in "+TEXTBEGIN_BUILDINGCARD+"Waterdeep Harbor"+TEXTEND_BUILDINGCARD+" must reassign their Agents to another Action Space.\n\n" 
			+ "The player whose Agent occupies the Action Space labeled \"1\" reassigns first, followed by the Agent in \"2\" then \"3.\" You cannot reassign an Agent back into "+TEXTBEGIN_BUILDINGCARD+"Waterdeep Harbor"+TEXTEND_BUILDINGCARD+"."
			, TEXT_ClickToContinue,6,0),

		// Round 4, Step 1   Move the Agent to a different Action Space and gain the additional adventurers needed to complete the Quest "Study the Illusk Arch"
		new TutorialStep(TutorialStepType.UserAction,0,SelectionHint.ASSIGN_WORKER,0,0, 2,"Fetlock Court", "You'll need an additional "+TEXTBEGIN_WIZARD+"Wizard"+TEXTEND_WIZARD+" to complete one of your Quests. However, "+TEXTBEGIN_BUILDINGCARD+"Blackstaff Tower"+TEXTEND_BUILDINGCARD+" is already occupied by another player's Agent. Lucky for you, the Building you purchased earlier went unnoticed and is unoccupied.\n\nReassign your Agent to "+TEXTBEGIN_BUILDINGCARD+"Fetlock Court"+TEXTEND_BUILDINGCARD+".","Assign an Agent",14,0, new TutorialCallout[] { new TutorialCallout((int)ECalloutType.eCT_Requirement_Highlight, 2, 2, "Fetlock Court") }),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups),

		// Let the user know why we did that.
		new TutorialStep(TutorialStepType.TextPopup,16777216,0,0,0,0, "","You now have the required Adventurers to complete the Arcana Quest\n"+TEXTBEGIN_QUESTCARD+"Study the Illusk Arch"+TEXTEND_QUESTCARD+".\n\nThis Quest is of a special type called a Plot Quest. Let's take a look at what makes a Plot Quest special."
			, TEXT_ClickToContinue,6,0),
		
		new TutorialStep(TutorialStepType.TextPopup,2156920833,0,0,0,6,"Study the Illusk Arch", "Plot Quests have ongoing effects in addition to providing rewards.\n\nFor example, "+TEXTBEGIN_QUESTCARD+"Study the Illusk Arch"+TEXTEND_QUESTCARD+" grants you an extra 2 Victory Points whenever you complete an Arcana Quest.",TEXT_ClickTheCardToContinue,6,0),
		
		new TutorialStep(TutorialStepType.UserAction,0,SelectionHint.COMPLETE_QUEST,0,0, 6, "Study the Illusk Arch", "Complete the Plot Quest "+TEXTBEGIN_QUESTCARD+"Study the Illusk Arch"+TEXTEND_QUESTCARD+"\nthen end your turn.","Complete a Quest",9,0),
		new TutorialStep(TutorialStepType.Wait, 33587200),
		
		new TutorialStep(TutorialStepType.UserAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "Click the End Turn button to confirm your\nchoices and complete your current turn.", TEXT_ClickEndTurn,8),

        new TutorialStep(TutorialStepType.ContinuePrompt, 0, 0, 4, 0, 0, "", "End of Round 3:\n\nWould you like to continue\nto the next tutorial?\t", "", 8),

        new TutorialStep(TutorialStepType.ExitTutorial),
    };

}
