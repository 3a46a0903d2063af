using UnityEngine;

/// <summary>
/// What the game scene shows on request: the panel of the opponent chosen by a click on their panel (their lists and
/// lord card; the first opponent to begin with), the links between the offered quest slots that the magnified card's
/// left and right buttons follow (cards in one list follow their sibling order), and the lord cards' places.
/// </summary>
public static partial class GameScene
{
	static void BuildInspect(GameObject root, GameObject board)
	{
		PlayerData chosen = Panel("ActiveOpponent", root.transform.Find("Hud").gameObject, null, ELocatorHiddenStatus.HIDDEN);
		PlayerInterface panel = chosen.GetComponent<PlayerInterface>();
		Object.DestroyImmediate(chosen);
		// Always shown (there is always an opponent to show): no owner hides or shows its root.
		SceneKit.Set(panel, "m_NodeRoot", null);
		foreach (PlayerData opponent in SceneKit.Get<PlayerData[]>(s_Game, "m_OpponentPlayerData"))
			SceneKit.Set(opponent, "m_InterfaceActivated", panel);

		Transform offered = board.transform.Find("OfferedQuests");
		MagnifyNeighborConnection left = null;
		for (int i = 0; i < offered.childCount; i++)
		{
			MagnifyNeighborConnection link = offered.GetChild(i).gameObject.AddComponent<MagnifyNeighborConnection>();
			if (left != null)
			{
				SceneKit.Set(left, "m_NeighborRight", link);
				SceneKit.Set(link, "m_NeighborLeft", left);
			}
			left = link;
		}

		// A lord card waits out of sight at its place between its turns at the magnify locator (a visible one is not
		// magnified again).
		SceneKit.Get<WaterdeepAnimationLocator>(s_Game, "m_LocalPlayerLord").gameObject.SetActive(false);
		foreach (PlayerInterface ui in root.transform.Find("Hud").GetComponentsInChildren<PlayerInterface>(true))
			SceneKit.Get<WaterdeepAnimationLocator>(ui, "m_LocatorLordCard").gameObject.SetActive(false);
	}
}
