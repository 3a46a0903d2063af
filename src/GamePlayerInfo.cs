/*
 * A player's forfeit int followed by a 32-byte inline ANSI name.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct GamePlayerInfo
{
	public int forfeit;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string displayName;
}
