/*
 * Holds the ordered script for the last tutorial segment as one public static TutorialStep array.
 * Its SetupAction entries repeat the round 4 setup and then replay, as automatic moves, the
 * choices that script asked the player to make: taking Recruit for Blackstaff Academy, giving
 * Repel Drow Invaders to AI Player 2, taking Investigate Aberrant Infestation, placing an agent at
 * Castle Waterdeep and selecting adventurers. A Wait that hides popups comes next, followed by
 * popups on the extra Round 5 Agent and the scoring bonuses, then a Wait with its own flag value
 * and a closing Round 8 scoring popup.
 */
using UnityEngine;

/// <summary>
/// Tutorial Steps 5
/// These are tutorial objects used in direct sequence in a level
/// </summary>
public class TutorialSteps5
{
    /// <summary>
    /// Matches the literal target name "Player" that every END_TURN entry in this table passes.
    /// </summary>
    private const string LOCALPLAYER_NAME = "Player";
    /// <summary>
    /// Opens a colour tag and then italics. TEXTEND_INTERNALNOTE closes them in reverse order,
    /// italics first, so the tags nest correctly in Unity rich text.
    /// </summary>
    private const string TEXTBEGIN_INTERNALNOTE = "<color=#ff00ffff><i>";
    private const string TEXTEND_INTERNALNOTE = "</i></color>";
    /// <summary>
    /// Each of the three TextPopup entries in this table passes this constant as its button label,
    /// so a change here changes all of them together.
    /// </summary>
    private const string TEXT_ClickToContinue = "Tap to Continue";
    /// <summary>
    /// Same wording as the End Turn button label that the round 4 script's UserAction entries pass
    /// inline.
    /// </summary>
    private const string TEXT_ClickEndTurn = "Tap the End Turn Button";

    /// <summary>
    /// Entry order must follow the round 4 script, because each replayed move depends on the board
    /// state left by the one before it. For example, the "Repel Drow Invaders" PLAY_INTRIGUE entry
    /// comes directly after the agent placement on "Waterdeep Harbor 1", and the
    /// SELECT_TARGETOPPONENT entry for "AI Player 2" follows it. The SELECT_TARGETOPPONENT and
    /// SELECT_ADVENTURERS setup entries pass 3 in the late numeric slot where other setup entries
    /// pass 0 or 1. The final SELECT_ADVENTURERS entry reuses the 4117 and 1 values of the matching
    /// round 4 user step.
    /// </summary>
    public static TutorialStep[] m_TutorialSteps =
    {
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Blackstaff Tower", "Place Agent on Blackstaff Tower", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Field of Triumph", "Place Agent on Field of Triumph", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Grinning Lion Tavern", "Place Agent on The Grinning Lion Tavern", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Safeguard Eltorchul Mage", "Complete Safeguard Eltorchul Mage", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 0, 0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn A", "Place Agent on Cliffwatch Inn A", "Assign an Agent", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Domesticate Owlbears", "Take Domesticate Owlbears", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "The Plinth", "Place Agent on Cliffwatch Inn A", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Domesticate Owlbears", "Complete Domesticate Owlbears", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn B", "Place Agent on Cliffwatch Inn B", "",1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Study the Illusk Arch", "Take Study The Illusk Arch", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Aurora's Realms Shop", "Place Agent on Aurora's Realms Shop", "Assign an Agent", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Builder's Hall", "Place Agent on Builder's Hall", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_BUILDING_TOBUILD, 0, 0, 2, "Fetlock Court", "Purchase Fetlock Court", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Waterdeep Harbor 1", "Place Agent on Waterdeep Harbor", "Assign an Agent", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.PLAY_INTRIGUE, 0, 0, 6, "Call for Adventurers", "Play Call for Adventurers", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_ADVENTURERS, 8223, 4097, 0, "", "Select Adventurers", "",3,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Fetlock Court", "Place Agent on Fetlock Court.", "Assign an Agent", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.COMPLETE_QUEST, 0, 0, 6, "Study the Illusk Arch", "Complete Study the Illusk Arch", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn B", "Place Agent on Cliffwatch Inn B", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Recruit for Blackstaff Academy", "Take Recruit for Blackstaff Academy", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Waterdeep Harbor 1", "Place Agent on Waterdeep Harbor 1", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.PLAY_INTRIGUE, 0, 0, 6, "Repel Drow Invaders", "Play Repel Drow Invaders", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_TARGETOPPONENT, 0, 0, 1, "AI Player 2", "Select AI Player 2", "", 3,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Cliffwatch Inn C", "Place Agent on Cliffwatch Inn C", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_OFFEREDQUEST, 0, 0, 6, "Investigate Aberrant Infestation", "Take Investigate Aberrant Infestation", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.ASSIGN_WORKER, 0, 0, 2, "Castle Waterdeep", "Place Agent on Castle Waterdeep", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.END_TURN, 0, 0, 1, "Player", "End Turn", "", 1,0, null),
        new TutorialStep(TutorialStepType.SetupAction, 0, SelectionHint.SELECT_ADVENTURERS, 4117, 1, 0, "", "Select Adventurers", "", 3,0, null),
        new TutorialStep(TutorialStepType.Wait,    (uint)TutorialStepFlags.HideAllPopups, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.TextPopup, 0, 0, 0, 0, 0, "", "At the start of Round 5, each player receives an\nadditional Agent which is available to them\nfor the rest of the game.", TEXT_ClickToContinue, 1, 0, null),
        new TutorialStep(TutorialStepType.TextPopup, 0, 0, 0, 0, 0, "", "You've learned the basics of Lords of Waterdeep.\n" +
            "Now, try completing the game on your own.\n\nRemember your Lord will give you bonuses at " +
            "the end of the game for each Arcana and Warfare Quest you complete.\n\n" +
            "Additionally, your Plot Quest will give you extra points for each Arcana Quest you complete.", TEXT_ClickToContinue, 1, 0, null),
        new TutorialStep(TutorialStepType.Wait,   16384, 0, 0, 0, 0, "", "", "", 0, 0, null),
        new TutorialStep(TutorialStepType.TextPopup,    0, 0, 0, 0, 0, "", "Round 8 has ended. Now it is time to reveal the Lords and the Final Scoring.", TEXT_ClickToContinue, 1, 0, null)
    };
}
