/*
 * Fills the popup once the requested profile can be read. DisplayPlayerProfile blanks the texts,
 * sends the request and tries one read at once. Update then repeats the read each frame until a
 * read returns the same userID, which sets m_bShown and ends the polling.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows another player's online profile (name, avatar, rating). The profile is asked of the server and shown
/// as soon as it has arrived.
/// </summary>
public class UIP_ProfilePopup : MonoBehaviour
{
	public Text m_nameText;

	public Text m_ratingText;

	public Avatar_UI m_avatar;

	private uint m_userID;
	private bool m_bShown;

	public void DisplayPlayerProfile(uint userID)
	{
		m_userID = userID;
		m_bShown = false;
		if (m_nameText != null)
		{
			m_nameText.text = string.Empty;
		}
		if (m_ratingText != null)
		{
			m_ratingText.text = string.Empty;
		}
		WaterdeepLib.NetworkRequestPlayerProfile(userID);
		ShowProfileIfReceived();
	}

	private void Update()
	{
		// A userID of 0 means no profile was asked for, so nothing is polled.
		if (m_userID != 0 && !m_bShown)
		{
			ShowProfileIfReceived();
		}
	}

	private void ShowProfileIfReceived()
	{
		IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PlayerProfile)));
		WaterdeepLib.NetworkRemotePlayerProfile((int)m_userID, buffer);
		PlayerProfile profile = (PlayerProfile)Marshal.PtrToStructure(buffer, typeof(PlayerProfile));
		Marshal.FreeHGlobal(buffer);
		// Until the reply has arrived the read carries another userID, so the texts stay blank and
		// the next frame tries again.
		if (profile.userID != m_userID)
		{
			return;
		}
		m_bShown = true;
		if (m_nameText != null)
		{
			m_nameText.text = profile.displayName;
		}
		if (m_ratingText != null)
		{
			m_ratingText.text = profile.userGameStats.userRating.ToString();
		}
		if (m_avatar != null)
		{
			m_avatar.SetAvatar(profile.userAvatar, true);
		}
	}
}
