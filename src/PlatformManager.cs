using UnityEngine;

/// <summary>
/// The kind of device the game runs on, which sets how cards are shown: desktops show full cards; phones and
/// tablets also load the half-height card art.
/// </summary>
public class PlatformManager : MonoBehaviour
{
	public enum DeviceType
	{
		DESKTOP,
		TABLET,
		PHONE
	}

	public static PlatformManager s_instance;

	private DeviceType m_deviceType;

	private void Awake()
	{
		s_instance = this;
		m_deviceType = DeviceType.DESKTOP;
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
			// Phone screens are the long ones (16:9 and longer); tablets are closer to 4:3.
			float longSide = Mathf.Max(Screen.width, Screen.height);
			float shortSide = Mathf.Max(1, Mathf.Min(Screen.width, Screen.height));
			m_deviceType = (longSide / shortSide >= 1.6f) ? DeviceType.PHONE : DeviceType.TABLET;
		}
	}

	public DeviceType GetDeviceType()
	{
		return m_deviceType;
	}

	public bool LoadHalfCards()
	{
		return m_deviceType != DeviceType.DESKTOP;
	}
}
