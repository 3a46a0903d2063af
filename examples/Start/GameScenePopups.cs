/*
 * Builds the popup layer under a new Popups object and the pause and log screens directly under
 * root, then registers each one on the PopupManager, on s_Game or on the managers passed in. Four
 * popups go into an array indexed by EPopups values, which is handed to the PopupManager on root;
 * the end-game popup, the hotseat overlay and the forfeit popup are stored on s_Game instead. The
 * round banner, the tally card and the sub-screens get Animator states through AddState, each
 * keyed on a parameter and value, so that their scripts run when the state is entered. BuildPause
 * needs Hud/Buttons from BuildPanels, and its m_PauseScreen is later read by BuildOnline.
 */
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene's popups (indexed by EPopups in the PopupManager: resources choice, bidding war, rapid expansion,
/// round banner), the end-of-game popup and its tally cards, the hotseat overlay, the forfeit popup, the pause
/// screen (with the card gallery and rulebook) and the log and summary screen.
/// </summary>
public static partial class GameScene
{
	static void BuildPopups(GameObject root, WaterdeepCardManager cards, WaterdeepAnimationManager animation, DragManager drag, WaterdeepMagnifyManager magnify)
	{
		GameObject popups = SceneKit.UI("Popups", root);
		// The slots are addressed by EPopups values cast to int, so the length must exceed the
		// largest of the four values used below.
		PopupBase[] indexed = new PopupBase[5];

		ActionPopup_SelectResources resources = Popup<ActionPopup_SelectResources>("SelectResources", popups);
		Fill(resources, resources.gameObject, "m_PanelTop", "m_PanelTopContent", "m_PanelBottom", "m_PanelBottomContent");
		// Set fills the array fields m_PrefabQuestIcons (8 tokens, QuestIcon0 to QuestIcon7) and
		// m_PrefabPlayerIcons (6); the loop below matches only fields typed as a single
		// GameObject, so it leaves these arrays alone, and its Substring(8) strips the eight
		// characters of m_Prefab.
		Set(resources, "m_WaterdeepGame", s_Game, "m_DragManager", drag, "m_AnimationManager", animation,
			"m_ResolvingCardLocator", Locator("ResolvingCard", resources.gameObject, ELocatorHiddenStatus.VISIBLE),
			"m_ActionButton_Confirm", SceneKit.Button("Confirm", resources.gameObject, resources.OnActionButtonConfirm).gameObject,
			"m_PrefabQuestIcons", Tokens("QuestIcon", 8), "m_PrefabPlayerIcons", Tokens("PlayerIcon", 6));
		// Each choice's token is named after its field (m_PrefabResourceNone → "ResourceNone"), so it can be told apart.
		foreach (FieldInfo field in typeof(ActionPopup_SelectResources).GetFields(BindingFlags.Instance | BindingFlags.NonPublic))
			if (field.FieldType == typeof(GameObject) && field.Name.StartsWith("m_Prefab")) field.SetValue(resources, Token(field.Name.Substring(8)));
		// The Hide toggle starts off and reports each change to SetHideValue; RevealedCards gives
		// the two revealed-card popups the same toggle.
		SceneKit.Toggle("Hide", resources.gameObject, false, resources.SetHideValue);
		indexed[(int)EPopups.SELECT_RESOURCES] = resources;
		// Bidding war and rapid expansion are two instances of the one ActionPopup_BiddingWar
		// component, told apart only by object name and slot.
		indexed[(int)EPopups.BIDDING_WAR] = RevealedCards("BiddingWar", popups, cards, animation);
		indexed[(int)EPopups.RAPID_EXPANSION] = RevealedCards("RapidExpansion", popups, cards, animation);

		// The round banner: its intro state starts the pause, its outro state closes the popup.
		AnnouncePopup_Round round = Popup<AnnouncePopup_Round>("AnnounceRound", popups, typeof(Animator));
		FillArray(round, round.gameObject, "m_roundObjs", 8);
		FillArray(round, round.gameObject, "m_factionObjs", 6);
		round.m_roundTitleTexts = new string[8];
		round.m_roundDescTexts = new string[8];
		// Eight rounds, shown counting from 1: i = 4 gives "Round 5" with the extra-agent text,
		// and every other round gets the plain placement text.
		for (int i = 0; i < 8; i++)
		{
			round.m_roundTitleTexts[i] = "Round " + (i + 1);
			round.m_roundDescTexts[i] = i == 4 ? "Each player gets an extra agent." : "Place your agents.";
		}
		Fill(round, round.gameObject, "m_playerName", "m_roundTitleText", "m_roundDescText");
		Animator banner = round.GetComponent<Animator>();
		// The popup stores the same Animator that the Intro and Outro states below are added to,
		// so setting its isHidden drives those states.
		Set(round, "m_Animator", banner, "m_PauseTime", 1.5f);
		banner.AddState("Intro", "isHidden", false, new UISM_AnnounceIntro());
		banner.AddState("Outro", "isHidden", true, new UISM_AnnounceOutro());
		indexed[(int)EPopups.ANNOUNCE_ROUND] = round;
		// This needs a PopupManager already on root; otherwise GetComponent returns null.
		SceneKit.Set(root.GetComponent<PopupManager>(), "m_Popups", indexed);

		// Put under the same Popups parent, but the result is stored on s_Game rather than in the
		// PopupManager array.
		BuildEndGame(popups, magnify);

		HotseatOverlay hotseat = Add<HotseatOverlay>("Hotseat", popups);
		Fill(hotseat, hotseat.gameObject, "m_PlayerNameText", "m_RoundText");
		FillArray(hotseat, hotseat.gameObject, "m_FactionIcons", 6);
		SceneKit.Button("Continue", hotseat.gameObject, s_Game.OnHotseatScreenPressed);
		// The overlay starts hidden; its Continue button calls s_Game directly.
		hotseat.gameObject.SetActive(false);

		GameObject forfeit = SceneKit.UI("Forfeit", popups);
		SceneKit.Button("OkButton", forfeit, s_Game.OnForfeitPopupButtonPressed);
		Set(s_Game, "m_HotseatScreen", hotseat, "m_Popup_Forfeit", forfeit, "m_Popup_Forfeit_Text", SceneKit.Label("Text", forfeit, ""));
		forfeit.SetActive(false);

		// BuildPause finds Hud/Buttons, so BuildPanels must already have run; the m_PauseScreen it
		// stores is what BuildOnline reads.
		BuildPause(root);
		BuildLogAndSummary(root, cards);
	}

	/// <summary>
	/// Creates the object with any extra component types, adds T afterwards, then deactivates it,
	/// so every popup made here starts hidden.
	/// </summary>
	static T Popup<T>(string name, GameObject parent, params System.Type[] more) where T : PopupBase
	{
		GameObject popup = SceneKit.UI(name, parent, more);
		T component = popup.AddComponent<T>();
		popup.SetActive(false);
		return component;
	}

	/// <summary>
	/// The suffix counts from 0: Tokens("PlayerIcon", 6) makes PlayerIcon0 to PlayerIcon5.
	/// </summary>
	static GameObject[] Tokens(string name, int count)
	{
		GameObject[] tokens = new GameObject[count];
		for (int i = 0; i < count; i++) tokens[i] = Token(name + i);
		return tokens;
	}

	/// <summary>
	/// Each token is a prefab with a WaterdeepResource, whose count text Fill makes under the
	/// token.
	/// </summary>
	static GameObject Token(string name)
	{
		GameObject token = Prefab(name, typeof(WaterdeepResource));
		Fill(token.GetComponent<WaterdeepResource>(), token, "m_ResourceCountText");
		return token;
	}

	static ActionPopup_BiddingWar RevealedCards(string name, GameObject parent, WaterdeepCardManager cards, WaterdeepAnimationManager animation)
	{
		// Both callers share the card and animation managers passed in; only the revealed list is
		// Selectable.
		ActionPopup_BiddingWar popup = Popup<ActionPopup_BiddingWar>(name, parent);
		Set(popup, "m_CardManager", cards, "m_AnimationManager", animation,
			"m_ResolvingCardLocator", Locator("ResolvingCard", popup.gameObject, ELocatorHiddenStatus.VISIBLE),
			"m_RevealedQuestList", Locator("RevealedCards", popup.gameObject, ELocatorHiddenStatus.VISIBLE, ECardDragType.Selectable));
		SceneKit.Toggle("Hide", popup.gameObject, false, popup.SetHideValue);
		return popup;
	}

	/// <summary>The end of the game: a tally card per player counting up, then the breakdown by faction column.</summary>
	static void BuildEndGame(GameObject popups, WaterdeepMagnifyManager magnify)
	{
		Popup_EndGame end = Popup<Popup_EndGame>("EndGame", popups);
		GameObject node = end.gameObject;
		Fill(end, node, "m_magnifyUI", "m_breakdownBase", "m_scoreTallyBase");
		// The rows go under m_scoreTallyBase, so the Fill above must have made it first.
		end.m_tallyTopRowNode = SceneKit.UI("TopRow", end.m_scoreTallyBase);
		end.m_tallyBottomRowNode = SceneKit.UI("BottomRow", end.m_scoreTallyBase);
		end.m_skipButton = SceneKit.Button("SkipButton", node, end.OnSkipButtonPressed).gameObject;
		end.m_nextButton = SceneKit.Button("GameOverButton", node, end.OnGameOverButtonPressed).gameObject;
		// Back clears the magnify override before hiding node, which is the popup's own object.
		end.m_backButton = SceneKit.Button("BackButton", node, () => { end.SetMagnifyOverride(false); node.SetActive(false); }).gameObject;
		end.m_rematchButton = SceneKit.Button("RematchButton", node, end.OnRematchButtonPressed).gameObject;
		// Sprite names count from 1 (11 lords give Lord1 to Lord11, 6 factions give Faction1 to
		// Faction6), unlike Tokens, which count from 0.
		end.m_lordImages = Sprites("Lord", 11);
		end.m_lordIcons = Sprites("LordIcon", 11);
		end.m_factionImages = Sprites("Faction", 6);
		// Left null when no ScreenManager instance exists.
		end.m_audio = ScreenManager.instance != null ? ScreenManager.instance.m_audioHandler : null;
		end.m_tickClip = node.AddComponent<AudioSource>();
		end.m_tickClip.clip = new AudioClip { name = "Tick" };
		// This locator lives under the popup's m_magnifyUI but is handed to the magnify manager,
		// not to the popup.
		SceneKit.Set(magnify, "m_EndGameMagnifyCardLocator", Locator("EndGameMagnify", end.m_magnifyUI, ELocatorHiddenStatus.VISIBLE));

		end.m_breakdownNodes = new Popup_EndGame.PlayerScoreBreakdown[6];
		for (int column = 0; column < 6; column++)
		{
			// Copied on each pass because a for loop's variable is one variable shared by all
			// closures; capturing column directly would make every LordButton call MagnifyLord(6).
			int index = column;
			// Held as object so that Fill and Set, which set fields by name, all act on one
			// instance; if PlayerScoreBreakdown is a struct, this boxed copy is what gets filled,
			// and the cast below copies it out.
			object breakdown = new Popup_EndGame.PlayerScoreBreakdown();
			GameObject columnNode = SceneKit.UI("Faction" + column, end.m_breakdownBase);
			Fill(breakdown, columnNode, "baseNode", "name", "avatar", "finalVp", "numQuests", "questsVp", "gold", "goldVp", "adventurers",
				"adventurersVp", "corruptionBase", "corruption", "corruptionVp", "lordVp", "lordImage", "ratingBase", "oldRating", "newRating",
				"ratingUpArrow", "ratingDownArrow", "ratingNoChangeArrow");
			Set(breakdown, "m_lordAnimationLocator", Locator("Lord", columnNode, ELocatorHiddenStatus.VISIBLE),
				"m_lordMagnifyButton", SceneKit.Button("LordButton", columnNode, () => end.MagnifyLord(index)));
			end.m_breakdownNodes[column] = (Popup_EndGame.PlayerScoreBreakdown)breakdown;
		}

		// A tally card steps through its counts as its Animator's "NextStep" enters each state.
		GameObject card = Prefab("ScoreCard", typeof(Animator), typeof(UIP_EndGameScoreTallyCard));
		UIP_EndGameScoreTallyCard tally = card.GetComponent<UIP_EndGameScoreTallyCard>();
		tally.m_animator = card.GetComponent<Animator>();
		Fill(tally, card, "cardImage", "m_factionImage", "playerName", "avatar", "finalVP", "adventurers", "adventurersVP", "gold", "goldVP",
			"corruption", "corruptionVP", "lord", "lordVP", "expansionQuestsAndBuildings", "iconUndermountain", "iconSkullport", "iconCorruption",
			"iconBuilding", "questCardFan", "questCardFanTenPlusIcon", "questCardOneToColor", "questCardTwoToColor");
		// Adds the states Step1 to Step8, each entered when NextStep equals its number, and each
		// running UISM_EndGameTally on entry.
		for (int step = 1; step <= 8; step++)
			tally.m_animator.AddState("Step" + step, "NextStep", step, new UISM_EndGameTally());
		end.m_scoreCardPrefab = card;
		SceneKit.Set(s_Game, "m_Popup_EndGame", end);
	}

	static Sprite[] Sprites(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++) sprites[i] = new Sprite { name = name + (i + 1) };
		return sprites;
	}

	/// <summary>The pause screen, shown by MenuTransition (its events call the screen's OnEnterMenu/OnExitMenu).</summary>
	static void BuildPause(GameObject root)
	{
		GameObject screen = SceneKit.UI("Pause", root, typeof(Animator), typeof(MenuTransition), typeof(WaterdeepPause));
		WaterdeepPause pause = screen.GetComponent<WaterdeepPause>();
		MenuTransition transition = screen.GetComponent<MenuTransition>();
		transition.menuTrans = screen.GetComponent<Animator>();
		// Setting isHidden to true makes the pause screen start hidden.
		transition.menuTrans.SetBool("isHidden", true);
		SceneKit.Get<MenuTransition.EnterMenuEvent>(transition, "m_OnEnterMenu").AddListener(pause.OnEnterMenu);
		// The exit event passes a value that OnExitMenu does not take, so the lambda drops it.
		SceneKit.Get<MenuTransition.ExitMenuEvent>(transition, "m_OnExitMenu").AddListener(underPopup => pause.OnExitMenu());
		// The pause button goes in Hud/Buttons, which BuildPanels made, and triggers both
		// s_Game.PauseButtonPressed and transition.MenuOn.
		SceneKit.Button("PauseButton", root.transform.Find("Hud/Buttons").gameObject, s_Game.PauseButtonPressed, transition.MenuOn);

		GameObject main = SceneKit.UI("Main", screen, typeof(Animator));
		pause.m_pauseScreenAnimator = main.GetComponent<Animator>();
		pause.m_audioSettingsHandler = ScreenManager.instance != null ? ScreenManager.instance.m_audioHandler : null;
		pause.m_ambiance = SceneKit.Get<AmbianceController>(s_Game, "m_ambiance");
		// BuildOnline fills m_ProfileDisplay and m_OnlineGameNumberObj further, so both must be
		// made here.
		Fill(pause, main, "m_ProfileDisplay", "m_musicVolumeSlider", "m_effectsVolumeSlider", "m_animationSpeedSlider", "m_animSpeedSlow",
			"m_animSpeedMed", "m_animSpeedFast", "m_ambientSoundsToggle", "m_confirmationsToggle", "m_windowedScreenToggle",
			"m_mapWiggleToggle", "m_mapParallaxToggle", "m_confirmForfeitPopup", "m_OnlineGameNumberObj");
		// The animation speed goes up to 2; the listeners on this slider and on the windowed
		// toggle ignore the new value passed to them.
		pause.m_animationSpeedSlider.maxValue = 2f;
		pause.m_animationSpeedSlider.onValueChanged.AddListener(value => pause.OnAnimSpeedChanged());
		pause.m_windowedScreenToggle.onValueChanged.AddListener(isOn => pause.OnWindowedModePressed());
		// The forfeit confirmation starts hidden; Cancel only hides it again, and Confirm calls
		// OnForfeitConfirmPressed.
		pause.m_confirmForfeitPopup.SetActive(false);
		SceneKit.Button("ConfirmButton", pause.m_confirmForfeitPopup, pause.OnForfeitConfirmPressed);
		SceneKit.Button("CancelButton", pause.m_confirmForfeitPopup, () => pause.m_confirmForfeitPopup.SetActive(false));
		// Resume runs MenuOff on the transition and also tells s_Game.
		SceneKit.Button("ResumeButton", main, transition.MenuOff, s_Game.ResumeButtonPressed);
		SceneKit.Button("ExitButton", main, pause.OnExitGamePressed);
		SceneKit.Button("ForfeitButton", main, pause.OnForfeitButtonPressed);
		SceneKit.Button("CardGalleryButton", main, pause.OnCardGalleryButtonPressed);
		SceneKit.Button("RulebookButton", main, pause.OnRulebookButtonPressed);

		// Six slots, one per faction; BuildOnline later adds a button to each slot's baseObj, so
		// baseObj must be filled here.
		pause.m_PlayerSlots = new WaterdeepPause.PausePlayer[6];
		for (int faction = 0; faction < 6; faction++)
		{
			// Boxed for the same reason as the end-game breakdown columns.
			object slot = new WaterdeepPause.PausePlayer();
			Fill(slot, SceneKit.UI("Player" + faction, main), "baseObj", "avatar", "name", "aiBase", "onlineStatusBase", "statsBase", "rating", "timerBase", "timer");
			// Must follow the first Fill because it reads aiBase, which that Fill made, and puts
			// the three difficulty markers under it.
			Fill(slot, SceneKit.Get<GameObject>(slot, "aiBase"), "aiEasy", "aiMedium", "aiHard");
			pause.m_PlayerSlots[faction] = (WaterdeepPause.PausePlayer)slot;
		}

		// The card gallery and rulebook, opened over the pause: the front end's screens, whose back buttons return here.
		pause.m_cardGalleryScreen = FrontEndScreens.BuildCardGallery(screen);
		pause.m_rulebookScreen = FrontEndScreens.BuildRulebook(screen);
		foreach (MonoBehaviour sub in new MonoBehaviour[] { pause.m_cardGalleryScreen, pause.m_rulebookScreen })
			sub.transform.Find("BackButton").GetComponent<Button>().onClick.AddListener(pause.OnPauseButtonPressed);
		// The Animators are added after the screens exist, and their isHidden states switch each
		// screen's CanvasGroup.
		pause.m_cardGalleryAnimator = ScreenAnimator(pause.m_cardGalleryScreen.gameObject);
		pause.m_rulebookAnimator = ScreenAnimator(pause.m_rulebookScreen.gameObject);
		SceneKit.Set(s_Game, "m_PauseScreen", pause);
	}

	/// <summary>A screen's Animator whose "isHidden" states show and hide it, as its animation clips would.</summary>
	static Animator ScreenAnimator(GameObject screen)
	{
		// isHidden false enters Shown, which has m_Shown true; isHidden true enters Hidden, whose
		// m_Shown keeps its default false.
		Animator animator = screen.AddComponent<Animator>();
		animator.AddState("Shown", "isHidden", false, new ScreenShownState { m_Shown = true });
		animator.AddState("Hidden", "isHidden", true, new ScreenShownState());
		return animator;
	}

	/// <summary>The log and current summary, opened from the log button; it shows and hides itself.</summary>
	static void BuildLogAndSummary(GameObject root, WaterdeepCardManager cards)
	{
		// Added directly under root, not under Popups, and hidden only at the end, after every
		// prefab is wired.
		WaterdeepLogAndSummary log = Add<WaterdeepLogAndSummary>("LogAndSummary", root);
		GameObject screen = log.gameObject;
		Fill(log, screen, "m_summaryToggle", "m_logToggle", "m_TopText", "m_magnifyUI", "m_summaryBase", "m_cardsDisplay",
			"m_activeQuestToggle", "m_intrigueToggle", "m_completedQuestToggle", "m_buildingToggle", "m_logBase",
			"m_factionDisplay", "m_roundDisplay", "m_logLoadingPercent", "m_logLoadingImage");
		// These two Fills read m_summaryBase and m_logBase from the Fill above, so the order
		// matters.
		Fill(log, log.m_summaryBase, "m_summaryNodeContent");
		Fill(log, log.m_logBase, "m_logNodeContent");
		log.m_logScrollRectTransform = log.m_logNodeContent.GetComponent<RectTransform>();
		// Each listener ignores the new value and calls one handler, so both tabs share
		// OnLogSummaryTogglePress and all four card toggles share OnSummaryCardToggle.
		foreach (Toggle toggle in new[] { log.m_summaryToggle, log.m_logToggle })
			toggle.onValueChanged.AddListener(isOn => log.OnLogSummaryTogglePress());
		foreach (Toggle toggle in new[] { log.m_activeQuestToggle, log.m_intrigueToggle, log.m_completedQuestToggle, log.m_buildingToggle })
			toggle.onValueChanged.AddListener(isOn => log.OnSummaryCardToggle());
		// FillArray returns the array it made, cast here to Toggle[]; the 6 faction toggles and
		// the 8 round toggles below each get a listener.
		foreach (Toggle toggle in (Toggle[])FillArray(log, log.m_factionDisplay, "m_factionToggles", 6))
			toggle.onValueChanged.AddListener(isOn => log.OnLogFactionToggle());
		foreach (Toggle toggle in (Toggle[])FillArray(log, log.m_roundDisplay, "m_roundToggles", 8))
			toggle.onValueChanged.AddListener(isOn => log.OnLogRoundToggle());
		// The log button sits beside the pause button in Hud/Buttons and also notifies the
		// tutorial, as Back does when the screen closes.
		SceneKit.Button("LogButton", root.transform.Find("Hud/Buttons").gameObject, log.OnMenuEnter, s_Game.OnButtonPressedTutorialLogButton);
		SceneKit.Button("BackButton", screen, log.OnMenuExit, s_Game.OnButtonPressedTutorialLogBack);

		// A player's summary: read-outs and the card list of the chosen kind.
		GameObject summary = Prefab("Summary", typeof(UIP_WaterdeepSummary));
		UIP_WaterdeepSummary node = summary.GetComponent<UIP_WaterdeepSummary>();
		Fill(node, summary, "m_name", "m_avatar", "m_firstPlayerObj", "m_numWorkers", "m_VP", "m_gold", "m_fighters", "m_clerics", "m_rogues",
			"m_wizards", "m_corruptionBase", "m_corruption", "m_colorizer", "m_animLocator");
		FillArray(node, summary, "m_factionNodes", 6);
		log.m_summaryNodePrefab = summary;

		// A turn of the log: who, the action card, the cards played and bought (marked with the factions that shared
		// them) and the rewards, with a card icon per card gained.
		GameObject entry = Prefab("LogEntry", typeof(LayoutElement), typeof(UIP_WaterdeepLog));
		UIP_WaterdeepLog turn = entry.GetComponent<UIP_WaterdeepLog>();
		Fill(turn, entry, "m_name", "m_avatar", "m_firstPlayerObj", "m_currentVP", "m_colorizer", "m_resourcesBaseNode",
			"m_actionAnimLocator", "m_HHAnimLocator");
		GameObject factions = Prefab("CardFactions", typeof(UIP_WaterdeepLogCardFaction));
		FillArray(factions.GetComponent<UIP_WaterdeepLogCardFaction>(), factions, "m_factionIcons", 6);
		// Full and half faction markers use one prefab, as the quest, intrigue and building icons
		// do below.
		turn.m_fullCardFactionsPrefab = turn.m_halfCardFactionsPrefab = factions;
		GameObject icon = Prefab("CardIcon", typeof(UIP_WaterdeepLogCardIcon));
		UIP_WaterdeepLogCardIcon cardIcon = icon.GetComponent<UIP_WaterdeepLogCardIcon>();
		Fill(cardIcon, icon, "m_glow", "m_button", "m_animLocator");
		// m_locator is the GameObject of the animation locator that the Fill above made, not a
		// separate object.
		cardIcon.m_locator = cardIcon.m_animLocator.gameObject;
		cardIcon.m_button.onClick.AddListener(cardIcon.OnButtonPress);
		turn.m_questPrefab = turn.m_intriguePrefab = turn.m_buildingPrefab = icon;
		log.m_logNodePrefab = entry;
		GameObject divider = Prefab("RoundDivider", typeof(UIP_WaterdeepLogRoundDivider));
		Fill(divider.GetComponent<UIP_WaterdeepLogRoundDivider>(), divider, "m_roundText");
		log.m_logRoundDividerPrefab = divider;
		screen.SetActive(false);
		SceneKit.Set(s_Game, "m_LogSummaryScreen", log);
	}
}

/// <summary>
/// The host's stand-in for a screen's show and hide animation clips: entering the state lets the screen's CanvasGroup
/// take the pointer (shown) or not (hidden).
/// </summary>
public class ScreenShownState : StateMachineBehaviour
{
	/// <summary>
	/// Defaults to false, so the Hidden state, made without an initializer, turns the group off.
	/// </summary>
	public bool m_Shown;

	public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		// If the animator's object has no CanvasGroup, entering the state does nothing.
		CanvasGroup group = animator.GetComponent<CanvasGroup>();
		// The chained assignment sets blocksRaycasts and then interactable to the same m_Shown.
		if (group != null) group.interactable = group.blocksRaycasts = m_Shown;
	}
}
