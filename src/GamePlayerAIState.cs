using System.Runtime.InteropServices;

/// <summary>
/// isAIPlayer: 0 human, 1 or 4 easy, 2 medium, 3 hard. aiThinkingPercentage runs 0 to 100.
/// </summary>
[StructLayout(LayoutKind.Sequential)]
public struct GamePlayerAIState
{
	public int isAIPlayer;
	public int isAIThinking;
	public float aiThinkingPercentage;
}
