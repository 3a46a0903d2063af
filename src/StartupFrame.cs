/*
 * Reads a saved theme index from PlayerPrefs on Awake, using 0 when the key is missing or the
 * index is past the end, then activates only that theme's nodes.
 */
using UnityEngine;

public class StartupFrame : MonoBehaviour
{
    public string m_themeVariableName;

    [System.Serializable]
    public struct Theme
    {
        public GameObject[] nodes;
    }

    public Theme[] m_themes;

    private void Awake()
    {
        int theme = PlayerPrefs.GetInt(m_themeVariableName, 0);

        if (theme >= m_themes.Length)
        {
            theme = 0;
        }

        // Turn on active nodes
        for (int i = 0; i < m_themes.Length; ++i)
        {
            for (int j = 0; j < m_themes[i].nodes.Length; ++j)
            {
                // Every node of every theme is set, so nodes of other themes are switched off.
                m_themes[i].nodes[j].SetActive(i == theme);
            }
        }
    }
}
