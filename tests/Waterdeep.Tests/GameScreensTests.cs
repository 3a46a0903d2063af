/*
 * Drives the game scene's screens with the typed commands a user would give (click, toggle, slide,
 * wait) and checks what they show against the engine's player state, PlayerPrefs, the save files
 * and the stored profiles. Board-level tests enter through StartGame with seed 16, which fixes the
 * seats and the opening hand. Hotseat and forfeit tests go through the create-game screen, either
 * with Offline or with their own click sequence. The three path constants are the roots most
 * lookups start from. Entries, PlaceOnAFreeSpace and Profile read the log's turn rows, drop the
 * tray's agent wherever a space glows, and look up an offline profile by name.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The game's screens: the log and current summary, the pause screen (settings, card gallery, rulebook, resume,
/// forfeit), the hotseat hand-over and the end-of-game popup's sample breakdown. Seed 16: Ann plays first, holds
/// "Recall Orders" and "Call for Adventurers" and the quests "Investigate Thayan Vessel" and "Train Castle Guards".
/// </summary>
public class GameScreensTests : GameTest
{
	/// <summary>
	/// Root of the log-and-summary screen; the log, summary, round and faction toggles and each
	/// view's node content all hang under it.
	/// </summary>
	const string k_Log = "/WaterdeepGame/LogAndSummary";
	/// <summary>
	/// Main pause panel; the card gallery and rulebook are its siblings under Pause, so showing
	/// either hides this panel.
	/// </summary>
	const string k_Pause = "/WaterdeepGame/Pause/Main";
	/// <summary>
	/// Hand-over overlay between the humans of a hotseat game; its Continue must be clicked before
	/// that human's agent and board appear.
	/// </summary>
	const string k_Hotseat = "/WaterdeepGame/Popups/Hotseat";

	/// <summary>Through the create-game screen: the named humans ("AI" for an easy AI), then Start.</summary>
	static void Offline(params string[] seats)
	{
		StartUp();
		const string screen = "/FrontEnd/OfflineGames";
		Do("click /FrontEnd/MainMenu/Buttons/OfflineGamesButton");
		foreach (string seat in seats)
		{
			// An AI seat takes one click, but a human seat opens the avatar picker, so the name is
			// typed and confirmed before the next seat is added.
			if (seat == "AI") Do("click " + screen + "/Opponents/EasyButton");
			else Do("click " + screen + "/Opponents/HumanButton", "type " + screen + "/AvatarSelect/NameField " + seat, "click " + screen + "/AvatarSelect/ConfirmButton");
		}
		// Start is only offered with at least two seats and one human, so callers pass such a
		// list; nothing here waits for the game scene to load.
		Do("click " + screen + "/StartButton");
	}

	/// <summary>
	/// Turn rows of the log in display order.
	/// </summary>
	static Transform[] Entries()
	{
		Transform log = Object(k_Log + "/logBase/logNodeContent").transform;
		// Round dividers and other children of the content are skipped by keeping only
		// instantiated LogEntry prefabs.
		return Enumerable.Range(0, log.childCount).Select(log.GetChild).Where(t => t.name == "LogEntry(Clone)").ToArray();
	}

	static void PlaceOnAFreeSpace()
	{
		// The first building of GameScene.k_Buildings whose worker-space glow is active; First
		// throws if none glows, so call it only while an agent waits in the tray.
		PlaceAgent(GameScene.k_Buildings.First(b => Shown(k_Board + "/Buildings/" + b + "/WorkerSpaceGlow")));
	}

	static ProfileManager.OfflineProfileEntry Profile(string name)
	{
		// SingleOrDefault gives null when no profile has the name and throws when two do; the
		// hotseat forfeit test relies on the null.
		return ScreenManager.instance.GetComponent<ProfileManager>().GetProfiles().SingleOrDefault(p => p.name == name);
	}

	[Fact]
	public void TheSummaryShowsEachPlayerAndTheLogARoundsTurnsOfTheChosenFactions()
	{
		StartGame(16);
		Do("click " + k_Buttons + "/LogButton", "wait 1");
		Assert.Equal("Current Summary", Text(k_Log + "/TopText"));
		Transform summary = Object(k_Log + "/summaryBase/summaryNodeContent").transform;
		// Two seats give exactly two summary nodes, one per player in seat order.
		Assert.Equal(2, summary.childCount);
		for (int player = 1; player <= 2; player++)
		{
			GamePlayerState state = State(player);
			// Engine players are numbered from 1 and summary nodes from 0, hence player - 1.
			Transform node = summary.GetChild(player - 1);
			// Each node's name, VP, gold and worker texts must match the engine's state, compared
			// in that order.
			Assert.Equal(new[] { state.displayName, state.resourceCountVP.ToString(), state.resourceCountGold.ToString(), state.workerCount.ToString() },
				new[] { "name", "VP", "gold", "numWorkers" }.Select(t => node.Find(t).GetComponent<Text>().text));
		}
		Assert.True(summary.GetChild(0).Find("animLocator/Card: Investigate Thayan Vessel").gameObject.activeSelf);
		Do("click " + k_Log + "/BackButton", "wait 1");

		// The log has no entries until each side has taken a turn: an agent is placed, then
		// EndTurn waits until the AI has played and the tray has an agent again.
		PlaceAgent("The Grinning Lion Tavern");
		EndTurn();
		// The log toggle goes on and the summary toggle off, so exactly one view is selected and
		// the log replaces the summary.
		Do("click " + k_Buttons + "/LogButton", "wait 1", "toggle " + k_Log + "/logToggle", "toggle " + k_Log + "/summaryToggle", "wait 1");
		Assert.Equal("Game Log", Text(k_Log + "/TopText"));
		// Only round 1 has been played, so the single divider reads 1.
		Assert.Equal("1", Text(k_Log + "/logBase/logNodeContent/RoundDivider(Clone)/roundText"));
		// Rows follow the order of play: the human first, then the AI.
		Assert.Equal(new[] { "Ann", "AI Player 2" }, Entries().Select(e => e.Find("name").GetComponent<Text>().text));

		// A card the log shows (the quest the AI took) is magnified over the log by a click on its icon, and goes back.
		UIP_WaterdeepLogCardIcon icon = Object(k_Log).GetComponentsInChildren<UIP_WaterdeepLogCardIcon>().First(i => i.m_glow.activeSelf);
		// The icon is found by component, not by path, so its button is clicked through
		// PointerInput directly.
		UnityEngine.EventSystems.PointerInput.Click(icon.m_button.gameObject);
		Do("wait 1");
		Assert.NotNull(Object(k_Log + "/magnifyUI/" + icon.m_card.name));
		Do("click /WaterdeepGame/Magnify/UnmagnifyButton", "wait 1");
		// After unmagnifying, the card is parented back under its icon's locator.
		Assert.Equal(icon.m_card.transform.parent, icon.m_locator.transform);

		// Without the AI's faction (1) only Ann's turn shows.
		Do("toggle " + k_Log + "/factionDisplay/factionToggles1");
		// Hiding faction 1 keeps both rows in place and only deactivates the AI's.
		Assert.Equal(new[] { true, false }, Entries().Select(e => e.gameObject.activeSelf));
		// Every test ends by checking that the captured console output holds no error line.
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TheLogTabStaysOffWithoutEntriesAndEachToggleSetActsOnlyWhenExactlyOneIsOn()
	{
		StartGame(16);
		Do("click " + k_Buttons + "/LogButton", "wait 1", "toggle " + k_Log + "/logToggle");
		// Before any turn the log has no entries, so the toggle command is refused as not
		// interactable and the tab stays off.
		Assert.Contains(k_Log + "/logToggle: not interactable", Log);
		Assert.False(Get<Toggle>(k_Log + "/logToggle").isOn);

		// Two summary kinds on change nothing; intrigue alone shows Ann's intrigue cards instead of her quests.
		Transform cards = Object(k_Log + "/summaryBase/summaryNodeContent").transform.GetChild(0).Find("animLocator");
		Do("toggle " + k_Log + "/intrigueToggle");
		Assert.True(cards.Find("Card: Investigate Thayan Vessel").gameObject.activeSelf);
		// Turning quests off leaves intrigue as the only kind, and that switches the cards under
		// the first player's locator.
		Do("toggle " + k_Log + "/activeQuestToggle");
		Assert.True(cards.Find("Card: Recall Orders").gameObject.activeSelf);
		Assert.False(cards.Find("Card: Investigate Thayan Vessel").gameObject.activeSelf);
		Do("click " + k_Log + "/BackButton", "wait 1");

		// PlayUntil makes the human's choices until the round 2 banner shows; 120 seconds allows
		// for the AI's turns in between.
		Assert.True(PlayUntil(() => Shown(k_Round) && Text(k_Round + "/roundTitleText") == "Round 2", 120));
		// Then waits for the banner to leave and for agent placement to be offered again, so round
		// 2 gets a turn to log.
		Assert.True(RunUntil(() => !Shown(k_Round) && GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.ASSIGN_AGENT), 30));
		PlaceOnAFreeSpace();
		Do("click " + k_Buttons + "/LogButton", "wait 1", "toggle " + k_Log + "/logToggle");
		// With both the log and summary toggles on, the screen keeps the summary, because a toggle
		// set only acts when exactly one of it is on.
		Assert.Equal("Current Summary", Text(k_Log + "/TopText"));
		// Once the summary is off, round toggle 1 shows round 1's log.
		Do("toggle " + k_Log + "/summaryToggle", "toggle " + k_Log + "/roundDisplay/roundToggles1");
		Assert.Equal("1", Text(k_Log + "/logBase/logNodeContent/RoundDivider(Clone)/roundText"));
		// With two rounds played, round toggle 0 shows round 2.
		Do("toggle " + k_Log + "/roundDisplay/roundToggles0");
		Assert.Equal("2", Text(k_Log + "/logBase/logNodeContent/RoundDivider(Clone)/roundText"));
		Assert.NotEmpty(Entries());
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void PauseSettingsAreStoredOnResumeAndShownAgainAndTheGalleryAndRulebookOpenOverThePause()
	{
		StartGame(16);
		PlaceAgent("The Grinning Lion Tavern");
		// The pause opens right after End Turn, before the AI has taken its turn.
		Do("click " + k_Buttons + "/EndTurn", "click " + k_Buttons + "/PauseButton", "wait 1");
		// These changes apply to the screen at once (fast-speed label, windowed mode) but are
		// checked in PlayerPrefs only after Resume.
		Do("slide " + k_Pause + "/animationSpeedSlider 1.5", "slide " + k_Pause + "/musicVolumeSlider 0.25", "toggle " + k_Pause + "/confirmationsToggle",
			"toggle " + k_Pause + "/ambientSoundsToggle", "toggle " + k_Pause + "/mapParallaxToggle", "toggle " + k_Pause + "/windowedScreenToggle");
		Assert.True(Shown(k_Pause + "/animSpeedFast"));
		Assert.False(Screen.fullScreen);
		// The game waits while paused: the AI's turn goes on only after Resume.
		Do("wait 5");
		// No agent reaches the tray while paused, because the AI's turn is held.
		Assert.Null(Object(k_Worker));
		Do("click " + k_Pause + "/ResumeButton", "wait 1");
		Assert.False(Shown(k_Pause));
		// Confirmations and ambient started on and parallax off, so after one toggle each they are
		// stored as 0, 0 and 1.
		Assert.Equal(new object[] { 1.5f, 0.25f, 0, 0, 1 }, new object[] { PlayerPrefs.GetFloat("Option_AnimationSpeed"), PlayerPrefs.GetFloat("Settings_MusicVolume"),
			PlayerPrefs.GetInt("Option_Confirmations"), PlayerPrefs.GetInt("Option_Ambient"), PlayerPrefs.GetInt("Option_MapParallax") });
		// Ambient off mutes the ambiance source.
		Assert.Equal(0f, Get<AudioSource>("/Ambiance").volume);
		// Once resumed, the AI finishes and the human's agent returns within 10 seconds.
		Assert.True(RunUntil(() => Object(k_Worker) != null, 10));

		Do("click " + k_Buttons + "/PauseButton", "wait 1");
		// Reopening shows the stored values; windowed stays on because the screen is still
		// windowed.
		Assert.Equal(new[] { false, false, true, true }, new[] { "confirmationsToggle", "ambientSoundsToggle", "mapParallaxToggle", "windowedScreenToggle" }.Select(t => Get<Toggle>(k_Pause + "/" + t).isOn));
		Assert.Equal(0.25f, Get<Slider>(k_Pause + "/musicVolumeSlider").value);
		Do("toggle " + k_Pause + "/windowedScreenToggle");
		Assert.True(Screen.fullScreen);

		// Each screen replaces the main panel, and its Back button brings the panel back.
		foreach (string screen in new[] { "CardGallery", "Rulebook" })
		{
			Do("click " + k_Pause + "/" + screen + "Button", "wait 1");
			Assert.True(Shown("/WaterdeepGame/Pause/" + screen));
			Assert.False(Shown(k_Pause));
			Do("click /WaterdeepGame/Pause/" + screen + "/BackButton", "wait 1");
			Assert.True(Shown(k_Pause));
			Assert.False(Shown("/WaterdeepGame/Pause/" + screen));
		}
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void AForfeitFromThePauseCountsInTheProfileWithTheSeatsAvatarDeletesTheSavesAndOpensOfflineGames()
	{
		StartUp();
		const string screen = "/FrontEnd/OfflineGames";
		// The human is seated through the picker with avatar 6, then the easy AI.
		Do("click /FrontEnd/MainMenu/Buttons/OfflineGamesButton", "click " + screen + "/Opponents/HumanButton", "type " + screen + "/AvatarSelect/NameField Ann",
			"toggle " + screen + "/AvatarSelect/Avatar6", "click " + screen + "/AvatarSelect/ConfirmButton", "click " + screen + "/Opponents/EasyButton", "click " + screen + "/StartButton");
		// The same wait StartGame does: an agent in the tray and the round banner gone.
		Assert.True(RunUntil(() => Object(k_Worker) != null && !Shown(k_Round), 30));
		PlaceOnAFreeSpace();
		EndTurn();
		// Ending a turn writes the full save to the path that Start set.
		Assert.True(File.Exists(ScreenManager.s_fullFilename));
		// Forfeit asks for confirmation; the 2-second wait covers the return to the front end.
		Do("click " + k_Buttons + "/PauseButton", "wait 1", "click " + k_Pause + "/ForfeitButton", "click " + k_Pause + "/confirmForfeitPopup/ConfirmButton", "wait 2");
		// The active scene goes from the game's index 2 back to 1, where the offline games screen
		// shows.
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Shown("/FrontEnd/OfflineGames"));
		// The forfeit is counted on a profile named after the seated human.
		Assert.Equal(1u, Profile("Ann").forfeits);
		// The new profile has the seat's avatar, so its row is the seated Ann's, greyed.
		Assert.Equal(6, Profile("Ann").avatarIndex);
		Assert.False(Get<Button>(screen + "/Opponents/ProfileList/Content/ProfileRow(Clone)").interactable);
		// Both save files of slot 0 are removed.
		Assert.False(File.Exists(UIC_OfflineGameList.GetShortFileName(0)) || File.Exists(UIC_OfflineGameList.GetFullFileName(0)));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ACancelledForfeitKeepsTheGameAndAHotseatForfeitLeavesTheProfiles()
	{
		Offline("Ann", "Bob");
		// Two humans make a hotseat game, so the hand-over shows before the first turn and must be
		// continued.
		Assert.True(RunUntil(() => Shown(k_Hotseat), 30));
		Do("click " + k_Hotseat + "/Continue");
		Assert.True(RunUntil(() => Object(k_Worker) != null && !Shown(k_Round), 30));
		Do("click " + k_Buttons + "/PauseButton", "wait 1", "click " + k_Pause + "/ForfeitButton", "click " + k_Pause + "/confirmForfeitPopup/CancelButton", "wait 1");
		Assert.False(Shown(k_Pause + "/confirmForfeitPopup"));
		// Cancel closes only the confirm popup; the pause stays open and the game scene, index 2,
		// stays loaded.
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);

		// The pause is still open, so Forfeit is clicked again without reopening it.
		Do("click " + k_Pause + "/ForfeitButton", "click " + k_Pause + "/confirmForfeitPopup/ConfirmButton", "wait 2");
		Assert.True(Shown("/FrontEnd/OfflineGames"));
		// A hotseat forfeit adds no forfeit to either human; a name with no profile counts as 0.
		Assert.All(new[] { "Ann", "Bob" }, name => Assert.Equal(0u, Profile(name) != null ? Profile(name).forfeits : 0u));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void InAHotseatGameTheOverlayNamesTheNextHumanAndATapShowsTheirBoard()
	{
		Offline("Ann", "Bob");
		Assert.True(RunUntil(() => Shown(k_Hotseat), 30));
		// The overlay names the human about to play and the current round.
		Assert.Equal(new[] { "Ann", "Round 1" }, new[] { "PlayerNameText", "RoundText" }.Select(t => Text(k_Hotseat + "/" + t)));
		Do("click " + k_Hotseat + "/Continue");
		Assert.False(Shown(k_Hotseat));
		Assert.True(RunUntil(() => Object(k_Worker) != null && !Shown(k_Round), 30));
		PlaceOnAFreeSpace();
		Do("click " + k_Buttons + "/EndTurn");
		Assert.True(RunUntil(() => Shown(k_Hotseat), 10));
		Assert.Equal(new[] { "Bob", "Round 1" }, new[] { "PlayerNameText", "RoundText" }.Select(t => Text(k_Hotseat + "/" + t)));
		// After the first human ends the turn, the overlay names the second and shows faction 1's
		// icons in place of faction 0's.
		Assert.True(Shown(k_Hotseat + "/FactionIcons1") && !Shown(k_Hotseat + "/FactionIcons0"));
		Do("wait 2");
		// While the overlay waits, the local HUD still shows the previous human, so nothing of the
		// next board is revealed.
		Assert.Equal("Ann", Text(k_Local + "/TextPlayerName"));

		Do("click " + k_Hotseat + "/Continue", "wait 1");
		// Continue swaps the HUD: the second human becomes local and the first the active
		// opponent.
		Assert.Equal("Bob", Text(k_Local + "/TextPlayerName"));
		Assert.True(Shown("/WaterdeepGame/Hud/ActiveOpponent/Root/TextPlayerName"));
		Assert.Equal("Ann", Text("/WaterdeepGame/Hud/ActiveOpponent/Root/TextPlayerName"));
		Assert.NotNull(Object(k_Worker));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TheEndGamePopupsRunTestFillsTheBreakdownWithItsThreeSamplePlayers()
	{
		StartGame(16);
		Popup_EndGame end = Get<Popup_EndGame>(k_EndGame);
		// The popup is enabled by hand and filled with RunTest's sample data, so no game has to
		// end.
		end.gameObject.SetActive(true);
		end.RunTest();
		string breakdown = k_EndGame + "/breakdownBase/Faction";
		// Breakdown nodes are named Faction0 to Faction5; the three samples fill the first three.
		Assert.Equal(new[] { "Player1", "Player2", "Player3" }, Enumerable.Range(0, 3).Select(c => Text(breakdown + c + "/name")));
		Assert.Equal(new[] { "68", "72", "76" }, Enumerable.Range(0, 3).Select(c => Text(breakdown + c + "/finalVp")));
		// Of the six base nodes, only the three with a sample player are shown.
		Assert.Equal(new[] { true, true, true, false, false, false }, Enumerable.Range(0, 6).Select(c => Shown(breakdown + c + "/baseNode")));
		Assert.False(Shown(breakdown + "0/corruptionBase"));
		// The winner check holds for 3 and not for 1; the third sample has the highest total, 76.
		Assert.True(end.GetIsWinner(3) && !end.GetIsWinner(1));
		Assert.DoesNotContain("Error:", Log);
	}
}
