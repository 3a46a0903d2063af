/*
 * Copied from native memory field by field in declared order, so inserting or reordering a field
 * shifts every one after it.
 */
using System.Runtime.InteropServices;

/// <summary>
/// A player's public state (WDGamePlayerState). The flags are ints, 0 or 1; lordIndex is 1-based.
/// </summary>
[StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi)]
public struct GamePlayerState
{
	public int playerIndex;
	public int playerInstanceID;
	/// <summary>
	/// 32 inline ANSI bytes including the terminator, so at most 31 characters; playerFaction
	/// begins at byte 40.
	/// </summary>
	[MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
	public string displayName;
	public int playerFaction;
	public int playerAvatar;
	public int playerRating;
	/// <summary>
	/// The seven counts follow GameStruct.eResourceType order, COIN through CORRUPTION.
	/// </summary>
	public int resourceCountGold;
	public int resourceCountCleric;
	public int resourceCountFighter;
	public int resourceCountRogue;
	public int resourceCountWizard;
	public int resourceCountVP;
	public int resourceCountCorruption;
	public int workerCount;
	public int ownedBuildingCount;
	public int cardCountIntrigue;
	public int cardCountActiveQuests;
	public int cardCountCompletedQuests;
	public int firstPlayer;
	public int hasAmbassador;
	public int activePlayer;
	public int isLordRevealed;
	public int isBlackmailed;
	public int lordCardInstanceID;
	public int lordIndex;
}
