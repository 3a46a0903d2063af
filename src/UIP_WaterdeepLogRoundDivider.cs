/*
 * Writes a round number as its decimal text into the assigned Text element and holds no other
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

///////////////////////////////////////////////////////
public class UIP_WaterdeepLogRoundDivider : MonoBehaviour
{
	public Text m_roundText;

	///////////////////////////////////////////////////////
	public void SetRoundText( int round )
	{
		m_roundText.text = round.ToString();
	}
}
