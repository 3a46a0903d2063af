using System;
using System.Runtime.InteropServices;

/// <summary>
/// The summary of a saved or online game: written as the short save file (BinaryFormatter) and handed over by the
/// native save callback and game lists with the same field order (WDShortSaveStruct).
/// </summary>
[Serializable]
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct ShortSaveStruct
{
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
	public string bellevoHeader;
	public int saveFileVersionNumber;
	public uint packedPlayerCount;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string player1Name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string player2Name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string player3Name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string player4Name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string player5Name;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string player6Name;
	public int player1Faction, player2Faction, player3Faction, player4Faction, player5Faction, player6Faction;
	public int player1State, player2State, player3State, player4State, player5State, player6State;
	public uint player1ID, player2ID, player3ID, player4ID, player5ID, player6ID;
	public int player1Avatar, player2Avatar, player3Avatar, player4Avatar, player5Avatar, player6Avatar;
	public uint player1Rating, player2Rating, player3Rating, player4Rating, player5Rating, player6Rating;
	public int gameID;
	public uint gameType;
	public int roundNumber;
	public uint decisionPlayerFlags;
	public int currentTurnPlayerIndex;
	public int worldDataVersion;
	public int savedDataSize;
	public uint updateTime;
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
	public string bellevoFooter;
}
