/*
 * Caches GameObject prefabs loaded from Resources by path, so a repeated request returns the
 * stored object without loading it again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ResourceManager : MonoBehaviour {

    public Dictionary<string, GameObject> m_PrefabDictionary;

    // Use this for initialization
    void Awake () {
        // LoadResource reads this dictionary, so it must not be called before Awake has run.
        m_PrefabDictionary = new Dictionary<string, GameObject>();
    }

    public GameObject LoadResource(string filename)
    {
        GameObject existing = null;

        if (m_PrefabDictionary.TryGetValue(filename, out existing))
        {
            return existing;
        }

        GameObject resourceToReturn = Resources.Load(filename, typeof(GameObject)) as GameObject;

        // A failed load is logged and not cached, so a later call with the same path tries
        // Resources again.
        if( null == resourceToReturn )
        {
            Debug.LogWarning("Unable to load resource at path: " + filename);
            return null;
        }

        m_PrefabDictionary.Add( filename, resourceToReturn );

        return resourceToReturn;
    }
}
