/*
 * Checks the magnify view, the lord cards and the chosen-opponent panel during a game. Magnified
 * reads the single card parented under the magnify locator. CardList asks the engine for a
 * player's card instance ids through a pinned array, and Ids collects the ids of the cards shown
 * in a UI list. Both are sorted so the two can be compared as sets. Tests click cards, arrows and
 * panels, then compare what is shown with the engine's lists and lord ids.
 */
using System.Linq;
using System.Runtime.InteropServices;
using UnityEngine;
using Xunit;

/// <summary>
/// Inspecting the game: a magnified card and its neighbours, the lord cards, and an opponent's panel chosen by a
/// click. Seed 16: Ann holds "Recall Orders" and "Call for Adventurers".
/// </summary>
public class GameInspectTests : GameTest
{
	const string k_Magnify = "/WaterdeepGame/Magnify";
	const string k_Chosen = "/WaterdeepGame/Hud/ActiveOpponent/Root";

	static string Magnified()
	{
		Transform locator = Object(k_Magnify + "/Locator").transform;
		// Any child count other than one is treated as nothing magnified.
		return locator.childCount == 1 ? locator.GetChild(0).name : null;
	}

	static int[] CardList(int listType, int playerIndex)
	{
		// The engine writes into the array through a raw address, so the array is pinned for the
		// call. It has 64 slots, and the returned count is taken as the number of entries filled.
		int[] ids = new int[64];
		GCHandle pinned = GCHandle.Alloc(ids, GCHandleType.Pinned);
		int count = WaterdeepLib.GetInstanceList(listType, playerIndex, pinned.AddrOfPinnedObject(), ids.Length);
		pinned.Free();
		return ids.Take(count).OrderBy(id => id).ToArray();
	}

	static int[] Ids(Transform list)
	{
		// Passing true includes inactive cards, so cards hidden in the list are counted too.
		return list.GetComponentsInChildren<WaterdeepCard>(true).Select(card => card.GetCardInstanceID()).OrderBy(id => id).ToArray();
	}

	[Fact]
	public void AMagnifiedCardStepsToItsNeighboursByTheSlotsLinksOrItsListsOrderAndGoesBack()
	{
		StartGame(16);
		string[] offered = Enumerable.Range(0, 4).Select(i => Object(k_Board + "/OfferedQuests/Quest" + i).transform.GetChild(0).name).ToArray();
		// The offered quests are linked left to right. Starting from Quest1, two right steps reach
		// Quest3, which has no right neighbour, so its right arrow hides.
		Do("click \"" + k_Board + "/OfferedQuests/Quest1/" + offered[1] + "\"", "wait 1");
		Assert.Equal(offered[1], Magnified());
		Assert.True(Shown(k_Magnify + "/LeftButton") && Shown(k_Magnify + "/RightButton"));
		Do("click " + k_Magnify + "/RightButton", "wait 1", "click " + k_Magnify + "/RightButton", "wait 1");
		Assert.Equal(offered[3], Magnified());
		Assert.False(Shown(k_Magnify + "/RightButton"));
		// Magnifying does not take the board card out of its slot; it is still under Quest1.
		Assert.NotNull(Object(k_Board + "/OfferedQuests/Quest1/" + offered[1]));

		// In a list, the neighbours are the card's siblings.
		Do("click \"" + k_Local + "/IntrigueCards/Card: Recall Orders\"", "wait 1");
		Assert.Equal("Card: Recall Orders", Magnified());
		// The first card in the hand has no left neighbour.
		Assert.False(Shown(k_Magnify + "/LeftButton"));
		Do("click " + k_Magnify + "/RightButton", "wait 1");
		Assert.Equal("Card: Call for Adventurers", Magnified());
		Do("click " + k_Magnify + "/UnmagnifyButton", "wait 1");
		Assert.Null(Magnified());
		// After unmagnifying, the hand keeps its order and the last quest viewed is back in
		// Quest3.
		Assert.Equal("Card: Recall Orders", Object(k_Local + "/IntrigueCards").transform.GetChild(0).name);
		Assert.NotNull(Object(k_Board + "/OfferedQuests/Quest3/" + offered[3]));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ABoardBuildingsCardIsMagnifiedAgainOnceItIsBack()
	{
		StartGame(16);
		Assert.False(Shown(k_Magnify + "/LeftButton") || Shown(k_Magnify + "/RightButton"));
		for (int time = 0; time < 2; time++)
		{
			Do("click " + k_Board + "/Buildings/Blackstaff Tower", "wait 1");
			Assert.Equal("Card: Blackstaff Tower", Magnified());
			Do("click " + k_Magnify + "/UnmagnifyButton", "wait 1");
			Assert.Null(Magnified());
		}
	}

	[Fact]
	public void TheLordButtonShowsAnnsLordEachTimeTheChosenOpponentsTheMaskedLordAndTheBreakdownsTheirOwn()
	{
		StartGame(16);
		for (int time = 0; time < 2; time++)
		{
			Do("click " + k_Buttons + "/Lord", "wait 1");
			// The local player's lord is found from the instance id that GetGamePlayerLordCard(1)
			// returns, and is compared by the card object's name.
			Assert.Equal(Get<WaterdeepCardManager>("/Waterdeep Card Manager").GetCardFromInstanceID(WaterdeepLib.GetGamePlayerLordCard(1), false).name, Magnified());
			Do("click " + k_Magnify + "/UnmagnifyButton", "wait 1");
			Assert.Null(Magnified());
		}
		Do("click " + k_Chosen + "/LordButton", "wait 1");
		// During play, the chosen opponent's lord button shows the Masked Lord card rather than
		// their real lord.
		Assert.Equal("Card: Masked Lord", Magnified());

		// At the end the breakdown's lord button shows the opponent's lord, revealed.
		Do("click " + k_Magnify + "/UnmagnifyButton", "wait 1");
		Assert.True(PlayUntil(() => Shown(k_EndGame), 300));
		Do("click " + k_EndGame + "/SkipButton", "click " + k_EndGame + "/GameOverButton", "click " + k_EndGame + "/breakdownBase/Faction1/LordButton", "wait 1");
		string revealed = Get<WaterdeepCardManager>("/Waterdeep Card Manager").GetCardFromInstanceID(WaterdeepLib.GetGamePlayerLordCard(2), false).name;
		Assert.NotNull(Object(k_EndGame + "/magnifyUI/" + revealed));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void AClickOnAnOpponentsPanelShowsTheirListsOnTheChosenPanel()
	{
		StartUp();
		const string screen = "/FrontEnd/OfflineGames";
		Do("click /FrontEnd/MainMenu/Buttons/OfflineGamesButton", "click " + screen + "/Opponents/HumanButton",
			"type " + screen + "/AvatarSelect/NameField Ann", "click " + screen + "/AvatarSelect/ConfirmButton",
			"click " + screen + "/Opponents/EasyButton", "click " + screen + "/Opponents/EasyButton", "click " + screen + "/StartButton");
		Assert.True(RunUntil(() => Object(k_Worker) != null && !Shown(k_Round), 30));

		// The first opponent's lists show at first; a click anywhere on the second's panel shows theirs instead.
		for (int opponent = 0; opponent < 2; opponent++)
		{
			// Opponent 0 is shown on the chosen panel without any click; opponent 1 needs the
			// click below.
			string panel = Child("/WaterdeepGame/Hud/Opponents", opponent);
			// A click on any part of the second panel, here its VP text, makes that panel the
			// chosen one.
			if (opponent == 1) Do("click \"" + panel + "/Root/TextVictoryPoints\"");
			// The panel's PlayerData gives the engine player index that both card lists are
			// fetched for.
			int player = Get<PlayerData>(panel).GetPlayerIndex();
			Assert.Equal(Text(panel + "/Root/TextPlayerName"), Text(k_Chosen + "/TextPlayerName"));
			Assert.Equal(CardList(GameData.WaterdeepInstanceListType.PLAYER_INTRIGUE, player), Ids(Object(k_Chosen + "/IntrigueCards").transform));
			Assert.Equal(CardList(GameData.WaterdeepInstanceListType.PLAYER_QUEST, player), Ids(Object(k_Chosen + "/ActiveQuests").transform));
		}
		Assert.DoesNotContain("Error:", Log);
	}
}
