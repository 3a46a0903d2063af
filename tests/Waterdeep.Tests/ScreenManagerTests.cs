/*
 * Drives the front end through HostTest's loader and player loop and checks the screen stack as a
 * player sees it. The logo hands over to the front end scene, buttons push screens, and the back
 * button or PopScene pops them. Each screen shows the variant for the saved theme. A screen counts
 * as shown only when its object is active and its Classic animator is not hidden, so a screen
 * still animating out fails the check. Waits of 0.7 and 0.8 seconds pin the moment a left screen
 * is deactivated.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class ScreenManagerTests : HostTest
{
	/// <summary>
	/// Both parts must hold, so a screen that is active but animating out is not counted as shown.
	/// </summary>
	static bool Shown(string screen) { return Object(screen).activeSelf && !Object(screen + "/Classic").GetComponent<Animator>().GetBool("isHidden"); }

	[Fact]
	public void TheLogoAnimationsEndActivatesTheFrontEndLoadedBehindIt()
	{
		Load(0);
		PlayerLoop.RunFor(1f);
		Assert.Null(Object("/FrontEnd"));
		// Until the logo animation is marked complete, the front end stays unloaded and only the
		// loading screen is active.
		Assert.True(Object("/LoadLevelSplashScreen/LoadingScreen").activeSelf);

		Get<LogoSplashScreen>("/Logo").SetAnimationComplete();
		// Two frames after the logo completes, the front end scene is active and the logo and
		// loading screen are gone.
		PlayerLoop.RunFrames(2);
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.Null(Object("/Logo"));
		Assert.True(Shown("/FrontEnd/MainMenu"));
		Assert.False(Object("/FrontEnd/OfflineGames").activeSelf);
		Assert.False(Object("/LoadLevelSplashScreen/LoadingScreen").activeSelf);
		Assert.NotNull(GameObject.FindGameObjectWithTag("Screen Manager").GetComponent<ProfileManager>());
		Assert.NotNull(GameObject.FindGameObjectWithTag("IAP Manager"));
	}

	[Fact]
	public void ScreensSwitchThroughTheStackAndAreEnteredAndLeft()
	{
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/OfflineGamesButton");
		Assert.True(Shown("/FrontEnd/OfflineGames"));
		Assert.False(Object("/FrontEnd/OfflineGames/AvatarSelect").activeSelf);
		Assert.True(Get<Animator>("/FrontEnd/MainMenu/Classic").GetBool("isHidden"));
		Assert.False(Get<CanvasGroup>("/FrontEnd/MainMenu").interactable);
		// The main menu stays active through 0.7 s and is off by 0.8 s, so its hide animation runs
		// before it is deactivated.
		Do("wait 0.7");
		Assert.True(Object("/FrontEnd/MainMenu").activeSelf);
		Do("wait 0.1");
		Assert.False(Object("/FrontEnd/MainMenu").activeSelf);

		// The long-game key is written when the offline games screen is left, not when it is
		// entered.
		Assert.False(PlayerPrefs.HasKey("OfflineCreateGame_LongGame"));
		Do("click /FrontEnd/OfflineGames/BackButton");
		Assert.True(Shown("/FrontEnd/MainMenu"));
		Do("wait 0.8");
		Assert.False(Object("/FrontEnd/OfflineGames").activeSelf);
		Assert.True(PlayerPrefs.HasKey("OfflineCreateGame_LongGame"));

		// The first screen is never popped.
		ScreenManager.instance.PopScene();
		Do("wait 0.8");
		Assert.True(Shown("/FrontEnd/MainMenu"));
	}

	[Theory]
	[InlineData(1, "Dark", "Classic", 1)]
	[InlineData(7, "Classic", "Dark", 0)]
	public void EachScreenAnimatesWithTheSavedThemeAndAThemePastTheLastFallsBackToTheFirst(int saved, string shown, string hidden, int stored)
	{
		// A saved 1 keeps Dark and stays 1; a saved 7 has no theme, so Classic is shown and the
		// key is rewritten to 0.
		PlayerPrefs.SetInt(FrontEndScene.k_ThemeKey, saved);
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/CardGalleryButton");
		Assert.True(Object("/FrontEnd/CardGallery/" + shown).activeSelf);
		Assert.False(Object("/FrontEnd/CardGallery/" + hidden).activeSelf);
		Assert.False(Get<Animator>("/FrontEnd/CardGallery/" + shown).GetBool("isHidden"));
		Assert.Equal(stored, PlayerPrefs.GetInt(FrontEndScene.k_ThemeKey));
	}

	[Fact]
	public void WithoutAScreenManagerAScreenLogsAndRegistersNothing()
	{
		PlayerLoop.Build(FrontEndScene.Build);
		// Without a screen manager nothing is registered or hidden, and only the logged message
		// tells of it.
		Assert.Contains("RegisterMenu::Awake() - Could not find scene manager!", Log);
		// Nothing hid the screens: each is still as the scene made it.
		Assert.True(Object("/FrontEnd/CardGallery").activeSelf);
		Assert.True(Object("/FrontEnd/Rulebook").activeSelf);
	}

	[Theory]
	[InlineData("Offline Games", "/FrontEnd/OfflineGames")]
	[InlineData("Tutorials", "/FrontEnd/Tutorials")]
	[InlineData("No Such Screen", "/FrontEnd/MainMenu")]
	public void LeavingAGameOpensTheStartScreenOrTheFirstWhenNoneHasThatName(string startScreen, string opened)
	{
		StartUp();
		// Loads build index 2 so the return to the front end is a real scene change, checked below
		// by build index 1.
		Load(2);
		// The start screen is matched by name; an unknown name falls back to the main menu.
		ScreenManager.s_onStartScreen = startScreen;
		ScreenManager.instance.GoToFrontEndScreens(false);
		Do("frames 2");
		Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
		Assert.True(Shown(opened));
		// Above the first screen, so going back leads to the main menu.
		ScreenManager.instance.PopScene();
		Do("wait 0.8");
		Assert.True(Shown("/FrontEnd/MainMenu"));
	}
}
