/*
 * Field order and inline array sizes must match the native record, since it is copied by position.
 */
using System.Runtime.InteropServices;

namespace GameData
{
	/// <summary>
	/// One logged turn (WDGameTurnLogEntry). oppRewards is indexed by faction.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GameTurnLogEntry
	{
		public int player;
		public int round;
		public int turn;
		public int actionInstanceID;
		public int purchasedInstanceID;
		public int bIsStartingPlayer;
		public int bHasAmbassador;
		public int score;
		/// <summary>
		/// Embedded inline, not by pointer: each GameTurnLogReward spans 3 + 4 × 8 = 35 ints, 140
		/// bytes.
		/// </summary>
		public GameTurnLogReward rewards;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] agents;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] playedInstanceIDs;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public int[] startingResources;
		/// <summary>
		/// This array alone spans 6 × 140 = 840 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public GameTurnLogReward[] oppRewards;
	}
}
