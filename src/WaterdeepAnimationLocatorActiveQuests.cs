/*
 * Sorted locator for active quests that puts a dampen overlay on every non-mandatory quest while
 * the local player has a mandatory quest. The local player index must be set first, and each
 * placement reruns the check over all child cards.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////////
public class WaterdeepAnimationLocatorActiveQuests : WaterdeepAnimationLocatorSorted
{
	private int m_LocalPlayerIndex;
	
	///////////////////////////////////////////////////////////////
	public void SetLocalPlayerIndex( int playerIndex )
	{
		m_LocalPlayerIndex = playerIndex;
	}
	
	
	///////////////////////////////////////////////////////////////
	public void UpdateMandatoryQuest()
	{
		bool bHasMandatoryQuest = false;
		// Index 0 skips the library query, so no card is dampened.
		if ( m_LocalPlayerIndex != 0 )
		{
			bHasMandatoryQuest = WaterdeepLib.HasMandatoryQuest( m_LocalPlayerIndex );
		}
		
		for( int i = 0; i < transform.childCount; ++i ) 
		{   
			GameObject child = transform.GetChild( i ).gameObject;
			WaterdeepCard cardScript = child.GetComponent<WaterdeepCard>();
			if ( cardScript != null )
			{
				// Example: with a mandatory quest pending, a normal quest child is dampened and
				// the mandatory one is not; without one, every overlay is removed.
				bool bDampen = ( bHasMandatoryQuest && cardScript.GetQuestType() != (uint) GameData.WaterdeepQuestType.QUEST_TYPE_MANDATORY );
				cardScript.ShowDampenOverlay( bDampen );
			}
		}
	}

	//Override to allow derived types to override visibility: Place at desired location
	///////////////////////////////////////////////////////
	public override void PlaceAnimateObject( AnimateObject animate_object, bool bSetPosition = false, bool bSetRotation = false, bool bIgnoreOverride=false )
	{
		base.PlaceAnimateObject( animate_object, bSetPosition, bSetRotation, bIgnoreOverride );
		// Rerun after each placement so the new card and those already present reflect the current
		// state.
		UpdateMandatoryQuest();
	}
}
