namespace GameData
{
	/// <summary>
	/// Quest kinds beside the five categories 0-4. QUEST_TYPE_FOR_RIVALRY is a flag.
	/// </summary>
	public enum WaterdeepQuestType
	{
		QUEST_TYPE_MANDATORY = 5,
		QUEST_TYPE_RESOURCE = 6,
		QUEST_TYPE_FOR_RIVALRY = 0x10,
	}
}
