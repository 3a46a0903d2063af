using System.Runtime.InteropServices;

/// <summary>
/// A player's online profile, as NetworkLocalPlayerProfile / NetworkRemotePlayerProfile write it.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct PlayerProfile
{
	[StructLayout(LayoutKind.Sequential)]
	public struct UserGameStats
	{
		public uint userRating;
	}

	public uint userID;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string displayName;
	public ushort userAvatar;
	public UserGameStats userGameStats;
}
