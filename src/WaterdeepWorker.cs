/*
 * Backs one worker token on the board. It stores the worker's identity (instance ID, owner,
 * faction, temporary and ambassador flags), tints its image with the faction colour, and shows a
 * coloured glow whenever GameOptions reports a selection hint that applies to it. Awake hooks the
 * AnimateObject and DragObject callbacks: finished animations set the drag type and scale, and
 * drag begin and end turn a drop into a GameOptions selection. A click selects the option for the
 * worker's ID. m_bCurrentlyDragging is shared state between the drag callbacks, so hints only
 * recolour the glow during a drag.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// Unity adds a DragObject alongside this component because selection IDs and drag hints pass
/// through it; AnimateObject is optional and every use checks it for null.
/// </summary>
[RequireComponent(typeof(DragObject))]
public class WaterdeepWorker : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
	[SerializeField]
	private Image					m_WorkerImage = null;

	[SerializeField]
	private GameObject    			m_WorkerGlow = null;

	/// <summary>
	/// Zero is the ID given to temporary workers, and UpdateSelectionState always clears the
	/// highlight for ID zero.
	/// </summary>
	private	int						m_WorkerInstanceID;
	private bool					m_bTemporaryWorker;
	private bool					m_bAmbassdor;
	private int						m_OwnerInstanceID;
	private int						m_FactionIndex;
	private Color					m_FactionColor;
	/// <summary>
	/// Changed only through SetSelectable; it gates clicks, drives the glow, and sets draggability
	/// when m_DragType is Selectable.
	/// </summary>
	private	bool					m_bSelectable;

	/// <summary>
	/// Starts as Always and is replaced by the destination locator's drag type when an animation
	/// ends.
	/// </summary>
	private ECardDragType			m_DragType = ECardDragType.Always;

	/// <summary>
	/// True only between BeginDragCallback and EndDragCallback; DragHintCallback ignores hints at
	/// other times.
	/// </summary>
	private bool					m_bCurrentlyDragging;

	/// <summary>
	/// Supplies the drag scale; when it is null, a drag uses scale 1.0.
	/// </summary>
	private WaterdeepWorkerManager	m_WorkerManager;

	public void SetWorkerManager( WaterdeepWorkerManager worker_manager )
	{
		m_WorkerManager = worker_manager;
	}

	/// <summary>
	/// The callbacks must be registered here, before any animation or drag starts, or scale, drag
	/// type and drop handling never run.
	/// </summary>
	void Awake()
	{
		AnimateObject animate_object = GetComponent<AnimateObject>();
		if( animate_object != null )
		{
			animate_object.AddOnBeginAnimationCallback(BeginAnimationCallback);
			animate_object.AddOnEndAnimationCallback(EndAnimationCallback);
		}

		DragObject drag_object = GetComponent<DragObject>();
		if( drag_object != null )
		{
			drag_object.AddOnBeginDragCallback(BeginDragCallback);
			drag_object.AddOnEndDragCallback(EndDragCallback);
			drag_object.AddOnDragHintCallback(DragHintCallback);
		}
	}

	public int GetWorkerInstanceID()
	{
		return m_WorkerInstanceID;
	}

	/// <summary>
	/// The drag selection ID is cast to ushort, so the value wraps above 65535; for example, 65537
	/// becomes 1.
	/// </summary>
	public void SetWorkerInstanceID( int instanceID )
	{
		m_WorkerInstanceID = instanceID;

		DragObject dragObject = GetComponent<DragObject>();
		if( dragObject != null )
		{
			dragObject.SetDragSelectionID((ushort)instanceID);
		}
	}

	public bool IsTemporaryWorker()
	{
		return m_bTemporaryWorker;
	}

	public void SetTemporaryWorker( bool bTemporary )
	{
		m_bTemporaryWorker = bTemporary;
	}

	public bool IsAmbassdor()
	{
		return m_bAmbassdor;
	}

	public void SetAmbassdor( bool bAmbassdor )
	{
		m_bAmbassdor = bAmbassdor;
	}

	public int GetOwnerInstanceID()
	{
		return m_OwnerInstanceID;
	}

	public int GetFactionIndex()
	{
		return m_FactionIndex;
	}

	public void SetOwner( int ownerInstanceID, int factionIndex, Color factionColor )
	{
		m_OwnerInstanceID	= ownerInstanceID;
		m_FactionIndex		= factionIndex;
		m_FactionColor		= factionColor;

		if( m_WorkerImage != null )
		{
			m_WorkerImage.color = m_FactionColor;
		}
	}

	public bool IsSelectable()
	{
		return( m_bSelectable );
	}

	/// <summary>
	/// Draggability follows selection only under the Selectable drag type. The glow is recoloured
	/// with highlightColor and shown when selectable, and hidden otherwise.
	/// </summary>
	public void SetSelectable( bool bSelectable, Color highlightColor )
	{
		m_bSelectable = bSelectable;

		DragObject dragObject = GetComponent<DragObject>();
		if (dragObject != null && m_DragType == ECardDragType.Selectable)
		{
			dragObject.SetIsDraggable(m_bSelectable);
		}

		if( m_WorkerGlow != null )
		{
			if( m_bSelectable == true )
			{
				Image glow_image = m_WorkerGlow.GetComponent<Image>();
				if( glow_image != null )
				{
					glow_image.color = highlightColor;
				}
				m_WorkerGlow.SetActive(m_bSelectable);
			}
			else
			{
				m_WorkerGlow.SetActive(false);
			}
		}
	}

	/// <summary>
	/// Checks in priority order: off when the ID is 0 or highlighting is off; else the first of
	/// this worker's own hints that has a mapping entry; else the global MANIPULATE_AGENT hint, if
	/// nothing is being dragged and the library says this agent can be manipulated; else off.
	/// </summary>
	public void UpdateSelectionState( bool bHighlight )
	{
		if( m_WorkerInstanceID == 0 || bHighlight == false )
		{
			SetSelectable( false, Color.white );
			return;
		}

		DragObject dragObject = GetComponent<DragObject>();
		if( dragObject != null )
		{
			dragObject.SetDragSelectionOverrideID(0);
		}

		List<ushort>	selectionHints = GameOptions.GetSelectionHints( (ushort)m_WorkerInstanceID );

		// Hints are tried in list order, so the first hint that has a mapping entry sets the
		// colour, even if later hints also match.
		foreach( ushort selectionHint in selectionHints )
		{
			for( int i = 0; i < InterfaceSelectionHints.m_DragSelectionHintMapping.Length; ++i )
			{
				if( InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_SelectionHint == selectionHint )
				{
					SetSelectable( true, InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_HighlightColor );
					return;
				}
			}
		}

		// The fallback uses a hint that is not tied to this worker's ID. It is skipped while any
		// object is being dragged and when the worker has no DragObject or drag manager.
		if( GameOptions.IsSelectableHint( SelectionHint.MANIPULATE_AGENT ) == true )
		{
			if( dragObject != null )
			{
				DragManager dragManager = dragObject.GetDragManager();
				if( dragManager != null )
				{
					if( dragManager.IsDraggingObject() == false )
					{
						// only show as selectable if it makes sense to play the agent

						if( WaterdeepLib.CanManipulateAgent( (ushort)m_WorkerInstanceID ) )
						{
							for( int i = 0; i < InterfaceSelectionHints.m_DragSelectionHintMapping.Length; ++i )
							{
								if( InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_SelectionHint == SelectionHint.MANIPULATE_AGENT )
								{
									SetSelectable( true, InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_HighlightColor );
									return;
								}
							}
						}
					}
				}
			}
		}

		// Reached when no hint matched, or when MANIPULATE_AGENT has no entry in the mapping
		// table.
		SetSelectable( false, Color.white );
	}

	/// <summary>
	/// Selects only when the ID is currently a selectable option, so clicks on stale workers do
	/// nothing.
	/// </summary>
	public void SelectWorker()
	{
		ushort instanceID = (ushort)GetWorkerInstanceID();
		
		if( GameOptions.IsSelectableInstanceID( instanceID ) == true )
		{
			GameOptions.SelectOptionByInstanceID( instanceID );
		}
	}

	public void OnPointerDown(PointerEventData eventData)
	{
	}

	public void OnPointerUp(PointerEventData eventData)
	{
	}

	public void OnPointerClick(PointerEventData eventData)
	{
		if( IsSelectable() == true )
		{
			SelectWorker();
		}
	}

	/// <summary>
	/// Converts the destination's display scale into the worker's current parent space. For
	/// example, a target of 0.5, a destination lossy scale of 2 and a parent lossy scale of 1 give
	/// a target of 1.0. Locators that show no card or have scale zero or below leave the scale
	/// unchanged.
	/// </summary>
	void BeginAnimationCallback( AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator )
	{
		WaterdeepAnimationLocator worker_destination_locator = destinationLocator as WaterdeepAnimationLocator;
		if( worker_destination_locator != null )
		{
			if(	worker_destination_locator.GetCardDisplayState() != EWaterdeepCardDisplayState.DISPLAY_NONE )
			{
				float targetScale = worker_destination_locator.GetCardDisplayScale();
				if ( targetScale > 0.0f )
				{
					if ( transform.parent != null )
					{
						float parentScale = destinationLocator.gameObject.transform.lossyScale.x;
						float finalParent = transform.parent.lossyScale.x;
						SetTargetScale( targetScale * ( parentScale / finalParent ) );
					}
					else
					{
						SetTargetScale( targetScale );
					}
				}
			}
		}
	}

	/// <summary>
	/// On arrival, the worker takes the locator's drag type and snaps both target and current scale
	/// to the locator's scale. Unlike the begin callback, no parent-scale factor is applied.
	/// </summary>
	void EndAnimationCallback( AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator )
	{
		WaterdeepAnimationLocator worker_location = destinationLocator as WaterdeepAnimationLocator;
		if( worker_location != null )
		{
			SetDragType( worker_location.GetCardDragType() );

			if( worker_location.GetCardDisplayState() != EWaterdeepCardDisplayState.DISPLAY_NONE )
			{
				float worker_scale = worker_location.GetCardDisplayScale();
				AnimateObject animate_object = GetComponent<AnimateObject>();
				if( animate_object != null )
				{
					animate_object.SetTargetScale(worker_scale);
					animate_object.SetCurrentScale(worker_scale);
				}
			}
		}
	}

	public bool IsCurrentlyDragging()
	{
		return m_bCurrentlyDragging;
	}

	/// <summary>
	/// Returns early for an unchanged type. Under Selectable, draggability copies the current
	/// m_bSelectable, and later SetSelectable calls keep it in step.
	/// </summary>
	public void SetDragType( ECardDragType dragType )
	{
		if( m_DragType == dragType )
		{
			return;
		}

		m_DragType = dragType;

		DragObject dragObject = GetComponent<DragObject>();
		if( dragObject != null )
		{
			switch( m_DragType )
			{
			case ECardDragType.Never:
				dragObject.SetIsDraggable(false);
				break;
			case ECardDragType.Always:
				dragObject.SetIsDraggable(true);
				break;
			case ECardDragType.Selectable:
				dragObject.SetIsDraggable(IsSelectable());
				break;
			}
		}
	}

	/// <summary>
	/// Marks the drag as started and shrinks the worker. It shows the return-agent banner when
	/// SELECT_TARGETAGENT is among this worker's hints, refreshes game-wide selection for
	/// MANIPULATE_AGENT, and then clears the drag hint so only a hint set during the drag counts at
	/// drop.
	/// </summary>
	void BeginDragCallback(DragObject dragObject,PointerEventData eventData)
	{
		m_bCurrentlyDragging = true;

		// shrink and return

		SetTargetScale( m_WorkerManager != null ? m_WorkerManager.GetDragWorkerTargetScale() : 1.0f );

		// The game object is found by its root path on each drag; if it is absent, the banner and
		// the refresh are skipped.
		GameObject gameObject = GameObject.Find("/WaterdeepGame");
		WaterdeepGame waterdeepGame = (gameObject != null) ? gameObject.GetComponent<WaterdeepGame>() : null;
		ActionBannerManager	actionBannerManager = (waterdeepGame != null) ? waterdeepGame.m_ActionBannerManager : null;
		
		// This ID comes from SetWorkerInstanceID, so it is the worker's instance ID truncated to
		// ushort.
		ushort instanceID = dragObject.GetDragSelectionID();
		List<ushort>	selectionHints = GameOptions.GetSelectionHints( instanceID );

		if( selectionHints.Count > 0 )
		{
			if( selectionHints.Contains(SelectionHint.SELECT_TARGETAGENT) == true && actionBannerManager != null )
			{
				actionBannerManager.DisplayActionBannerReturnAgent();
			}
		}

		if( GameOptions.IsSelectableHint( SelectionHint.MANIPULATE_AGENT ) == true && waterdeepGame != null )
		{
			waterdeepGame.UpdateGameOptionsSelectionState(true);
		}

		// disable selection hint while dragging
		if( dragObject != null )
		{
			dragObject.SetDragSelectionHint( 0 );
		}
	}

	/// <summary>
	/// Hides banners. A drop over a UI element whose drag object carries both a nonzero ID and a
	/// nonzero hint tries to select the matching option; MANIPULATE_AGENT also passes this worker's
	/// ID as data. On success, the worker stops returning to its parent, and a temporary worker
	/// plays its exit animation and is destroyed.
	/// </summary>
	void EndDragCallback(DragObject dragObject,PointerEventData eventData)
	{
		m_bCurrentlyDragging = false;

		GameObject gameObject = GameObject.Find("/WaterdeepGame");
		WaterdeepGame waterdeepGame = (gameObject != null) ? gameObject.GetComponent<WaterdeepGame>() : null;
		ActionBannerManager	actionBannerManager = (waterdeepGame != null) ? waterdeepGame.m_ActionBannerManager : null;

		if (actionBannerManager != null)
		{
			actionBannerManager.HideAllActionBanners();
		}

		// Set only when an option was selected; a successful selection skips the game-wide refresh
		// further down.
		bool bRestoreOptions = false;

		if( eventData != null && eventData.pointerEnter != null )
		{
			ushort dragObjectSelectionID = dragObject.GetDragSelectionID();
			ushort dragObjectSelectionHint = dragObject.GetDragSelectionHint();

			if ( dragObjectSelectionID != 0 && dragObjectSelectionHint != 0 )
			{
				bool selectedOption = false;

				if( dragObjectSelectionHint == SelectionHint.MANIPULATE_AGENT )
				{
					selectedOption = GameOptions.SelectOptionByInstanceIDAndHintWithData( dragObjectSelectionID, dragObjectSelectionHint, (uint)m_WorkerInstanceID );
				}
				else
				{
					selectedOption = GameOptions.SelectOptionByInstanceIDAndHint( dragObjectSelectionID, dragObjectSelectionHint );
				}

				if ( selectedOption == true )
				{
					bRestoreOptions = true;

					if( dragObject != null )
					{
						dragObject.ClearReturnToParent();
					}

					//Temp Worker Drag Processed
					//Run Worker Disappearing Animation
					if (IsTemporaryWorker() == true)
					{
						AnimateObject animate_object = GetComponent<AnimateObject>();

						if (animate_object != null)
						{
							AnimationManager animation_manager = animate_object.GetAnimationManager();
							if( animation_manager != null )
							{						
								// The worker is marked for destruction only if the animation
								// actually starts; otherwise the temporary worker stays where it
								// was dropped.
								if( animation_manager.StartAnimation( animate_object, (int)eLocatorIDGlobal.TemporaryWorkerDrag, m_OwnerInstanceID, (int)GameData.eInstanceType.Building, dragObjectSelectionID, 0, 0.0f, 0.0f ) == true )
								{
									WaterdeepAnimationManager waterdeepAnimationManager = animation_manager as WaterdeepAnimationManager;
									if( waterdeepAnimationManager != null )
									{
										waterdeepAnimationManager.SetAnimationRatesWorker(animate_object);
									}
							
									animate_object.SetDestroyAfterAnimation();
								}
							}
						}
					}
				}
			}
		}

		// restore selection hint
		if( dragObject != null )
		{
			// Cleared on every path so a stale hint cannot affect the next drag.
			dragObject.SetDragSelectionHint( 0 );
		}

		if( bRestoreOptions == false && GameOptions.IsSelectableHint( SelectionHint.MANIPULATE_AGENT ) == true && waterdeepGame != null )
		{
			waterdeepGame.UpdateGameOptionsSelectionState(true);
		}

		// The worker's own highlight is always recomputed after a drop, whether it succeeded or
		// failed.
		UpdateSelectionState(true);
	}

	/// <summary>
	/// While dragging, a hint of 0 removes the glow, and a hint with a mapping entry recolours it.
	/// A hint without an entry leaves the glow as it was.
	/// </summary>
	void DragHintCallback(DragObject dragObject,PointerEventData eventData)
	{
		if( m_bCurrentlyDragging == true && dragObject != null )
		{
			int dragSelectionHint = dragObject.GetDragSelectionHint();
			if( dragSelectionHint == 0 )
			{
				SetSelectable( false, Color.white );
				return;
			}

			for( int i = 0; i < InterfaceSelectionHints.m_DragSelectionHintMapping.Length; ++i )
			{
				if( InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_SelectionHint == dragSelectionHint )
				{
					SetSelectable( true, InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_HighlightColor );
					return;
				}
			}
		}
	}

	/// <summary>
	/// Has no effect on a worker without an AnimateObject.
	/// </summary>
	public void	SetTargetScale( float target_scale )
	{
		AnimateObject animate_object = GetComponent<AnimateObject>();
		if( animate_object != null )
		{
			animate_object.SetTargetScale(target_scale);
		}
	}
}
