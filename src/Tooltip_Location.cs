using UnityEngine;
using UnityEngine.EventSystems;

// Script to attach to an object to make a tooltip
public class Tooltip_Location : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    [TextArea(3,10)]
    public string m_tooltipText;
    public Vector2 m_tooltipPivot;
    public Vector2 m_tooltipOffset;

    public bool m_bUseOverrideTimer;
    public float m_OverrideTooltipHoldTime;

    public Tooltip_Object m_tooltip;

    void Start()
    {
        if (m_tooltip == null)
        {
            // The leading slash limits the search to a root object.
            GameObject tooltipGO = GameObject.Find("/uGui_HUD/ToolTip_Text");
            if (tooltipGO != null)
            {
                m_tooltip = tooltipGO.GetComponent<Tooltip_Object>();
            }
        }

        // Scale is different now, so adjust these values dynamically
        m_tooltipOffset = m_tooltipOffset * 1.5f;
        // Both cases are replaced, so "Click" and "click" each become tap wording.
        string replace1 = m_tooltipText.Replace("Click", "Tap");
        m_tooltipText = replace1.Replace("click", "tap");
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        // Showing the tooltip on pointer over is not desired, wait for it to be held down
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        HandleStop();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        HandleStart();
    }
    
    public void OnPointerUp(PointerEventData eventData)
    {
        HandleStop();
    }

    /// <summary>
    /// OnPointerExit ignores its event data, so null is accepted here.
    /// </summary>
    void OnDisable()
    {
        //Turn off the tooltip when deactivated
        OnPointerExit(null);
    }

    //---Utility
    private void HandleStart()
    {
        if (m_tooltip == null || m_tooltipText == string.Empty)
            return;

        // Only one location owns the shared tooltip, so a new press replaces the previous one.
        m_tooltip.SetCurrentTooltipLocation(this);
    }

    private void HandleStop()
    {
        // The same guard as HandleStart, so a location without text never releases a tooltip
        // another location owns.
        if (m_tooltip == null || m_tooltipText == string.Empty)
            return;

        m_tooltip.ReleaseTooltip();
    }
}
