using System.Runtime.InteropServices;

namespace GameData
{
	/// <summary>
	/// One agent, as GetInstanceData writes it (WDWorkerData). owner_instance_id -1 marks the ambassador, and
	/// assigned_location_instance_id 0 an agent still in its owner's pool.
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct WorkerData
	{
		public int worker_instance_id;
		public int owner_instance_id;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string owner_name;
		public int owner_faction_index;
		public int assigned_location_instance_id;
	}
}
