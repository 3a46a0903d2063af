using System.Runtime.InteropServices;

/// <summary>
/// avatarColorIndex is the player's faction, 0 to 5.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct PlayerParameters
{
	public byte avatar;
	public byte avatarColorIndex;
}
