using UnityEngine;

/// <summary>
/// Tracks the single open menu and closes the previous one on switch.
/// </summary>
public class MenuManager : MonoBehaviour {

    public Menu CurrentMenu;

    public void Start() {
        ShowMenu(CurrentMenu);
    }

    public void ShowMenu(Menu menu) {
        // CurrentMenu may be unset at Start, so only a non-null menu is closed or opened.
        if (CurrentMenu != null) CurrentMenu.IsOpen = false;
        CurrentMenu = menu;
        if (CurrentMenu != null) CurrentMenu.IsOpen = true;
    }
}
