/*
 * Shows the announcement for a new round: SetData picks the visible round and faction objects and
 * fills in the title, description and first player's name, and ActivatePopup reveals the popup by
 * clearing the animator's "isHidden" flag. StartTimer sets that flag again after m_PauseTime
 * seconds. EndAnnounce tells the popup manager to show no popup one second later, and game updates
 * stay blocked meanwhile.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class AnnouncePopup_Round : PopupBase
{
	public GameObject[]	m_roundObjs;
	public string[]		m_roundTitleTexts;
	public string[]		m_roundDescTexts;

	public GameObject[]	m_factionObjs;
	public Text			m_playerName;
	
	public Text 		m_roundTitleText;
	public Text			m_roundDescText;

	[SerializeField]
	Animator 			m_Animator;

	[SerializeField]
	float				m_PauseTime;
	
	public override bool BlockGameUpdate()
	{
		return true;
	}
	
	public override void ActivatePopup()
	{
		gameObject.SetActive(true);
		m_Animator.SetBool("isHidden", false);
	}

	public override void DismissPopup()
	{
		gameObject.SetActive(false);
	}

	public override void StartTimer()
	{
		StartCoroutine(PauseTimer());
	}

	public override void EndAnnounce()
	{
		StartCoroutine(EndTimer());
	}

	public void SetData(int roundNumber, string firstPlayerName, int firstPlayerFaction)
	{
		// Rounds arrive counted from 1, but the arrays index from 0, so round 1 enables
		// m_roundObjs[0] and reads m_roundTitleTexts[0].
		roundNumber--;
		for (int i = 0; i < m_roundObjs.Length; i++)
		{
			m_roundObjs[i].SetActive(roundNumber == i);
		}

		for (int i = 0; i < m_factionObjs.Length; i++)
		{
			m_factionObjs[i].SetActive(firstPlayerFaction == i);
		}

		m_roundTitleText.text = m_roundTitleTexts[roundNumber];
		m_roundDescText.text = m_roundDescTexts[roundNumber];

		m_playerName.text = firstPlayerName;
	}

	IEnumerator PauseTimer()
	{
		yield return new WaitForSeconds(m_PauseTime);
		m_Animator.SetBool("isHidden", true);
	}

	IEnumerator EndTimer()
	{
		yield return new WaitForSeconds(1f);
		m_PopupManager.SetPopup(EPopups.NONE);
	}
}
