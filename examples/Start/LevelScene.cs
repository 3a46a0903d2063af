using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// The scene at build index 1, which GoToLevel loads: a placeholder until the game scene comes.
/// </summary>
public static class LevelScene
{
	public const string k_Name = "Level";

	public static void Build()
	{
		new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
		GameObject level = SceneKit.UI("Level", null, typeof(Canvas));
		SceneKit.Label("Title", level, "Level 1 (placeholder)");
		GoToLevel back = SceneKit.Button("BackButton", level).gameObject.AddComponent<GoToLevel>();
		back.levelToLoad = 0;
		back.GetComponent<UnityEngine.UI.Button>().onClick.AddListener(back.LoadLevel);
	}
}
