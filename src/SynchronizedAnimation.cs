/// <summary>
/// Animation locator ids used by the resource choice popup (WD_LOC_* in WaterdeepLib.h).
/// </summary>
public enum SynchronizedAnimation
{
	k_None = 4,
	k_UserSelectResources = 30,	// keyed by card type: 0 quest, 1 intrigue, 2 building
}
