/// <summary>
/// Event ids and animation locator ids that the game events carry (stubs/WaterdeepLib/WaterdeepLib.h).
/// </summary>
public static class GameStruct
{
	public enum eEventType
	{
		ANIMATION_CARD = 2,
		ANIMATION_WORKER = 3,
		ANIMATION_RESOURCE = 4,
	}

	public enum eResourceType
	{
		COIN = 0,
		CLERIC = 1,
		FIGHTER = 2,
		ROGUE = 3,
		WIZARD = 4,
		VICTORYPOINT = 5,
		CORRUPTION = 6,
	}

	public enum eResourceTokenLocation
	{
		LOCATION_CARD = 3,
		LOCATION_BUILDING = 19,
		LOCATION_PLAYER = 20,
		LOCATION_CORRUPTION = 24,
		LOCATION_CORRUPTION_TRACK = 25,
	}

	public enum eCardLocation
	{
		LOCATION_DISCARD = 22,
	}

	public enum eMaterialLocation
	{
		CARD_WORLD_INFORM = 22,
	}
}
