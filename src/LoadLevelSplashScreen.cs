using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The loading screen: loads a scene asynchronously and stays up until every load stage is complete. Stage 0 is
/// the scene itself; later stages are marked by the loaded scene (the game marks stage 1 once its board is
/// rebuilt). At start-up the front end loads behind the logo and is only activated by TriggerSceneActivation.
/// It also shows the notice of a lost connection during an online game. Its object is kept across scenes.
/// </summary>
public class LoadLevelSplashScreen : MonoBehaviour
{
	public static LoadLevelSplashScreen instance;

	public GameObject m_loadingScreen;

	public Image m_progressBar;

	public Text m_loadingText;

	public GameObject m_networkDisconnectPopup;

	private AsyncOperation m_loadOperation;
	private bool m_bActivationAllowed = true;
	private bool[] m_stagesComplete = new bool[0];

	private bool m_bIgnoreNextNetworkDisconnect;
	private bool m_bNetworkDisconnectShowing;

	private void Awake()
	{
		instance = this;
		if (m_loadingScreen != null)
		{
			m_loadingScreen.SetActive(false);
		}
		if (m_networkDisconnectPopup != null)
		{
			m_networkDisconnectPopup.SetActive(false);
		}
	}

	/// <summary>
	/// Loads the scene with that build index in stageCount stages. With bHoldActivation the loaded scene waits for
	/// TriggerSceneActivation. onLoaded runs once the scene is active.
	/// </summary>
	public void LoadLevel(int sceneIndex, int stageCount, bool bHoldActivation, bool bShowLoadingScreen, string message, System.Action onLoaded)
	{
		m_stagesComplete = new bool[System.Math.Max(1, stageCount)];
		m_bActivationAllowed = !bHoldActivation;
		if (m_loadingScreen != null)
		{
			m_loadingScreen.SetActive(bShowLoadingScreen);
		}
		if (m_loadingText != null)
		{
			m_loadingText.text = message;
		}
		SetProgressDisplay(0f, 0);
		StartCoroutine(LoadScene(sceneIndex, onLoaded));
	}

	private IEnumerator LoadScene(int sceneIndex, System.Action onLoaded)
	{
		m_loadOperation = SceneManager.LoadSceneAsync(sceneIndex);
		if (m_loadOperation == null)
		{
			yield break;
		}
		m_loadOperation.allowSceneActivation = m_bActivationAllowed;
		while (!m_loadOperation.isDone)
		{
			SetProgressDisplay(m_loadOperation.progress, 0);
			yield return null;
		}
		m_loadOperation = null;
		MarkLoadComplete(0);
		if (onLoaded != null)
		{
			onLoaded();
		}
	}

	/// <summary>
	/// Lets a held scene load activate (called when the logo animation ends).
	/// </summary>
	public void TriggerSceneActivation()
	{
		m_bActivationAllowed = true;
		if (m_loadOperation != null)
		{
			m_loadOperation.allowSceneActivation = true;
		}
	}

	/// <summary>
	/// Shows the progress (0 to 1) of one stage within the whole load.
	/// </summary>
	public void SetProgressDisplay(float progress, int stage)
	{
		if (m_progressBar != null)
		{
			m_progressBar.fillAmount = (Mathf.Min(stage, m_stagesComplete.Length) + Mathf.Clamp(progress, 0f, 1f)) / m_stagesComplete.Length;
		}
	}

	/// <summary>
	/// Marks a stage done; the loading screen goes away when all are.
	/// </summary>
	public void MarkLoadComplete(int stage)
	{
		if (stage >= 0 && stage < m_stagesComplete.Length)
		{
			m_stagesComplete[stage] = true;
		}
		if (IsLoadSequenceComplete() && m_loadingScreen != null)
		{
			m_loadingScreen.SetActive(false);
		}
	}

	public bool IsLoadSequenceComplete()
	{
		foreach (bool bComplete in m_stagesComplete)
		{
			if (!bComplete)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// The next lost connection is expected (the client disconnects on purpose) and shows no notice.
	/// </summary>
	public void SetIgnoreNextNetworkDisconnect()
	{
		m_bIgnoreNextNetworkDisconnect = true;
	}

	/// <summary>
	/// Called by Network when the connection to the server is lost during an online game.
	/// </summary>
	public void ShowNetworkDisconnect()
	{
		if (m_bIgnoreNextNetworkDisconnect)
		{
			m_bIgnoreNextNetworkDisconnect = false;
			return;
		}
		m_bNetworkDisconnectShowing = true;
		if (m_networkDisconnectPopup != null)
		{
			m_networkDisconnectPopup.SetActive(true);
		}
	}

	public bool IsNetworkDisconnectShowing()
	{
		return m_bNetworkDisconnectShowing;
	}

	/// <summary>
	/// The notice's button: leaves the online game for the "Connecting" screen, which logs in again.
	/// </summary>
	public void OnNetworkDisconnectConfirmPressed()
	{
		m_bNetworkDisconnectShowing = false;
		if (m_networkDisconnectPopup != null)
		{
			m_networkDisconnectPopup.SetActive(false);
		}
		WaterdeepLib.ExitCurrentGame();
		Network.PrepareForReconnect();
		ScreenManager.s_onStartScreen = "Connecting";
		ScreenManager.instance.GoToFrontEndScreens(false);
	}
}
