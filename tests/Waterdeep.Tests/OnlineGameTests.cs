/*
 * Drives the in-game screens of online games end to end. Each test logs in through
 * OnlineTests.LogIn, opens a sample game from the lobby list by its id, then finds UI objects by
 * their hierarchy paths and checks their text, colour and visibility. Resume and Open share the
 * lobby path and the wait for the loading splash, so a test reads the game only once the game
 * scene root exists. Several tests return to the lobby and compare OnlineTests.Rows, the listed
 * game ids in order, with the expected games. Most tests end by checking that the captured log
 * holds no error line.
 */
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Online games in the game scene, resumed from the lobby (the sample games of OnlineTests).</summary>
public class OnlineGameTests : GameTest
{
	const string k_Lobby = "/FrontEnd/OnlineLobby";
	const string k_Chat = "/WaterdeepGame/Chat";
	const string k_Pause = "/WaterdeepGame/Pause/Main";
	const string k_Forfeit = "/WaterdeepGame/Popups/Forfeit";
	/// <summary>
	/// Accepts either a days-and-hours form such as "2d 5h" or a two-digit hours:minutes:seconds
	/// form such as "00:59:30"; the anchors keep any extra text from matching.
	/// </summary>
	const string k_Clock = @"^(\d+d \d+h|\d\d:\d\d:\d\d)$";

	/// <summary>
	/// Returns an empty string rather than dereferencing a missing ScreenManager, so BackToLobby
	/// can poll while scenes are changing.
	/// </summary>
	static string Screen() { return ScreenManager.instance != null ? ScreenManager.instance.GetCurrentScreenName() : ""; }

	/// <summary>
	/// Logs in afresh each time; with completed set it first switches the lobby to the
	/// completed-games tab, because finished games are not listed on the default tab.
	/// </summary>
	static void Resume(int game, bool completed = false)
	{
		OnlineTests.LogIn();
		if (completed) Do("toggle " + k_Lobby + "/CompletedGamesToggle");
		Open(game);
	}

	/// <summary>
	/// Polls for up to 10 seconds until the load sequence reports complete and the game scene root
	/// is found, failing the test otherwise; the half-second wait gives the scene some play time
	/// before tests read it.
	/// </summary>
	static void Open(int game)
	{
		Do("click " + k_Lobby + "/GameList/Content/Game" + game + "/OpenButton");
		Assert.True(RunUntil(() => LoadLevelSplashScreen.instance.IsLoadSequenceComplete() && Object("/WaterdeepGame") != null, 10));
		Do("wait 0.5");
	}

	static void Pause() { Do("click " + k_Buttons + "/PauseButton", "wait 1"); }

	/// <summary>
	/// Fails the test if the lobby screen has not become current within 10 seconds.
	/// </summary>
	static void BackToLobby() { Assert.True(RunUntil(() => Screen() == "Online Lobby", 10)); }

	/// <summary>
	/// Game 5001 opens with one chat line from the opponent, whose name is drawn in blue; sending a
	/// message appends a second line for the local player drawn in yellow, so the child count goes
	/// from 1 to 2.
	/// </summary>
	[Fact]
	public void AnOnlineGameShowsTheChatInFactionColoursTheTimersAndTheStatusDots()
	{
		Resume(5001);
		Assert.True(WaterdeepLib.GetIsOnlineGame());
		Transform lines = Object(k_Chat + "/Content").transform;
		Assert.Equal("Alda", lines.GetChild(0).Find("Header/PlayerName").GetComponent<Text>().text);
		Assert.Equal("Good luck!", lines.GetChild(0).Find("Message").GetComponent<Text>().text);
		Assert.Equal(new Color(0, 0, 1, 1), lines.GetChild(0).Find("Header/PlayerName").GetComponent<Text>().color);
		Do("type " + k_Chat + "/Input Hello", "click " + k_Chat + "/SendButton");
		Assert.Equal(2, lines.childCount);
		Assert.Equal("tester", lines.GetChild(1).Find("Header/PlayerName").GetComponent<Text>().text);
		Assert.Equal("Hello", lines.GetChild(1).Find("Message").GetComponent<Text>().text);
		Assert.Equal(new Color(1, 1, 0, 1), lines.GetChild(1).Find("Header/PlayerName").GetComponent<Text>().color);

		Assert.Matches(k_Clock, Text(k_Local + "/NodeOnlineTimer/TextOnlineTimer"));
		Assert.Matches(k_Clock, Text(k_Hud + "/Opponents/Faction0/Root/NodeOnlineTimer/TextOnlineTimer"));
		// The panels poll the online status once a second.
		Do("wait 1");
		Assert.True(Shown(k_Hud + "/Opponents/Faction0/Root/NodeOnlineIndicatorBase/OnlineIndicator(Clone)/Online"));
		Assert.True(Shown(k_Local + "/NodeOnlineIndicatorBase/OnlineIndicator(Clone)/Online"));

		// The pause menu repeats the game number, the opponent's name, rating, timer and online
		// dot, and the local profile name.
		Pause();
		Assert.Equal("5001", Text(k_Pause + "/OnlineGameNumberObj/OnlineGameNumberText"));
		Assert.Equal("Alda", Text(k_Pause + "/Player0/name"));
		Assert.Equal("1200", Text(k_Pause + "/Player0/rating"));
		Assert.Matches(k_Clock, Text(k_Pause + "/Player0/timer"));
		Assert.True(Shown(k_Pause + "/Player0/onlineStatusBase/OnlineIndicator(Clone)/Online"));
		Assert.Equal("tester", Text(k_Pause + "/ProfileDisplay/nameText"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// A quick match seats Alda (online), Bram (online) and Cora (away); every opponent's panel polls its own status,
	/// and the chosen opponent's panel shows the chosen one's alone.
	/// </summary>
	[Fact]
	public void TheChosenOpponentsPanelShowsThatOpponentsOnlineStatus()
	{
		// Opening two more seats before Create makes room for three opponents; the match receives
		// the next free id, 5009, which Open then loads.
		const string quick = "/FrontEnd/QuickMatch", chosen = k_Hud + "/ActiveOpponent/Root";
		OnlineTests.LogIn();
		Do("click " + k_Lobby + "/QuickMatchButton", "wait 1", "click " + quick + "/Seats/Seat1", "click " + quick + "/Seats/Seat2",
			"click " + quick + "/CreateButton", "click " + quick + "/FactionSelect/Faction2", "wait 3");
		Open(5009);
		Do("wait 1");
		Assert.Equal("Alda", Text(chosen + "/TextPlayerName"));
		Assert.True(Shown(chosen + "/NodeOnlineIndicatorBase/OnlineIndicator(Clone)/Online"));
		Assert.False(Shown(chosen + "/NodeOnlineIndicatorBase/OnlineIndicator(Clone)/Away"));

		// Finds which of the six opponent panels carries the away player's name; First throws if
		// none does, which fails the test.
		int cora = Enumerable.Range(0, 6).First(f => Text(k_Hud + "/Opponents/Faction" + f + "/Root/TextPlayerName") == "Cora");
		// Clicking that panel makes it the chosen opponent, and after the one-second poll the
		// chosen panel's dot switches from online to away.
		Do("click " + k_Hud + "/Opponents/Faction" + cora, "wait 1");
		Assert.True(Shown(chosen + "/NodeOnlineIndicatorBase/OnlineIndicator(Clone)/Away"));
		Assert.False(Shown(chosen + "/NodeOnlineIndicatorBase/OnlineIndicator(Clone)/Online"));
	}

	[Fact]
	public void FriendsAreAddedByNameAndRemovedFromThePause()
	{
		Resume(5001);
		Pause();
		// Selecting Player1 must leave the add-friend button hidden, while selecting Player0 shows
		// it for that opponent.
		Do("click " + k_Pause + "/Player1/baseObj/Button");
		Assert.False(Shown(k_Pause + "/AddFriendButton"));
		Do("click " + k_Pause + "/Player0/baseObj/Button");
		Assert.Equal("Alda", Text(k_Pause + "/ProfileDisplay/nameText"));
		// The label enlarges each word's first letter with rich-text size tags; the same button
		// reads as a remove action once the opponent is a friend.
		Assert.Equal("<size=52>A</size>DD <size=52>F</size>RIEND", Text(k_Pause + "/AddFriendButton/Text"));
		Do("click " + k_Pause + "/AddFriendButton", "click " + k_Pause + "/addFriendPopup/ConfirmButton");
		// Confirming must leave exactly one friend, checked by display name.
		Assert.Equal(new[] { "Alda" }, Network.GetFriendsList().Select(f => f.displayName));

		// Resuming and pausing again rebuilds the pause screen, so the label must now follow the
		// stored friend list.
		Do("click " + k_Pause + "/ResumeButton", "wait 1");
		Pause();
		Do("click " + k_Pause + "/Player0/baseObj/Button");
		Assert.Equal("<size=52>R</size>EMOVE <size=52>F</size>RIEND", Text(k_Pause + "/AddFriendButton/Text"));
		Do("click " + k_Pause + "/AddFriendButton", "click " + k_Pause + "/addFriendPopup/ConfirmButton");
		Assert.Empty(Network.GetFriendsList());
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Game 5002 already has every opponent forfeited, so its popup shows on opening; game 5001
	/// first forfeits from the pause menu and shows the self-forfeit text on reopening. In both
	/// cases OK returns to the lobby and the game is listed as completed.
	/// </summary>
	[Theory]
	[InlineData(5002, false, "All opponents have forfeited. You win!")]
	[InlineData(5001, true, "You have forfeited this game.")]
	public void TheForfeitPopupShowsWhenAllOpponentsOrYouForfeitedAndLeadsToTheLobby(int game, bool forfeitFirst, string text)
	{
		Resume(game);
		if (forfeitFirst)
		{
			Pause();
			Do("click " + k_Pause + "/ForfeitButton", "click " + k_Pause + "/confirmForfeitPopup/ConfirmButton");
			BackToLobby();
			// A forfeited game leaves the active list, so it is reopened from the completed tab.
			Do("toggle " + k_Lobby + "/CompletedGamesToggle");
			Open(game);
		}
		Assert.True(Shown(k_Forfeit));
		Assert.Equal(text, Text(k_Forfeit + "/Text"));
		Do("click " + k_Forfeit + "/OkButton");
		BackToLobby();
		Do("toggle " + k_Lobby + "/CompletedGamesToggle");
		Assert.Contains(game, OnlineTests.Rows());
		Assert.DoesNotContain("Error:", Log);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void AFinishedGameShowsTheRatingsThenRematchOrGameOverReturnToTheLobby(bool rematch)
	{
		// Game 5008 is finished; pressing End Turn in it brings up the end-game breakdown with
		// ratings.
		Resume(5008, true);
		Assert.True(WaterdeepLib.NetworkGetCurrentGameFinished());
		Do("click " + k_Buttons + "/EndTurn");
		string columns = k_EndGame + "/breakdownBase/Faction";
		Assert.True(Shown(columns + "0/ratingBase"));
		// Column 0 shows a rating rise from 1550 to 1560 with an up arrow, column 1 the local
		// player's drop from 1500 to 1490 with a down arrow.
		Assert.Equal(new[] { "Cora", "1550", "1560" }, new[] { "name", "oldRating", "newRating" }.Select(t => Text(columns + "0/" + t)));
		Assert.True(Shown(columns + "0/ratingUpArrow"));
		Assert.Equal(new[] { "tester", "1500", "1490" }, new[] { "name", "oldRating", "newRating" }.Select(t => Text(columns + "1/" + t)));
		Assert.True(Shown(columns + "1/ratingDownArrow"));
		Assert.True(Shown(k_EndGame + "/RematchButton"));

		Do("click " + k_EndGame + (rematch ? "/RematchButton" : "/GameOverButton"));
		BackToLobby();
		// A rematch creates a new game with the next id, 5009, so the active list gains it; Game
		// Over leaves the five sample active games.
		Assert.Equal(rematch ? new[] { 5001, 5002, 5003, 5004, 5005, 5009 } : new[] { 5001, 5002, 5003, 5004, 5005 }, OnlineTests.Rows());
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TheGameIsKeptOnTheServerBetweenVisits()
	{
		Resume(5001);
		// Plays turns for up to 60 seconds until the round banner reads Round 2; after exiting,
		// the lobby row and the reopened game's non-empty turn log show that the progress was
		// kept.
		Assert.True(PlayUntil(() => Shown(k_Round) && Text(k_Round + "/roundTitleText") == "Round 2", 60));
		Pause();
		Do("click " + k_Pause + "/ExitButton");
		BackToLobby();
		Assert.Equal("Round 2", Text(k_Lobby + "/GameList/Content/Game5001/Status"));
		Open(5001);
		Assert.True(WaterdeepLib.GetGameTurnLogCount() > 0);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void AnAppPauseWhileConnectedReturnsThroughConnectingToTheLobby()
	{
		Resume(5001);
		// A simulated app pause drops the online game: the screen passes through Connecting, the
		// online-game flag clears, and the lobby returns connected with the active list unchanged.
		PlayerLoop.SendApplicationPause(true);
		Assert.True(RunUntil(() => Screen() == "Connecting", 10));
		Assert.False(WaterdeepLib.GetIsOnlineGame());
		BackToLobby();
		Assert.True(Network.m_Network.m_bConnectedToServer);
		Assert.Equal(new[] { 5001, 5002, 5003, 5004, 5005 }, OnlineTests.Rows());
		Assert.DoesNotContain("Error:", Log);
	}
}
