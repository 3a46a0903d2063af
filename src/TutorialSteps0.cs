/// <summary>
/// Holds the scripted content of an interface tutorial: one public static array of TutorialStep
/// records and the private string constants those records are built from. The array opens with a
/// long run of SetupAction entries that place agents, take and complete quests, play intrigue
/// cards, pick adventurers and end turns, all before any text appears. A Wait entry flagged
/// HideAllPopups comes next. It is followed by a series of TextPopup entries, each pairing a
/// message with a prompt string and sometimes TutorialCallout records. An ExitTutorial entry closes
/// the array. Apart from constants, the array is the class's only member.
/// </summary>
public class TutorialSteps0
{
	/// <summary>
	/// Name given on every END_TURN setup entry. The one SELECT_TARGETOPPONENT entry puts "AI
	/// Player 2" in the same slot, and both kinds of entry pass 1 in the argument just before the
	/// name.
	/// </summary>
	const string LOCALPLAYER_NAME = "Player";

	const string TEXTBEGIN_INTERNALNOTE = "<color=#ff00ffff><i>";
	const string TEXTEND_INTERNALNOTE = "</i></color>";

	const string TEXTBEGIN_COMPLETEDNOTE = "<color=#00ff00ff><i>";

	const string TEXT_click = "tap";
	const string TEXT_Click = "Tap";
	const string TEXT_clicking = "tapping";
	const string TEXT_Clicking = "Tapping";

	/// <summary>
	/// Prompt for popups that only explain and ask for nothing else. It is passed by 14 of the 22
	/// TextPopup entries; the rest pass a prompt naming the element their message asks the user to
	/// tap, such as TEXT_ClickYourAvatar.
	/// </summary>
	const string TEXT_ClickToContinue = "Tap to Continue";
	/// <summary>
	/// Prompt for the two popups that come right after a step asking for a tap on the avatar or on
	/// an active quest card. The quest-card message asks for a second tap to dismiss the card. Both
	/// steps carry 6 in the argument after the prompt, where most popups carry 1.
	/// </summary>
	const string TEXT_ClickTheCardToContinue = "Tap the Card to Continue";
	/// <summary>
	/// Prompt on the popup about the round, name and picture, whose message ends by asking for a
	/// tap on the picture. That step and the next one both name "Khelben Arunsun, The Blackstaff"
	/// with a 6.
	/// </summary>
	const string TEXT_ClickYourAvatar = "Tap your Avatar";
	/// <summary>
	/// Prompt on the popup that presents the Victory Point gem as the Overview button; the popup
	/// after it describes the Overview screen.
	/// </summary>
	const string TEXT_ClickScoreGem = "Tap on the Score Gem";
	/// <summary>
	/// Prompt on the step whose message asks for a tap on the parchment button. Its callout and the
	/// next step's callout both carry "Log" as their last argument.
	/// </summary>
	const string TEXT_ClickLogButton = "Tap the Log Button";
	/// <summary>
	/// Prompt on the step right after the log button step; its message describes the Log screen,
	/// and the prompt asks for the Back button.
	/// </summary>
	const string TEXT_ClickBackButton = "Tap the Back Button";
	/// <summary>
	/// Prompt on the step that introduces the three tray buttons and asks for the top one. That
	/// step begins a run of three popups about the Active Quest tray.
	/// </summary>
	const string TEXT_ClickActiveQuestButon = "Tap your Active Quest Button";
	/// <summary>
	/// Prompt on the popup whose message asks for a tap on any card in the Active Quest tray; the
	/// popup after it uses TEXT_ClickTheCardToContinue.
	/// </summary>
	const string TEXT_ClickAnyActiveQuest = "Tap on any Active Quest Card";

	/// <summary>
	/// Entries are listed in play order. The 41 SetupAction entries alternate agent placements with
	/// END_TURN entries, and each placement is followed by any quest, building, intrigue,
	/// adventurer or target choices it leads to. Throughout, the integer just before the name
	/// tracks what kind of name it is: 2 for action spaces and buildings, 1 for players, 6 for
	/// cards such as quests, intrigue cards and the Lord card, and 0 with an empty name. The two
	/// SELECT_ADVENTURERS entries are the only setup entries with nonzero values in the two
	/// positions after the hint and no name.
	/// </summary>
	public static TutorialStep[] m_TutorialSteps =
	{
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Blackstaff Tower",                 "Place Agent on Blackstaff Tower",                 string.Empty,      0, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      0, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Field of Triumph",                 "Place Agent on Field of Triumph",                 string.Empty,      0, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      0, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Grinning Lion Tavern",         "Place Agent on The Grinning Lion Tavern",         string.Empty,      0, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Safeguard Eltorchul Mage",         "Complete Safeguard Eltorchul Mage",               string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      0, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn A",                 "Place Agent on Cliffwatch Inn A",                 "Assign an Agent", 1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Domesticate Owlbears",             "Take Domesticate Owlbears",                       string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Plinth",                       "Place Agent on Cliffwatch Inn A",                 string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Domesticate Owlbears",             "Complete Domesticate Owlbears",                   string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn B",                 "Place Agent on Cliffwatch Inn B",                 string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Study the Illusk Arch",            "Take Study The Illusk Arch",                      string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Aurora's Realms Shop",             "Place Agent on Aurora\'s Realms Shop",            "Assign an Agent", 1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Builder's Hall",                   "Place Agent on Builder's Hall",                   string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_BUILDING_TOBUILD, 0, 0, 2, "Fetlock Court",                    "Purchase Fetlock Court",                          string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Waterdeep Harbor 1",               "Place Agent on Waterdeep Harbor",                 "Assign an Agent", 1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.PLAY_INTRIGUE, 0, 0, 6, "Call for Adventurers",             "Play Call for Adventurers",                       string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_ADVENTURERS, 8223, 4097, 0, string.Empty,                 "Select Adventurers",                              string.Empty,      3, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Fetlock Court",                    "Place Agent on Fetlock Court.",                   "Assign an Agent", 1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Study the Illusk Arch",            "Complete Study the Illusk Arch",                  string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn B",                 "Place Agent on Cliffwatch Inn B",                 string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Recruit for Blackstaff Academy",   "Take Recruit for Blackstaff Academy",             string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Waterdeep Harbor 1",               "Place Agent on Waterdeep Harbor 1",               string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.PLAY_INTRIGUE, 0, 0, 6, "Repel Drow Invaders",              "Play Repel Drow Invaders",                        string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_TARGETOPPONENT, 0, 0, 1, "AI Player 2",                      "Select AI Player 2",                              string.Empty,      3, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn C",                 "Place Agent on Cliffwatch Inn C",                 string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Investigate Aberrant Infestation", "Take Investigate Aberrant Infestation",           string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Castle Waterdeep",                 "Place Agent on Castle Waterdeep",                 string.Empty,      1, 0, null),
		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, LOCALPLAYER_NAME,                   "End Turn",                                        string.Empty,      1, 0, null),

		new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_ADVENTURERS, 4117, 1, 0, string.Empty,                    "Select Adventurers",                              string.Empty,      3, 0, null),

		new TutorialStep(TutorialStepType.Wait, (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, 0, 0, null),

		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "This tutorial will introduce you to the game's interface through the use of text boxes and interaction from you with highlighted objects.\n\nLet's start with the Pause menu.", TEXT_ClickToContinue, 1, 0, null),
		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "The Pause menu can be accessed by tapping the animated gear in the upper right corner of the screen.\n\nFrom this menu, you can access the Rule Book,\nCard Gallery, Settings, exit or resume the game.", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(15, 2, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "The entire left side of the screen is dedicated to you. Starting from top to bottom we\u2019ll introduce you to each interface element.", TEXT_ClickToContinue, 1, 0, null),

		new TutorialStep(TutorialStepType.TextPopup, 0x00400001, 0, 0, 0, 6, "Khelben Arunsun, The Blackstaff", "This area displays the Round number, your Name and Profile Picture... your true identity as a Lord of Waterdeep is hidden!\n\nTo see which Lord you are tap your picture.", TEXT_ClickYourAvatar, 1, 0, new TutorialCallout[] { new TutorialCallout(6, 1, 0, string.Empty, 0, string.Empty), new TutorialCallout(27, 1, 0, string.Empty, 0, string.Empty), new TutorialCallout(20, 1, 0, string.Empty, 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x80800001, 0, 0, 0, 6, "Khelben Arunsun, The Blackstaff", "The city of Waterdeep is secretly administered by powerful individuals known as the Lords of Waterdeep.\n\nYour Lord card represents just one of\nthese hidden personalities.", TEXT_ClickTheCardToContinue, 6, 0, null),

		new TutorialStep(TutorialStepType.TextPopup, 0x00020001, 0, 0, 0, 0, string.Empty, "Besides displaying your current Victory Point total, this gem also acts as the game's Overview button. The Overview screen provides you a quick look at the state of the game.", TEXT_ClickScoreGem, 5, 0, new TutorialCallout[] { new TutorialCallout(16, 1, 0, string.Empty, 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x80000000, 0, 0, 0, 0, string.Empty, "This screen gives you a quick overview of how everyone is doing. The buttons on the right side of the screen allow you to display either Active Quests, Intrigue Cards, Completed Quests or Buildings Owned.", TEXT_ClickToContinue, 3, 0, null),
		new TutorialStep(TutorialStepType.TextPopup, 0x80040001, 0, 0, 0, 0, string.Empty, "To view the game's history, tap the button displaying the sheet of parchment.", TEXT_ClickLogButton, 3, 0, new TutorialCallout[] { new TutorialCallout(24, 1, 0, string.Empty, 0, "Log") }),
		new TutorialStep(TutorialStepType.TextPopup, 0x80080001, 0, 0, 0, 0, string.Empty, "The Log shows every Action Space taken, along with the resources and cards received and or played. You can view each round by tapping the numbers on the left, and focus on certain players with the faction icons on the right.", TEXT_ClickBackButton, 3, 0, new TutorialCallout[] { new TutorialCallout(25, 5, 0, string.Empty, 0, "Log") }),

		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "The white tower next to your Avatar is called the\n\"First Player Marker.\"  The player with this \"Marker\"\ngets to go first each turn.\n\nThe First Player Marker can be obtained by assigning\nan Agent to Castle Waterdeep.", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(7, 1, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "This area represents your Tavern. Your Tavern displays the Gold and Adventurers currently at your disposal.\n\nThe Icons, in order from top to bottom, represent Gold, Clerics, Fighters, Rogues, and Wizards.", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(2, 0, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.TextPopup, 0x06000001, 0, 0, 0, 0, string.Empty, "These buttons open trays that display your Active Quests, Intrigue Cards, and Completed Quests. The number below each button represents the amount of cards in that tray.\n\nTap the top button to open your Active Quest Tray.", TEXT_ClickActiveQuestButon, 1, 0, new TutorialCallout[] { new TutorialCallout(4, 4, 0, string.Empty, 0, string.Empty), new TutorialCallout(17, 4, 0, string.Empty, 0, string.Empty), new TutorialCallout(18, 4, 0, string.Empty, 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x00400001, 0, 0, 0, 0, string.Empty, "This tray displays all your Active Quests\n(i.e. the Quests you are working on).\n\nClick on any card to expand it.", TEXT_ClickAnyActiveQuest, 1, 0, null),
		new TutorialStep(TutorialStepType.TextPopup, 0x80800001, 0, 0, 0, 0, string.Empty, "You may tap on any card to get a closer view of it. When you are done, tap on the card again to dismiss it.", TEXT_ClickTheCardToContinue, 6, 0, null),
		new TutorialStep(TutorialStepType.TextPopup, 0x02000000, 0, 0, 0, 0, string.Empty, "Tapping the 2nd button will open your Intrigue Card tray, while the 3rd button opens the Completed Quest tray.\n\nTo close the tray, tap the button of the tray currently opened.", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(17, 4, 0, string.Empty, 0, string.Empty), new TutorialCallout(18, 4, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "This area is referred to as your Agent Pool;\nit displays the number of Agents you have left to assign this round. During your turn you are able to drag an Agent from the pool and assign it to any available Action Space.", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(19, 2, 0, string.Empty, 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "The Factions at the top of the screen represent your opponents. The numbers to their left represent their available Agents while those to the right are\nVictory Points. ", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(21, 6, 0, string.Empty, 0, string.Empty), new TutorialCallout(22, 6, 0, string.Empty, 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "Like you, each opponent has an Avatar, hidden Lord, Victory Points, Tavern where their Adventurers gather, and card trays.  Note that you cannot view an opponent's Intrigue cards.\n\nThis information is displayed for one opponent along the right edge of the screen. Tap on any opponent on the top of the screen to change which one is displayed.", TEXT_ClickToContinue, 1, 0, null),
		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "The message bar displays information helpful to playing the game. If you are not sure what you are supposed to be doing, you should look at the message bar.", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(23, 3, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.TextPopup, 0x00000002, 0, 0, 0, 0, string.Empty, "The Undo Button shows up once you've performed any sort of action.\n\nTapping the Undo button will undo everything you've done this turn, so be careful.", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(26, 5, 0, string.Empty, 0, string.Empty) }),
		new TutorialStep(TutorialStepType.TextPopup, 0x00000004, 0, 0, 0, 0, string.Empty, "The End Turn button only shows up after\nyou've assigned and resolved an Agent to an\nAction Space.", TEXT_ClickToContinue, 1, 0, new TutorialCallout[] { new TutorialCallout(5, 5, 0, string.Empty, 0, string.Empty) }),

		new TutorialStep(TutorialStepType.TextPopup, 0x00000000, 0, 0, 0, 0, string.Empty, "That covers the basics of the game's interface.\n\nYou can play through the other tutorials or read the rulebook for more information on how to play\nLords of Waterdeep.", TEXT_ClickToContinue, 1, 0, null),

		new TutorialStep(TutorialStepType.ExitTutorial, 0, 0, 0, 0, 0, string.Empty, string.Empty, string.Empty, 0, 0, null),
	};
}
