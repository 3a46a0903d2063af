using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The front end (build index 0 for now). Blank placeholders: only the objects, components and references that the
/// code looks up, with the names and paths it uses; buttons and toggles call the handlers a scene would wire.
/// </summary>
public static class FrontEndScene
{
	public const string k_Name = "FrontEnd";
	public const string k_ThemeKey = "Option_Theme";

	public static void Build()
	{
		new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputPointerAccess));
		new GameObject("ResourceManager - Startup", typeof(ResourceManager), typeof(DontDestroyOnLoad));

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

	static AmbianceController.AmbientSound Sound(string path, int minimumRound, int maximumRound)
	{
		return new AmbianceController.AmbientSound { path = path, minimumRound = minimumRound, maximumRound = maximumRound };
	}

	/// <summary>A screen: its Animator's "isHidden" says whether it is hidden.</summary>
	static Menu Screen(string name, GameObject parent, bool hidden)
	{
		GameObject screen = SceneKit.UI(name, parent, typeof(Animator), typeof(CanvasGroup), typeof(Menu));
		screen.GetComponent<Animator>().SetBool("isHidden", hidden);
		return screen.GetComponent<Menu>();
	}

	static void BuildScreens()
	{
		GameObject frontEnd = SceneKit.UI("FrontEnd", null, typeof(Canvas), typeof(MenuManager), typeof(StartupFrame));
		MenuManager menus = frontEnd.GetComponent<MenuManager>();
		Menu main = Screen("MainMenu", frontEnd, false);
		menus.CurrentMenu = main;

		StartupFrame frame = frontEnd.GetComponent<StartupFrame>();
		frame.m_themeVariableName = k_ThemeKey;
		frame.m_themes = new StartupFrame.Theme[2];
		frame.m_themes[0].nodes = new[] { SceneKit.Image("Background_Classic", main.gameObject, Color.white).gameObject, SceneKit.Label("Logo_Classic", main.gameObject, "").gameObject };
		frame.m_themes[1].nodes = new[] { SceneKit.Image("Background_Dark", main.gameObject, Color.white).gameObject, SceneKit.Label("Logo_Dark", main.gameObject, "").gameObject };

		// The rulebook starts hidden: MenuTransition.Start deactivates it.
		Menu rules = Screen("Rulebook", frontEnd, true);
		MenuTransition transition = rules.gameObject.AddComponent<MenuTransition>();
		transition.menuTrans = rules.GetComponent<Animator>();
		UI_Rulebook rulebook = rules.gameObject.AddComponent<UI_Rulebook>();
		rulebook.m_animator = SceneKit.UI("Pages", rules.gameObject, typeof(Animator)).GetComponent<Animator>();
		rulebook.m_animatorIntName = "Page";
		rulebook.m_buttons = new UI_Rulebook.RulebookButton[4];
		for (int i = 0; i < rulebook.m_buttons.Length; i++)
			rulebook.m_buttons[i].m_toggle = SceneKit.Toggle("Page" + (i + 1), rules.gameObject, i == 0, isOn => rulebook.HandleToggleChange());
		SceneKit.Get<MenuTransition.EnterMenuEvent>(transition, "m_OnEnterMenu").AddListener(rulebook.OnMenuEnter);
		MenuTransition.ExitMenuEvent exit = SceneKit.Get<MenuTransition.ExitMenuEvent>(transition, "m_OnExitMenu");
		exit.AddListener(rulebook.OnMenuExit);
		exit.AddListener(underPopup => menus.ShowMenu(main));
		SceneKit.Button("BackButton", rules.gameObject, transition.MenuOff);

		GameObject mainObject = main.gameObject;
		SceneKit.Button("RulebookButton", mainObject, () => menus.ShowMenu(rules), transition.MenuOn);

		GoToLevel play = SceneKit.Button("PlayButton", mainObject).gameObject.AddComponent<GoToLevel>();
		play.levelToLoad = 1;
		play.GetComponent<Button>().onClick.AddListener(play.LoadLevel);

		URLButton link = SceneKit.Button("WebsiteButton", mainObject).gameObject.AddComponent<URLButton>();
		link.URL = "https://www.example.com/";
		link.GetComponent<Button>().onClick.AddListener(link.GoToURL);

		// RegisterStaticButton brings its Button through RequireComponent.
		UI_MainMenu mainMenu = mainObject.AddComponent<UI_MainMenu>();
		mainMenu.m_QuitGameButton = SceneKit.UI("QuitButton", mainObject, typeof(Image), typeof(RegisterStaticButton), typeof(ExitButton));
		mainMenu.m_QuitGameButton.GetComponent<Button>().onClick.AddListener(mainMenu.OnExitButtonPress);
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
