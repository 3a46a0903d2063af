using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The choice popup (ActionPopup_SelectResources): each hint it builds, reached in a seeded game through the card or
/// building that asks for it; its tokens are clicked, then Confirm.
/// </summary>
public class ChoicePopupTests : GameTest
{
	static void Pick(string token) { Do("click " + k_Choice + "/" + token + "(Clone)"); }

	static void Confirm() { Do("click " + k_Choice + "/Confirm", "wait 1"); }

	static string[] Tokens(string panel)
	{
		return Object(k_Choice + "/" + panel).GetComponentsInChildren<Transform>(true).Where(t => t.parent == Object(k_Choice + "/" + panel).transform).Select(t => t.name).ToArray();
	}

	/// <summary>Seed 3: Ann buys Fetlock Court, which the AI then visits; Ann accepts the owner's 2 gold.</summary>
	[Fact]
	public void TheOwnerAcceptsTheBonusWhenAnotherPlayerUsesTheirBuilding()
	{
		StartGame(3);
		PlaceAgent("Aurora's Realms Shop");
		EndTurn();
		PlaceAgent("Builder's Hall");
		Do("drag \"" + k_Board + "/BuildersHall/Slot1/[Building] Fetlock Court/Card: Fetlock Court\" " + k_Banners + "/SelectBuilding", "wait 1");
		Do("click " + k_Buttons + "/EndTurn");
		Assert.True(RunUntil(() => Shown(k_Choice), 10));
		System.Console.Error.WriteLine(string.Join(",", Tokens("PanelBottomContent")));
		Pick("PanelBottomContent/Agent");
		Confirm();
		Assert.Equal("2", Text(k_Local + "/TextResourceGold"));
		Assert.DoesNotContain("Error:", Log);
	}
}
