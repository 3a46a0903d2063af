/*
 * One event record, laid out in field order so Network.Update can read it from the pinned array
 * that WaterdeepLib.NetworkUpdate fills before HandleEvent dispatches it.
 */
using System.Runtime.InteropServices;

/// <summary>
/// One record of WaterdeepLib.NetworkUpdate.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct NetworkEvent
{
	/// <summary>
	/// The numbers are what the native record carries, so each member must keep its value.
	/// </summary>
	public enum EventType
	{
		Event_None = 0,
		Event_ConnectedToServer = 1,
		Event_ConnectFailed = 2,
		Event_LoginSucceeded = 3,
		Event_LoginFailed = 4,
		Event_Disconnected = 5,
		Event_JoinGameReply = 6,
		Event_UpdatedOnlineStatus = 7,
		Event_UpdatedPlayerProfile = 8,
		Event_MatchmakingReply = 9,
	}

	public EventType eventType;
	public int eventData;
}
