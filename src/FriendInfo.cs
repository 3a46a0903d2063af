/*
 * A friend entry in native sequential layout; displayName is a fixed 32-byte inline ANSI field.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct FriendInfo
{
	public uint userID;
	public ushort userAvatar;
	public uint userRating;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string displayName;
}
