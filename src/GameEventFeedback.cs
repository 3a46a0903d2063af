/// <summary>
/// Handed to every event handler. A handler sets bBreakFromUpdateLoop to stop GameEventBuffer.Update after the
/// current event; the remaining events wait for the next Update.
/// </summary>
public class GameEventFeedback
{
	public bool bBreakFromUpdateLoop;
}
