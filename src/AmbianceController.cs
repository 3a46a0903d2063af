/*
 * Plays ambient clips at random intervals through one audio source, using only sounds whose round
 * range covers the current round. Start applies the saved volume and launches a coroutine that
 * waits a random delay, then loops forever: it shuffles the sound array in place, walks it, loads
 * each matching clip from Resources, plays it once and waits another random delay. Only one clip
 * stays loaded, since the previous one is unloaded before the next load. SetRoundNumber changes
 * which sounds match on later checks, and Disable stops the loop.
 */
using System.Collections;
using UnityEngine;

public class AmbianceController : MonoBehaviour {

	private System.Collections.IEnumerator routine;
    public AmbientSound[] m_sounds;
    public float m_minWaitTime;
    public float m_maxWaitTime;
    public AudioSource m_audioSource;

    /// <summary>
    /// Stays at round 1 until SetRoundNumber is called.
    /// </summary>
    private int m_currentRound = 1;
    private int m_arraySize;
    private AudioClip m_currentClip;

    [System.Serializable]
    public struct AmbientSound
    {
        public string path;
        public int minimumRound;
        public int maximumRound;
    }

    // Use this for initialization
    void Start () 
    {
        if( null == m_sounds || m_sounds.GetLength(0) == 0 )
        {
            return;
        }

        m_arraySize = m_sounds.GetLength(0);     
        UpdateVolume();
        routine = Ambiance();
        StartCoroutine(routine);
	}

    public void SetRoundNumber( int roundNumber )
    {
        m_currentRound = roundNumber;
    }

    public void Disable()
    {
        StopAllCoroutines();
    }

    public void UpdateVolume()
    {
        float fVolume = PlayerPrefs.GetFloat("Settings_AmbianceVolume", 0.5f);

        // An ambient option saved as 0 mutes the source whatever volume is stored.
        if (0 == PlayerPrefs.GetInt("Option_Ambient", 1))
        {
            fVolume = 0.0f;
        }
        m_audioSource.volume = fVolume;
    }

	IEnumerator Ambiance()
	{
        //Delay start
        float delay = Random.Range(m_minWaitTime, m_maxWaitTime);
        yield return new WaitForSeconds(delay);

        //Loop ambient sound
        while(true)
        {
            //Randomize list
            for (int i = 0; i < m_arraySize; i++)
            {
                AmbientSound temp = m_sounds[i];
                // Integer Random.Range excludes its upper bound, so each slot swaps with itself or
                // a later slot, giving a Fisher–Yates shuffle.
                int randomIndex = Random.Range(i, m_arraySize);
                m_sounds[i] = m_sounds[randomIndex];
                m_sounds[randomIndex] = temp;
            }
			
            //Load and play sound
            for(int i = 0; i < m_arraySize; i++)
            {
                // Both bounds are inclusive: in round 3, a sound spanning 1 to 3 plays and one
                // spanning 4 to 6 is skipped.
                if (m_currentRound >= m_sounds[i].minimumRound && m_currentRound <= m_sounds[i].maximumRound)
                {
                    if (m_currentClip != null)
                    {
                        Resources.UnloadAsset(m_currentClip);
                        m_currentClip = null; //must be done or it won't recalculate when we load new resources
                        Resources.UnloadUnusedAssets();
                    }

                    m_currentClip = Resources.Load<AudioClip>(m_sounds[i].path);
                    if (m_currentClip == null)
                    {
                        //we failed to load the ambience
                        yield return new WaitForSeconds(15);
                        continue;
                    }

                    m_audioSource.PlayOneShot(m_currentClip);
                    delay = Random.Range(m_minWaitTime, m_maxWaitTime);
                    yield return new WaitForSeconds(delay);
                }
            }

			//Safety wait in case nothing is played
            yield return new WaitForSeconds(30);
        }
    }
}
