/*
 * Plays offline games with the paid expansions on, and checks that their board sections, the
 * corruption track and the corruption counters appear and behave. One test marks all three
 * packages owned, starts a game through the create-game screen, places an agent and a token, then
 * plays to the end-game breakdown and compares its corruption columns with the engine's player
 * state. The other tests start seeded games of a fixed type so that a known intrigue card is in
 * hand. The helpers count the track nodes still shown and read a resource count from a building's
 * tray.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The expansions: bought through the store stand-in and chosen on the create-game screen, or (for a fixed deal) a
/// game of their type started with a seed. Type 4 seed 3: Ann holds "Smuggler's Favor"; type 8 seed 5: "Frame a
/// Rival"; type 8 seed 4: "Corrupting Influence".
/// </summary>
public class GameExpansionTests : GameTest
{
	const string k_Track = "/WaterdeepGame/Board/CorruptionTrack";

	static int TrackShows()
	{
		// Only active children whose names start with CorruptionTrackNodes are counted. A full
		// track shows 27, and each corruption token taken from it hides one.
		Transform track = Object(k_Track).transform;
		return Enumerable.Range(0, track.childCount).Count(i => track.GetChild(i).name.StartsWith("CorruptionTrackNodes") && track.GetChild(i).gameObject.activeSelf);
	}

	static string Placed(string building, string resource)
	{
		string count = k_Board + "/Buildings/" + building + "/ResourceTray(Clone)/" + resource;
		// A building with nothing placed has no tray count shown, and that case reads as "0"
		// instead of looking up a text that is not there.
		return Shown(count) ? Text(count + "/Count") : "0";
	}

	static void PlayIntrigueAtTheHarbour(string card)
	{
		// The card is played only after an agent stands on the first harbour space.
		PlaceAgent("Waterdeep Harbor 1");
		PlayIntrigue(card);
	}

	[Fact]
	public void BoughtExpansionsBringTheirSpacesTokensCorruptionTrackAndTheBreakdownsCorruption()
	{
		foreach (string id in new[] { InAppPurchaseWrapper.k_longGameID, InAppPurchaseWrapper.k_undermountainID, InAppPurchaseWrapper.k_skullportID })
			Store.BillingService.MarkOwnedForTest(id);
		StartUp();
		const string screen = "/FrontEnd/OfflineGames";
		Do("click /FrontEnd/MainMenu/Buttons/OfflineGamesButton", "toggle " + screen + "/UndermountainToggle", "toggle " + screen + "/SkullportToggle",
			"click " + screen + "/Opponents/HumanButton", "type " + screen + "/AvatarSelect/NameField Ann", "click " + screen + "/AvatarSelect/ConfirmButton",
			"click " + screen + "/Opponents/EasyButton", "click " + screen + "/StartButton");
		// Waits, within a limit of 30, until the local agent exists and the round banner has gone.
		Assert.True(RunUntil(() => Object(k_Worker) != null && !Shown(k_Round), 30));
		Assert.True(Shown(k_Board + "/Undermountain") && Shown(k_Board + "/Skullport") && Shown(k_Local + "/NodeCorruption"));
		Assert.Equal(27, TrackShows());

		// Entry Well gives a gold token (two gold), the Grim Statue a fighter: the tray offers it, dropped on a free space.
		string target = GameScene.k_Buildings.First(b => !b.StartsWith("Waterdeep Harbor") && Shown(k_Board + "/Buildings/" + b + "/WorkerSpaceGlow"));
		// Which expansion space is free varies. The test uses Entry Well when it glows and The
		// Grim Statue otherwise, and expects 2 gold or 1 fighter on the target to match.
		bool well = Shown(k_Board + "/Undermountain/Entry Well/WorkerSpaceGlow");
		Do("drag \"" + k_Worker + "\" \"" + k_Board + "/Undermountain/" + (well ? "Entry Well" : "The Grim Statue") + "\"", "wait 1");
		Do("drag \"/WaterdeepGame/Hud/WorkerTray/ActiveResource/Token(Clone)\" \"" + k_Board + "/Buildings/" + target + "\"", "wait 1");
		Assert.Equal(well ? "2" : "1", Placed(target, well ? "Gold" : "Fighter"));

		Assert.True(PlayUntil(() => Shown(k_EndGame), 600));
		Do("click " + k_EndGame + "/SkipButton", "click " + k_EndGame + "/GameOverButton");
		// The engine's state calls number the players 1 and 2, while the breakdown columns are
		// keyed by each player's faction.
		for (int player = 1; player <= 2; player++)
		{
			GamePlayerState state = State(player);
			string column = k_EndGame + "/breakdownBase/Faction" + state.playerFaction;
			Assert.True(Shown(column + "/corruptionBase"));
			Assert.Equal(state.resourceCountCorruption.ToString(), Text(column + "/corruption"));
			Assert.Equal(State<GamePlayerScoreState>(WaterdeepLib.GetGamePlayerScoreState, player).vp_from_corruption.ToString(), Text(column + "/corruptionVp"));
		}
		Assert.DoesNotContain("Error:", Log);
	}

	[Theory]
	[InlineData(4, 3, "Buildings/The Grinning Lion Tavern", "Smuggler's Favor", "Rogue")]
	[InlineData(8, 5, "Skullport/Slavers' Market", "Frame a Rival", "Corruption")]
	public void TheTavernPlacesOneOfTheAdventurersOrCorruptionThePlayerHoldsOnAFreeSpace(ushort gameType, uint seed, string first, string card, string kind)
	{
		StartGame(seed, gameType);
		// Bit 4 of the game type shows one expansion board; bit 8 shows the other, together with
		// the corruption track and the local corruption counter. Each row sets only one of the two
		// bits.
		Assert.Equal((gameType & 4) != 0, Shown(k_Board + "/Undermountain"));
		Assert.Equal((gameType & 8) != 0, Shown(k_Board + "/Skullport") && Shown(k_Track) && Shown(k_Local + "/NodeCorruption"));
		// The first space differs by row. The held count is read only after the turn ends, so the
		// drop below is measured against that settled count.
		Do("drag \"" + k_Worker + "\" " + k_Board + "/" + first, "wait 1");
		EndTurn();
		string count = kind == "Corruption" ? k_Local + "/NodeCorruption/TextResourceCorruption" : k_Local + "/TextResource" + kind;
		int held = int.Parse(Text(count));
		PlayIntrigueAtTheHarbour(card);
		Transform tavern = Object("/WaterdeepGame/Hud/Tavern").transform;
		// Only the tavern slot named for the row's resource kind holds a token; every other slot
		// has no children.
		Assert.Equal(new[] { kind }, Enumerable.Range(0, tavern.childCount).Select(tavern.GetChild).Where(t => t.childCount > 0).Select(t => t.name));
		Do("drag \"/WaterdeepGame/Hud/Tavern/" + kind + "/Token(Clone)\" \"" + k_Board + "/Buildings/Blackstaff Tower\"", "wait 1");
		Assert.Equal("1", Placed("Blackstaff Tower", kind));
		// The token placed comes out of the player's own stock, so the panel count drops by
		// exactly one.
		Assert.Equal((held - 1).ToString(), Text(count));
		Do("click " + k_Buttons + "/Commit", "wait 1");
		// After Commit the tavern holds no resource, including among inactive children.
		Assert.Empty(tavern.GetComponentsInChildren<WaterdeepResource>(true));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TheCorruptionTrackShowsTheTokensTakenFromItAndAgainAfterAnUndo()
	{
		StartGame(4, 8);
		PlayIntrigueAtTheHarbour("Corrupting Influence");
		for (int token = 1; token <= 2; token++)
		{
			// Buildings 1 and 2 each get one corruption token from the worker tray, and the track
			// shows one node fewer each time: 26, then 25.
			Do("drag \"/WaterdeepGame/Hud/WorkerTray/ActiveResource/Token(Clone)\" \"" + k_Board + "/Buildings/" + GameScene.k_Buildings[token] + "\"", "wait 1");
			Assert.Equal("1", Placed(GameScene.k_Buildings[token], "Corruption"));
			Assert.Equal(27 - token, TrackShows());
		}
		// A single Undo brings the track back to 27 and leaves no corruption on the first
		// building.
		Do("click " + k_Buttons + "/Undo", "wait 1");
		Assert.Equal(27, TrackShows());
		Assert.Equal("0", Placed(GameScene.k_Buildings[1], "Corruption"));
		Assert.DoesNotContain("Error:", Log);
	}
}
