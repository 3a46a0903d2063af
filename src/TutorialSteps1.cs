/// <summary>
/// Holds the script for a tutorial covering the first round as one public static array of
/// TutorialStep records, together with the color and prompt strings it is built from. Popups
/// explain quests and Victory Points. UserAction steps then ask for agents on Blackstaff Tower,
/// Field of Triumph and The Grinning Lion Tavern, for Safeguard Eltorchul Mage to be completed, and
/// for turns to end, with Wait entries between them. The same seven moves, in the same order, open
/// the SetupAction run in TutorialSteps0, so changing the moves in one list makes them differ from
/// the other. The array ends with a ContinuePrompt for the end of round 1 and an ExitTutorial
/// entry.
/// </summary>
public class TutorialSteps1
{
	/// <summary>
	/// Name given on each END_TURN UserAction here. The Wait entry that follows the opponent's
	/// Castle Waterdeep placement names "AI Player 2" in the same slot.
	/// </summary>
	const string LOCALPLAYER_NAME = "Player";

	const string TEXTBEGIN_KEYWORD = "<color=#6fff56ff><b>";
	const string TEXTEND_KEYWORD = "</b></color>";

	/// <summary>
	/// Opening markup for building and action space names in messages. Each BEGIN constant opens
	/// color then bold, and each END constant closes bold then color, so the tags nest. For
	/// example, TEXTBEGIN_BUILDINGCARD + "Blackstaff Tower" + TEXTEND_BUILDINGCARD yields
	/// "&lt;color=#ff9191ff&gt;&lt;b&gt;Blackstaff Tower&lt;/b&gt;&lt;/color&gt;". Colors are
	/// written as RRGGBBAA, and all of these end in ff, which is fully opaque.
	/// </summary>
	const string TEXTBEGIN_BUILDINGCARD = "<color=#ff9191ff><b>";
	/// <summary>
	/// Closes what TEXTBEGIN_BUILDINGCARD opens; every use of that opener in the array is followed
	/// by this constant right after the name.
	/// </summary>
	const string TEXTEND_BUILDINGCARD = "</b></color>";

	/// <summary>
	/// Markup for quest names. Because these are const strings, a concatenation such as
	/// TEXTBEGIN_QUESTCARD + "Bolster City Guard" + TEXTEND_QUESTCARD is itself a constant
	/// expression, so each message in the array is one fixed string.
	/// </summary>
	const string TEXTBEGIN_QUESTCARD = "<color=#21ffc3ff><b>";
	const string TEXTEND_QUESTCARD = "</b></color>";

	const string TEXTBEGIN_INTRIGUECARD = "<color=#ffc311ff><b>";
	const string TEXTEND_INTRIGUECARD = "</b></color>";

	const string TEXTBEGIN_CLERIC = "<color=#b9f5ffff><b>";
	const string TEXTEND_CLERIC = "</b></color>";

	/// <summary>
	/// Markup for Fighter names. Together with the Rogue and Wizard pairs, it gives each adventurer
	/// kind its own color in messages, and both the singular and plural forms ("Fighter",
	/// "Fighters") go between the same pair.
	/// </summary>
	const string TEXTBEGIN_FIGHTER = "<color=#ffb240ff><b>";
	const string TEXTEND_FIGHTER = "</b></color>";

	/// <summary>
	/// Markup for Rogue names, used the same way as the Fighter pair.
	/// </summary>
	const string TEXTBEGIN_ROGUE = "<color=#ffdc98ff><b>";
	const string TEXTEND_ROGUE = "</b></color>";

	/// <summary>
	/// Markup for Wizard names. The Safeguard Eltorchul Mage popup uses it three times in one
	/// message, and each time TEXTEND_WIZARD closes it before other text follows.
	/// </summary>
	const string TEXTBEGIN_WIZARD = "<color=#e08bffff><b>";
	const string TEXTEND_WIZARD = "</b></color>";

	const string TEXTBEGIN_INTERNALNOTE = "<color=#ff00ffff><i>";
	const string TEXTEND_INTERNALNOTE = "</i></color>";

	const string TEXTBEGIN_COMPLETEDNOTE = "<color=#00ff00ff><i>";

	const string TEXT_click = "tap";
	const string TEXT_Click = "Tap";
	const string TEXT_clicking = "tapping";
	const string TEXT_clickanddrag = "drag";
	const string TEXT_ClickAndDrag = "Drag";

	/// <summary>
	/// Prompt for popups that only explain. The ContinuePrompt entry passes string.Empty in this
	/// slot instead and asks a yes-or-no question in its message.
	/// </summary>
	const string TEXT_ClickToContinue = "Tap to Continue";
	/// <summary>
	/// Prompt on the three quest-card steps that follow the Active Quest tray prompt. Each names a
	/// quest with a 6, and the first two carry a callout naming the card to tap next.
	/// </summary>
	const string TEXT_ClickTheCardToContinue = "Tap the Card to Continue";
	/// <summary>
	/// Prompt on the step that asks for the Active Quest tray to be opened; the quest-card steps
	/// come right after it.
	/// </summary>
	const string TEXT_ClickActiveQuestButon = "Tap your Active Quest Button";
	/// <summary>
	/// Prompt on each END_TURN UserAction step here. Each of those steps carries a callout whose
	/// first two arguments are 5, the same as the End Turn callout in TutorialSteps0.
	/// </summary>
	const string TEXT_ClickEndTurn = "Tap the End Turn Button";

	/// <summary>
	/// Entries are listed in play order. Each UserAction entry gives a SelectionHint and a target
	/// name and pairs them with a callout naming the same target, as in ASSIGN_WORKER with "Field
	/// of Triumph" and callout (0, 2, 2, "Field of Triumph", ...). Wait entries flagged
	/// HideAllPopups sit between steps, as their trailing comments note. The two Wait entries
	/// flagged 0x00001000 are the only Wait entries that carry a hint and a name. They match the
	/// Castle Waterdeep move and turn end by "AI Player 2" that the next popup describes.
	/// </summary>
	public static TutorialStep[] m_TutorialSteps =
	{
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, 0, 0, null),

		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "Welcome to Waterdeep, the City of Splendors!\n\nYou are a Lord of Waterdeep, one of the secret rulers of the city. Using your Agents, you'll recruit Adventurers, gather Gold, and gain influence over the city.\n\nThe game is played over 8 rounds and at the end of the 8th round the player with the most Victory Points is the winner.", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(2, 0, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.TextPopup, 0x06000001, 0, 0, 0, 0, string.Empty, "The primary way to earn Victory Points is by completing Quests. Quests require Adventurers, and often Gold to complete.\n\nLet's take a look at your Active Quests and see their requirements now.", TEXT_ClickActiveQuestButon, 1, 0, new TutorialCallout[] { new TutorialCallout(4, 4, 0, string.Empty, 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x00400001, 0, 0, 0, 6, "Bolster City Guard", "Each player starts the game with 2 random Quests. You started this game with a Warfare Quest, " + TEXTBEGIN_QUESTCARD + "Bolster City Guard" + TEXTEND_QUESTCARD + " and " + TEXTBEGIN_QUESTCARD + "Safeguard Eltorchul Mage" + TEXTEND_QUESTCARD + ", a Commerce Quest.\n\nTap on " + TEXTBEGIN_QUESTCARD + "Bolster City Guard" + TEXTEND_QUESTCARD + " to review its\nrequirements and rewards.", TEXT_ClickTheCardToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(0, 2, 6, "Bolster City Guard", 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x80800001, 0, 0, 0, 6, "Bolster City Guard", "To complete this Quest, it will require you spend 9 " + TEXTBEGIN_FIGHTER + "Fighters" + TEXTEND_FIGHTER + " and 2 " + TEXTBEGIN_ROGUE + "Rogues" + TEXTEND_ROGUE + " from your Tavern. Upon completion, you are rewarded with 25 Victory Points.\n\nLet's take a look at your other Quest, " + TEXTBEGIN_QUESTCARD + "Safeguard Eltorchul Mage" + TEXTEND_QUESTCARD + ", and see if the requirements are a little lower.", TEXT_ClickTheCardToContinue, 6, 0, new TutorialCallout[] { new TutorialCallout(0, 2, 6, "Safeguard Eltorchul Mage", 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x80900001, 0, 0, 0, 6, "Safeguard Eltorchul Mage", "This Quest requires a " + TEXTBEGIN_FIGHTER + "Fighter" + TEXTEND_FIGHTER + ", a " + TEXTBEGIN_ROGUE + "Rogue" + TEXTEND_ROGUE + ", a " + TEXTBEGIN_WIZARD + "Wizard" + TEXTEND_WIZARD + ", and 4 Gold to complete.\n\nIn addition to awarding 4 Victory Points, this Quest will add 2 " + TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD + " to your Tavern. " + TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD + " are harder to come by than " + TEXTBEGIN_FIGHTER + "Fighters" + TEXTEND_FIGHTER + " and " + TEXTBEGIN_ROGUE + "Rogues" + TEXTEND_ROGUE + ", so let's work on recruiting one.", TEXT_ClickTheCardToContinue, 6, 0, null),

		new TutorialStep(TutorialStepType.UserAction, 0x02000000, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Blackstaff Tower", "Currently, " + TEXTBEGIN_BUILDINGCARD + "Blackstaff Tower" + TEXTEND_BUILDINGCARD + " is the only location where we can recruit " + TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD + ". Let's start by assigning an Agent to " + TEXTBEGIN_BUILDINGCARD + "Blackstaff Tower" + TEXTEND_BUILDINGCARD + ".\n\nTo do this, drag an Agent from your Agent Pool, and release it upon the " + TEXTBEGIN_BUILDINGCARD + "Blackstaff Tower" + TEXTEND_BUILDINGCARD + " Action Space.", "Assign an Agent", 6, 0, new TutorialCallout[] { new TutorialCallout(0, 2, 2, "Blackstaff Tower", 0, string.Empty) }),
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, 0, 0, null), // Wait for the person.
		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "Your Agent recruited a " + TEXTBEGIN_WIZARD + "Wizard" + TEXTEND_WIZARD + "! Agents help you gather the resources needed to complete Quests or purchase new Buildings.\n\nRecruited Adventurers and Gold you obtain are placed in your Tavern on the left side of the screen.", TEXT_ClickToContinue, 4, 0, new TutorialCallout[] { new TutorialCallout(1, 0, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.UserAction, 0x00000000, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "After assigning an Agent, you have the opportunity to complete 1 Quest before ending your turn. If you have the required Adventurers and/or Gold, you can spend them to complete any one of your Active Quests.\n\nRight now, you do not meet the requirements of\neither of your Quests and must end your turn.", TEXT_ClickEndTurn, 1, 0, new TutorialCallout[] { new TutorialCallout(5, 5, 0, string.Empty, 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "In Lords of Waterdeep, a player begins their turn by assigning 1 Agent to any available Action Space in the city. Once their turn is complete, play will pass to the next player.\n\n\nIt is now the AI's turn.", TEXT_ClickToContinue, 1, 0, null),

		// AI's turn
		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, 0, 0, null), // Just waiting for the AI to do stuff.
		new TutorialStep(TutorialStepType.UserAction, 0x00000000, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Field of Triumph", "To complete the Quest " + TEXTBEGIN_QUESTCARD + "Safeguard Eltorchul Mage" + TEXTEND_QUESTCARD + " you still need\na " + TEXTBEGIN_FIGHTER + "Fighter" + TEXTEND_FIGHTER + " and a " + TEXTBEGIN_ROGUE + "Rogue" + TEXTEND_ROGUE + ".\n\nAssign an Agent to the " + TEXTBEGIN_BUILDINGCARD + "Field of Triumph" + TEXTEND_BUILDINGCARD + " to recruit 2 " + TEXTBEGIN_FIGHTER + "Fighters" + TEXTEND_FIGHTER + " then end your turn.", "Assign an Agent", 2, 0, new TutorialCallout[] { new TutorialCallout(0, 2, 2, "Field of Triumph", 0, string.Empty) }),
		new TutorialStep(TutorialStepType.UserAction, 0x00000000, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "Click the End Turn button to confirm your\nchoices and complete your current turn.", TEXT_ClickEndTurn, 8, 0, new TutorialCallout[] { new TutorialCallout(5, 5, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, 0, 0, null), // Wait for AI to do stuff.
		new TutorialStep(TutorialStepType.UserAction, 0x00000000, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Grinning Lion Tavern", "Assign your last Agent to the " + TEXTBEGIN_BUILDINGCARD + "Grinning Lion Tavern" + TEXTEND_BUILDINGCARD + "\nto recruit 2 " + TEXTBEGIN_ROGUE + "Rogues" + TEXTEND_ROGUE + ".", "Assign an Agent", 4, 0, new TutorialCallout[] { new TutorialCallout(0, 2, 2, "The Grinning Lion Tavern", 0, string.Empty) }),

		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, 0, 0, null), // Waiting for the person to drag the quest.
		new TutorialStep(TutorialStepType.UserAction, 0x00000000, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Safeguard Eltorchul Mage", "You now have the Adventurers and Gold to complete one of your Active Quests.\n\nDrag and drop " + TEXTBEGIN_QUESTCARD + "Safeguard Eltorchul Mage" + TEXTEND_QUESTCARD + " onto the Complete Quest Tray to complete it.", "Complete a Quest", 9, 0, new TutorialCallout[] { new TutorialCallout(0, 2, 6, "Safeguard Eltorchul Mage", 0, string.Empty) }),

		new TutorialStep(TutorialStepType.UserAction, 0x02000000, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME, "By completing the Quest " + TEXTBEGIN_QUESTCARD + "Safeguard Eltorchul Mage" + TEXTEND_QUESTCARD + ", you've earned 4 Victory Points and received 2 " + TEXTBEGIN_WIZARD + "Wizards" + TEXTEND_WIZARD + " which are placed in your Tavern.", TEXT_ClickEndTurn, 9, 0, new TutorialCallout[] { new TutorialCallout(5, 5, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.Wait, 0x00001000, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Castle Waterdeep", string.Empty, string.Empty, 0, 0, null),
		new TutorialStep(TutorialStepType.Wait, 0x00001000, SelectionHint.END_TURN, 0, 0, 1, "AI Player 2", string.Empty, string.Empty, 0, 0, null),

		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "The Lord of the Silverstars assigned their Agent to " + TEXTBEGIN_BUILDINGCARD + "Castle Waterdeep" + TEXTEND_BUILDINGCARD + ", claiming the First Player marker.\n\nWhoever has the First Player marker at the start of a round assigns their Agent first, and then play proceeds to the next player.", TEXT_ClickToContinue, 2, 0, new TutorialCallout[] { new TutorialCallout(9, 1, 0, string.Empty, 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "Once all of the player's Agents have been assigned, they will be returned to their respective Agent pools and the round will end.", TEXT_ClickToContinue, 8, 0, null),

		new TutorialStep(TutorialStepType.ContinuePrompt, 0x00000000, 0, 2, 0, 0, string.Empty, "End of Round 1:\n\nWould you like to continue\nto the next tutorial? ", string.Empty, 8, 0, null),

		// End of tutorial
		new TutorialStep(TutorialStepType.ExitTutorial, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, 0, 0, null),
	};
}
