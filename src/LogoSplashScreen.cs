/*
 * Relays the end of the logo animation to the linked load-level screen's TriggerSceneActivation.
 */
using UnityEngine;

public class LogoSplashScreen : MonoBehaviour
{
	public LoadLevelSplashScreen m_loadLevelSplashScreen;

	public void SetAnimationComplete()
	{
		m_loadLevelSplashScreen.TriggerSceneActivation();
	}

	public void UnityEditorSetAnimationComplete()
	{
	}
}
