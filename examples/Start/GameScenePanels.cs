/*
 * Builds the heads-up display under a new Hud object and hands its parts to the game object s_Game
 * and to the managers passed in, mostly by field name through Set, SceneKit.Set and Fill. The
 * score track comes first because every panel that Panel makes takes its markers. The six opponent
 * panels, indexed by faction, and the local panel are stored on s_Game. BuildExpansions,
 * BuildInspect and BuildOnline later find these panels under Hud, and BuildPause and
 * BuildLogAndSummary add buttons to Hud/Buttons, so this must run before them.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene's board read-outs and controls: the player panels (the local player's and one per faction for the
/// opponents), the score track, the local player's worker tray, the option prompt and buttons, the action banners
/// that take dropped cards, the discard tray and the tooltip.
/// </summary>
public static partial class GameScene
{
	static void BuildPanels(GameObject root, GameObject board, DragManager drag, WaterdeepAnimationManager animation,
		WaterdeepWorkerManager workers, WaterdeepBuildingManager buildings, WaterdeepMagnifyManager magnify)
	{
		// Built before any panel because Panel hands each one this marker set; the track itself
		// hangs on the board, not on the Hud.
		WaterdeepMapMarkers markers = BuildScoreTrack(board);
		GameObject hud = SceneKit.UI("Hud", root);

		// Opponents take the panel of their faction (WaterdeepGame.SwitchToPlayer); unused panels hide their root.
		PlayerData[] opponents = new PlayerData[6];
		GameObject opponentRow = SceneKit.UI("Opponents", hud);
		// The array slot and m_FactionIndex are the same number, 0 to 5, so the opponent of
		// faction 3 is at opponents[3]; each opponent's intrigue list is HIDDEN, while the local
		// panel below gets VISIBLE.
		for (int faction = 0; faction < opponents.Length; faction++)
		{
			opponents[faction] = Panel("Faction" + faction, opponentRow, markers, ELocatorHiddenStatus.HIDDEN);
			SceneKit.Set(opponents[faction], "m_FactionIndex", faction);
		}
		PlayerData local = Panel("LocalPlayer", hud, markers, ELocatorHiddenStatus.VISIBLE);

		WaterdeepWorkerTray tray = Add<WaterdeepWorkerTray>("WorkerTray", hud);
		// The tray's two locators accept drags at any time (ECardDragType.Always), unlike the
		// panels' card lists, which are Selectable or Never.
		Set(tray, "m_WorkerManager", workers, "m_AnimationManager", animation, "m_DragManager", drag,
			"m_ActiveWorkerLocator", Locator("ActiveWorker", tray.gameObject, ELocatorHiddenStatus.VISIBLE, ECardDragType.Always),
			"m_ActiveResourceLocator", Locator("ActiveResource", tray.gameObject, ELocatorHiddenStatus.VISIBLE, ECardDragType.Always));
		// The field names are built by concatenation (m_PrefabResourceCoin through
		// m_PrefabResourceSkull), so each word here must match a field suffix exactly; all six get
		// the one shared s_Token.
		foreach (string token in new[] { "Coin", "Cleric", "Fighter", "Rogue", "Wizard", "Skull" })
			SceneKit.Set(tray, "m_PrefabResource" + token, s_Token);
		Fill(tray, tray.gameObject, "m_ActiveWorkerGlow");

		// The option prompt shows while its Animator's "isHidden" is off.
		GameObject prompt = SceneKit.UI("Prompt", hud, typeof(Animator));
		// The name matters: BuildPause and BuildLogAndSummary find this node by the path
		// Hud/Buttons to add the pause and log buttons.
		GameObject buttons = SceneKit.UI("Buttons", hud);
		// The lord locator sits on the local panel's own object, not on its Root, and starts
		// VISIBLE; BuildInspect later deactivates it.
		Set(s_Game, "m_LocalPlayerData", local, "m_OpponentPlayerData", opponents, "m_LocalPlayerWorkerTray", tray,
			"m_LocalPlayerLord", Locator("Lord", local.gameObject, ELocatorHiddenStatus.VISIBLE),
			"m_OptionPrompt", prompt, "m_OptionPromptAnimator", prompt.GetComponent<Animator>(),
			"m_OptionPromptText", SceneKit.Label("Text", prompt, ""),
			"m_Button_NoAction", SceneKit.Button("NoAction", buttons, s_Game.OnButtonPressedNoAction).gameObject,
			"m_Button_EndTurn", SceneKit.Button("EndTurn", buttons, s_Game.OnButtonPressedEndTurn).gameObject,
			"m_Button_Commit", SceneKit.Button("Commit", buttons, s_Game.OnButtonPressedCommit).gameObject,
			"m_Button_Undo", SceneKit.Button("Undo", buttons, s_Game.OnButtonPressedUndo).gameObject);
		SceneKit.Button("Lord", buttons, s_Game.OnButtonPressedLord);
		Fill(s_Game, hud, "m_LocalPlayerActiveQuestToggle", "m_LocalPlayerCompletedQuestToggle", "m_LocalPlayerIntrigueCardToggle");

		// Banners shown while a card is dragged; a card dropped on one selects that action.
		ActionBannerManager banners = Add<ActionBannerManager>("Banners", hud);
		SceneKit.Set(banners, "m_DragManager", drag);
		// Each name sets both the child's name and the manager field m_Banner plus that name, so
		// PlayIntrigue fills m_BannerPlayIntrigue; every zone starts inactive, so no banner shows
		// before a drag.
		foreach (string banner in new[] { "PlayIntrigue", "DiscardIntrigue", "AcquireQuest", "CompleteQuest", "SelectRevealedQuest",
			"DiscardQuest", "GiveQuest", "SelectBuilding", "SelectRevealedBuilding", "DiscardBuilding", "ReturnAgent" })
		{
			GameObject zone = SceneKit.UI(banner, banners.gameObject, typeof(DragTargetZone));
			zone.SetActive(false);
			SceneKit.Set(banners, "m_Banner" + banner, zone);
		}
		s_Game.m_ActionBannerManager = banners;

		WaterdeepDiscardTray discards = Add<WaterdeepDiscardTray>("DiscardTray", hud);
		Fill(discards, discards.gameObject, "m_TextQuestDiscardPileCount", "m_TextIntrigueDiscardPileCount", "m_TextBuildingDiscardPileCount");
		Set(discards, "m_ListQuestDiscard", Locator("Quests", discards.gameObject, ELocatorHiddenStatus.VISIBLE),
			"m_ListIntrigueDiscard", Locator("Intrigue", discards.gameObject, ELocatorHiddenStatus.VISIBLE),
			"m_ListBuildingDiscard", Locator("Buildings", discards.gameObject, ELocatorHiddenStatus.VISIBLE));
		SceneKit.Set(s_Game, "m_DiscardTray", discards);

		// The shared tooltip of the Tooltip_Location objects.
		GameObject tip = SceneKit.UI("ToolTip_Text", SceneKit.UI("uGui_HUD", null, typeof(Canvas)), typeof(Text), typeof(Tooltip_Object));
		Tooltip_Object tooltip = tip.GetComponent<Tooltip_Object>();
		tooltip.m_displayText = tip.GetComponent<Text>();
		Fill(tooltip, tip, "m_displayBase", "m_displayBorder");
	}

	/// <summary>A player's panel: its read-outs, AI thinking bar and the card lists the animations fly to.</summary>
	static PlayerData Panel(string name, GameObject parent, WaterdeepMapMarkers markers, ELocatorHiddenStatus intrigue)
	{
		// One object carries both PlayerData and PlayerInterface; everything visible goes under
		// Root, so the single node m_NodeRoot can hide the whole panel.
		GameObject panel = SceneKit.UI(name, parent, typeof(PlayerData), typeof(PlayerInterface));
		PlayerInterface ui = panel.GetComponent<PlayerInterface>();
		GameObject root = SceneKit.UI("Root", panel);
		// The caller picks the intrigue list's visibility; active quests are Selectable, completed
		// quests are never dragged, and these two lists use their own locator subclasses.
		Set(ui, "m_NodeRoot", root, "m_MapMarker", markers,
			"m_ListIntrigueCards", Locator("IntrigueCards", root, intrigue, ECardDragType.Selectable),
			"m_ListActiveQuests", Locator("ActiveQuests", root, ELocatorHiddenStatus.VISIBLE, ECardDragType.Selectable, typeof(WaterdeepAnimationLocatorActiveQuests)),
			"m_ListCompletedQuests", Locator("CompletedQuests", root, ELocatorHiddenStatus.VISIBLE, ECardDragType.Never, typeof(WaterdeepAnimationLocatorCompletedQuests)),
			"m_PlotQuestAnnounceLocator", Locator("PlotQuestAnnounce", root, ELocatorHiddenStatus.VISIBLE),
			"m_IconWorker", Locator("Agents", root, ELocatorHiddenStatus.VISIBLE),
			"m_ReturnWorker", Locator("ReturnAgents", root, ELocatorHiddenStatus.VISIBLE),
			"m_LocatorLordCard", Locator("Lord", root, ELocatorHiddenStatus.VISIBLE));
		Fill(ui, root, "m_TextPlayerName", "m_TextVictoryPoints", "m_TextResourceGold", "m_TextResourceCleric", "m_TextResourceFighter",
			"m_TextResourceRogue", "m_TextResourceWizard", "m_TextWorkerCount", "m_TextIntrigueCardCount", "m_TextActiveQuestCount",
			"m_TextCompletedQuestCount", "m_TextOwnedBuildingCount", "m_FirstPlayerMarker", "m_ActivePlayerObj", "m_IndicatorAIBusy", "m_IndicatorAIProgress");
		// This relies on the Fill above having made an IndicatorAIProgress child under Root;
		// otherwise Transform.Find returns null and reading .gameObject throws.
		Fill(ui, ui.transform.Find("Root/IndicatorAIProgress").gameObject, "m_IndicatorAIProgressImage");
		SceneKit.Button("LordButton", root, ui.OnButtonPressedLord);
		// The data component gets its own panel as its fixed interface; BuildInspect separately
		// points each opponent's m_InterfaceActivated at the shared ActiveOpponent panel.
		SceneKit.Set(panel.GetComponent<PlayerData>(), "m_InterfaceStatic", ui);
		return panel.GetComponent<PlayerData>();
	}

	/// <summary>The victory point track: 100 spaces, a marker prefab per faction and the offsets of shared spaces.</summary>
	static WaterdeepMapMarkers BuildScoreTrack(GameObject board)
	{
		WaterdeepMapMarkers markers = Add<WaterdeepMapMarkers>("ScoreTrack", board);
		// 100 locators, one per space of the track.
		FillArray(markers, markers.gameObject, "m_MapLocators", 100);
		markers.m_MarkerPrefabs = new GameObject[6];
		markers.m_mapOffsets = new WaterdeepMapMarkers.MapOffsets[6];
		for (int faction = 0; faction < 6; faction++)
		{
			GameObject marker = Prefab("Marker" + faction, typeof(WaterdeepScoreMarker));
			Fill(marker.GetComponent<WaterdeepScoreMarker>(), marker, "m_baseObj", "m_vpMarker", "m_vpMarkerNeg", "m_glowMarker", "m_vpText", "m_vpTextNeg");
			markers.m_MarkerPrefabs[faction] = marker;
			// Each faction's entry holds faction + 1 offsets at unit scale: faction 0 gets 1 and
			// faction 5 gets 6.
			markers.m_mapOffsets[faction] = new WaterdeepMapMarkers.MapOffsets { scale = Vector3.one, offsets = new Vector3[faction + 1] };
		}
		return markers;
	}
}
