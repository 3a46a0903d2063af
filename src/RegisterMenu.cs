using UnityEngine;

/// <summary>
/// A screen known to the ScreenManager by menuName; the ScreenManager shows and hides the screen through the
/// Animator ("isHidden") and the CanvasGroup and calls the screen scripts on the same object.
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

	/// <summary>
	/// Registration is the subclass's (RegisterMenuConditional, which also applies the saved theme).
	/// </summary>
	protected virtual void Awake()
	{
	}
}
