/// <summary>
/// Animation locator ids of a player's panel, keyed by the player instance id (WD_LOC_* in WaterdeepLib.h).
/// </summary>
public enum eLocatorIDGlobal
{
	Player_CompletedQuest = 3,
	PlotQuestAnnounce = 5,
	Player_IntrigueCard = 7,
	Player_ActiveQuest = 8,
	Player_Worker = 11,
	Player_WorkerReturn = 16,
}
