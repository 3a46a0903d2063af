using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// The connection to the game server: a static facade over the WaterdeepLib Network* calls, and the object that
/// pumps WaterdeepLib.NetworkUpdate every frame and hands the events to the UI_NetworkBase screens. It also moves
/// the "Connecting" screen on: to the lobby once logged in, back when the log-in fails. Kept across scenes.
/// </summary>
public class Network : MonoBehaviour
{
	public static Network m_Network;

	/// <summary>
	/// The app was paused during a logged-in session; the login screen then logs in again by itself.
	/// </summary>
	public static bool m_bPausedDuringNetworkSession;

	/// <summary>
	/// Mirrors WaterdeepLib.NetworkIsConnectedToServer (connected and logged in), read every frame.
	/// </summary>
	public bool m_bConnectedToServer;

	private const int k_maxEvents = 32;
	private const int k_maxFriends = 64;
	private const string k_connectingScreen = "Connecting";
	private const string k_lobbyScreen = "Online Lobby";

	private static List<UI_NetworkBase> s_screens = new List<UI_NetworkBase>();
	private static bool s_bReconnectPending;

	private NetworkEvent[] m_events = new NetworkEvent[k_maxEvents];

	private void Awake()
	{
		m_Network = this;
		WaterdeepLib.NetworkCreate();
	}

	private void OnDestroy()
	{
		if (m_Network == this)
		{
			WaterdeepLib.NetworkDestroy();
			m_Network = null;
		}
	}

	private void OnApplicationPause(bool bPaused)
	{
		if (bPaused && m_bConnectedToServer)
		{
			m_bPausedDuringNetworkSession = true;
		}
	}

	private void Update()
	{
		string screen = (ScreenManager.instance != null) ? ScreenManager.instance.GetCurrentScreenName() : string.Empty;
		if (s_bReconnectPending && screen == k_connectingScreen)
		{
			s_bReconnectPending = false;
			WaterdeepLib.NetworkConnect();
		}

		GCHandle hEvents = GCHandle.Alloc(m_events, GCHandleType.Pinned);
		int count = WaterdeepLib.NetworkUpdate(hEvents.AddrOfPinnedObject(), k_maxEvents);
		hEvents.Free();
		m_bConnectedToServer = WaterdeepLib.NetworkIsConnectedToServer();

		for (int i = 0; i < count; i++)
		{
			HandleEvent(m_events[i].eventType, m_events[i].eventData);
		}

		if (m_bConnectedToServer && screen == k_connectingScreen)
		{
			ScreenManager.instance.GoToScene(k_lobbyScreen, true);
		}
	}

	private void HandleEvent(NetworkEvent.EventType eventType, int eventData)
	{
		switch (eventType)
		{
		case NetworkEvent.EventType.Event_LoginSucceeded:
			UI_NetworkBase.m_localUserID = WaterdeepLib.NetworkGetLocalID();
			WaterdeepLib.NetworkRequestPlayerProfile(UI_NetworkBase.m_localUserID);
			break;
		case NetworkEvent.EventType.Event_ConnectFailed:
		case NetworkEvent.EventType.Event_LoginFailed:
			if (ScreenManager.instance != null && ScreenManager.instance.GetCurrentScreenName() == k_connectingScreen)
			{
				ScreenManager.instance.PopScene();
			}
			break;
		case NetworkEvent.EventType.Event_Disconnected:
			if (WaterdeepLib.GetIsOnlineGame() && LoadLevelSplashScreen.instance != null)
			{
				LoadLevelSplashScreen.instance.ShowNetworkDisconnect();
			}
			break;
		}

		s_screens.RemoveAll(s => s == null);
		foreach (UI_NetworkBase screen in s_screens.ToArray())
		{
			screen.OnNetworkEvent(eventType, eventData);
		}
	}

	public static void RegisterScreen(UI_NetworkBase screen)
	{
		if (!s_screens.Contains(screen))
		{
			s_screens.Add(screen);
		}
	}

	public static void UnregisterScreen(UI_NetworkBase screen)
	{
		s_screens.Remove(screen);
	}

	/// <summary>
	/// Logs in with these credentials; the result comes as a network event.
	/// </summary>
	public static void SetLogin(string email, string password)
	{
		WaterdeepLib.NetworkSetLoginPassword(email, password);
		WaterdeepLib.NetworkConnect();
	}

	/// <summary>
	/// Before the game is left while the app is paused: the connection is closed on purpose, and the
	/// "Connecting" screen logs in again with the same credentials.
	/// </summary>
	public static void PrepareForReconnect()
	{
		m_bPausedDuringNetworkSession = true;
		s_bReconnectPending = true;
		if (WaterdeepLib.NetworkIsConnectedToServer())
		{
			WaterdeepLib.NetworkDisconnect();
		}
	}

	/// <summary>
	/// pUserIds points at count user ids; each answer comes as Event_UpdatedOnlineStatus.
	/// </summary>
	public static void RequestUsersOnlineStatus(IntPtr pUserIds, int count)
	{
		WaterdeepLib.NetworkRequestUsersOnlineStatus(pUserIds, count);
	}

	/// <summary>
	/// A PlayerOnlineStatus value.
	/// </summary>
	public static int GetUserOnlineStatus(uint userID)
	{
		return WaterdeepLib.NetworkGetUserOnlineStatus(userID);
	}

	public static void SendPlayerParameters(GamePlayerParameters parameters)
	{
		GCHandle hParameters = GCHandle.Alloc(parameters, GCHandleType.Pinned);
		WaterdeepLib.NetworkSendPlayerParameters(hParameters.AddrOfPinnedObject(), (uint)Marshal.SizeOf(typeof(GamePlayerParameters)));
		hParameters.Free();
	}

	/// <summary>
	/// The answer comes as Event_MatchmakingReply with an ECreateMatchmakingError code.
	/// </summary>
	public static void RequestMatchmaking(uint numPlayers, uint startPlayerTimer, uint maxRatingRange, uint maxWaitTime, GameParameters gameParameters)
	{
		GCHandle hParameters = GCHandle.Alloc(gameParameters, GCHandleType.Pinned);
		WaterdeepLib.NetworkRequestMatchmaking(numPlayers, startPlayerTimer, maxRatingRange, maxWaitTime, hParameters.AddrOfPinnedObject(), (uint)Marshal.SizeOf(typeof(GameParameters)));
		hParameters.Free();
	}

	public static void ClearMonitorGame()
	{
		WaterdeepLib.NetworkClearMonitorGame();
	}

	public static List<FriendInfo> GetFriendsList()
	{
		List<FriendInfo> friends = new List<FriendInfo>();
		int size = Marshal.SizeOf(typeof(FriendInfo));
		IntPtr buffer = Marshal.AllocHGlobal(size * k_maxFriends);
		int count = WaterdeepLib.NetworkGetFriendsList(buffer, k_maxFriends);
		for (int i = 0; i < count; i++)
		{
			friends.Add((FriendInfo)Marshal.PtrToStructure(buffer + i * size, typeof(FriendInfo)));
		}
		Marshal.FreeHGlobal(buffer);
		return friends;
	}

	public static void RemoveFriendWithUserId(uint userID)
	{
		WaterdeepLib.NetworkRemoveFriendWithUserId(userID);
	}

	public static void AddFriendFromUsername(string userName)
	{
		WaterdeepLib.NetworkAddFriendFromUsername(userName);
	}
}
