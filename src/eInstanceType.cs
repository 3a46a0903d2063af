namespace GameData
{
	/// <summary>
	/// Instance types of workers and buildings. Building is also the locator id of a building's worker spot.
	/// </summary>
	public enum eInstanceType
	{
		Building = 2,
		Worker = 3,
	}
}
