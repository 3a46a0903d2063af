using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The front end (build index 1), loaded behind the start-up logo and again whenever a game is left. Blank
/// placeholders: only the objects, components and references that the code looks up, with the names and paths it
/// uses; buttons and toggles call the handlers a scene would wire. Its screens are in FrontEndScreens.
/// </summary>
public static class FrontEndScene
{
	public const string k_Name = "FrontEnd";
	public const string k_ThemeKey = "Option_Theme";

	public static void Build()
	{
		new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputPointerAccess));

		// Round 1 plays the harbour and market clips; the storm has no clip, so it is passed over.
		GameObject ambiance = new GameObject("Ambiance", typeof(AudioSource), typeof(AmbianceController));
		AmbianceController sounds = ambiance.GetComponent<AmbianceController>();
		sounds.m_audioSource = ambiance.GetComponent<AudioSource>();
		sounds.m_minWaitTime = 2f;
		sounds.m_maxWaitTime = 6f;
		sounds.m_sounds = new[] {
			Sound(Assets.k_AmbienceHarbor, 1, 8), Sound(Assets.k_AmbienceMarket, 1, 4),
			Sound(Assets.k_AmbienceTemple, 5, 8), Sound("Sounds/Ambience/Storm", 1, 8) };

		Camera map = new GameObject("Map Camera", typeof(Camera), typeof(PinchZoomMap)).GetComponent<Camera>();
		map.orthographic = true;
		map.orthographicSize = 3f;

		BuildScreens();
		BuildHud();
	}

	/// <summary>An ambient clip and the rounds it plays in.</summary>
	public static AmbianceController.AmbientSound Sound(string path, int minimumRound, int maximumRound)
	{
		return new AmbianceController.AmbientSound { path = path, minimumRound = minimumRound, maximumRound = maximumRound };
	}

	/// <summary>The frame around the screens: StartupFrame keeps the saved theme's backdrop and logo.</summary>
	static void BuildScreens()
	{
		GameObject frontEnd = SceneKit.UI("FrontEnd", null, typeof(Canvas), typeof(StartupFrame));
		StartupFrame frame = frontEnd.GetComponent<StartupFrame>();
		frame.m_themeVariableName = k_ThemeKey;
		frame.m_themes = new StartupFrame.Theme[2];
		frame.m_themes[0].nodes = new[] { SceneKit.Image("Background_Classic", frontEnd, Color.white).gameObject, SceneKit.Label("Logo_Classic", frontEnd, "").gameObject };
		frame.m_themes[1].nodes = new[] { SceneKit.Image("Background_Dark", frontEnd, Color.white).gameObject, SceneKit.Label("Logo_Dark", frontEnd, "").gameObject };
		FrontEndScreens.Build(frontEnd);
	}

	static void BuildHud()
	{
		GameObject hud = SceneKit.UI("uGui_HUD", null, typeof(Canvas));

		// The shared tooltip, shown once the pointer rests on a Tooltip_Location for the delay.
		GameObject tip = SceneKit.UI("ToolTip_Text", hud, typeof(Text), typeof(Tooltip_Object));
		Tooltip_Object tooltip = tip.GetComponent<Tooltip_Object>();
		tooltip.m_delayTimer = 0.5f;
		tooltip.m_displayText = tip.GetComponent<Text>();
		tooltip.m_displayBase = SceneKit.Image("Base", tip, Color.white);
		tooltip.m_displayBorder = SceneKit.Image("Border", tip, Color.white);
		Tooltip_Location help = SceneKit.UI("HelpIcon", hud, typeof(Image), typeof(Tooltip_Location)).GetComponent<Tooltip_Location>();
		help.m_tooltipText = "Click a tray handle to open or close the tray.";
		help.m_tooltipPivot = new Vector2(0f, 1f);
		help.m_tooltipOffset = new Vector2(10f, -10f);

		// Trays: the quest tray starts open (TrayAnim); the intrigue tray starts closed (TrayToggle).
		GameObject quests = SceneKit.UI("QuestTray", hud, typeof(Animator), typeof(TrayAnim));
		TrayAnim questTray = quests.GetComponent<TrayAnim>();
		questTray.toggleTray = quests.GetComponent<Animator>();
		questTray.toggleTray.SetBool("isHidden", false);
		SceneKit.Button("Handle", quests, questTray.TrayToggle);

		GameObject intrigue = SceneKit.UI("IntrigueTray", hud, typeof(Animator), typeof(TrayToggle));
		TrayToggle intrigueTray = intrigue.GetComponent<TrayToggle>();
		SceneKit.Set(intrigueTray, "tray", intrigue.GetComponent<Animator>());
		Toggle toggle = SceneKit.Toggle("Toggle", intrigue, false);
		toggle.onValueChanged.AddListener(isOn => intrigueTray.UpdateTrayState(toggle));
		SceneKit.Button("Handle", intrigue, intrigueTray.ToggleTrayState);

		// Glow images take the default glow colour and keep their own alpha.
		GlowColorAdjust glow = SceneKit.UI("Glow", hud, typeof(GlowColorAdjust)).GetComponent<GlowColorAdjust>();
		SceneKit.Set(glow, "m_GlowImageList", new[] {
			SceneKit.Image("GlowA", glow.gameObject, new Color(1f, 1f, 1f, 0.5f)),
			SceneKit.Image("GlowB", glow.gameObject, new Color(1f, 1f, 1f, 0.25f)) });
		SceneKit.Set(glow, "m_DefaultColor", new Color(1f, 0.8f, 0.2f, 1f));
	}
}
