/*
 * Mirrors one native chat line field by field, in declaration order, so marshalling copies it with
 * ANSI strings.
 */
using System.Runtime.InteropServices;

namespace GameData
{
	/// <summary>
	/// One chat line (WDChatChannelMessageEntry). chatTimestamp reads "date HH:MM".
	/// </summary>
	[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
	public struct ChatChannelMessageEntry
	{
		public uint chatUserID;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string chatUserDisplayName;
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
		public string chatTimestamp;
		/// <summary>
		/// The message is an inline fixed buffer of at most 255 characters plus its terminating
		/// null.
		/// </summary>
		[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 256)]
		public string chatMessage;
	}
}
