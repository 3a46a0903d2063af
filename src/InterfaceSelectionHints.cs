/*
 * Holds a static table that pairs each drag selection with a drag target type, an integer, two
 * flags, an opaque color and a label string, and declares the enum of drag target types that the
 * table uses. The class has no methods of its own and only carries this data.
 */
using UnityEngine;

public class InterfaceSelectionHints : MonoBehaviour
{

    /// <summary>
    /// Each EDragSelection appears in exactly one entry, but target types repeat: eleven selections
    /// share E_DRAGTARGET_ASSIGNWORKER and two share E_DRAGTARGET_SELECTBUILDING, so the target
    /// type alone does not pick out an entry. Every E_DRAGTARGET_ASSIGNWORKER entry is white with
    /// both flags true, and every other entry has both flags false. The integer is 0 in all
    /// entries. Four entries, CRAZY_QUEST and the three PLACE_ selections, use string.Empty as
    /// their label. Being a static initializer, the array is built once, the first time the class
    /// is used.
    /// </summary>
    public static DragSelectionHintDefinition[] m_DragSelectionHintMapping = new DragSelectionHintDefinition[]
    {
        new DragSelectionHintDefinition
        (
            EDragSelection.ASSIGN_WORKER,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            "ASSIGN"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.PLAY_INTRIGUE,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            "USE"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.ACQUIRE_QUEST,
            EDragTargetType.E_DRAGTARGET_ACQUIREQUEST,
            0,
            false,
            false,
            new Color32(0, 255, 0, 255),
            "SELECT"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.URGENT_QUEST,
            EDragTargetType.E_DRAGTARGET_COMPLETEQUEST,
            0,
            false,
            false,
            new Color32(160, 73, 204, 255),
            "COMPLETE"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.COMEDY_QUEST,
            EDragTargetType.E_DRAGTARGET_REVEALEDQUEST,
            0,
            false,
            false,
            new Color32(0, 255, 0, 255),
            "SELECT"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.BUILD_BUILDING,
            EDragTargetType.E_DRAGTARGET_SELECTBUILDING,
            0,
            false,
            false,
            new Color32(0, 255, 0, 255),
            "BUILD"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.TRAGEDY_BUILDING,
            EDragTargetType.E_DRAGTARGET_REVEALEDBUILDING,
            0,
            false,
            false,
            new Color32(0, 255, 0, 255),
            "SELECT"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.DRAW_INTRIGUE,
            EDragTargetType.E_DRAGTARGET_PLAYINTRIGUE,
            0,
            false,
            false,
            new Color32(255, 255, 255, 255),
            "PLAY"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.DISCARD_INTRIGUE,
            EDragTargetType.E_DRAGTARGET_DISCARDINTRIGUE,
            0,
            false,
            false,
            new Color32(255, 0, 0, 255),
            "DISCARD"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.CRAZY_QUEST,
            EDragTargetType.E_DRAGTARGET_RETURNAGENT,
            0,
            false,
            false,
            new Color32(255, 255, 255, 255),
            string.Empty
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.CRAZY_INTRIGUE,
            EDragTargetType.E_DRAGTARGET_DISCARDQUEST,
            0,
            false,
            false,
            new Color32(255, 0, 0, 255),
            "DISCARD"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.PROMOTE_QUEST,
            EDragTargetType.E_DRAGTARGET_GIVEQUEST,
            0,
            false,
            false,
            new Color32(70, 204, 255, 255),
            "GIVE"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.CRAZY_BUILDING,
            EDragTargetType.E_DRAGTARGET_DISCARDBUILDING,
            0,
            false,
            false,
            new Color32(255, 0, 0, 255),
            "DISCARD"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.SCARE_BUILDING,
            EDragTargetType.E_DRAGTARGET_SELECTBUILDING,
            0,
            false,
            false,
            new Color32(0, 255, 0, 255),
            "DISCARD"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.ASSIGN_GOLD,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            "PLACE GOLD"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.ASSIGN_CLERIC_DICE,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            "PLACE CLERIC"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.ASSIGN_FIGHTER_DICE,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            "PLACE FIGHTER"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.ASSIGN_ROGUE_DICE,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            "PLACE ROGUE"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.ASSIGN_WIZARD_DICE,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            "PLACE WIZARD"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.ASSIGN_MONSTER_DICE,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            "PLACE CORRUPTION"
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.PLACE_MARKET_TOKEN,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            string.Empty
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.PLACE_PROMOTIONS_TOKEN,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            string.Empty
        ),
        new DragSelectionHintDefinition
        (
            EDragSelection.PLACE_AGENT_FACILITY,
            EDragTargetType.E_DRAGTARGET_ASSIGNWORKER,
            0,
            true,
            true,
            new Color32(255, 255, 255, 255),
            string.Empty
        )
    };

	/// <summary>
	/// Only the first member has an explicit value, and each later member is numbered by its
	/// position. Inserting or reordering members therefore shifts every value that follows and
	/// changes what a stored or serialized integer refers to.
	/// </summary>
	public enum EDragTargetType
	{
		/// <summary>
		/// Numbering starts at 1, so 0, the default value of an unassigned field of this type,
		/// matches no member.
		/// </summary>
		E_DRAGTARGET_GENERIC = 1,
		/// <summary>
		/// Gets 2 implicitly, and each following member is one higher, up to 13 for
		/// E_DRAGTARGET_REVEALEDBUILDING.
		/// </summary>
		E_DRAGTARGET_ASSIGNWORKER,
		E_DRAGTARGET_PLAYINTRIGUE,
		/// <summary>
		/// Discard targets are split by card kind: intrigue is 4, quest is 7 and building is 10.
		/// </summary>
		E_DRAGTARGET_DISCARDINTRIGUE,
		E_DRAGTARGET_ACQUIREQUEST,
		E_DRAGTARGET_COMPLETEQUEST,
		E_DRAGTARGET_DISCARDQUEST,
		E_DRAGTARGET_GIVEQUEST,
		E_DRAGTARGET_SELECTBUILDING,
		E_DRAGTARGET_DISCARDBUILDING,
		/// <summary>
		/// In the table, this target is used only by CRAZY_QUEST, whose label is empty.
		/// </summary>
		E_DRAGTARGET_RETURNAGENT,
		E_DRAGTARGET_REVEALEDQUEST,
		E_DRAGTARGET_REVEALEDBUILDING
	}
}
