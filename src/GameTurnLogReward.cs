using System.Runtime.InteropServices;

namespace GameData
{
	/// <summary>
	/// What one player gained in a logged turn (WDGameTurnLogReward). The id lists end at their first 0, and
	/// resources[] is indexed by resource type.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GameTurnLogReward
	{
		public int bFirstPlayer;
		public int bLiutenant;
		public int bAmbassador;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] cardRewardType;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] cardRewardInstanceIDs;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] resources;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] sourceInstanceIDs;
	}
}
