using UnityEngine;
using Xunit;

/// <summary>
/// The board's other moves, each reached in a game started with a fixed seed through the card or building that
/// offers it: intrigue at the harbour, buildings, revealed cards, quests given away or discarded, Commit and Undo.
/// </summary>
public class BoardMovesTests : GameTest
{
	static void Drag(string card, string banner) { Do("drag \"" + card + "\" " + k_Banners + "/" + banner, "wait 1"); }

	// The opponent's lists show on the chosen opponent's panel (the only opponent here).
	const string k_Opponent = "/WaterdeepGame/Hud/ActiveOpponent/Root";

	static bool Dimmed(string panel, string quest)
	{
		Transform overlay = Object(panel + "/ActiveQuests/Card: " + quest).transform.Find("CardBase(Clone)/DampenOverlay(Clone)");
		return overlay != null && overlay.gameObject.activeSelf;
	}

	/// <summary>
	/// Seed 1251: Ann's four agents go to Blackstaff Tower, Field of Triumph, The Plinth and the shop; the AI then
	/// gives her "Repel Drow Invaders", which dims her other quests until "Shift the Burden" passes it back.
	/// </summary>
	[Fact]
	public void AMandatoryQuestDimsTheOtherQuestsUntilItIsGivenToAnOpponent()
	{
		StartGame(1251);
		foreach (string building in new[] { "Blackstaff Tower", "Field of Triumph", "The Plinth", "Aurora's Realms Shop" })
		{
			PlaceAgent(building);
			EndTurn();
		}
		Assert.True(WaterdeepLib.HasMandatoryQuest(1));
		Assert.True(Dimmed(k_Local, "Protect the House of Wonder") && Dimmed(k_Local, "Swindle the Builders' Guilds"));
		Assert.False(Dimmed(k_Local, "Repel Drow Invaders"));

		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Shift the Burden");
		Drag(k_Local + "/ActiveQuests/Card: Repel Drow Invaders", "GiveQuest");
		Do("click " + k_Choice + "/PanelBottomContent/PlayerIcon1(Clone)", "click " + k_Choice + "/Confirm", "wait 1");
		Assert.NotNull(Object(k_Opponent + "/ActiveQuests/Card: Repel Drow Invaders"));
		Assert.False(WaterdeepLib.HasMandatoryQuest(1));
		Assert.False(Dimmed(k_Local, "Protect the House of Wonder") || Dimmed(k_Local, "Swindle the Builders' Guilds"));
		// Now the AI's other quests dim on its panel.
		Assert.True(Dimmed(k_Opponent, "Bolster City Guard"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Seed 15: Ann plays "Quest Auction"; three quests are revealed in the bidding-war popup, which may step aside
	/// and come back; her pick is committed at once, then the AI picks and the popup closes.
	/// </summary>
	[Fact]
	public void TheBiddingWarPopupShowsTheRevealedQuestsAndAPickIsCommitted()
	{
		const string popup = "/WaterdeepGame/Popups/BiddingWar";
		StartGame(15);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Quest Auction");
		Assert.True(Shown(popup));
		Assert.NotNull(Object(popup + "/ResolvingCard/Card: Quest Auction"));
		Assert.Equal(3, Object(popup + "/RevealedCards").transform.childCount);

		ActionPopup_BiddingWar bidding = Get<ActionPopup_BiddingWar>(popup);
		Do("toggle " + popup + "/Hide");
		Assert.True(bidding.GetIsHidden());
		Do("toggle " + popup + "/Hide");
		Assert.False(bidding.GetIsHidden());

		string quest = Child(popup + "/RevealedCards", 0);
		Drag(quest, "SelectRevealedQuest");
		Assert.NotNull(Object(k_Local + "/ActiveQuests/" + quest.Substring(quest.LastIndexOf('/') + 1)));
		Assert.False(WaterdeepLib.HasTemporaryMoveBuffer());
		Assert.True(RunUntil(() => !Shown(popup), 5));
		Assert.Equal(0, Object(popup + "/RevealedCards").transform.childCount);
		Assert.Equal("3", Text(k_Opponent + "/TextActiveQuestCount"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Seed 15: "Land Grant" reveals three buildings in the rapid-expansion popup; Ann takes one for free.</summary>
	[Fact]
	public void ARevealedBuildingIsTakenFromTheRapidExpansionPopup()
	{
		const string popup = "/WaterdeepGame/Popups/RapidExpansion";
		StartGame(15);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Land Grant");
		Assert.True(Shown(popup));
		Assert.Equal(3, Object(popup + "/RevealedCards").transform.childCount);
		Drag(popup + "/RevealedCards/Card: House of Wonder", "SelectRevealedBuilding");
		Assert.True(RunUntil(() => !Shown(popup), 5));
		Assert.Equal(0, Object(popup + "/RevealedCards").transform.childCount);
		Assert.NotNull(Object(k_Board + "/OwnedBuildings/[Building] House of Wonder/Card: House of Wonder"));
		Assert.Equal("4", Text(k_Local + "/TextResourceGold"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Seed 278: "Demolition Order" discards a building of the Builder's Hall for 2 gold; the AI then buys The Thrown
	/// Gauntlet, which "Hostile Takeover" makes Ann's.
	/// </summary>
	[Fact]
	public void ABuildingIsDiscardedFromTheBuildersHallAndAnOpponentsBuildingTakenOver()
	{
		StartGame(278);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Demolition Order");
		Drag(k_Board + "/BuildersHall/Slot0/[Building] Guild Archive/Card: Guild Archive", "DiscardBuilding");
		Assert.Null(Object(k_Board + "/BuildersHall/Slot0/[Building] Guild Archive"));
		Assert.NotNull(Object(k_Board + "/BuildersHall/Slot0/[Building] Fetlock Court/Card: Fetlock Court"));
		Assert.Equal("1", Text(k_Hud + "/DiscardTray/TextBuildingDiscardPileCount"));
		Assert.Equal("6", Text(k_Local + "/TextResourceGold"));
		Do("click " + k_Buttons + "/Commit");
		EndTurn();
		PlaceAgent("Blackstaff Tower");
		EndTurn();

		const string gauntlet = k_Board + "/OwnedBuildings/[Building] The Thrown Gauntlet";
		Assert.Equal(1, SceneKit.Get<int>(Get<WaterdeepBuilding>(gauntlet), "m_FactionIndex"));
		PlaceAgent("Waterdeep Harbor 2");
		PlayIntrigue("Hostile Takeover");
		Drag(gauntlet + "/Card: The Thrown Gauntlet", "SelectBuilding");
		Assert.Equal(0, SceneKit.Get<int>(Get<WaterdeepBuilding>(gauntlet), "m_FactionIndex"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Seed 2: "Demolition Order" discards The Thrown Gauntlet; Guild Archive, which comes in, is bought next turn.</summary>
	[Fact]
	public void ABuildingThatCameIntoTheBuildersHallIsBought()
	{
		StartGame(2);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Demolition Order");
		Drag(k_Board + "/BuildersHall/Slot0/[Building] The Thrown Gauntlet/Card: The Thrown Gauntlet", "DiscardBuilding");
		Do("click " + k_Buttons + "/Commit");
		EndTurn();
		PlaceAgent("Builder's Hall");
		Drag(k_Board + "/BuildersHall/Slot0/[Building] Guild Archive/Card: Guild Archive", "SelectBuilding");
		Assert.NotNull(Object(k_Board + "/OwnedBuildings/[Building] Guild Archive"));
		Assert.Equal("2", Text(k_Local + "/TextResourceGold"));
	}

	/// <summary>
	/// Seed 20: Ann buys Guild Archive, plays "Arcane Mishap" at the harbour, discards "Goodwill Gift" at the archive;
	/// at the round's end her harbour agent glows and is dragged to the shop.
	/// </summary>
	[Fact]
	public void AnIntrigueCardIsPlayedAtTheHarbourAnotherDiscardedAndTheHarbourAgentReassignedAtTheRoundsEnd()
	{
		StartGame(20);
		PlaceAgent("Builder's Hall");
		Drag(k_Board + "/BuildersHall/Slot2/[Building] Guild Archive/Card: Guild Archive", "SelectBuilding");
		EndTurn();
		// By the harbour's magnified card, which becomes the building's source card: its harbour nodes stay.
		Do("click " + k_Board + "/Buildings/Waterdeep Harbor 1", "wait 1", "click /WaterdeepGame/Magnify/ActionButtons/Action0", "wait 1");
		Assert.True(Shown(k_Board + "/Buildings/Waterdeep Harbor 1/NodeHarborClosed"));
		Assert.False(Shown(k_Board + "/Buildings/Waterdeep Harbor 1/NodeHarborOpen"));
		PlayIntrigue("Arcane Mishap");
		Assert.Equal("1", Text(k_Local + "/TextResourceWizard"));
		Assert.NotNull(Object(k_Local + "/IntrigueCards/Card: Open Recruitment"));
		Assert.Equal("1", Text(k_Hud + "/DiscardTray/TextIntrigueDiscardPileCount"));
		Do("click " + k_Buttons + "/Commit");
		EndTurn();

		Do("drag \"" + k_Worker + "\" " + k_Board + "/OwnedBuildings/[Building] Guild Archive", "wait 1");
		Drag(k_Local + "/IntrigueCards/Card: Goodwill Gift", "DiscardIntrigue");
		Assert.Equal("3", Text(k_Local + "/TextResourceWizard"));
		Assert.Equal("1", Text(k_Local + "/TextIntrigueCardCount"));
		Assert.Equal("2", Text(k_Hud + "/DiscardTray/TextIntrigueDiscardPileCount"));
		EndTurn();
		PlaceAgent("The Plinth");
		Do("click " + k_Buttons + "/EndTurn");

		const string agent = k_Board + "/Buildings/Waterdeep Harbor 1/Worker: Ann";
		Assert.True(RunUntil(() => GameOptions.IsSelectableHint(SelectionHint.MANIPULATE_AGENT), 10));
		Do("frames 1");
		Assert.True(Shown(agent + "/WorkerGlow"));
		Do("drag \"" + agent + "\" " + k_Board + "/Buildings/Aurora's Realms Shop", "wait 2");
		Assert.NotNull(Object(k_Board + "/Buildings/Aurora's Realms Shop/Worker: Ann"));
		Assert.Null(Object(agent));
		Assert.True(Shown(k_Board + "/Buildings/Waterdeep Harbor 1/NodeHarborOpen"));
		Assert.Equal("4", Text(k_Local + "/TextResourceGold"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Seed 16: with Recall Orders, Ann's agent on the tavern is dragged onto the return-agent banner.</summary>
	[Fact]
	public void AnAgentIsRecalledByDraggingItOntoTheReturnAgentBanner()
	{
		StartGame(16);
		PlaceAgent("The Grinning Lion Tavern");
		EndTurn();
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Recall Orders");
		Do("drag \"" + k_Board + "/Buildings/The Grinning Lion Tavern/Worker: Ann\" " + k_Banners + "/ReturnAgent", "wait 1");
		Assert.Null(Object(k_Board + "/Buildings/The Grinning Lion Tavern/Worker: Ann"));
		Assert.Equal("3", Text(k_Local + "/TextWorkerCount"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Seed 20: "Arcane Mishap" at the harbour asks for a commit (event 42); Undo instead reverts the turn and the
	/// board is rebuilt as it was; played again and committed, the move can no longer be undone.
	/// </summary>
	[Fact]
	public void CommitIsAskedForAfterAnIntrigueCardAndUndoRevertsTheTurnAndRebuildsTheBoard()
	{
		StartGame(20);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Arcane Mishap");
		Assert.True(Shown(k_Buttons + "/Commit"));
		Assert.Equal("Commit Your Decision", Text(k_Hud + "/Prompt/Text"));
		Assert.True(Shown(k_Buttons + "/Undo"));

		Do("click " + k_Buttons + "/Undo", "wait 1");
		Assert.False(Shown(k_Buttons + "/Commit") || Shown(k_Buttons + "/Undo"));
		Assert.NotNull(Object(k_Local + "/IntrigueCards/Card: Arcane Mishap"));
		Assert.Null(Object(k_Local + "/IntrigueCards/Card: Open Recruitment"));
		Assert.Null(Object(k_Board + "/Buildings/Waterdeep Harbor 1/Worker: Ann"));
		Assert.True(Shown(k_Board + "/Buildings/Waterdeep Harbor 1/WorkerSpaceGlow"));
		Assert.Equal(new[] { "0", "4", "0" }, new[] { Text(k_Local + "/TextResourceWizard"), Text(k_Local + "/TextWorkerCount"),
			Text(k_Hud + "/DiscardTray/TextIntrigueDiscardPileCount") });
		Assert.Equal("Assign an agent", Text(k_Hud + "/Prompt/Text"));

		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Arcane Mishap");
		Do("click " + k_Buttons + "/Commit", "wait 1");
		Assert.False(Shown(k_Buttons + "/Commit") || Shown(k_Buttons + "/Undo"));
		Assert.True(Shown(k_Buttons + "/EndTurn"));
		Assert.Equal("1", Text(k_Local + "/TextResourceWizard"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Seed 2: "Change of Plans" discards one of Ann's active quests, then she takes an offered one.</summary>
	[Fact]
	public void AnActiveQuestIsDiscardedThenAnOfferedOneTaken()
	{
		StartGame(2);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Change of Plans");
		Drag(k_Local + "/ActiveQuests/Card: Raid on Undermountain", "DiscardQuest");
		Assert.Null(Object(k_Local + "/ActiveQuests/Card: Raid on Undermountain"));
		Assert.Equal("1", Text(k_Hud + "/DiscardTray/TextQuestDiscardPileCount"));
		string quest = Child(k_Board + "/OfferedQuests/Quest0", 0);
		Drag(quest, "AcquireQuest");
		Assert.NotNull(Object(k_Local + "/ActiveQuests/" + quest.Substring(quest.LastIndexOf('/') + 1)));
		Assert.Equal("2", Text(k_Local + "/TextActiveQuestCount"));
		Assert.DoesNotContain("Error:", Log);
	}
}
