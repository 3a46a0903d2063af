/*
 * Covers the card gallery and the in-app store screens of the front end. Gallery tests open the
 * gallery from the main menu and let ten frames pass. They then read which card clone sits under
 * each of seven ring nodes, the info-box text, and the animator integers for node positions and
 * background index. Store tests check the package price and description texts and the result of a
 * Buy click through Store.BillingService. They also check the scenario flags that ownership
 * produces and how an owned package enables its toggle on the offline-games screen.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class GalleryAndStoreTests : HostTest
{
	const string k_Gallery = "/FrontEnd/CardGallery";
	const string k_Store = "/FrontEnd/Store";

	/// <summary>
	/// The info box names the card in the node at animator position 4; at start that is Node3,
	/// holding Faction_KS.
	/// </summary>
	static string InfoText() { return Get<Text>(k_Gallery + "/InfoBox/Text").text; }

	static void OpenGallery()
	{
		StartUp();
		// Ten frames pass after the click so that the ring is filled before any node is read.
		Do("click /FrontEnd/MainMenu/Buttons/CardGalleryButton", "frames 10");
	}

	[Fact]
	public void TheGalleryTurnsLeftAndRightOverItsRingOfSeven()
	{
		OpenGallery();
		Assert.Equal("Factions", Get<Text>(k_Gallery + "/LowerText").text);
		// Five factions belong to every set; the ring of seven repeats them.
		string[] shown = new string[7];
		// Each node holds one instantiated card as child 0, which is why the names compared below
		// carry the "(Clone)" suffix.
		for (int i = 0; i < 7; i++) shown[i] = Object(k_Gallery + "/Ring/Node" + i).transform.GetChild(0).name;
		Assert.Equal(new[] { "Faction_SS(Clone)", "Faction_HP(Clone)", "Faction_RS(Clone)", "Faction_KS(Clone)", "Faction_CG(Clone)", "Faction_SS(Clone)", "Faction_HP(Clone)" }, shown);
		Assert.Equal("About Faction_KS", InfoText());
		Assert.Equal(4, Get<Animator>(k_Gallery + "/Ring/Node3").GetInteger("Position"));

		// A left turn moves position 4 from Node3 to Node4, so the info box describes Node4's card
		// and Node0 wraps round to position 7. Two right turns then go back past Node3 to Node2's
		// card, Faction_RS, with background index 4.
		Do("click " + k_Gallery + "/LeftButton");
		Assert.Equal("About Faction_CG", InfoText());
		Assert.Equal(7, Get<Animator>(k_Gallery + "/Ring/Node0").GetInteger("Position"));
		Assert.Equal(4, Get<Animator>(k_Gallery + "/Ring/Node4").GetInteger("Position"));
		Do("click " + k_Gallery + "/RightButton", "click " + k_Gallery + "/RightButton");
		Assert.Equal("About Faction_RS", InfoText());
		Assert.Equal(4, Get<Animator>(k_Gallery + "/Background").GetInteger("BG_Index"));
	}

	[Fact]
	public void TheListIsRebuiltOnlyForOneSetAndOneTypeAndACardThatFailsToLoadIsSkipped()
	{
		OpenGallery();
		// Turning quests on leaves two types chosen, so the faction list stays. Only once factions
		// are switched off is the list rebuilt as quests.
		Do("toggle " + k_Gallery + "/QuestToggle", "frames 10");
		Assert.Equal("Factions", Get<Text>(k_Gallery + "/LowerText").text);
		Do("toggle " + k_Gallery + "/FactionToggle", "frames 10");
		Assert.Equal("Quests", Get<Text>(k_Gallery + "/LowerText").text);
		// The quest whose asset is missing is logged as a warning and left out, and the list is
		// still built from the remaining quests.
		Assert.Contains("Warning: CardGallery: Unable to get card: Cards/Quest/" + Assets.k_MissingCard, Log);
		Assert.Equal("About Quest_1", InfoText());
		Do("click " + k_Gallery + "/LeftButton");
		Assert.Equal("About Quest_2", InfoText());

		// With both sets on, the list is not rebuilt and the info stays on Quest_2. Turning the
		// base set off leaves a single set again, and the rebuilt list shows Quest_3.
		Do("toggle " + k_Gallery + "/SkullportToggle", "frames 10");
		Assert.Equal("About Quest_2", InfoText());
		Do("toggle " + k_Gallery + "/BaseToggle", "frames 10");
		Assert.Equal("About Quest_3", InfoText());
	}

	[Fact]
	public void LeavingTheGalleryUnloadsItsCardsAndEnteredAgainWithTwoTypesChosenItLoadsNoneAndDoesNotTurn()
	{
		OpenGallery();
		Assert.Equal(1, Object(k_Gallery + "/Ring/Node3").transform.childCount);
		// Quests are left chosen alongside factions, and the 0.8 s wait outlasts the close, after
		// which all seven nodes are empty.
		Do("toggle " + k_Gallery + "/QuestToggle", "click " + k_Gallery + "/BackButton", "wait 0.8");
		for (int i = 0; i < 7; i++) Assert.Equal(0, Object(k_Gallery + "/Ring/Node" + i).transform.childCount);

		// On reopening with two types chosen, no card is loaded, and the left and right clicks put
		// nothing into any node.
		Do("click /FrontEnd/MainMenu/Buttons/CardGalleryButton", "frames 10", "click " + k_Gallery + "/LeftButton", "click " + k_Gallery + "/RightButton");
		for (int i = 0; i < 7; i++) Assert.Equal(0, Object(k_Gallery + "/Ring/Node" + i).transform.childCount);
	}

	[Fact]
	public void TheStoreShowsEachPackagesPriceAndDescriptionAndAPurchaseIsNotCompleted()
	{
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/StoreButton");
		Assert.Equal("$1.99", Get<Text>(k_Store + "/LongGame/Cost").text);
		Assert.Equal("$4.99", Get<Text>(k_Store + "/Undermountain/Cost").text);
		Assert.StartsWith("Skullport", Get<Text>(k_Store + "/Skullport/Description").text);
		Assert.False(Object(k_Store + "/RestoreButton").activeSelf);

		// Two frames after Buy, the purchase is logged as not completed. The price text stays as
		// it was and no scenario flag is set.
		Do("click " + k_Store + "/Undermountain/BuyButton", "frames 2");
		Assert.Contains("the purchase of " + InAppPurchaseWrapper.k_undermountainID + " was not completed", Log);
		Assert.Equal("$4.99", Get<Text>(k_Store + "/Undermountain/Cost").text);
		// With nothing owned, GetAvailableScenarioFlags gives 0, and restoring purchases reports
		// that none were restored.
		Assert.Equal(0u, Get<InAppPurchaseWrapper>("/IAP Manager").GetAvailableScenarioFlags());
		Get<UI_InAppPurchaseMenu>(k_Store).OnRestorePurchasesPressed();
		Assert.Contains("0 purchases restored", Log);
	}

	[Fact]
	public void AnOwnedPackageShowsOwnedAndUnlocksItsGameType()
	{
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/StoreButton");
		// The package is marked owned after the store has opened. One frame later its row shows
		// Owned and its Buy button is locked, while the other rows stay buyable and the flags read
		// 8.
		Store.BillingService.MarkOwnedForTest(InAppPurchaseWrapper.k_skullportID);
		Do("frames 1");
		Assert.Equal("Owned", Get<Text>(k_Store + "/Skullport/Cost").text);
		Assert.False(Get<Button>(k_Store + "/Skullport/BuyButton").interactable);
		Assert.True(Get<Button>(k_Store + "/LongGame/BuyButton").interactable);
		Assert.Equal(8u, Get<InAppPurchaseWrapper>("/IAP Manager").GetAvailableScenarioFlags());

		// Once the store has closed, the offline-games screen enables the toggle for the owned
		// package's game type and keeps the unowned one disabled.
		Do("click " + k_Store + "/BackButton", "wait 0.8", "click /FrontEnd/MainMenu/Buttons/OfflineGamesButton");
		Assert.True(Get<Toggle>("/FrontEnd/OfflineGames/SkullportToggle").interactable);
		Assert.False(Get<Toggle>("/FrontEnd/OfflineGames/UndermountainToggle").interactable);
	}
}
