using System.Runtime.InteropServices;

/// <summary>
/// The local player's avatar and faction sent to the server; blittable.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GamePlayerParameters
{
	public byte avatar;
	public byte avatarColorIndex;
}
