using UnityEngine;

/// <summary>
/// The cursor over the current tutorial's steps. It passes over SetupAction steps, which the engine replays before
/// play, and while it runs only the options the current step asks for stay visible.
/// </summary>
public class Tutorial
{
	public static TutorialStep[] m_CurrentTutorialSteps;
	public static int s_CurrentTutorialIndex;

	// Panel layouts by TutorialStep.m_PanelLayout (0 = the default centred panel): a 3x3 grid of screen anchors,
	// then wide panels along the top, bottom, left and right edges.
	private static readonly TutorialPanelLayout[] s_PanelLayouts = {
		null,
		new TutorialPanelLayout(new Vector2(0f, 1f), new Vector2(270f, -145f), new Vector2(500f, 250f)),
		new TutorialPanelLayout(new Vector2(0.5f, 1f), new Vector2(0f, -145f), new Vector2(500f, 250f)),
		new TutorialPanelLayout(new Vector2(1f, 1f), new Vector2(-270f, -145f), new Vector2(500f, 250f)),
		new TutorialPanelLayout(new Vector2(0f, 0.5f), new Vector2(270f, 0f), new Vector2(500f, 250f)),
		new TutorialPanelLayout(new Vector2(0.5f, 0.5f), new Vector2(0f, 0f), new Vector2(500f, 250f)),
		new TutorialPanelLayout(new Vector2(1f, 0.5f), new Vector2(-270f, 0f), new Vector2(500f, 250f)),
		new TutorialPanelLayout(new Vector2(0f, 0f), new Vector2(270f, 145f), new Vector2(500f, 250f)),
		new TutorialPanelLayout(new Vector2(0.5f, 0f), new Vector2(0f, 145f), new Vector2(500f, 250f)),
		new TutorialPanelLayout(new Vector2(1f, 0f), new Vector2(-270f, 145f), new Vector2(500f, 250f)),
		new TutorialPanelLayout(new Vector2(0.5f, 1f), new Vector2(0f, -110f), new Vector2(900f, 180f)),
		new TutorialPanelLayout(new Vector2(0.5f, 0f), new Vector2(0f, 110f), new Vector2(900f, 180f)),
		new TutorialPanelLayout(new Vector2(0f, 0.5f), new Vector2(220f, 0f), new Vector2(400f, 500f)),
		new TutorialPanelLayout(new Vector2(1f, 0.5f), new Vector2(-220f, 0f), new Vector2(400f, 500f)),
	};

	private int m_StepIndex;

	private static int StepCount()
	{
		return (m_CurrentTutorialSteps != null) ? m_CurrentTutorialSteps.Length : 0;
	}

	private static bool IsShown(int index)
	{
		return m_CurrentTutorialSteps[index] != null && m_CurrentTutorialSteps[index].m_StepType != TutorialStepType.SetupAction;
	}

	/// <summary>
	/// Puts the cursor on the first step of m_CurrentTutorialSteps after the setup steps.
	/// </summary>
	public void Start()
	{
		m_StepIndex = 0;
		while (m_StepIndex < StepCount() && !IsShown(m_StepIndex)) {
			++m_StepIndex;
		}
	}

	public bool IsCompleted()
	{
		return m_StepIndex >= StepCount();
	}

	public TutorialStep GetCurrentStep()
	{
		return IsCompleted() ? null : m_CurrentTutorialSteps[m_StepIndex];
	}

	/// <summary>
	/// The step before the current one (the current one when it is the first).
	/// </summary>
	public TutorialStep GetPreviousStep()
	{
		for (int i = m_StepIndex - 1; i >= 0 && i < StepCount(); --i) {
			if (IsShown(i)) {
				return m_CurrentTutorialSteps[i];
			}
		}
		return GetCurrentStep();
	}

	public void Advance()
	{
		do {
			++m_StepIndex;
		} while (m_StepIndex < StepCount() && !IsShown(m_StepIndex));
	}

	/// <summary>
	/// One step back; stays on the first step.
	/// </summary>
	public void Backup()
	{
		for (int i = System.Math.Min(m_StepIndex, StepCount()) - 1; i >= 0; --i) {
			if (IsShown(i)) {
				m_StepIndex = i;
				return;
			}
		}
	}

	public TutorialPanelLayout GetTutorialPanelLayout()
	{
		TutorialStep step = GetCurrentStep();
		if (step == null || step.m_PanelLayout <= 0 || step.m_PanelLayout >= s_PanelLayouts.Length) {
			return null;
		}
		return s_PanelLayouts[step.m_PanelLayout];
	}

	// A Wait step with this flag waits for the end of the game, which the player plays out.
	private const uint k_StepFlagWaitForGameOver = 0x00004000;

	/// <summary>
	/// Hides every option the current step does not ask for: a UserAction step keeps the options with its hint and
	/// selection id (0 = any); other steps keep none. A completed tutorial, or a step that waits for the end of the
	/// game, hides nothing.
	/// </summary>
	public void UpdateGameOptions()
	{
		TutorialStep step = GetCurrentStep();
		if (step != null && step.m_StepType == TutorialStepType.Wait && (step.m_StepFlags & k_StepFlagWaitForGameOver) != 0) {
			step = null;
		}
		ushort selectionID = (step != null) ? step.GetSelectionID() : (ushort)0;
		for (int i = 0; i < GameOptions.m_OptionCount; ++i) {
			bool bHidden = false;
			if (step != null) {
				bHidden = step.m_StepType != TutorialStepType.UserAction
					|| (step.m_SelectionHint != 0 && GameOptions.GetSelectionHintForOptionIndex(i) != step.m_SelectionHint)
					|| (selectionID != 0 && GameOptions.GetSelectionIDForOptionIndex(i) != selectionID);
			}
			GameOptions.SetOptionHidden(i, bHidden);
		}
	}
}
