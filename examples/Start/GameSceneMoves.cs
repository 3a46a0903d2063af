using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene's parts for the moves beyond placing agents and taking quests: the banners that take a revealed
/// quest, a revealed building or a recalled agent (drop zones ActionBannerManager does not register itself), and the
/// overlay that dims a player's other quests while they hold a mandatory one.
/// </summary>
public static partial class GameScene
{
	static void BuildMoves(GameObject hud, WaterdeepCardManager cards, DragManager drag)
	{
		Transform banners = hud.transform.Find("Banners");
		drag.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_SELECT_REVEALED_QUEST] = banners.Find("SelectRevealedQuest").GetComponent<DragTargetZone>();
		drag.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_SELECT_REVEALED_BUILDING] = banners.Find("SelectRevealedBuilding").GetComponent<DragTargetZone>();
		drag.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_RETURN_AGENT] = banners.Find("ReturnAgent").GetComponent<DragTargetZone>();
		SceneKit.Set(cards, "m_PrefabDampenOverlay", Prefab("DampenOverlay", typeof(Image)));
	}
}
