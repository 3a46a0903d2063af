using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The music and sound-effect volumes (kept in PlayerPrefs, applied to the audio sources), the end-of-game music
/// and the click sound of the toggles, which is muted while screens set their toggles from saved settings.
/// </summary>
public class AudioSettingsHandler : MonoBehaviour
{
	public AudioSource[] m_musicSources;

	public AudioSource[] m_effectsSources;

	public AudioSource m_toggleSound;

	public AudioClip m_winMusic;

	public AudioClip m_loseMusic;

	private const string k_musicVolumeKey = "Settings_MusicVolume";
	private const string k_effectsVolumeKey = "Settings_EffectsVolume";
	// The ambience plays at half the effects volume (AmbianceController reads it).
	private const string k_ambianceVolumeKey = "Settings_AmbianceVolume";

	private bool m_bToggleSoundsEnabled = true;

	private void Start()
	{
		ApplyVolumes();
	}

	public void RetrieveAudioSliderSettings(Slider music, Slider effects)
	{
		music.value = PlayerPrefs.GetFloat(k_musicVolumeKey, 1f);
		effects.value = PlayerPrefs.GetFloat(k_effectsVolumeKey, 1f);
	}

	public void StoreAudioSliderSettings(Slider music, Slider effects)
	{
		PlayerPrefs.SetFloat(k_musicVolumeKey, music.value);
		PlayerPrefs.SetFloat(k_effectsVolumeKey, effects.value);
		PlayerPrefs.SetFloat(k_ambianceVolumeKey, effects.value * 0.5f);
		ApplyVolumes();
	}

	public void PlayEndGameMusic(bool bLocalPlayerWon)
	{
		if (m_musicSources == null || m_musicSources.Length == 0 || m_musicSources[0] == null)
		{
			return;
		}
		m_musicSources[0].clip = bLocalPlayerWon ? m_winMusic : m_loseMusic;
		m_musicSources[0].Play();
	}

	public void DisableToggleSoundEffects()
	{
		m_bToggleSoundsEnabled = false;
	}

	public void EnableToggleSoundEffects()
	{
		m_bToggleSoundsEnabled = true;
	}

	/// <summary>
	/// Wired to the toggles' value change.
	/// </summary>
	public void PlayToggleSound()
	{
		if (m_bToggleSoundsEnabled && m_toggleSound != null)
		{
			m_toggleSound.Play();
		}
	}

	private void ApplyVolumes()
	{
		SetVolume(m_musicSources, PlayerPrefs.GetFloat(k_musicVolumeKey, 1f));
		SetVolume(m_effectsSources, PlayerPrefs.GetFloat(k_effectsVolumeKey, 1f));
	}

	private static void SetVolume(AudioSource[] sources, float volume)
	{
		if (sources == null)
		{
			return;
		}
		foreach (AudioSource source in sources)
		{
			if (source != null)
			{
				source.volume = volume;
			}
		}
	}
}
