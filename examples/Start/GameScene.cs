using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The game scene (build index 2: ScreenManager.LoadIntoGameScreen loads it, GoToFrontEndScreens leaves it). Blank
/// placeholders: only the objects, components, references, prefabs and animator states that the code looks up or
/// dereferences, with the names it finds them by; buttons call the handlers a scene would wire. This part builds the
/// roots, the managers and the board; GameScenePanels the player panels and buttons, GameScenePopups the popups and
/// screens, GameSceneOnline the online parts, GameSceneTutorial the tutorial's panel and callouts.
/// </summary>
public static partial class GameScene
{
	public const string k_Name = "Game";

	/// <summary>The board's buildings, matched by name with the library's board spaces (the harbour's three too).</summary>
	public static readonly string[] k_Buildings = {
		"Blackstaff Tower", "Field of Triumph", "The Grinning Lion Tavern", "The Plinth", "Aurora's Realms Shop",
		"Castle Waterdeep", "Builder's Hall", "Cliffwatch Inn A", "Cliffwatch Inn B", "Cliffwatch Inn C",
		"Waterdeep Harbor 1", "Waterdeep Harbor 2", "Waterdeep Harbor 3" };

	/// <summary>
	/// The library's cards: the prefix of their art's scene name, then their names (a mandatory quest played from an
	/// intrigue card is a quest card too).
	/// </summary>
	static readonly string[][] k_Cards = {
		new[] { "Quest_", "Safeguard Eltorchul Mage|Domesticate Owlbears|Study the Illusk Arch|Recruit for Blackstaff Academy|" +
			"Investigate Aberrant Infestation|Ally With House Thann|Bolster City Guard|Train Castle Guards|" +
			"Assassinate Rivals|Hunt Hidden Ghoul|Investigate Thayan Vessel|Rescue a Victim from the Skulls|" +
			"Steal Spellbook from Silverhand|Deliver an Ultimatum|Enter the Tower of Seven Woes|Institute Reforms|" +
			"Protect the House of Wonder|Raid on Undermountain|Discover Hidden Temple of Lolth|Bury the Bodies|" +
			"Survive a Meeting with Halaster|Unleash Crime Spree|Deal With the Black Viper|" +
			"Break into Blackstaff Tower|Swindle the Builders' Guilds|Fund the Market Guild|" +
			"Escort a Merchant Caravan|Tend the City Shrines|Repel Drow Invaders" },
		new[] { "Intrigue_", "Call for Adventurers|Inevitable Betrayal|Free Drinks!|Scapegoat|Corrupting Influence|Proselytize|" +
			"Ambush|Arcane Mishap|Recruit Spies|Release the Hounds|Call in a Favor|Open Recruitment|Goodwill Gift|" +
			"Change of Plans|Quest Auction|Land Grant|Hostile Takeover|Demolition Order|Recall Orders|" +
			"Shift the Burden|Smuggler's Favor|Frame a Rival|Bribe the Watch|Repel Drow Invaders" },
		new[] { "Buildings_", "Fetlock Court|The Tower of Luck|House of Wonder|Shadowdusk Hold|The Librarium|The Poisoned Quill|" +
			"The Thrown Gauntlet|The Frontal Lobe|Tower of the Order|The Exchange|Old Shipyard|Guild Archive" },
		new[] { "Lord_", "Khelben Arunsun, The Blackstaff|Lord of Arcana and Commerce|Lord of Arcana and Piety|" +
			"Lord of Arcana and Skullduggery|Lord of Commerce and Piety|Lord of Commerce and Skullduggery|" +
			"Lord of Commerce and Warfare|Lord of Piety and Skullduggery|Lord of Piety and Warfare|" +
			"Lord of Skullduggery and Warfare|Lord of the Builders|Masked Lord" } };

	static WaterdeepGame s_Game;
	static GameObject s_Token;		// the blank resource token every token prefab field gets

	public static void Build()
	{
		new GameObject("EventSystem", typeof(EventSystem), typeof(StandaloneInputModule));
		GameObject root = SceneKit.UI("WaterdeepGame", null, typeof(Canvas), typeof(WaterdeepGame), typeof(PopupManager), typeof(DragManager));
		s_Game = root.GetComponent<WaterdeepGame>();
		DragManager drag = root.GetComponent<DragManager>();
		s_Token = Prefab("Token", typeof(WaterdeepResource));
		Fill(s_Token.GetComponent<WaterdeepResource>(), s_Token, "m_ResourceCountText");

		WaterdeepCardManager cards = BuildCards(drag);
		WaterdeepAnimationManager animation = new GameObject("Waterdeep Animation Manager", typeof(WaterdeepAnimationManager)).GetComponent<WaterdeepAnimationManager>();
		WaterdeepMagnifyManager magnify = BuildMagnify(root);
		SceneKit.Set(cards, "m_AnimationManager", animation);
		SceneKit.Set(cards, "m_MagnifyManager", magnify);

		// The map camera zooms by wheel and pinch; the board's zoom follows it.
		Camera map = new GameObject("Map Camera", typeof(Camera), typeof(PinchZoomMap)).GetComponent<Camera>();
		map.orthographic = true;
		map.orthographicSize = 3f;
		GameObject board = SceneKit.UI("Board", root, typeof(TransformMap));
		SceneKit.Set(board.GetComponent<TransformMap>(), "m_MapCamera", map);
		WaterdeepBuildingManager buildings = BuildBuildings(board, animation, drag, cards);
		WaterdeepWorkerManager workers = Add<WaterdeepWorkerManager>("Workers", board);
		Set(workers, "m_AnimationManager", animation, "m_DragManager", drag, "m_BuildingManager", buildings,
			"m_WorkerLimbo", Limbo(workers.gameObject), "m_WorkerPrefab", WorkerPrefab(),
			"m_FactionColors", new[] { Faction(0, 0, 1), Faction(1, 1, 0), Faction(1, 0, 0), Faction(0, 1, 0), Faction(0, 0, 0), Faction(0.5f, 0.5f, 0.5f) });

		Set(animation, "m_CardManager", cards, "m_BuildingManager", buildings, "m_WorkerManager", workers, "m_WaterdeepGame", s_Game,
			"m_LocatorAnnounceVisible", Locator("AnnounceVisible", animation.gameObject, ELocatorHiddenStatus.VISIBLE),
			"m_LocatorAnnounceHidden", Locator("AnnounceHidden", animation.gameObject, ELocatorHiddenStatus.HIDDEN));
		foreach (string token in new[] { "Cleric", "Fighter", "Rogue", "Wizard", "OneCoin", "VictoryPoint", "VictoryPointPenalty", "Skull" })
			SceneKit.Set(animation, "m_Animate" + token + "TokenPrefab", s_Token);
		animation.m_ResourceAudioClips = new AudioClip[0];

		WaterdeepAnimationLocator[] offered = new WaterdeepAnimationLocator[4];
		GameObject offeredRow = SceneKit.UI("OfferedQuests", board);
		for (int i = 0; i < offered.Length; i++)
			offered[i] = Locator("Quest" + i, offeredRow, ELocatorHiddenStatus.VISIBLE, ECardDragType.Selectable);
		GameObject piles = SceneKit.UI("Piles", board);
		Set(s_Game, "m_CardManager", cards, "m_DragManager", drag, "m_AnimationManager", animation, "m_MagnifyManager", magnify,
			"m_BuildingManager", buildings, "m_WorkerManager", workers, "m_MapRoot", board.GetComponent<TransformMap>(),
			"m_LocatorOfferedQuests", offered, "m_LocatorResolvePosition", Locator("ResolvePosition", board, ELocatorHiddenStatus.VISIBLE),
			"m_LocatorQuestDrawPile", Locator("QuestDraw", piles, ELocatorHiddenStatus.HIDDEN),
			"m_LocatorIntrigueDrawPile", Locator("IntrigueDraw", piles, ELocatorHiddenStatus.HIDDEN),
			"m_LocatorBuildingDrawPile", Locator("BuildingDraw", piles, ELocatorHiddenStatus.HIDDEN),
			"m_LocatorQuestDiscardPile", Locator("QuestDiscard", piles, ELocatorHiddenStatus.VISIBLE),
			"m_LocatorIntrigueDiscardPile", Locator("IntrigueDiscard", piles, ELocatorHiddenStatus.VISIBLE),
			"m_LocatorBuildingDiscardPile", Locator("BuildingDiscard", piles, ELocatorHiddenStatus.VISIBLE));
		Fill(s_Game, piles, "m_TextQuestDrawPileCount", "m_TextIntrigueDrawPileCount", "m_TextBuildingDrawPileCount");

		// The corruption track of a Skullport game: a node per token of the library's track (9 spaces of 3), and the
		// space values.
		WaterdeepCorruptionTrack track = Add<WaterdeepCorruptionTrack>("CorruptionTrack", board);
		FillArray(track, track.gameObject, "m_CorruptionTrackNodes", 27);
		FillArray(track, track.gameObject, "m_CorruptionTrackText", 9);
		FillArray(track, track.gameObject, "m_CorruptionValues", 9);
		SceneKit.Set(s_Game, "m_CorruptionTrack", track);

		// The ambience of the game; the end of the game stops it.
		AmbianceController ambiance = new GameObject("Ambiance", typeof(AudioSource), typeof(AmbianceController)).GetComponent<AmbianceController>();
		ambiance.m_audioSource = ambiance.GetComponent<AudioSource>();
		ambiance.m_minWaitTime = 2f;
		ambiance.m_maxWaitTime = 6f;
		ambiance.m_sounds = new[] {
			FrontEndScene.Sound(Assets.k_AmbienceHarbor, 1, 8), FrontEndScene.Sound(Assets.k_AmbienceMarket, 1, 4),
			FrontEndScene.Sound(Assets.k_AmbienceTemple, 5, 8) };
		SceneKit.Set(s_Game, "m_ambiance", ambiance);

		BuildPanels(root, board, drag, animation, workers, buildings, magnify);
		BuildPopups(root, cards, animation, drag, magnify);
		BuildInspect(root, board);
		BuildOnline(root);
		BuildTutorial(root, magnify);
		BuildExpansions(root, board, buildings);
	}

	static WaterdeepCardManager BuildCards(DragManager drag)
	{
		WaterdeepCardManager cards = new GameObject("Waterdeep Card Manager", typeof(WaterdeepCardManager)).GetComponent<WaterdeepCardManager>();
		GameObject card = CardPrefab("Card");
		GameObject glow = Prefab("Glow", typeof(Image), typeof(GlowColorAdjust));
		SceneKit.Set(glow.GetComponent<GlowColorAdjust>(), "m_GlowImageList", new[] { glow.GetComponent<Image>() });
		Set(cards, "m_DragManager", drag, "m_CardLimbo", Limbo(cards.gameObject),
			"m_PrefabCardQuest", card, "m_PrefabCardMandatoryQuest", card, "m_PrefabCardIntrigue", card, "m_PrefabCardBuilding", card, "m_PrefabCardLord", card,
			"m_PrefabGlowQuest", glow, "m_PrefabGlowIntrigue", glow, "m_PrefabGlowBuilding", glow, "m_PrefabGlowLord", glow,
			"m_PrefabDampenOverlay", Prefab("DampenOverlay", typeof(Image)));
		return cards;
	}

	static WaterdeepMagnifyManager BuildMagnify(GameObject root)
	{
		WaterdeepMagnifyManager magnify = Add<WaterdeepMagnifyManager>("Magnify", root);
		GameObject panel = SceneKit.UI("ActionButtons", magnify.gameObject);
		panel.SetActive(false);
		GameObject[] buttons = new GameObject[3];
		for (int i = 0; i < buttons.Length; i++)
		{
			Button button = SceneKit.Button("Action" + i, panel);
			buttons[i] = button.gameObject;
			SceneKit.Label("Text", buttons[i], "");
			button.onClick.AddListener(() => magnify.OnMagnifiedCardActionButtonPressed(button.gameObject));
		}
		Set(magnify, "m_WaterdeepGame", s_Game, "m_MagnifyCardLocator", Locator("Locator", magnify.gameObject, ELocatorHiddenStatus.UNDEFINED),
			"m_MagnifiedCardActionButtonPanel", panel, "m_MagnifiedCardActionButtons", buttons,
			"m_MagnifiedCardButtonLeft", SceneKit.Button("LeftButton", magnify.gameObject, magnify.OnMagnifiedCardButtonLeftPressed).gameObject,
			"m_MagnifiedCardButtonRight", SceneKit.Button("RightButton", magnify.gameObject, magnify.OnMagnifiedCardButtonRightPressed).gameObject);
		SceneKit.Button("UnmagnifyButton", magnify.gameObject, magnify.OnUnmagnifyButtonPressed);
		// Shown by the magnified card's neighbours.
		magnify.transform.Find("LeftButton").gameObject.SetActive(false);
		magnify.transform.Find("RightButton").gameObject.SetActive(false);
		return magnify;
	}

	static WaterdeepBuildingManager BuildBuildings(GameObject board, AnimationManager animation, DragManager drag, CardManager cards)
	{
		WaterdeepBuildingManager manager = Add<WaterdeepBuildingManager>("Buildings", board);
		WaterdeepBuilding[] defaults = new WaterdeepBuilding[k_Buildings.Length];
		for (int i = 0; i < defaults.Length; i++)
		{
			defaults[i] = Building(k_Buildings[i], manager.gameObject);
			SceneKit.Set(defaults[i], "m_BuildingName", k_Buildings[i]);
			if (k_Buildings[i].StartsWith("Waterdeep Harbor"))
				Fill(defaults[i], defaults[i].gameObject, "m_NodeHarborOpen", "m_NodeHarborClosed");
		}
		WaterdeepAnimationLocator[] hall = new WaterdeepAnimationLocator[3];
		GameObject hallRow = SceneKit.UI("BuildersHall", board);
		for (int i = 0; i < hall.Length; i++)
			hall[i] = Locator("Slot" + i, hallRow, ELocatorHiddenStatus.VISIBLE, ECardDragType.Selectable);
		GameObject inPlay = Building("Building", null).gameObject;
		inPlay.AddComponent<AnimateObject>();
		PlayerLoop.MakePrefab(inPlay);
		Set(manager, "m_AnimationManager", animation, "m_DragManager", drag, "m_CardManager", cards,
			"m_DefaultBuildingList", defaults, "m_BuilderHallLocations", hall, "m_BuildingInPlayPrefab", inPlay,
			"m_OwnedBuildingList", Locator("OwnedBuildings", board, ELocatorHiddenStatus.VISIBLE, ECardDragType.Selectable, typeof(WaterdeepAnimationLocatorOwnedBuildings)));
		Fill(manager, board, "m_WaterdeepHarborBanner");
		return manager;
	}

	/// <summary>
	/// A building: its locator takes the workers and its card (face up); the glow shows that an agent may go there. A building
	/// placed at another locator (a Builder's Hall slot, the owned buildings) takes that locator's drag type for its card.
	/// </summary>
	static WaterdeepBuilding Building(string name, GameObject parent)
	{
		WaterdeepBuilding building = Add<WaterdeepBuilding>(name, parent);
		SceneKit.Set(building.GetComponent<WaterdeepAnimationLocator>(), "m_CardDragType", ECardDragType.Selectable);
		SceneKit.Set(building.GetComponent<WaterdeepAnimationLocator>(), "m_HiddenStatus", ELocatorHiddenStatus.VISIBLE);
		Fill(building, building.gameObject, "m_WorkerSpaceGlow");
		building.transform.Find("WorkerSpaceGlow").gameObject.SetActive(false);
		return building;
	}

	static GameObject WorkerPrefab()
	{
		GameObject worker = Prefab("Worker", typeof(Image), typeof(WaterdeepWorker));
		SceneKit.Set(worker.GetComponent<WaterdeepWorker>(), "m_WorkerImage", worker.GetComponent<Image>());
		Fill(worker.GetComponent<WaterdeepWorker>(), worker, "m_WorkerGlow");
		return worker;
	}

	/// <summary>The base card every card type is made from (its art comes from Resources "Cards/…").</summary>
	static GameObject CardPrefab(string name)
	{
		return Prefab(name, typeof(Image), typeof(WaterdeepCard), typeof(DragObject));
	}

	/// <summary>
	/// The card art under Resources, one blank prefab (with its "CardBase") per scene name the library gives (the
	/// board's buildings have cards too):
	/// WaterdeepCardManager looks in the folder named by the first of Quest, Intrigue, Buildings or Lord the name holds.
	/// </summary>
	public static void RegisterCards()
	{
		foreach (string[] kind in k_Cards)
		foreach (string card in (kind[0] == "Buildings_" ? string.Join("|", k_Buildings) + "|" + string.Join("|", k_UndermountainSpaces) + "|" + string.Join("|", k_SkullportSpaces) + "|" + kind[1] : kind[1]).Split('|'))
		{
			string name = kind[0] + card;
			string folder = name.Contains("Quest") ? "Quest" : name.Contains("Intrigue") ? "Intrigue" : name.Contains("Buildings") ? "Buildings" : "Lords";
			GameObject art = new GameObject(name, typeof(RectTransform));
			SceneKit.Image("CardBase", art, Color.white);
			Resources.Register("Cards/" + folder + "/" + name, art);
		}
	}

	// ---- Helpers: what the inspector does ----

	static Color Faction(float r, float g, float b) { return new Color(r, g, b, 1f); }

	static GameObject Prefab(string name, params Type[] components)
	{
		GameObject prefab = SceneKit.UI(name, null, components);
		PlayerLoop.MakePrefab(prefab);
		return prefab;
	}

	static T Add<T>(string name, GameObject parent) where T : Component
	{
		return SceneKit.UI(name, parent, typeof(T)).GetComponent<T>();
	}

	/// <summary>An inactive locator where cards or workers wait out of sight.</summary>
	static WaterdeepAnimationLocator Limbo(GameObject parent)
	{
		WaterdeepAnimationLocator limbo = Add<WaterdeepAnimationLocator>("Limbo", parent);
		limbo.gameObject.SetActive(false);
		return limbo;
	}

	static WaterdeepAnimationLocator Locator(string name, GameObject parent, ELocatorHiddenStatus hidden, ECardDragType drag = ECardDragType.Never, Type type = null)
	{
		WaterdeepAnimationLocator locator = (WaterdeepAnimationLocator)SceneKit.UI(name, parent, type ?? typeof(WaterdeepAnimationLocator)).GetComponent(type ?? typeof(WaterdeepAnimationLocator));
		SceneKit.Set(locator, "m_HiddenStatus", hidden);
		SceneKit.Set(locator, "m_CardDragType", drag);
		return locator;
	}

	/// <summary>Sets fields by name: Set(target, "m_A", a, "m_B", b…).</summary>
	static void Set(object target, params object[] fieldsAndValues)
	{
		for (int i = 0; i < fieldsAndValues.Length; i += 2)
			SceneKit.Set(target, (string)fieldsAndValues[i], fieldsAndValues[i + 1]);
	}

	/// <summary>
	/// Makes a blank child for each named field (a Text, an Image, a Button, a GameObject or the field's component,
	/// as its type says), named after the field without "m_", and sets the field. A struct is passed boxed.
	/// </summary>
	static void Fill(object target, GameObject parent, params string[] fields)
	{
		foreach (string field in fields)
		{
			FieldInfo info = SceneKit.Field(target, field);
			info.SetValue(target, Blank(info.FieldType, field.StartsWith("m_") ? field.Substring(2) : field, parent));
		}
	}

	/// <summary>An array field of blank children Name0..Name(count-1).</summary>
	static Array FillArray(object target, GameObject parent, string field, int count)
	{
		FieldInfo info = SceneKit.Field(target, field);
		Type type = info.FieldType.GetElementType();
		Array array = Array.CreateInstance(type, count);
		string name = field.StartsWith("m_") ? field.Substring(2) : field;
		for (int i = 0; i < count; i++)
			array.SetValue(Blank(type, name + i, parent), i);
		info.SetValue(target, array);
		return array;
	}

	static object Blank(Type type, string name, GameObject parent)
	{
		if (type == typeof(GameObject)) return SceneKit.UI(name, parent);
		if (type == typeof(Text)) return SceneKit.Label(name, parent, "");
		if (type == typeof(Image)) return SceneKit.Image(name, parent, Color.white);
		if (type == typeof(Button)) return SceneKit.Button(name, parent);
		if (type == typeof(Toggle)) return SceneKit.Toggle(name, parent, false);
		return SceneKit.UI(name, parent, type).GetComponent(type);
	}
}
