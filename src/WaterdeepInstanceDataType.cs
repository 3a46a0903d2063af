namespace GameData
{
	/// <summary>
	/// Instance types of GetInstanceData that callers pass uncast.
	/// </summary>
	public static class WaterdeepInstanceDataType
	{
		public const int BUILDING = 2;
	}
}
