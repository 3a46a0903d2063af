using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene's tutorial parts: the panel (its text and prompt, the confirm, continue and exit buttons), the
/// locator a tutorial magnifies its cards at, the interface callouts and the callout prefabs, the score gem that opens
/// the overview, and the overview's log toggle telling the tutorial the log was opened.
/// </summary>
public static partial class GameScene
{
	const int k_TutorialCallouts = 28;          // the callout types the tutorial tables use
	const int k_TutorialCalloutPrefabs = 10;    // the callout indices they use

	static void BuildTutorial(GameObject root, WaterdeepMagnifyManager magnify)
	{
		GameObject tutorial = SceneKit.UI("Tutorial", root, typeof(Canvas));
		GameObject panel = SceneKit.UI("Panel", tutorial);
		Set(s_Game, "m_TutorialRoot", tutorial, "m_TutorialPanel", panel,
			"m_TutorialPanelText_Label", SceneKit.Label("Text", panel, ""), "m_TutorialPanelPrompt", SceneKit.Label("Prompt", panel, ""),
			"m_TutorialPanelButton", SceneKit.Button("ConfirmButton", panel, s_Game.OnActionConfirmButtonTutorialPressed),
			"m_TutorialPanelContinueButton", SceneKit.Button("ContinueButton", panel, s_Game.OnButtonPressedTutorialContinue).gameObject,
			"m_TutorialPanelExitButton", SceneKit.Button("ExitButton", panel, s_Game.OnButtonPressedTutorialExit).gameObject);
		Fill(s_Game, panel, "m_TutorialPanelText_ButtonConfirm", "m_TutorialMagnifyCardPanel");

		AnimationLocator magnifyLocator = Locator("TutorialLocator", magnify.gameObject, ELocatorHiddenStatus.UNDEFINED);
		SceneKit.Set(magnify, "m_TutorialMagnifyCardLocator", magnifyLocator);
		SceneKit.Set(s_Game, "m_TutorialMagnifyCardLocator", magnifyLocator);

		foreach (GameObject callout in (GameObject[])FillArray(s_Game, SceneKit.UI("Callouts", tutorial), "m_TutorialInterfaceCallouts", k_TutorialCallouts))
			callout.SetActive(false);
		GameObject[] prefabs = new GameObject[k_TutorialCalloutPrefabs];
		for (int i = 0; i < prefabs.Length; i++)
			prefabs[i] = Prefab("Callout" + i, typeof(Canvas));
		SceneKit.Set(s_Game, "m_TutorialInterfaceCalloutPrefabs", prefabs);

		WaterdeepLogAndSummary log = SceneKit.Get<WaterdeepLogAndSummary>(s_Game, "m_LogSummaryScreen");
		SceneKit.Button("ScoreGem", root.transform.Find("Hud/LocalPlayer").gameObject, log.OnMenuEnter, s_Game.OnButtonPressedTutorialScoreGem);
		log.m_logToggle.onValueChanged.AddListener(isOn => { if (isOn) s_Game.OnButtonPressedTutorialLogButton(); });
	}
}
