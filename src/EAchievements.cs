/// <summary>
/// The platform achievements; the values are the native achievement ids (GameEvent.AchievementData.achievementID).
/// </summary>
public enum EAchievements
{
	Complete1Tutorial = 0,
	CompleteAllTutorials = 1,
	Play1OnlineGame = 2,
	Play10OnlineGames = 3,
	Play10OfflineGames = 4,
	Play30OfflineGames = 5,
	Score125Points = 6,
	Win1Game = 7,
	Win5Games = 8,
	Win100Games = 9,
	Win10OnlineGames = 10,
	WinAsAll11BasicLords = 11,
	WinWith4OrFewerCompletedQuests = 12,
	WinWith0CorruptionInSkullportGame = 13,
	StartFirstEndLast4Plus = 14,
	StartLastEndFirst4Plus = 15,
}
