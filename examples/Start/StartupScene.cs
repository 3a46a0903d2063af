using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start-up scene (build index 0): the objects kept for the whole run (screen manager with the profiles,
/// avatars, achievements and audio settings; resource manager; in-app purchases; platform; the network client; loading splash), and the
/// logo, whose animation end lets the front end, loaded behind it, appear.
/// </summary>
public static class StartupScene
{
	public const string k_Name = "Startup";
	public const float k_LogoLength = 2f;

	public static void Build()
	{
		// Boots the native engine in its Awake, before any Start uses it.
		new GameObject("FirstStartup", typeof(FirstStartup));

		GameObject screens = new GameObject("ScreenManager - Startup", typeof(ScreenManager), typeof(ProfileManager), typeof(AvatarManager),
			typeof(AchievementManagerWrapper), typeof(AudioSettingsHandler), typeof(AudioSource), typeof(DontDestroyOnLoad));
		screens.tag = "Screen Manager";
		AudioSettingsHandler audio = screens.GetComponent<AudioSettingsHandler>();
		audio.m_toggleSound = screens.GetComponent<AudioSource>();
		audio.m_toggleSound.clip = new AudioClip { name = "Toggle" };
		screens.GetComponent<ScreenManager>().m_audioHandler = audio;
		// The music source plays the end of game's music.
		GameObject music = new GameObject("Music", typeof(AudioSource));
		music.transform.SetParent(screens.transform, false);
		audio.m_musicSources = new[] { music.GetComponent<AudioSource>() };
		audio.m_winMusic = new AudioClip { name = "WinMusic" };
		audio.m_loseMusic = new AudioClip { name = "LoseMusic" };
		screens.GetComponent<AvatarManager>().m_avatarCount = FrontEndScreens.k_AvatarCount;

		new GameObject("ResourceManager - Startup", typeof(ResourceManager), typeof(DontDestroyOnLoad));
		new GameObject("IAP Manager", typeof(InAppPurchaseWrapper), typeof(DontDestroyOnLoad)).tag = "IAP Manager";
		new GameObject("PlatformManager", typeof(PlatformManager), typeof(DontDestroyOnLoad));
		new GameObject("Network", typeof(Network), typeof(DontDestroyOnLoad));

		GameObject splash = SceneKit.UI("LoadLevelSplashScreen", null, typeof(Canvas), typeof(LoadLevelSplashScreen), typeof(DontDestroyOnLoad));
		LoadLevelSplashScreen loading = splash.GetComponent<LoadLevelSplashScreen>();
		loading.m_loadingScreen = SceneKit.UI("LoadingScreen", splash);
		loading.m_progressBar = SceneKit.Image("Progress", loading.m_loadingScreen, Color.white);
		loading.m_loadingText = SceneKit.Label("Text", loading.m_loadingScreen, "");

		GameObject logo = SceneKit.UI("Logo", null, typeof(Canvas), typeof(Image), typeof(LogoSplashScreen), typeof(LogoAnimation));
		logo.GetComponent<LogoSplashScreen>().m_loadLevelSplashScreen = loading;
	}
}

/// <summary>
/// The host's stand-in for the logo's animation clip: it plays for its length, then fires the clip's end event
/// (LogoSplashScreen.SetAnimationComplete), as the animation event would.
/// </summary>
public class LogoAnimation : MonoBehaviour
{
	public float m_length = StartupScene.k_LogoLength;

	void Start()
	{
		StartCoroutine(Play());
	}

	IEnumerator Play()
	{
		yield return new WaitForSeconds(m_length);
		GetComponent<LogoSplashScreen>().SetAnimationComplete();
	}
}
