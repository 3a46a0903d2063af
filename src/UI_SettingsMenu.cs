using UnityEngine;

/// <summary>
/// The settings screen. The animation-speed slider (1 = normal) reads as slow below the low threshold and as fast
/// above the high one.
/// </summary>
public class UI_SettingsMenu : MonoBehaviour
{
	public static float s_animSpeedLowThreshold = 0.75f;
	public static float s_animSpeedHighThreshold = 1.25f;
}
