/*
 * Drives the offline create-game screen: seats filled by the AI and human buttons, by dragging and
 * by stored profiles, the expansion and long-game toggles, when Start is offered, and what Start
 * hands to the engine and the save files. Seat and SeatText read the seat components directly, so
 * assertions compare a six-entry "name/AI level" list rather than screen text. OwnEverything marks
 * the three purchasable items as owned; HostTest clears ownership before every test, so tests
 * without it see locked content. Several tests also read the PlayerPrefs keys the screen writes on
 * exit and the save slots of UIC_OfflineGameList.
 */
using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

#pragma warning disable SYSLIB0011 // the short save file is BinaryFormatter output

public class OfflineCreateGameTests : GameTest
{
	const string k_Screen = "/FrontEnd/OfflineGames";

	static void Open()
	{
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/OfflineGamesButton");
	}

	/// <summary>
	/// Seat 5 sits under SixthSeatBase, which is hidden unless an expansion is on; the other seats
	/// sit directly under Seats.
	/// </summary>
	static UIP_CreateGameSlot Seat(int i) { return Get<UIP_CreateGameSlot>(k_Screen + "/Seats/" + (i == 5 ? "SixthSeatBase/" : "") + "Seat" + i); }

	// A seat as "name/AI level", or "-" when it is empty.
	static string SeatText(int i) { return Seat(i).m_bActive ? Seat(i).m_playerName.text + "/" + Seat(i).m_aiLevel : "-"; }

	/// <summary>
	/// All six seats, index 0 to 5, whether or not the sixth is shown.
	/// </summary>
	static string[] Seats() { return Enumerable.Range(0, 6).Select(SeatText).ToArray(); }

	static void AddHuman(string name)
	{
		// The human button opens the avatar picker, and confirming the typed name seats the human
		// in the first empty seat.
		Do("click " + k_Screen + "/Opponents/HumanButton", "type " + k_Screen + "/AvatarSelect/NameField " + name, "click " + k_Screen + "/AvatarSelect/ConfirmButton");
	}

	static void OwnEverything()
	{
		Store.BillingService.MarkOwnedForTest(InAppPurchaseWrapper.k_longGameID);
		Store.BillingService.MarkOwnedForTest(InAppPurchaseWrapper.k_undermountainID);
		Store.BillingService.MarkOwnedForTest(InAppPurchaseWrapper.k_skullportID);
	}

	[Fact]
	public void AiButtonsFillTheFirstFreeSeatsAndAClickCyclesASeat()
	{
		Open();
		Do("click " + k_Screen + "/Opponents/EasyButton", "click " + k_Screen + "/Opponents/MediumButton", "click " + k_Screen + "/Opponents/HardButton");
		// Each AI button takes the first empty seat, named after the seat's index plus one and
		// given its level: easy 1, medium 2, hard 3.
		Assert.Equal(new[] { "AI Player 1/1", "AI Player 2/2", "AI Player 3/3", "-", "-", "-" }, Seats());
		Assert.True(Object(k_Screen + "/Seats/Seat1/AIBase/Medium").activeSelf);
		Assert.False(Object(k_Screen + "/Seats/Seat1/AIBase/Easy").activeSelf);

		string[] cycle = new string[5];
		for (int i = 0; i < cycle.Length; i++)
		{
			Do("click " + k_Screen + "/Seats/Seat3");
			cycle[i] = SeatText(3);
		}
		// Clicking seat 3 cycles empty, easy, medium, hard, human and back to empty; an AI there
		// is always named AI Player 4.
		Assert.Equal(new[] { "AI Player 4/1", "AI Player 4/2", "AI Player 4/3", "Human Player/0", "-" }, cycle);
	}

	[Fact]
	public void DraggingFillsSwapsAndEmptiesSeats()
	{
		Open();
		Do("drag " + k_Screen + "/Opponents/HardPlayer " + k_Screen + "/Seats/Seat1",
			"drag " + k_Screen + "/Opponents/EasyPlayer " + k_Screen + "/Seats/Seat2");
		// A draggable fills the seat it is dropped on: hard on seat 1, easy on seat 2.
		Assert.Equal(new[] { "-", "AI Player 2/3", "AI Player 3/1", "-", "-", "-" }, Seats());
		// A filled seat dropped on another filled seat swaps their levels, while the names stay
		// with the seats.
		Do("drag " + k_Screen + "/Seats/Seat1 " + k_Screen + "/Seats/Seat2");
		Assert.Equal(new[] { "-", "AI Player 2/1", "AI Player 3/3", "-", "-", "-" }, Seats());
		// Dropped on an empty seat, the AI moves there and is renamed after its new seat, AI
		// Player 5.
		Do("drag " + k_Screen + "/Seats/Seat2 " + k_Screen + "/Seats/Seat4");
		Assert.Equal(new[] { "-", "AI Player 2/1", "-", "-", "AI Player 5/3", "-" }, Seats());
		// Dropped on no seat: the seat is emptied.
		Do("drag " + k_Screen + "/Seats/Seat4 " + k_Screen + "/Opponents");
		Assert.Equal(new[] { "-", "AI Player 2/1", "-", "-", "-", "-" }, Seats());

		// The human draggable asks for a name first.
		Do("drag " + k_Screen + "/Opponents/HumanPlayer " + k_Screen + "/Seats/Seat3");
		Assert.True(Object(k_Screen + "/AvatarSelect").activeSelf);
		Do("type " + k_Screen + "/AvatarSelect/NameField Alice", "click " + k_Screen + "/AvatarSelect/ConfirmButton");
		Assert.Equal(new[] { "-", "AI Player 2/1", "-", "Alice/0", "-", "-" }, Seats());
	}

	[Fact]
	public void ANamedHumanComesFromTheAvatarPickerAnEmptyNameIsIgnoredAndAHumanCanBeRenamed()
	{
		Open();
		// Hard takes seat 0, so the human will land on seat 1.
		Do("click " + k_Screen + "/Opponents/HardButton", "click " + k_Screen + "/Opponents/HumanButton");
		Assert.True(Object(k_Screen + "/AvatarSelect").activeSelf);
		Assert.False(Object(k_Screen + "/Opponents").activeSelf);
		// Confirming with an empty name seats nobody and leaves the picker open.
		Do("click " + k_Screen + "/AvatarSelect/ConfirmButton");
		Assert.Equal("-", SeatText(1));
		Assert.True(Object(k_Screen + "/AvatarSelect").activeSelf);

		Do("type " + k_Screen + "/AvatarSelect/NameField Alice", "toggle " + k_Screen + "/AvatarSelect/Avatar3", "click " + k_Screen + "/AvatarSelect/ConfirmButton");
		Assert.Equal("Alice/0", SeatText(1));
		Assert.Equal(3, Seat(1).m_avatar.GetIndex());
		Assert.False(Object(k_Screen + "/AvatarSelect").activeSelf);
		// Only a human seat gets a usable rename button.
		Assert.True(Get<Button>(k_Screen + "/Seats/Seat1/RenameButton").interactable);
		Assert.False(Get<Button>(k_Screen + "/Seats/Seat0/RenameButton").interactable);

		// The avatar toggle is cleared by hand, so the next check shows Rename restoring it from
		// the seat.
		Get<Toggle>(k_Screen + "/AvatarSelect/Avatar3").isOn = false;
		Do("click " + k_Screen + "/Seats/Seat1/RenameButton");
		Assert.Equal("Alice", Get<InputField>(k_Screen + "/AvatarSelect/NameField").text);
		Assert.True(Get<Toggle>(k_Screen + "/AvatarSelect/Avatar3").isOn);
		Do("type " + k_Screen + "/AvatarSelect/NameField Bob", "click " + k_Screen + "/AvatarSelect/ConfirmButton");
		// Renaming changes only the name; the seat and the AI beside it stay as they were.
		Assert.Equal(new[] { "AI Player 1/3", "Bob/0", "-", "-", "-", "-" }, Seats());
	}

	[Fact]
	public void BothExpansionsForceTheLongGameAndOnlyAnExpansionOpensTheSixthSeat()
	{
		OwnEverything();
		Open();
		// Six easy clicks fill only five seats while the sixth seat is hidden.
		for (int i = 0; i < 6; i++) Do("click " + k_Screen + "/Opponents/EasyButton");
		Assert.Equal("-", SeatText(5));
		Assert.False(Object(k_Screen + "/Seats/SixthSeatBase").activeSelf);

		// Undermountain alone shows the sixth seat but leaves the long game off; adding Skullport
		// turns it on.
		Do("toggle " + k_Screen + "/UndermountainToggle");
		Assert.True(Object(k_Screen + "/Seats/SixthSeatBase").activeSelf);
		Assert.False(Get<Toggle>(k_Screen + "/LongGameToggle").isOn);
		Do("toggle " + k_Screen + "/SkullportToggle");
		Assert.True(Get<Toggle>(k_Screen + "/LongGameToggle").isOn);
		// With only Skullport on, the long game can be turned off again.
		Do("toggle " + k_Screen + "/UndermountainToggle", "toggle " + k_Screen + "/LongGameToggle");
		Assert.False(Get<Toggle>(k_Screen + "/LongGameToggle").isOn);

		// Six players always play the long game.
		Do("click " + k_Screen + "/Opponents/EasyButton");
		// The sixth seat fills, named after seat 6, and the long game is forced on.
		Assert.Equal("AI Player 6/1", SeatText(5));
		Assert.True(Get<Toggle>(k_Screen + "/LongGameToggle").isOn);

		// Skullport off leaves no expansion: the sixth seat hides, its AI is removed and the long
		// game goes off.
		Do("toggle " + k_Screen + "/SkullportToggle");
		Assert.False(Object(k_Screen + "/Seats/SixthSeatBase").activeSelf);
		Assert.Equal("-", SeatText(5));
		Assert.False(Get<Toggle>(k_Screen + "/LongGameToggle").isOn);
	}

	[Fact]
	public void StartNeedsAtLeastTwoSeatsAndAHuman()
	{
		Open();
		GameObject start = Object(k_Screen + "/StartButton");
		Do("click " + k_Screen + "/Opponents/EasyButton");
		// One AI is not enough, and two AIs still lack a human.
		Assert.False(start.activeSelf);
		Do("click " + k_Screen + "/Opponents/MediumButton");
		Assert.False(start.activeSelf);
		// Two clicks cycle seat 1 from medium through hard to human.
		Do("click " + k_Screen + "/Seats/Seat1", "click " + k_Screen + "/Seats/Seat1");
		Assert.Equal("Human Player/0", SeatText(1));
		Assert.True(start.activeSelf);
		// One more click empties the seat, leaving one seat, so Start hides.
		Do("click " + k_Screen + "/Seats/Seat1");
		Assert.False(start.activeSelf);
	}

	[Fact]
	public void LocalProfilesAreKeptListedAndGreyedOutOnceSeated()
	{
		StartUp();
		ProfileManager profiles = GameObject.FindGameObjectWithTag("Screen Manager").GetComponent<ProfileManager>();
		// Both profiles are created and saved; Bob's keeps avatar 4.
		profiles.GetProfile("Alice");
		profiles.GetProfile("Bob").avatarIndex = 4;
		profiles.Save();
		// A new run reads them from the file.
		PlayerLoop.Reset();
		Program.Setup();
		Open();

		Transform rows = Object(k_Screen + "/Opponents/ProfileList/Content").transform;
		Assert.Equal(2, rows.childCount);
		GameObject alice = rows.GetChild(0).gameObject, bob = rows.GetChild(1).gameObject;
		// A click on a profile row seats it in the first empty seat and greys the row.
		PointerInput.Click(alice);
		PlayerLoop.RunFrame();
		Assert.Equal("Alice/0", SeatText(0));
		Assert.False(alice.GetComponent<Button>().interactable);
		Assert.True(bob.GetComponent<Button>().interactable);
		// A second click on the greyed row seats nobody.
		PointerInput.Click(alice);
		PlayerLoop.RunFrame();
		Assert.Equal("-", SeatText(1));

		// Dragging a row seats the profile on the chosen seat with its stored avatar.
		PointerInput.Drag(bob, Seat(3).gameObject);
		PlayerLoop.RunFrame();
		Assert.Equal("Bob/0", SeatText(3));
		Assert.Equal(4, Seat(3).m_avatar.GetIndex());
		Assert.False(bob.GetComponent<Button>().interactable);
		// Clicking the human seat cycles it to empty, which makes its profile row usable again.
		Do("click " + k_Screen + "/Seats/Seat0");
		Assert.True(alice.GetComponent<Button>().interactable);
	}

	[Fact]
	public void SeatsAndGameTypeAreStoredOnExitAndRestoredWithUnownedContentForcedOff()
	{
		OwnEverything();
		Open();
		Do("toggle " + k_Screen + "/UndermountainToggle", "click " + k_Screen + "/Opponents/HardButton");
		AddHuman("Alice");
		// Back stores the screen's state in PlayerPrefs per slot; the 0.8-second wait covers the
		// transition.
		Do("click " + k_Screen + "/BackButton", "wait 0.8");
		Assert.Equal(1, PlayerPrefs.GetInt("OfflineCreateGame_Undermountain"));
		Assert.Equal(3, PlayerPrefs.GetInt("OfflineCreateGame_Slot0_AI"));
		Assert.Equal("Alice", PlayerPrefs.GetString("OfflineCreateGame_Slot1_Name"));

		// Reopening restores the seats and the expansion toggle.
		Do("click /FrontEnd/MainMenu/Buttons/OfflineGamesButton");
		Assert.Equal(new[] { "AI Player 1/3", "Alice/0", "-", "-", "-", "-" }, Seats());
		Assert.True(Get<Toggle>(k_Screen + "/UndermountainToggle").isOn);

		Store.BillingService.ClearOwnedForTest();
		// Without ownership the seats come back, but Undermountain is forced off and locked, and
		// the long-game toggle is not interactable.
		Do("click " + k_Screen + "/BackButton", "wait 0.8", "click /FrontEnd/MainMenu/Buttons/OfflineGamesButton");
		Assert.Equal(new[] { "AI Player 1/3", "Alice/0", "-", "-", "-", "-" }, Seats());
		Toggle undermountain = Get<Toggle>(k_Screen + "/UndermountainToggle");
		Assert.False(undermountain.isOn);
		Assert.False(undermountain.interactable);
		Assert.True(Object(k_Screen + "/UndermountainLock").activeSelf);
		Assert.False(Get<Toggle>(k_Screen + "/LongGameToggle").interactable);
	}

	[Fact]
	public void CreateGameSetsTheSaveFilesAndHandsTheSeatsToTheEngine()
	{
		Open();
		Do("click " + k_Screen + "/Opponents/HardButton");
		AddHuman("Alice");
		AddHuman("Bob");
		// Start picks slot 0's file names and hands the seats to the engine before the scene
		// changes.
		Do("click " + k_Screen + "/StartButton", "frames 3");
		Assert.Equal(UIC_OfflineGameList.GetShortFileName(0), ScreenManager.s_shortFilename);
		Assert.Equal(UIC_OfflineGameList.GetFullFileName(0), ScreenManager.s_fullFilename);
		// The engine's players: the seats' names, the seat index as faction, the AI's level; two humans play hotseat.
		Assert.Equal(new[] { "AI Player 1/0/3", "Alice/1/0", "Bob/2/0" }, Enumerable.Range(1, 3).Select(player =>
			State(player).displayName + "/" + State(player).playerFaction + "/" + State<GamePlayerAIState>(WaterdeepLib.GetGamePlayerAIState, player).isAIPlayer));
		Assert.True(WaterdeepLib.GetIsHotseatGame());
		// The game scene, index 2, loads within five seconds.
		Assert.True(RunUntil(() => SceneManager.GetActiveScene().buildIndex == 2, 5));
	}

	[Fact]
	public void CreateGameRefusesAGameTypeThatIsNotOwnedUntilATestsPurchaseUnlocksIt()
	{
		Open();
		Do("click " + k_Screen + "/Opponents/EasyButton");
		AddHuman("Alice");
		Toggle longGame = Get<Toggle>(k_Screen + "/LongGameToggle");
		Assert.False(longGame.interactable);
		// The toggle is locked without ownership, so it is set directly, going round the UI.
		longGame.isOn = true;
		Do("click " + k_Screen + "/StartButton");
		// Start refuses: no save file name is set, and StartGame never appears in the captured
		// output.
		Assert.Equal("", ScreenManager.s_shortFilename);
		Assert.DoesNotContain("StartGame", Log);

		Store.BillingService.MarkOwnedForTest(InAppPurchaseWrapper.k_longGameID);
		// With the item marked owned, the same Start goes ahead.
		Do("click " + k_Screen + "/StartButton");
		Assert.Equal(UIC_OfflineGameList.GetShortFileName(0), ScreenManager.s_shortFilename);
	}

	[Fact]
	public void CreateGameDoesNothingWhenEverySaveSlotIsInUseUntilASaveIsDeletedFromTheList()
	{
		// Each free slot gets a round-2 short save and an empty full save until GetEmptySlot
		// reports none (below 0).
		for (int slot = 0; UIC_OfflineGameList.GetEmptySlot() >= 0; slot++)
		{
			using (FileStream file = File.Create(UIC_OfflineGameList.GetShortFileName(slot)))
				new BinaryFormatter().Serialize(file, new ShortSaveStruct { roundNumber = 2 });
			File.WriteAllText(UIC_OfflineGameList.GetFullFileName(slot), "");
		}
		Open();
		Do("click " + k_Screen + "/Opponents/EasyButton");
		AddHuman("Alice");
		Do("click " + k_Screen + "/StartButton");
		Assert.Equal("", ScreenManager.s_shortFilename);
		Assert.DoesNotContain("StartGame", Log);

		// The list then holds ten games, one per used slot.
		Assert.Equal(10, Object(k_Screen + "/GameList/Content").transform.childCount);
		// Deleting game 3 removes its row and both of its files, so the next Start takes slot 3.
		Do("click " + k_Screen + "/GameList/Content/Game3/DeleteButton");
		Assert.Null(Object(k_Screen + "/GameList/Content/Game3"));
		Assert.False(File.Exists(UIC_OfflineGameList.GetShortFileName(3)) || File.Exists(UIC_OfflineGameList.GetFullFileName(3)));
		Do("click " + k_Screen + "/StartButton");
		Assert.Equal(UIC_OfflineGameList.GetShortFileName(3), ScreenManager.s_shortFilename);
	}
}
