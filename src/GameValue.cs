/// <summary>
/// Card and quest type values of CardData.
/// </summary>
public static class GameValue
{
	public enum CardType
	{
		Quest = 0,
		Intrigue = 1,
		Building = 2,
		Lord = 4,
	}

	public enum QuestType
	{
		MandatoryQuest = 5,
	}
}
