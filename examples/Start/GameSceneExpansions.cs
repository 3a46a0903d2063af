using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game scene's expansion parts, shown by the game type (WaterdeepGame.Start; the corruption track is built with
/// the board): the Undermountain and Skullport action spaces (board buildings named as the library names them), the
/// tavern (the tokens an intrigue card places from the player's adventurers or corruption), the trays of the tokens
/// placed on buildings and the panels' corruption rows.
/// </summary>
public static partial class GameScene
{
	public static readonly string[] k_UndermountainSpaces = { "Hall of Mirrors", "Entry Well", "The Grim Statue" };
	public static readonly string[] k_SkullportSpaces = { "Skull Island", "Slavers' Market", "Hall of the Voice" };

	static void BuildExpansions(GameObject root, GameObject board, WaterdeepBuildingManager buildings)
	{
		List<WaterdeepBuilding> spaces = new List<WaterdeepBuilding>(SceneKit.Get<WaterdeepBuilding[]>(buildings, "m_DefaultBuildingList"));
		Set(s_Game, "m_ActionSpacesUndermountain", Spaces("Undermountain", board, k_UndermountainSpaces, spaces),
			"m_ActionSpacesSkullport", Spaces("Skullport", board, k_SkullportSpaces, spaces));
		SceneKit.Set(buildings, "m_DefaultBuildingList", spaces.ToArray());

		// The tavern: a token for each adventurer kind (cleric, fighter, rogue, wizard) and one for corruption.
		GameObject tavern = SceneKit.UI("Tavern", root.transform.Find("Hud").gameObject);
		GameObject[] adventurers = new GameObject[4];
		string[] kinds = { "Cleric", "Fighter", "Rogue", "Wizard" };
		for (int i = 0; i < adventurers.Length; i++) adventurers[i] = SceneKit.UI(kinds[i], tavern);
		Set(s_Game, "m_PrefabTavernAdventurers", new[] { s_Token, s_Token, s_Token, s_Token }, "m_LocatorTavernAdventurers", adventurers,
			"m_PrefabTavernCorruption", s_Token, "m_LocatorTavernCorruption", SceneKit.UI("Corruption", tavern));

		// The tokens placed on a building: an icon and a count by resource type.
		GameObject tray = Prefab("ResourceTray", typeof(WaterdeepResourceTray));
		string[] types = { "Gold", "Cleric", "Fighter", "Rogue", "Wizard", "VictoryPoints", "Corruption" };
		GameObject[] icons = new GameObject[types.Length];
		UnityEngine.UI.Text[] counts = new UnityEngine.UI.Text[types.Length];
		for (int i = 0; i < types.Length; i++)
		{
			icons[i] = SceneKit.UI(types[i], tray);
			counts[i] = SceneKit.Label("Count", icons[i], "");
		}
		Set(tray.GetComponent<WaterdeepResourceTray>(), "m_ResourceIcons", icons, "m_ResourceCounts", counts);
		Set(buildings, "m_AuxiliaryResourceTrayMapPrefab", tray, "m_AuxiliaryResourceTrayOwnedPrefab", tray);

		// Each panel's corruption row (shown in a Skullport game).
		foreach (PlayerInterface panel in root.transform.Find("Hud").GetComponentsInChildren<PlayerInterface>(true))
		{
			Fill(panel, panel.transform.Find("Root").gameObject, "m_NodeCorruption");
			Fill(panel, SceneKit.Get<GameObject>(panel, "m_NodeCorruption"), "m_TextResourceCorruption");
		}
	}

	static GameObject Spaces(string name, GameObject board, string[] names, List<WaterdeepBuilding> list)
	{
		GameObject spaces = SceneKit.UI(name, board);
		foreach (string space in names)
		{
			WaterdeepBuilding building = Building(space, spaces);
			SceneKit.Set(building, "m_BuildingName", space);
			list.Add(building);
		}
		return spaces;
	}
}
