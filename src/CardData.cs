using System.Runtime.InteropServices;

namespace GameData
{
	/// <summary>
	/// One card, as GetInstanceData writes it (WDCardData). scene_name names the card's art prefab.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct CardData
	{
		public int card_instance_id;
		public int card_type;
		public short quest_type;
		public short intrigue_type;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string scene_name;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 64)]
		public string card_name;
	}
}
