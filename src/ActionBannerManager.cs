/*
 * Shows and hides eleven action banner objects, each an optional scene reference, and registers
 * them as drop targets. SetDragTargetZones copies each banner's DragTargetZone into the
 * DragManager's zone array, at the slot for that banner's DragTargetZoneType. Each Display method
 * turns on one banner, and HideAllActionBanners turns all of them off. A shared disable flag, set
 * through SetDisableAllActionBanners, blocks every Display call and hides all banners at the
 * moment it is turned on.
 */
using UnityEngine;

public class ActionBannerManager : MonoBehaviour
{
    /// <summary>
    /// Receives the banners' drop zones; if it is left unassigned, SetDragTargetZones does nothing.
    /// </summary>
    [SerializeField]
    private DragManager m_DragManager;
    /// <summary>
    /// Any banner reference may be left empty, because every method checks for null and skips a
    /// missing banner.
    /// </summary>
    [SerializeField]
    private GameObject m_BannerPlayIntrigue;
    [SerializeField]
    private GameObject m_BannerDiscardIntrigue;
    [SerializeField]
    private GameObject m_BannerAcquireQuest;
    [SerializeField]
    private GameObject m_BannerCompleteQuest;
    [SerializeField]
    private GameObject m_BannerSelectRevealedQuest;
    [SerializeField]
    private GameObject m_BannerDiscardQuest;
    [SerializeField]
    private GameObject m_BannerGiveQuest;
    [SerializeField]
    private GameObject m_BannerSelectBuilding;
    [SerializeField]
    private GameObject m_BannerSelectRevealedBuilding;
    [SerializeField]
    private GameObject m_BannerDiscardBuilding;
    [SerializeField]
    private GameObject m_BannerReturnAgent;

    /// <summary>
    /// While true, the Display methods leave their banners hidden. It starts false, so banners can
    /// be shown until a caller disables them.
    /// </summary>
    private bool m_DisableAllActionBanners;

    /// <summary>
    /// Writes one slot per banner into the DragManager's array, indexed by the enum value cast to
    /// int, so the array must be long enough for every ACTION_BANNER entry. If a banner is
    /// unassigned or has no DragTargetZone component, its slot gets null, which clears any zone
    /// stored there before.
    /// </summary>
    public void SetDragTargetZones()
    {
        if (m_DragManager == null)
        {
            return;
        }

        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_PLAY_INTRIGUE] = (m_BannerPlayIntrigue == null) ? null : m_BannerPlayIntrigue.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_DISCARD_INTRIGUE] = (m_BannerDiscardIntrigue == null) ? null : m_BannerDiscardIntrigue.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_ACQUIRE_QUEST] = (m_BannerAcquireQuest == null) ? null : m_BannerAcquireQuest.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_COMPLETE_QUEST] = (m_BannerCompleteQuest == null) ? null : m_BannerCompleteQuest.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_DISCARD_QUEST] = (m_BannerDiscardQuest == null) ? null : m_BannerDiscardQuest.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_GIVE_QUEST] = (m_BannerGiveQuest == null) ? null : m_BannerGiveQuest.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_SELECT_BUILDING] = (m_BannerSelectBuilding == null) ? null : m_BannerSelectBuilding.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_DISCARD_BUILDING] = (m_BannerDiscardBuilding == null) ? null : m_BannerDiscardBuilding.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_SELECT_REVEALED_QUEST] = (m_BannerSelectRevealedQuest == null) ? null : m_BannerSelectRevealedQuest.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_SELECT_REVEALED_BUILDING] = (m_BannerSelectRevealedBuilding == null) ? null : m_BannerSelectRevealedBuilding.GetComponent<DragTargetZone>();
        m_DragManager.m_DragTargetZones[(int)DragTargetZoneType.ACTION_BANNER_RETURN_AGENT] = (m_BannerReturnAgent == null) ? null : m_BannerReturnAgent.GetComponent<DragTargetZone>();
    }

    /// <summary>
    /// Only a change of value has any effect. Turning the flag on hides every banner at once.
    /// Turning it off shows nothing again, so banners come back only through later Display calls.
    /// Example: calling with true twice hides the banners on the first call and does nothing on the
    /// second.
    /// </summary>
    public void SetDisableAllActionBanners(bool bDisable)
    {
        if (m_DisableAllActionBanners != bDisable)
        {
            m_DisableAllActionBanners = bDisable;
            if (bDisable)
            {
               HideAllActionBanners();
            }
        }
    }

    /// <summary>
    /// Shows the play-intrigue banner unless banners are disabled or it is unassigned. The other
    /// Display methods do the same for their own banner and never hide another banner, so several
    /// banners can be visible at once.
    /// </summary>
    public void DisplayActionBannerPlayIntrigue()
    {
        if (!m_DisableAllActionBanners && m_BannerPlayIntrigue != null)
        {
            m_BannerPlayIntrigue.SetActive(true);
        }
    }

    public void DisplayActionBannerDiscardIntrigue()
    {
        if (!m_DisableAllActionBanners && m_BannerDiscardIntrigue != null)
        {
            m_BannerDiscardIntrigue.SetActive(true);
        }
    }

    public void DisplayActionBannerAcquireQuest()
    {
        if (!m_DisableAllActionBanners && m_BannerAcquireQuest != null)
        {
            m_BannerAcquireQuest.SetActive(true);
        }
    }

    public void DisplayActionBannerCompleteQuest()
    {
        if (!m_DisableAllActionBanners && m_BannerCompleteQuest != null)
        {
            m_BannerCompleteQuest.SetActive(true);
        }
    }

    public void DisplayActionBannerSelectRevealedQuest()
    {
        if (!m_DisableAllActionBanners && m_BannerSelectRevealedQuest != null)
        {
            m_BannerSelectRevealedQuest.SetActive(true);
        }
    }

    public void DisplayActionBannerDiscardQuest()
    {
        if (!m_DisableAllActionBanners && m_BannerDiscardQuest != null)
        {
            m_BannerDiscardQuest.SetActive(true);
        }
    }

    public void DisplayActionBannerGiveQuest()
    {
        if (!m_DisableAllActionBanners && m_BannerGiveQuest != null)
        {
            m_BannerGiveQuest.SetActive(true);
        }
    }

    public void DisplayActionBannerSelectBuilding()
    {
        if (!m_DisableAllActionBanners && m_BannerSelectBuilding != null)
        {
            m_BannerSelectBuilding.SetActive(true);
        }
    }

    public void DisplayActionBannerSelectRevealedBuilding()
    {
        if (!m_DisableAllActionBanners && m_BannerSelectRevealedBuilding != null)
        {
            m_BannerSelectRevealedBuilding.SetActive(true);
        }
    }

    public void DisplayActionBannerDiscardBuilding()
    {
        if (!m_DisableAllActionBanners && m_BannerDiscardBuilding != null)
        {
            m_BannerDiscardBuilding.SetActive(true);
        }
    }

    public void DisplayActionBannerReturnAgent()
    {
        if (!m_DisableAllActionBanners && m_BannerReturnAgent != null)
        {
            m_BannerReturnAgent.SetActive(true);
        }
    }

    /// <summary>
    /// Deactivates each assigned banner whatever the disable flag is, and leaves the zones already
    /// registered with the DragManager unchanged.
    /// </summary>
    public void HideAllActionBanners()
    {
        if (m_BannerPlayIntrigue != null)
        {
            m_BannerPlayIntrigue.SetActive(false);
        }
        if (m_BannerDiscardIntrigue != null)
        {
            m_BannerDiscardIntrigue.SetActive(false);
        }
        if (m_BannerAcquireQuest != null)
        {
            m_BannerAcquireQuest.SetActive(false);
        }
        if (m_BannerCompleteQuest != null)
        {
            m_BannerCompleteQuest.SetActive(false);
        }
        if (m_BannerSelectRevealedQuest != null)
        {
            m_BannerSelectRevealedQuest.SetActive(false);
        }
        if (m_BannerDiscardQuest != null)
        {
            m_BannerDiscardQuest.SetActive(false);
        }
        if (m_BannerGiveQuest != null)
        {
            m_BannerGiveQuest.SetActive(false);
        }
        if (m_BannerSelectBuilding != null)
        {
            m_BannerSelectBuilding.SetActive(false);
        }
        if (m_BannerSelectRevealedBuilding != null)
        {
            m_BannerSelectRevealedBuilding.SetActive(false);
        }
        if (m_BannerDiscardBuilding != null)
        {
            m_BannerDiscardBuilding.SetActive(false);
        }
        if (m_BannerReturnAgent != null)
        {
            m_BannerReturnAgent.SetActive(false);
        }
    }

}
