/*
 * Quits the application when the exit button is pressed.
 */
using UnityEngine;

public class UI_MainMenu : MonoBehaviour
{
	public GameObject m_QuitGameButton;

	public void OnExitButtonPress()
	{
		Application.Quit();
	}
}
