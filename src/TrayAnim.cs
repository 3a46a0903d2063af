/*
 * Switches a tray animator between hidden and shown on each TrayToggle call.
 */
using UnityEngine;
public class TrayAnim : MonoBehaviour
{
    public Animator toggleTray;
    private bool MenuOpen;

    // Use this for initialization
    void Start()
    {
        // The tray is treated as open at start, so the first toggle hides it.
        MenuOpen = true;
    }

    public void TrayToggle()
    {
        if (MenuOpen == true)
        {
            toggleTray.SetBool("isHidden", true);
            MenuOpen = false;
        }
        else if (MenuOpen == false)
        {
            toggleTray.SetBool("isHidden", false);
            MenuOpen = true;
        }
    }


}
