/*
 * Toggles a menu object with a hide animation. Showing activates the object and clears the
 * animator's isHidden bool at the end of the frame. Hiding sets the bool at once and deactivates
 * the object after waitTimeToDisable seconds. MenuHidden holds the requested state rather than the
 * animation's, and the enter and exit events fire when each transition finishes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

public class MenuTransition : MonoBehaviour
{
    public Animator menuTrans;
    bool MenuHidden;
    public float waitTimeToDisable = .75f; // Set to match the animation

    [SerializeField]
    private EnterMenuEvent m_OnEnterMenu = new EnterMenuEvent();

    [SerializeField]
    private ExitMenuEvent m_OnExitMenu = new ExitMenuEvent();

    private void Start()
    {
        MenuHidden = menuTrans.GetBool("isHidden");
        gameObject.SetActive(!MenuHidden);
    }

    public void MenuOn()
    {
        if (MenuHidden)
        {
            MenuOnOff();
        }
    }

    public void MenuOff()
    {
        if (!MenuHidden)
        {
            MenuOnOff();
        }
    }

    public void MenuOnOff()
    {
        // Stopping pending coroutines keeps a TurnOff that is still waiting from deactivating a
        // menu that was just reopened.
        StopAllCoroutines();

        if (MenuHidden)
        {
            gameObject.SetActive(true);
            StartCoroutine(TurnOn());
            MenuHidden = false;
        }
        else
        if (!MenuHidden)
        {
            menuTrans.SetBool("isHidden", true);
            MenuHidden = true;
            StartCoroutine(TurnOff());
        }
    }

    IEnumerator TurnOn()
    {
        yield return new WaitForEndOfFrame();

        menuTrans.SetBool("isHidden", false);
        m_OnEnterMenu.Invoke();
    }

    IEnumerator TurnOff()
    {
        yield return new WaitForSeconds(waitTimeToDisable);

        m_OnExitMenu.Invoke(false);
        gameObject.SetActive(false);
    }

    [System.Serializable]
    public class EnterMenuEvent : UnityEvent { }

    [System.Serializable]
    public class ExitMenuEvent : UnityEvent<bool> { }
}
