/// <summary>
/// What a tutorial step does. SetupAction steps are moves the engine replays before play; the step cursor passes
/// over them.
/// </summary>
public enum TutorialStepType
{
	SetupAction,
	Wait,				// waits for the condition its flags name
	UserAction,			// the player makes the step's selection
	TextPopup,			// a panel to read and confirm
	ContinuePrompt,		// offers the next tutorial or the exit
	ExitTutorial,		// back to the tutorials screen
	OpponentAction,		// shows nothing
}
