/*
 * Lobby screen listing the user's online games. On entry it either reconnects or initializes the
 * list with HandleClickOnSlot as the click callback, shows the local profile and selects the
 * active-games tab. A slot click is first checked against purchased expansions. It then either
 * hands the game to the Join/View screen via SetGameData, acts at once, or opens a confirmation
 * popup. The click type and slot are remembered, so OnConfirmButtonPressed and
 * OnCancelButtonPressed act on the most recent click.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
   
public class UI_OnlineLobby : UI_NetworkBase
{
	public UIC_OnlineGameList	m_onlineGameList;
	public GameObject			m_confirmPopup;
	public Text					m_confirmPopupText;
	public Text					m_userNameLabel;
	public Text					m_userRatingLabel;
	public Avatar_UI			m_userAvatar;
	public GameObject			m_IAPPopup;

	public Toggle				m_Toggle_ActiveGameList;
	public Toggle				m_Toggle_CompletedGameList;
	public Toggle				m_Toggle_FindGameList;
	public Text					m_ActiveListText;

	/// <summary>
	/// Objects switched on at each entry, while the next array's objects are switched off.
	/// </summary>
	public GameObject[]			m_BottomButtonsToTurnOn;
	public GameObject[]			m_BottomButtonsToTurnOff;

	public AudioSource			m_selectSlotAudio;
	public AudioSource			m_toggleAudio;

	/// <summary>
	/// When unassigned, launch clicks call the network directly and invite clicks fall back to the
	/// confirmation popup.
	/// </summary>
	public UI_OnlineJoinViewGame	m_joinGameScreen;

	/// <summary>
	/// Set while code changes toggles itself, so OnToggleButtonPressed ignores the resulting
	/// callbacks.
	/// </summary>
	private bool			m_bIgnoreToggles;
	/// <summary>
	/// Both fields are written at the end of HandleClickOnSlot. Cancel dereferences the slot, so a
	/// click must come before it.
	/// </summary>
	private UIP_GameSlot.ClickEventType		m_lastGameSlotClickEvent;
	private UIP_GameSlot					m_lastGameSlotSelected;


	
	//-----------------------------------------
	public void OnEnterMenu()
	{
		//Turn on the "bottom buttons"
		for( int i = 0; i < m_BottomButtonsToTurnOn.Length; i++ )
		{
			m_BottomButtonsToTurnOn[i].SetActive( true );
		}

		//Turn off other associated buttons
		for( int i = 0; i < m_BottomButtonsToTurnOff.Length; i++ )
		{
			m_BottomButtonsToTurnOff[i].SetActive( false );
		}
	
		// While disconnected it only reconnects, leaving the list, profile and tabs untouched.
		if( !Network.m_Network.m_bConnectedToServer )
		{		
			TryNetworkReconnect();
		}
		else
		{
			m_onlineGameList.Initialize( Network.m_Network, HandleClickOnSlot, this );
			Network.ClearMonitorGame();
			
			//Display local user information
			if(UI_NetworkBase.m_localPlayerProfile.userID == UI_NetworkBase.m_localUserID)
			{
				DisplayLocalPlayerProfile( UI_NetworkBase.m_localPlayerProfile.userID == UI_NetworkBase.m_localUserID );
			}
			else
			{
				RequestLocalPlayerProfile( null );
			}
	
			// Setting isOn on a Unity Toggle fires its value-changed callback, hence the guard.
			// Because the active toggle was just turned on, the first branch below runs.
			m_bIgnoreToggles = true;
			m_Toggle_ActiveGameList.isOn = true;
			m_Toggle_CompletedGameList.isOn = false;
			m_Toggle_FindGameList.isOn = false;
			m_bIgnoreToggles = false;
			
			if( m_Toggle_ActiveGameList != null && m_Toggle_ActiveGameList.isOn ) {
				EnableActiveGameList();
			} else if( m_Toggle_CompletedGameList != null && m_Toggle_CompletedGameList.isOn ) {
				EnableCompletedGameList();
			} else if( m_Toggle_FindGameList != null && m_Toggle_FindGameList.isOn ) {
				EnableFindGameList();
			}
		}
	}

	/// <summary>
	/// Stops every coroutine on this behaviour before tearing down the list.
	/// </summary>
	public void OnExitMenu( bool bUnderPopup )
	{
		StopAllCoroutines();
		m_onlineGameList.Destroy();
	}

	/// <summary>
	/// Runs the network call that matches the remembered click. Resume also loads the game screen
	/// at the slot's round. The delete, forfeit, withdraw and matchmaking cases also drop the slot
	/// from the list, while launch and accept leave it there.
	/// </summary>
	public void OnConfirmButtonPressed()
	{
		m_confirmPopup.SetActive( false );

		switch( m_lastGameSlotClickEvent )
		{
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkLaunchGame:
				WaterdeepLib.NetworkLaunchGame(m_lastGameSlotSelected.GetNetworkGameID());		
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkAcceptInvite:
				WaterdeepLib.NetworkAcceptGameInvite(m_lastGameSlotSelected.GetNetworkGameID());	
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkResumeGame:
				WaterdeepLib.NetworkResumeGame((int)m_lastGameSlotSelected.GetNetworkGameID());
				ScreenManager.instance.LoadIntoGameScreen( m_lastGameSlotSelected.GetGameSlotData().roundNumber );
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkDeleteGame:
				WaterdeepLib.NetworkDeleteGame(m_lastGameSlotSelected.GetNetworkGameID());	
				m_onlineGameList.RemoveGameSlotFromList( m_lastGameSlotSelected );
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkForfeitGame:
				WaterdeepLib.NetworkForfeitGame(m_lastGameSlotSelected.GetNetworkGameID(), false);
				m_onlineGameList.RemoveGameSlotFromList( m_lastGameSlotSelected );
			    break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkForfeitGameLastPlayer:
				WaterdeepLib.NetworkForfeitGame(m_lastGameSlotSelected.GetNetworkGameID(), true);
				m_onlineGameList.RemoveGameSlotFromList( m_lastGameSlotSelected );
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkWithdrawFromGame:
				WaterdeepLib.NetworkWithdrawFromGame(m_lastGameSlotSelected.GetNetworkGameID());
				m_onlineGameList.RemoveGameSlotFromList( m_lastGameSlotSelected );
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkDeleteMatchmakingGame:
				WaterdeepLib.NetworkDeleteMatchmakingGame(m_lastGameSlotSelected.GetNetworkGameID());
				m_onlineGameList.RemoveGameSlotFromList( m_lastGameSlotSelected );
				break;

			default:
				break;
		}		
	}
	
	/// <summary>
	/// Clears the delete mode that HandleClickOnSlot set when it opened the popup.
	/// </summary>
	public void OnCancelButtonPressed()
	{
		m_confirmPopup.SetActive( false );
		m_lastGameSlotSelected.TurnOnDeleteMode(false);
	}
	
	/// <summary>
	/// Acts only when exactly one toggle is on; any other combination, such as two on or none,
	/// changes nothing.
	/// </summary>
	public void OnToggleButtonPressed()
	{

	
		if( m_bIgnoreToggles )
			return;
		
		//Active Games Toggle ON
		if( m_Toggle_ActiveGameList.isOn && !m_Toggle_CompletedGameList.isOn && !m_Toggle_FindGameList.isOn)
		{
			EnableActiveGameList();
		}
		//Completed Games Toggle ON
		else if( !m_Toggle_ActiveGameList.isOn && m_Toggle_CompletedGameList.isOn && !m_Toggle_FindGameList.isOn )
		{
			EnableCompletedGameList();
		}
		else if ( !m_Toggle_ActiveGameList.isOn && !m_Toggle_CompletedGameList.isOn && m_Toggle_FindGameList.isOn)
		{
			EnableFindGameList();
			
		}
	}

	/// <summary>
	/// Sets the base-class flag only while this screen's object is active.
	/// </summary>
	public void IgnoreNetworkEvents()
	{
		if( gameObject.activeSelf )
		{
			m_bIgnoreNetworkEvents = true;
		}
	}

	public void EnableActiveGameList()
	{
		if( m_onlineGameList != null ) {
			// The second and third arguments pick the list: neither for active, the second for
			// completed, the third for find. The header text changes even if the list is missing.
			m_onlineGameList.EnableGameList( true, false, false );
		}
		m_ActiveListText.text = "Active Games & Matchmaking Requests";
	}
	
	public void EnableCompletedGameList()
	{
		if( m_onlineGameList != null ) {		
			m_onlineGameList.EnableGameList( true, true, false );
		}
		m_ActiveListText.text = "Completed Games";
	}
	
	public void EnableFindGameList()
	{
		if( m_onlineGameList != null ) {		
			m_onlineGameList.EnableGameList( true, false, true );
		}
		m_ActiveListText.text = "Games Looking For Players";
	}

	/// <summary>
	/// Waits 60 seconds per loop, with an extra 30 on the first wait for the completed list, so 90
	/// then 60, 60 and so on.
	/// </summary>
	IEnumerator CheckForNewChat( bool bIsCompleteList )
	{
		bool bIsFirstLoop = true;
		while(true)
		{
			yield return new WaitForSeconds(60 + (bIsCompleteList && bIsFirstLoop ? 30 : 0));
			bIsFirstLoop = false;
		}
	}

	#region Network
	protected override void NetworkStart()
	{
	}
	
	protected override void NetworkOnDestroy()
	{
	}
	
	/// <summary>
	/// If the IAP manager object or its component is missing, the click is ignored and not
	/// recorded. The flag test rejects any game needing an unowned expansion; for example, gameType
	/// 8 with available flags 6 gives 0, which is not 8, so the IAP popup opens. Launch passes
	/// ready=true to the join screen, invite passes invited=true, resume acts without confirmation,
	/// destructive actions open the popup in delete mode, and any other click opens the join screen
	/// with both flags false.
	/// </summary>
	void HandleClickOnSlot (UIP_GameSlot slot, UIP_GameSlot.ClickEventType evt)
	{
		// Check the purchased content before handling the slot
		GameObject objIap = GameObject.FindGameObjectWithTag( "IAP Manager" );
		if( objIap == null )
		{
			return;
		}
			
		InAppPurchaseWrapper iap = objIap.GetComponent<InAppPurchaseWrapper>();
		if( iap == null )
		{
			return;
		}
			
		ShortSaveStruct data = slot.GetGameSlotData();
		uint gameFlags = data.gameType;
		
		if( (gameFlags & iap.GetAvailableScenarioFlags()) != gameFlags )
		{
			m_IAPPopup.SetActive( true );
			return;
		}
		
		switch( evt )
		{
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkLaunchGame:
				if( m_selectSlotAudio != null ) {
					m_selectSlotAudio.Play();
				}
				if( m_joinGameScreen != null ) {		
					m_joinGameScreen.SetGameData( slot.GetGameSlotData(), false, true );
			        ScreenManager.instance.PushScene( "Join/View Game" );
				} else {
					WaterdeepLib.NetworkLaunchGame(slot.GetNetworkGameID());		
				}
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkAcceptInvite:
				if( m_selectSlotAudio != null ) {
					m_selectSlotAudio.Play();
				}
				if( m_joinGameScreen != null ) {		
					m_joinGameScreen.SetGameData( slot.GetGameSlotData(), true, false );
			        ScreenManager.instance.PushScene( "Join/View Game" );
				} else {
					m_confirmPopupText.text = "Do you want to accept the game invite?";
					m_confirmPopup.SetActive( true );	
				}
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkResumeGame:
				WaterdeepLib.NetworkResumeGame((int)slot.GetNetworkGameID());
				ScreenManager.instance.LoadIntoGameScreen( slot.GetGameSlotData().roundNumber );
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkDeleteGame:
				if( m_selectSlotAudio != null ) {
					m_selectSlotAudio.Play();
				}			
				m_confirmPopupText.text = "Do you want to delete this game?";
				m_confirmPopup.SetActive( true );
				slot.TurnOnDeleteMode(true);	
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkForfeitGame:
				if( m_selectSlotAudio != null ) {
					m_selectSlotAudio.Play();
				}			
				m_confirmPopupText.text = "Are you sure you want to forfeit this game?";
				m_confirmPopup.SetActive( true );
				slot.TurnOnDeleteMode(true);		
			    break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkForfeitGameLastPlayer:
				if( m_selectSlotAudio != null ) {
					m_selectSlotAudio.Play();
				}			
				m_confirmPopupText.text = "All opponents have forfeited.\nYou win!";
				m_confirmPopup.SetActive( true );
				slot.TurnOnDeleteMode(true);		
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkWithdrawFromGame:
				if( m_selectSlotAudio != null ) {
					m_selectSlotAudio.Play();
				}			
				m_confirmPopupText.text = "Are you sure you want\nto withdraw from\nthis game?";
				m_confirmPopup.SetActive( true );
				slot.TurnOnDeleteMode(true);		
				break;
			case UIP_GameSlot.ClickEventType.Evt_Click_NetworkDeleteMatchmakingGame:
				if( m_selectSlotAudio != null ) {
					m_selectSlotAudio.Play();
				}			
				m_confirmPopupText.text = "Are you sure you want to delete this Quick Match request?";
				m_confirmPopup.SetActive( true );
				slot.TurnOnDeleteMode(true);		
				break;

			default:
				if( m_selectSlotAudio != null ) {
					m_selectSlotAudio.Play();
				}			
				if( m_joinGameScreen != null ) {		
					m_joinGameScreen.SetGameData( slot.GetGameSlotData(), false, false );
			        ScreenManager.instance.PushScene( "Join/View Game" );
				}
				break;
		}
		// Recorded after the switch for every click that passes the IAP checks, so confirm and
		// cancel act on this slot.
		m_lastGameSlotClickEvent = evt;
   		m_lastGameSlotSelected = slot;
	}

	
	protected override void NetworkEventCallback( NetworkEvent.EventType eventType, int eventData )
	{
		base.NetworkEventCallback( eventType, eventData );
		
		if( eventType == NetworkEvent.EventType.Event_UpdatedPlayerProfile )
		{
			// Refreshes the header only for the local user's profile event.
			if( eventData == (long)m_localUserID )
			{
				DisplayLocalPlayerProfile( true );
			}
		}
	}

		void Update()
		{
			
		
		
		}
		
		
	#endregion
	/// <summary>
	/// Shows or hides the avatar, name and rating together. When hiding, it requests a fresh
	/// profile, and NetworkEventCallback shows it again once the local user's
	/// Event_UpdatedPlayerProfile arrives.
	/// </summary>
	void DisplayLocalPlayerProfile( bool bVisible )
	{
		m_userAvatar.enabled = bVisible;
		m_userNameLabel.enabled = bVisible;
		m_userRatingLabel.enabled = bVisible;
		
		if( bVisible )
		{
			m_userNameLabel.text = m_localPlayerProfile.displayName;
			m_userRatingLabel.text = m_localPlayerProfile.userGameStats.userRating.ToString();
			
			m_userAvatar.SetAvatar( m_localPlayerProfile.userAvatar, false );
		}
		else
		{
			RequestLocalPlayerProfile( null );
		}
	}
}
