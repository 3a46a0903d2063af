using System.Runtime.InteropServices;

/// <summary>
/// Game settings handed to StartGame; blittable, since the caller pins it. gameType bits: 2 long game, 4
/// Undermountain spaces, 8 Skullport spaces and corruption.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GameParameters
{
	public ushort gameType;
}
