using System.Runtime.InteropServices;

namespace GameData
{
	/// <summary>
	/// Draw and discard pile sizes and the corruption track, filled by WaterdeepLib.GetGameDeckCounts
	/// (WDGameDeckCounts). Unmanaged, so it can be passed by pointer.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct GameDeckCounts
	{
		public int questDraw;
		public int questDiscard;
		public int intrigueDraw;
		public int intrigueDiscard;
		public int buildingDraw;
		public int buildingDiscard;
		public int corruptionTrackCount;
		public uint corruptionAnimationFlags;
	}
}
