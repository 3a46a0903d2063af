/*
 * Builds one entry of the turn log from a GameData.GameTurnLogEntry, turning logged instance IDs
 * back into cards through the card manager. Player names, avatars and IDs live in a static
 * six-slot table filled by SetPlayerData and shared by every entry, and Init uses it to find the
 * acting player's faction slot. The action card goes to one locator, and played and purchased
 * cards go to another, tagged with the opponents who received them and a glow colour. Resource and
 * status rewards toggle icons and counts, and reward cards become clickable icons under the
 * resources node.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections.Generic;

public class UIP_WaterdeepLog : MonoBehaviour
{
    public struct PlayerData
    {
        public string displayName;
        public int playerAvatar;
        public int playerID;
    }
    /// <summary>
    /// Static, so one table indexed by faction slot 0 to 5 is shared by all log entries.
    /// </summary>
    static PlayerData[] s_playerStates = null;
    /// <summary>
    /// Allocates the table on first use, and factionIndex must be 0 to 5 or the array index throws.
    /// It must have run before any Init, which reads the table without a null check.
    /// </summary>
    static public void SetPlayerData(string playerName, int avatarIndex, int playerID, int factionIndex)
    {
        if (s_playerStates == null)
        {
            s_playerStates = new PlayerData[6];
        }

        s_playerStates[factionIndex].displayName = playerName;
        s_playerStates[factionIndex].playerAvatar = avatarIndex;
        s_playerStates[factionIndex].playerID = playerID;
    }

    public const int k_maxDataSize = 2048;

    const int k_maxCardCount = 8;

    public Text                 m_name;
    public Avatar_UI            m_avatar;
    public GameObject           m_firstPlayerObj;
    public Text                 m_currentVP;

    [Header("Prefabs")]
    public GameObject           m_questPrefab;
    public GameObject           m_intriguePrefab;
    public GameObject           m_buildingPrefab;

    public GameObject           m_fullCardFactionsPrefab;
    public GameObject           m_halfCardFactionsPrefab;

    [Header("Resource Gained/Lost Nodes")]
    public GameObject           m_resourcesBaseNode;

    public GameObject           m_goldObj;
    public Text                 m_gold;
    public GameObject           m_VPObj;
    public Text                 m_VP;
    public GameObject           m_fightersObj;
    public Text                 m_fighters;
    public GameObject           m_clericsObj;
    public Text                 m_clerics;
    public GameObject           m_roguesObj;
    public Text                 m_rogues;
    public GameObject           m_wizardsObj;
    public Text                 m_wizards;
    public GameObject           m_corruptionObj;
    public Text                 m_corruption;

    public GameObject           m_gainedFirstPlayer;
    public GameObject           m_gainedAmbassador;
    public GameObject           m_gainedLiutenant;

    public ColorByFaction       m_colorizer;

    public GameObject           m_actionContentNode;
    public GameObject           m_cardContentNode;

    public WaterdeepAnimationLocator m_actionAnimLocator;
    public WaterdeepAnimationLocator m_HHAnimLocator;

    [HideInInspector]
    public int                  m_round;
    [HideInInspector]
    public int                  m_factionIndex;

    public float                m_actionCardScale = 0.4f;
    public float                m_HHCardScale     = 0.4f;

    private List<UIP_WaterdeepLogCardIcon>     m_cardIconList;

    /// <summary>
    /// Keeps the instance ID a card was created from, so the card can later be matched against
    /// opponents' reward lists.
    /// </summary>
    public struct CardID
    {
        public WaterdeepCard card;
        public int           id;
    }
    private List<CardID> m_cardList;
    
    /// <summary>
    /// Expects a fresh log entry: it replaces both lists and creates every card anew.
    /// </summary>
    public void Init(WaterdeepCardManager cardManager, int localPlayerID, GameData.GameTurnLogEntry logData)
    {
        m_cardIconList = new List<UIP_WaterdeepLogCardIcon>();
        m_cardList = new List<CardID>();

        // Both locators are optional; their card scales are set before any card is placed on them.
        if (m_actionAnimLocator != null)
        {
            m_actionAnimLocator.SetCardDisplayScale(m_actionCardScale);
        }

        if (m_HHAnimLocator != null)
        {
            m_HHAnimLocator.SetCardDisplayScale(m_HHCardScale);
        }

        // Only intrigue reward icons depend on this; in other players' entries they stay
        // unclickable.
        bool bLocalFaction = (logData.player == localPlayerID);

        m_round = (int)logData.round;

        // The first slot whose playerID matches wins; with no match, m_factionIndex keeps its
        // previous value.
        for(int i = 0; i < 6; i++)
        {
            if(s_playerStates[i].playerID == logData.player)
            {
                m_factionIndex = i;
                if (m_name)
                {
                    m_name.text = s_playerStates[i].displayName;
                }
                if (m_avatar)
                {
                    m_avatar.SetAvatar(s_playerStates[i].playerAvatar, true);
                }
            
                break;
            }
        }
        
        m_colorizer.Colorize((uint)m_factionIndex);

        // An instance ID of 0 means no card in every ID field read here.
        if (logData.actionInstanceID != 0)
        {
            // The action card is placed at the action locator but not added to m_cardList, so it
            // gets neither faction markers nor glow.
            GameObject actionItem = cardManager.CreateCardFromInstanceID(logData.actionInstanceID, false);
            if (actionItem != null)
            {
                actionItem.SetActive(true);
                
                WaterdeepCard card = actionItem.GetComponent<WaterdeepCard>();
                card.SetDragType(ECardDragType.Never);

                DragObject drag = actionItem.GetComponent<DragObject>();

                if (m_actionAnimLocator != null)
                {
                    m_actionAnimLocator.PlaceAnimateObject(drag, true, true, false);
                }

                card.DisplayCardBack(false, true);
                drag.m_bSendVerticalDragToParentScrollRect = true;
                drag.m_bSendHorizontalDragToParentScrollRect = true;
            }
        }

        // playedInstanceIDs is zero-terminated: the first 0 ends the scan and later entries are
        // ignored.
        for (int i = 0; i < logData.playedInstanceIDs.Length; i++)
        {
            if (logData.playedInstanceIDs[i] != 0)
            {
                GameObject cardItem = cardManager.CreateCardFromInstanceID(logData.playedInstanceIDs[i], false);
                if (cardItem != null)
                {
                    cardItem.SetActive(true);

                    WaterdeepCard card = cardItem.GetComponent<WaterdeepCard>();
                    card.SetDragType(ECardDragType.Never);
                    card.DisplayCardBack(false, true);

                    DragObject drag = cardItem.GetComponent<DragObject>();
                    drag.m_bSendVerticalDragToParentScrollRect = true;
                    drag.m_bSendHorizontalDragToParentScrollRect = true;

                    // Played cards hand the locator their AnimateObject, while the action and
                    // purchased cards pass their DragObject.
                    AnimateObject animObj = card.GetComponent<AnimateObject>();
                    if (m_HHAnimLocator != null)
                    {
                        m_HHAnimLocator.PlaceAnimateObject(animObj, true, true, false);
                    }

                    CardID data = new CardID();
                    data.card = card;
                    data.id   = logData.playedInstanceIDs[i];
                    m_cardList.Add(data);
                }
            }
            else
            {
                break;
            }
        }

        // The purchased card is appended after the played cards.
        if (logData.purchasedInstanceID != 0)
        {
            GameObject cardItem = cardManager.CreateCardFromInstanceID(logData.purchasedInstanceID, false);
            if (cardItem != null)
            {
                cardItem.SetActive(true);

                WaterdeepCard card = cardItem.GetComponent<WaterdeepCard>();
                card.SetDragType(ECardDragType.Never);
                card.DisplayCardBack(false, true);

                DragObject drag = cardItem.GetComponent<DragObject>();
                drag.m_bSendVerticalDragToParentScrollRect   = true;
                drag.m_bSendHorizontalDragToParentScrollRect = true;

                if (m_HHAnimLocator != null)
                {
                    m_HHAnimLocator.PlaceAnimateObject(drag, true, true, false);
                }

                CardID data = new CardID();
                data.card = card;
                data.id = logData.purchasedInstanceID;
                m_cardList.Add(data);
            }
        }

        
        // For each card, oppFlags gets bit j when opponent reward j lists this card's ID; e.g. a
        // card taken through rewards 0 and 2 gives 0b101 = 5. Each reward list is zero-terminated
        // like the played list.
        for (int i = 0; i < m_cardList.Count; i++)
        {
            int oppFlags = 0;

            for (int j = 0; j < logData.oppRewards.Length; j++)
            {
                for (int k = 0; k < logData.oppRewards[j].cardRewardInstanceIDs.Length; k++)
                {
                    if (logData.oppRewards[j].cardRewardInstanceIDs[k] == 0)
                    {
                        break;
                    }

                    if (logData.oppRewards[j].cardRewardInstanceIDs[k] == m_cardList[i].id)
                    {
                        oppFlags = (oppFlags | (1 << j));
                        break;
                    }
                }
            }

            // Marker copies go on whichever of the full and half card fronts exist, so the tags
            // show at either size; SetFactionByFlags lights icon j for bit j.
            if (oppFlags != 0)
            {
                GameObject frontOfCardFull = m_cardList[i].card.GetFullCardFront();
                if (frontOfCardFull != null)
                {
                    GameObject factionObjFull = GameObject.Instantiate(m_fullCardFactionsPrefab);
                    factionObjFull.transform.SetParent(frontOfCardFull.transform);

                    UIP_WaterdeepLogCardFaction cardFactionFull = factionObjFull.GetComponent<UIP_WaterdeepLogCardFaction>();
                    cardFactionFull.SetFactionByFlags(oppFlags);
                }

                GameObject frontOfCardSmall = m_cardList[i].card.GetHalfCardFront();
                if (frontOfCardSmall != null)
                {
                    GameObject factionObjSmall = GameObject.Instantiate(m_halfCardFactionsPrefab);
                    factionObjSmall.transform.SetParent(frontOfCardSmall.transform);

                    UIP_WaterdeepLogCardFaction cardFactionSmall = factionObjSmall.GetComponent<UIP_WaterdeepLogCardFaction>();
                    cardFactionSmall.SetFactionByFlags(oppFlags);
                }
            }
        

            // Buildings glow green when bought this turn and red otherwise, and quests glow yellow
            // when no opponent got them and white when one did; everything else glows white.
            Color glowColor = Color.white;

            if (m_cardList[i].card.GetCardType() == (int)GameValue.CardType.Building)
            {
                if (logData.purchasedInstanceID == m_cardList[i].id)
                {
                    glowColor = Color.green;
                }
                else
                {
                    glowColor = Color.red;
                }
            }
            else if (m_cardList[i].card.GetCardType() == (int)GameValue.CardType.Intrigue)
            {
                glowColor = Color.white;
            }
            else if (m_cardList[i].card.GetCardType() == (int)GameValue.CardType.Quest)
            {
                if (oppFlags == 0)
                {
                    // Starting from white, red and green stay 1, blue drops to 0 and alpha stays
                    // 1, giving yellow.
                    glowColor.r = glowColor.g = 1f;
                    glowColor.b = 0f;
                }
                else
                {
                    glowColor = Color.white;
                }
            }

            m_cardList[i].card.SetGlowOverride(true, glowColor, true);

        }

        if (m_currentVP != null)
        {
            m_currentVP.text = logData.score.ToString();
        }
        if (m_firstPlayerObj)
        {
            m_firstPlayerObj.SetActive((logData.bIsStartingPlayer != 0) );
        }

        // resources holds gold at 0, clerics 1, fighters 2, rogues 3, wizards 4, VP 5 and
        // corruption 6. Each icon shows only for a non-zero amount, and a count of exactly 1
        // leaves the text blank so the icon alone means one; 3 shows "3" and -2 shows "-2".
        if (m_goldObj != null)
        {
            m_goldObj.SetActive((logData.rewards.resources[0] != 0));
        }
        if (m_gold != null)
        {
            m_gold.text = (logData.rewards.resources[0] == 1 ? string.Empty : logData.rewards.resources[0].ToString());
        }

        if (m_VPObj != null)
        {
            m_VPObj.SetActive((logData.rewards.resources[5] != 0));
        }
        if (m_VP != null)
        {
            m_VP.text = (logData.rewards.resources[5] == 1 ? string.Empty : logData.rewards.resources[5].ToString());
        }

        if (m_fightersObj != null)
        {
            m_fightersObj.SetActive((logData.rewards.resources[2] != 0));
        }
        if (m_fighters != null)
        {
            m_fighters.text = (logData.rewards.resources[2] == 1 ? string.Empty : logData.rewards.resources[2].ToString());
        }

        if (m_clericsObj != null)
        {
            m_clericsObj.SetActive((logData.rewards.resources[1] != 0));
        }
        if (m_clerics != null)
        {
            m_clerics.text = (logData.rewards.resources[1] == 1 ? string.Empty : logData.rewards.resources[1].ToString());
        }

        if (m_roguesObj != null)
        {
            m_roguesObj.SetActive((logData.rewards.resources[3] != 0));
        }
        if (m_rogues != null)
        {
            m_rogues.text = (logData.rewards.resources[3] == 1 ? string.Empty : logData.rewards.resources[3].ToString());
        }

        if (m_wizardsObj != null)
        {
            m_wizardsObj.SetActive((logData.rewards.resources[4] != 0));
        }
        if (m_wizards != null)
        {
            m_wizards.text = (logData.rewards.resources[4] == 1 ? string.Empty : logData.rewards.resources[4].ToString());
        }

        if (m_corruptionObj != null)
        {
            m_corruptionObj.SetActive((logData.rewards.resources[6] != 0));
        }
        if (m_corruption != null)
        {
            m_corruption.text = (logData.rewards.resources[6] == 1 ? string.Empty : logData.rewards.resources[6].ToString());
        }

        // Each status icon shows when its reward flag is non-zero.
        if (m_gainedFirstPlayer != null)
        {
            m_gainedFirstPlayer.SetActive((logData.rewards.bFirstPlayer != 0));
        }
        if (m_gainedAmbassador != null)
        {
            m_gainedAmbassador.SetActive((logData.rewards.bAmbassador != 0));
        }
        if (m_gainedLiutenant != null)
        {
            m_gainedLiutenant.SetActive((logData.rewards.bLiutenant != 0));
        }

        // cardRewardInstanceIDs is zero-terminated too; each reward card becomes an icon whose
        // prefab follows cardRewardType: 7 intrigue, 8 quest, 9 building.
        for (int i = 0; i < logData.rewards.cardRewardInstanceIDs.Length; i++)
        {
            if (logData.rewards.cardRewardInstanceIDs[i] != 0)
            {
                GameObject cardItem = cardManager.CreateCardFromInstanceID(logData.rewards.cardRewardInstanceIDs[i], false);

                if (cardItem != null)
                {
                    cardItem.SetActive(true);

                    GameObject logIcon = null;
                    bool bClickable    = true;

                    switch (logData.rewards.cardRewardType[i])
                    {
                        case 7:
                            logIcon    = Instantiate(m_intriguePrefab);
                            // Intrigue cards are clickable only in the local player's own entries.
                            bClickable = bLocalFaction;
                            break;
                        case 8:
                            logIcon = Instantiate(m_questPrefab);
                            break;
                        case 9:
                            logIcon = Instantiate(m_buildingPrefab);
                            break;
                        default:
                            Debug.LogError("Unknown card reward type: " + logData.rewards.cardRewardType[i]);
                            break;
                    }

                    // Without m_resourcesBaseNode, the icon stays unparented.
                    if (m_resourcesBaseNode != null)
                    {
                        logIcon.transform.SetParent(m_resourcesBaseNode.transform);
                    }

                    UIP_WaterdeepLogCardIcon card = logIcon.GetComponent<UIP_WaterdeepLogCardIcon>();
                    card.SetCard(cardItem.GetComponent<WaterdeepCard>(), bClickable);

                    m_cardIconList.Add(card);
                }
            }
            else
            {
                break;
            }
        }
    }
}
