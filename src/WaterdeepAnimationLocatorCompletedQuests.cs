/*
 * Completed-quest locator whose CUSTOM visibility shows the back of quest cards lacking the
 * rivalry flag, and the face of rivalry quests and of non-quest cards.
 */
using UnityEngine;

/////////////////////////////////////////////////////////////////////////////////////
public class WaterdeepAnimationLocatorCompletedQuests : WaterdeepAnimationLocatorSorted
{
    ///////////////////////////////////////////////////////
    public override bool IsHidden( WaterdeepCard card )
    {
        return ( card.GetCardType() == (int)GameData.WaterdeepCardType.CARD_TYPE_QUEST
                && ( card.GetQuestType() & (int)GameData.WaterdeepQuestType.QUEST_TYPE_FOR_RIVALRY )==0);
    }
}
