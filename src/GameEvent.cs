/*
 * Fixes the byte layout of each event payload: Marshal.PtrToStructure copies fields by position,
 * so field order, types and array lengths here must match the native writer exactly, or every
 * later field is misread. Arrays are ByValArray and strings ByValTStr, so they sit inline in the
 * payload rather than behind pointers. GameEventBuffer hands handlers a pointer 8 bytes into a
 * 256-byte slot, so a payload has at most 248 bytes; the largest here, PlayerChoiceStatus, takes
 * 56. The enums name a few event and output ids.
 */
using System.Runtime.InteropServices;

/// <summary>
/// Payloads of the game events that WaterdeepLib.UpdateGame writes, one struct per event (event ids in
/// stubs/WaterdeepLib/WaterdeepLib.h). Handlers read them with Marshal.PtrToStructure.
/// </summary>
public static class GameEvent
{
	public enum Code
	{
		BuildingInPlay = 6,
		BuildingAuxiliaryResourcesChanged = 7,
		UpdateWaterdeepHarbor = 13,
	}

	public enum OUTPUT_EVENT_ID
	{
		/// <summary>
		/// Same value, 3, as GameStruct.eEventType.ANIMATION_WORKER.
		/// </summary>
		ANIMATION_WORKER = 3,
		ASSIGNING_AGENT = 5,
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct OutputEventPause
	{
		public int exclude_player_index;
		public int pause_type;
		public int pause_timer;
		public uint animation_data;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct UpdateActiveQuestList
	{
		public int owner_instance_id;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct QuestCompleted
	{
		public int card_instance_id;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct PlotQuestEffect
	{
		public uint effect_data;
		public int card_instance_id;
		public int owner_instance_id;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct RevealedCardList
	{
		public int enable_list;
		public int active_card_instance_id;
	}

	/// <summary>
	/// Also what GetPlayerChoiceStatus writes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct PlayerChoiceStatus
	{
		public int choice_count;
		public int choice_hint;
		/// <summary>
		/// Exactly 6 ints are copied inline, whatever choice_count holds, so the struct spans 2 + 6
		/// + 6 = 14 ints, 56 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public int[] choice_player_instance_id;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
		public int[] player_choice;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct MagnifyLordCard
	{
		public int reveal_player_instance_id;
		public int reveal_card_instance_id;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct TutorialAISelectedOption
	{
		/// <summary>
		/// Hint then id, both ushort, in the same order as a GameOptions record, so they compare
		/// directly with its selection hints and ids.
		/// </summary>
		public ushort selection_hint;
		public ushort selection_id;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct AchievementData
	{
		public int achievementID;
		public int data;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct GameOver
	{
		public int playEndGamePopup;
	}

	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct TurnNumber
	{
		public int roundNumber;
		/// <summary>
		/// 32 ANSI bytes including the terminator, so at most 31 characters arrive; playerFaction
		/// then sits at byte 36.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string playerName;
		public int playerFaction;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct LoadProgress
	{
		public float progress;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct OutputEventAnimationCard
	{
		public int card_instance_id;
		public int animation_source_location;
		public int animation_source_instance_id;
		public int animation_destination_location;
		public int animation_destination_instance_id;
		public int animation_owner_instance_id;
		public uint animation_extra_data;
		public int animation_event_hint;
		public int effect_type;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct OutputEventAnimationWorker
	{
		public int worker_instance_id;
		public int animation_source_location;
		public int animation_source_instance_id;
		public int animation_destination_location;
		public int animation_destination_instance_id;
	}

	/// <summary>
	/// animation_card_instance_id packs the resource type (bits 0-7), a delay (8-15) and a signed count (16-31).
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct OutputEventAnimationResource
	{
		/// <summary>
		/// Example: 0xFFFE0305 unpacks to type 5 (VICTORYPOINT in GameStruct.eResourceType), delay
		/// 3, and count -2 once the top 16 bits are read as signed.
		/// </summary>
		public uint animation_card_instance_id;
		public uint animation_source_location;
		public uint animation_source_instance_id;
		public uint animation_destination_location;
		public uint animation_destination_instance_id;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct AssigningAgent
	{
		public int assign_player_instance_id;
		public int assign_agent_instance_id;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct BuildingInPlayStatus
	{
		public int cardinplay_instance_id;
		public int remove_building;
		public int order_id;
		public int owner_index;
		public int hall_index;
		public int owner_faction_index;
		public int purchase_vp;
		public int accumulate_resource;
		/// <summary>
		/// 8 shorts inline, 16 bytes after the 8 ints, for 48 bytes in all;
		/// BuildingAuxiliaryResources carries the same array after one int.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public short[] auxiliary_resources;
	}

	[StructLayout(LayoutKind.Sequential)]
	public struct BuildingAuxiliaryResources
	{
		public int cardinplay_instance_id;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 8)]
		public short[] auxiliary_resources;
	}

	/// <summary>
	/// Also what GetWaterdeepHarborStatus writes.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	public struct UpdateWaterdeepHarbor
	{
		public int waterdeep_harbor_closed;
		/// <summary>
		/// Three ushorts take bytes 4 to 9; natural alignment pads 2 bytes so waterdeep_harbor_open
		/// starts at byte 12, and the struct is 24 bytes.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public ushort[] waterdeep_harbor_instance_id;
		[MarshalAs(UnmanagedType.ByValArray, SizeConst = 3)]
		public int[] waterdeep_harbor_open;
	}
}
