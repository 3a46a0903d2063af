using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The board's other moves, each reached in a game started with a fixed seed through the card or building that
/// offers it: intrigue at the harbour, buildings, revealed cards, quests given away or discarded, Commit and Undo.
/// </summary>
public class BoardMovesTests : GameTest
{
	static void Drag(string card, string banner) { Do("drag \"" + card + "\" " + k_Banners + "/" + banner, "wait 1"); }

	static void PlayIntrigue(string card) { Drag(k_Local + "/IntrigueCards/Card: " + card, "PlayIntrigue"); }

	static bool Dimmed(string quest)
	{
		Transform overlay = Object(k_Local + "/ActiveQuests/Card: " + quest).transform.Find("CardBase(Clone)/DampenOverlay(Clone)");
		return overlay != null && overlay.gameObject.activeSelf;
	}

	/// <summary>
	/// Seed 1021: Ann's four agents go to Blackstaff Tower, Field of Triumph, The Plinth and the shop; the AI then
	/// gives her "Repel Drow Invaders", which dims her other quests until "Shift the Burden" passes it back.
	/// </summary>
	[Fact]
	public void AMandatoryQuestDimsTheOtherQuestsUntilItIsGivenToAnOpponent()
	{
		StartGame(1021);
		foreach (string building in new[] { "Blackstaff Tower", "Field of Triumph", "The Plinth", "Aurora's Realms Shop" })
		{
			PlaceAgent(building);
			EndTurn();
		}
		Assert.True(WaterdeepLib.HasMandatoryQuest(1));
		Assert.True(Dimmed("Safeguard Eltorchul Mage") && Dimmed("Ally With House Thann"));
		Assert.False(Dimmed("Repel Drow Invaders"));

		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Shift the Burden");
		Drag(k_Local + "/ActiveQuests/Card: Repel Drow Invaders", "GiveQuest");
		Do("click " + k_Choice + "/PanelBottomContent/PlayerIcon1(Clone)", "click " + k_Choice + "/Confirm", "wait 1");
		Assert.NotNull(Object("/WaterdeepGame/Hud/Opponents/Faction1/Root/ActiveQuests/Card: Repel Drow Invaders"));
		Assert.False(WaterdeepLib.HasMandatoryQuest(1));
		Assert.False(Dimmed("Safeguard Eltorchul Mage") || Dimmed("Ally With House Thann"));
		Assert.DoesNotContain("Error:", Log);
	}
}
