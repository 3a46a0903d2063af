/// <summary>
/// A highlight shown with a tutorial step: a copy of callout prefab m_CalloutIndex attached to a board object
/// found by instance type and name (2 building, 6 card), or else the fixed interface callout m_CalloutType.
/// </summary>
public class TutorialCallout
{
	public int m_CalloutType;
	public int m_CalloutIndex;
	public int m_CalloutInstanceType;
	public string m_CalloutInstanceName;
	public int m_CalloutBuildingIndex;			// part of a building: 1 VP token, 2 cost, 3 resource icon, 4 owner text
	public string m_CalloutSortingLayerName;	// "" keeps the prefab's

	public TutorialCallout(int calloutType, int calloutIndex, int instanceType, string instanceName = "", int buildingIndex = 0, string sortingLayerName = "")
	{
		m_CalloutType = calloutType;
		m_CalloutIndex = calloutIndex;
		m_CalloutInstanceType = instanceType;
		m_CalloutInstanceName = instanceName;
		m_CalloutBuildingIndex = buildingIndex;
		m_CalloutSortingLayerName = sortingLayerName;
	}
}
