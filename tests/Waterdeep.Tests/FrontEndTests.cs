/*
 * Drives the front-end menu scene through the shared host harness. Each test starts up, feeds
 * scripted clicks, toggles and waits, and then checks several kinds of state: which objects are
 * active, whether CanvasGroups take input, animator parameters, the selected UI object and the
 * captured log. The cases cover the saved theme choice, opening and closing the extras panel,
 * loading a level by build index, quitting, the website button and the rulebook page toggles.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using Xunit;

public class FrontEndTests : HostTest
{
	[Theory]
	[InlineData(1, "Dark", "Classic")]
	[InlineData(5, "Classic", "Dark")]
	public void StartupFrameKeepsOnlyTheSavedThemesNodesAndFallsBackToTheFirst(int saved, string shown, string hidden)
	{
		// The preference is written before StartUp so that the first frame reads it. The row with
		// 5 expects the Classic nodes, which is the fallback case; the row with 1 expects Dark.
		PlayerPrefs.SetInt(FrontEndScene.k_ThemeKey, saved);
		StartUp();
		Assert.True(Object("/FrontEnd/Background_" + shown).activeSelf);
		Assert.True(Object("/FrontEnd/Logo_" + shown).activeSelf);
		Assert.False(Object("/FrontEnd/Background_" + hidden).activeSelf);
		Assert.False(Object("/FrontEnd/Logo_" + hidden).activeSelf);
	}

	[Fact]
	public void ExtrasPanelOpensAndClosesThroughMenuManagerAndMenuTransition()
	{
		StartUp();
		Assert.False(Object("/FrontEnd/MainMenu/Extras").activeSelf);
		Assert.True(Get<CanvasGroup>("/FrontEnd/MainMenu/Buttons").interactable);

		// While Extras is open, the main buttons' CanvasGroup stops taking input. The QuitButton
		// click just after proves this by leaving quitRequested false.
		Do("click /FrontEnd/MainMenu/Buttons/ExtrasButton");
		Assert.True(Object("/FrontEnd/MainMenu/Extras").activeSelf);
		Assert.False(Get<Animator>("/FrontEnd/MainMenu/Extras").GetBool("isHidden"));
		Assert.Same(Object("/FrontEnd/MainMenu/Extras/WebsiteButton"), EventSystem.current.currentSelectedGameObject);
		Assert.True(Get<CanvasGroup>("/FrontEnd/MainMenu/Extras").interactable);
		Assert.False(Get<CanvasGroup>("/FrontEnd/MainMenu/Buttons").interactable);
		Do("click /FrontEnd/MainMenu/Buttons/QuitButton");
		Assert.False(PlayerLoop.quitRequested);

		// The close completes only after the hide animation. At 0.7 s Extras is still active and
		// the buttons are still locked. By 0.8 s Extras is deactivated and the buttons take input
		// again.
		Do("click /FrontEnd/MainMenu/Extras/BackButton", "wait 0.7");
		Assert.True(Object("/FrontEnd/MainMenu/Extras").activeSelf);
		Assert.False(Get<CanvasGroup>("/FrontEnd/MainMenu/Buttons").interactable);
		Do("wait 0.1");
		Assert.False(Object("/FrontEnd/MainMenu/Extras").activeSelf);
		Assert.True(Get<CanvasGroup>("/FrontEnd/MainMenu/Buttons").interactable);
	}

	[Fact]
	public void GoToLevelLoadsTheGameSceneByBuildIndexAndKeepsTheStartupObjects()
	{
		StartUp();
		GameObject kept = Object("/ResourceManager - Startup");
		GameObject menus = Object("/FrontEnd");
		// A bare GameObject with GoToLevel added at runtime is enough to load a level; levelToLoad
		// is a build index, here 2.
		GoToLevel level = new GameObject("Level").AddComponent<GoToLevel>();
		level.levelToLoad = 2;
		level.LoadLevel();
		// One frame completes the scene switch. The front-end root is destroyed, so Unity's
		// overloaded == reports it as null, while the startup resource manager survives as the
		// very same object.
		PlayerLoop.RunFrame();
		Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(GameObject.Find("/WaterdeepGame"));
		Assert.True(menus == null);
		Assert.Same(kept, GameObject.Find("/ResourceManager - Startup"));
	}

	[Fact]
	public void QuitButtonQuitsTheApplication()
	{
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/QuitButton");
		Assert.True(PlayerLoop.quitRequested);
	}

	[Fact]
	public void WebsiteButtonOpensItsAddressAndAnEmptyAddressNothing()
	{
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/ExtrasButton");
		Do("click /FrontEnd/MainMenu/Extras/WebsiteButton");
		Assert.Contains("OpenURL: https://www.example.com/", Log);
		// With URL cleared, the second click opens nothing, so the log still holds exactly one
		// OpenURL line.
		Get<URLButton>("/FrontEnd/MainMenu/Extras/WebsiteButton").URL = "";
		Do("click /FrontEnd/MainMenu/Extras/WebsiteButton");
		Assert.Single(Regex.Matches(Log, "OpenURL"));
	}

	[Fact]
	public void RulebookPageFollowsTheOneToggleThatIsOn()
	{
		StartUp();
		// The page is set to 3 beforehand so that opening the rulebook can be seen to reset it to
		// 0.
		Get<Animator>("/FrontEnd/Rulebook/Pages").SetInteger("Page", 3);
		Do("click /FrontEnd/MainMenu/Buttons/RulebookButton");
		Animator pages = Get<Animator>("/FrontEnd/Rulebook/Pages");
		Assert.Equal(0, pages.GetInteger("Page"));
		// Going by the test's name, the page follows whichever single toggle is on. The trace
		// expects Page3 to change nothing both times it is toggled, and Page1 to give page 2.
		Do("toggle /FrontEnd/Rulebook/Page3");
		Assert.Equal(0, pages.GetInteger("Page"));
		Do("toggle /FrontEnd/Rulebook/Page1");
		Assert.Equal(2, pages.GetInteger("Page"));
		Do("toggle /FrontEnd/Rulebook/Page3");
		Assert.Equal(2, pages.GetInteger("Page"));
	}
}
