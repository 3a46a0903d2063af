/// <summary>
/// Card instance types of GetInstanceList / GetInstanceData (WD_TYPE_* in WaterdeepLib.h).
/// </summary>
public enum GameList
{
	Card = 6,
	DiscardQuest = 12,
	DiscardIntrigue = 13,
	DiscardBuilding = 15,
}
