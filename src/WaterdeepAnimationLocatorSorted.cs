using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A locator that keeps its children ordered by a compare function (stable: equal children keep their order).
/// </summary>
public class WaterdeepAnimationLocatorSorted : WaterdeepAnimationLocator
{
	public delegate int SortCompareFunction(Transform a, Transform b);

	private SortCompareFunction m_SortCompareFunction;

	public void SetSortCompareFunction(SortCompareFunction sortCompareFunction)
	{
		m_SortCompareFunction = sortCompareFunction;
		SortChildren();
	}

	protected override void SortChildren()
	{
		if (m_SortCompareFunction == null) {
			return;
		}
		// Insertion sort: stable, and it tolerates compare functions that are not strictly consistent.
		List<Transform> children = new List<Transform>();
		for (int i = 0; i < transform.childCount; ++i) {
			children.Add(transform.GetChild(i));
		}
		for (int i = 1; i < children.Count; ++i) {
			for (int j = i; j > 0 && m_SortCompareFunction(children[j - 1], children[j]) > 0; --j) {
				Transform swap = children[j - 1];
				children[j - 1] = children[j];
				children[j] = swap;
			}
		}
		for (int i = 0; i < children.Count; ++i) {
			children[i].SetSiblingIndex(i);
		}
	}
}
