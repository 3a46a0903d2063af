/*
 * Keeps the animator's isHidden flag equal to the inverse of an open flag, which is either flipped
 * or copied from a UI toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class TrayToggle : MonoBehaviour
{
    [SerializeField]
    private Animator tray;

    /// <summary>
    /// Starts false, so Start hides the tray.
    /// </summary>
    private bool m_TrayOpen;

	private void Start ()
    {
        if( null != tray )
        {
            tray.SetBool("isHidden", !m_TrayOpen);
        }
	}

    public void ToggleTrayState()
    {
        m_TrayOpen = !m_TrayOpen;

        if( null != tray )
        {
            tray.SetBool("isHidden", !m_TrayOpen);
        }
    }

    public void UpdateTrayState( Toggle toggleButton )
    {
        // A null toggle leaves both the flag and the animator unchanged.
        if( null != toggleButton )
        {
            m_TrayOpen = toggleButton.isOn;
            if( null != tray )
            {
                tray.SetBool("isHidden", !m_TrayOpen);
            }
        }
    }
}
