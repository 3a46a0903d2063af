/*
 * Animation locator that decides, per client, how cards arriving at it are shown. Awake picks the
 * scale and display state from the device type, the hidden status picks face or back, and drag
 * handling is exposed through getters and setters. AnimateFromLocator applies the scale, chooses
 * face or back, then snaps the object to this transform; subclasses change only the CUSTOM case by
 * overriding IsHidden.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////////
// Allow this locator to control the card display on the client 
// Hidden/shown server components, drag intercep
//
public class WaterdeepAnimationLocator : AnimationLocator 
{
	[Header("VISIBILITY")]
	[SerializeField] private ELocatorHiddenStatus	m_HiddenStatus;
	[SerializeField] private bool					m_bVisibleToLocalPlayer;
	
	[Space(10), Header("DRAG")]
	[SerializeField] private ECardDragType		m_CardDragType;	// Quest cards being in Play/Completed/E-Mod/E-Plot should be ALLOWED to drag out
	[SerializeField] private bool					m_InterceptHorizontalCardDrag;
	[SerializeField] private bool					m_InterceptVerticalCardDrag;
	
	[Space(10), Header("DESKTOP")]
	[SerializeField] private EWaterdeepCardDisplayState	m_CardDisplayStateDesktop = EWaterdeepCardDisplayState.DISPLAY_FULL;
	[SerializeField] private float						m_CardDisplayScaleDesktop = 1.0f;
	
	[Space(10), Header("TABLET")]
	[SerializeField] private EWaterdeepCardDisplayState	m_CardDisplayStateTablet = EWaterdeepCardDisplayState.DISPLAY_FULL;
	[SerializeField] private float						m_CardDisplayScaleTablet = 1.0f;
	
	[Space(10), Header("PHONE")]
	[SerializeField] private EWaterdeepCardDisplayState	m_CardDisplayStatePhone = EWaterdeepCardDisplayState.DISPLAY_HALF;
	[SerializeField] private float						m_CardDisplayScalePhone = 1.0f;

	/// <summary>
	/// Values used at runtime; they keep these defaults when no PlatformManager exists or the
	/// device type matches none of the three cases.
	/// </summary>
	private EWaterdeepCardDisplayState	m_CardDisplayState = EWaterdeepCardDisplayState.DISPLAY_FULL;
	private float						m_CardDisplayScale = 1.0f;

    ///////////////////////////////////////////////////////
    private void Awake()
	{
		// Without a PlatformManager the per-device settings are never read.
		if( PlatformManager.s_instance != null )
		{
			switch( PlatformManager.s_instance.GetDeviceType() )
			{
				case PlatformManager.DeviceType.DESKTOP:
					m_CardDisplayState = m_CardDisplayStateDesktop;
					m_CardDisplayScale = m_CardDisplayScaleDesktop;
					break;

				case PlatformManager.DeviceType.TABLET:
					m_CardDisplayState = m_CardDisplayStateTablet;
					m_CardDisplayScale = m_CardDisplayScaleTablet;
					break;
					
				case PlatformManager.DeviceType.PHONE:
					m_CardDisplayState = m_CardDisplayStatePhone;
					m_CardDisplayScale = m_CardDisplayScalePhone;
					break;
			}
		}
	}
	
    ///////////////////////////////////////////////////////
	public ELocatorHiddenStatus HiddenToLocalPlayer()
	{
		// The visible flag overrides the configured status, so cards here show their face to the
		// local player whenever it is set.
		if( m_bVisibleToLocalPlayer )
			return ELocatorHiddenStatus.VISIBLE;
		else
			return m_HiddenStatus;
	}
	
	///////////////////////////////////////////////////////
	public bool InterceptHorizontalCardDrag()
	{
		return m_InterceptHorizontalCardDrag;
	}
	
	///////////////////////////////////////////////////////
	public bool InterceptVerticalCardDrag()
	{
		return m_InterceptVerticalCardDrag;
	}
	
	///////////////////////////////////////////////////////
	public EWaterdeepCardDisplayState GetCardDisplayState()
	{
		return m_CardDisplayState;
	}

	///////////////////////////////////////////////////////
	public float GetCardDisplayScale()
	{
		return m_CardDisplayScale;
	}
	
	///////////////////////////////////////////////////////
	public ECardDragType GetCardDragType()
	{
		return m_CardDragType;
	}
	
	///////////////////////////////////////////////////////
	public void SetInterceptHorizontalCardDrag( bool bIntercept )
	{
		m_InterceptHorizontalCardDrag = bIntercept;
	}
	
	///////////////////////////////////////////////////////
	public void SetInterceptVerticalCardDrag( bool bIntercept )
	{
		m_InterceptVerticalCardDrag = bIntercept;
	}

	///////////////////////////////////////////////////////
	public void SetCardDisplayScale( float cardDisplayScale )
	{
		// Replaces the per-device scale chosen in Awake; an Awake running after this call would
		// overwrite it again.
		m_CardDisplayScale = cardDisplayScale;
	}

	///////////////////////////////////////////////////////
	public void SetCardDragType( ECardDragType cardDragType )
	{
		m_CardDragType = cardDragType;
	}
	
    ///////////////////////////////////////////////////////
    public override void AnimateFromLocator( AnimateObject animate_object )
    {
        // Null objects are ignored.
        if ( animate_object == null )
        {
            return;
        }

		// set scale when set 
        animate_object.SetCurrentScale( GetCardDisplayScale() );
		animate_object.SetTargetScale( GetCardDisplayScale() );
		
		// set card front or back based off of visibility 	
		WaterdeepCard card = animate_object.GetComponent<WaterdeepCard>();
        if ( card != null )
        {
			switch( HiddenToLocalPlayer() )
			{
				case ELocatorHiddenStatus.VISIBLE:
					card.DisplayCardBack( false );
					break;
					
				case ELocatorHiddenStatus.HIDDEN:
					card.DisplayCardBack( true );
					break;
				
				case ELocatorHiddenStatus.CUSTOM:
					// CUSTOM asks the virtual IsHidden; with the base implementation that means
					// showing the back.
					bool hidden = IsHidden( card );
					card.DisplayCardBack( hidden );
					break;
			}
		}
		
		// use location and rotation
		animate_object.transform.position = this.transform.position;
		animate_object.transform.rotation = this.transform.rotation;
    }
	
	///////////////////////////////////////////////////////
	// overridden by classes to control front/back display
	///////////////////////////////////////////////////////
	public virtual bool IsHidden( WaterdeepCard card ) 
	{
		// Default for CUSTOM: every card is hidden.
		return true;
	}
}
