using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chat of an online game: one line per message of the game's chat channel, new messages added as they
/// arrive, each coloured by its writer's faction; the input field sends a message. The game tells it the faction
/// of each player index; a message's writer (a user id) is matched to a player index through the seats of the
/// game's record.
/// </summary>
public class Popup_Chat : MonoBehaviour
{
	public ChatTextLine m_chatLinePrefab;

	public Transform m_content;

	public InputField m_chatInput;

	public string m_localPlayerColor = "#FFFFFF";

	public string m_otherPlayerColor = "#C0C0C0";

	private const int k_maxMessagesPerRead = 16;

	private uint m_channelID;
	private uint m_shownCount;
	private string m_localUsername = string.Empty;
	private uint[] m_seatUserIDs = new uint[0];
	private Dictionary<uint, int> m_factions = new Dictionary<uint, int>();
	private List<ChatTextLine> m_lines = new List<ChatTextLine>();

	/// <summary>
	/// Shows the chat of this game (its channel has the game's id).
	/// </summary>
	public void UpdateDisplay(uint gameID)
	{
		foreach (ChatTextLine line in m_lines)
		{
			if (line != null)
			{
				Destroy(line.gameObject);
			}
		}
		m_lines.Clear();
		m_channelID = gameID;
		m_shownCount = 0;
		ReadSeats(gameID);
		ShowNewMessages();
	}

	private void Update()
	{
		if (m_channelID != 0)
		{
			ShowNewMessages();
		}
	}

	public void SetLocalUsername(string name)
	{
		m_localUsername = name;
	}

	public void ClearFactionDictionary()
	{
		m_factions.Clear();
	}

	public void AddFactionIndex(uint playerIndex, int faction)
	{
		m_factions[playerIndex] = faction;
	}

	/// <summary>
	/// The faction of the player with this user id; 0 when unknown.
	/// </summary>
	public int GetFactionIndex(uint userID)
	{
		int seat = Array.IndexOf(m_seatUserIDs, userID);
		int faction;
		if (seat >= 0 && m_factions.TryGetValue((uint)(seat + 1), out faction))
		{
			return faction;
		}
		return 0;
	}

	public ChatTextLine GetLastChat()
	{
		return (m_lines.Count > 0) ? m_lines[m_lines.Count - 1] : null;
	}

	/// <summary>
	/// The send button: submits the typed message, which comes back through the channel.
	/// </summary>
	public void OnSendPressed()
	{
		if (m_channelID == 0 || string.IsNullOrEmpty(m_chatInput.text))
		{
			return;
		}
		byte[] message = Encoding.UTF8.GetBytes(m_chatInput.text);
		WaterdeepLib.NetworkSubmitChatMessage(m_channelID, (uint)message.Length, message);
		m_chatInput.text = string.Empty;
	}

	private void ShowNewMessages()
	{
		uint count = WaterdeepLib.NetworkGetChatChannelMessageCount(m_channelID);
		if (m_shownCount >= count)
		{
			return;
		}
		int size = Marshal.SizeOf(typeof(GameData.ChatChannelMessageEntry));
		IntPtr buffer = Marshal.AllocHGlobal(size * k_maxMessagesPerRead);
		while (m_shownCount < count)
		{
			uint read = WaterdeepLib.NetworkGetChatChannelMessageList(m_channelID, m_shownCount, k_maxMessagesPerRead, buffer, size * k_maxMessagesPerRead);
			if (read == 0)
			{
				break;
			}
			for (int i = 0; i < read; i++)
			{
				AddLine((GameData.ChatChannelMessageEntry)Marshal.PtrToStructure(buffer + i * size, typeof(GameData.ChatChannelMessageEntry)));
			}
			m_shownCount += read;
		}
		Marshal.FreeHGlobal(buffer);
		// Marks the messages as read.
		WaterdeepLib.NetworkSubmitChatPosition(m_channelID, m_shownCount);
	}

	private void AddLine(GameData.ChatChannelMessageEntry entry)
	{
		ChatTextLine line = Instantiate(m_chatLinePrefab, m_content != null ? m_content : transform);
		line.m_parent = this;
		line.SetChatTextLine(entry, (entry.chatUserDisplayName == m_localUsername) ? m_localPlayerColor : m_otherPlayerColor);
		m_lines.Add(line);
	}

	// The seats of the game's record, in player-index order.
	private void ReadSeats(uint gameID)
	{
		m_seatUserIDs = new uint[0];
		IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(ShortSaveStruct)));
		if (WaterdeepLib.NetworkGetActiveGameWithID(buffer, 1, gameID) > 0)
		{
			ShortSaveStruct game = (ShortSaveStruct)Marshal.PtrToStructure(buffer, typeof(ShortSaveStruct));
			m_seatUserIDs = new uint[] { game.player1ID, game.player2ID, game.player3ID, game.player4ID, game.player5ID, game.player6ID };
		}
		Marshal.FreeHGlobal(buffer);
	}
}
