using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The choice popup (ActionPopup_SelectResources) for each hint it builds, reached in a game started with a fixed
/// seed through the card or building that asks for it: its tokens (named after their prefabs) are clicked, then
/// Confirm.
/// </summary>
public class ChoicePopupTests : GameTest
{
	const string k_Opponent = "/WaterdeepGame/Hud/Opponents/Faction1/Root";

	static void Pick(string token) { Do("click " + k_Choice + "/" + token + "(Clone)"); }

	static void Confirm() { Do("click " + k_Choice + "/Confirm", "wait 1"); }

	static void Buy(string building)
	{
		PlaceAgent("Builder's Hall");
		string slot = Enumerable.Range(0, 3).Select(i => k_Board + "/BuildersHall/Slot" + i + "/[Building] " + building).First(path => Object(path) != null);
		Do("drag \"" + slot + "/Card: " + building + "\" " + k_Banners + "/SelectBuilding", "wait 1");
		EndTurn();
	}

	static string[] Tokens(string panel)
	{
		Transform content = Object(k_Choice + "/" + panel).transform;
		return Enumerable.Range(0, content.childCount).Select(i => content.GetChild(i).name).ToArray();
	}

	/// <summary>
	/// Seed 14: at the harbour "Call in a Favor" offers five rewards (Ann takes two rogues); then "Goodwill Gift" gives
	/// one of them to the opponent Ann picks, for 2 VP.
	/// </summary>
	[Fact]
	public void ARewardIsChosenThenAResourceIsGivenToAChosenOpponent()
	{
		StartGame(14);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Call in a Favor");
		Assert.Equal(new[] { "Resource4Gold(Clone)", "Resource2Fighter(Clone)", "Resource2Rogue(Clone)", "ResourceWizard(Clone)", "ResourceCleric(Clone)" },
			Tokens("PanelBottomContent"));
		Pick("PanelBottomContent/Resource2Rogue");
		Confirm();
		Assert.False(Shown(k_Choice));
		Assert.Equal("2", Text(k_Local + "/TextResourceRogue"));
		Do("click " + k_Buttons + "/Commit");
		EndTurn();

		PlaceAgent("Waterdeep Harbor 2");
		PlayIntrigue("Goodwill Gift");
		Assert.Equal(new[] { "ResourceGiveGold(Clone)", "ResourceGiveRogue(Clone)", "ResourceNone(Clone)" }, Tokens("PanelBottomContent"));
		Pick("PanelBottomContent/ResourceGiveRogue");
		Confirm();
		Assert.Equal(new[] { "PlayerIcon1(Clone)" }, Tokens("PanelBottomContent"));
		Pick("PanelBottomContent/PlayerIcon1");
		Confirm();
		Assert.Equal("1", Text(k_Local + "/TextResourceRogue"));
		Assert.Equal("1", Text(k_Opponent + "/TextResourceRogue"));
		Assert.Equal("2", Text(k_Local + "/TextVictoryPoints"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Seed 14: Undo while the reward is being chosen closes the popup; played again, the card opens it afresh.</summary>
	[Fact]
	public void UndoWhileAChoiceIsOpenClosesItAndTheCardPlayedAgainOpensItAfresh()
	{
		StartGame(14);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Call in a Favor");
		Pick("PanelBottomContent/Resource2Rogue");
		Do("click " + k_Buttons + "/Undo", "wait 1");
		Assert.False(Shown(k_Choice));
		Assert.NotNull(Object(k_Local + "/IntrigueCards/Card: Call in a Favor"));
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Call in a Favor");
		Assert.Equal(5, Tokens("PanelBottomContent").Length);
		Assert.False(Shown(k_Choice + "/Confirm"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Seed 14: Ann buys The Frontal Lobe and uses it: 2 gold for an adventurer of the type she picks (or none);
	/// Confirm shows only once a token is picked, and a click on it before does nothing.
	/// </summary>
	[Fact]
	public void AnAdventurerTypeIsBoughtAndConfirmWithNothingChosenDoesNothing()
	{
		StartGame(14);
		PlaceAgent("Aurora's Realms Shop");
		EndTurn();
		Buy("The Frontal Lobe");
		Do("drag \"" + k_Worker + "\" " + k_Board + "/OwnedBuildings/[Building] The Frontal Lobe", "wait 1");
		Assert.Equal(new[] { "ResourceConvertCleric(Clone)", "ResourceConvertCleric(Clone)", "ResourceConvertCleric(Clone)",
			"ResourceConvertCleric(Clone)", "ResourceNone(Clone)" }, Tokens("PanelBottomContent"));
		Assert.False(Shown(k_Choice + "/Confirm"));
		Confirm();
		Assert.True(Shown(k_Choice));
		Assert.True(GameOptions.IsSelectableHint(SelectionHint.SELECT_RESOURCETYPE));

		Pick("PanelBottomContent/ResourceConvertCleric");
		Assert.True(Shown(k_Choice + "/Confirm"));
		Confirm();
		Assert.Equal("1", Text(k_Local + "/TextResourceCleric"));
		Assert.Equal("0", Text(k_Local + "/TextResourceGold"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Seed 12: Ann buys House of Wonder and uses it: the quest type she picks (Piety) brings her such a quest.</summary>
	[Fact]
	public void AQuestTypeIsChosen()
	{
		StartGame(12);
		Buy("House of Wonder");
		Do("drag \"" + k_Worker + "\" " + k_Board + "/OwnedBuildings/[Building] House of Wonder", "wait 1");
		Assert.Equal(Enumerable.Range(0, 5).Select(t => "QuestIcon" + t + "(Clone)"), Tokens("PanelBottomContent"));
		Pick("PanelBottomContent/QuestIcon2");
		Confirm();
		Assert.NotNull(Object(k_Local + "/ActiveQuests/Card: Tend the City Shrines"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Seed 16: Ann buys The Exchange and uses it: with no goods to pay, she takes its 4 gold.</summary>
	[Fact]
	public void APaymentIsChosen()
	{
		StartGame(16);
		Buy("The Exchange");
		Do("drag \"" + k_Worker + "\" " + k_Board + "/OwnedBuildings/[Building] The Exchange", "wait 1");
		Assert.Equal(new[] { "Take4G1X(Clone)", "ResourceNone(Clone)" }, Tokens("PanelBottomContent"));
		Pick("PanelBottomContent/Take4G1X");
		Confirm();
		Assert.Equal("4", Text(k_Local + "/TextResourceGold"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Seed 1: "Call for Adventurers" gives two adventurers of any kind: a cleric and a wizard dragged or clicked from
	/// the piles into the two slots are packed into one selection.
	/// </summary>
	[Fact]
	public void AdventurersPickedFromThePilesArePackedIntoOneSelection()
	{
		StartGame(1);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Call for Adventurers");
		Assert.Equal(new[] { "ResourceClericPile(Clone)", "ResourceFighterPile(Clone)", "ResourceRoguePile(Clone)", "ResourceWizardPile(Clone)" },
			Tokens("PanelTopContent"));
		Assert.Equal(new[] { "ResourceUnknown(Clone)", "ResourceUnknown(Clone)" }, Tokens("PanelBottomContent"));
		Pick("PanelTopContent/ResourceClericPile");
		Assert.False(Shown(k_Choice + "/Confirm"));
		Do("drag \"" + k_Choice + "/PanelTopContent/ResourceWizardPile(Clone)\" \"" + k_Choice + "/PanelBottomContent/ResourceUnknown(Clone)\"");
		Assert.Equal(new[] { "ResourceCleric(Clone)", "ResourceWizard(Clone)" }, Tokens("PanelBottomContent"));
		Confirm();
		Assert.Equal(new[] { "1", "0", "0", "1" }, new[] { "Cleric", "Fighter", "Rogue", "Wizard" }.Select(t => Text(k_Local + "/TextResource" + t)));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Seed 1: a selection the engine refuses (adventurers with no counts) gives the same choice back.</summary>
	[Fact]
	public void ARefusedSelectionOffersTheChoiceAgain()
	{
		StartGame(1);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Call for Adventurers");
		GameOptions.SelectOption(0);
		Do("frames 2");
		Assert.Equal(SelectionHint.SELECT_ADVENTURERS, GameOptions.GetSelectionHintForOptionIndex(0));
		Pick("PanelTopContent/ResourceFighterPile");
		Pick("PanelTopContent/ResourceFighterPile");
		Confirm();
		Assert.Equal("2", Text(k_Local + "/TextResourceFighter"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Seed 19: "Open Recruitment" lets every player choose an adventurer in turn; the popup shows each player's choice
	/// (event 12) and closes once all have chosen.
	/// </summary>
	[Fact]
	public void EveryPlayersChoiceOfAnAdventurerIsShownUntilAllHaveChosen()
	{
		StartGame(19);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Open Recruitment");
		Assert.Equal(new[] { "PlayerIcon0(Clone)", "PlayerIcon1(Clone)" }, Tokens("PanelTopContent"));
		Assert.NotNull(Object(k_Choice + "/PanelTopContent/PlayerIcon1(Clone)/Question(Clone)"));
		Assert.Equal(new[] { "ResourceCleric(Clone)", "ResourceFighter(Clone)", "ResourceRogue(Clone)", "ResourceWizard(Clone)" },
			Tokens("PanelBottomContent"));
		Pick("PanelBottomContent/ResourceFighter");
		Do("click " + k_Choice + "/Confirm");
		Assert.Equal(new[] { "ResourceFighter(Clone)", "Question(Clone)" }, StatusAfter(() => Object(k_Choice + "/PanelTopContent/PlayerIcon0(Clone)/Question(Clone)") == null));
		Assert.Equal(new[] { "ResourceFighter(Clone)", "ResourceCleric(Clone)" }, StatusAfter(() => Object(k_Choice + "/PanelTopContent/PlayerIcon1(Clone)/Question(Clone)") == null));
		Assert.True(RunUntil(() => !Shown(k_Choice), 5));
		Assert.Equal("1", Text(k_Local + "/TextResourceFighter"));
		Assert.Equal("1", Text(k_Opponent + "/TextResourceCleric"));
		Assert.Equal("6", Text(k_Local + "/TextResourceGold"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Each player's choice shown in the status once the condition holds.</summary>
	static string[] StatusAfter(System.Func<bool> condition)
	{
		Assert.True(RunUntil(condition, 5));
		return Tokens("PanelTopContent").Select(player => Object(k_Choice + "/PanelTopContent/" + player).transform.GetChild(1).name).ToArray();
	}

	/// <summary>
	/// Seed 1423: Ann buys Old Shipyard, then the AI uses it (to use Field of Triumph again, where its agent is): Ann, its owner,
	/// accepts the 2 gold it offers her.
	/// </summary>
	[Fact]
	public void TheOwnerAcceptsTheBonusWhenAnotherPlayerUsesTheirBuilding()
	{
		StartGame(1423);
		Buy("Old Shipyard");
		PlaceAgent("Blackstaff Tower");
		Do("click " + k_Buttons + "/EndTurn");
		Assert.True(RunUntil(() => Shown(k_Choice), 10));
		Assert.Equal(new[] { "Agent(Clone)", "ResourceNone(Clone)" }, Tokens("PanelBottomContent"));
		Pick("PanelBottomContent/Agent");
		Confirm();
		Assert.Equal("2", Text(k_Local + "/TextResourceGold"));
		Assert.True(RunUntil(() => Text(k_Opponent + "/TextResourceFighter") == "4", 10));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Ann's first turn with the corruption of game type 8: the tavern's rogues complete "Bury the Bodies" (2 corruption).</summary>
	static void BuryTheBodies(uint seed)
	{
		StartGame(seed, 8);
		PlaceAgent("The Grinning Lion Tavern");
		Do("drag \"" + k_Local + "/ActiveQuests/Card: Bury the Bodies\" " + k_Banners + "/CompleteQuest", "wait 1");
		Assert.Equal(2, State(1).resourceCountCorruption);
		EndTurn();
	}

	/// <summary>
	/// Seed 71 (game type 8): after "Bury the Bodies" and a turn at Field of Triumph, "Scapegoat" costs one of Ann's
	/// adventurers (a fighter), then returns the amount of corruption she picks to the track.
	/// </summary>
	[Fact]
	public void AnAdventurerIsPaidAndAnAmountOfCorruptionReturned()
	{
		BuryTheBodies(71);
		PlaceAgent("Field of Triumph");
		EndTurn();
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Scapegoat");
		Assert.Equal(new[] { "ResourceFighterPile(Clone)" }, Tokens("PanelTopContent"));
		Pick("PanelTopContent/ResourceFighterPile");
		Confirm();
		Assert.Equal("1", Text(k_Local + "/TextResourceFighter"));
		Assert.Equal(new[] { "ReturnCorruption(Clone)", "ResourceNone(Clone)" }, Tokens("PanelBottomContent"));
		Pick("PanelBottomContent/ReturnCorruption");
		Confirm();
		Assert.Equal(1, State(1).resourceCountCorruption);
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>Seed 308 (game type 8): after "Bury the Bodies", "Bribe the Watch" removes the amount of corruption Ann picks.</summary>
	[Fact]
	public void AnAmountOfCorruptionIsRemoved()
	{
		BuryTheBodies(308);
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue("Bribe the Watch");
		Assert.Equal(new[] { "ReturnCorruption(Clone)", "ReturnCorruption(Clone)", "ResourceNone(Clone)" }, Tokens("PanelBottomContent"));
		Do("click " + k_Choice + "/PanelBottomContent/ResourceNone(Clone)");
		Pick("PanelBottomContent/ReturnCorruption");
		Confirm();
		Assert.Equal(1, State(1).resourceCountCorruption);
		Assert.DoesNotContain("Error:", Log);
	}
}
