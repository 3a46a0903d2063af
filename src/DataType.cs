namespace GameData
{
	/// <summary>
	/// Building instance types of GetInstanceList / GetInstanceData (WD_TYPE_* in WaterdeepLib.h).
	/// </summary>
	public enum DataType
	{
		BuildingInPlay = 2,
		Builders = 4,
		OwnedBuildings = 5,
	}
}
