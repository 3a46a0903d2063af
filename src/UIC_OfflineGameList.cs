using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The offline save slots: each is a short header file and a full world save under
/// Application.persistentDataPath; a slot is free while its header file does not exist.
/// On "Offline Games" it lists the saved games, one UIP_GameSlot row per slot (named "Game" and the slot) from its
/// header; a row's game is resumed from its full save or deleted with both files.
/// </summary>
public class UIC_OfflineGameList : UIC_OnlineGameList
{
	private const int k_maxSaveSlots = 10;

	private void Awake()
	{
		Initialize(null, OnOfflineSlotClicked, this);
	}

	private void OnEnable()
	{
		Destroy();
		for (int i = 0; i < k_maxSaveSlots; i++)
		{
			if (File.Exists(GetShortFileName(i)))
			{
				ShortSaveStruct data;
				using (FileStream fs = File.OpenRead(GetShortFileName(i)))
				{
					data = (ShortSaveStruct)new BinaryFormatter().Deserialize(fs);
				}
				// The row's id is its slot.
				data.gameID = i;
				AddSlot(data, UIP_GameSlot.SlotKind.Offline);
			}
		}
	}

	private void OnOfflineSlotClicked(UIP_GameSlot slot, UIP_GameSlot.ClickEventType evt)
	{
		int i = (int)slot.GetNetworkGameID();
		if (evt == UIP_GameSlot.ClickEventType.Evt_Click_NetworkDeleteGame)
		{
			File.Delete(GetShortFileName(i));
			File.Delete(GetFullFileName(i));
			RemoveGameSlotFromList(slot);
			return;
		}
		byte[] data = File.ReadAllBytes(GetFullFileName(i));
		GCHandle hData = GCHandle.Alloc(data, GCHandleType.Pinned);
		WaterdeepLib.ResumeGame(hData.AddrOfPinnedObject(), data.Length, slot.GetGameSlotData().worldDataVersion);
		hData.Free();
		// The game goes on saving to its slot; its end or a forfeit deletes it.
		ScreenManager.s_shortFilename = GetShortFileName(i);
		ScreenManager.s_fullFilename = GetFullFileName(i);
		ScreenManager.instance.LoadIntoGameScreen(slot.GetGameSlotData().roundNumber);
	}

	/// <summary>
	/// The first free slot, or -1 when all are in use.
	/// </summary>
	public static int GetEmptySlot()
	{
		for (int i = 0; i < k_maxSaveSlots; i++)
		{
			if (!File.Exists(GetShortFileName(i)))
			{
				return i;
			}
		}
		return -1;
	}

	public static string GetShortFileName(int slot)
	{
		return Path.Combine(Application.persistentDataPath, "OfflineGame" + slot + ".short");
	}

	public static string GetFullFileName(int slot)
	{
		return Path.Combine(Application.persistentDataPath, "OfflineGame" + slot + ".full");
	}
}
