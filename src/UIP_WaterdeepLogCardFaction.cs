/*
 * Shows which of six factions a logged card went to: SetFactionByFlags turns icon i on exactly
 * when bit i is set, so flags 5 light icons 0 and 2.
 */
using UnityEngine;

public class UIP_WaterdeepLogCardFaction : MonoBehaviour
{
    public GameObject[] m_factionIcons;

    void OnValidate()
    {
        if (m_factionIcons.Length != 6)
        {
            System.Array.Resize(ref m_factionIcons, 6);
        }
    }

    public void SetFaction(int faction, bool bActive)
    {
        if (faction >= 0 && faction < 6)
        {
            m_factionIcons[faction].SetActive(bActive);
        }
    }

    public void SetFactionByFlags(int flags)
    {
        for (int i = 0; i < 6; i++)
        {
            m_factionIcons[i].SetActive(((flags & (1 << i)) != 0));
        }
    }
}
