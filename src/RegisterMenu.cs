using UnityEngine;

/// <summary>
/// Registers its screen with the ScreenManager by menuName in Awake; the ScreenManager then shows and hides the
/// screen through the Animator ("isHidden") and the CanvasGroup and calls the screen scripts on the same object.
/// A screen must be active when its scene loads, or Awake never runs and it is never registered.
/// </summary>
public class RegisterMenu : MonoBehaviour
{
	[HideInInspector]
	public Animator animator;

	[HideInInspector]
	public CanvasGroup canvasGroup;

	/// <summary>
	/// A popup drawn over the screen below it, which stays shown; it keeps its own rect.
	/// </summary>
	public bool isBuiltInPopup;

	public bool isPopup;

	public string menuName;

	[HideInInspector]
	public string sceneName;

	protected virtual void Awake()
	{
		ScreenManager screenManager = ScreenManager.instance;
		if (screenManager == null)
		{
			Debug.LogError("RegisterMenu::Awake() - Could not find scene manager!");
			return;
		}

		animator = GetComponent<Animator>();
		canvasGroup = GetComponent<CanvasGroup>();

		if (!isBuiltInPopup)
		{
			RectTransform rt = GetComponent<RectTransform>();
			rt.offsetMin = new Vector2(0.0f, 0.0f);
			rt.offsetMax = new Vector2(0.0f, 0.0f);
		}
		else
		{
			isPopup = true;
			if (canvasGroup != null)
			{
				canvasGroup.ignoreParentGroups = true;
			}
		}

		sceneName = menuName;

		if (canvasGroup == null)
		{
			Debug.LogError("RegisterMenu::Awake() - Menu canvas group not found for scene " + sceneName);
		}

		screenManager.Register(this);
	}
}
