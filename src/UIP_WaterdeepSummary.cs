/*
 * Builds and refreshes one player's summary panel from the native game state. Init pins a byte
 * buffer, has WaterdeepLib fill it with the player's state, and sets up the name, avatar,
 * corruption visibility and faction art. UpdateData repeats that read for the counters, then asks
 * the library for the player's intrigue, active quest, completed quest and building instance ids,
 * creates a card object for each, hands it to the summary locator and records it in one of four
 * lists. UpdateCardDisplay shows one list at a time, and ClearCardLists destroys every listed
 * card. Init must run first, since it creates the lists and sets the player id and card manager
 * that UpdateData uses.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Runtime.InteropServices;

//Summary panel for each player
//All data and display are controlled in this script
///////////////////////////////////////////////////////
public class UIP_WaterdeepSummary : MonoBehaviour
{
	/// <summary>
	/// Passed to the locator in Init as its card display scale.
	/// </summary>
	public float m_cardScale = 0.5f;
	/// <summary>
	/// Byte size of the buffers the native library writes player and building state into; the same
	/// size is passed to each call as the limit, and the marshalled structs are read from the start
	/// of these buffers.
	/// </summary>
	public const int k_maxDataSize = 512;
	
	// max cards we are trying to support 
	const int k_maxCardCount = 64;

	public Text m_name;
	public Avatar_UI m_avatar;
	public GameObject m_firstPlayerObj;
	public Text m_numWorkers;
	public Text m_VP;
	public Text m_gold;
	public Text m_fighters;
	public Text m_clerics;
	public Text m_rogues;
	public Text m_wizards;
	public GameObject m_corruptionBase;
	public Text m_corruption;
	public GameObject[] m_factionNodes;
	public ColorByFaction m_colorizer;

	public GameObject m_cardContentNode;

	[HideInInspector]
	public int m_playerID;
	[HideInInspector]
	public bool m_bLocalPlayer;
	[HideInInspector]
	public int m_factionIndex;
	/// <summary>
	/// Which card list UpdateCardDisplay shows: 0 active quests, 1 intrigue, 2 completed quests, 3
	/// buildings; any other value hides all four. It starts at 0 and is reapplied at the end of
	/// each UpdateData.
	/// </summary>
	private int m_cardDisplay;

	public WaterdeepAnimationLocatorSummary m_animLocator;
	
	/// <summary>
	/// Turns instance ids into card GameObjects for UpdateData; set in Init.
	/// </summary>
	private WaterdeepCardManager m_cardManager;
	/// <summary>
	/// The four lists are created in Init, appended to by UpdateData and emptied only by
	/// ClearCardLists, which also destroys their card objects.
	/// </summary>
	private List<WaterdeepCard> m_activeQuestList;
	private List<WaterdeepCard> m_completedQuestList;
	private List<WaterdeepCard> m_intrigueList;
	private List<WaterdeepCard> m_buildingList;
	

	//Initiatlize the display
	///////////////////////////////////////////////////////
	public void Init( int playerID, WaterdeepCardManager cardManager, bool bUseCorruption, bool bLocal )
	{
		m_bLocalPlayer = bLocal;
		m_playerID = playerID;
		m_cardManager = cardManager;
		m_activeQuestList = new List<WaterdeepCard>();
		m_completedQuestList = new List<WaterdeepCard>();
		m_intrigueList = new List<WaterdeepCard>();
		m_buildingList = new List<WaterdeepCard>();
		
		// The locator is configured before any card is placed, so scale, layer, local-player
		// visibility and sort order already apply to the first card.
		m_animLocator.SetCardDisplayScale( m_cardScale );
		m_animLocator.SetOverrideAnimationLayer( m_animLocator.gameObject );
		m_animLocator.SetIsLocalPlayer( bLocal );
		m_animLocator.SetSortCompareFunction( CustomSortActiveAndCompletedQuests );

		//Get player data
		byte[] data = new byte[k_maxDataSize];
		// Pinned so the garbage collector cannot move the buffer while the native call writes
		// through its raw address; it stays pinned until Free at the end of Init.
		GCHandle handle = GCHandle.Alloc( data, GCHandleType.Pinned );
		System.IntPtr PlayerState = handle.AddrOfPinnedObject();
		// The library fills at most k_maxDataSize bytes; PtrToStructure then copies them into a
		// managed GamePlayerState, so the reads below use that copy.
		WaterdeepLib.GetGamePlayerState( playerID, PlayerState, k_maxDataSize );
		GamePlayerState playerData = (GamePlayerState)Marshal.PtrToStructure( PlayerState, typeof( GamePlayerState ) );

		//Setup player name
		m_name.text = playerData.displayName;
		
		//Setup avatar
		m_avatar.SetAvatar( playerData.playerAvatar, true );
		
		//Setup corruption
		m_corruptionBase.SetActive( bUseCorruption );
		
		//Setup faction splash
		m_factionIndex = playerData.playerFaction;
		// Only the node whose index equals the player's faction stays active; a faction outside
		// the array's range leaves every node hidden.
		for (int i=0; i < m_factionNodes.Length; i++)
		{
			m_factionNodes[i].SetActive( m_factionIndex == i );
		}
		m_colorizer.Colorize( (uint)m_factionIndex );

		// Released after PtrToStructure has copied the data; releasing earlier would let the
		// buffer move before it is read.
		handle.Free();
	}
	
	
	//Called all the time to refresh the data being displayed
	///////////////////////////////////////////////////////
	public void UpdateData()
	{
		//Display player data
		byte[] data = new byte[k_maxDataSize];
		// Same pin, call and copy sequence as Init, repeated on every call so the counters reflect
		// the current native state.
		GCHandle handle = GCHandle.Alloc( data, GCHandleType.Pinned );
		System.IntPtr PlayerState = handle.AddrOfPinnedObject();
		WaterdeepLib.GetGamePlayerState( m_playerID, PlayerState, k_maxDataSize );
		GamePlayerState playerData = (GamePlayerState)Marshal.PtrToStructure( PlayerState, typeof( GamePlayerState ) );

		//Setup first player coin
		bool bFirstPlayer = playerData.firstPlayer != 0;	//data is returned as an int for some reason instead of a bool
		m_firstPlayerObj.SetActive( bFirstPlayer );
		
		//Setup resource counts
		m_numWorkers.text = playerData.workerCount.ToString( );
		m_VP.text = playerData.resourceCountVP.ToString( );
		m_gold.text = playerData.resourceCountGold.ToString( );
		m_fighters.text = playerData.resourceCountFighter.ToString( );
		m_clerics.text = playerData.resourceCountCleric.ToString( );
		m_rogues.text = playerData.resourceCountRogue.ToString( );
		m_wizards.text = playerData.resourceCountWizard.ToString( );
		m_corruption.text = playerData.resourceCountCorruption.ToString( );
		
		//Setup quest and building cards
		bool bHandFadeIsMobile = ( PlatformManager.s_instance.GetDeviceType() == PlatformManager.DeviceType.PHONE );
		// One pinned id buffer is reused for all four GetInstanceList queries; each loop reads its
		// ids before the next query overwrites them. The loops index it up to the returned count,
		// so they rely on that count not exceeding k_maxCardCount (64).
		int[] cardIdList = new int[k_maxCardCount];
		GCHandle cardHandle = GCHandle.Alloc( cardIdList, GCHandleType.Pinned );
		System.IntPtr cardIdBuffer = cardHandle.AddrOfPinnedObject();
		
		//create intrigue cards
		int numCards = WaterdeepLib.GetInstanceList( GameData.WaterdeepInstanceListType.PLAYER_INTRIGUE, m_playerID, cardIdBuffer, k_maxCardCount );
		// Each call creates fresh card objects and appends them, so cards already in the lists
		// stay there unless ClearCardLists ran first.
		for (int id=0; id<numCards; id++)
		{
			int instanceID = cardIdList[ id ];
			GameObject go = m_cardManager.CreateCardFromInstanceID( instanceID, false );
            if ( go != null )
            {
				go.SetActive( true );
				WaterdeepCard script = go.GetComponent<WaterdeepCard>();
				// Summary cards are display only: card dragging is turned off, while the
				// DragObject passes vertical drags on to the scroll view.
				script.SetDragType( ECardDragType.Never );
                
				DragObject drag = go.GetComponent<DragObject>();
				drag.m_bSendVerticalDragToParentScrollRect = true;		//allow parent scroller to move this object

                AnimateObject animateObject = script.GetComponent<AnimateObject>();
				// Face or back is set after placement, so the DisplayCardBack call below decides
				// what shows: the local player sees intrigue faces, other players see backs.
				m_animLocator.PlaceAnimateObject( animateObject, true, true );
				
                // display back  so intrigue id hidden 
                script.DisplayCardBack( m_bLocalPlayer ? false : true );	
				
                m_intrigueList.Add( script );
            }
            else
            {
                // A card the manager cannot create is skipped with a warning and never enters a
                // list.
                Debug.LogWarning("Failed to create card with ID: " + instanceID.ToString());
            }
		}

        //create quests in progress
        numCards = WaterdeepLib.GetInstanceList( GameData.WaterdeepInstanceListType.PLAYER_QUEST, m_playerID, cardIdBuffer, k_maxCardCount );
		for (int id=0; id<numCards; id++)
		{
			int instanceID = cardIdList[ id ];
			GameObject go = m_cardManager.CreateCardFromInstanceID( instanceID, false );
            if ( go != null )
            {
				go.SetActive( true );
				WaterdeepCard script = go.GetComponent<WaterdeepCard>();
				script.SetDragType( ECardDragType.Never );
				
				DragObject drag = go.GetComponent<DragObject>();
				drag.m_bSendVerticalDragToParentScrollRect = true;		//allow parent scroller to move this object

                AnimateObject animateObject = script.GetComponent<AnimateObject>();
				m_animLocator.PlaceAnimateObject( animateObject, true, true );

                // Active quests are shown face up for every player.
                script.DisplayCardBack( false );

                m_activeQuestList.Add( script );
            }
            else
            {
                Debug.LogWarning("Failed to create card with ID: " + instanceID.ToString());
            }
		}

        // create completed quests 
        numCards = WaterdeepLib.GetInstanceList( GameData.WaterdeepInstanceListType.PLAYER_COMPLETED, m_playerID, cardIdBuffer, k_maxCardCount );
        for (int id=0; id<numCards; id++)
        {
            int instanceID = cardIdList[ id ];
            GameObject go = m_cardManager.CreateCardFromInstanceID( instanceID, false );
            if ( go != null )
            {
                go.SetActive( true );
                WaterdeepCard script = go.GetComponent<WaterdeepCard>();
                script.SetDragType( ECardDragType.Never );
                
                // The back shows only for another player's completed quest without the rivalry
                // flag: being the local player or having the rivalry bit makes showBack true, and
                // DisplayCardBack receives its inverse. Example: remote player, rivalry bit clear,
                // showBack false, DisplayCardBack(true), back shown.
                bool showBack = m_bLocalPlayer;
                if ( ( script.GetQuestType() & (int)GameData.WaterdeepQuestType.QUEST_TYPE_FOR_RIVALRY ) != 0 )
                {
                    showBack = true;
                }

                DragObject drag = go.GetComponent<DragObject>();
                drag.m_bSendVerticalDragToParentScrollRect = true;		//allow parent scroller to move this object

                AnimateObject animateObject = script.GetComponent<AnimateObject>();
                // Registered with the locator before placement so the summary locator's IsHidden
                // recognises it as a completed card.
                m_animLocator.AddCompletedCard( script );
                // Placed with position set but rotation not set, unlike the other three lists.
                m_animLocator.PlaceAnimateObject( animateObject, true, false );

                script.DisplayCardBack( showBack==false );

                m_completedQuestList.Add( script );
            }
            else
            {
                Debug.LogWarning("Failed to create card with ID: " + instanceID.ToString());
            }
        }

        //create player owned buildings owned 
        numCards = WaterdeepLib.GetInstanceList( GameData.WaterdeepInstanceListType.PLAYER_BUILDING, m_playerID, cardIdBuffer, k_maxCardCount );
        // runtime instance data 
        byte[] buildingData = new byte[k_maxDataSize];
        // Second pinned buffer for per-building runtime data, reused for every building in the
        // loop.
        GCHandle buildingHandle = GCHandle.Alloc( buildingData, GCHandleType.Pinned );
        System.IntPtr BuildingState = buildingHandle.AddrOfPinnedObject();
        for (int id=0; id<numCards; id++)
        {
            // Fetches the runtime record for each owned building id into the pinned buffer.
            WaterdeepLib.GetInstanceData( GameData.WaterdeepInstanceDataType.BUILDING, cardIdList[ id ], BuildingState, k_maxDataSize );
            // The card shown is the one the building came from (sourcecard_instance_id), not the
            // building instance id itself.
            GameData.BuildingData buildingInstanceData = (GameData.BuildingData)Marshal.PtrToStructure( BuildingState, typeof(GameData.BuildingData) );

            // setup default value to be 0
            int instanceID = 0;
            // check to see if we have valid data 
            if ( buildingInstanceData.building_instance_id == cardIdList[ id ] )
            {
                // if so, use the source card id to create overlay card 
                instanceID = buildingInstanceData.sourcecard_instance_id;
            }
            
            // When the record's building id does not match the requested id, the data is treated
            // as invalid and id 0 is passed instead; a null result is logged and skipped like any
            // failed card.
            GameObject go = m_cardManager.CreateCardFromInstanceID( instanceID, false );
            if ( go != null )
            {
                go.SetActive( true );
                WaterdeepCard script = go.GetComponent<WaterdeepCard>();
                script.SetDragType( ECardDragType.Never );
                
                DragObject drag = go.GetComponent<DragObject>();
                drag.m_bSendVerticalDragToParentScrollRect = true;		//allow parent scroller to move this object
                
                AnimateObject animateObject = script.GetComponent<AnimateObject>();
                // Buildings pass a fourth placement argument of false; the other lists use the
                // three-argument call.
                m_animLocator.PlaceAnimateObject( animateObject, true, true, false );

                script.DisplayCardBack( false );

                m_buildingList.Add( script );
            }
            else
            {
                Debug.LogWarning("Failed to create card with ID: " + instanceID.ToString());
            }
        }
        
        // Reapplies the current list choice so the new cards follow it; otherwise every new card
        // would stay active, since each was activated when created.
        UpdateCardDisplay( m_cardDisplay );
        
        // free the handles 
        cardHandle.Free();
		// All three handles are released only after the loops finish, because the native calls
		// write through their addresses until then.
		handle.Free();
        buildingHandle.Free();
     }
	
	// update the location of cards to match display state 
	///////////////////////////////////////////////////////	
	public void UpdateCardDisplay( int cardDisplay )
	{
		// Stored so UpdateData can reapply the choice to cards it creates later.
		m_cardDisplay = cardDisplay;
		
        // active quests
        for (int i = 0; i < m_activeQuestList.Count; i++)
        {
            // Each list is toggled as a whole; for values 0 to 3 exactly one list is active.
            m_activeQuestList[i].gameObject.SetActive( m_cardDisplay == 0 );
        }
        
        // intrigue
        for (int i = 0; i < m_intrigueList.Count; i++)
        {
            m_intrigueList[i].gameObject.SetActive( m_cardDisplay == 1 );
        }
        
        // complete 
        for (int i = 0; i < m_completedQuestList.Count; i++)
        {
            m_completedQuestList[i].gameObject.SetActive( m_cardDisplay == 2 );
        }
        
        // buildings 
        for (int i = 0; i < m_buildingList.Count; i++)
        {
            m_buildingList[i].gameObject.SetActive( m_cardDisplay == 3 );
        }
    }
    
    // destroy all cards in all card lists 
	///////////////////////////////////////////////////////	
    public void ClearCardLists()
    {
        // active quests
        for (int i = 0; i < m_activeQuestList.Count; i++)
        {
            // Destroy removes the objects at the end of the frame; the lists are cleared only
            // after all four loops have read them.
            Destroy( m_activeQuestList[i].gameObject );
        }
        
        // complete 
        for (int i = 0; i < m_completedQuestList.Count; i++)
        {
            Destroy( m_completedQuestList[i].gameObject );
        }
        
        // intrigue
        for (int i = 0; i < m_intrigueList.Count; i++)
        {
            Destroy( m_intrigueList[i].gameObject );
        }
        
        // buildings 
        for (int i = 0; i < m_buildingList.Count; i++)
        {
            Destroy( m_buildingList[i].gameObject );
        }
        
        // clear out things
        m_activeQuestList.Clear();
        m_completedQuestList.Clear();
        m_intrigueList.Clear();
        m_buildingList.Clear();            
        
    }
    
    // sort so that resource trade cards are always at the end 
	///////////////////////////////////////////////////////	
    public static int CustomSortActiveAndCompletedQuests( Transform a, Transform b )
    {
        // Resolves each Transform to a WaterdeepCard, either directly or through an
        // AnimatePlaceholder's owner. If a cannot be resolved the result is 1 (a after b); if b
        // cannot, -1 (a before b); a is checked first, so two unresolved transforms give 1.
        WaterdeepCard aCard = a.GetComponent<WaterdeepCard>();
        if (aCard == null)
		{
			AnimatePlaceholder ap = a.GetComponent<AnimatePlaceholder>();
			if ( ap == null )
				return 1;
			aCard = ap.GetOwner().GetComponent<WaterdeepCard>();
			if ( aCard == null )
				return 1;
		}
        
        WaterdeepCard bCard = b.GetComponent<WaterdeepCard>();
        if (bCard == null)
		{
			AnimatePlaceholder ap = b.GetComponent<AnimatePlaceholder>();
			if ( ap == null )
				return -1;
			bCard = ap.GetOwner().GetComponent<WaterdeepCard>();
			if ( bCard == null )
				return -1;
		}
            
        // A card counts as a resource quest only when its quest type equals QUEST_TYPE_RESOURCE
        // exactly, while rivalry below is a bit test. A negative result ranks a before b: a
        // resource quest against a non-resource quest gives -1.
        bool aIsResource = ( aCard.GetQuestType() == (int)GameData.WaterdeepQuestType.QUEST_TYPE_RESOURCE );
        bool bIsResource = ( bCard.GetQuestType() == (int)GameData.WaterdeepQuestType.QUEST_TYPE_RESOURCE );
        if ( aIsResource && !bIsResource )
        {
            return -1;
        }
        if ( bIsResource && !aIsResource )
        {
            return 1;
        }
        
        // Reached only when both or neither are resource quests; then a rivalry-flagged card ranks
        // ahead of one without the flag. Example: a has the rivalry bit, b does not, result -1.
        bool aIsRivalry = ( (aCard.GetQuestType() & (int)GameData.WaterdeepQuestType.QUEST_TYPE_FOR_RIVALRY) != 0);
        bool bIsRivalry = ( (bCard.GetQuestType() & (int)GameData.WaterdeepQuestType.QUEST_TYPE_FOR_RIVALRY) != 0);
                
        if ( aIsRivalry && !bIsRivalry )
        {
            return -1;
        }
        if ( bIsRivalry && !aIsRivalry )
        {
            return 1;
        }
        // Equal rank otherwise, leaving their relative order to the sort.
        return 0;
    }
}
