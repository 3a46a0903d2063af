using UnityEngine;

/// <summary>
/// Shows one popup at a time (on the game's root object, beside WaterdeepGame). Its popups are set in the scene,
/// indexed by EPopups; a current popup may be hidden by the player and restored.
/// </summary>
public class PopupManager : MonoBehaviour
{
	public delegate void CurrentPopupChangedCallback(EPopups newPopup, EPopups oldPopup);

	// Indexed by EPopups; the NONE slot stays empty. BIDDING_WAR and RAPID_EXPANSION may be two copies of one class.
	[SerializeField] private PopupBase[] m_Popups = new PopupBase[System.Enum.GetValues(typeof(EPopups)).Length];

	private EPopups m_ActivePopup = EPopups.NONE;
	private CurrentPopupChangedCallback m_OnCurrentPopupChanged;

	void Awake()
	{
		foreach (PopupBase popup in m_Popups) {
			if (popup != null) {
				popup.m_PopupManager = this;
			}
		}
	}

	public void AddOnCurrentPopupChangedCallback(CurrentPopupChangedCallback callback)
	{
		m_OnCurrentPopupChanged += callback;
	}

	public PopupBase GetPopup(EPopups popup)
	{
		int index = (int)popup;
		return (m_Popups != null && index > 0 && index < m_Popups.Length) ? m_Popups[index] : null;
	}

	/// <summary>
	/// The current popup, also while it is hidden.
	/// </summary>
	public EPopups GetActivePopup()
	{
		return m_ActivePopup;
	}

	/// <summary>
	/// Dismisses the current popup and shows the new one (NONE = none). The current one asked again is shown again.
	/// </summary>
	public void SetPopup(EPopups newPopup)
	{
		PopupBase popup = GetPopup(newPopup);
		if (popup == null) {
			newPopup = EPopups.NONE;
		}
		EPopups oldPopup = m_ActivePopup;
		if (newPopup == oldPopup) {
			if (popup != null) {
				popup.ActivatePopup();
			}
			return;
		}
		m_ActivePopup = newPopup;
		PopupBase old = GetPopup(oldPopup);
		if (old != null) {
			old.DismissPopup();
		}
		if (popup != null) {
			popup.ActivatePopup();
		}
		CurrentPopupChangedCallback callback = m_OnCurrentPopupChanged;
		if (callback != null) {
			callback(newPopup, oldPopup);
		}
	}

	public bool BlockGameUpdate()
	{
		PopupBase popup = GetPopup(m_ActivePopup);
		return popup != null && popup.BlockGameUpdate();
	}

	public bool HasActiveOrHiddenPopup()
	{
		return m_ActivePopup != EPopups.NONE;
	}

	/// <summary>
	/// Lets the current popup step aside; false when it is not the current one or is hidden already.
	/// </summary>
	public bool HideActivePopup(PopupBase popup)
	{
		return popup != null && popup == GetPopup(m_ActivePopup) && !popup.GetIsHidden();
	}

	/// <summary>
	/// Lets the hidden current popup come back; false when it is not the current one or is not hidden.
	/// </summary>
	public bool RestoreHiddenPopup(PopupBase popup)
	{
		return popup != null && popup == GetPopup(m_ActivePopup) && popup.GetIsHidden();
	}

	public void RebuildPopups()
	{
		foreach (PopupBase popup in m_Popups) {
			if (popup != null) {
				popup.RebuildPopup();
			}
		}
	}

	/// <summary>
	/// A tutorial step flagged HideAllPopups closes the current popup. RetainDialogTextures only concerns texture
	/// memory, which nothing here unloads.
	/// </summary>
	public void HandleTutorialFlags(uint stepFlags)
	{
		if ((stepFlags & (uint)TutorialStepFlags.HideAllPopups) != 0) {
			SetPopup(EPopups.NONE);
		}
	}
}
