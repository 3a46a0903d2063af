using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The offline player profiles (name, avatar and game statistics), kept in a file under
/// Application.persistentDataPath. A human player gets a profile the first time one is asked for by name (at the
/// end of a game or on a forfeit); the offline create-game screen lists them.
/// </summary>
public class ProfileManager : MonoBehaviour
{
	[Serializable]
	public class OfflineProfileEntry
	{
		public string name = string.Empty;
		public byte avatarIndex = 1;
		public uint completed;
		public uint forfeits;
		public uint wins_2p, wins_3p, wins_4p, wins_5p, wins_6p;
		public uint losses_2p, losses_3p, losses_4p, losses_5p, losses_6p;
	}

	private const string k_profileFileName = "OfflineProfiles.dat";

	private List<OfflineProfileEntry> m_profiles = new List<OfflineProfileEntry>();

	private void Awake()
	{
		Load();
	}

	public List<OfflineProfileEntry> GetProfiles()
	{
		return m_profiles;
	}

	/// <summary>
	/// The profile with that name, made when there is none yet (with the avatar of the current game's player of that
	/// name, the seat it is made for); null for an empty name.
	/// </summary>
	public OfflineProfileEntry GetProfile(string name)
	{
		if (string.IsNullOrEmpty(name))
		{
			return null;
		}
		OfflineProfileEntry profile = m_profiles.Find(p => p.name == name);
		if (profile == null)
		{
			InitializeNewEntry(ref profile);
			profile.name = name;
			SetPlayerAvatar(profile);
			m_profiles.Add(profile);
		}
		return profile;
	}

	private static void SetPlayerAvatar(OfflineProfileEntry profile)
	{
		int size = Marshal.SizeOf(typeof(GamePlayerState));
		IntPtr buffer = Marshal.AllocHGlobal(size);
		for (int i = 1; i <= 6; i++)
		{
			WaterdeepLib.GetGamePlayerState(i, buffer, size);
			GamePlayerState state = (GamePlayerState)Marshal.PtrToStructure(buffer, typeof(GamePlayerState));
			if (state.displayName == profile.name)
			{
				profile.avatarIndex = (byte)state.playerAvatar;
				break;
			}
		}
		Marshal.FreeHGlobal(buffer);
	}

	/// <summary>
	/// Default name and avatar and no games played.
	/// </summary>
	public void InitializeNewEntry(ref OfflineProfileEntry entry)
	{
		entry = new OfflineProfileEntry();
		entry.name = "Player";
	}

	public void Save()
	{
		// BinaryFormatter runs on reflection under Mono's AOT platforms.
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		using (FileStream fs = File.Create(GetProfileFileName()))
		{
			new BinaryFormatter().Serialize(fs, m_profiles);
		}
	}

	private void Load()
	{
		string fileName = GetProfileFileName();
		if (!File.Exists(fileName))
		{
			return;
		}
		Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");
		try
		{
			using (FileStream fs = File.OpenRead(fileName))
			{
				m_profiles = (List<OfflineProfileEntry>)new BinaryFormatter().Deserialize(fs);
			}
		}
		catch (Exception e)
		{
			Debug.LogWarning("ProfileManager: unable to read " + fileName + ": " + e.Message);
		}
	}

	private static string GetProfileFileName()
	{
		return Path.Combine(Application.persistentDataPath, k_profileFileName);
	}
}
