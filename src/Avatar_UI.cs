using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a player's avatar picture by its index (from 1), optionally inside its frame.
/// </summary>
public class Avatar_UI : MonoBehaviour
{
	public Image m_image;

	/// <summary>
	/// The pictures of avatars 1, 2, ...
	/// </summary>
	public Sprite[] m_avatarSprites;

	public GameObject m_frame;

	private int m_index;

	public int GetIndex()
	{
		return m_index;
	}

	public void SetAvatar(int avatarIndex, bool bShowFrame = true)
	{
		m_index = avatarIndex;
		if (m_image != null && m_avatarSprites != null && avatarIndex >= 1 && avatarIndex <= m_avatarSprites.Length)
		{
			m_image.sprite = m_avatarSprites[avatarIndex - 1];
		}
		if (m_frame != null)
		{
			m_frame.SetActive(bShowFrame);
		}
	}
}
