namespace GameData
{
	/// <summary>
	/// Per-player card and building lists of GetInstanceList. Plain ints, since the callers pass them uncast.
	/// </summary>
	public static class WaterdeepInstanceListType
	{
		public const int PLAYER_INTRIGUE = 8;
		public const int PLAYER_QUEST = 9;
		public const int PLAYER_COMPLETED = 10;
		public const int PLAYER_BUILDING = 11;
	}
}
