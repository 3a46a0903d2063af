using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list of UIP_Profile rows: offline (no Network) the local profiles of the ProfileManager, online the
/// friends of the logged-in user. A click on a row goes to the callback given to Initialize.
/// </summary>
public class UIC_FriendsList : MonoBehaviour
{
	public delegate void SlotClickCallback(UIP_Profile slot, UIP_Profile.ClickEventType evt);

	public UIP_Profile m_profilePrefab;

	public Transform m_content;

	private List<UIP_Profile> m_slots = new List<UIP_Profile>();
	private SlotClickCallback m_onClick;

	public void Initialize(Network network, SlotClickCallback onClick, MonoBehaviour parent)
	{
		Destroy();
		m_onClick = onClick;
		if (network == null)
		{
			GameObject screenManager = GameObject.FindGameObjectWithTag("Screen Manager");
			ProfileManager profileManager = (screenManager != null) ? screenManager.GetComponent<ProfileManager>() : null;
			if (profileManager != null)
			{
				foreach (ProfileManager.OfflineProfileEntry profile in profileManager.GetProfiles())
				{
					AddSlot().SetOfflineProfile(this, profile);
				}
			}
		}
		else
		{
			foreach (FriendInfo friend in Network.GetFriendsList())
			{
				AddSlot().SetFriend(this, friend);
			}
		}
	}

	/// <summary>
	/// The row showing that name and avatar, or null.
	/// </summary>
	public UIP_Profile GetFriendSlotByNameAndAvatar(string name, byte avatarIndex)
	{
		foreach (UIP_Profile slot in m_slots)
		{
			ProfileManager.OfflineProfileEntry profile = slot.GetOfflineProfile();
			if (profile != null ? (profile.name == name && profile.avatarIndex == avatarIndex)
				: (slot.GetFriend().displayName == name && slot.GetFriend().userAvatar == avatarIndex))
			{
				return slot;
			}
		}
		return null;
	}

	public void SetAllInteractable()
	{
		foreach (UIP_Profile slot in m_slots)
		{
			slot.SetInteractable(true);
		}
	}

	/// <summary>
	/// Removes every row.
	/// </summary>
	public void Destroy()
	{
		foreach (UIP_Profile slot in m_slots)
		{
			if (slot != null)
			{
				Destroy(slot.gameObject);
			}
		}
		m_slots.Clear();
	}

	public void OnSlotClicked(UIP_Profile slot, UIP_Profile.ClickEventType evt)
	{
		if (m_onClick != null)
		{
			m_onClick(slot, evt);
		}
	}

	private UIP_Profile AddSlot()
	{
		UIP_Profile slot = Instantiate(m_profilePrefab, m_content != null ? m_content : transform);
		m_slots.Add(slot);
		return slot;
	}
}
