using System.Runtime.InteropServices;

/// <summary>
/// Rating changes of a finished online game, one entry per seat.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct NetworkGameResultData
{
	[StructLayout(LayoutKind.Sequential)]
	public struct PlayerResult
	{
		public uint userID;
		public int initialRating;
		public int updatedRating;
	}

	[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
	public PlayerResult[] result_player_data;
}
