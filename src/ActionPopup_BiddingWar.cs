/*
 * Runs a bidding war popup that shows one resolving card and a list of revealed quest cards,
 * placing the cards through the animation manager and its locators. UpdateAnimationLocators
 * registers the popup's two locators with the animation manager before the popup is activated or
 * refreshed. UpdateDisplay moves the active card into the resolving slot, either animated or
 * placed directly, and keeps a reference so DismissPopup can animate it back out. RebuildPopup
 * empties the revealed list into card limbo and refills it from instance IDs read from the native
 * game library. Hiding is coordinated with the popup manager, which must accept a hide or restore
 * before the local flag changes.
 */
using System;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ActionPopup_BiddingWar : PopupBase
{
    /// <summary>
    /// Size of the ID buffer passed to the native library, so a rebuild reads at most this many
    /// revealed quest cards.
    /// </summary>
    private const int k_maxRevealedCardCount = 16;

    [SerializeField]
    private WaterdeepAnimationLocator m_ResolvingCardLocator;
    [SerializeField]
    private WaterdeepAnimationLocator m_RevealedQuestList;
    [SerializeField]
    private WaterdeepAnimationManager m_AnimationManager;
    [SerializeField]
    private WaterdeepCardManager m_CardManager;

    private bool m_bIsHidden;
    /// <summary>
    /// The card currently in the resolving slot, or null. UpdateDisplay sets it and ResetContent
    /// clears it, so DismissPopup animates a card only while it is still recorded.
    /// </summary>
    private AnimateObject m_ResolvingCard;

    private void UpdateAnimationLocators()
    {
        if (m_AnimationManager != null)
        {
            if (m_ResolvingCardLocator != null)
            {
                m_AnimationManager.SetAnimationLocator(WaterdeepAnimationTargetType.BIDDING_WAR_RESOLVING_CARD, 0, m_ResolvingCardLocator);
            }
            if (m_RevealedQuestList != null)
            {
                m_AnimationManager.SetAnimationLocator(WaterdeepAnimationTargetType.BIDDING_WAR_CARD_DECK, 0, m_RevealedQuestList);
            }
        }
    }

    /// <summary>
    /// Returning false lets the game keep updating while this popup is open.
    /// </summary>
    public override bool BlockGameUpdate()
    {
        return false;
    }

    public override void ActivatePopup()
    {
        UpdateAnimationLocators();
        SetActive(true);
    }

    /// <summary>
    /// The outgoing animation uses the same two targets as the animated path in UpdateDisplay, in
    /// reverse order: from BIDDING_WAR_RESOLVING_CARD to WAIT_ANIMATION_END. The reference is then
    /// dropped, so a second dismiss does not start the animation again.
    /// </summary>
    public override void DismissPopup()
    {
        if (m_ResolvingCard != null)
        {
            if (m_AnimationManager != null)
            {
                m_AnimationManager.StartAnimation(m_ResolvingCard, WaterdeepAnimationTargetType.BIDDING_WAR_RESOLVING_CARD, 0, WaterdeepAnimationTargetType.WAIT_ANIMATION_END, 0, 0, 0f, 0f);
                m_AnimationManager.SetAnimationRatesCard(m_ResolvingCard);
            }
            m_ResolvingCard = null;
        }

        Reset();
        SetActive(false);
    }

    /// <summary>
    /// Always clears the hidden flag, and also clears the recorded card when deactivating.
    /// </summary>
    public void SetActive(bool bActive)
    {
        HidePopup(false);
        if (!bActive)
        {
            Reset();
        }
        gameObject.SetActive(bActive);
    }

    public void Reset()
    {
        ResetContent();
    }

    private void HidePopup(bool bIsHidden)
    {
        m_bIsHidden = bIsHidden;
    }

    /// <summary>
    /// If the popup manager refuses the hide or restore, the flag keeps its old value, so
    /// GetIsHidden stays in step with the manager.
    /// </summary>
    public void SetHideValue(bool bIsHidden)     // Called by hide button
    {
        if (bIsHidden)
        {
            if (!m_PopupManager.HideActivePopup(this))
            {
                return;
            }
        }
        else
        {
            if (!m_PopupManager.RestoreHiddenPopup(this))
            {
                return;
            }
        }

        HidePopup(bIsHidden);
    }

    public override bool GetIsHidden()
    {
        return m_bIsHidden;
    }

    private void ResetContent()
    {
        m_ResolvingCard = null;
    }

    /// <summary>
    /// An activeCardInstanceID of 0 stands for no card, and the call only resets the content. If
    /// the ID is not found, an error is logged and no card is recorded. Without animation, the card
    /// is placed directly on the resolving locator.
    /// </summary>
    public void UpdateDisplay(int activeCardInstanceID, bool bAnimateResolvingCard)
    {
        ResetContent();
        UpdateAnimationLocators();

        if (activeCardInstanceID != 0 && m_AnimationManager != null && m_CardManager != null)
        {
            GameObject activeCard = m_CardManager.GetCardFromInstanceID(activeCardInstanceID, true);
            if (activeCard == null)
            {
                Debug.LogError("   ActionPopup_BiddingWar activeCardInstanceID not found: " + activeCardInstanceID);
                return;
            }

            m_ResolvingCard = activeCard.GetComponent<AnimateObject>();
            if (m_ResolvingCard != null)
            {
                if (bAnimateResolvingCard)
                {
                    m_AnimationManager.StartAnimation(m_ResolvingCard,
                        WaterdeepAnimationTargetType.WAIT_ANIMATION_END, 0,
                        WaterdeepAnimationTargetType.BIDDING_WAR_RESOLVING_CARD, 0, 0, 0f, 0f);
                    m_AnimationManager.SetAnimationRatesCard(m_ResolvingCard);
                }
                else
                {
                    if (m_ResolvingCardLocator != null)
                    {
                        m_ResolvingCardLocator.PlaceAnimateObject(m_ResolvingCard, true, true, false);
                    }
                }
            }
        }
    }

    public override void RebuildPopup()
    {
        if (m_CardManager != null && m_RevealedQuestList != null)
        {
            //Move the cards into limbo
            for (int child_idx = 0; child_idx < m_RevealedQuestList.transform.childCount; ++child_idx)
            {
                GameObject childGO = m_RevealedQuestList.transform.GetChild(child_idx).gameObject;

                //Skip the camera handler
                WaterdeepCard card = childGO.GetComponent<WaterdeepCard>();
                if (card != null)
                {
                    m_CardManager.PlaceCardInCardLimbo(card);
                    // Stepping back reads the same index again, because the loop expects the card
                    // to have left the list and the next child to have shifted into this slot.
                    // Children without a WaterdeepCard stay in place and are passed over.
                    --child_idx;
                }
            }

            //Put the revealed quest cards in the list
            int[] cardInstanceIDArray = new int[k_maxRevealedCardCount];
            // The array is pinned so its address cannot move while the native call writes through
            // the pointer, and the handle is freed once the list has been filled.
            GCHandle arrayHandle = GCHandle.Alloc(cardInstanceIDArray, GCHandleType.Pinned);
            IntPtr arrayPtr = arrayHandle.AddrOfPinnedObject();
            // Returns the number of IDs written, and only that many leading entries are read.
            // Example: with 3 revealed quests, entries 0 to 2 hold IDs and the other 13 zero
            // entries are ignored.
            int quest_count = WaterdeepLib.GetInstanceList((int)WaterDeepGameInfoType.FIELD_BIDDING_WAR,
                (int)BiddingWarFieldType.REVEALED_QUEST_CARD_INSTANCE_ID, arrayPtr, k_maxRevealedCardCount);

            for (int quest_idx = 0; quest_idx < quest_count; ++quest_idx)
            {
                int cardInstanceID = cardInstanceIDArray[quest_idx];
                GameObject quest_card = m_CardManager.GetCardFromInstanceID(cardInstanceID, true);
                if (quest_card != null)
                {
                    AnimateObject quest_animateObject = quest_card.GetComponent<AnimateObject>();
                    if (quest_animateObject != null)
                    {
                        quest_card.SetActive(true);
                        m_RevealedQuestList.PlaceAnimateObject(quest_animateObject, true, true, false);
                        DragObject dragObject = quest_card.GetComponent<DragObject>();
                        if (dragObject != null)
                        {
                            dragObject.SetDragSelectionOverrideID(0);
                        }
                    }
                }
            }
            arrayHandle.Free();
        }
    }
}
