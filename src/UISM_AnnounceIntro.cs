/*
 * Animator state behaviour that, on entering its state, starts the timer of the PopupBase on the
 * animator's GameObject and does nothing if none is attached.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////
public class UISM_AnnounceIntro : StateMachineBehaviour 
{
	private PopupBase m_popupScript;
	
	/////////////////////////////////////////////////////////////////
	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_popupScript = animator.gameObject.GetComponent<PopupBase>( );
		
		if ( m_popupScript != null )
		{
			m_popupScript.StartTimer();
		}
	}
}
