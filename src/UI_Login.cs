/*
 * Drives the login screen. It restores the last e-mail and, if chosen, the password held for this
 * run, checks that both fields are filled, then hands them to Network.SetLogin and pushes the
 * "Connecting" scene. Settings are restored in OnEnterMenu and saved in OnExitMenu, a popup
 * reports empty fields, and Tab or Shift+Tab moves focus between input fields.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UI_Login : MonoBehaviour
{
	public InputField m_emailPrompt;

	public InputField m_passwordPrompt;

	public Toggle m_rememberPasswordCheckBox;

	public GameObject m_connectionPopup;

	public GameObject m_connectionPopupBackButton;

	public Text m_connectionPopupMessage;

	private EventSystem m_system;

	// A remembered password is kept for this run only: it is never written to the player preferences.
	private static string s_rememberedPassword = string.Empty;

	private void Start()
	{
		m_system = EventSystem.current;
		if (m_connectionPopup != null)
		{
			m_connectionPopup.SetActive(false);
		}
		if (m_connectionPopupBackButton != null)
		{
			m_connectionPopupBackButton.SetActive(false);
		}
	}

	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Tab) && m_system.currentSelectedGameObject != null)
		{
			// Tab moves to the selectable below and Shift+Tab to the one above; if that target is
			// an InputField it gets a synthetic click so it takes focus.
			Selectable selectable = ((!Input.GetKey(KeyCode.LeftShift) && !Input.GetKey(KeyCode.RightShift)) ? m_system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnDown() : m_system.currentSelectedGameObject.GetComponent<Selectable>().FindSelectableOnUp());
			if (selectable != null)
			{
				InputField inputField = selectable.GetComponent<InputField>();
				if (inputField != null)
				{
					inputField.OnPointerClick(new PointerEventData(m_system));
				}
			}
		}
	}

	public void OnEnterMenu()
	{
		RetreiveSettings();
		if (m_connectionPopup != null)
		{
			m_connectionPopup.SetActive(false);
		}
		if (m_connectionPopupBackButton != null)
		{
			m_connectionPopupBackButton.SetActive(false);
		}
		// Coming back after a paused network session logs in again at once when the password is
		// remembered; the flag is cleared either way, so this happens once per pause.
		if (m_rememberPasswordCheckBox.isOn && Network.m_bPausedDuringNetworkSession)
		{
			Submit();
		}
		Network.m_bPausedDuringNetworkSession = false;
	}

	public void OnExitMenu(bool bUnderPopup)
	{
		StoreSettings();
		if (m_connectionPopup != null)
		{
			m_connectionPopup.SetActive(false);
		}
		if (m_connectionPopupBackButton != null)
		{
			m_connectionPopupBackButton.SetActive(false);
		}
	}

	public void OnClickLoginButton()
	{
		Submit();
	}

	public void OnClickForgotPasswordButton()
	{
		string baseUrl = "http://accounts.example/reset_password.php?lang=";
		string url = baseUrl + "en";
		Application.OpenURL(url);
	}

	private void RetreiveSettings()
	{
		// The password field is refilled only when the remember option was saved as on, and is
		// left empty otherwise.
		bool bRememberPassword = PlayerPrefs.GetInt("Login_RememberPassword", 0) != 0;
		m_rememberPasswordCheckBox.isOn = bRememberPassword;
		m_emailPrompt.text = PlayerPrefs.GetString("Login_LastUsername", string.Empty);
		m_passwordPrompt.text = ((!bRememberPassword) ? string.Empty : s_rememberedPassword);
	}

	private void StoreSettings()
	{
		PlayerPrefs.SetString("Login_LastUsername", m_emailPrompt.text);
		s_rememberedPassword = (!m_rememberPasswordCheckBox.isOn) ? string.Empty : m_passwordPrompt.text;
		// Deleting this key leaves no password under it in the player preferences; only the user
		// name and the checkbox state are saved.
		PlayerPrefs.DeleteKey("Login_LastPassword");
		PlayerPrefs.SetInt("Login_RememberPassword", m_rememberPasswordCheckBox.isOn ? 1 : 0);
	}

	private void Submit()
	{
		if (ValidatedAccountInput())
		{
			Network.SetLogin(m_emailPrompt.text, m_passwordPrompt.text);
			ScreenManager.instance.PushScene("Connecting");
		}
	}

	private bool ValidatedAccountInput()
	{
		// Only emptiness is checked, not the address format; each failure shows the popup with its
		// back button and stops the submit.
		if (string.IsNullOrEmpty(m_emailPrompt.text))
		{
			m_connectionPopupMessage.text = "Please enter a valid\ne-mail address.";
			m_connectionPopup.SetActive(true);
			m_connectionPopupBackButton.SetActive(true);
			return false;
		}
		if (string.IsNullOrEmpty(m_passwordPrompt.text))
		{
			m_connectionPopupMessage.text = "Please enter a password.";
			m_connectionPopup.SetActive(true);
			m_connectionPopupBackButton.SetActive(true);
			return false;
		}
		return true;
	}
}
