using System.Runtime.InteropServices;

/// <summary>
/// One seat of a new local game (WDAppPlayerData). playerType: 0 the first human, 1 another human at the same
/// device, 2 AI with aiDifficultyLevel 0-2.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct AppPlayerData
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string name;
	public int id;
	public int userAvatar;
	public int userRating;
	public PlayerParameters playerParameters;
	public int playerType;
	public int aiDifficultyLevel;
	public int networkPlayerState;
	public uint networkPlayerTimer;
}
