using System;
using UnityEngine;
using UnityEngine.UI;
using System.Runtime.InteropServices;
using UnityEngine.EventSystems;
using GameData;

// Monobehaviour specifically for dealing with the discard pile user interface and animation methods
public partial class WaterdeepDiscardTray : MonoBehaviour
{

    const int k_maxDataSize = 1024; //!< maximum size of any data buffer required by this class
    const int k_maxCardCount = 128; //!< maximum count of cards of any type that can be displayed in the discard tray at once

    [SerializeField]
    private Text m_TextQuestDiscardPileCount = null;    //!< UI element where to list the current count of the player's quest discard pile
    [SerializeField]
    private Text m_TextIntrigueDiscardPileCount = null; //!< UI element where to list the current count of the player's intrigue discard pile
    [SerializeField]
    private Text m_TextBuildingDiscardPileCount = null; //!< UI element where to list the current count of the player's building discard pile

    [SerializeField]
    private WaterdeepAnimationLocator m_ListQuestDiscard = null;    //!< special WaterdeepAnimationLocator where the player's quest discard pile goes
    [SerializeField]
    private WaterdeepAnimationLocator m_ListIntrigueDiscard = null; //!< special WaterdeepAnimationLocator where the player's intrigue discard pile goes
    [SerializeField]
    private WaterdeepAnimationLocator m_ListBuildingDiscard = null; //!< special WaterdeepAnimationLocator where the player's building discard pile goes

    /// <summary>
    /// The counts are refreshed every frame, so they need no event from the engine.
    /// </summary>
    void Update()
    {
        // update the counts every frame
        // relatively inexpensive operation, they are simple text objects and can be modified constantly
        // this ensures that the counts are always up to date
        UpdateDiscardPileCounts();
    }

    /// <summary>
    /// Rebuilds the quest pile view from the engine list. Existing cards go to limbo first so that
    /// reused card objects are not placed twice.
    /// </summary>
    public void RebuildDiscardQuestCardList(WaterdeepCardManager card_manager)
    {
        if ((m_ListQuestDiscard == null) || (card_manager == null))
        {
            return;
        }

        // begin by moving all the current cards to the limbo position
        for (int iChild = 0; iChild < m_ListQuestDiscard.transform.childCount;)
        {
            GameObject cardObject = m_ListQuestDiscard.transform.GetChild(iChild).gameObject;
            WaterdeepCard card = cardObject.GetComponent<WaterdeepCard>();
            if (card != null)
            {
                card_manager.PlaceCardInCardLimbo(card);
            }
            else
            {
                // skip unrecognized child objects
                ++iChild;
            }
        }

        // At most k_maxCardCount IDs are read. Anything beyond that in the pile is not displayed.
        int[] idata = new int[k_maxCardCount];
        GCHandle pinnedidata = GCHandle.Alloc(idata, GCHandleType.Pinned);
        IntPtr i_ptr = pinnedidata.AddrOfPinnedObject();
        Int32 cardCount = WaterdeepLib.GetInstanceList((Int32)GameList.DiscardQuest, 0, i_ptr, k_maxCardCount);
        for (int iChild = 0; iChild < cardCount; ++iChild)
        {
            Int32 cardID = idata[iChild];

            // create a card object out of the ID in the discard pile
            // this will automatically refer to the ResourceManager and load up the correct card appearance
            GameObject cardObject = card_manager.GetCardFromInstanceID(cardID, true);
            if (cardObject == null)
            {
                continue;
            }

            // WaterdeepCard requires a certain specific user interface for displaying the card
            // the object must include the AnimateObject script, and the dynamic card creation
            // functionality fetches its graphics from elsewhere
            // therefore, we will need to move the whole object over to the discard pile UI
            AnimateObject objectAnim = cardObject.GetComponent<AnimateObject>();
            if (objectAnim != null)
            {
                cardObject.SetActive(true); // discard pile cards get placed in the player hand for UI, make sure it is shown
                m_ListQuestDiscard.PlaceAnimateObject(objectAnim, true, true, false);
            }
        }

        pinnedidata.Free();
    }

    /// <summary>
    /// Same steps as the quest rebuild, applied to the intrigue discard list.
    /// </summary>
    public void RebuildDiscardIntrigueCardList(WaterdeepCardManager card_manager)
    {
        if ((m_ListIntrigueDiscard == null) || (card_manager == null))
        {
            return;
        }

        // begin by moving all the current cards to the limbo position
        for (int iChild = 0; iChild < m_ListIntrigueDiscard.transform.childCount;)
        {
            GameObject cardObject = m_ListIntrigueDiscard.transform.GetChild(iChild).gameObject;
            WaterdeepCard card = cardObject.GetComponent<WaterdeepCard>();
            if (card != null)
            {
                card_manager.PlaceCardInCardLimbo(card);
            }
            else
            {
                // skip unrecognized child objects
                ++iChild;
            }
        }

        int[] idata = new int[k_maxCardCount];
        GCHandle pinnedidata = GCHandle.Alloc(idata, GCHandleType.Pinned);
        IntPtr i_ptr = pinnedidata.AddrOfPinnedObject();
        Int32 cardCount = WaterdeepLib.GetInstanceList((Int32)GameList.DiscardIntrigue, 0, i_ptr, k_maxCardCount);
        for (int iChild = 0; iChild < cardCount; ++iChild)
        {
            Int32 cardID = idata[iChild];

            // create a card object out of the ID in the discard pile
            // this will automatically refer to the ResourceManager and load up the correct card appearance
            GameObject cardObject = card_manager.GetCardFromInstanceID(cardID, true);
            if (cardObject == null)
            {
                continue;
            }

            // WaterdeepCard requires a certain specific user interface for displaying the card
            // the object must include the AnimateObject script, and the dynamic card creation
            // functionality fetches its graphics from elsewhere
            // therefore, we will need to move the whole object over to the discard pile UI
            AnimateObject objectAnim = cardObject.GetComponent<AnimateObject>();
            if (objectAnim != null)
            {
                cardObject.SetActive(true); // discard pile cards get placed in the player hand for UI, make sure it is shown
                m_ListIntrigueDiscard.PlaceAnimateObject(objectAnim, true, true, false);
            }
        }

        pinnedidata.Free();
    }

    /// <summary>
    /// Same steps as the quest rebuild, applied to the building discard list.
    /// </summary>
    public void RebuildDiscardBuildingCardList(WaterdeepCardManager card_manager)
    {
        if ((m_ListBuildingDiscard == null) || (card_manager == null))
        {
            return;
        }

        // begin by moving all the current cards to the limbo position
        for (int iChild = 0; iChild < m_ListBuildingDiscard.transform.childCount;)
        {
            GameObject cardObject = m_ListBuildingDiscard.transform.GetChild(iChild).gameObject;
            WaterdeepCard card = cardObject.GetComponent<WaterdeepCard>();
            if (card != null)
            {
                card_manager.PlaceCardInCardLimbo(card);
            }
            else
            {
                // skip unrecognized child objects
                ++iChild;
            }

        }

        int[] idata = new int[k_maxCardCount];
        GCHandle pinnedidata = GCHandle.Alloc(idata, GCHandleType.Pinned);
        IntPtr i_ptr = pinnedidata.AddrOfPinnedObject();
        Int32 cardCount = WaterdeepLib.GetInstanceList((Int32)GameList.DiscardBuilding, 0, i_ptr, k_maxCardCount);
        for (int iChild = 0; iChild < cardCount; ++iChild)
        {
            Int32 cardID = idata[iChild];

            // create a card object out of the ID in the discard pile
            // this will automatically refer to the ResourceManager and load up the correct card appearance
            GameObject cardObject = card_manager.GetCardFromInstanceID(cardID, true);
            if (cardObject == null)
            {
                continue;
            }

            // WaterdeepCard requires a certain specific user interface for displaying the card
            // the object must include the AnimateObject script, and the dynamic card creation
            // functionality fetches its graphics from elsewhere
            // therefore, we will need to move the whole object over to the discard pile UI
            AnimateObject objectAnim = cardObject.GetComponent<AnimateObject>();
            if (objectAnim != null)
            {
                cardObject.SetActive(true); // discard pile cards get placed in the player hand for UI, make sure it is shown
                m_ListBuildingDiscard.PlaceAnimateObject(objectAnim, true, true, false);
            }
        }

        pinnedidata.Free();
    }

    public void RebuildDiscardTray(WaterdeepCardManager card_manager)
    {
        RebuildDiscardQuestCardList(card_manager);
        RebuildDiscardIntrigueCardList(card_manager);
        RebuildDiscardBuildingCardList(card_manager);
    }
}
