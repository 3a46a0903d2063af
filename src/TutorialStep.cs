/// <summary>
/// One row of a tutorial table (TutorialSteps0-7).
/// </summary>
public class TutorialStep
{
	/// <summary>
	/// Bits of m_StepFlags naming a card the step magnifies (AdvisorCheckMessage) or waits for the player to
	/// magnify (SelectOption); such a card goes to the tutorial's magnify locator.
	/// </summary>
	public enum EStepFlags : uint
	{
		StepFlag_AdvisorCheckMessage = 0x00100000,
		StepFlag_SelectOption = 0x00400000,
	}

	// Wait steps with this flag wait for the AI to pick the step's option.
	private const uint k_StepFlagWaitForAIAction = 0x00001000;

	public TutorialStepType m_StepType;
	public uint m_StepFlags;
	public ushort m_SelectionHint;
	public ushort m_SelectionID;
	public uint m_SelectionOptionalData;
	public int m_InstanceType;		// with m_InstanceName, names the selection id (1 player, 2 building, 6 card)
	public string m_InstanceName;
	public string m_TutorialText;
	public string m_TutorialPrompt;
	public int m_PanelLayout;		// Tutorial.GetTutorialPanelLayout; 0 = the default panel
	public TutorialCallout[] m_Callouts;

	// The eleventh argument is 0 in every row; nothing reads it.
	public TutorialStep(TutorialStepType stepType, uint stepFlags = 0, int selectionHint = 0, ushort selectionID = 0, uint selectionOptionalData = 0, int instanceType = 0, string instanceName = "", string tutorialText = "", string tutorialPrompt = "", int panelLayout = 0, int reserved = 0, TutorialCallout[] callouts = null)
	{
		m_StepType = stepType;
		m_StepFlags = stepFlags;
		m_SelectionHint = (ushort)selectionHint;
		m_SelectionID = selectionID;
		m_SelectionOptionalData = selectionOptionalData;
		m_InstanceType = instanceType;
		m_InstanceName = instanceName;
		m_TutorialText = tutorialText;
		m_TutorialPrompt = tutorialPrompt;
		m_PanelLayout = panelLayout;
		m_Callouts = callouts;
	}

	/// <summary>
	/// The step's selection id, else the id of the object its name gives, else 0 (any).
	/// </summary>
	public ushort GetSelectionID()
	{
		if (m_SelectionID != 0) {
			return m_SelectionID;
		}
		if (!string.IsNullOrEmpty(m_InstanceName)) {
			return (ushort)WaterdeepLib.GetInstanceID(m_InstanceType, m_InstanceName);
		}
		return 0;
	}

	public bool IsWaitForAIAction()
	{
		return m_StepType == TutorialStepType.Wait && (m_StepFlags & k_StepFlagWaitForAIAction) != 0;
	}
}
