/*
 * Animator state behaviour that reports each entry into its state to the UIP_EndGameScoreTallyCard
 * on the same GameObject through AnimatorStepComplete, and does nothing when that component is
 * missing.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////
public class UISM_EndGameTally : StateMachineBehaviour 
{
	private UIP_EndGameScoreTallyCard m_tallyCard;
	
	/////////////////////////////////////////////////////////////////
	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_tallyCard = animator.gameObject.GetComponent<UIP_EndGameScoreTallyCard>( );
		
		if ( m_tallyCard != null )
		{
			m_tallyCard.AnimatorStepComplete();
		}
	}
}
