/*
 * Fills one player slot in one of two ways. SetData takes an offline profile and an AI level, and
 * SetDataOnline takes friend info. Each one turns child objects on or off for the avatar, name, AI
 * difficulty markers, rating and the empty or closed placeholders. The clear methods call these
 * same setters with the slot marked inactive. A separate online indicator can be moved under a
 * locator object and then updated by the status methods.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIP_CreateGameSlot : MonoBehaviour
{
	public GameObject m_factionEmblem;
	public Avatar_UI m_avatar;
	public Text m_playerName;

	public uint index;
	public GameObject m_AiBase;
	public GameObject m_AiEasy;
	public GameObject m_AiMed;
	public GameObject m_AiHard;
	public int m_AI_AvatarIndex;
	public string m_AI_Name;
	[HideInInspector]
	public bool m_bActive;

	[HideInInspector]
	public ProfileManager.OfflineProfileEntry m_profile;

	public GameObject m_playerRatingBase;
	public Text m_playerRating;
	public GameObject m_emptyPlayerNode;
	public Text m_emptyPlayerTextNode;
	public GameObject m_avatarNode;
	public GameObject m_closedAvatarNode;

	[HideInInspector]
	public FriendInfo  m_friend;

	public UI_DragSource m_dragSource;

	public GameObject m_onlineIndicatorLocator;
	private UIP_OnlineIndicator m_onlineIndicator;

	// Local AI levels
	[HideInInspector]
	public uint m_aiLevel;

	/// <summary>
	/// Only the name and avatar index are copied into a new entry, so the AI override below never
	/// changes the caller's profile. The profile must be non-null even for an inactive slot,
	/// because it is read before the active check. An aiLevel of 0 shows the profile itself.
	/// </summary>
	public void SetData( bool bActive, ProfileManager.OfflineProfileEntry profile, uint aiLevel)
	{
		m_bActive = bActive;

		m_profile = new ProfileManager.OfflineProfileEntry();
		m_profile.name = profile.name;
		m_profile.avatarIndex = profile.avatarIndex;
		m_aiLevel = aiLevel;

		if (m_dragSource != null)
		{
			m_dragSource.SetEnabled(m_bActive);
		}

		if( m_playerRating != null)
		{
			m_playerRating.gameObject.SetActive(false);
		}
	
		if( m_bActive)
		{
			m_factionEmblem.SetActive( true);
			m_avatar.gameObject.SetActive( true);
			// Levels 1, 2 and 3 each light one marker. A level above 3, such as 4, shows the AI
			// base with all three markers off.
			if( m_aiLevel == 0)
			{
				m_playerName.text = m_profile.name;
				m_avatar.SetAvatar( m_profile.avatarIndex, true);

				m_AiBase.SetActive( false);
			}
			else
			{
				m_playerName.text = m_AI_Name;
				m_avatar.SetAvatar( m_AI_AvatarIndex, true);

				// For the sake of the code that checks slot for duplicate avatar we need to set the profile avatar index
				m_profile.avatarIndex = (byte)m_AI_AvatarIndex;
				m_profile.name = m_AI_Name;

				m_AiBase.SetActive( true);
				m_AiEasy.SetActive( m_aiLevel == 1);
				m_AiMed.SetActive( m_aiLevel == 2);
				m_AiHard.SetActive( m_aiLevel == 3);
			}
		}
		else
		{
			// The rating was already hidden above, so an inactive slot shows only the open label.
			m_playerName.text = "(OPEN)";
			m_factionEmblem.SetActive( false);
			m_avatar.gameObject.SetActive( false);
			m_AiBase.SetActive( false);
		}
	}


	/// <summary>
	/// Clears the profile and AI level and always disables dragging, whatever bActive is. The
	/// friend must be non-null only when the slot is active, because the inactive branch never
	/// reads it.
	/// </summary>
	public void SetDataOnline( bool bActive, FriendInfo friend, string closedMessage = "Add A Player")
	{
		m_bActive = bActive;

		m_profile = null;
		m_friend = friend;
		m_aiLevel = 0;

		if (m_dragSource != null)
		{
			m_dragSource.SetEnabled(false);
		}

	
		if( m_bActive)
		{
			m_avatar.SetAvatar( m_friend.userAvatar, true);
			m_playerName.text = m_friend.displayName;

			// avatar 0 implies someone is joining but hasn't locked in, so the rating stays hidden
			m_playerRatingBase.SetActive( m_friend.userAvatar != 0);

			// The rating text is written even when the avatar is 0 and its base stays hidden.
			m_playerRating.text = m_friend.userRating.ToString();

			m_emptyPlayerTextNode.text = m_friend.displayName;
			m_emptyPlayerNode.SetActive( m_friend.userAvatar == 0);

			m_avatarNode.SetActive( true);
			m_closedAvatarNode.SetActive( false);
		}
		else
		{
			// Shows the placeholder with closedMessage and swaps the avatar node for the closed
			// node.
			m_emptyPlayerNode.SetActive( true);
			m_emptyPlayerTextNode.text = closedMessage;
			m_emptyPlayerNode.SetActive( true);

			// so turn off our player rating stuff
			m_playerRatingBase.SetActive( false);

			m_avatarNode.SetActive( false);
			m_closedAvatarNode.SetActive( true);
		}
	}

	public void ClearSlot()
	{
		// A slot last filled online holds no profile, so an empty one stands in.
		SetData(false, m_profile ?? new ProfileManager.OfflineProfileEntry(), 0);
	}

	public void ClearSlotOnline(string closedMessage = "Add A Player")
	{
		// The stored friend is passed back unchanged, so it stays in m_friend while the slot shows
		// as closed.
		SetDataOnline(false, m_friend, closedMessage);
	}

	public void SetOnlineIndicatorObject(GameObject obj)
	{
		// Null objects, or objects without an indicator component, are ignored and leave any
		// earlier indicator in place. Position and scale are reset so the object sits at the
		// locator's origin.
		if (obj != null && m_onlineIndicatorLocator != null)
		{
			UIP_OnlineIndicator newOnlineIndicator = obj.GetComponent<UIP_OnlineIndicator>();
			if (newOnlineIndicator != null)
			{
				obj.transform.SetParent(m_onlineIndicatorLocator.transform);
				obj.transform.localPosition = Vector3.zero;
				obj.transform.localScale = Vector3.one;
				m_onlineIndicator = newOnlineIndicator;
			}
		}
	}

	public void SetOnlineStatus(PlayerOnlineStatus status)
	{
		// Does nothing until an indicator has been attached.
		if (m_onlineIndicator != null)
		{
			m_onlineIndicator.SetIndicator(status);
		}
	}

	public void SetOnlineStatusVisible(bool bVisible)
	{
		if (m_onlineIndicatorLocator != null)
		{
			// Hides the locator rather than the indicator, so the indicator stays attached and
			// keeps its last status.
			m_onlineIndicatorLocator.SetActive(bVisible);
		}
	}
}
