using UnityEngine;
using UnityEngine.UI;

public class ChatTextLine_Waterdeep : ChatTextLine
{
    [SerializeField] private GameObject m_header;
    [SerializeField] private Text m_DateText;
    [SerializeField] private Text m_PlayerNameText;

    [SerializeField] private ColorByFaction m_colorizer;

    public override void SetChatTextLine(GameData.ChatChannelMessageEntry entry, string color_string)
    {
        if (null != m_parent)
        {
            // Colours by the sender's faction, falling back to faction 0 when there is no parent
            // list.
            m_colorizer.Colorize((uint)m_parent.GetFactionIndex(entry.chatUserID));
        }
        else
        {
            Debug.LogWarning("Chat: Unable to find faction of player with ID: " + entry.chatUserID);
            m_colorizer.Colorize(0);
        }

        m_ChatUserID = entry.chatUserID;
        m_ChatUserDisplayName = entry.chatUserDisplayName;
        m_ChatTimestamp = entry.chatTimestamp;
        m_ChatMessage = entry.chatMessage;

        if (m_ChatTimestamp != string.Empty)
        {
            //date time
            string[] dateTime = m_ChatTimestamp.Split(new char[] { ' ' }, 2);
            m_DateText.text = dateTime[0];
            m_timestampText.text = dateTime[1];
        }

        // An empty display name keeps whatever name text the line already shows.
        if (m_ChatUserDisplayName != string.Empty)
        {
            m_PlayerNameText.text = m_ChatUserDisplayName;
        }

        if (m_messageText != null)
        {
            m_messageText.text = m_ChatMessage;
        }


        // Must run after the texts are set, because the comparison reads them back from the Text
        // fields.
        if(null != m_parent)
        {
            //check to see if we're adjacent to the last chatline, in which case we would collapse our header
            ChatTextLine_Waterdeep lastChat = m_parent.GetLastChat() as ChatTextLine_Waterdeep;
            if ((lastChat != null)
                && (lastChat.m_ChatUserID == m_ChatUserID)
                && (string.Compare(lastChat.m_DateText.text, m_DateText.text) == 0))
            {
                //check if the hours and minutes are within 5 minutes of the previous
                string previousTimestamp = lastChat.m_timestampText.text;
                string newTimestamp = m_timestampText.text;
                previousTimestamp = previousTimestamp.Replace(":", string.Empty);
                newTimestamp = newTimestamp.Replace(":", string.Empty);

                // Colons are stripped so HH:MM becomes a number, then minutes of the day. For
                // example, 13:58 and 14:02 give 1358 and 1402, 838 and 842 minutes, which differ by
                // 4, so the header is hidden.
                int previous = int.Parse(previousTimestamp);
                int next = int.Parse(newTimestamp);
                previous = previous / 100 * 60 + previous % 100;
                next = next / 100 * 60 + next % 100;
                if(Mathf.Abs(next - previous) <= 5)
                {
                    m_header.SetActive(false);
                }                
            }
        }
    }

}
