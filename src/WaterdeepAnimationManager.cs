/*
 * Turns animation events from the game's event buffer into on-screen motion of cards, worker
 * pieces and resource tokens, extending the base AnimationManager's locator and queue system. Each
 * event handler copies a native struct out of an IntPtr, finds the scene object or spawns token
 * prefabs, picks source and destination anchors, and calls StartAnimation, QueueAnimation or
 * StartAnimationToPlaceholder. Speed and pause values come from the "Option_AnimationSpeed" player
 * preference each time they are needed. Tokens in flight and pending plot-quest resources are
 * tracked so SubtractAnimatingResources can take not-yet-arrived amounts off a player state. Hit
 * effects spawned on arrival are held in a list that Update clears once their animators report
 * "Done".
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.Events;

public class WaterdeepAnimationManager : AnimationManager
{
	private const uint k_cardEffectPlay = 1 ;
	private const uint k_cardEffectUseAbility = 2 ;
	private const uint k_cardEffectDraw = 3 ;
	private const uint k_cardEffectDraft = 4 ;
	private const uint k_cardEffectDiscard = 5 ;
	private const uint k_cardEffectPass = 6 ;
	private const uint k_cardEffectComplete = 7 ;
	
	/// <summary>
	/// Bit tested in a card event's animation_extra_data; when set, the card animation gets
	/// k_AnimationFlagForceToStart so it starts from its source position at once.
	/// </summary>
	private const uint k_animExtraPlotQuestTrigger				= 0x20000 ;

	//========================================
	// Animation Speed constants
	//
	private const float k_AnimationMovementRateXY				= 24.0f ;
	/// <summary>
	/// Base rates for the rate setters below; each is multiplied by a speed-derived factor, so Z
	/// works out to 288 and rotation to 540 before scaling.
	/// </summary>
	private const float k_AnimationMovementRateZ				= 12.0f * 24.0f ;
	private const float k_AnimationRotationRate					= 18.0f * 30.0f ;
	private const float k_AnimationScaleRate					= 1.3f ;
	
	/// <summary>
	/// Scene managers used to resolve instance IDs from events into cards, buildings, workers and
	/// players; a missing card or worker manager makes the matching handler return without
	/// animating.
	/// </summary>
	[SerializeField]
	private WaterdeepCardManager m_CardManager = null;
	[SerializeField]
	private WaterdeepBuildingManager m_BuildingManager = null;
	[SerializeField]
	private WaterdeepWorkerManager m_WorkerManager = null;
	[SerializeField]
	private WaterdeepGame m_WaterdeepGame = null;
	
	/// <summary>
	/// Locators bound to the discard location's instance IDs in RebuildAnimationManager: the
	/// visible one for IDs 0 and 1, the hidden one for ID 2.
	/// </summary>
	[SerializeField]
	private WaterdeepAnimationLocator m_LocatorAnnounceVisible = null ;
	[SerializeField]
	private WaterdeepAnimationLocator m_LocatorAnnounceHidden = null ;

	/// <summary>
	/// Token prefabs spawned per unit by StartAnimationResource; a null prefab for the chosen
	/// resource type stops the whole event, except the five-coin prefab, which is optional and only
	/// used when present.
	/// </summary>
	[SerializeField]
	private GameObject m_AnimateClericTokenPrefab = null ;
	[SerializeField]
	private GameObject m_AnimateFighterTokenPrefab = null ;
	[SerializeField]
	private GameObject m_AnimateRogueTokenPrefab = null ;
	[SerializeField]
	private GameObject m_AnimateWizardTokenPrefab = null ;
	/// <summary>
	/// The five-coin prefab lets one token carry a value of 5, so a coin gain of 7 shows as one
	/// five-coin and two one-coin tokens.
	/// </summary>
	[SerializeField]
	private GameObject m_AnimateOneCoinTokenPrefab ;
	[SerializeField]
	private GameObject m_AnimateFiveCoinTokenPrefab ;
	[SerializeField]
	private GameObject m_AnimateVictoryPointTokenPrefab ;
	[SerializeField]
	private GameObject m_AnimateVictoryPointPenaltyTokenPrefab ;
	[SerializeField]
	private GameObject m_AnimateSkullTokenPrefab ;
	
	/// <summary>
	/// Hit effects spawned at the receiving player's resource node when a token arrives there; a
	/// null entry means no effect for that resource type.
	/// </summary>
	[SerializeField]
	private GameObject m_HitClericPrefab = null ;
	[SerializeField]
	private GameObject m_HitFighterPrefab = null ;
	[SerializeField]
	private GameObject m_HitRoguePrefab = null ;
	[SerializeField]
	private GameObject m_HitWizardPrefab = null ;
	[SerializeField]
	private GameObject m_HitCoinPrefab = null ;
	[SerializeField]
	private GameObject m_HitSkullPrefab = null ;
	[SerializeField]
	private GameObject m_HitVPGemPrefab = null ;

	/// <summary>
	/// Indexed by resource type value; played when a token bound for a player finishes, and
	/// negative victory point tokens use the corruption slot instead.
	/// </summary>
	public AudioClip[] m_ResourceAudioClips ;

	/// <summary>
	/// Tokens that have started flying and not yet reached their destination;
	/// SubtractAnimatingResources reads it, and EndResourceAnimationCallback removes each token on
	/// arrival.
	/// </summary>
	private List<WaterdeepResource>			m_AnimateResourceList = new List<WaterdeepResource>() ;
	/// <summary>
	/// Spawned hit effects, polled every frame by Update and destroyed once their animator reaches
	/// the "Done" state.
	/// </summary>
	private List<GameObject>				m_ResourceHitEffectList = new List<GameObject>() ;
	
	/// <summary>
	/// Object set from outside to be reused as the next token instead of instantiating a prefab; it
	/// is consumed by the first loop pass of StartAnimationResource and then set back to null.
	/// </summary>
	private WaterdeepResource m_PendingResourceAnimation = null;

	/// <summary>
	/// Plot-quest resources that are owed to a player but whose tokens have not started moving;
	/// added and removed from outside, and counted by SubtractAnimatingResources.
	/// </summary>
	private List<PlotQuestEffectPendingResources>	m_PlotQuestEffectPendingResourcesList = new List<PlotQuestEffectPendingResources>() ;
	
	/// <summary>
	/// Binds the three animation event types to their handlers; a null buffer leaves nothing
	/// registered.
	/// </summary>
	public void RegisterEventHandlers( GameEventBuffer game_event_buffer )
	{
		if ( game_event_buffer == null ) return ;

		game_event_buffer.RegisterEventHandler( (uint)GameStruct.eEventType.ANIMATION_CARD, new UnityAction<IntPtr, GameEventFeedback>( HandleEventAnimationCard ) ) ;
		game_event_buffer.RegisterEventHandler( (uint)GameStruct.eEventType.ANIMATION_WORKER, new UnityAction<IntPtr, GameEventFeedback>( HandleEventAnimationWorker ) ) ;
		game_event_buffer.RegisterEventHandler( (uint)GameStruct.eEventType.ANIMATION_RESOURCE, new UnityAction<IntPtr, GameEventFeedback>( HandleEventAnimationResource ) ) ;
	}

	/// <summary>
	/// The base update runs first, then hit effects are culled.
	/// </summary>
	protected override void Update()
	{
		base.Update();

		// Manual index loop because entries are removed mid-iteration: after Remove the next item
		// shifts into slot ii, so the index only advances when nothing was removed. Entries with
		// no object or no Animator are kept and are only cleared by DestroyAllAnimatingResources.
		int ii = 0 ;
		while( ii < m_ResourceHitEffectList.Count )
		{
			GameObject animating_object = m_ResourceHitEffectList[ii] ;
			if ( animating_object )
			{
				Animator animator_object = animating_object.GetComponent<Animator>() ;
				if ( animator_object )
				{
					// Layer 0 is checked; the effect's animator controller is expected to end in a
					// state named "Done".
					if ( animator_object.GetCurrentAnimatorStateInfo(0).IsName( "Done" ) )
					{
						m_ResourceHitEffectList.Remove( animating_object ) ;
						Destroy( animating_object ) ;
						continue ;
					}
				}
			}
			++ii ;
		}
	}
	
	/// <summary>
	/// Maps discard-location instance IDs onto the two announce locators; a locator that is not
	/// assigned leaves its IDs unmapped.
	/// </summary>
	public void RebuildAnimationManager()
	{
		if ( m_LocatorAnnounceVisible )
		{
			// Discarded Card
			SetAnimationLocator( (int)GameStruct.eCardLocation.LOCATION_DISCARD, 0, m_LocatorAnnounceVisible ) ;
			SetAnimationLocator( (int)GameStruct.eCardLocation.LOCATION_DISCARD, 1, m_LocatorAnnounceVisible ) ;
		}
		
		if ( m_LocatorAnnounceHidden )
		{
			SetAnimationLocator( (int)GameStruct.eCardLocation.LOCATION_DISCARD, 2, m_LocatorAnnounceHidden ) ;
		}
	}
	
	/// <summary>
	/// Card speed factor is 1.25 * clamp(speed, 0, 2) + 0.75, plus a turbo boost of 1.5 *
	/// (clamp(speed, 1.334, 2) - 1.334). Speed 0 gives 0.75, the default 1 gives 2.0 with no boost,
	/// and 2 gives 3.25 + 0.999, about 4.25.
	/// </summary>
	public void SetAnimationRatesCard( AnimateObject animate_object )
	{
		//=========================================
		// Retrieve the current animation rate
		//
		float animate_speed = PlayerPrefs.GetFloat( "Option_AnimationSpeed", 1.0f ) ;

		float animation_multiplier = Mathf.Clamp( animate_speed, 0.0f, 2.0f ) ;
		animation_multiplier = (animation_multiplier * 1.25f) + 0.75f ;
		
		// The turbo term stays zero until the option passes 1.334, so only the top of the slider
		// range speeds cards up sharply.
		float animation_multiplier_turbo = Mathf.Clamp( animate_speed, 1.334f, 2.0f ) ;
		animation_multiplier += ( animation_multiplier_turbo - 1.334f ) * 1.5f ;

		// All four rate setters get the same factor, so movement, rotation and scaling stay in
		// step at every speed setting.
		animate_object.SetAnimateMovementRateXY( k_AnimationMovementRateXY * animation_multiplier ) ;
		animate_object.SetAnimateMovementRateZ( k_AnimationMovementRateZ * animation_multiplier ) ;
		animate_object.SetAnimateRotationRate( k_AnimationRotationRate * animation_multiplier ) ;
		animate_object.SetAnimateScaleRate( k_AnimationScaleRate * animation_multiplier ) ;
	}
	
	/// <summary>
	/// Worker factor is 0.75 * clamp(speed, 0, 2) + 0.5: 0.5 at speed 0, 1.25 at the default 1, 2.0
	/// at speed 2, with no turbo term.
	/// </summary>
	public void SetAnimationRatesWorker( AnimateObject animate_object )
	{
		//=========================================
		// Retrieve the current animation rate
		//
		float animate_speed = PlayerPrefs.GetFloat( "Option_AnimationSpeed", 1.0f ) ;

		float animation_multiplier = Mathf.Clamp( animate_speed, 0.0f, 2.0f ) ;
		animation_multiplier = (animation_multiplier * 0.75f) + 0.5f ;

		animate_object.SetAnimateMovementRateXY( k_AnimationMovementRateXY * animation_multiplier ) ;
		animate_object.SetAnimateMovementRateZ( k_AnimationMovementRateZ * animation_multiplier ) ;
		animate_object.SetAnimateRotationRate( k_AnimationRotationRate * animation_multiplier ) ;
		animate_object.SetAnimateScaleRate( k_AnimationScaleRate * animation_multiplier ) ;
	}

	/// <summary>
	/// Uses the same formula as the worker rates; it is kept separate so tokens can be tuned
	/// without touching workers.
	/// </summary>
	public void SetAnimationRatesResource( AnimateObject animate_object )
	{
		//=========================================
		// Retrieve the current animation rate
		//
		float animate_speed = PlayerPrefs.GetFloat( "Option_AnimationSpeed", 1.0f ) ;

		float animation_multiplier = Mathf.Clamp( animate_speed, 0.0f, 2.0f ) ;
		animation_multiplier = (animation_multiplier * 0.75f) + 0.5f ;

		animate_object.SetAnimateMovementRateXY( k_AnimationMovementRateXY * animation_multiplier ) ;
		animate_object.SetAnimateMovementRateZ( k_AnimationMovementRateZ * animation_multiplier ) ;
		animate_object.SetAnimateRotationRate( k_AnimationRotationRate * animation_multiplier ) ;
		animate_object.SetAnimateScaleRate( k_AnimationScaleRate * animation_multiplier ) ;
	}
	
	/// <summary>
	/// Blends linearly from max_time at speed 0 to min_time at speed 2. With the resource pauses
	/// (0.1, 0.3) and speed 1 the factor is 0.5, giving 0.3 + (-0.2 * 0.5) = 0.2.
	/// </summary>
	public float AdjustAnimationPauseTime( float min_time, float max_time )
	{
		float animate_speed = PlayerPrefs.GetFloat( "Option_AnimationSpeed", 1.0f ) ;

		float animation_multiplier = Mathf.Clamp( animate_speed, 0.0f, 2.0f ) ;
		animation_multiplier *= 0.5f ;
		
		return ( max_time + ((min_time - max_time) * animation_multiplier) ) ;
	}

	/// <summary>
	/// Card animation events resolve the card by instance ID, may show it directly at its
	/// destination, set its effect glow, and then run either a two-stage inform-then-destination
	/// animation or a single direct one.
	/// </summary>
	private void HandleEventAnimationCard( IntPtr event_buffer, GameEventFeedback event_feedback )
	{
		// The event payload is copied out of the native buffer into a managed struct before any
		// field is read.
		GameEvent.OutputEventAnimationCard event_animation_card = (GameEvent.OutputEventAnimationCard)Marshal.PtrToStructure( event_buffer, typeof(GameEvent.OutputEventAnimationCard) ) ;

		if ( !m_CardManager )
		{
			return ;
		}
		
		// A missing card is logged with its instance ID and the event is dropped.
		GameObject animating_card_object = m_CardManager.GetCardFromInstanceID( event_animation_card.card_instance_id, true ) ;
		if ( !animating_card_object )
		{
			Debug.LogError( "   OutputEventAnimationCard cardinstance not found: " + event_animation_card.card_instance_id ) ;
			return ;
		}
		
		if ( animating_card_object )
		{
			//=========================================
			// Adjust Card Property before starting animation
			//
			WaterdeepCard card = animating_card_object.GetComponent<WaterdeepCard>() ;
			AnimateObject animate_object = animating_card_object.GetComponent<AnimateObject>() ;
			
			float initial_delay = 0.0f ;
			
			//=========================================
			// Check the Animation Extra Data flags for what special effects to possibly do first
			//

			// animating plot quest
			if ( (event_animation_card.animation_extra_data & 0x4000) != 0 )
			{
				// The shortcut only applies when the game object is present and the owner is not
				// the local player; with no game object the card animates normally.
				bool in_effect = false ;
				if ( m_WaterdeepGame )
				{
					if ( event_animation_card.animation_owner_instance_id != m_WaterdeepGame.GetLocalPlayerInstanceID() )
					{
						in_effect = true ;
					}
				}
				
				if ( in_effect )
				{
					if ( !animate_object.gameObject.activeInHierarchy )
					{
						animating_card_object.SetActive( true ) ;
					}

					// The card is placed at its destination locator with no animation; if no
					// locator resolves, it is parked in card limbo instead, and the event ends
					// either way.
					AnimationLocator locator = GetAnimationLocator( event_animation_card.animation_destination_location, event_animation_card.animation_destination_instance_id ) ;
					if ( locator )
					{
						locator.PlaceAnimateObject( animate_object, true, true, false ) ;
					}
					else if ( card )
					{
						m_CardManager.PlaceCardInCardLimbo( card ) ;
					}

					return ;
				}
			}
			
			// setup blast animation effect
			if ( card )
			{ 
				// effect_type 0 clears the glow. A value inside the colour table picks its own
				// colour, and any larger value falls back to entry 0.
				if ( event_animation_card.effect_type > 0 )
				{
					if ( event_animation_card.effect_type < m_CardEffectColor.Length )
					{
						card.SetGlowOverride( true, m_CardEffectColor[ event_animation_card.effect_type ], false ) ;
					}
					else
					{
						card.SetGlowOverride( true, m_CardEffectColor[0], false ) ;
					}
				}
				else
				{
					card.SetGlowOverride( false, Color.white, false ) ;
				}
			}

			//=========================================
			// Adjust Animation Flags before starting animation
			//
			uint animation_flags = 0 ;
		
			// Instantly move card to the starting location
			if ( (event_animation_card.animation_extra_data & k_animExtraPlotQuestTrigger) != 0 )
			{
				// Forcing to start makes the card jump to its source before moving.
				animation_flags |= k_AnimationFlagForceToStart ;
			}
			
			// Determine if there is a second animation hint (must do first animation before second animation)
			if ( (event_animation_card.animation_event_hint & 1) != 0 )
			{
				// animation_hint selects the inform material variant: 1 for a face the local
				// player can see and 2 for a hidden one. It stays 0 when the source locator does
				// not resolve to a WaterdeepAnimationLocator.
				int animation_hint = 0 ;
				
				WaterdeepAnimationLocator source_locator = GetAnimationLocator( event_animation_card.animation_source_location, event_animation_card.animation_source_instance_id ) as WaterdeepAnimationLocator ;
				if ( source_locator )
				{
					// Setting the 8 bit in extra data forces the visible hint no matter how the
					// locators report.
					if ( (event_animation_card.animation_extra_data & 8) != 0 )
					{
						animation_hint = 1 ;
					}
					// source locator is always visible
					else if ( source_locator.HiddenToLocalPlayer() == ELocatorHiddenStatus.VISIBLE )
					{
						animation_hint = 1 ;
					}
					else
					{
						// The destination decides only when the source is not always visible: a
						// CUSTOM locator asks per card, and UNDEFINED falls back to whether the
						// source is hidden.
						WaterdeepAnimationLocator destination_locator = GetAnimationLocator( event_animation_card.animation_destination_location, event_animation_card.animation_destination_instance_id ) as WaterdeepAnimationLocator ;
						if ( destination_locator )
						{
							switch ( destination_locator.HiddenToLocalPlayer() )
							{
								// destination locator is always visible
								case ELocatorHiddenStatus.VISIBLE:
									animation_hint = 1 ;
									break ;
								
								// destination locator is always invisible
								case ELocatorHiddenStatus.HIDDEN:
									animation_hint = 2 ;
									break ;
								
								// destination locator is player based, the visibility is based on destination's animation card
								case ELocatorHiddenStatus.CUSTOM :
									if ( card )
									{
										animation_hint = ( destination_locator.IsHidden( card ) ? 2 : 1 ) ;
									}
									else
									{
										animation_hint = 1 ;
									}
									break ;
								
								// destination locator visibility is undefined, base on source locator visibility
								case ELocatorHiddenStatus.UNDEFINED:
									animation_hint = source_locator.HiddenToLocalPlayer() == ELocatorHiddenStatus.HIDDEN ? 2 : 1 ;
									break ;
							}
						}
					}
				}
						
				// The pause at the inform position goes from 3.0 s at speed 0 to 0.75 s at speed
				// 2; at the default speed 1 it is 3.0 + (0.75 - 3.0) * 0.5 = 1.875 s.
				const float k_animation_pause_min_time = 0.75f ;
				const float k_animation_pause_max_time = 3.0f ;

				// start the inform animation
				if ( StartAnimation( animate_object, event_animation_card.animation_source_location, event_animation_card.animation_source_instance_id
						, (int) GameStruct.eMaterialLocation.CARD_WORLD_INFORM, animation_hint
						, animation_flags
						, 0.0f, AdjustAnimationPauseTime( k_animation_pause_min_time, k_animation_pause_max_time ) ) == true )
				{
					// Rates are applied only after StartAnimation accepts the object, and the
					// second leg is queued from the inform position to the real destination with
					// the same hint. If the first leg cannot start, control falls through to the
					// direct animation below.
					SetAnimationRatesCard( animate_object ) ;
					// queue the final animation
					QueueAnimation( animate_object, (int) GameStruct.eMaterialLocation.CARD_WORLD_INFORM, animation_hint, event_animation_card.animation_destination_location, event_animation_card.animation_destination_instance_id, 0, 0.0f, initial_delay ) ;
					return ;
				}
			}

			// Start the animation
			if ( StartAnimation( animate_object, event_animation_card.animation_source_location, event_animation_card.animation_source_instance_id
					, event_animation_card.animation_destination_location, event_animation_card.animation_destination_instance_id
					, animation_flags, 0.0f, initial_delay ) == true )
			{
				// The direct path is used when there is no second hint or the inform leg failed.
				// If this also fails, the card is deactivated so it does not stay stranded
				// mid-scene.
				SetAnimationRatesCard( animate_object ) ;
				return ;
			}
				
			// Animation cannot start, so deactivate the Card !!
			animating_card_object.SetActive( false ) ;
		}
	}

	/// <summary>
	/// Worker events follow the direct card path with no flags or glow. A worker that is not found
	/// is ignored without a log, and one whose animation cannot start is deactivated.
	/// </summary>
	private void HandleEventAnimationWorker( IntPtr event_buffer, GameEventFeedback event_feedback )
	{
		GameEvent.OutputEventAnimationWorker event_animation_worker = (GameEvent.OutputEventAnimationWorker)Marshal.PtrToStructure( event_buffer, typeof(GameEvent.OutputEventAnimationWorker) ) ;

		if ( !m_WorkerManager )
		{
			return ;
		}
		
		GameObject animating_worker_object = m_WorkerManager.GetWorkerFromInstanceID( event_animation_worker.worker_instance_id, true ) ;
		if ( animating_worker_object )
		{
			//=========================================
			// Adjust Worker Property before starting animation
			//
			AnimateObject animate_object = animating_worker_object.GetComponent<AnimateObject>() ;
			
			float initial_delay = 0.0f ;
			
			// Start the animation
			if ( StartAnimation( animate_object, event_animation_worker.animation_source_location, event_animation_worker.animation_source_instance_id
					, event_animation_worker.animation_destination_location, event_animation_worker.animation_destination_instance_id
					, 0, 0.0f, initial_delay ) == true )
			{
				SetAnimationRatesWorker( animate_object ) ;
				return ;
			}
				
			// Animation cannot start, so deactivate the Worker !!
			animating_worker_object.SetActive( false ) ;
		}
	}

	/// <summary>
	/// The next StartAnimationResource call moves this object as its first token instead of
	/// spawning one.
	/// </summary>
	public void SetPendingResourceAnimation( WaterdeepResource pending_resource )
	{
		m_PendingResourceAnimation = pending_resource ;
	}
	
	/// <summary>
	/// animation_card_instance_id carries three packed fields: the low byte is the resource type,
	/// bits 8 to 15 hold the starting delay count, and the upper 16 bits hold the count. The int
	/// cast before the shift keeps the sign, so a top half of 0xFFFF gives -1, which allows
	/// negative victory point counts.
	/// </summary>
	private void HandleEventAnimationResource( IntPtr event_buffer, GameEventFeedback event_feedback )
	{
		GameEvent.OutputEventAnimationResource event_animation_resource = (GameEvent.OutputEventAnimationResource)Marshal.PtrToStructure( event_buffer, typeof(GameEvent.OutputEventAnimationResource) ) ;

		
		StartAnimationResource( (event_animation_resource.animation_card_instance_id & 0xFF)
			, (int)event_animation_resource.animation_card_instance_id >> 16
			, (int)event_animation_resource.animation_source_location, (int)event_animation_resource.animation_source_instance_id
			, (int)event_animation_resource.animation_destination_location, (int)event_animation_resource.animation_destination_instance_id 
			, (event_animation_resource.animation_card_instance_id >> 8) & 0xFF ) ;
	}
	
	/// <summary>
	/// Spawns one token per unit, or per five coins, and flies each from a source anchor to a
	/// placeholder under the destination anchor. Tokens are staggered by delay_count times a
	/// speed-adjusted pause. Unknown types, missing prefabs and unresolved anchors end the call
	/// before any token is made.
	/// </summary>
	public void StartAnimationResource( uint resource_type, int resource_count
		, int anim_source_location, int anim_source_instance_id
		, int anim_destination_location, int anim_destination_instance_id 
		, uint delay_count )
	{
		//=========================================
		// Determine the actual token used for animation
		//
		GameObject actual_resource ;
		switch( resource_type )
		{
			case (uint)GameStruct.eResourceType.COIN :
				actual_resource = m_AnimateOneCoinTokenPrefab ;
				break ;
			case (uint)GameStruct.eResourceType.CLERIC :
				actual_resource = m_AnimateClericTokenPrefab ;
				break ;
			case (uint)GameStruct.eResourceType.FIGHTER :
				actual_resource = m_AnimateFighterTokenPrefab ;
				break ;
			case (uint)GameStruct.eResourceType.ROGUE :
				actual_resource = m_AnimateRogueTokenPrefab ;
				break ;
			case (uint)GameStruct.eResourceType.WIZARD :
				actual_resource = m_AnimateWizardTokenPrefab ;
				break ;
			case (uint)GameStruct.eResourceType.VICTORYPOINT :
				// A negative victory point count uses the penalty prefab.
				actual_resource = ( resource_count >= 0 ? m_AnimateVictoryPointTokenPrefab : m_AnimateVictoryPointPenaltyTokenPrefab ) ;
				break ;
			case (uint)GameStruct.eResourceType.CORRUPTION :
				actual_resource = m_AnimateSkullTokenPrefab ;
				break ;
			default :
				return ;
		}
			
		if ( !actual_resource )
			return ;

		//=========================================
		// Determine the source location
		//
		float source_scale = 1.0f ;
		// Tokens start at source_scale and end at destination_scale; both stay 1.0 unless a player
		// or corruption anchor changes them.
		float destination_scale = 1.0f ;
		
		GameObject source_anchor = null ;
		// Stays -1 unless a corruption anchor is involved; once set, the loop walks it down one
		// node per token.
		int corruption_anchor_index = -1;
		WaterdeepCorruptionTrack corruption_track = null;
		if ( anim_source_location == (int)GameStruct.eResourceTokenLocation.LOCATION_CARD )
		{
			if ( m_CardManager )
			{
				GameObject source = m_CardManager.GetCardFromInstanceID( anim_source_instance_id, false ) ;
				if ( source )
				{
					source_anchor = source.gameObject ;
				}
			}
		}
		else if ( anim_source_location == (int)GameStruct.eResourceTokenLocation.LOCATION_BUILDING )
		{
			if ( m_BuildingManager )
			{
				WaterdeepBuilding source_building = m_BuildingManager.GetBuildingByInstanceID( anim_source_instance_id, false ) ;
				if ( source_building )
				{
					// A building prefers its source card as the anchor while that card is active
					// in the hierarchy, otherwise the building itself.
					CardObject source_card_anchor = source_building.GetSourceCard() ;
					if ( source_card_anchor != null && source_card_anchor.gameObject.activeInHierarchy )
					{
						source_anchor = source_card_anchor.gameObject ;
					}
					else
					{
						source_anchor = source_building.gameObject ;
					}
				}
			}
		}
		else if ( anim_source_location == (int)GameStruct.eResourceTokenLocation.LOCATION_PLAYER )
		{
			// Player anchors are the per-resource animation node. Coins use 0.8; victory points
			// use 0.9 for the local or an activated player; everything else uses 0.7.
			PlayerData player = m_WaterdeepGame.GetPlayerInterfaceByInstanceID( anim_source_instance_id ) ;
			if ( player )
			{
				source_anchor = player.GetAnimationNodeResources( (int)resource_type ) ;
				if ( resource_type == (uint)GameStruct.eResourceType.COIN )
					source_scale = 0.8f ;
				else if ( resource_type == (uint)GameStruct.eResourceType.VICTORYPOINT && (m_WaterdeepGame.GetLocalPlayerInstanceID() == anim_source_instance_id || player.IsActivated() ) )
					source_scale = 0.9f ;
				else
					source_scale = 0.7f ;
			}
		}
		else if ( anim_source_location == (int)GameStruct.eResourceTokenLocation.LOCATION_CORRUPTION )
		{
			corruption_track = m_WaterdeepGame.GetCorruptionTrack() ;
			if (corruption_track)
			{
				// On the source side the instance ID is used directly as the starting node index;
				// a missing node falls back to the track object.
				corruption_anchor_index = anim_source_instance_id;
				source_anchor = corruption_track.GetCorruptionNode (corruption_anchor_index);
				if (source_anchor == null)
					source_anchor = corruption_track.gameObject;
			}
		}
		else
		{
			// Any other location is resolved through the base locator table.
			AnimationLocator locator = GetAnimationLocator( anim_source_location, anim_source_instance_id ) ;
			if ( locator )
			{
				source_anchor = locator.gameObject ;
			}
		}

		// A source that cannot be resolved is logged with its location and ID, and no token is
		// spawned.
		if ( !source_anchor )
		{
			Debug.LogError( "   OutputEventAnimationResource source not found: " + anim_source_location + ", " + anim_source_instance_id ) ;
			return ;
		}

		//=========================================
		// Determine the destination location
		//
		GameObject destination_anchor = null ;
		if ( anim_destination_location == (int)GameStruct.eResourceTokenLocation.LOCATION_PLAYER )
		{
			PlayerData player = m_WaterdeepGame.GetPlayerInterfaceByInstanceID( anim_destination_instance_id ) ;
			if ( player )
			{
				destination_anchor = player.GetAnimationNodeResources( (int)resource_type ) ;
				// On the destination side victory points grow to 1.1 for the local or an activated
				// player, so the scale rises from the source's 0.9 or 0.7.
				if ( resource_type == (uint)GameStruct.eResourceType.COIN )
					destination_scale = 0.8f ;
				else if ( resource_type == (uint)GameStruct.eResourceType.VICTORYPOINT && (m_WaterdeepGame.GetLocalPlayerInstanceID() == anim_destination_instance_id || player.IsActivated() ) )
					destination_scale = 1.1f ;
				else
					destination_scale = 0.7f ;
			}
		}
		else if ( anim_destination_location == (int)GameStruct.eResourceTokenLocation.LOCATION_CORRUPTION_TRACK )
		{
			corruption_track = m_WaterdeepGame.GetCorruptionTrack() ;
			if (corruption_track)
			{
				// Destination nodes start at the last slot the tokens will fill: instance ID 3 and
				// count 2 give index 4, then the loop fills node 4 and then node 3.
				corruption_anchor_index = anim_destination_instance_id + resource_count - 1;
				destination_anchor = corruption_track.GetCorruptionNode (corruption_anchor_index);
				if (destination_anchor == null)
					destination_anchor = corruption_track.gameObject;
			}
		}
		else
		{
			AnimationLocator locator = GetAnimationLocator( anim_destination_location, anim_destination_instance_id ) ;
			if ( locator )
			{
				destination_anchor = locator.gameObject ;
			}
		}
		
		// A missing destination is logged, and no token is spawned.
		if ( !destination_anchor )
		{
			Debug.LogError( "   OutputEventAnimationResource destination not found: " + anim_destination_location + ", " + anim_destination_instance_id ) ;
			return ;
		}
		
		// Computed once so every token in this event uses the same stagger step.
		float animation_pause_time = AdjustAnimationPauseTime( 0.1f, 0.3f ) ;

		// The loop ends when resource_count reaches zero; victory points are zeroed inside the
		// body after their single token, and a failed start breaks out early.
		while( resource_count != 0 )
		{
			// delay_count grows only after a token starts, so with the default 0.2 s step and a
			// packed delay of 0 the tokens leave at 0, 0.2, 0.4 seconds and so on.
			float initial_delay = (float)delay_count * animation_pause_time ;
			float source_delay = 0.3f ;
			int resource_value = 1 ;
			
			GameObject current_resource = actual_resource ;
			// With 7 coins and a five-coin prefab the passes give 5 (leaving 2), then 1, then 1.
			if ( resource_type == (uint)GameStruct.eResourceType.COIN && resource_count >= 5 && m_AnimateFiveCoinTokenPrefab != null )
			{
				current_resource = m_AnimateFiveCoinTokenPrefab ;
				resource_count -= 5 ;
				resource_value = 5 ;
			}
			else if ( resource_type != (uint)GameStruct.eResourceType.VICTORYPOINT )
			{	
				// Victory points skip this decrement because one token carries the whole signed
				// count.
				--resource_count ;
			}
			
			GameObject resource_node = null ;
			// A pending resource reuses an object already on screen instead of creating a new
			// token. Its value beyond 1 is taken off the remaining count, down to zero, so the
			// total sent still matches the event and the loop ends.
			if ( m_PendingResourceAnimation != null )
			{
				resource_node = m_PendingResourceAnimation.gameObject ;
				if ( ( m_PendingResourceAnimation.GetResourceType() == resource_type ) && ( m_PendingResourceAnimation.GetResourceValue() > 1 ) )
				{
					resource_count = Mathf.Max( 0, resource_count - ( m_PendingResourceAnimation.GetResourceValue() - 1 ) ) ;
				}
			}
			else
			{
				// Each fresh token is its own prefab instance.
				resource_node = Instantiate( current_resource ) ;
			}
			
			// A null node ends the whole event, dropping any remaining units.
			if ( resource_node == null )
				return ;
				
			// Corruption tokens take the track's scale and a node that changes each pass; the
			// post-decrement makes the next token use the node below.
			if ( corruption_anchor_index != -1 )
			{
				if ( anim_source_location == (int)GameStruct.eResourceTokenLocation.LOCATION_CORRUPTION )
				{
					source_scale = corruption_track.GetCorruptionTrackResourceScale();
					source_anchor = corruption_track.GetCorruptionNode(corruption_anchor_index--);
					if (source_anchor == null)
						source_anchor = corruption_track.gameObject;
				}
				else if ( anim_destination_location == (int)GameStruct.eResourceTokenLocation.LOCATION_CORRUPTION_TRACK )
				{
					// The destination ID is rewritten to the node index so the animation entry
					// records the exact slot this token fills.
					anim_destination_instance_id = corruption_anchor_index;
					destination_scale = corruption_track.GetCorruptionTrackResourceScale();
					destination_anchor = corruption_track.GetCorruptionNode(corruption_anchor_index--);
					if (destination_anchor == null)
						destination_anchor = corruption_track.gameObject;
				}
			}

			// A reused pending object keeps its current transform and is cleared here so later
			// passes instantiate prefabs. New tokens are snapped to the source anchor's world
			// position and rotation.
			if ( m_PendingResourceAnimation != null )
			{
				m_PendingResourceAnimation = null ;
			}
			else if ( source_anchor != null )
			{
				resource_node.transform.position = source_anchor.transform.position ;
				resource_node.transform.rotation = source_anchor.transform.rotation ;
			}
			
			WaterdeepResource resource = resource_node.GetComponent<WaterdeepResource>() ;
			if ( resource )
			{
				// A victory point token shows and carries the full signed count, and
				// resource_count is zeroed so the loop stops after this token.
				if ( resource_type == (uint)GameStruct.eResourceType.VICTORYPOINT )
				{
					resource.SetDisplayCount( resource_count ) ;
					resource_value = resource_count ;
					resource_count = 0 ;
				}
				
				resource.SetResourceValue( (int)resource_type, resource_value ) ;
				resource_node.SetActive( true ) ;

				// reparent the resource to default animation layer
				resource.SetAnimationManager( this ) ;
				// Reparenting into the default animation layer keeps the token out of the source's
				// hierarchy while it moves.
				resource.transform.SetParent( GetDefaultAnimationLayer().transform ) ;


				// initial a placeholder to anchor the source location
				// placeholder will ensure animation will always use its lastest world transform values
				GameObject source_placeholder = resource.GetPlaceholder( true ) ;
				// The placeholder is attached under the destination anchor with local values kept,
				// so it sits at the anchor's origin.
				source_placeholder.transform.SetParent( destination_anchor.transform, false ) ;

				// adjust initial and final size of resource token
				resource.SetCurrentScale( source_scale ) ;
				// Scaling runs from source_scale toward destination_scale as the token moves.
				resource.SetTargetScale( destination_scale ) ;

				// ANimate to placeholder as destination (use new animation locator hook up)
				if ( StartAnimationToPlaceholder( resource, source_placeholder, anim_destination_location, anim_destination_instance_id
						, initial_delay, source_delay, 0 ) == true )
				{
					// start animation
					SetAnimationRatesResource( resource ) ;
					// Rates are set and the token is tracked only after
					// StartAnimationToPlaceholder accepts it, so SubtractAnimatingResources never
					// counts a token that is not moving.
					m_AnimateResourceList.Add( resource ) ;
					resource.m_AnimationManagerSoundIndex = (int)resource_type ;
					// The token removes itself when its animation ends; this manager keeps no
					// reference beyond the tracking list.
					resource.SetDestroyAfterAnimation() ;
					if ( resource_type == (uint)GameStruct.eResourceType.VICTORYPOINT && resource_value < 0 )
					{
						// The sound index defaults to the resource type; negative victory points
						// use the corruption clip.
						resource.m_AnimationManagerSoundIndex = (int)GameStruct.eResourceType.CORRUPTION ;
					}
					// The arrival callback handles hit effects and list removal. The
					// end-of-animation sound is attached only when the destination is a player.
					resource.AddOnReachDestinationCallback( EndResourceAnimationCallback ) ;
					if ( anim_destination_location == (int)GameStruct.eResourceTokenLocation.LOCATION_PLAYER )
						resource.AddOnEndAnimationCallback( EndResourceAnimationAudioCallback ) ;
					
					// Each started token pushes the next one back by one pause step.
					++delay_count ;
				}
				else
				{
					// A token that cannot start, or that lacks a WaterdeepResource, is destroyed
					// at once and the remaining units are abandoned.
					GameObject.DestroyImmediate( resource_node ) ;
					break ;
				}
			}
			else
			{
				GameObject.DestroyImmediate( resource_node ) ;
				break ;
			}
		}
	}
	
	/// <summary>
	/// Runs when a token reaches its destination. It removes the token from the in-flight list and,
	/// for player destinations, spawns the matching hit effect at that player's resource node.
	/// </summary>
	private void EndResourceAnimationCallback( AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator )
	{
		WaterdeepResource waterdeep_resource = animateObject.GetComponent<WaterdeepResource>() ;
		if ( waterdeep_resource )
		{
			// Removal happens first, so a SubtractAnimatingResources call after arrival no longer
			// subtracts this token's value.
			m_AnimateResourceList.Remove( waterdeep_resource ) ;

			// End animation effect
			AnimationEntry current_animation = GetCurrentAnimationEntry( animateObject );
			if ( current_animation != null )
			{
				// Receiving player resource change effect
				if ( current_animation.m_DestinationLocatorIndex == (int)GameStruct.eResourceTokenLocation.LOCATION_PLAYER )
				{
					// The type comes from the token's stored value, so a corruption token maps to
					// the skull hit.
					int resourceType = waterdeep_resource.GetResourceType();
					GameObject prefabHit = null;
					
					switch ( resourceType )
					{
					case (int)GameStruct.eResourceType.COIN:
						prefabHit = m_HitCoinPrefab ;
						break ;

					case (int)GameStruct.eResourceType.CLERIC:
						prefabHit = m_HitClericPrefab ;
						break ;
					
					case (int)GameStruct.eResourceType.FIGHTER :
						prefabHit = m_HitFighterPrefab ;
						break;
					
					case (int)GameStruct.eResourceType.ROGUE :
						prefabHit = m_HitRoguePrefab ;
						break ;
					
					case (int)GameStruct.eResourceType.WIZARD :
						prefabHit = m_HitWizardPrefab ;
						break ;
					
					case (int)GameStruct.eResourceType.VICTORYPOINT:
						prefabHit = m_HitVPGemPrefab ;
						break ;

					case (int)GameStruct.eResourceType.CORRUPTION:
						prefabHit = m_HitSkullPrefab ;
						break ;
					}

					if ( prefabHit != null )
					{
						PlayerData receivingPlayer = m_WaterdeepGame.GetPlayerInterfaceByInstanceID( current_animation.m_DestinationLocatorInstanceID ) ;
						if ( receivingPlayer )
						{
							// Effects are shown only for the local player or an activated player,
							// the same players whose victory point tokens get the larger scale.
							if ( m_WaterdeepGame.GetLocalPlayerInstanceID() == current_animation.m_DestinationLocatorInstanceID || receivingPlayer.IsActivated() )
							{
								GameObject trackingHit = receivingPlayer.GetAnimationNodeResources( resourceType ) ;
								if ( trackingHit )
								{
									// Create the effect
									GameObject resourceHit = Instantiate( prefabHit ) ;
									if ( resourceHit )
									{
										resourceHit.transform.SetParent( trackingHit.transform, false ) ;
										resourceHit.transform.position = trackingHit.transform.position ;
										resourceHit.transform.rotation = trackingHit.transform.rotation ;

										// A 0.1 s pause at the destination lets the hit effect
										// show before the token's animation ends.
										animateObject.SetAnimationPauseAtDestination( 0.1f ) ;
										// Tracked so Update destroys the effect once its animator
										// reaches "Done".
										m_ResourceHitEffectList.Add( resourceHit ) ;
									}
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Plays the clip picked in StartAnimationResource through the base audio source; an
	/// out-of-range index, an empty slot or no audio source gives silence.
	/// </summary>
	private void EndResourceAnimationAudioCallback( AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator )
	{
		if ( animateObject.m_AnimationManagerSoundIndex >= 0 && animateObject.m_AnimationManagerSoundIndex < m_ResourceAudioClips.Length && m_ResourceAudioClips[animateObject.m_AnimationManagerSoundIndex] != null )
		if ( GetAudioSource() != null )
			GetAudioSource().PlayOneShot( m_ResourceAudioClips[animateObject.m_AnimationManagerSoundIndex] ) ;
	}
	
	/// <summary>
	/// Drops every in-flight token from the base update list before destroying it, so the base
	/// manager does not update destroyed objects, then destroys every live hit effect.
	/// </summary>
	public void DestroyAllAnimatingResources()
	{
		foreach( WaterdeepResource resource in m_AnimateResourceList )
		{
			RemoveUpdateAnimateList( resource ) ;
			resource.DestroyAnimation() ;
		}
		
		m_AnimateResourceList.Clear() ;

		foreach( GameObject resource_hit in m_ResourceHitEffectList )
		{
			Destroy( resource_hit ) ;
		}
		
		m_ResourceHitEffectList.Clear() ;
	}
	
	/// <summary>
	/// Removes the animating resources from player animating location (usually needed when player resources just got updated)
	/// </summary>
	/// <param name="player_state">Player state.</param>
	public void SubtractAnimatingResources( ref GamePlayerState player_state, int destination_locator_index, int destination_locator_instance_id )
	{
		// Only tokens whose current animation entry targets exactly this locator index and
		// instance ID are subtracted. A player expecting a five-coin and a one-coin token with a
		// state showing 10 gold ends at 4. A negative victory point token adds its absolute value
		// back.
		if ( m_AnimateResourceList == null )
		{
			return ;
		}

		// remove all currently animating resources
		foreach( WaterdeepResource resource in m_AnimateResourceList )
		{
			AnimationEntry current_animation = GetCurrentAnimationEntry( resource ) ;
			if ( current_animation != null )
			{
				if ( current_animation.m_DestinationLocatorIndex == destination_locator_index && current_animation.m_DestinationLocatorInstanceID == destination_locator_instance_id )
				{
					// GetResourceValue is 5 for a five-coin token, 1 for other single tokens, and
					// the full signed count for victory points.
					int resourceQuantity = resource.GetResourceValue() ;
					
					switch ( resource.GetResourceType() )
					{
					case (int)GameStruct.eResourceType.COIN :
						player_state.resourceCountGold -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.CLERIC :
						player_state.resourceCountCleric -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.FIGHTER :
						player_state.resourceCountFighter -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.ROGUE :
						player_state.resourceCountRogue -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.WIZARD :
						player_state.resourceCountWizard -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.VICTORYPOINT :
						player_state.resourceCountVP -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.CORRUPTION :
						player_state.resourceCountCorruption -= resourceQuantity ;
						break ;
					}
				}
			}
		}
		
		// remove resources from effect node that has not started animations yet
		foreach( PlotQuestEffectPendingResources pending_resource in m_PlotQuestEffectPendingResourcesList )
		{
			if ( pending_resource != null )
			{
				// Pending plot-quest entries match on owner instance ID alone, not on locator
				// index.
				if ( pending_resource.owner_instance_id == destination_locator_instance_id )
				{
					int resourceQuantity = pending_resource.resource_count ;
					
					switch ( pending_resource.resource_type )
					{
					case (int)GameStruct.eResourceType.COIN :
						player_state.resourceCountGold -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.CLERIC :
						player_state.resourceCountCleric -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.FIGHTER :
						player_state.resourceCountFighter -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.ROGUE :
						player_state.resourceCountRogue -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.WIZARD :
						player_state.resourceCountWizard -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.VICTORYPOINT :
						player_state.resourceCountVP -= resourceQuantity ;
						break ;
					
					case (int)GameStruct.eResourceType.CORRUPTION :
						player_state.resourceCountCorruption -= resourceQuantity ;
						break ;
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Empties the pending list; the entries are only dropped from it, nothing is destroyed here.
	/// </summary>
	public void DestroyAllPlotQuestEffectPendingResources(  )
	{
		m_PlotQuestEffectPendingResourcesList.Clear() ;
	}
	
	/// <summary>
	/// Entries added here count toward SubtractAnimatingResources until
	/// RetrievePlotQuestEffectPendingResources or DestroyAllPlotQuestEffectPendingResources removes
	/// them.
	/// </summary>
	public void AddPlotQuestEffectPendingResources( PlotQuestEffectPendingResources pending_resource )
	{
		m_PlotQuestEffectPendingResourcesList.Add( pending_resource ) ;
	}
	
	/// <summary>
	/// Returns the first entry whose plot_quest is the given object and removes it from the list,
	/// so it is no longer subtracted; returns null if none matches.
	/// </summary>
	public PlotQuestEffectPendingResources RetrievePlotQuestEffectPendingResources( AnimateObject plot_quest )
	{
		PlotQuestEffectPendingResources ret_val = null ;
		foreach( PlotQuestEffectPendingResources pending_resource in m_PlotQuestEffectPendingResourcesList )
		{
			if ( pending_resource.plot_quest == plot_quest )
			{
				ret_val = pending_resource ;
				break ;
			}
		}
		
		// remove found resource from list
		if ( ret_val != null )
		{
			m_PlotQuestEffectPendingResourcesList.Remove( ret_val ) ;		
		}
		
		return ret_val ;
	}
	
	/// <summary>
	/// Shared static glow palette indexed by a card event's effect_type; entry 0 also serves as the
	/// fallback for out-of-range values.
	/// </summary>
	public static Color[] m_CardEffectColor = new Color[ 8 ] {
			new Color32( 255, 255, 255, 255 )		// k_cardEffectNone
		,	new Color32( 255, 255, 255, 255 )		// k_cardEffectComplete
		,	new Color32( 255, 255, 255, 255 )		// k_cardEffectPlay
		,	new Color32(   0,   0, 255, 255 )		// k_cardEffectUseAbility
		,	new Color32(	 0, 255,   0, 255 )		// k_cardEffectDraw
		,	new Color32( 255,   0,   0, 255 )		// k_cardEffectDraft
		,	new Color32(   0,   0, 255, 255 )		// k_cardEffectDiscard
		,	new Color32( 160, 73, 204, 255 )		// k_cardEffectPass
	} ;
}
