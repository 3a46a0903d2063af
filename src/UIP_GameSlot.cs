/*
 * Turns one ShortSaveStruct game record into a list row and decides what a press on the row or its
 * delete button means. SetData has to run first: it keeps the owning list, the record and its
 * kind, and trims the seat fields to the record's seat count. Both press handlers pick a
 * ClickEventType from the kind, the round number and the local user's seat, then pass it to the
 * list's OnSlotClicked.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A row of UIC_OnlineGameList: one online game (or matchmaking request) record. Its buttons (wired to
/// OnSlotPressed and OnDeletePressed) report to the list what a click means for this game and the local user.
/// </summary>
public class UIP_GameSlot : MonoBehaviour
{
	public enum ClickEventType
	{
		Evt_Click_NetworkLaunchGame,
		Evt_Click_NetworkAcceptInvite,
		Evt_Click_NetworkResumeGame,
		Evt_Click_NetworkDeleteGame,
		Evt_Click_NetworkForfeitGame,
		Evt_Click_NetworkForfeitGameLastPlayer,
		Evt_Click_NetworkWithdrawFromGame,
		Evt_Click_NetworkDeleteMatchmakingGame,
		Evt_Click_NetworkViewGame
	}

	/// <summary>
	/// Which list the record came from; Offline: a saved offline game (UIC_OfflineGameList), resumed or deleted as
	/// a completed game is.
	/// </summary>
	public enum SlotKind
	{
		Active,
		Matchmaking,
		Completed,
		Available,
		Offline
	}

	// Seat states of an online game record (playerNState; WD_NET_SEAT_* in WaterdeepLib.h).
	private const int k_seatInvited = 1;
	private const int k_seatJoined = 2;
	private const int k_seatForfeit = 3;

	public Text m_playersText;

	public Text m_statusText;

	public GameObject m_deleteModeObj;

	private UIC_OnlineGameList m_list;
	private ShortSaveStruct m_data;
	private SlotKind m_kind;
	private uint[] m_seatIDs;
	private int[] m_seatStates;

	public void SetData(UIC_OnlineGameList list, ShortSaveStruct data, SlotKind kind)
	{
		m_list = list;
		m_data = data;
		m_kind = kind;
		// The seat count is the high 16 bits of packedPlayerCount, capped at six: 0x00040002 gives
		// 4 seats, and 0x00090000 gives 6.
		int seats = System.Math.Min(6, (int)((data.packedPlayerCount >> 16) & 0xFFFF));
		m_seatIDs = new uint[] { data.player1ID, data.player2ID, data.player3ID, data.player4ID, data.player5ID, data.player6ID };
		m_seatStates = new int[] { data.player1State, data.player2State, data.player3State, data.player4State, data.player5State, data.player6State };
		System.Array.Resize(ref m_seatIDs, seats);
		System.Array.Resize(ref m_seatStates, seats);

		string[] names = new string[] { data.player1Name, data.player2Name, data.player3Name, data.player4Name, data.player5Name, data.player6Name };
		if (m_playersText != null)
		{
			// Only the names of the counted seats are joined, in seat order; zero seats leaves the
			// text empty.
			m_playersText.text = string.Join(", ", names, 0, seats);
		}
		if (m_statusText != null)
		{
			m_statusText.text = (data.roundNumber > 0) ? ("Round " + data.roundNumber) : "Waiting for players";
		}
		TurnOnDeleteMode(false);
	}

	public ShortSaveStruct GetGameSlotData()
	{
		return m_data;
	}

	/// <summary>
	/// The game id; for a matchmaking row, the request id.
	/// </summary>
	public uint GetNetworkGameID()
	{
		return (uint)m_data.gameID;
	}

	public void TurnOnDeleteMode(bool bOn)
	{
		if (m_deleteModeObj != null)
		{
			m_deleteModeObj.SetActive(bOn);
		}
	}

	public void OnSlotPressed()
	{
		// Matchmaking and Available rows, and Active rows that fit no case below, report a view.
		ClickEventType evt = ClickEventType.Evt_Click_NetworkViewGame;
		if (m_kind == SlotKind.Completed || m_kind == SlotKind.Offline)
		{
			evt = ClickEventType.Evt_Click_NetworkResumeGame;
		}
		else if (m_kind == SlotKind.Active)
		{
			// An open invitation comes first, and a started game resumes. An unstarted game
			// launches only for its creator, and only once every seat is filled and joined.
			if (GetLocalSeatState() == k_seatInvited)
			{
				evt = ClickEventType.Evt_Click_NetworkAcceptInvite;
			}
			else if (m_data.roundNumber > 0)
			{
				evt = ClickEventType.Evt_Click_NetworkResumeGame;
			}
			else if (IsLocalOwner() && AllSeatsJoined())
			{
				evt = ClickEventType.Evt_Click_NetworkLaunchGame;
			}
		}
		m_list.OnSlotClicked(this, evt);
	}

	public void OnDeletePressed()
	{
		ClickEventType evt = ClickEventType.Evt_Click_NetworkViewGame;
		if (m_kind == SlotKind.Matchmaking)
		{
			evt = ClickEventType.Evt_Click_NetworkDeleteMatchmakingGame;
		}
		else if (m_kind == SlotKind.Completed || m_kind == SlotKind.Offline)
		{
			evt = ClickEventType.Evt_Click_NetworkDeleteGame;
		}
		else if (m_kind == SlotKind.Active)
		{
			if (m_data.roundNumber > 0)
			{
				// When every other seat has forfeited, the local forfeit is reported as the last
				// player's.
				evt = AllOthersForfeited() ? ClickEventType.Evt_Click_NetworkForfeitGameLastPlayer : ClickEventType.Evt_Click_NetworkForfeitGame;
			}
			else
			{
				// Before round one, the creator deletes the game and any other player withdraws.
				evt = IsLocalOwner() ? ClickEventType.Evt_Click_NetworkDeleteGame : ClickEventType.Evt_Click_NetworkWithdrawFromGame;
			}
		}
		m_list.OnSlotClicked(this, evt);
	}

	// The creator sits in the first seat.
	private bool IsLocalOwner()
	{
		return m_seatIDs.Length > 0 && m_seatIDs[0] == UI_NetworkBase.m_localUserID;
	}

	private int GetLocalSeatState()
	{
		// A user with no seat in the record gets 0, which matches none of the seat-state
		// constants.
		int seat = System.Array.IndexOf(m_seatIDs, UI_NetworkBase.m_localUserID);
		return (seat >= 0) ? m_seatStates[seat] : 0;
	}

	private bool AllSeatsJoined()
	{
		for (int i = 0; i < m_seatIDs.Length; i++)
		{
			// Id 0 counts as an empty seat, so it blocks the launch whatever its state says.
			if (m_seatIDs[i] == 0 || m_seatStates[i] != k_seatJoined)
			{
				return false;
			}
		}
		return true;
	}

	private bool AllOthersForfeited()
	{
		for (int i = 0; i < m_seatIDs.Length; i++)
		{
			// The local seat is skipped, so a record whose only seat is the local user's counts as
			// all forfeited.
			if (m_seatIDs[i] != UI_NetworkBase.m_localUserID && m_seatStates[i] != k_seatForfeit)
			{
				return false;
			}
		}
		return true;
	}
}
