using System.IO;
using UnityEngine;

/// <summary>
/// The offline save slots: each is a short header file and a full world save under
/// Application.persistentDataPath; a slot is free while its header file does not exist.
/// </summary>
public class UIC_OfflineGameList : MonoBehaviour
{
	private const int k_maxSaveSlots = 10;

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
