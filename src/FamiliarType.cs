/// <summary>
/// The optional data of a tutorial step that places a familiar; no step names one.
/// </summary>
public enum FamiliarType
{
	None = 0,
}
