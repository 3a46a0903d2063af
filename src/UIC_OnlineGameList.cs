using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The lobby's list of online games: the active games with the open matchmaking requests, the completed games,
/// or the games looking for players, one UIP_GameSlot row each. A row's click goes to the callback given to
/// Initialize.
/// </summary>
public class UIC_OnlineGameList : MonoBehaviour
{
	public delegate void SlotClickCallback(UIP_GameSlot slot, UIP_GameSlot.ClickEventType evt);

	public UIP_GameSlot m_gameSlotPrefab;

	public Transform m_content;

	private const int k_maxGames = 32;

	private SlotClickCallback m_onClick;
	private List<UIP_GameSlot> m_slots = new List<UIP_GameSlot>();

	public void Initialize(Network network, SlotClickCallback onClick, MonoBehaviour parent)
	{
		m_onClick = onClick;
	}

	public void EnableGameList(bool bShow, bool bCompleted, bool bFind)
	{
		Destroy();
		gameObject.SetActive(bShow);
		if (!bShow)
		{
			return;
		}
		if (bCompleted)
		{
			AddSlots(WaterdeepLib.NetworkGetCompletedGames, UIP_GameSlot.SlotKind.Completed);
		}
		else if (bFind)
		{
			WaterdeepLib.NetworkRefreshAvailableGames();
			AddSlots(WaterdeepLib.NetworkGetAvailableGames, UIP_GameSlot.SlotKind.Available);
		}
		else
		{
			AddSlots(WaterdeepLib.NetworkGetActiveGames, UIP_GameSlot.SlotKind.Active);
			AddSlots(WaterdeepLib.NetworkGetMatchmakingGames, UIP_GameSlot.SlotKind.Matchmaking);
		}
	}

	public void RemoveGameSlotFromList(UIP_GameSlot slot)
	{
		m_slots.Remove(slot);
		if (slot != null)
		{
			Destroy(slot.gameObject);
		}
	}

	/// <summary>
	/// Removes every row.
	/// </summary>
	public void Destroy()
	{
		foreach (UIP_GameSlot slot in m_slots)
		{
			if (slot != null)
			{
				Destroy(slot.gameObject);
			}
		}
		m_slots.Clear();
	}

	public void OnSlotClicked(UIP_GameSlot slot, UIP_GameSlot.ClickEventType evt)
	{
		if (m_onClick != null)
		{
			m_onClick(slot, evt);
		}
	}

	// The records are ShortSaveStruct-shaped; getGames fills at most k_maxGames of them and returns the count.
	private void AddSlots(Func<IntPtr, int, int> getGames, UIP_GameSlot.SlotKind kind)
	{
		int size = Marshal.SizeOf(typeof(ShortSaveStruct));
		IntPtr buffer = Marshal.AllocHGlobal(size * k_maxGames);
		int count = getGames(buffer, k_maxGames);
		for (int i = 0; i < count; i++)
		{
			AddSlot((ShortSaveStruct)Marshal.PtrToStructure(buffer + i * size, typeof(ShortSaveStruct)), kind);
		}
		Marshal.FreeHGlobal(buffer);
	}

	// A row named after the record's game id.
	protected void AddSlot(ShortSaveStruct data, UIP_GameSlot.SlotKind kind)
	{
		UIP_GameSlot slot = Instantiate(m_gameSlotPrefab, m_content != null ? m_content : transform);
		slot.name = "Game" + data.gameID;
		slot.SetData(this, data, kind);
		m_slots.Add(slot);
	}
}
