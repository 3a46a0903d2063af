using UnityEngine;

/// <summary>
/// The player avatars: numbered from 1, the first m_avatarCount are the ones a player can pick. The AI players'
/// avatars lie past them, so they get no offline profile.
/// </summary>
public class AvatarManager : MonoBehaviour
{
	public int m_avatarCount = 8;

	public bool IsAvatarAvailable(uint avatarIndex)
	{
		return avatarIndex >= 1 && avatarIndex <= m_avatarCount;
	}
}
