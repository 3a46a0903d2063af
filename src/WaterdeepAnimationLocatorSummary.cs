/*
 * Completed-quest locator for a player summary that never hides cards from their own player; for
 * other players, only cards registered through AddCompletedCard fall back to the inherited rule of
 * hiding non-rivalry quests.
 */
using UnityEngine;
using System.Collections.Generic;

/////////////////////////////////////////////////////////////////////////////////////
public class WaterdeepAnimationLocatorSummary : WaterdeepAnimationLocatorCompletedQuests
{
	private bool m_bIsLocalPlayer;
	/// <summary>
	/// Membership decides whether a card can be hidden at all.
	/// </summary>
	private List<WaterdeepCard> m_completedList = new List<WaterdeepCard>();
	
	///////////////////////////////////////////////////////
	public void SetIsLocalPlayer( bool bLocal )
	{
		m_bIsLocalPlayer = bLocal;
	}
	
	///////////////////////////////////////////////////////
	public void AddCompletedCard( WaterdeepCard card ) 
	{
		m_completedList.Add( card );
	}

    ///////////////////////////////////////////////////////
    public override bool IsHidden( WaterdeepCard card )
    {	
		// always reveal to local player 
		if ( m_bIsLocalPlayer  || !m_completedList.Contains( card ) )
		{
			// Local player, or a card not registered as completed: face shown.
			return false;
		}
		
        return ( card.GetCardType() == (int)GameData.WaterdeepCardType.CARD_TYPE_QUEST
                && ( card.GetQuestType() & (int)GameData.WaterdeepQuestType.QUEST_TYPE_FOR_RIVALRY )==0);
    }
}
