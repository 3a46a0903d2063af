/*
 * Hosts one reward card inside a log entry as a small icon: SetCard reparents the card under
 * m_locator at zero offset, passes 0.001 to both the locator scale and ShowFullCard, and blocks
 * selecting and dragging. bClickable drives both the glow and the button, and a press magnifies
 * the card; before SetCard, a press does nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIP_WaterdeepLogCardIcon : MonoBehaviour 
{
    public GameObject               m_glow;

    public Button                   m_button;

    public GameObject               m_locator;
    public WaterdeepAnimationLocator m_animLocator;

    [HideInInspector]
    public WaterdeepCard            m_card;

    public void SetCard(WaterdeepCard card, bool bClickable)
    {
        m_animLocator.SetCardDisplayScale(0.001f);

        m_card = card;
        m_card.SetSelectable(false, Color.white);
        m_card.SetDragType(ECardDragType.Never);
        m_card.gameObject.transform.SetParent(m_locator.transform);
        m_card.gameObject.transform.localPosition = Vector3.zero;
        m_card.ShowFullCard(0.001f);

        m_glow.SetActive(bClickable);
        m_button.interactable = bClickable;
    }

    public void OnButtonPress()
    {
        if (m_card != null)
        {
            m_card.Magnify(false, false);
        }
    }
}
