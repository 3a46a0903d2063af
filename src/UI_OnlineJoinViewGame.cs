/*
 * Shows one online game's seats, timer and expansion settings, and lets the local user launch,
 * join, accept or leave it. OnEnterMenu reads the record stored by SetGameData, so SetGameData
 * must run first. OnEnterMenu fills the faction slots, asks the network layer for the online
 * status of every occupied seat, and locks expansion toggles that have not been purchased.
 * Incoming network events then update each slot's online indicator. OnEnterMenu pins a status
 * buffer and OnExitMenu frees it, so the two calls are paired.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Runtime.InteropServices;
using System;

public class UI_OnlineJoinViewGame : UI_NetworkBase, INotifyParentMenu
{
	public Text				m_timerValueText;

	public GameObject		m_skullportToggle;
	public GameObject		m_skullportLockObj;
	public GameObject		m_undermountainToggle;
	public GameObject		m_undermountainLockObj;
	public GameObject		m_longGameToggle;
	public GameObject		m_longGameLockObj;

	/// <summary>
	/// OnEnterMenu indexes slots 0 to 5 directly, so this array needs at least six entries.
	/// </summary>
	public UIP_CreateGameSlot[]		m_factionSlots;

	public GameObject		m_confirmPopup;
	public Text				m_confirmPopupText;
	public GameObject		m_startGameObj;

	public GameObject		m_sixthPlayerSlotBase;

	public Animator			m_factionSelectAnimator;
	public GameObject[]		m_factionSelectButtons;
	public GameObject	    m_onlineindicatorPrefab;

	public UIP_ProfilePopup	m_profilePopup;

	private Coroutine 	m_delayCoroutine = null;
	private int			m_ChooseSidesMethod;
	/// <summary>
	/// Holds a join reply that arrived before the minimum dialog time ran out, so ProcessDelayTime
	/// can replay it later.
	/// </summary>
	private int			m_createGameReplyData;
	private bool 		m_bMinDialogDisplayTimeReached;
	private bool		m_bProcessCreateGameReply;

	private ShortSaveStruct		m_gameData;
	

	/// <summary>
	/// Makes Awake create the online indicators only once.
	/// </summary>
	private					bool	m_bFirstInit = false;
	private					bool	m_bIsGameReadyToStart;
	private					bool	m_bIsPlayerOwner;
	private					bool	m_bIsPlayerInvited;
	private					bool	m_bIsPlayerInGame;

	/// <summary>
	/// The chosen index is sent as the player's avatar colour index.
	/// </summary>
	private uint 						m_factionSelected;

	/// <summary>
	/// One entry per faction slot, sized in Awake. OnEnterMenu packs the user IDs of occupied seats
	/// at the front and passes the native layer its raw address.
	/// </summary>
	private uint[] 						m_requestOnlineStatusArray;
	/// <summary>
	/// Allocated in OnEnterMenu and freed in OnExitMenu.
	/// </summary>
	private GCHandle 					m_hUserDataBuffer;


	/// <summary>
	/// Found by tag on first entry. While it stays null, the lock checks in OnEnterMenu and
	/// OnJoinGameButtonPressed are skipped.
	/// </summary>
	private InAppPurchaseWrapper		m_InAppPurchase;

	void Awake()
	{
		// Gives each faction slot its own indicator instance and sizes the status array to match
		// the slot count.
		if( !m_bFirstInit )
		{
			for( int i = 0; i < m_factionSlots.Length; i++ )
			{
				GameObject go = GameObject.Instantiate( m_onlineindicatorPrefab );
				m_factionSlots[ i ].SetOnlineIndicatorObject( go );
			}
		
			m_requestOnlineStatusArray = new uint[m_factionSlots.Length];
			m_bFirstInit = true;
		}
	}

	public void OnEnterMenu()
	{
		// Placeholder shown in any seat whose user ID is 0.
		FriendInfo closedInfo = new FriendInfo();
		closedInfo.displayName = "(OPEN)";
		closedInfo.userAvatar = 0;
		closedInfo.userID = 0;
		closedInfo.userRating = 0;

		m_profilePopup.gameObject.SetActive( false );

		//Pin memory so that it doesn't move around in memory (to avoid confusion for GC)
		m_hUserDataBuffer = GCHandle.Alloc( m_requestOnlineStatusArray, GCHandleType.Pinned );

		//GameData
		{
			// The player count sits in the upper 16 bits, so for example 0x00040002 gives 4.
			uint playerCount = (m_gameData.packedPlayerCount >> 16) & 0xFFFF;

			foreach( var b in m_factionSelectButtons )
			{
				b.SetActive( true );
			}

			// The start button shows when the user is invited, when the owner's game is ready, or
			// when the user is not seated. A seated non-owner sees no start button.
			m_startGameObj.SetActive(m_bIsPlayerInvited || (m_bIsPlayerOwner && m_bIsGameReadyToStart) || (!m_bIsPlayerInGame));

			// Counts only occupied seats, so the IDs stay packed. If seats 0 and 2 are filled, the
			// array starts with id0 and id2 and the count is 2.
			int requestCount = 0;

			//Alias
			FriendInfo[] tempFriend = new FriendInfo[1];
			// Cases 0 to 5 map seat indexes onto the record's six player fields.
			for( uint i = 0; i < playerCount; i++ )
			{
				tempFriend[0] = new FriendInfo();

				//Fill out the player struct
				switch( i )
				{
				case 0:
					tempFriend[0].displayName = m_gameData.player1Name;
					tempFriend[0].userAvatar = (ushort)m_gameData.player1Avatar;
					tempFriend[0].userID = m_gameData.player1ID;
					tempFriend[0].userRating = m_gameData.player1Rating;
					break;
				case 1:
					tempFriend[0].displayName = m_gameData.player2Name;
					tempFriend[0].userAvatar = (ushort)m_gameData.player2Avatar;
					tempFriend[0].userID = m_gameData.player2ID;
					tempFriend[0].userRating = m_gameData.player2Rating;
					break;
				case 2:
					tempFriend[0].displayName = m_gameData.player3Name;
					tempFriend[0].userAvatar = (ushort)m_gameData.player3Avatar;
					tempFriend[0].userID = m_gameData.player3ID;
					tempFriend[0].userRating = m_gameData.player3Rating;
					break;
				case 3:
					tempFriend[0].displayName = m_gameData.player4Name;
					tempFriend[0].userAvatar = (ushort)m_gameData.player4Avatar;
					tempFriend[0].userID = m_gameData.player4ID;
					tempFriend[0].userRating = m_gameData.player4Rating;
					break;
				case 4:
					tempFriend[0].displayName = m_gameData.player5Name;
					tempFriend[0].userAvatar = (ushort)m_gameData.player5Avatar;
					tempFriend[0].userID = m_gameData.player5ID;
					tempFriend[0].userRating = m_gameData.player5Rating;
					break;
				case 5:
					tempFriend[0].displayName = m_gameData.player6Name;
					tempFriend[0].userAvatar = (ushort)m_gameData.player6Avatar;
					tempFriend[0].userID = m_gameData.player6ID;
					tempFriend[0].userRating = m_gameData.player6Rating;
					break;
				}

				//Closed Game
				if(tempFriend[0].userID == 0 )
				{
					// An open seat gets the "(OPEN)" placeholder and is left out of the status
					// request.
					tempFriend[0] = closedInfo;
				}
				else
				{
					m_requestOnlineStatusArray[requestCount++] = tempFriend[0].userID;
				}

				// The indicator stays hidden until an Event_UpdatedOnlineStatus arrives for that
				// user.
				m_factionSlots[i].SetOnlineStatusVisible( false );
				m_factionSlots[i].SetDataOnline( true, tempFriend[0], "CLOSED" );
			}


			//Request status for all users
			if(requestCount > 0)
			{
				// Only the first requestCount entries matter. The native call reads the array by
				// address, which is why it was pinned.
				Network.RequestUsersOnlineStatus( m_hUserDataBuffer.AddrOfPinnedObject(), requestCount );
			}

			// Seats past the player count, up to the fixed six, are shown as closed.
			for( uint i = playerCount; i < 6; i++ )
			{
				m_factionSlots[i].ClearSlotOnline( "CLOSED" );
			}

			//Set initial expansion toggle states
			uint gameType = m_gameData.gameType;
			// gameType bit 2 drives the long-game toggle, bit 4 undermountain and bit 8 skullport.
			// For example, gameType 6 shows the first two.
			m_longGameToggle.SetActive( (gameType & 2) != 0 );
			m_undermountainToggle.SetActive( (gameType & 4) != 0 );
			m_skullportToggle.SetActive( (gameType & 8) != 0 );

			if( m_InAppPurchase == null )
			{
				GameObject objIap = GameObject.FindGameObjectWithTag( "IAP Manager" );
				if( objIap != null )
				{
					m_InAppPurchase = objIap.GetComponent<InAppPurchaseWrapper>();
				}
			}

			if( m_InAppPurchase != null )
			{
				// Uses the same bit layout as gameType. A missing bit shows the lock and hides the
				// toggle even if the game uses it. For example, gameType 4 with flags 0 turns the
				// undermountain toggle off.
				uint flags =  m_InAppPurchase.GetAvailableScenarioFlags();

				if( (flags & 2)==0 )
				{
					m_longGameLockObj.SetActive( true );
					m_longGameToggle.SetActive( false );
				}
				else
				{
					m_longGameLockObj.SetActive( false );
				}
				if( (flags & 4)==0 )
				{
					m_undermountainLockObj.SetActive( true );
					m_undermountainToggle.SetActive( false );					
				}
				else
				{
					m_undermountainLockObj.SetActive( false );
				}
				if( (flags & 8)==0 )
				{
					m_skullportLockObj.SetActive( true );
					m_skullportToggle.SetActive( false );					
				}
				else
				{
					m_skullportLockObj.SetActive( false );
				}
			}

			// The sixth seat is offered only if an undermountain or skullport toggle survived the
			// lock checks. Otherwise slot 5 is relabelled "Add A Player", replacing the earlier
			// "CLOSED" text.
			if( m_undermountainToggle.activeSelf || m_skullportToggle.activeSelf )
			{
				m_sixthPlayerSlotBase.SetActive( true );
			}
			else
			{
				m_sixthPlayerSlotBase.SetActive( false );
				m_factionSelectButtons[5].SetActive( false );
				m_factionSlots[5].ClearSlotOnline( "Add A Player" );
			}

			UpdateTimerLabel();
		}	
	
	
		// Resets the reply-buffering state for this visit.
		m_delayCoroutine = null;

		m_bMinDialogDisplayTimeReached = false;
		m_bProcessCreateGameReply = false;	
	}
	
	/// <summary>
	/// Closes the faction picker and profile popup, stops any delay coroutine, then releases the
	/// pin taken in OnEnterMenu.
	/// </summary>
	public void OnExitMenu( bool bUnderPopup )
	{
		m_factionSelectAnimator.SetBool( "Open", false );
		m_profilePopup.gameObject.SetActive( false );

		if( m_delayCoroutine != null )
		{
			StopCoroutine( m_delayCoroutine );
				m_delayCoroutine = null;
		}

		//Unpin memory
		m_hUserDataBuffer.Free();

	}

	/// <summary>
	/// Opens a profile only for an active slot holding a real user other than the local one.
	/// </summary>
	public void OnPlayerPressed( int index )
	{
		if( m_factionSlots[ index ].m_bActive && (m_factionSlots[ index ].m_friend.userID != 0) && (m_factionSlots[ index ].m_friend.userID != m_localUserID) )
		{
			m_profilePopup.DisplayPlayerProfile( m_factionSlots[ index ].m_friend.userID );
			m_profilePopup.gameObject.SetActive( true );
		}
	}

	/// <summary>
	/// Ownership means the record's first player is the local profile. Being invited forces "not in
	/// game". Otherwise the user is in the game if any of seats 2 to 6 holds their ID.
	/// </summary>
	public void SetGameData( ShortSaveStruct data, bool bIsPlayerInvited, bool bIsGameReadyToStart )
	{	
		m_gameData = data;
		m_bIsPlayerOwner = data.player1ID == m_localPlayerProfile.userID;
		m_bIsPlayerInvited = bIsPlayerInvited;
		m_bIsGameReadyToStart = bIsGameReadyToStart;

		if( m_bIsPlayerOwner )
			m_bIsPlayerInGame = true;
		else
		if( m_bIsPlayerInvited )
			m_bIsPlayerInGame = false;
		else  
		if( data.player2ID == m_localPlayerProfile.userID ||
			data.player3ID == m_localPlayerProfile.userID ||
			data.player4ID == m_localPlayerProfile.userID ||
			data.player5ID == m_localPlayerProfile.userID ||
			data.player6ID == m_localPlayerProfile.userID )
			m_bIsPlayerInGame = true;
		else
			m_bIsPlayerInGame = false;
	}

	public void OnConfirmPopupCancelPressed()
	{
		m_confirmPopup.SetActive( false );
	}

	/// <summary>
	/// The owner deletes the game and anyone else withdraws; both then return to the lobby.
	/// </summary>
	public void OnConfirmPopupConfirmPressed()
	{
		m_confirmPopup.SetActive( false );

		if( m_bIsPlayerOwner )
		{
			WaterdeepLib.NetworkDeleteGame( (uint)m_gameData.gameID );
			ScreenManager.instance.GoToScene( "Online Lobby", true );
		}
		else
		{
			WaterdeepLib.NetworkWithdrawFromGame( (uint)m_gameData.gameID );
			ScreenManager.instance.GoToScene( "Online Lobby", true );
		}
	}

	public void Notified( PopupNotificationType type, string childPopupName, object data = null )
	{
		switch( type )
		{
		    case PopupNotificationType.PopupOpened:
			{
		        break;
			}
		    case PopupNotificationType.PopupClosedConfirm:
			{
		        break;
			}
		    case PopupNotificationType.PopupClosedCancel:
			{
		        break;
			}
		    case PopupNotificationType.PopupData:
			{
		        break;
			}
		}
	}

	/// <summary>
	/// Blocks the join silently if the game needs an unowned expansion. For example, gameType 12
	/// with available flags 4 gives 4, which is not 12, so the method returns. A ready game's owner
	/// launches it; everyone else gets the faction picker.
	/// </summary>
	public void OnJoinGameButtonPressed()
	{
		//Prevent users from joining a game that is not in the inventory
		if( m_InAppPurchase != null )
		{
			uint gameFlags = m_gameData.gameType;

			uint available = m_InAppPurchase.GetAvailableScenarioFlags();

			if( (gameFlags & available) != gameFlags )
			{
				return;
			}
		}
		
		if( m_bIsPlayerOwner && m_bIsGameReadyToStart )
		{
			WaterdeepLib.NetworkLaunchGame( (uint)m_gameData.gameID );

			ScreenManager.instance.GoToScene( "Online Lobby", true );
		}
		else
		{
			m_factionSelectAnimator.SetBool( "Open", true );
		}
	}

	/// <summary>
	/// An invited user sends parameters and then accepts. A user who is not seated sends parameters
	/// and then joins. A seated, uninvited user only has the picker closed.
	/// </summary>
	public void OnFactionSelectPressed( int index )
	{
		m_factionSelected = (uint)index;

		m_factionSelectAnimator.SetBool( "Open", false );

		GamePlayerParameters 		defaultParameters = new GamePlayerParameters();
		defaultParameters.avatar = (byte)m_localPlayerProfile.userAvatar; 
		defaultParameters.avatarColorIndex = (byte)m_factionSelected;

		if( m_bIsPlayerInvited)
		{
			Network.SendPlayerParameters( defaultParameters );
			WaterdeepLib.NetworkAcceptGameInvite( (uint)m_gameData.gameID );
			ScreenManager.instance.GoToScene( "Online Lobby", true );
		}
		else
		if( !m_bIsPlayerInGame)
		{
			m_factionSelectAnimator.SetBool( "Open", true );
			Network.SendPlayerParameters( defaultParameters );
			WaterdeepLib.NetworkJoinGame( m_gameData.gameID );
			ScreenManager.instance.GoToScene( "Online Lobby", true );
		}
	}

	/// <summary>
	/// Stops any pending delay and drops any buffered reply.
	/// </summary>
	public void HandleCreateCanceled()
	{
		if( m_delayCoroutine != null )
		{
			StopCoroutine( m_delayCoroutine );
			m_delayCoroutine = null;
		}

		m_bMinDialogDisplayTimeReached = false;
		m_bProcessCreateGameReply = false;
	}
	
	#region Network
	protected override void NetworkStart()
	{
	}
	
	protected override void NetworkOnDestroy()
	{
	}
	
	/// <summary>
	/// A join reply is handled at once if the minimum time has passed; otherwise it is stored for
	/// ProcessDelayTime. For status updates, eventData is the user ID. Only the first slot with a
	/// matching ID is updated, because of the break.
	/// </summary>
	protected override void NetworkEventCallback( NetworkEvent.EventType eventType, int eventData )
	{
		base.NetworkEventCallback( eventType, eventData );

		if( eventType == NetworkEvent.EventType.Event_JoinGameReply )
		{
			if( m_bMinDialogDisplayTimeReached )
			{
				ProcessJoinGameReply( eventData );
			}
			else 
			{
				m_createGameReplyData = eventData;
				m_bProcessCreateGameReply = true;
			}
		}
		else if ( eventType == NetworkEvent.EventType.Event_UpdatedOnlineStatus )
		{
			uint userID = (uint) eventData;
			PlayerOnlineStatus status = (PlayerOnlineStatus) Network.GetUserOnlineStatus( userID );

			for( int i = 0; i < m_factionSlots.Length; i++ )
			{
				if(m_factionSlots[i].m_friend.userID == userID )
				{
					m_factionSlots[i].SetOnlineStatusVisible( true );
					m_factionSlots[i].SetOnlineStatus( status );
					break;
				}
			}	
		}
	}
	#endregion
	
	void UpdateTimerLabel()
	{
		// updateTime is treated as seconds and formatted for display.
		m_timerValueText.text = PlayerTimers.GetTimeStringFromSeconds( (int)m_gameData.updateTime );
	}
	
	
	void ProcessJoinGameReply( int eventData )
	{		
	}
	

	
	/// <summary>
	/// Adds Time.time deltas at each end of frame until the total is reached, then replays any
	/// buffered reply. With a total of 1.5 and 0.5 s frames, the first delta is 0, then 0.5, 1.0
	/// and 1.5, so it finishes after four waits. A total of zero or less finishes at once.
	/// </summary>
	IEnumerator ProcessDelayTime( float totalDelayTime )
	{
		float accumulatedTime = 0;
		float previousTime = Time.time;
		
		m_bMinDialogDisplayTimeReached = false;
		
		while( accumulatedTime < totalDelayTime )
		{
			accumulatedTime += Time.time - previousTime;
			previousTime = Time.time;
			
			yield return new WaitForEndOfFrame();
		}
		
		m_bMinDialogDisplayTimeReached = true;
		
		if( m_bProcessCreateGameReply )
		{
			ProcessJoinGameReply( m_createGameReplyData );
		}
	}
}
