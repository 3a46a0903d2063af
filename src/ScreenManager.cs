using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// The front end's screens: each registers itself by name (RegisterMenu); the manager keeps a stack of them, shows
/// and hides them through their Animator ("isHidden") and CanvasGroup and calls the screen scripts on the same
/// object when they are entered and left. It also loads the game and the front end through the loading splash.
/// Lives on "/ScreenManager - Startup" (tag "Screen Manager") in the start-up scene and is kept across scenes.
/// </summary>
public class ScreenManager : MonoBehaviour
{
	public static ScreenManager instance;

	/// <summary>
	/// The screen opened when the front end loads, above the first registered one; a name with no registered
	/// screen opens the first one.
	/// </summary>
	public static string s_onStartScreen = string.Empty;

	/// <summary>
	/// The save files of the current offline game: the short header and the engine's full world save; empty when
	/// the game has none.
	/// </summary>
	public static string s_shortFilename = string.Empty;
	public static string s_fullFilename = string.Empty;

	public AudioSettingsHandler m_audioHandler;

	public int m_frontEndSceneIndex = 1;
	public int m_gameSceneIndex = 2;

	/// <summary>
	/// Length of a screen's hide animation; the screen is deactivated after it.
	/// </summary>
	public float m_waitTimeToDisable = 0.75f;

	private static readonly int k_isHiddenId = Animator.StringToHash("isHidden");

	private List<RegisterMenu> m_menus = new List<RegisterMenu>();
	private List<RegisterMenu> m_stack = new List<RegisterMenu>();
	// Screens that were entered and not yet left, and the show or hide still running for a screen.
	private HashSet<RegisterMenu> m_entered = new HashSet<RegisterMenu>();
	private Dictionary<RegisterMenu, Coroutine> m_transitions = new Dictionary<RegisterMenu, Coroutine>();

	private void Awake()
	{
		instance = this;
		s_onStartScreen = string.Empty;
		s_shortFilename = string.Empty;
		s_fullFilename = string.Empty;
	}

	private void Start()
	{
		// The front end loads behind the logo and activates when the logo animation ends.
		GoToFrontEndScreens(true);
	}

	/// <summary>
	/// Called from RegisterMenu.Awake; the screen stays hidden until it is opened. A screen of the same name
	/// registered earlier is replaced.
	/// </summary>
	public void Register(RegisterMenu menu)
	{
		m_menus.RemoveAll(m => m == null || m.menuName == menu.menuName);
		m_menus.Add(menu);
		SetHidden(menu, true);
		menu.gameObject.SetActive(false);
	}

	public string GetCurrentScreenName()
	{
		RegisterMenu top = GetTop();
		return top != null ? top.menuName : string.Empty;
	}

	/// <summary>
	/// Opens the screen above the current one, which is hidden, or stays shown under a popup.
	/// </summary>
	public void PushScene(string menuName)
	{
		RegisterMenu menu = FindMenu(menuName);
		if (menu == null)
		{
			Debug.LogError("ScreenManager::PushScene() - No screen registered as " + menuName);
			return;
		}
		RegisterMenu top = GetTop();
		if (top == menu)
		{
			return;
		}
		if (top != null)
		{
			Hide(top, menu.isPopup);
		}
		m_stack.Add(menu);
		Show(menu);
	}

	/// <summary>
	/// Closes the current screen and opens the one below it again; the first screen is never popped.
	/// </summary>
	public void PopScene()
	{
		m_stack.RemoveAll(m => m == null);
		if (m_stack.Count < 2)
		{
			return;
		}
		RegisterMenu top = m_stack[m_stack.Count - 1];
		m_stack.RemoveAt(m_stack.Count - 1);
		Hide(top, false);
		Show(GetTop());
	}

	/// <summary>
	/// Goes to a screen: with bUnwind, a screen already in the stack is returned to, closing those above it;
	/// otherwise (or when it is not in the stack) it takes the current screen's place.
	/// </summary>
	public void GoToScene(string menuName, bool bUnwind)
	{
		RegisterMenu menu = FindMenu(menuName);
		if (menu == null)
		{
			Debug.LogError("ScreenManager::GoToScene() - No screen registered as " + menuName);
			return;
		}
		m_stack.RemoveAll(m => m == null);
		if (GetTop() == menu)
		{
			return;
		}
		int index = m_stack.IndexOf(menu);
		if (!bUnwind || index < 0)
		{
			index = m_stack.Count - 2;
		}
		for (int i = m_stack.Count - 1; i > index; i--)
		{
			Hide(m_stack[i], false);
			m_stack.RemoveAt(i);
		}
		if (GetTop() != menu)
		{
			m_stack.Add(menu);
		}
		Show(menu);
	}

	/// <summary>
	/// Leaves the front end and loads the game scene through the loading splash, which stays up until the game has
	/// rebuilt its board (load stage 1).
	/// </summary>
	public void LoadIntoGameScreen(int roundNumber)
	{
		LeaveScreens();
		LoadLevelSplashScreen.instance.LoadLevel(m_gameSceneIndex, 2, false, true, "Round " + roundNumber, null);
	}

	/// <summary>
	/// Loads the front end and opens s_onStartScreen. bWaitForSplash holds the new scene until
	/// LoadLevelSplashScreen.TriggerSceneActivation (the start-up logo); the load starts after delay seconds, with
	/// or without the loading screen shown.
	/// </summary>
	public void GoToFrontEndScreens(bool bWaitForSplash, float delay = 0f, bool bShowLoadingScreen = true)
	{
		LeaveScreens();
		StartCoroutine(LoadFrontEnd(bWaitForSplash, delay, bShowLoadingScreen));
	}

	private IEnumerator LoadFrontEnd(bool bWaitForSplash, float delay, bool bShowLoadingScreen)
	{
		if (delay > 0f)
		{
			yield return new WaitForSeconds(delay);
		}
		LoadLevelSplashScreen.instance.LoadLevel(m_frontEndSceneIndex, 1, bWaitForSplash, bShowLoadingScreen, string.Empty, OpenStartScreen);
	}

	private void OpenStartScreen()
	{
		m_menus.RemoveAll(m => m == null);
		if (m_menus.Count == 0)
		{
			Debug.LogError("ScreenManager::OpenStartScreen() - No screens registered");
			return;
		}
		RegisterMenu first = m_menus[0];
		RegisterMenu start = FindMenu(s_onStartScreen) ?? first;
		m_stack.Clear();
		m_stack.Add(first);
		if (start != first)
		{
			m_stack.Add(start);
		}
		Show(start);
	}

	// Every entered screen is left before its scene goes away.
	private void LeaveScreens()
	{
		StopAllCoroutines();
		m_transitions.Clear();
		foreach (RegisterMenu menu in new List<RegisterMenu>(m_entered))
		{
			if (menu != null)
			{
				Exit(menu, false);
			}
		}
		m_entered.Clear();
		m_stack.Clear();
	}

	private RegisterMenu FindMenu(string menuName)
	{
		return m_menus.Find(m => m != null && m.menuName == menuName);
	}

	private RegisterMenu GetTop()
	{
		return m_stack.Count > 0 ? m_stack[m_stack.Count - 1] : null;
	}

	private void Show(RegisterMenu menu)
	{
		StopTransition(menu);
		menu.gameObject.SetActive(true);
		m_transitions[menu] = StartCoroutine(TurnOn(menu));
	}

	private IEnumerator TurnOn(RegisterMenu menu)
	{
		// Waits for the end of the frame so the Animator runs before its bool is set.
		yield return new WaitForEndOfFrame();
		m_transitions.Remove(menu);
		if (menu == null)
		{
			yield break;
		}
		SetHidden(menu, false);
		Enter(menu);
	}

	// A screen under a popup stays shown, but takes no input and is left until the popup closes.
	private void Hide(RegisterMenu menu, bool bUnderPopup)
	{
		StopTransition(menu);
		if (bUnderPopup)
		{
			if (menu.canvasGroup != null)
			{
				menu.canvasGroup.interactable = false;
				menu.canvasGroup.blocksRaycasts = false;
			}
			Exit(menu, true);
			return;
		}
		SetHidden(menu, true);
		m_transitions[menu] = StartCoroutine(TurnOff(menu));
	}

	private IEnumerator TurnOff(RegisterMenu menu)
	{
		yield return new WaitForSeconds(m_waitTimeToDisable);
		m_transitions.Remove(menu);
		if (menu == null)
		{
			yield break;
		}
		Exit(menu, false);
		menu.gameObject.SetActive(false);
	}

	private void StopTransition(RegisterMenu menu)
	{
		Coroutine running;
		if (m_transitions.TryGetValue(menu, out running))
		{
			StopCoroutine(running);
			m_transitions.Remove(menu);
		}
	}

	private void SetHidden(RegisterMenu menu, bool bHidden)
	{
		if (menu.animator != null)
		{
			menu.animator.SetBool(k_isHiddenId, bHidden);
		}
		if (menu.canvasGroup != null)
		{
			menu.canvasGroup.interactable = !bHidden;
			menu.canvasGroup.blocksRaycasts = !bHidden;
		}
	}

	private void Enter(RegisterMenu menu)
	{
		if (m_entered.Add(menu))
		{
			SendToScreen(menu, "OnEnterMenu", "OnMenuEnter", new object[0]);
		}
	}

	private void Exit(RegisterMenu menu, bool bUnderPopup)
	{
		if (m_entered.Remove(menu))
		{
			SendToScreen(menu, "OnExitMenu", "OnMenuExit", new object[] { bUnderPopup });
		}
	}

	/// <summary>
	/// Calls the screen scripts on the menu's object by name, as Unity's SendMessage does: OnEnterMenu() and
	/// OnExitMenu(bool bUnderPopup), or OnMenuEnter/OnMenuExit as the card gallery and the rulebook name them.
	/// </summary>
	private static void SendToScreen(RegisterMenu menu, string methodName, string otherName, object[] args)
	{
		foreach (MonoBehaviour script in menu.GetComponents<MonoBehaviour>())
		{
			MethodInfo method = script.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public)
				?? script.GetType().GetMethod(otherName, BindingFlags.Instance | BindingFlags.Public);
			if (method == null || method.GetParameters().Length > args.Length)
			{
				continue;
			}
			try
			{
				method.Invoke(script, method.GetParameters().Length == 0 ? null : args);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
			}
		}
	}
}
