/*
 * Places one score marker per faction, indices 0 to 5, on a track of map locators. A marker is
 * created on its faction's first update and parented under the locator for the score modulo 100,
 * while the hundreds go to the marker. Markers sharing a locator are rescaled and offset so they
 * sit together. Negative scores go to locator 0.
 */
using UnityEngine;
using System.Collections.Generic;

public class WaterdeepMapMarkers : MonoBehaviour
{
	public GameObject[] m_MapLocators;
	public GameObject[] m_MarkerPrefabs;
	public MapOffsets[] m_mapOffsets;

	/// <summary>
	/// Indexed by faction; each entry stays null until that faction's first UpdateMap.
	/// </summary>
	private WaterdeepScoreMarker[] m_ActiveMarkers;


	// helpers for the below function
	private List<int> m_dupList;
	private int[] m_dupVecIndexes;

	private void Awake()
	{
		m_ActiveMarkers = new WaterdeepScoreMarker[6];
		m_dupList = new List<int>();
		m_dupVecIndexes = new int[6];
	}

	public void UpdateMap(int factionIndex, int score)
	{
		if (factionIndex < 0 || factionIndex > 5)
		{
			return;
		}

		// An unchanged score on an existing marker returns early and moves nothing.
		bool dirty = false;

		if (m_ActiveMarkers[factionIndex] == null)
		{
			// if there is no active marker for this faction, allocate and initalize
			GameObject goMarker = (GameObject)Instantiate(m_MarkerPrefabs[factionIndex]);
			
			// Resets transform
			goMarker.transform.localScale = new Vector3(0.6f,0.6f,1);
			goMarker.transform.localRotation = Quaternion.identity;
			
			// Sets rect transform
			RectTransform rt = goMarker.GetComponent<RectTransform>();
			Vector2 anchorPos = new Vector2 (0.5f, 0.5f);
			rt.anchorMax = anchorPos;
			rt.anchorMin = anchorPos;
			rt.pivot = anchorPos;
		
			// Set WaterdeepScoreMarker component
			m_ActiveMarkers[factionIndex] = goMarker.GetComponent<WaterdeepScoreMarker>();
			dirty = true;
		}
		else if (m_ActiveMarkers[factionIndex].m_vp != score)
		{
			dirty = true;
		}

		if (!dirty)
		{
			return;
		}

		// The full score is kept for the change check before score is cut down to a locator index.
		m_ActiveMarkers[factionIndex].m_vp = score;

		if (score < 0)
		{
			m_ActiveMarkers[factionIndex].SetMarkerNegative(score);
			score = 0;
		}
		else
		{
			uint numHundreds = 0;
			// E.g. 245 gives two hundreds and locator 45.
			while (score >= 100)
			{
				score -= 100;
				numHundreds++;
			}

			m_ActiveMarkers[factionIndex].SetMarker(numHundreds);
		}
		

		// The old and new locators are both laid out again, so the old one closes up and the new
		// one makes room.
		int cachedLocation = m_ActiveMarkers[factionIndex].m_vpLocation;
		m_ActiveMarkers[factionIndex].m_vpLocation = score;
		m_ActiveMarkers[factionIndex].gameObject.transform.SetParent(m_MapLocators[score].gameObject.transform);

		UpdateOffsets(cachedLocation);
		UpdateOffsets(score);
	}

	private void UpdateOffsets(int score)
	{
		m_dupList.Clear ();
		for(int i = 0; i < m_ActiveMarkers.Length; i++) 
		{
			if(m_ActiveMarkers[i] == null) 
				continue;
			if(m_ActiveMarkers[i].m_vpLocation == score) 
			{
				m_dupList.Add(i);
			}
		}

		// m_mapOffsets is indexed by group size minus one and offsets by place in the group: two
		// markers use m_mapOffsets[1].offsets[0] and [1]. An emptied locator skips the loop.
		int scaleIndex = m_dupList.Count-1;
		for(int j = 0; j < m_dupList.Count; j++)
		{
			m_ActiveMarkers[m_dupList[j]].gameObject.transform.localScale = m_mapOffsets[scaleIndex].scale;
			m_ActiveMarkers[m_dupList[j]].gameObject.transform.localPosition = m_mapOffsets[scaleIndex].offsets[j];
			m_ActiveMarkers[m_dupList[j]].gameObject.transform.localRotation = Quaternion.identity;
		}
		
	}
	
	[System.Serializable]
	public struct MapOffsets
	{
		public Vector3 scale;
		public Vector3[] offsets;
	}
}
