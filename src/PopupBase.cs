using UnityEngine;

/// <summary>
/// A popup of the PopupManager, which shows one at a time.
/// </summary>
public class PopupBase : MonoBehaviour
{
	// Set by the PopupManager that holds this popup.
	protected internal PopupManager m_PopupManager;

	/// <summary>
	/// True to hold the game's events while this popup is the current one.
	/// </summary>
	public virtual bool BlockGameUpdate()
	{
		return false;
	}

	public virtual void ActivatePopup()
	{
		gameObject.SetActive(true);
	}

	public virtual void DismissPopup()
	{
		gameObject.SetActive(false);
	}

	/// <summary>
	/// True while the player has stepped the popup aside to see the board.
	/// </summary>
	public virtual bool GetIsHidden()
	{
		return false;
	}

	/// <summary>
	/// Refreshes the popup from the game state (after a load or an undo).
	/// </summary>
	public virtual void RebuildPopup()
	{
	}

	// Announcements: the intro animation has ended, then the outro one.
	public virtual void StartTimer()
	{
	}

	public virtual void EndAnnounce()
	{
	}
}
