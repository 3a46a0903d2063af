/*
 * Builds every front-end screen under the frame object. Build makes one avatar sprite array and
 * hands it to both the offline and the online screens. Each screen comes from Screen, which adds a
 * CanvasGroup and a RegisterMenuConditional keyed to the same theme variable as the frame and
 * gives it one Animator node per theme. Buttons reach a screen by calling ScreenManager.PushScene
 * with its menu name, so those strings must match the menuName passed to Screen character for
 * character; Back pops the top screen. The card gallery and rulebook builders are public and
 * return their component so that other scenes can reuse them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The front end's screens, each registered with the ScreenManager by RegisterMenuConditional (two themes, each
/// with its own Animator): the main menu (registered first, so it is the bottom screen), the offline create-game
/// screen ("Offline Games"), the tutorials, the card gallery, the rulebook, the in-app purchase menu and the online
/// screens (OnlineScreens).
/// </summary>
public static class FrontEndScreens
{
	/// <summary>The avatars a player can pick; the AI players' avatar comes after them.</summary>
	public const int k_AvatarCount = 8;

	public static void Build(GameObject frontEnd)
	{
		// The array holds k_AvatarCount + 1 = 9 sprites, named Avatar1 to Avatar9: indices 0–7 are
		// the pickable avatars and index 8 is the AI's.
		Sprite[] avatars = new Sprite[k_AvatarCount + 1];
		for (int i = 0; i < avatars.Length; i++) avatars[i] = new Sprite { name = "Avatar" + (i + 1) };
		BuildMainMenu(frontEnd);
		BuildOfflineGames(frontEnd, avatars);
		BuildTutorials(frontEnd);
		BuildCardGallery(frontEnd);
		BuildRulebook(frontEnd);
		BuildStore(frontEnd);
		// The online screens get this same array instance, so every avatar display in the front
		// end reads the same sprites.
		OnlineScreens.Build(frontEnd, avatars);
	}

	/// <summary>
	/// menuName is the key that PushScene calls look up. For example, the main menu's "Offline
	/// Games" button only works because BuildOfflineGames passes exactly "Offline Games" here.
	/// </summary>
	internal static GameObject Screen(string name, GameObject parent, string menuName)
	{
		GameObject screen = SceneKit.UI(name, parent, typeof(CanvasGroup), typeof(RegisterMenuConditional));
		RegisterMenuConditional register = screen.GetComponent<RegisterMenuConditional>();
		register.menuName = menuName;
		register.m_themeVariableName = FrontEndScene.k_ThemeKey;
		// Classic comes first and Dark second, the same order as the frame's m_themes
		// (Background_Classic at 0, Background_Dark at 1), so one saved theme index selects
		// matching nodes in both.
		register.m_themes = new[] { Theme("Classic", screen), Theme("Dark", screen) };
		return screen;
	}

	static RegisterMenuConditional.Theme Theme(string name, GameObject screen)
	{
		// Each theme gets its own child node with its own Animator, and that node is the only one
		// in its nodes list.
		GameObject node = SceneKit.UI(name, screen, typeof(Animator));
		return new RegisterMenuConditional.Theme { animator = node.GetComponent<Animator>(), nodes = new[] { node } };
	}

	internal static void Back(GameObject screen)
	{
		// The lambda reads ScreenManager.instance when the button is clicked, not while the scene
		// is built.
		SceneKit.Button("BackButton", screen, () => ScreenManager.instance.PopScene());
	}

	/// <summary>
	/// Every Avatar_UI made here shares the caller's sprite array rather than holding its own copy.
	/// </summary>
	internal static Avatar_UI Avatar(GameObject parent, Sprite[] avatars)
	{
		Avatar_UI avatar = SceneKit.UI("Avatar", parent, typeof(Avatar_UI)).GetComponent<Avatar_UI>();
		avatar.m_image = SceneKit.Image("Picture", avatar.gameObject, Color.white);
		avatar.m_avatarSprites = avatars;
		return avatar;
	}

	/// <summary>A panel switched by the main menu's MenuManager; its Animator's "isHidden" says whether it is hidden.</summary>
	static Menu Panel(string name, GameObject parent, bool hidden)
	{
		GameObject panel = SceneKit.UI(name, parent, typeof(Animator), typeof(CanvasGroup), typeof(Menu));
		// The initial hidden flag is set before the Menu is returned, so a panel starts in the
		// state its caller chose.
		panel.GetComponent<Animator>().SetBool("isHidden", hidden);
		return panel.GetComponent<Menu>();
	}

	static void BuildMainMenu(GameObject frontEnd)
	{
		GameObject main = Screen("MainMenu", frontEnd, "Main Menu");
		MenuManager menus = main.AddComponent<MenuManager>();
		Menu buttons = Panel("Buttons", main, false);
		// The visible button panel starts as the current menu, which ShowMenu later switches away
		// from.
		menus.CurrentMenu = buttons;
		GameObject panel = buttons.gameObject;
		// Each of these strings must equal a menuName registered through Screen, such as "Card
		// Gallery" in BuildCardGallery.
		SceneKit.Button("OfflineGamesButton", panel, () => ScreenManager.instance.PushScene("Offline Games"));
		SceneKit.Button("TutorialsButton", panel, () => ScreenManager.instance.PushScene("Tutorials"));
		SceneKit.Button("CardGalleryButton", panel, () => ScreenManager.instance.PushScene("Card Gallery"));
		SceneKit.Button("RulebookButton", panel, () => ScreenManager.instance.PushScene("Rulebook"));
		SceneKit.Button("StoreButton", panel, () => ScreenManager.instance.PushScene("In-App Purchase"));
		SceneKit.Button("OnlineButton", panel, () => ScreenManager.instance.PushScene("Login"));

		// The extras panel: shown over the buttons by MenuManager and MenuTransition (hidden until then, deactivated
		// 0.75 s after it is closed); entering it selects the website button, leaving it shows the buttons again.
		Menu extras = Panel("Extras", main, true);
		// The transition drives the extras panel's own Animator, the one Panel already set to
		// hidden.
		MenuTransition transition = extras.gameObject.AddComponent<MenuTransition>();
		transition.menuTrans = extras.GetComponent<Animator>();
		URLButton link = SceneKit.Button("WebsiteButton", extras.gameObject).gameObject.AddComponent<URLButton>();
		link.URL = "https://www.example.com/";
		link.GetComponent<Button>().onClick.AddListener(link.GoToURL);
		// SceneKit.Get reaches private event fields by name, so renaming m_OnEnterMenu or
		// m_OnExitMenu breaks this only at run time.
		SceneKit.Get<MenuTransition.EnterMenuEvent>(transition, "m_OnEnterMenu").AddListener(link.GetComponent<Button>().Select);
		// The underPopup argument is ignored; leaving the extras panel always shows the button
		// panel.
		SceneKit.Get<MenuTransition.ExitMenuEvent>(transition, "m_OnExitMenu").AddListener(underPopup => menus.ShowMenu(buttons));
		SceneKit.Button("BackButton", extras.gameObject, transition.MenuOff);
		// The button has two listeners, ShowMenu and then MenuOn, so the extras panel becomes
		// current before its transition starts.
		SceneKit.Button("ExtrasButton", panel, () => menus.ShowMenu(extras), transition.MenuOn);

		// RegisterStaticButton brings its Button through RequireComponent.
		UI_MainMenu mainMenu = main.AddComponent<UI_MainMenu>();
		mainMenu.m_QuitGameButton = SceneKit.UI("QuitButton", panel, typeof(Image), typeof(RegisterStaticButton), typeof(ExitButton));
		// GetComponent<Button> finds the Button that RegisterStaticButton required, because no
		// Button is listed among the components above.
		mainMenu.m_QuitGameButton.GetComponent<Button>().onClick.AddListener(mainMenu.OnExitButtonPress);
	}

	static void BuildOfflineGames(GameObject frontEnd, Sprite[] avatars)
	{
		GameObject screen = Screen("OfflineGames", frontEnd, "Offline Games");
		UI_OfflineCreateGame offline = screen.AddComponent<UI_OfflineCreateGame>();
		// The audio handler is read once here. If ScreenManager.instance is null at build time,
		// the click action stays silent for the life of the screen.
		AudioSettingsHandler audio = ScreenManager.instance != null ? ScreenManager.instance.m_audioHandler : null;
		UnityEngine.Events.UnityAction<bool> click = isOn => { if (audio != null) audio.PlayToggleSound(); };
		offline.m_dragLayer = SceneKit.UI("DragLayer", screen);
		RectTransform dragLayer = offline.m_dragLayer.GetComponent<RectTransform>();

		// The six seats: a click cycles the seat, a drop fills or swaps it, a drag out of every seat empties it.
		GameObject seats = SceneKit.UI("Seats", screen);
		// These three arrays are parallel: index i holds Seat i's slot, its drag source and its
		// rename button.
		offline.m_factionSlots = new UIP_CreateGameSlot[6];
		offline.m_factionDragSlots = new UI_DragSource[6];
		offline.m_renameButtons = new Button[6];
		for (int i = 0; i < 6; i++)
		{
			// This copies the loop variable because a C# for loop shares i across iterations, so
			// without the copy every lambda would see 6.
			int index = i;
			GameObject parent = seats;
			// Only Seat5 sits under m_sixthPlayerSlotBase; seats 0–4 sit directly under Seats.
			if (i == 5) parent = offline.m_sixthPlayerSlotBase = SceneKit.UI("SixthSeatBase", seats);
			GameObject seat = SceneKit.UI("Seat" + i, parent, typeof(Image), typeof(Button), typeof(UIP_CreateGameSlot), typeof(UI_DragSource), typeof(UI_DropTarget));
			UIP_CreateGameSlot slot = offline.m_factionSlots[i] = seat.GetComponent<UIP_CreateGameSlot>();
			// The slot index is the seat number cast to uint, from 0 to 5.
			slot.index = (uint)i;
			slot.m_profile = new ProfileManager.OfflineProfileEntry();
			slot.m_factionEmblem = SceneKit.Image("Emblem", seat, Color.white).gameObject;
			slot.m_avatar = Avatar(seat, avatars);
			slot.m_playerName = SceneKit.Label("Name", seat, "");
			slot.m_AiBase = SceneKit.UI("AIBase", seat);
			slot.m_AiEasy = SceneKit.Label("Easy", slot.m_AiBase, "Easy").gameObject;
			slot.m_AiMed = SceneKit.Label("Medium", slot.m_AiBase, "Medium").gameObject;
			slot.m_AiHard = SceneKit.Label("Hard", slot.m_AiBase, "Hard").gameObject;
			slot.m_AI_AvatarIndex = k_AvatarCount + 1;
			// The names shown run from "AI Player 1" to "AI Player 6", one higher than the slot
			// index.
			slot.m_AI_Name = "AI Player " + (i + 1);
			slot.m_dragSource = offline.m_factionDragSlots[i] = seat.GetComponent<UI_DragSource>();
			// All drag sources share one drag layer, the DragLayer object's RectTransform.
			slot.m_dragSource.m_dragLayer = dragLayer;
			seat.GetComponent<UI_DropTarget>().m_onDrop.AddListener(offline.PlayerSlotDropped);
			seat.GetComponent<Button>().onClick.AddListener(() => offline.OnPlayerPressed(index));
			offline.m_renameButtons[i] = SceneKit.Button("RenameButton", seat, () => offline.OnPlayerRenamePressed(index));
		}

		// The opponents: AI and human buttons, the four default draggables and the list of local profiles.
		GameObject opponents = offline.m_oppList = SceneKit.UI("Opponents", screen);
		// The level number passed to HandleClickOnAI is the position in this array, so 0 is Human
		// and 3 is Hard.
		string[] levels = { "Human", "Easy", "Medium", "Hard" };
		for (int level = 0; level < 4; level++)
		{
			int aiLevel = level;
			SceneKit.Button(levels[level] + "Button", opponents, () => offline.HandleClickOnAI(aiLevel));
		}
		offline.m_defaultDraggables = new UIP_CreateGameDraggable[4];
		for (int j = 0; j < 4; j++)
		{
			// (j + 1) % 4 rotates the names: j = 0 → EasyPlayer, 1 → MediumPlayer, 2 → HardPlayer,
			// 3 → HumanPlayer.
			GameObject draggable = SceneKit.UI(levels[(j + 1) % 4] + "Player", opponents, typeof(Image), typeof(UIP_CreateGameDraggable), typeof(UI_DragSource));
			draggable.GetComponent<UI_DragSource>().m_dragLayer = dragLayer;
			offline.m_defaultDraggables[j] = draggable.GetComponent<UIP_CreateGameDraggable>();
		}
		UIC_FriendsList profiles = offline.m_profileList = SceneKit.UI("ProfileList", opponents, typeof(UIC_FriendsList)).GetComponent<UIC_FriendsList>();
		profiles.m_content = SceneKit.UI("Content", profiles.gameObject).transform;
		// The profile row is built without a parent and made a prefab by MakePrefab before it
		// becomes m_profilePrefab.
		GameObject row = SceneKit.UI("ProfileRow", null, typeof(Image), typeof(Button), typeof(UIP_Profile), typeof(UI_DragSource));
		UIP_Profile profile = row.GetComponent<UIP_Profile>();
		profile.m_name = SceneKit.Label("Name", row, "");
		profile.m_avatar = Avatar(row, avatars);
		profile.m_button = row.GetComponent<Button>();
		profile.m_button.onClick.AddListener(profile.OnClick);
		row.GetComponent<UI_DragSource>().m_dragLayer = dragLayer;
		PlayerLoop.MakePrefab(row);
		profiles.m_profilePrefab = profile;

		// The name and avatar picker for a new human player.
		GameObject picker = offline.m_avatarSelect = SceneKit.UI("AvatarSelect", screen);
		offline.m_nameField = SceneKit.UI("NameField", picker, typeof(InputField)).GetComponent<InputField>();
		// There are eight toggles, one for each pickable avatar; the AI's avatar gets no toggle.
		offline.m_avatars = new Toggle[k_AvatarCount];
		for (int a = 0; a < k_AvatarCount; a++) offline.m_avatars[a] = SceneKit.Toggle("Avatar" + (a + 1), picker, false);
		SceneKit.Button("ConfirmButton", picker, offline.HandleCreateGenericHumanConfirm);
		offline.m_avatarSelectBlockerL = SceneKit.UI("BlockerLeft", screen, typeof(Image));
		offline.m_avatarSelectBlockerR = SceneKit.UI("BlockerRight", screen, typeof(Image));

		// Game type: an expansion toggle shows or hides the sixth seat, then the long-game rules apply.
		UnityEngine.Events.UnityAction<bool> gameType = isOn => { offline.CheckSixthPlayerSlot(); offline.OnGameTypeChanged(); };
		// Only the two expansion toggles run gameType; the long-game toggle below only plays the
		// click sound.
		offline.m_undermountainToggle = SceneKit.Toggle("UndermountainToggle", screen, false, gameType, click);
		offline.m_skullportToggle = SceneKit.Toggle("SkullportToggle", screen, false, gameType, click);
		offline.m_longGameToggle = SceneKit.Toggle("LongGameToggle", screen, false, click);
		offline.m_undermountainLockObj = SceneKit.Image("UndermountainLock", screen, Color.white).gameObject;
		offline.m_skullportLockObj = SceneKit.Image("SkullportLock", screen, Color.white).gameObject;
		offline.m_longGameLockObj = SceneKit.Image("LongGameLock", screen, Color.white).gameObject;

		// The field stores the button's GameObject, not the Button component.
		offline.m_startButton = SceneKit.Button("StartButton", screen, offline.CreateGame).gameObject;
		// The saved games: a row's OpenButton resumes its game, its DeleteButton deletes it.
		OnlineScreens.GameList(SceneKit.UI("GameList", screen, typeof(UIC_OfflineGameList)).GetComponent<UIC_OfflineGameList>());
		Back(screen);
	}

	/// <summary>A button for each tutorial, Tutorial0 to Tutorial7.</summary>
	static void BuildTutorials(GameObject frontEnd)
	{
		GameObject screen = Screen("Tutorials", frontEnd, "Tutorials");
		UI_Tutorials tutorials = screen.AddComponent<UI_Tutorials>();
		// Eight buttons, each passing its index from 0 to 7 through a per-iteration copy.
		for (int i = 0; i < 8; i++)
		{
			int index = i;
			SceneKit.Button("Tutorial" + i, screen, () => tutorials.OnTutorialButtonPressed(index));
		}
		Back(screen);
	}

	/// <summary>Also the pause screen's card gallery in the game scene.</summary>
	public static UI_CardGallery BuildCardGallery(GameObject frontEnd)
	{
		GameObject screen = Screen("CardGallery", frontEnd, "Card Gallery");
		UI_CardGallery gallery = screen.AddComponent<UI_CardGallery>();
		GameObject ring = SceneKit.UI("Ring", screen);
		// The ring has seven nodes, each with its own Animator assigned to m_animator.
		gallery.m_nodes = new UIP_CardGalleryNode[7];
		for (int i = 0; i < 7; i++)
		{
			UIP_CardGalleryNode node = SceneKit.UI("Node" + i, ring, typeof(Animator), typeof(UIP_CardGalleryNode)).GetComponent<UIP_CardGalleryNode>();
			node.m_animator = node.GetComponent<Animator>();
			gallery.m_nodes[i] = node;
		}
		// This list includes Assets.k_MissingCard, whose art Assets.Register does not register.
		gallery.m_cards = Assets.GalleryCards();

		// Every filter toggle asks for a rebuild; it happens when exactly one set and one type are on.
		UnityEngine.Events.UnityAction<bool> rebuild = isOn => gallery.RebuildCardLists();
		// Base and Faction start on, which gives exactly one set and one type, so the first
		// rebuild has a valid filter.
		gallery.m_setToggleBase = SceneKit.Toggle("BaseToggle", screen, true, rebuild);
		gallery.m_setToggleUM = SceneKit.Toggle("UndermountainToggle", screen, false, rebuild);
		gallery.m_setToggleSP = SceneKit.Toggle("SkullportToggle", screen, false, rebuild);
		gallery.m_typeToggleFaction = SceneKit.Toggle("FactionToggle", screen, true, rebuild);
		gallery.m_typeToggleLord = SceneKit.Toggle("LordToggle", screen, false, rebuild);
		gallery.m_typeToggleIntrigue = SceneKit.Toggle("IntrigueToggle", screen, false, rebuild);
		gallery.m_typeToggleQuest = SceneKit.Toggle("QuestToggle", screen, false, rebuild);
		gallery.m_typeToggleBuilding = SceneKit.Toggle("BuildingToggle", screen, false, rebuild);

		gallery.m_backgroundAnimator = SceneKit.UI("Background", screen, typeof(Animator)).GetComponent<Animator>();
		gallery.m_debugHalfHeightObject = SceneKit.UI("DebugHalfHeight", screen);
		// The debug toggle is a child of its own object, so that object holds both the toggle and
		// its display.
		gallery.m_debugHalfHeightToggle = SceneKit.Toggle("Toggle", gallery.m_debugHalfHeightObject, false);
		gallery.m_lowerText = SceneKit.Label("LowerText", screen, "");
		gallery.m_infoBox = SceneKit.UI("InfoBox", screen);
		gallery.m_infoBoxText = SceneKit.Label("Text", gallery.m_infoBox, "");
		gallery.m_loadingScreen = SceneKit.UI("Loading", screen);
		SceneKit.Button("LeftButton", screen, gallery.MoveLeft);
		SceneKit.Button("RightButton", screen, gallery.MoveRight);
		Back(screen);
		return gallery;
	}

	/// <summary>Also the pause screen's rulebook in the game scene.</summary>
	public static UI_Rulebook BuildRulebook(GameObject frontEnd)
	{
		GameObject screen = Screen("Rulebook", frontEnd, "Rulebook");
		UI_Rulebook rulebook = screen.AddComponent<UI_Rulebook>();
		rulebook.m_animator = SceneKit.UI("Pages", screen, typeof(Animator)).GetComponent<Animator>();
		// "Page" is the name of the Animator parameter that HandleToggleChange is expected to set.
		rulebook.m_animatorIntName = "Page";
		rulebook.m_buttons = new UI_Rulebook.RulebookButton[4];
		for (int i = 0; i < rulebook.m_buttons.Length; i++)
			rulebook.m_buttons[i].m_toggle = SceneKit.Toggle("Page" + (i + 1), screen, i == 0, isOn => rulebook.HandleToggleChange());
		Back(screen);
		return rulebook;
	}

	static void BuildStore(GameObject frontEnd)
	{
		GameObject screen = Screen("Store", frontEnd, "In-App Purchase");
		UI_InAppPurchaseMenu store = screen.AddComponent<UI_InAppPurchaseMenu>();
		// names and ids are parallel arrays: package i is named names[i] and buys ids[i].
		string[] names = { "LongGame", "Undermountain", "Skullport" };
		string[] ids = { InAppPurchaseWrapper.k_longGameID, InAppPurchaseWrapper.k_undermountainID, InAppPurchaseWrapper.k_skullportID };
		store.m_buttons = new UI_InAppPurchaseMenu.InAppButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			// This copy keeps each Buy button's purchase index fixed; reading i inside the lambda
			// would give 3.
			int index = i;
			GameObject package = SceneKit.UI(names[i], screen);
			store.m_buttons[i].button = SceneKit.Button("BuyButton", package, () => store.OnPurchaseButtonPressed(index));
			store.m_buttons[i].cost = SceneKit.Label("Cost", package, "");
			store.m_buttons[i].desc = SceneKit.Label("Description", package, "");
			store.m_buttons[i].IAP_ID = ids[i];
		}
		store.m_restorePurchaseButton = SceneKit.Button("RestoreButton", screen, store.OnRestorePurchasesPressed).gameObject;
		Back(screen);
	}
}
