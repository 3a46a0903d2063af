/*
 * Plays the offline game from start to end against the engine. It covers booting the startup
 * scene, creating a game through the menu or from a seed, placing agents, completing and taking
 * quests, the AI's turn, the HUD read-outs, the save files and resuming, the log, the end-game
 * tally and the profile it records, the ambience and the achievements. Two helpers script a seed's
 * first turn, and Board flattens everything a player can see into sorted strings so that a resumed
 * game can be compared with the one that was left. Tests drive input with script steps, wait on
 * conditions with RunUntil and PlayUntil, and compare UI text with the engine's state structs.
 * Most end by checking that no error was logged.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

#pragma warning disable SYSLIB0011 // the short save file is BinaryFormatter output

/// <summary>
/// The offline game from its start to its end: through the create-game screen as the start command goes, or (where
/// the test is about the board) a game started with a fixed seed. Seed 16: Ann plays first, holds "Investigate
/// Thayan Vessel" (two rogues, which the tavern gives); seed 22: "Guild Archive" is in the Builder's Hall; seed 12:
/// Ann holds "Repel Drow Invaders".
/// </summary>
public class GameSceneTests : GameTest
{
	const string k_Opponent = "/WaterdeepGame/Hud/Opponents/Faction1/Root";

	/// <summary>
	/// A building is free to an agent while its WorkerSpaceGlow child is shown; the tests compare
	/// this with the engine's selectable ids.
	/// </summary>
	static string Glow(string building) { return k_Board + "/Buildings/" + building + "/WorkerSpaceGlow"; }

	/// <summary>Seed 16's first turn: the tavern's rogues complete Ann's quest, whose two adventurers she picks.</summary>
	static void CompleteThayanVessel()
	{
		PlaceAgent("The Grinning Lion Tavern");
		Do("drag \"" + k_Local + "/ActiveQuests/Card: Investigate Thayan Vessel\" " + k_Banners + "/CompleteQuest", "wait 1");
		// Both adventurer picks are clerics, which is why the cleric count reads 2 after the quest
		// is completed.
		Do("click " + k_Choice + "/PanelTopContent/ResourceClericPile(Clone)", "click " + k_Choice + "/PanelTopContent/ResourceClericPile(Clone)", "click " + k_Choice + "/Confirm", "wait 1");
	}

	/// <summary>Seed 12's first turn: at the harbour Ann gives "Repel Drow Invaders" to the AI, then commits.</summary>
	static void PlayRepelDrowInvaders()
	{
		PlaceAgent("Waterdeep Harbor 1");
		Do("drag \"" + k_Local + "/IntrigueCards/Card: Repel Drow Invaders\" " + k_Banners + "/PlayIntrigue", "wait 1");
		Do("click " + k_Choice + "/PanelBottomContent/PlayerIcon1(Clone)", "click " + k_Choice + "/Confirm", "wait 1");
	}

	[Fact]
	public void TheStartupSceneBootsTheEngine()
	{
		StartUp();
		// Carriage returns are stripped so that the two-line boot message matches whatever line
		// endings are used; the Lua data folder lies under persistentDataPath.
		Assert.Contains("dataPath = " + Path.Combine(Application.persistentDataPath, "Lua") + "\n        SystemInfo.processorCount = " + SystemInfo.processorCount, Log.Replace("\r", ""));
		Assert.True(Log.IndexOf("TwilightLib.SetGameOptionsListener:") > Log.IndexOf("WaterdeepLib.SetSaveDataFunc:"));
	}

	[Fact]
	public void StartOnTheCreateGameScreenLoadsTheBoardBehindTheSplashThenAnnouncesRoundOne()
	{
		CreateGame();
		Image progress = Get<Image>("/LoadLevelSplashScreen/LoadingScreen/Progress");
		bool engineProgress = false;
		// engineProgress stays true once any frame shows the splash with the bar past half. The
		// later check therefore proves that the engine's progress was shown before the splash
		// closed, within the limit of 5.
		Assert.True(RunUntil(() =>
		{
			// The scene load fills the first half of the bar, the engine's load progress events (below 2.0) the second.
			engineProgress |= Shown("/LoadLevelSplashScreen/LoadingScreen") && progress.fillAmount > 0.5f;
			return Object("/WaterdeepGame") != null && !Shown("/LoadLevelSplashScreen/LoadingScreen");
		}, 5));
		Assert.True(engineProgress);
		// By the time the splash closes, the first offered-quest slot already holds its card.
		Assert.Equal(1, Object(k_Board + "/OfferedQuests/Quest0").transform.childCount);

		// The animator is fetched before the banner shows, so the same component is checked in
		// both its Intro and Outro states.
		Animator banner = Get<Animator>(k_Round);
		Assert.True(RunUntil(() => Shown(k_Round), 1));
		Assert.Equal("Round 1", Text(k_Round + "/roundTitleText"));
		// The banner names whoever holds the first-player marker: the local player if their panel
		// shows it, and the AI otherwise.
		Assert.Equal(Shown(k_Local + "/FirstPlayerMarker") ? "Ann" : "AI Player 2", Text(k_Round + "/playerName"));
		Assert.True(banner.GetCurrentAnimatorStateInfo(0).IsName("Intro"));
		Assert.True(RunUntil(() => !Shown(k_Round), 5));
		Assert.True(banner.GetCurrentAnimatorStateInfo(0).IsName("Outro"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void AnAgentGoesOnAGlowingBuildingByDragOrByItsMagnifiedCardsButtonAndAGlowingAgentIsSelectedByAClick()
	{
		StartGame(16);
		PlaceAgent("The Grinning Lion Tavern");
		Assert.NotNull(Object(k_Board + "/Buildings/The Grinning Lion Tavern/Worker: Ann"));
		Assert.Equal("2", Text(k_Local + "/TextResourceRogue"));
		Assert.Equal("3", Text(k_Local + "/TextWorkerCount"));
		EndTurn();

		// Only the buildings an agent may go to glow: not the tavern, nor the one the AI took.
		foreach (string building in GameScene.k_Buildings)
		{
			// Each building's glow must match the engine's answer on whether it can be selected
			// for worker assignment, so the UI can neither show a taken space as free nor hide a
			// free one.
			int id = Get<WaterdeepBuilding>(k_Board + "/Buildings/" + building).GetBuildingInstanceID();
			Assert.Equal(GameOptions.IsSelectableInstanceIDWithHint((ushort)id, SelectionHint.ASSIGN_WORKER), Shown(Glow(building)));
		}
		Assert.False(Shown(Glow("The Grinning Lion Tavern")));
		// Two buildings are taken by this point: the tavern by the local player and one by the AI.
		Assert.Equal(GameScene.k_Buildings.Length - 2, GameScene.k_Buildings.Count(building => Shown(Glow(building))));

		// Clicking a building magnifies its card. The card's first action button reads ASSIGN and
		// places the agent just as a drag would.
		Do("click " + k_Board + "/Buildings/The Plinth", "wait 1");
		Assert.Equal("ASSIGN", Text("/WaterdeepGame/Magnify/ActionButtons/Action0/Text"));
		Do("click /WaterdeepGame/Magnify/ActionButtons/Action0", "wait 1");
		Assert.NotNull(Object(k_Board + "/Buildings/The Plinth/Worker: Ann"));
		Assert.Equal("1", Text(k_Local + "/TextResourceCleric"));
		EndTurn();

		// A click on a glowing agent selects it: "Recall Orders" sends the one on the tavern back to Ann.
		PlaceAgent("Waterdeep Harbor 1");
		Do("drag \"" + k_Local + "/IntrigueCards/Card: Recall Orders\" " + k_Banners + "/PlayIntrigue", "wait 1");
		// The worker count goes 3 after the tavern, 2 after The Plinth and 1 after the harbour,
		// then back to 2 once the recalled agent comes home.
		Assert.True(Shown(k_Board + "/Buildings/The Grinning Lion Tavern/Worker: Ann/WorkerGlow"));
		Do("click " + k_Board + "/Buildings/The Grinning Lion Tavern/Worker: Ann", "wait 1");
		Assert.Equal("2", Text(k_Local + "/TextWorkerCount"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void AfterADropOnATakenBuildingTheAgentIsDraggedOntoAFreeOne()
	{
		StartGame(16);
		PlaceAgent("The Grinning Lion Tavern");
		EndTurn();
		// The tavern is already taken from the first turn, so this drop is refused and the count
		// stays at 3; the drag onto The Plinth then succeeds.
		PlaceAgent("The Grinning Lion Tavern");
		Assert.Equal("3", Text(k_Local + "/TextWorkerCount"));
		PlaceAgent("The Plinth");
		Assert.NotNull(Object(k_Board + "/Buildings/The Plinth/Worker: Ann"));
		Assert.Equal("2", Text(k_Local + "/TextWorkerCount"));
	}

	[Fact]
	public void TheMapZoomsByPinchAndTheAnimationsFollowItsZoom()
	{
		StartGame(16);
		// A pinch of 150 leaves the camera's orthographic size at 1.5 and the animation speed
		// scale, read from a private field, at 2.
		Do("pinch 150", "frames 1");
		Assert.Equal(1.5f, Get<Camera>("/Map Camera").orthographicSize, 3);
		Assert.Equal(2f, SceneKit.Get<float>(Get<AnimationManager>("/Waterdeep Animation Manager"), "m_AnimationSpeedScale"), 3);
	}

	[Fact]
	public void AQuestIsCompletedOnTheCompleteTrayAndTakenAtCliffwatchInn()
	{
		StartGame(16);
		CompleteThayanVessel();
		Assert.NotNull(Object(k_Local + "/CompletedQuests/Card: Investigate Thayan Vessel"));
		Assert.Equal("4", Text(k_Local + "/TextVictoryPoints"));
		Assert.Equal("2", Text(k_Local + "/TextResourceCleric"));
		EndTurn();

		PlaceAgent("Cliffwatch Inn A");
		// The quest taken is whichever card sits in slot Quest0. The last segment of its path is
		// its name, which is used to find it under ActiveQuests.
		string quest = Child(k_Board + "/OfferedQuests/Quest0", 0);
		Do("drag \"" + quest + "\" " + k_Banners + "/AcquireQuest", "wait 1");
		Assert.NotNull(Object(k_Local + "/ActiveQuests/" + quest.Substring(quest.LastIndexOf('/') + 1)));
		Assert.Equal("2", Text(k_Local + "/TextActiveQuestCount"));
		// The emptied slot is filled again, so it holds one card.
		Assert.Equal(1, Object(k_Board + "/OfferedQuests/Quest0").transform.childCount);
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void EndTurnAndNoActionPassOnAndTheAiPlaysShowingItsThinkingBar()
	{
		StartGame(22);
		PlaceAgent("Builder's Hall");
		// Seed 22 puts Guild Archive in Builder's Hall slot 0, and dragging its card onto
		// SelectBuilding moves it into OwnedBuildings.
		Do("drag \"" + k_Board + "/BuildersHall/Slot0/[Building] Guild Archive/Card: Guild Archive\" " + k_Banners + "/SelectBuilding", "wait 1");
		Assert.NotNull(Object(k_Board + "/OwnedBuildings/[Building] Guild Archive"));
		Do("click " + k_Buttons + "/EndTurn");
		// The AI's busy indicator must appear within 2 of ending the turn and be hidden again once
		// the local agent returns. By then the AI has placed an agent, which leaves it with 3.
		Assert.True(RunUntil(() => Shown(k_Opponent + "/IndicatorAIBusy"), 2));
		Assert.True(RunUntil(() => Object(k_Worker) != null, 10));
		Assert.False(Shown(k_Opponent + "/IndicatorAIBusy"));
		Assert.Equal("3", Text(k_Opponent + "/TextWorkerCount"));

		// The archive's owner may discard an intrigue card for wizards, or take no action.
		Do("drag \"" + k_Worker + "\" " + k_Board + "/OwnedBuildings/[Building] Guild Archive", "wait 1");
		// Using the owned building offers NoAction. Taking that option keeps the intrigue count at
		// 2 and the wizards at 0, and EndTurn becomes available.
		Assert.True(Shown(k_Buttons + "/NoAction"));
		Do("click " + k_Buttons + "/NoAction", "wait 1");
		Assert.Equal("2", Text(k_Local + "/TextIntrigueCardCount"));
		Assert.Equal("0", Text(k_Local + "/TextResourceWizard"));
		Assert.True(Shown(k_Buttons + "/EndTurn"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void PanelsScoreMarkersAndPileCountsShowTheGame()
	{
		StartGame(16);
		CompleteThayanVessel();
		EndTurn();
		PlaceAgent("Waterdeep Harbor 1");
		Do("drag \"" + k_Local + "/IntrigueCards/Card: Call for Adventurers\" " + k_Banners + "/PlayIntrigue", "wait 1");
		// Call for Adventurers also offers adventurer piles; two clerics are picked, and Commit
		// then finishes the turn's actions.
		Do("click " + k_Choice + "/PanelTopContent/ResourceClericPile(Clone)", "click " + k_Choice + "/PanelTopContent/ResourceClericPile(Clone)", "click " + k_Choice + "/Confirm", "wait 1");
		Do("click " + k_Buttons + "/Commit", "wait 1");

		// Each panel is paired with its engine player number: the local panel with 1 and the
		// opponent with 2.
		foreach (KeyValuePair<string, int> panel in new Dictionary<string, int> { { k_Local, 1 }, { k_Opponent, 2 } })
		{
			GamePlayerState state = State(panel.Value);
			string[] shown = { "TextPlayerName", "TextVictoryPoints", "TextResourceGold", "TextResourceCleric", "TextResourceFighter",
				"TextResourceRogue", "TextResourceWizard", "TextWorkerCount", "TextIntrigueCardCount", "TextActiveQuestCount", "TextCompletedQuestCount" };
			// Each read-out text must equal the matching GamePlayerState field, taken in the same
			// order as the names in shown.
			Assert.Equal(new object[] { state.displayName, state.resourceCountVP, state.resourceCountGold, state.resourceCountCleric,
				state.resourceCountFighter, state.resourceCountRogue, state.resourceCountWizard, state.workerCount, state.cardCountIntrigue,
				state.cardCountActiveQuests, state.cardCountCompletedQuests }.Select(v => v.ToString()), shown.Select(t => Text(panel.Key + "/" + t)));
			Assert.Equal(state.firstPlayer != 0, Shown(panel.Key + "/FirstPlayerMarker"));
			// Each player's score marker sits under the score-track locator numbered by that
			// player's VP and is named by faction.
			Assert.NotNull(Object(k_Board + "/ScoreTrack/MapLocators" + state.resourceCountVP + "/Marker" + state.playerFaction + "(Clone)"));
		}
		// Marker0 at locator 4 is the local faction's marker, at the 4 VP that the completed quest
		// gave.
		Assert.NotNull(Object(k_Board + "/ScoreTrack/MapLocators4/Marker0(Clone)"));
		Assert.Equal("Ann", Text(k_Local + "/TextPlayerName"));

		// GetGameDeckCounts is private and static, so it is reached by reflection; the three pile
		// texts must match its draw counts.
		GameData.GameDeckCounts counts = (GameData.GameDeckCounts)typeof(WaterdeepGame).GetMethod("GetGameDeckCounts", BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, null);
		Assert.Equal(new[] { counts.questDraw, counts.intrigueDraw, counts.buildingDraw }.Select(c => c.ToString()),
			new[] { "Quest", "Intrigue", "Building" }.Select(pile => Text(k_Board + "/Piles/Text" + pile + "DrawPileCount")));
		// The played Call for Adventurers is the one intrigue card discarded, and no quest has
		// been discarded.
		Assert.Equal("1", Text(k_Hud + "/DiscardTray/TextIntrigueDiscardPileCount"));
		Assert.Equal("0", Text(k_Hud + "/DiscardTray/TextQuestDiscardPileCount"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void AfterATurnTheShortAndFullSaveFilesAreWritten()
	{
		StartGame(16);
		PlaceAgent("The Grinning Lion Tavern");
		// Nothing is saved before the turn ends; EndTurn writes both files.
		Assert.False(File.Exists(ScreenManager.s_shortFilename));
		EndTurn();
		ShortSaveStruct header;
		using (FileStream file = File.OpenRead(ScreenManager.s_shortFilename))
			header = (ShortSaveStruct)new BinaryFormatter().Deserialize(file);
		Assert.Equal(new[] { "BELLEVO", "BELLEVO", "Ann", "AI Player 2" }, new[] { header.bellevoHeader, header.bellevoFooter, header.player1Name, header.player2Name });
		Assert.Equal(new FileInfo(ScreenManager.s_fullFilename).Length, header.savedDataSize);
	}

	[Theory]
	[InlineData(true)]
	[InlineData(false)]
	public void WithEitherSaveFileNameEmptyNothingIsSaved(bool emptyShortName)
	{
		StartGame(16);
		// Blanking either name is enough to skip saving, so neither slot-0 file appears.
		if (emptyShortName) ScreenManager.s_shortFilename = string.Empty;
		else ScreenManager.s_fullFilename = string.Empty;
		PlaceAgent("The Grinning Lion Tavern");
		EndTurn();
		Assert.False(File.Exists(UIC_OfflineGameList.GetShortFileName(0)));
		Assert.False(File.Exists(UIC_OfflineGameList.GetFullFileName(0)));
	}

	// The board as a player sees it: both players' objects and read-outs, and the free spaces.
	static string[] Board()
	{
		// Each transform under both panels becomes "name=text", with empty text for objects
		// without a Text component, and the names of glowing buildings are added. Sorting makes
		// the comparison independent of hierarchy order.
		return new[] { k_Local, k_Opponent }.SelectMany(p => Object(p).GetComponentsInChildren<Transform>().Select(t => t.name + "=" + (t.GetComponent<Text>() != null ? t.GetComponent<Text>().text : "")))
			.Concat(GameScene.k_Buildings.Where(b => Shown(Glow(b)))).OrderBy(e => e).ToArray();
	}

	[Fact]
	public void ExitFromThePauseScreenKeepsTheSavesWhoseRowOnOfflineGamesResumesTheGameAsItWasLeft()
	{
		StartGame(16);
		PlaceAgent("The Grinning Lion Tavern");
		EndTurn();
		string[] board = Board();
		Do("click " + k_Buttons + "/PauseButton", "wait 1");
		Assert.True(Shown("/WaterdeepGame/Pause/Main"));
		// Exit loads build index 1 and opens the offline-games list, and slot 0 keeps both files.
		Do("click /WaterdeepGame/Pause/Main/ExitButton", "wait 2");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Shown("/FrontEnd/OfflineGames"));
		Assert.True(File.Exists(UIC_OfflineGameList.GetShortFileName(0)) && File.Exists(UIC_OfflineGameList.GetFullFileName(0)));

		const string row = "/FrontEnd/OfflineGames/GameList/Content/Game0";
		Assert.Equal(new[] { "Ann, AI Player 2", "Round 1" }, new[] { Text(row + "/Players"), Text(row + "/Status") });
		ScreenManager.s_shortFilename = ScreenManager.s_fullFilename = string.Empty; // as a tutorial leaves them
		// Opening the row must reload the board exactly as it was and point both save names back
		// at slot 0's files.
		Do("click " + row + "/OpenButton");
		Assert.True(RunUntil(() => Object(k_Worker) != null, 10));
		Assert.Equal(board, Board());
		Assert.Equal(new[] { UIC_OfflineGameList.GetShortFileName(0), UIC_OfflineGameList.GetFullFileName(0) }, new[] { ScreenManager.s_shortFilename, ScreenManager.s_fullFilename });
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TheLogShowsTheRoundsDividerAndMarksACardSharedWithAnOpponent()
	{
		StartGame(12);
		PlayRepelDrowInvaders();
		Do("click " + k_Buttons + "/Commit");
		EndTurn();
		Do("click " + k_Buttons + "/LogButton", "wait 1", "toggle /WaterdeepGame/LogAndSummary/logToggle", "toggle /WaterdeepGame/LogAndSummary/summaryToggle", "wait 1");
		const string log = "/WaterdeepGame/LogAndSummary/logBase/logNodeContent";
		// The first child of the log is the round divider; the next is the local player's first
		// entry, which shows the harbour card used.
		Assert.Equal("1", Text(log + "/RoundDivider(Clone)/roundText"));
		Transform entry = Object(log).transform.GetChild(1);
		Assert.Equal("Ann", entry.Find("name").GetComponent<Text>().text);
		Assert.NotNull(entry.Find("actionAnimLocator/Card: Waterdeep Harbor 1"));
		// The played card went to the AI (faction 1) as its quest: the card carries that faction's mark.
		Transform factions = entry.Find("HHAnimLocator/Card: Repel Drow Invaders/CardBase(Clone)/CardFactions(Clone)");
		Assert.Equal(new[] { false, true, false, false, false, false }, Enumerable.Range(0, 6).Select(f => factions.GetChild(f).gameObject.activeSelf));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void RoundsRunToEightThenTheTallyAndBreakdownShowAndGameOverRecordsTheProfile()
	{
		CreateGame();
		HashSet<string> rounds = new HashSet<string>();
		Assert.True(PlayUntil(() =>
		{
			// Every round title seen while polling is collected, and the set drops repeats across
			// frames.
			if (Shown(k_Round)) rounds.Add(Text(k_Round + "/roundTitleText"));
			return Shown(k_EndGame);
		}, 300));
		// Ordering the titles as plain strings works because rounds 1 to 8 are all single digits.
		Assert.Equal(Enumerable.Range(1, 8).Select(r => "Round " + r), rounds.OrderBy(r => r));

		// A tally card per player counts up; skip ends them, each a winner or a loser, and the end music plays.
		Transform cards = Object(k_EndGame + "/scoreTallyBase/TopRow").transform;
		Assert.Equal(2, cards.childCount);
		Text total = cards.GetChild(0).Find("finalVP").GetComponent<Text>();
		string start = total.text;
		// The first tally card's finalVP text must change within 10, which shows that the count-up
		// runs.
		Assert.True(RunUntil(() => total.text != start, 10));
		Do("click " + k_EndGame + "/SkipButton");
		Popup_EndGame end = Get<Popup_EndGame>(k_EndGame);
		int[] vp = { int.Parse(Text(k_EndGame + "/breakdownBase/Faction0/finalVp")), int.Parse(Text(k_EndGame + "/breakdownBase/Faction1/finalVp")) };
		bool annWon = end.GetIsWinner(1);
		// On a tie the winner flag is not checked against VP; only its use by the animator and the
		// music is checked.
		if (vp[0] != vp[1]) Assert.Equal(vp[0] > vp[1], annWon);
		Assert.True(cards.GetChild(0).GetComponent<Animator>().GetBool(annWon ? "Winner" : "Loser"));
		Assert.Contains("[audio] Music plays " + (annWon ? "WinMusic" : "LoseMusic"), Log);

		// The first GameOverButton click shows the breakdown, with a column for each of the two
		// players only. The second click returns to the offline-games screen.
		Do("click " + k_EndGame + "/GameOverButton");
		Assert.True(Shown(k_EndGame + "/breakdownBase/Faction1/baseNode"));
		Assert.False(Shown(k_EndGame + "/breakdownBase/Faction2/baseNode"));
		Do("click " + k_EndGame + "/GameOverButton", "wait 2");
		Assert.True(Shown("/FrontEnd/OfflineGames"));
		// Only the human player's profile is recorded, counting one completed game as a two-player
		// win or loss. The AI gets no profile, the slot-0 saves are deleted and the offline-games
		// achievement counter reads 1.
		ProfileManager.OfflineProfileEntry ann = ScreenManager.instance.GetComponent<ProfileManager>().GetProfiles().Single(p => p.name == "Ann");
		Assert.Equal(new uint[] { 1, annWon ? 1u : 0u, annWon ? 0u : 1u }, new[] { ann.completed, ann.wins_2p, ann.losses_2p });
		Assert.DoesNotContain(ScreenManager.instance.GetComponent<ProfileManager>().GetProfiles(), p => p.name == "AI Player 2");
		Assert.False(File.Exists(UIC_OfflineGameList.GetShortFileName(0)) || File.Exists(UIC_OfflineGameList.GetFullFileName(0)));
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_Play10OfflineGames"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TheAmbiencePlaysTheClipsOfTheCurrentRound()
	{
		StartGame(16);
		// Play runs until the round 5 banner, and the ambience is then checked only in log text
		// written after that point.
		Assert.True(PlayUntil(() => Shown(k_Round) && Text(k_Round + "/roundTitleText") == "Round 5", 200));
		int from = Log.Length;
		// In the 50 run after that, the round 5 clips must include the temple ambience and never
		// the market one.
		PlayerLoop.RunFor(50f);
		Assert.Contains("Ambiance plays " + Assets.k_AmbienceTemple, Log.Substring(from));
		Assert.DoesNotContain("Ambiance plays " + Assets.k_AmbienceMarket, Log.Substring(from));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void AchievementsCountOnEndTurnAndCommitButNotAfterUndoOrExit()
	{
		const string key = "Achievement_Score125Points";
		StartGame(12);
		// What the engine's achievement event (43) queues.
		System.Action queue = () => AchievementManagerWrapper.instance.IncrementAchievement(EAchievements.Score125Points, 1);
		PlaceAgent("Waterdeep Harbor 1");
		// This increment is queued and then undone, so the count stays at 0 through the replayed
		// turn.
		queue();
		Do("click " + k_Buttons + "/Undo", "wait 1");
		PlayRepelDrowInvaders();
		Assert.Equal(0, PlayerPrefs.GetInt(key));
		queue();
		Assert.True(Shown(k_Buttons + "/Commit"));
		// Commit applies the queued increment, making the count 1; EndTurn applies the next one,
		// making it 2.
		Do("click " + k_Buttons + "/Commit", "wait 1");
		Assert.Equal(1, PlayerPrefs.GetInt(key));
		queue();
		EndTurn();
		Assert.Equal(2, PlayerPrefs.GetInt(key));
		queue();
		// An increment queued before exiting is dropped: even a CommitQueue call afterwards leaves
		// the count at 2.
		Do("click " + k_Buttons + "/PauseButton", "wait 1", "click /WaterdeepGame/Pause/Main/ExitButton", "wait 2");
		AchievementManagerWrapper.instance.CommitQueue();
		Assert.Equal(2, PlayerPrefs.GetInt(key));
	}
}
