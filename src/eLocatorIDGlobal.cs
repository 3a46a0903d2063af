/// <summary>
/// Animation locator ids keyed by the player instance id (WD_LOC_* in WaterdeepLib.h): the parts of a player's panel,
/// and TemporaryWorkerDrag, where the player's temporary worker leaves from when it is dropped.
/// </summary>
public enum eLocatorIDGlobal
{
	Player_CompletedQuest = 3,
	PlotQuestAnnounce = 5,
	Player_IntrigueCard = 7,
	Player_ActiveQuest = 8,
	Player_Worker = 11,
	Player_WorkerReturn = 16,
	TemporaryWorkerDrag = 31,
}
