using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One line of the chat: who wrote it, when ("date time") and what, with the writer's name in the given colour.
/// </summary>
public class ChatTextLine : MonoBehaviour
{
	[HideInInspector]
	public Popup_Chat m_parent;

	[SerializeField] protected Text m_timestampText;
	[SerializeField] protected Text m_messageText;

	protected uint m_ChatUserID;
	protected string m_ChatUserDisplayName = string.Empty;
	protected string m_ChatTimestamp = string.Empty;
	protected string m_ChatMessage = string.Empty;

	public virtual void SetChatTextLine(GameData.ChatChannelMessageEntry entry, string colorString)
	{
		m_ChatUserID = entry.chatUserID;
		m_ChatUserDisplayName = entry.chatUserDisplayName;
		m_ChatTimestamp = entry.chatTimestamp;
		m_ChatMessage = entry.chatMessage;
		if (m_timestampText != null)
		{
			m_timestampText.text = m_ChatTimestamp;
		}
		if (m_messageText != null)
		{
			m_messageText.text = "<color=" + colorString + ">" + m_ChatUserDisplayName + ":</color> " + m_ChatMessage;
		}
	}
}
