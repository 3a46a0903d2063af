/*
 * Keeps a set of purchase buttons in step with the purchase wrapper found by the "IAP Manager"
 * tag, each entry pairing a button, a price text and a description text with a package ID.
 * OnEnterMenu fills every entry, and Update polls ownership each frame, refilling an entry
 * whenever the wrapper's answer differs from its cached bOwned. Purchase and restore presses are
 * passed on to the wrapper, and the restore button is shown only on iPhone.
 */
using UnityEngine;
using UnityEngine.UI;

public class UI_InAppPurchaseMenu : MonoBehaviour
{
	[System.Serializable]
	public struct InAppButton
	{
		public Button button;

		public Text cost;

		public Text desc;

		public string IAP_ID;

		/// <summary>
		/// Cached ownership from the last fill; Update compares it with the wrapper's answer to
		/// spot changes such as a finished purchase.
		/// </summary>
		[HideInInspector]
		public bool bOwned;
	}

	public InAppButton[] m_buttons;

	public GameObject m_restorePurchaseButton;

	private InAppPurchaseWrapper m_IAP;

	private void Awake()
	{
		if (m_IAP == null)
		{
			GameObject gameObject = GameObject.FindGameObjectWithTag("IAP Manager");
			if (gameObject != null)
			{
				m_IAP = gameObject.GetComponent<InAppPurchaseWrapper>();
			}
		}
		m_restorePurchaseButton.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
		for (uint num = 0u; num < m_buttons.Length; num++)
		{
			// Starting at false means a package that is already owned triggers a refill on the
			// first Update that has a wrapper.
			m_buttons[num].bOwned = false;
		}
	}

	private void Update()
	{
		if (m_IAP != null)
		{
			for (uint num = 0u; num < m_buttons.Length; num++)
			{
				bool flag = m_IAP.IsUnlockedPackage(m_buttons[num].IAP_ID);
				if (flag != m_buttons[num].bOwned)
				{
					PopulateInfoPanel(num);
				}
			}
		}
	}

	public void OnEnterMenu()
	{
		m_restorePurchaseButton.SetActive(Application.platform == RuntimePlatform.IPhonePlayer);
		if (m_IAP != null)
		{
			for (uint num = 0u; num < m_buttons.Length; num++)
			{
				PopulateInfoPanel(num);
			}
		}
	}

	public void OnExitMenu(bool bUnderPopup)
	{
	}

	public void OnPurchaseButtonPressed(int index)
	{
		// An owned package is never bought again.
		if (m_IAP != null && !m_IAP.IsUnlockedPackage(m_buttons[index].IAP_ID))
		{
			m_IAP.PurchaseItem(m_buttons[index].IAP_ID);
		}
	}

	public void OnRestorePurchasesPressed()
	{
		if (m_IAP != null)
		{
			m_IAP.RestorePurchases();
		}
	}

	private void PopulateInfoPanel(uint index)
	{
		if (index >= m_buttons.Length)
		{
			return;
		}
		string iAP_ID = m_buttons[index].IAP_ID;
		bool flag = m_IAP.IsUnlockedPackage(iAP_ID);
		bool flag2 = true;
		// Caching here stops Update from refilling this entry on every frame.
		m_buttons[index].bOwned = flag;
		if (m_buttons[index].desc != null)
		{
			if (m_IAP != null)
			{
				m_buttons[index].desc.text = m_IAP.GetPackageLocalizedDescription(iAP_ID);
			}
			else
			{
				m_buttons[index].desc.text = iAP_ID;
			}
		}
		// An owned package shows "Owned" with its button disabled; otherwise the localized price
		// is shown and the button can be clicked.
		if (flag)
		{
			m_buttons[index].cost.text = "Owned";
			m_buttons[index].button.interactable = false;
		}
		else if (!flag2)
		{
			m_buttons[index].cost.text = "Content Unlocked";
			m_buttons[index].button.interactable = false;
		}
		else
		{
			m_buttons[index].cost.text = m_IAP.GetPackageLocalizedPrice(iAP_ID);
			m_buttons[index].button.interactable = true;
		}
	}
}
