using UnityEngine;

/// <summary>
/// How the board shows one selection hint: the kind of drop target that takes it, the highlight colour, and the
/// label of its button on a magnified card ("" = no button).
/// </summary>
public class DragSelectionHintDefinition
{
	public ushort m_SelectionHint;
	public InterfaceSelectionHints.EDragTargetType m_DragTargetType;
	public bool m_bUseWorkerSpaceGlow;	// a building lights its worker space instead of its card
	public Color m_HighlightColor;
	public string m_OptionTextDisplay;

	// The third and fifth arguments are 0 and a copy of the glow flag in every entry; nothing reads them.
	public DragSelectionHintDefinition(EDragSelection selection, InterfaceSelectionHints.EDragTargetType dragTargetType, int reserved, bool bUseWorkerSpaceGlow, bool bReserved, Color32 highlightColor, string optionTextDisplay)
	{
		m_SelectionHint = (ushort)selection;
		m_DragTargetType = dragTargetType;
		m_bUseWorkerSpaceGlow = bUseWorkerSpaceGlow;
		m_HighlightColor = highlightColor;
		m_OptionTextDisplay = optionTextDisplay;
	}
}
