using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of UIC_FriendsList: an offline profile, or an online friend. Its button (wired to OnClick) reports a
/// click to the list; a row can also be dragged (UI_DragSource on the same object).
/// </summary>
public class UIP_Profile : MonoBehaviour
{
	public enum ClickEventType
	{
		Evt_Click
	}

	public Text m_name;

	public Avatar_UI m_avatar;

	public Button m_button;

	private UIC_FriendsList m_list;
	private ProfileManager.OfflineProfileEntry m_profile;
	private FriendInfo m_friend;

	public void SetOfflineProfile(UIC_FriendsList list, ProfileManager.OfflineProfileEntry profile)
	{
		m_list = list;
		m_profile = profile;
		Display(profile.name, profile.avatarIndex);
	}

	public void SetFriend(UIC_FriendsList list, FriendInfo friend)
	{
		m_list = list;
		m_profile = null;
		m_friend = friend;
		Display(friend.displayName, friend.userAvatar);
	}

	public ProfileManager.OfflineProfileEntry GetOfflineProfile()
	{
		return m_profile;
	}

	public FriendInfo GetFriend()
	{
		return m_friend;
	}

	/// <summary>
	/// A row that cannot be used (e.g. a profile already seated) can be neither clicked nor dragged.
	/// </summary>
	public void SetInteractable(bool bInteractable)
	{
		if (m_button != null)
		{
			m_button.interactable = bInteractable;
		}
		UI_DragSource dragSource = GetComponent<UI_DragSource>();
		if (dragSource != null)
		{
			dragSource.SetEnabled(bInteractable);
		}
	}

	public void OnClick()
	{
		if (m_list != null)
		{
			m_list.OnSlotClicked(this, ClickEventType.Evt_Click);
		}
	}

	private void Display(string displayName, int avatarIndex)
	{
		if (m_name != null)
		{
			m_name.text = displayName;
		}
		if (m_avatar != null)
		{
			m_avatar.SetAvatar(avatarIndex, true);
		}
	}
}
