using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The platform achievements. Increments are queued and only counted on CommitQueue, so a move that is undone
/// counts nothing; while disabled (hotseat and tutorial games) increments are ignored. Committed progress is kept
/// in PlayerPrefs. Two achievements collect bits (one per tutorial, one per lord) instead of a count.
/// </summary>
public class AchievementManagerWrapper : MonoBehaviour
{
	public static AchievementManagerWrapper instance;

	// What unlocks each achievement, in EAchievements order: a count, or for the bit sets the number of bits.
	private static readonly int[] k_targets = new int[] { 1, 8, 1, 10, 10, 30, 1, 1, 5, 100, 10, 11, 1, 1, 1, 1 };

	private bool m_bEnabled = true;
	private List<KeyValuePair<EAchievements, int>> m_queue = new List<KeyValuePair<EAchievements, int>>();

	private void Awake()
	{
		instance = this;
	}

	public void SetEnabled(bool bEnabled)
	{
		m_bEnabled = bEnabled;
	}

	public void IncrementAchievement(EAchievements achievement, int amount)
	{
		if (m_bEnabled)
		{
			m_queue.Add(new KeyValuePair<EAchievements, int>(achievement, amount));
		}
	}

	public void ClearQueue()
	{
		m_queue.Clear();
	}

	public void CommitQueue()
	{
		foreach (KeyValuePair<EAchievements, int> increment in m_queue)
		{
			string key = "Achievement_" + increment.Key;
			int previous = PlayerPrefs.GetInt(key, 0);
			int value = IsBitSet(increment.Key) ? (previous | increment.Value) : previous + increment.Value;
			PlayerPrefs.SetInt(key, value);
			if (!IsUnlocked(increment.Key, previous) && IsUnlocked(increment.Key, value))
			{
				Debug.Log("Achievement unlocked: " + increment.Key);
			}
		}
		m_queue.Clear();
	}

	public static int CountBits(int flags)
	{
		int count = 0;
		for (uint bits = (uint)flags; bits != 0; bits &= bits - 1)
		{
			count++;
		}
		return count;
	}

	private static bool IsBitSet(EAchievements achievement)
	{
		return achievement == EAchievements.CompleteAllTutorials || achievement == EAchievements.WinAsAll11BasicLords;
	}

	private static bool IsUnlocked(EAchievements achievement, int value)
	{
		return (IsBitSet(achievement) ? CountBits(value) : value) >= k_targets[(int)achievement];
	}
}
