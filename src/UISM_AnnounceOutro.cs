/*
 * Animator state behaviour that, on entering its state, tells the PopupBase on the animator's
 * GameObject to end its announcement; without a PopupBase it does nothing.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////
public class UISM_AnnounceOutro : StateMachineBehaviour 
{
	private PopupBase m_popupScript;
	
	/////////////////////////////////////////////////////////////////
	override public void OnStateEnter( Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		m_popupScript = animator.gameObject.GetComponent<PopupBase>( );
		
		if ( m_popupScript != null )
		{
			m_popupScript.EndAnnounce();
		}
	}
}
