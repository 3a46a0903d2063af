/// <summary>
/// The reply codes of a matchmaking request (NetworkEvent.Event_MatchmakingReply data; WD_MATCHMAKING_* in
/// WaterdeepLib.h).
/// </summary>
public enum ECreateMatchmakingError
{
	NETMSG_MATCHMAKING_PENDING = 0,
	NETMSG_MATCHMAKING_SUCCESS = 1,
	NETMSG_MATCHMAKING_FAILED = 2,
	NETMSG_MATCHMAKING_TOO_MANY_OPEN = 3,
}
