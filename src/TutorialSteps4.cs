/*
 * Holds the fixed, ordered script for the round 4 tutorial as one public static array of
 * TutorialStep entries. SetupAction entries come first and replay the agent placements, quest
 * moves, building purchase, intrigue play and End Turn presses of earlier rounds, so the board
 * reaches the point where the lesson starts. Wait entries then alternate with UserAction and
 * TextPopup entries that lead the player through taking a quest, giving a Mandatory Quest to an
 * opponent, resetting the Cliffwatch Inn quests and reassigning an agent. It ends with a
 * ContinuePrompt followed by ExitTutorial, and each entry relies on the board state left by all
 * entries before it.
 */
using UnityEngine;

/// <summary>
/// Tutorial Steps 4
/// These are tutorial objects used in direct sequence in a level
/// </summary>
public class TutorialSteps4
{
    /// <summary>
    /// Matches the literal target name "Player" that every END_TURN entry in the table below
    /// passes, so both spellings have to stay the same for those entries to name the local player.
    /// </summary>
    private const string LOCALPLAYER_NAME = "Player";
    /// <summary>
    /// Opening half of a Unity rich-text wrapper: a colour tag in RGBA hex, whose last pair ff
    /// gives full opacity, then bold. TEXTEND_KEYWORD closes the tags in reverse order, so begin +
    /// "Agent" + end yields "&lt;color=#6fff56ff&gt;&lt;b&gt;Agent&lt;/b&gt;&lt;/color&gt;" with
    /// properly nested tags.
    /// </summary>
    private const string TEXTBEGIN_KEYWORD = "<color=#6fff56ff><b>";
    /// <summary>
    /// Each bold END constant below carries this same closing text because only the colour differs
    /// between categories, so any bold BEGIN here still nests correctly with any bold END.
    /// </summary>
    private const string TEXTEND_KEYWORD = "</b></color>";
    /// <summary>
    /// Same markup as the text written inline around building names in the step texts below, such
    /// as Cliffwatch Inn, Waterdeep Harbor and Castle Waterdeep, so those names appear in this
    /// style.
    /// </summary>
    private const string TEXTBEGIN_BUILDINGCARD = "<color=#ff9191ff><b>";
    private const string TEXTEND_BUILDINGCARD = "</b></color>";
    /// <summary>
    /// Same markup as the text written inline around quest names in the step texts, such as Recruit
    /// for Blackstaff Academy.
    /// </summary>
    private const string TEXTBEGIN_QUESTCARD = "<color=#21ffc3ff><b>";
    private const string TEXTEND_QUESTCARD = "</b></color>";
    /// <summary>
    /// Same markup as the text written inline around the Intrigue card name Repel Drow Invaders in
    /// the popup and the play prompt below.
    /// </summary>
    private const string TEXTBEGIN_INTRIGUECARD = "<color=#ffc311ff><b>";
    private const string TEXTEND_INTRIGUECARD = "</b></color>";
    /// <summary>
    /// One of four adventurer colours, together with the fighter, rogue and wizard pairs that
    /// follow. Each pair opens a colour and then bold, and closes bold and then the colour.
    /// </summary>
    private const string TEXTBEGIN_CLERIC = "<color=#b9f5ffff><b>";
    private const string TEXTEND_CLERIC = "</b></color>";
    /// <summary>
    /// Same markup as the text written inline around the word Fighter in the adventurer selection
    /// prompt near the end of the table.
    /// </summary>
    private const string TEXTBEGIN_FIGHTER = "<color=#ffb240ff><b>";
    private const string TEXTEND_FIGHTER = "</b></color>";
    private const string TEXTBEGIN_ROGUE = "<color=#ffdc98ff><b>";
    private const string TEXTEND_ROGUE = "</b></color>";
    /// <summary>
    /// Same markup as the text written inline around the word Wizard in that same adventurer
    /// selection prompt.
    /// </summary>
    private const string TEXTBEGIN_WIZARD = "<color=#e08bffff><b>";
    private const string TEXTEND_WIZARD = "</b></color>";
    /// <summary>
    /// Uses italics rather than bold, so it needs its own closing constant, TEXTEND_INTERNALNOTE,
    /// which closes the italic tag before the colour.
    /// </summary>
    private const string TEXTBEGIN_INTERNALNOTE = "<color=#ff00ffff><i>";
    private const string TEXTEND_INTERNALNOTE = "</i></color>";
    /// <summary>
    /// Opens a colour tag and then italics, the same layout as the internal-note opening, with only
    /// the colour value different.
    /// </summary>
    private const string TEXTBEGIN_COMPLETEDNOTE = "<color=#00ff00ff><i>";
    /// <summary>
    /// Same wording as the button label passed inline to the TextPopup entry about Quest cards
    /// worth more Victory Points.
    /// </summary>
    private const string TEXT_ClickToContinue = "Tap to Continue";
    /// <summary>
    /// Same wording as the button label on the Repel Drow Invaders popup, which shows a card the
    /// player taps to move on.
    /// </summary>
    private const string TEXT_ClickTheCardToContinue = "Tap the Card to Continue";
    /// <summary>
    /// Same wording as the button label that every UserAction END_TURN entry in the table passes
    /// inline.
    /// </summary>
    private const string TEXT_ClickEndTurn = "Tap the End Turn Button";

    /// <summary>
    /// In this table the sixth argument follows the kind of target: 2 for agent spaces and
    /// buildings, 6 for quest and intrigue cards, 1 for "Player" and "AI Player 2", and 0 where
    /// there is no target. Every UserAction entry directly follows a Wait entry, most of which
    /// carry the HideAllPopups flag cast to uint. Every UserAction ASSIGN_WORKER entry carries one
    /// TutorialCallout that names the same action space as its own target, for example "Cliffwatch
    /// Inn B".
    /// </summary>
    public static TutorialStep[] m_TutorialSteps =
    {
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Blackstaff Tower", "Place Agent on Blackstaff Tower", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Field of Triumph", "Place Agent on Field of Triumph", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Grinning Lion Tavern", "Place Agent on The Grinning Lion Tavern", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Safeguard Eltorchul Mage", "Complete Safeguard Eltorchul Mage", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn A", "Place Agent on Cliffwatch Inn A", "Assign an Agent", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Domesticate Owlbears", "Take Domesticate Owlbears", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Plinth", "Place Agent on Cliffwatch Inn A", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Domesticate Owlbears", "Complete Domesticate Owlbears", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn B", "Place Agent on Cliffwatch Inn B", "",1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Study the Illusk Arch", "Take Study The Illusk Arch", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Aurora's Realms Shop", "Place Agent on Aurora's Realms Shop", "Assign an Agent", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Builder's Hall", "Place Agent on Builder's Hall", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.SELECT_BUILDING_TOBUILD, 0, 0, 2, "Fetlock Court", "Purchase Fetlock Court", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Waterdeep Harbor 1", "Place Agent on Waterdeep Harbor", "Assign an Agent", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.PLAY_INTRIGUE, 0, 0, 6, "Call for Adventurers", "Play Call for Adventurers", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.SELECT_ADVENTURERS, 8223, 4097, 0, "", "Select Adventurers", "",3,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Fetlock Court", "Place Agent on Fetlock Court.", "Assign an Agent", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Study the Illusk Arch", "Complete Study the Illusk Arch", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.Wait,    (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn B", "Assign an Agent to the 2nd Action Space\nat <color=#ff9191ff><b>Cliffwatch Inn</b></color> and take the Quest\n<color=#21ffc3ff><b>Recruit for Blackstaff Academy</b></color>.", "Assign an Agent", 9, 0, new TutorialCallout[] {
            new TutorialCallout(0, 2, 2, "Cliffwatch Inn B", 0, "") }),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Recruit for Blackstaff Academy", "Assign an Agent to the 2nd Action Space\nat <color=#ff9191ff><b>Cliffwatch Inn</b></color> and take the Quest\n<color=#21ffc3ff><b>Recruit for Blackstaff Academy</b></color>.", "Take a Quest", 9, 0, null),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.TextPopup, 2425356289, 0, 0, 0, 6, "Repel Drow Invaders",
            @"You received the Intrigue card" + "\n" + "<color=#ffc311ff><b>Repel Drow Invaders</b></color> which is a Mandatory Quest. " +
            "When you play an Intrigue card that is a Mandatory Quest, choose an opponent and give that Quest to that player." + "\n" + "\n" +
            "A player cannot complete any non-mandatory Quests until they have completed all their Mandatory Quests.",
            "Tap the Card to Continue", 6, 0, null),
        new TutorialStep(TutorialStepType.Wait,  536903680, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "Click the End Turn button to confirm your\nchoices and complete your current turn.", "Tap the End Turn Button", 8, 0, null),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Waterdeep Harbor 1", "Assign your Agent to <color=#ff9191ff><b>Waterdeep Harbor</b></color> and play the Intrigue card <color=#ffc311ff><b>Repel Drow Invaders</b></color>. " +
            "You can then give this Mandatory Quest to AI Player 2 by selecting their Faction, the " +
            "Silverstars, in the Supply Tray and confirm your choice.", "Assign an Agent", 2, 0, new TutorialCallout[] {
            new TutorialCallout(0, 2, 2, "Waterdeep Harbor 1", 0, "") }),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.PLAY_INTRIGUE, 0, 0, 6, "Repel Drow Invaders", "Assign your Agent to <color=#ff9191ff><b>Waterdeep Harbor</b></color> and "+
            "play the Intrigue card <color=#ffc311ff><b>Repel Drow Invaders</b></color>. " +
            "You will then give this Mandatory Quest to AI Player 2, the Silverstars next.", "Play an Intrigue Card", 13, 0, null),
        new TutorialStep(TutorialStepType.Wait,  536903680, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.SELECT_TARGETOPPONENT, 0, 0, 1, "AI Player 2", "Now you can give this Mandatory Quest to AI Player 2 by selecting their Faction, the Silverstars, in the Supply Tray above and confirm your choice.", "Select Opponent", 9, 0, null),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "Click the End Turn button to confirm your\nchoices and complete your current turn.", "Tap the End Turn Button", 8, 0, null),
        new TutorialStep(TutorialStepType.Wait,    4096, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Ally With House Thann", "", "",0,0, null),
        new TutorialStep(TutorialStepType.TextPopup,    0, 0, 0, 0, 0, "",
            @"Some Quest cards are worth more Victory Points than others, " +
            "so don't ever count your opponents out!", "Tap to Continue", 8, 0, null),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn C", "If there isn't a Quest at <color=#ff9191ff><b>Cliffwatch Inn</b></color> that you want, you can reset all of the available Quests. " +
            "You must then select 1 of the newly drawn Quests.\n\n" +
            "Assign an Agent to the 3rd Action Space in\n" +
            "<color=#ff9191ff><b>Cliffwatch Inn</b></color>.", "Assign an Agent", 12, 0, new TutorialCallout[] {
            new TutorialCallout(0, 2, 2, "Cliffwatch Inn C", 0, "") }),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Investigate Aberrant Infestation", "Remember, your Plot Quest gives you an immediate benefit for " +
            "completing Arcana Quests. Select the Arcana Quest <color=#21ffc3ff><b>Investigate Aberrant Infestation</b></color>.", "Take a Quest", 9, 0, null),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "Click the End Turn button to confirm your\nchoices and complete your current turn.", "Tap the End Turn Button", 8, 0, null),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Castle Waterdeep", "Reassign your Agent to <color=#ff9191ff><b>Castle Waterdeep</b></color> to take back the First Player marker and receive an Intrigue card.", "Reassign an Agent", 2, 0, new TutorialCallout[] {
            new TutorialCallout(0, 2, 2, "Castle Waterdeep", 0, "") }),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.END_TURN, 0, 0, 1, "Player", "Click the End Turn button to confirm your\nchoices and complete your current turn.", "Tap the End Turn Button", 8, 0, null),
        new TutorialStep(TutorialStepType.Wait,   (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.UserAction,    0, SelectionHint.SELECT_ADVENTURERS, 4117, 1, 0, "",
            "The Silverstars have assigned an Agent to your Building, activating the Owners Benefit, "+
            "which allows you to take either a <color=#ffb240ff><b>Fighter</b></color> or a <color=#e08bffff><b>Wizard</b></color>.", "Select Wizard", 8, 0, null),
        new TutorialStep(TutorialStepType.ContinuePrompt, 0, 0, 5, 0, 0, "", "End of Round 4:\n\nWould you like to continue\nto the next tutorial?", "", 8, 0, null),
        new TutorialStep(TutorialStepType.ExitTutorial, 0, 0, 0, 0, 0, "", "", "", 0, 0, null)
    };
}
