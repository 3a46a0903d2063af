/*
 * Exercises the front-end online flow: login, the lobby tabs, each row's delete action, the join
 * view and quick match. Tests drive the UI by hierarchy paths through Do commands, then read text,
 * active flags, player preferences and the lobby rows. LogIn is shared with OnlineGameTests and
 * leaves the lobby on its active-games tab; Rows gives the game ids of the visible slots in list
 * order, which tests compare with the sample games. Several tests finish by checking that the log
 * gained no error line.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The online screens against the server stand-in. A new account (tester@example.com) starts with the sample games
/// 5001 (in play with Alda), 5002 (in play, Bram forfeited), 5003 (yours, Cora joined), 5004 (Dain invites you), 5005
/// (Edda's, you joined, a seat open), 5006 (Alda's, looking for players), 5007 (Bram's, Undermountain, looking for
/// players) and 5008 (completed with Cora); the next game is 5009.
/// </summary>
public class OnlineTests : HostTest
{
	const string k_Login = "/FrontEnd/Login";
	const string k_Lobby = "/FrontEnd/OnlineLobby";
	const string k_Join = "/FrontEnd/JoinViewGame";
	const string k_Quick = "/FrontEnd/QuickMatch";

	/// <summary>
	/// Boots the front end, opens the login screen, fills both fields and submits; the closing
	/// one-second wait lets the Connecting screen hand over to the lobby.
	/// </summary>
	internal static void LogIn()
	{
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/OnlineButton", "wait 1", "type " + k_Login + "/EmailField tester@example.com",
			"type " + k_Login + "/PasswordField secret", "click " + k_Login + "/LoginButton", "wait 1");
	}

	/// <summary>
	/// Has no null guard, so it is only called after StartUp.
	/// </summary>
	static string Screen() { return ScreenManager.instance.GetCurrentScreenName(); }
	static string Row(int game) { return k_Lobby + "/GameList/Content/Game" + game; }

	// The ids of the lobby's rows, in order.
	internal static int[] Rows()
	{
		// Collects every UIP_GameSlot under the list content in hierarchy order and casts each
		// network id to int, so the result compares directly with int array literals.
		return Object(k_Lobby + "/GameList/Content").GetComponentsInChildren<UIP_GameSlot>().Select(s => (int)s.GetNetworkGameID()).ToArray();
	}

	[Fact]
	public void LogInChecksTheFieldsMovesTheFocusAndReachesTheLobbyThroughConnecting()
	{
		StartUp();
		// Submitting with both fields empty reports the e-mail problem first, and the password
		// message shows only once an e-mail is typed.
		Do("click /FrontEnd/MainMenu/Buttons/OnlineButton", "wait 1", "click " + k_Login + "/LoginButton");
		Assert.True(Object(k_Login + "/ConnectionPopup").activeSelf);
		Assert.Equal("Please enter a valid\ne-mail address.", Text(k_Login + "/ConnectionPopup/Message"));
		Do("click " + k_Login + "/ConnectionPopup/BackButton", "type " + k_Login + "/EmailField tester@example.com", "click " + k_Login + "/LoginButton");
		Assert.Equal("Please enter a password.", Text(k_Login + "/ConnectionPopup/Message"));
		Assert.Equal("Login", Screen());

		// Tab from the e-mail field selects the password field and Shift+Tab moves back, read
		// through the EventSystem's current selection.
		Do("click " + k_Login + "/EmailField", "key Tab");
		Assert.Same(Object(k_Login + "/PasswordField"), EventSystem.current.currentSelectedGameObject);
		Do("key Shift+Tab");
		Assert.Same(Object(k_Login + "/EmailField"), EventSystem.current.currentSelectedGameObject);

		Do("click " + k_Login + "/ForgotPasswordButton");
		// The forgot-password button opens the reset page through OpenURL, which lands in the
		// captured log with the language code.
		Assert.Contains("OpenURL: http://accounts.example/reset_password.php?lang=en", Log);

		Do("type " + k_Login + "/PasswordField secret");
		// Clicking directly instead of through Do lets the test see the Connecting screen before
		// any frame has run; one RunFrame then reaches the lobby.
		PointerInput.Click(Object(k_Login + "/LoginButton"));
		Assert.Equal("Connecting", Screen());
		PlayerLoop.RunFrame();
		Assert.Equal("Online Lobby", Screen());
		Assert.True(Network.m_Network.m_bConnectedToServer);
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// With the toggle on, the typed password is restored on return to the login screen; with it
	/// off, the field comes back empty. Either way the flag is stored as 1 or 0 while the password
	/// itself is absent from the preferences and from the preferences file on disk.
	/// </summary>
	[Theory]
	[InlineData(true, "secret")]
	[InlineData(false, "")]
	public void RememberPasswordKeepsThePasswordForTheNextLogInButNeverInThePlayerPreferences(bool remember, string kept)
	{
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/OnlineButton", "wait 1", "type " + k_Login + "/EmailField tester@example.com",
			"type " + k_Login + "/PasswordField secret");
		if (remember) Do("toggle " + k_Login + "/RememberPasswordToggle");
		Do("click " + k_Login + "/LoginButton", "wait 1");
		Assert.Equal(remember ? 1 : 0, PlayerPrefs.GetInt("Login_RememberPassword"));
		Assert.False(PlayerPrefs.HasKey("Login_LastPassword"));
		// Reads the saved preferences file as raw text, so the password would be found under any
		// key.
		Assert.DoesNotContain("secret", System.IO.File.ReadAllText(System.IO.Path.Combine(Application.persistentDataPath, "PlayerPrefs.json")));

		// Going back from the lobby reopens the login screen, whose fields and toggle are then
		// read directly.
		Do("click " + k_Lobby + "/BackButton", "wait 1");
		Assert.Equal("tester@example.com", Get<InputField>(k_Login + "/EmailField").text);
		Assert.Equal(kept, Get<InputField>(k_Login + "/PasswordField").text);
		Assert.Equal(remember, Get<Toggle>(k_Login + "/RememberPasswordToggle").isOn);
	}

	/// <summary>
	/// The header shows the profile name, the rating from the stored local profile and avatar index
	/// 1; the default tab lists the five active sample games.
	/// </summary>
	[Fact]
	public void LobbyShowsTheProfileHeaderAndTheThreeTabs()
	{
		LogIn();
		Assert.Equal("tester", Text(k_Lobby + "/UserName"));
		Assert.Equal(UI_NetworkBase.m_localPlayerProfile.userGameStats.userRating.ToString(), Text(k_Lobby + "/UserRating"));
		Assert.Equal(1, Get<Avatar_UI>(k_Lobby + "/Avatar").GetIndex());
		Assert.Equal("Active Games & Matchmaking Requests", Text(k_Lobby + "/ListTitle"));
		Assert.Equal(new[] { 5001, 5002, 5003, 5004, 5005 }, Rows());
		Assert.Equal("Alda, tester", Text(Row(5001) + "/Players"));
		Assert.Equal("Round 1", Text(Row(5001) + "/Status"));
		Assert.Equal("Waiting for players", Text(Row(5003) + "/Status"));

		// Switching to Find Games turns Completed off, and each tab replaces the rows with its own
		// list.
		Do("toggle " + k_Lobby + "/CompletedGamesToggle");
		Assert.Equal("Completed Games", Text(k_Lobby + "/ListTitle"));
		Assert.Equal(new[] { 5008 }, Rows());
		Do("toggle " + k_Lobby + "/FindGamesToggle");
		Assert.Equal("Games Looking For Players", Text(k_Lobby + "/ListTitle"));
		Assert.False(Get<Toggle>(k_Lobby + "/CompletedGamesToggle").isOn);
		Assert.Equal(new[] { 5006, 5007 }, Rows());
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Each row's delete button asks a question chosen by the game's state: deleting one's own
	/// waiting game, forfeiting one in play, accepting a win after every opponent forfeited, or
	/// withdrawing from another player's game. Cancel clears the row's delete mode; confirm removes
	/// the row, and the game then turns up on the given tab in the listed order.
	/// </summary>
	[Theory]
	[InlineData(5003, "Do you want to delete this game?", "", "")]
	[InlineData(5001, "Are you sure you want to forfeit this game?", "CompletedGamesToggle", "5001 5008")]
	[InlineData(5002, "All opponents have forfeited.\nYou win!", "CompletedGamesToggle", "5002 5008")]
	[InlineData(5005, "Are you sure you want\nto withdraw from\nthis game?", "FindGamesToggle", "5005 5006 5007")]
	public void LobbySlotDeleteButtonAsksWithItsTextThenActs(int game, string question, string tab, string listed)
	{
		LogIn();
		Do("click " + Row(game) + "/DeleteButton");
		Assert.Equal(question, Text(k_Lobby + "/ConfirmPopup/Text"));
		Assert.True(Object(Row(game) + "/DeleteMode").activeSelf);
		Do("click " + k_Lobby + "/ConfirmPopup/CancelButton");
		Assert.False(Object(Row(game) + "/DeleteMode").activeSelf);

		Do("click " + Row(game) + "/DeleteButton", "click " + k_Lobby + "/ConfirmPopup/ConfirmButton");
		Assert.False(Object(k_Lobby + "/ConfirmPopup").activeSelf);
		Assert.DoesNotContain(game, Rows());
		// Switching away and back rebuilds the active list, so the row must stay gone after a
		// reload too.
		Do("toggle " + k_Lobby + "/CompletedGamesToggle", "toggle " + k_Lobby + "/ActiveGamesToggle");
		Assert.DoesNotContain(game, Rows());
		// An empty tab means the game is not expected on any other tab, as with a deleted own
		// game.
		if (tab != "")
		{
			Do("toggle " + k_Lobby + "/" + tab);
			Assert.Equal(listed, string.Join(" ", Rows()));
		}
	}

	/// <summary>
	/// Opening 5001 starts an online, non-hotseat game with that id in which the local player sits
	/// at index 2.
	/// </summary>
	[Fact]
	public void ResumeLoadsTheOnlineGameIntoTheGameScene()
	{
		LogIn();
		Do("click " + Row(5001) + "/OpenButton");
		Assert.True(WaterdeepLib.GetIsOnlineGame());
		Assert.Equal(5001u, WaterdeepLib.GetCurrentGameID());
		Assert.Equal(2, WaterdeepLib.GetLocalPlayerIndex());
		Assert.False(WaterdeepLib.GetIsHotseatGame());
	}

	/// <summary>
	/// Game 5007 needs Undermountain, which this account has not bought, so opening it shows the
	/// purchase popup and stays in the lobby.
	/// </summary>
	[Fact]
	public void AGameOfUnboughtContentShowsThePurchasePopupAndWithoutTheIAPManagerClicksAreIgnored()
	{
		LogIn();
		Do("toggle " + k_Lobby + "/FindGamesToggle", "click " + Row(5007) + "/OpenButton");
		Assert.True(Object(k_Lobby + "/PurchasePopup").activeSelf);
		Assert.Equal("Online Lobby", Screen());
		Do("click " + k_Lobby + "/PurchasePopup/CloseButton");

		// Destroy takes effect at the end of the frame, so one frame runs before 5006 is opened;
		// the screen must not change and no popup may show.
		UnityEngine.Object.Destroy(Object("/IAP Manager"));
		Do("frames 1", "click " + Row(5006) + "/OpenButton", "wait 1");
		Assert.Equal("Online Lobby", Screen());
		Assert.False(Object(k_Lobby + "/PurchasePopup").activeSelf);
	}

	/// <summary>
	/// In game 5006 seat 0 holds the owner with rating 1200 and an online dot, seat 1 is open, seat
	/// 2 closed and the sixth seat hidden; joining goes through the faction picker and returns to
	/// the lobby with the game in round 1.
	/// </summary>
	[Fact]
	public void JoinViewShowsTheSeatsStatusContentAndTimerThenJoinsThroughTheFactionPicker()
	{
		LogIn();
		Do("toggle " + k_Lobby + "/FindGamesToggle", "click " + Row(5006) + "/OpenButton", "wait 1");
		Assert.Equal("Join/View Game", Screen());
		Assert.Equal("Alda", Text(k_Join + "/Seats/Seat0/AvatarNode/Name"));
		Assert.Equal("1200", Text(k_Join + "/Seats/Seat0/RatingBase/Rating"));
		Assert.True(Object(k_Join + "/Seats/Seat0/Status/OnlineIndicator(Clone)/Online").activeSelf);
		Assert.False(Object(k_Join + "/Seats/Seat0/Status/OnlineIndicator(Clone)/Offline").activeSelf);
		Assert.Equal("(OPEN)", Text(k_Join + "/Seats/Seat1/Empty/Text"));
		Assert.Equal("CLOSED", Text(k_Join + "/Seats/Seat2/Empty/Text"));
		Assert.False(Object(k_Join + "/Seats/SixthSeatBase").activeSelf);
		Assert.Equal("1 Day", Text(k_Join + "/Timer"));
		// Every content item shows its lock and hides its icon, since none has been bought.
		foreach (string content in new[] { "LongGame", "Undermountain", "Skullport" })
		{
			Assert.True(Object(k_Join + "/" + content + "Lock").activeSelf);
			Assert.False(Object(k_Join + "/" + content + "Icon").activeSelf);
		}

		Do("click " + k_Join + "/Seats/Seat0");
		Assert.True(Object(k_Join + "/ProfilePopup").activeSelf);
		Assert.Equal("Alda", Text(k_Join + "/ProfilePopup/Name"));
		Assert.Equal("1200", Text(k_Join + "/ProfilePopup/Rating"));
		Do("click " + k_Join + "/ProfilePopup/CloseButton");

		Assert.True(Object(k_Join + "/StartButton").activeSelf);
		Do("click " + k_Join + "/StartButton");
		// The faction picker is an animator whose Open flag marks it as shown.
		Assert.True(Get<Animator>(k_Join + "/FactionSelect").GetBool("Open"));
		Do("click " + k_Join + "/FactionSelect/Faction3", "wait 1");
		Assert.Equal("Online Lobby", Screen());
		Assert.Equal("Round 1", Text(Row(5006) + "/Status"));
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// Marking Undermountain as owned before login makes 5007 show that icon instead of its lock
	/// and reveals the sixth seat, while Skullport stays locked.
	/// </summary>
	[Fact]
	public void JoinViewShowsBoughtContentWithoutItsLockAndItsSixthSeat()
	{
		Store.BillingService.MarkOwnedForTest(InAppPurchaseWrapper.k_undermountainID);
		LogIn();
		Do("toggle " + k_Lobby + "/FindGamesToggle", "click " + Row(5007) + "/OpenButton", "wait 1");
		Assert.Equal("Join/View Game", Screen());
		Assert.True(Object(k_Join + "/UndermountainIcon").activeSelf);
		Assert.False(Object(k_Join + "/UndermountainLock").activeSelf);
		Assert.True(Object(k_Join + "/SkullportLock").activeSelf);
		Assert.True(Object(k_Join + "/Seats/SixthSeatBase").activeSelf);
		Assert.Equal("(OPEN)", Text(k_Join + "/Seats/Seat2/Empty/Text"));
	}

	/// <summary>
	/// The owner of 5003 launches without the faction picker opening; the invited player of 5004
	/// must pick a faction first. Both end in the lobby with the game in round 1.
	/// </summary>
	[Theory]
	[InlineData(5003, false)]
	[InlineData(5004, true)]
	public void TheOwnerLaunchesAndAnInvitedPlayerAcceptsThroughJoinView(int game, bool invited)
	{
		LogIn();
		Do("click " + Row(game) + "/OpenButton", "wait 1");
		Assert.Equal("Join/View Game", Screen());
		Do("click " + k_Join + "/StartButton");
		Assert.Equal(invited, Get<Animator>(k_Join + "/FactionSelect").GetBool("Open"));
		if (invited) Do("click " + k_Join + "/FactionSelect/Faction4");
		Do("wait 1");
		Assert.Equal("Online Lobby", Screen());
		Assert.Equal("Round 1", Text(Row(game) + "/Status"));
	}

	/// <summary>
	/// Leaving 5003, the player's own game, deletes it outright; leaving 5005 only withdraws, so
	/// that game is still listed on the Find Games tab.
	/// </summary>
	[Theory]
	[InlineData(5003, "", "")]
	[InlineData(5005, "FindGamesToggle", "5005 5006 5007")]
	public void LeavingFromJoinViewDeletesForTheOwnerAndWithdrawsTheOthers(int game, string tab, string listed)
	{
		LogIn();
		Do("click " + Row(game) + "/OpenButton", "wait 1", "click " + k_Join + "/LeaveButton");
		Assert.True(Object(k_Join + "/ConfirmPopup").activeSelf);
		Do("click " + k_Join + "/ConfirmPopup/ConfirmButton", "wait 1");
		Assert.Equal("Online Lobby", Screen());
		Assert.DoesNotContain(game, Rows());
		if (tab != "")
		{
			Do("toggle " + k_Lobby + "/" + tab);
			Assert.Equal(listed, string.Join(" ", Rows()));
		}
	}

	/// <summary>
	/// Defaults are Any rating, a one-hour timer and a 15-minute wait. One click each steps the
	/// timer to 12 hours and the wait to 1 hour, two clicks step the rating from Any to +/- 200,
	/// and owning Undermountain unlocks its toggle. Leaving stores durations in seconds, 60*60*12 =
	/// 43200 for the timer and 3600 for the wait, and the next visit reloads them.
	/// </summary>
	[Fact]
	public void QuickMatchStoresItsChoicesAndLocksUnboughtExpansions()
	{
		Store.BillingService.MarkOwnedForTest(InAppPurchaseWrapper.k_undermountainID);
		LogIn();
		Do("click " + k_Lobby + "/QuickMatchButton", "wait 1");
		Assert.Equal("Any", Text(k_Quick + "/RatingButton/Rating"));
		Assert.Equal("1 Hour", Text(k_Quick + "/TimerButton/Timer"));
		Assert.Equal("15 Mins.", Text(k_Quick + "/WaitButton/Wait"));
		Assert.Equal("tester", Text(k_Quick + "/Seats/LocalSeat/AvatarNode/Name"));
		Assert.Equal("(OPEN)", Text(k_Quick + "/Seats/Seat0/Empty/Text"));
		Assert.Equal("Add A Player", Text(k_Quick + "/Seats/Seat1/Empty/Text"));
		Assert.False(Get<Toggle>(k_Quick + "/SkullportToggle").IsInteractable());
		Assert.True(Object(k_Quick + "/SkullportLock").activeSelf);
		Assert.True(Get<Toggle>(k_Quick + "/UndermountainToggle").IsInteractable());
		Assert.False(Object(k_Quick + "/UndermountainLock").activeSelf);
		Assert.False(Object(k_Quick + "/Seats/SixthSeatBase").activeSelf);

		// Clicking seat 1 turns its add-a-player slot into an open seat, and turning Undermountain
		// on reveals the sixth seat.
		Do("click " + k_Quick + "/RatingButton", "click " + k_Quick + "/RatingButton", "click " + k_Quick + "/TimerButton",
			"click " + k_Quick + "/WaitButton", "click " + k_Quick + "/Seats/Seat1", "toggle " + k_Quick + "/UndermountainToggle");
		Assert.Equal("(OPEN)", Text(k_Quick + "/Seats/Seat1/Empty/Text"));
		Assert.True(Object(k_Quick + "/Seats/SixthSeatBase").activeSelf);
		Do("click " + k_Quick + "/BackButton", "wait 1");
		Assert.Equal(200, PlayerPrefs.GetInt("matchmaking_RatingSpread"));
		Assert.Equal(60 * 60 * 12, PlayerPrefs.GetInt("matchmaking_Timer"));
		Assert.Equal(60 * 60, PlayerPrefs.GetInt("matchmaking_WaitTime"));
		Assert.Equal(1, PlayerPrefs.GetInt("matchmaking_Undermountain"));

		Do("click " + k_Lobby + "/QuickMatchButton", "wait 1");
		Assert.Equal("+/- 200", Text(k_Quick + "/RatingButton/Rating"));
		Assert.Equal("12 Hours", Text(k_Quick + "/TimerButton/Timer"));
		Assert.Equal("1 Hour", Text(k_Quick + "/WaitButton/Wait"));
		Assert.True(Get<Toggle>(k_Quick + "/UndermountainToggle").isOn);
	}

	/// <summary>
	/// The first request shows a creating message without cancel, offers cancel after 1.1 seconds
	/// and after a further 1.5 seconds lands in the lobby as game 5009 with a second player; a
	/// second request while that game is open fails with a too-many-games message.
	/// </summary>
	[Fact]
	public void QuickMatchRepliesPendingThenSuccessThenTooManyOpen()
	{
		LogIn();
		Do("click " + k_Lobby + "/QuickMatchButton", "wait 1", "click " + k_Quick + "/CreateButton", "click " + k_Quick + "/FactionSelect/Faction2");
		Assert.Equal("Creating a Quick Match game...", Text(k_Quick + "/MessagePopup/Text"));
		Assert.False(Object(k_Quick + "/MessagePopup/CancelButton").activeSelf);
		Do("wait 1.1");
		Assert.True(Object(k_Quick + "/MessagePopup/CancelButton").activeSelf);
		Do("wait 1.5");
		Assert.Equal("Online Lobby", Screen());
		Assert.Equal("tester, Alda", Text(Row(5009) + "/Players"));

		Do("click " + k_Lobby + "/QuickMatchButton", "wait 1", "click " + k_Quick + "/CreateButton", "click " + k_Quick + "/FactionSelect/Faction2", "wait 1.1");
		Assert.Equal("Creating this Quick Match failed.\nToo many games open.", Text(k_Quick + "/MessagePopup/Text"));
		Assert.True(Object(k_Quick + "/MessagePopup/CancelButton").activeSelf);
		Assert.DoesNotContain("Error:", Log);
	}

	/// <summary>
	/// One rating click narrows the range and seat 1 asks for an extra player, so the request fails
	/// with the shorter message; cancel then closes the popup.
	/// </summary>
	[Fact]
	public void QuickMatchFailsWithTooFewPlayersInTheRatingRange()
	{
		LogIn();
		Do("click " + k_Lobby + "/QuickMatchButton", "wait 1", "click " + k_Quick + "/RatingButton", "click " + k_Quick + "/Seats/Seat1",
			"click " + k_Quick + "/CreateButton", "click " + k_Quick + "/FactionSelect/Faction2", "wait 1.1");
		Assert.Equal("Creating this Quick Match failed.", Text(k_Quick + "/MessagePopup/Text"));
		Do("click " + k_Quick + "/MessagePopup/CancelButton");
		Assert.False(Object(k_Quick + "/MessagePopup").activeSelf);
	}

	/// <summary>
	/// Cancelling the message popup keeps the pending request, which the lobby lists as 5009 with
	/// its own delete question. After confirming and a three-second wait, switching tabs shows the
	/// five sample games again.
	/// </summary>
	[Fact]
	public void APendingQuickMatchRequestIsListedAndDeletedFromTheLobby()
	{
		LogIn();
		Do("click " + k_Lobby + "/QuickMatchButton", "wait 1", "click " + k_Quick + "/CreateButton", "click " + k_Quick + "/FactionSelect/Faction2",
			"click " + k_Quick + "/MessagePopup/CancelButton", "click " + k_Quick + "/BackButton", "frames 2");
		Assert.Equal(new[] { 5001, 5002, 5003, 5004, 5005, 5009 }, Rows());
		Do("click " + Row(5009) + "/DeleteButton");
		Assert.Equal("Are you sure you want to delete this Quick Match request?", Text(k_Lobby + "/ConfirmPopup/Text"));
		Do("click " + k_Lobby + "/ConfirmPopup/ConfirmButton", "wait 3", "toggle " + k_Lobby + "/CompletedGamesToggle", "toggle " + k_Lobby + "/ActiveGamesToggle");
		Assert.Equal(new[] { 5001, 5002, 5003, 5004, 5005 }, Rows());
	}
}
