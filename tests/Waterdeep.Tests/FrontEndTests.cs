using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class FrontEndTests : HostTest
{
	[Theory]
	[InlineData(1, "Dark", "Classic")]
	[InlineData(5, "Classic", "Dark")]
	public void StartupFrameKeepsOnlyTheSavedThemesNodesAndFallsBackToTheFirst(int saved, string shown, string hidden)
	{
		PlayerPrefs.SetInt(FrontEndScene.k_ThemeKey, saved);
		Load(0);
		Assert.True(Object("/FrontEnd/MainMenu/Background_" + shown).activeSelf);
		Assert.True(Object("/FrontEnd/MainMenu/Logo_" + shown).activeSelf);
		Assert.False(Object("/FrontEnd/MainMenu/Background_" + hidden).activeSelf);
		Assert.False(Object("/FrontEnd/MainMenu/Logo_" + hidden).activeSelf);
	}

	[Fact]
	public void RulebookScreenOpensAndClosesThroughMenuManagerAndMenuTransition()
	{
		Load(0);
		Assert.False(Object("/FrontEnd/Rulebook").activeSelf);
		Assert.True(Get<CanvasGroup>("/FrontEnd/MainMenu").interactable);
		Get<Animator>("/FrontEnd/Rulebook/Pages").SetInteger("Page", 3);

		Do("click /FrontEnd/MainMenu/RulebookButton");
		Assert.True(Object("/FrontEnd/Rulebook").activeSelf);
		Assert.False(Get<Animator>("/FrontEnd/Rulebook").GetBool("isHidden"));
		Assert.Equal(0, Get<Animator>("/FrontEnd/Rulebook/Pages").GetInteger("Page"));
		Assert.True(Get<CanvasGroup>("/FrontEnd/Rulebook").interactable);
		Assert.False(Get<CanvasGroup>("/FrontEnd/MainMenu").interactable);
		Do("click /FrontEnd/MainMenu/QuitButton");
		Assert.False(PlayerLoop.quitRequested);

		Do("click /FrontEnd/Rulebook/BackButton", "wait 0.7");
		Assert.True(Object("/FrontEnd/Rulebook").activeSelf);
		Assert.False(Get<CanvasGroup>("/FrontEnd/MainMenu").interactable);
		Do("wait 0.1");
		Assert.False(Object("/FrontEnd/Rulebook").activeSelf);
		Assert.True(Get<CanvasGroup>("/FrontEnd/MainMenu").interactable);
	}

	[Fact]
	public void PlayLoadsTheNextSceneAndKeepsTheStartupObjects()
	{
		Load(0);
		GameObject kept = Object("/ResourceManager - Startup");
		GameObject menus = Object("/FrontEnd");
		Do("click /FrontEnd/MainMenu/PlayButton");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.NotNull(GameObject.Find("/Level/Title"));
		Assert.True(menus == null);
		Assert.Same(kept, GameObject.Find("/ResourceManager - Startup"));
	}

	[Fact]
	public void QuitButtonQuitsTheApplication()
	{
		Load(0);
		Do("click /FrontEnd/MainMenu/QuitButton");
		Assert.True(PlayerLoop.quitRequested);
	}

	[Fact]
	public void WebsiteButtonOpensItsAddressAndAnEmptyAddressNothing()
	{
		Load(0);
		Do("click /FrontEnd/MainMenu/WebsiteButton");
		Assert.Contains("OpenURL: https://www.example.com/", Log);
		Get<URLButton>("/FrontEnd/MainMenu/WebsiteButton").URL = "";
		Do("click /FrontEnd/MainMenu/WebsiteButton");
		Assert.Single(Regex.Matches(Log, "OpenURL"));
	}

	[Fact]
	public void RulebookPageFollowsTheOneToggleThatIsOn()
	{
		Load(0);
		Do("click /FrontEnd/MainMenu/RulebookButton");
		Animator pages = Get<Animator>("/FrontEnd/Rulebook/Pages");
		Do("toggle /FrontEnd/Rulebook/Page3");
		Assert.Equal(0, pages.GetInteger("Page"));
		Do("toggle /FrontEnd/Rulebook/Page1");
		Assert.Equal(2, pages.GetInteger("Page"));
		Do("toggle /FrontEnd/Rulebook/Page3");
		Assert.Equal(2, pages.GetInteger("Page"));
	}
}
