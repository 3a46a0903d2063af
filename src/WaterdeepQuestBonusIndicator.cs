/*
 * Turns the quest-bonus icon on a card on or off for the local player. The icon shows only on
 * non-mandatory quest cards that WaterdeepLib matches to that player's lord card.
 */
using UnityEngine;

public class WaterdeepQuestBonusIndicator : MonoBehaviour
{
    private int m_LocalPlayerIndex;

    public void SetLocalPlayerIndex(int playerIndex)
    {
        m_LocalPlayerIndex = playerIndex;
    }
    public void ShowQuestBonusOnCard(WaterdeepCard card)
    {
        // An index of 0 always hides the icon, including before SetLocalPlayerIndex is called.
        if(m_LocalPlayerIndex == 0)
        {
            card.ShowIconQuestBonusIndicator(false);
            return;
        }

        if(card.GetCardType() != (int)GameData.WaterdeepCardType.CARD_TYPE_QUEST || card.GetQuestType() == (int)GameData.WaterdeepQuestType.QUEST_TYPE_MANDATORY)
        {
            card.ShowIconQuestBonusIndicator(false);
            return;
        }
        else
        {
            if (WaterdeepLib.MatchQuestToPlayerLordCard(m_LocalPlayerIndex, card.GetCardInstanceID()) == true)
            {
                card.ShowIconQuestBonusIndicator(true);
            }
            else
            {
                card.ShowIconQuestBonusIndicator(false);
            }
        }
    }
}
