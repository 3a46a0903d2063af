/*
 * Keeps an animator integer parameter matched to whichever rulebook tab toggle is on. Entering the
 * menu reapplies the last index, which persists between visits, and the parameter changes only
 * when exactly one toggle is on and it differs from the current index.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_Rulebook : MonoBehaviour
{
    [System.Serializable]
    public struct RulebookButton
    {
        public Toggle m_toggle;
    }
    public RulebookButton[] m_buttons;
    public Animator m_animator;
    public string m_animatorIntName;

    /// <summary>
    /// Starts at 0, so the first tab is shown until another is chosen.
    /// </summary>
    private int m_currentButtonIndex;

    public void OnMenuEnter()
    {
        m_animator.SetInteger(m_animatorIntName, m_currentButtonIndex);
    }

    public void OnMenuExit(bool bUnderPopup)
    {
    }

    public void HandleToggleChange()
    {
        int toggleCount = 0;
        int toggledIndex = -1;
        for (int buttonIndex = 0; buttonIndex < m_buttons.Length; buttonIndex++)
        {
            if (m_buttons[buttonIndex].m_toggle.isOn)
            {
                toggleCount++;
                toggledIndex = buttonIndex;
            }
        }
        // States with no toggle on or several on are ignored; for example, with toggles 0 and 2
        // both on the count is 2, and the animator is left unchanged.
        if (toggleCount == 1 && toggledIndex > -1 && toggledIndex != m_currentButtonIndex)
        {
            m_currentButtonIndex = toggledIndex;
            m_animator.SetInteger(m_animatorIntName, m_currentButtonIndex);
        }
    }
}
