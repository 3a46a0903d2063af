/// <summary>
/// Values of WaterdeepLib.NetworkGetUserOnlineStatus.
/// </summary>
public enum PlayerOnlineStatus
{
	STATUS_UNKNOWN = 0,
	STATUS_OFFLINE = 1,
	STATUS_ONLINE = 2,
	STATUS_AWAY = 3,
}
