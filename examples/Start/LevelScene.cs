using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The scene at build index 2, the game's (ScreenManager.LoadIntoGameScreen and GoToLevel load it): a placeholder until
/// the game scene comes. Its back button returns to the front end as leaving a game does.
/// </summary>
public static class LevelScene
{
	public const string k_Name = "Level";

	public static void Build()
	{
		new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
		GameObject level = SceneKit.UI("Level", null, typeof(Canvas));
		SceneKit.Label("Title", level, "Level 1 (placeholder)");
		SceneKit.Button("BackButton", level, () => ScreenManager.instance.GoToFrontEndScreens(false));
	}
}
