using System;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Base of the online screens: from Start to OnDestroy they get the network events (NetworkEventCallback) unless
/// m_bIgnoreNetworkEvents is set. Holds the logged-in user's id and profile, kept current as profile updates
/// for that user arrive.
/// </summary>
public class UI_NetworkBase : MonoBehaviour
{
	public static PlayerProfile m_localPlayerProfile;

	public static uint m_localUserID;

	protected bool m_bIgnoreNetworkEvents;

	private Action m_onLocalProfile;

	private void Start()
	{
		Network.RegisterScreen(this);
		NetworkStart();
	}

	private void OnDestroy()
	{
		Network.UnregisterScreen(this);
		NetworkOnDestroy();
	}

	protected virtual void NetworkStart()
	{
	}

	protected virtual void NetworkOnDestroy()
	{
	}

	/// <summary>
	/// Called by Network for each event.
	/// </summary>
	public void OnNetworkEvent(NetworkEvent.EventType eventType, int eventData)
	{
		if (!m_bIgnoreNetworkEvents)
		{
			NetworkEventCallback(eventType, eventData);
		}
	}

	protected virtual void NetworkEventCallback(NetworkEvent.EventType eventType, int eventData)
	{
		if (eventType == NetworkEvent.EventType.Event_UpdatedPlayerProfile && (uint)eventData == m_localUserID)
		{
			m_localPlayerProfile = ReadLocalPlayerProfile();
			if (m_onLocalProfile != null)
			{
				Action onLocalProfile = m_onLocalProfile;
				m_onLocalProfile = null;
				onLocalProfile();
			}
		}
	}

	/// <summary>
	/// Asks the server for the logged-in user's profile; it arrives as Event_UpdatedPlayerProfile, after which
	/// onReceived (if any) is called.
	/// </summary>
	protected void RequestLocalPlayerProfile(Action onReceived)
	{
		m_onLocalProfile = onReceived;
		WaterdeepLib.NetworkRequestPlayerProfile(m_localUserID);
	}

	/// <summary>
	/// Without a connection: connects again (with the credentials of the last log-in) behind the "Connecting"
	/// screen.
	/// </summary>
	protected void TryNetworkReconnect()
	{
		WaterdeepLib.NetworkConnect();
		ScreenManager.instance.PushScene("Connecting");
	}

	private static PlayerProfile ReadLocalPlayerProfile()
	{
		IntPtr buffer = Marshal.AllocHGlobal(Marshal.SizeOf(typeof(PlayerProfile)));
		WaterdeepLib.NetworkLocalPlayerProfile(buffer);
		PlayerProfile profile = (PlayerProfile)Marshal.PtrToStructure(buffer, typeof(PlayerProfile));
		Marshal.FreeHGlobal(buffer);
		return profile;
	}
}
