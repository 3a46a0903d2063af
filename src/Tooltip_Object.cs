/*
 * Moves a tooltip with the pointer and shows its text, base and border once the pointer has stayed
 * still long enough while a location is set. Tooltip_Location calls SetCurrentTooltipLocation on
 * press and ReleaseTooltip on release or exit. Both run Reset, which hides the visuals and clears
 * the timer and offset. Update compares the mouse position with the last frame's to restart or
 * advance the timer.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Script to place on the tooltip object to move it about
public class Tooltip_Object : MonoBehaviour
{
    public float m_delayTimer;
    public Text m_displayText;
    public Image m_displayBase;
    public Image m_displayBorder;

    Tooltip_Location m_currentLocation;

    private float m_timer;
    private bool m_bDisplaying;

    private float m_lastMouseX;
    private float m_lastMouseY;

    private bool m_bUseOverrideTime;
    private float m_OverrideTime;

    /// <summary>
    /// Added to the mouse position every frame; zero while no location is set.
    /// </summary>
    Vector3 m_tooltipOffset = Vector3.zero;
    void Start()
    {
        Reset();
    }

    void Update()
    {
        //Follow cursor
        transform.position = Input.mousePosition + m_tooltipOffset;

        //Tooltip is active but not yet shown
        if (m_currentLocation != null && m_bDisplaying == false)
        {
            //Check if mouse has moved or not
            if (m_lastMouseX != Input.mousePosition.x || m_lastMouseY != Input.mousePosition.y)
            {
                //Reset timer
                m_timer = 0.0f;
            }
            else
            {
                //Increment the timer when mouse is still
                m_timer += Time.deltaTime;
            }
            
            //When timer has exceeded, show
            float delayTimer = (m_bUseOverrideTime ? m_OverrideTime : m_delayTimer);
            // With m_delayTimer 0.5, the pointer must stay put for 0.5 seconds of summed frame
            // time, and any movement restarts at zero. Once shown, this check is skipped until
            // Reset.
            if (m_timer >= delayTimer)
            { 
                m_bDisplaying = true;
                m_displayText.enabled = true;
                m_displayBase.enabled = true;
                m_displayBorder.enabled = true;
            }
        }

        // Stored every frame, even with no location, so the first check after a press measures
        // movement since the previous frame.
        m_lastMouseX = Input.mousePosition.x;
        m_lastMouseY = Input.mousePosition.y;
    }

    public void SetCurrentTooltipLocation(Tooltip_Location location)
    {
        m_currentLocation = location;

        // Must come before the copies below, since Reset clears the offset and the override flag.
        Reset();

        //Update the pivot
        RectTransform tooltipRect = GetComponent<RectTransform>();
        tooltipRect.pivot = location.m_tooltipPivot;

        //Set the text
        m_displayText.text = location.m_tooltipText;
        m_tooltipOffset = location.m_tooltipOffset;

        m_bUseOverrideTime = location.m_bUseOverrideTimer;
        m_OverrideTime = location.m_OverrideTooltipHoldTime;
    }

    public void ReleaseTooltip()
    {
        m_currentLocation = null;
        Reset();
    }

    private void Reset()
    {
        m_tooltipOffset = Vector3.zero;
        m_displayText.enabled = false;
        m_displayBase.enabled = false;
        m_displayBorder.enabled = false;
        m_bDisplaying = false;
        m_timer = 0.0f;
        // m_OverrideTime is kept; it is read only while this flag is true.
        m_bUseOverrideTime = false;
    }
}
