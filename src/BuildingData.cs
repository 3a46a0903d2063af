using System.Runtime.InteropServices;

namespace GameData
{
	/// <summary>
	/// A building with an instance (board space, Builder's Hall or owned), as GetInstanceData writes it. Same layout as
	/// WDBuildingData in stubs/WaterdeepLib/WaterdeepLib.h.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct BuildingData
	{
		public int building_instance_id;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string building_name;
		public int sourcecard_instance_id;
		public int owner_index;
		public int owner_faction_index;
		public int purchase_vp;
		public int accumulate_resource;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public short[] auxiliary_resources;
		public int order_id;
	}
}
