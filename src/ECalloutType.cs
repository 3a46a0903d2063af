/// <summary>
/// Callout type of a tutorial callout attached to a board object.
/// </summary>
public enum ECalloutType
{
	eCT_Requirement_Highlight = 0,
}
