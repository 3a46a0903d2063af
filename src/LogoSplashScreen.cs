using System.Runtime.CompilerServices;
using UnityEngine;

public class LogoSplashScreen : MonoBehaviour
{
	public LoadLevelSplashScreen m_loadLevelSplashScreen;

	public LogoSplashScreen()
	{
	}

	/// <summary>
	/// Called when the logo animation ends; starts the loaded scene.
	/// </summary>
	public void SetAnimationComplete()
	{
		m_loadLevelSplashScreen.TriggerSceneActivation();
	}

	public void UnityEditorSetAnimationComplete()
	{
	}
}
