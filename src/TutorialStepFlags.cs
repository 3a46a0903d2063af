/// <summary>
/// Named bits of TutorialStep.m_StepFlags (WaterdeepGame reads the others as numbers). HideAllPopups is the bit of
/// the Wait steps that wait for the next options; the PopupManager also closes its popup on it.
/// </summary>
public enum TutorialStepFlags : uint
{
	RetainDialogTextures = 0x00000010,
	HideAllPopups = 0x00008000,
}
