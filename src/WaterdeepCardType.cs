/*
 * Names card kind 0, the quest card, for the game data.
 */
namespace GameData
{
	public enum WaterdeepCardType
	{
		CARD_TYPE_QUEST = 0,
	}
}
