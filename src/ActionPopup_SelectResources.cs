/*
 * Drives a Unity popup in which the local player answers one pending game selection, such as
 * resources, adventurers, a corruption amount, building use, a quest type or a target opponent, or
 * watches other players' choices arrive. UpdateDisplay rebuilds the bottom panel with one button
 * per selectable option whenever the selection hint changes. AddContentButton wires each button's
 * option index to OnResourceClick and OnResourceDrop, and OnActionButtonConfirm sends the
 * highlighted option, or packed adventurer counts, back through GameOptions.
 * UpdatePlayerChoiceStatus stores per-player choices and BuildPlayerChoiceStatus draws them in the
 * top panel, then arms the countdown that Update and BlockGameUpdate use to hold the game and
 * later close the popup. The resolving card is found under the game's resolve locator, moved to
 * one of three locators, and animated back out by DismissPopup, while Reset clears every piece of
 * selection state.
 */
using UnityEngine;
using UnityEngine.Assertions;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

public class ActionPopup_SelectResources : PopupBase
{
    /// <summary>
    /// High-byte values of a SELECT_RESOURCEOPTION selection id. UpdateDisplay masks the id with
    /// 0xFF00 and compares the result against these, and the low byte then picks the prefab.
    /// k_CallInAFavor has no branch of its own: ids whose high byte is zero fall through to the
    /// final switch, which reads the whole id.
    /// </summary>
    const int k_CallInAFavor = 0x0;
    const int k_HallOfMirrors = 0x100;
    const int k_CallForAssistanceA = 0x200;
    const int k_CallForAssistanceB = 0x300;
    const int k_CallForAssistanceC = 0x400;

    /// <summary>
    /// Bits of the single SELECT_ADVENTURERS selection id that name an extra reward shown beside
    /// the slots. UpdateDisplay masks the id with 0xE0, the same value as k_BuildingMask, and
    /// compares the result against the values below.
    /// </summary>
    const int k_BuildingMask = 0xE0;
    const int k_Northgate = 0x20;
    const int k_HouseOfGoodSpirits = 0x40;
    const int k_SkullIsland = 0x60;
    const int k_LostCavern = 0x80;
    const int k_FrontalLobe = 0xA0;
    const int k_Deepfires = 0xC0;

    /// <summary>
    /// Values of m_PlayerChoiceHint that pick the icon BuildPlayerChoiceStatus shows for each
    /// player. The values from 0xC upward are also the selection ids that the PAY_RESOURCES branch
    /// maps to prefabs. k_playerChoiceHintTake1C1X, which is 16, also serves as the shift base when
    /// adventurer counts are packed.
    /// </summary>
    const int k_playerChoiceHintUnknown = 0x0;
    const int k_playerChoiceHintGiveGold = 0x1;
    const int k_playerChoiceHintGiveCleric = 0x2;
    const int k_playerChoiceHintGiveFighter = 0x3;
    const int k_playerChoiceHintGiveRogue = 0x4;
    const int k_playerChoiceHintGiveWizard = 0x5;
    const int k_playerChoiceHintClericLost = 0x6;
    const int k_playerChoiceHintFighterLost = 0x7;
    const int k_playerChoiceHintRogueLost = 0x8;
    const int k_playerChoiceHintWizardLost = 0x9;
    const int k_playerChoiceHintDiscardQuest = 0xA;
    const int k_playerChoiceHintChooseAdventurer = 0xB;
    const int k_playerChoiceHint4Ffor10V = 0xC;
    const int k_playerChoiceHint4Rfor10V = 0xD;
    const int k_playerChoiceHint10Gfor3F3R = 0xE;
    const int k_playerChoiceHintTake4G1X = 0xF;
    const int k_playerChoiceHintTake1C1X = 0x10;
    const int k_playerChoiceHintTake2F1X = 0x11;
    const int k_playerChoiceHintTake2R1X = 0x12;
    const int k_playerChoiceHintTake1W1X = 0x13;
    const int k_playerChoiceHintPay4G1X = 0x14;
    const int k_playerChoiceHintPay2A1X = 0x15;


    /////////////////////
    // Panel Variables	

    [SerializeField]
    private GameObject m_PanelTop;

    /// <summary>
    /// Parent of the top row. During SELECT_ADVENTURERS it holds the draggable pile buttons, and
    /// during a player choice it holds the per-player agent icons. ResetTopContent empties it.
    /// </summary>
    [SerializeField]
    private GameObject m_PanelTopContent;

    [SerializeField]
    private GameObject m_PanelBottom;

    /// <summary>
    /// Parent of the option buttons, the adventurer slots and the display-only reward icons.
    /// ResetBottomContent empties it at the start of every UpdateDisplay branch.
    /// </summary>
    [SerializeField]
    private GameObject m_PanelBottomContent;

    /// <summary>
    /// Shown only once a confirmable choice exists. Every UpdateDisplay branch hides it again, and
    /// the click and slot handlers decide when it reappears.
    /// </summary>
    [SerializeField]
    private GameObject m_ActionButton_Confirm;

    /// <summary>
    /// Placeholder for an empty adventurer slot. It is created with option index 0, and that 0 is
    /// how the code tells an unfilled slot from a filled one.
    /// </summary>
    [SerializeField]
    private GameObject m_PrefabResourceUnknown;

    [SerializeField]
    private GameObject m_PrefabResource1Gold;

    [SerializeField]
    private GameObject m_PrefabResource2Gold;

    [SerializeField]
    private GameObject m_PrefabResource4Gold;

    [SerializeField]
    private GameObject m_PrefabResource5Gold;

    [SerializeField]
    private GameObject m_PrefabResourceGiveGold;

    [SerializeField]
    private GameObject m_PrefabResourceCleric;

    [SerializeField]
    private GameObject m_PrefabResourceClericPile;

    [SerializeField]
    private GameObject m_PrefabResourceGiveCleric;

    [SerializeField]
    private GameObject m_PrefabResourceFighter;

    [SerializeField]
    private GameObject m_PrefabResource2Fighter;

    [SerializeField]
    private GameObject m_PrefabResourceFighterPile;

    [SerializeField]
    private GameObject m_PrefabResourceGiveFighter;

    [SerializeField]
    private GameObject m_PrefabResourceRogue;

    [SerializeField]
    private GameObject m_PrefabResource2Rogue;

    [SerializeField]
    private GameObject m_PrefabResourceRoguePile;

    [SerializeField]
    private GameObject m_PrefabResourceGiveRogue;

    [SerializeField]
    private GameObject m_PrefabResourceFighterAndRogue;

    [SerializeField]
    private GameObject m_PrefabResourceWizard;

    [SerializeField]
    private GameObject m_PrefabResourceWizardPile;

    [SerializeField]
    private GameObject m_PrefabResourceGiveWizard;

    /// <summary>
    /// Shared by all four SELECT_RESOURCETYPE buttons. The cube sprite passed as an override tells
    /// them apart.
    /// </summary>
    [SerializeField]
    private GameObject m_PrefabResourceConvertCleric;

    /// <summary>
    /// Shared by the 4-fighter and 4-rogue payment options, which differ only in the override cube
    /// sprite.
    /// </summary>
    [SerializeField]
    private GameObject m_PrefabPay4FRFor10VP;

    [SerializeField]
    private GameObject m_PrefabPay10GFor3F3R;

    [SerializeField]
    private GameObject m_PrefabTake4G1X;

    [SerializeField]
    private GameObject m_PrefabTake1C1X;

    [SerializeField]
    private GameObject m_PrefabTake2F1X;

    [SerializeField]
    private GameObject m_PrefabTake2R1X;

    [SerializeField]
    private GameObject m_PrefabTake1W1X;

    [SerializeField]
    private GameObject m_PrefabPay4G1X;

    [SerializeField]
    private GameObject m_PrefabPay2A1X;

    [SerializeField]
    private GameObject m_PrefabResourceCorruption;

    [SerializeField]
    private GameObject m_PrefabReturnCorruption;

    [SerializeField]
    private GameObject m_PrefabRemoveCorruption;

    [SerializeField]
    private GameObject m_PrefabAgent;

    [SerializeField]
    private GameObject m_PrefabResourceQuestCard;

    [SerializeField]
    private GameObject m_PrefabQuestion;

    /// <summary>
    /// Cube images passed as override sprites, so that one prefab can stand for any of the four
    /// adventurer types.
    /// </summary>
    [SerializeField]
    private Sprite m_SpriteCubeCleric;

    [SerializeField]
    private Sprite m_SpriteCubeFighter;

    [SerializeField]
    private Sprite m_SpriteCubeRogue;

    [SerializeField]
    private Sprite m_SpriteCubeWizard;

    /// <summary>
    /// Decline button, added when GameOptions offers id 0 under SelectionHint.NONE. It is also the
    /// status icon for a player whose choice is 1 under most player-choice hints.
    /// </summary>
    [SerializeField]
    private GameObject m_PrefabResourceNone;

    /// <summary>
    /// Indexed directly by a SELECT_QUESTTYPE selection id. Ids at or beyond the array length get
    /// no button.
    /// </summary>
    [SerializeField]
    private GameObject[] m_PrefabQuestIcons;

    /// <summary>
    /// Indexed by a player's faction index, both for target-opponent buttons and for the agent
    /// icons in the choice status.
    /// </summary>
    [SerializeField]
    private GameObject[] m_PrefabPlayerIcons;


    /// <summary>
    /// Supplies the tutorial, the player interfaces, the resolve locator and the animation manager
    /// given to each new button.
    /// </summary>
    [SerializeField]
    private WaterdeepGame m_WaterdeepGame;

    [SerializeField]
    private WaterdeepAnimationLocator m_ResolvingCardLocator;

    /// <summary>
    /// Only the root matching the resolving card's type is active: 0 for this one, 1 for the
    /// intrigue root and 2 for the building root. ActivatePopup and SetResolvingCard switch them,
    /// and DismissPopup turns all three off.
    /// </summary>
    [SerializeField]
    private GameObject m_ResolvingCardQuestRoot;

    /// <summary>
    /// Registered as slot 0 of the k_UserSelectResources animation, where cards of type 0 are
    /// placed or animated.
    /// </summary>
    [SerializeField]
    private WaterdeepAnimationLocator m_ResolvingCardQuestLocator;

    [SerializeField]
    private GameObject m_ResolvingCardIntrigueRoot;

    /// <summary>
    /// Registered as slot 1 of the k_UserSelectResources animation, used for cards of type 1.
    /// </summary>
    [SerializeField]
    private WaterdeepAnimationLocator m_ResolvingCardIntrigueLocator;

    [SerializeField]
    private GameObject m_ResolvingCardBuildingRoot;

    /// <summary>
    /// Registered as slot 2 of the k_UserSelectResources animation, used for cards of type 2.
    /// </summary>
    [SerializeField]
    private WaterdeepAnimationLocator m_ResolvingCardBuildingLocator;

    /// <summary>
    /// Given to pile buttons and to the drag copies they spawn.
    /// </summary>
    [SerializeField]
    private DragManager m_DragManager;
    //
    /////////////////////

    /////////////////////
    // Animating Variables

    [SerializeField]
    private WaterdeepAnimationManager m_AnimationManager;
    //
    /////////////////////
    
    bool m_bIsHidden;

    /// <summary>
    /// Card being resolved, taken from the game's resolve locator by SetResolvingCard. While it is
    /// non-null, UpdateDisplay and UpdatePlayerChoiceStatus skip the search, and DismissPopup
    /// animates it back before clearing it.
    /// </summary>
    AnimateObject m_ResolvingCard;

    /// <summary>
    /// Hint whose options are on screen. UpdateDisplay rebuilds only when a different hint arrives.
    /// The value 0 means no selection is open, which lets UpdatePlayerChoiceStatus draw the status
    /// panel. Confirming during a player choice sets it back to 0.
    /// </summary>
    UInt16 m_SelectHint = 0x0;

    /// <summary>
    /// Allowance per adventurer type: index 1 is cleric, 2 fighter, 3 rogue and 4 wizard, matching
    /// how it is filled from the player state. It is the number of that type that may be placed
    /// into slots, and a pile stops being draggable once the placed count reaches it.
    /// </summary>
    int[] m_AvailableResources = new int[8];
    /// <summary>
    /// Number of adventurer slots in SELECT_ADVENTURERS. It bounds every loop over
    /// m_SelectedResourceList.
    /// </summary>
    int m_AvailableResourceCount = 0;
    /// <summary>
    /// Pile button per adventurer type, or null where no pile was shown. UpdateSelectedResource
    /// checks for null before toggling a pile's highlight and dragging.
    /// </summary>
    WaterdeepResource[] m_AvailableResourcePileList;

    /// <summary>
    /// Button currently highlighted in the single-option hints. Confirm reads its option index.
    /// </summary>
    WaterdeepResource m_SelectedResource;

    /// <summary>
    /// One button per adventurer slot. Each entry's option index is 0 while the slot is unfilled
    /// and the adventurer type (1 to 4) once filled.
    /// </summary>
    WaterdeepResource[] m_SelectedResourceList;
    /// <summary>
    /// Number of slots currently holding each adventurer type, using the same indexing as
    /// m_AvailableResources.
    /// </summary>
    int[] m_SelectedResourceCount = new int[8];

    /// <summary>
    /// Number of players in the current player choice. A non-zero value means the bottom panel is
    /// answering that choice, so confirm returns to the status panel instead of closing the popup.
    /// </summary>
    int m_PlayerChoiceCount = 0;
    /// <summary>
    /// Which k_playerChoiceHint value the per-player choices below belong to.
    /// </summary>
    int m_PlayerChoiceHint = 0x0;
    /// <summary>
    /// Up to six player instance ids with their choices in the parallel array m_PlayerChoice. A
    /// choice of -1 marks a player who has not decided yet.
    /// </summary>
    int[] m_PlayerChoiceInstanceID = new int[6];
    int[] m_PlayerChoice = new int[6];

    /// <summary>
    /// When set, the popup closes the moment m_CountdownTimer runs out.
    /// </summary>
    bool m_bExitTimer = false;
    float m_CountdownTimer;

    /// <summary>
    /// Registers the three card locators under the k_UserSelectResources animation at slots 0, 1
    /// and 2, the same numbers GetCardType returns. StartAnimation can then pass the card type as
    /// the slot and land the card on the matching locator. This is called before each search for a
    /// resolving card and on activation.
    /// </summary>
    void UpdateAnimationLocators()
    {
        if (m_AnimationManager != null)
        {
            if (m_ResolvingCardQuestLocator != null)
            {
                m_AnimationManager.SetAnimationLocator((uint)SynchronizedAnimation.k_UserSelectResources, 0, m_ResolvingCardQuestLocator);
            }

            if (m_ResolvingCardIntrigueLocator != null)
            {
                m_AnimationManager.SetAnimationLocator((uint)SynchronizedAnimation.k_UserSelectResources, 1, m_ResolvingCardIntrigueLocator);
            }

            if (m_ResolvingCardBuildingLocator != null)
            {
                m_AnimationManager.SetAnimationLocator((uint)SynchronizedAnimation.k_UserSelectResources, 2, m_ResolvingCardBuildingLocator);
            }
        }
    }

    /// <summary>
    /// Counts the timer down by frame time. For example, with 0.75 s left and 1/60 s frames, it
    /// takes about 45 frames to reach the point where the remaining time is below one frame. At
    /// that point the timer is set to 0, and the popup is closed if the exit flag is set.
    /// </summary>
    public void Update()
    {
        // The comparison is strictly greater than. When the timer is already 0, any non-zero frame
        // time lands here and keeps it at 0, so it never goes negative.
        if (Time.deltaTime > m_CountdownTimer)
        {
            m_CountdownTimer = 0.0f;

            if (m_bExitTimer)
            {
                m_bExitTimer = false;
                // The popup manager closes this popup, which leads to DismissPopup.
                m_PopupManager.SetPopup(EPopups.NONE);
            }
        }
        else
        {
            m_CountdownTimer -= Time.deltaTime;
        }
    }

    /// <summary>
    /// Holds the game back while a countdown is running, that is, during the pause that follows
    /// each rebuild of the choice status.
    /// </summary>
    public override bool BlockGameUpdate()
    {
        return m_CountdownTimer > 0.0f;
    }

    //---------------------------------------------------------------
    // Activate Popup
    //---------------------------------------------------------------
    public override void ActivatePopup()
    {
        // Registers the locators, then shows only the root that matches the resolving card's type.
        // With no card, or a card lacking WaterdeepCard, cardType stays -1 and all three roots are
        // hidden.
        UpdateAnimationLocators();

        int cardType = -1;
        if (m_ResolvingCard != null)
        {
            WaterdeepCard wc;

            wc = m_ResolvingCard.GetComponent<WaterdeepCard>();
            if (wc != null)
            {
                cardType = wc.GetCardType();
            }
        }

        if(m_ResolvingCardQuestRoot != null)
        {
            m_ResolvingCardQuestRoot.SetActive(cardType == 0);
        }

        if(m_ResolvingCardIntrigueRoot != null)
        {
            m_ResolvingCardIntrigueRoot.SetActive(cardType == 1);
        }

        if(m_ResolvingCardBuildingRoot != null)
        {
            m_ResolvingCardBuildingRoot.SetActive(cardType == 2);
        }

        SetActive(true);
    }

    //---------------------------------------------------------------
    // Deactivate Popup
    //---------------------------------------------------------------
    public override void DismissPopup()
    {
        // Animates the card from its k_UserSelectResources slot back to k_None, the reverse of
        // SetResolvingCard. Here cardType defaults to 0, so a card without a WaterdeepCard
        // component leaves from slot 0.
        if(m_ResolvingCard != null)
        {
            int cardType = 0;
            WaterdeepCard wc;

            wc = m_ResolvingCard.GetComponent<WaterdeepCard>();
            if (wc != null)
            {
                cardType = wc.GetCardType();
            }

            if(m_AnimationManager != null)
            {
                m_AnimationManager.StartAnimation(m_ResolvingCard, (int)SynchronizedAnimation.k_UserSelectResources, cardType, (int)SynchronizedAnimation.k_None, 0);
                m_AnimationManager.SetAnimationRatesCard(m_ResolvingCard);
            }

            // Cleared so that the next activation searches the resolve locator again.
            m_ResolvingCard = null;
        }

        if (m_ResolvingCardQuestRoot != null)
        {
            m_ResolvingCardQuestRoot.SetActive(false);
        }

        if (m_ResolvingCardIntrigueRoot != null)
        {
            m_ResolvingCardIntrigueRoot.SetActive(false);
        }

        if (m_ResolvingCardBuildingRoot != null)
        {
            m_ResolvingCardBuildingRoot.SetActive(false);
        }

        // Reset clears the selection state and destroys all buttons. SetActive(false) then runs
        // Reset again before disabling the object.
        Reset();
        SetActive(false);
    }

    /// <summary>
    /// Always clears the hidden flag. Deactivating also runs Reset, so a reopened popup starts with
    /// empty panels and m_SelectHint at 0.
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

    /// <summary>
    /// Returns every selection field to its idle value and destroys all panel buttons. Setting
    /// m_SelectHint to 0 means the next UpdateDisplay call rebuilds for whatever hint it receives.
    /// The resolving card is only dropped here, not animated; DismissPopup handles the animation
    /// before calling this.
    /// </summary>
    public void Reset()
    {
        m_ResolvingCard = null;
        m_SelectHint = 0;
        m_bExitTimer = false;
        for (int i = 0; i < 8; i++)
        {
            m_AvailableResources[i] = 0;
        }
        m_AvailableResourceCount = 0;
        m_AvailableResourcePileList = null;

        m_SelectedResource = null;
        m_SelectedResourceList = null;
        for (int i = 0; i < 8; i++)
        {
            m_SelectedResourceCount[i] = 0;
        }

        m_PlayerChoiceCount = 0;
        m_PlayerChoiceHint = 0x0;
        for (int i = 0; i < 6; i++)
        {
            m_PlayerChoiceInstanceID[i] = 0;
            m_PlayerChoice[i] = 0;
        }

        ResetContent();
    }

    private void HidePopup(bool bIsHidden)
    {
        m_bIsHidden = bIsHidden;
    }

    /// <summary>
    /// The popup manager decides first. The local flag changes only if HideActivePopup or
    /// RestoreHiddenPopup returns true, so GetIsHidden stays in step with the manager.
    /// </summary>
    public void SetHideValue(bool bIsHidden)
    {
        if (bIsHidden)
        {
            if (!m_PopupManager.HideActivePopup(this))
            {
                return;
            }
        }
        else if (!m_PopupManager.RestoreHiddenPopup(this))
        {
            return;
        }

        HidePopup(bIsHidden);
    }

    public override bool GetIsHidden()
    {
        return m_bIsHidden;
    }

    private void ResetTopContent()
    {
        if (m_PanelTopContent != null)
        {
            Transform content = m_PanelTopContent.transform;
            while (content.childCount > 0)
            {
                Transform button = content.GetChild(0);
                // DestroyImmediate is needed because the loop waits on childCount. Object.Destroy
                // is deferred to the end of the frame, so the count would never drop and the loop
                // would not end.
                GameObject.DestroyImmediate(button.gameObject);
            }
        }
    }

    /// <summary>
    /// Same as ResetTopContent but for the bottom panel. After it returns, all slot, option and
    /// reward buttons from earlier hints are gone.
    /// </summary>
    private void ResetBottomContent()
    {
        if (m_PanelBottomContent != null)
        {
            Transform content = m_PanelBottomContent.transform;
            while (content.childCount > 0)
            {
                Transform button = content.GetChild(0);
                GameObject.DestroyImmediate(button.gameObject);
            }
        }
    }

    private void ResetContent()
    {
        ResetTopContent();
        ResetBottomContent();
    }

    //////////////////////////
    // Callbacks

    public void OnActionButtonConfirm()
    {
        // In the single-option hints, confirm sends the option index of the highlighted button,
        // which AddContentButton stored as a GameOptions option index. Confirm does nothing when
        // no button is highlighted or when the button is display-only.
        if (m_SelectHint == SelectionHint.SELECT_RESOURCEOPTION || m_SelectHint == SelectionHint.SELECT_1ADVENTURER || m_SelectHint == SelectionHint.SELECT_RESOURCETYPE	||
            m_SelectHint == SelectionHint.GIVE_RESOURCES || m_SelectHint == SelectionHint.PAY_RESOURCES || m_SelectHint == SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN ||
            m_SelectHint == SelectionHint.SELECT_CORRUPTIONAMOUNT_TOREMOVE || m_SelectHint == SelectionHint.ACCEPT_USE_BUILDING || m_SelectHint == SelectionHint.SELECT_QUESTTYPE)
        {
            if (m_SelectedResource != null)
            {
                int option_index = m_SelectedResource.GetGameOptionIndex();
                if (option_index >= 0)
                {
                    // The hint and id are read before SelectOption, since selecting may change the
                    // option set.
                    UInt16 SelectHint = GameOptions.GetSelectionHintForOptionIndex(option_index);
                    UInt16 SelectID = GameOptions.GetSelectionIDForOptionIndex(option_index);

                    GameOptions.SelectOption(option_index);
                    
                    // During a player choice, control goes back to the status panel. The hint is
                    // reset to 0, so the next UpdateDisplay for any hint rebuilds and
                    // UpdatePlayerChoiceStatus is no longer blocked, and then the status is
                    // redrawn. Without a player choice the popup closes.
                    if (m_PlayerChoiceCount != 0)
                    {
                        // After Pay2A1X (a selection id under hint 0xa016) the temporary move buffer
                        // is left uncommitted. Every other choice commits it before the player-choice
                        // status is rebuilt.
                        if (SelectHint != SelectionHint.PAY_RESOURCES || SelectID != k_playerChoiceHintPay2A1X)
                        {
                            WaterdeepLib.CommitTemporaryMoveBuffer();
                        }

                        m_SelectHint = 0;

                        BuildPlayerChoiceStatus();
                    }
                    else
                    {
                        m_PopupManager.SetPopup(EPopups.NONE);
                    }
                }
            }
        }
        else if (m_SelectHint == SelectionHint.SELECT_ADVENTURERS)
        {
            // Packs the placed counts into one value, four bits per type, with shift = 16 - 4 *
            // type: clerics at 12, fighters at 8, rogues at 4 and wizards at 0. For example, 1
            // cleric and 2 rogues give 0x1000 + 0x0020 = 0x1020. Each count must stay below 16 to
            // fit its field.
            UInt32 data = 0;

            for(int resource_index = 1; resource_index <= 4; ++resource_index)
            {
                data += (UInt32)(m_SelectedResourceCount[resource_index] << (k_playerChoiceHintTake1C1X - (resource_index * 4)));
            }

            // The packed counts go out as data under the SELECT_ADVENTURERS hint, not as a chosen
            // option index.
            GameOptions.SelectOptionByHintWithData(SelectionHint.SELECT_ADVENTURERS, data);
            if (m_PlayerChoiceCount != 0)
            {
                WaterdeepLib.CommitTemporaryMoveBuffer();

                m_SelectHint = 0;

                BuildPlayerChoiceStatus();
            }
            else
            {
                m_PopupManager.SetPopup(EPopups.NONE);
            }
        }
        else if (m_SelectHint == SelectionHint.SELECT_TARGETOPPONENT)
        {
            if (m_SelectedResource != null)
            {
                int option_index = m_SelectedResource.GetGameOptionIndex();
                if (option_index >= 0)
                {
                    // Buttons under this hint carry the opponent's player instance id as their
                    // option index (set in UpdateDisplay). It is therefore passed as an instance
                    // id together with the hint, not as an option index.
                    GameOptions.SelectOptionByInstanceIDAndHint((UInt16)option_index, SelectionHint.SELECT_TARGETOPPONENT);

                    if (m_PlayerChoiceCount != 0)
                    {
                        WaterdeepLib.CommitTemporaryMoveBuffer();

                        m_SelectHint = 0;

                        BuildPlayerChoiceStatus();
                    }
                    else
                    {
                        m_PopupManager.SetPopup(EPopups.NONE);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Replaces the slot at resource_index with a new button for new_resource_type, keeping the
    /// counters and pile buttons in step. The old type's count is released first, which re-enables
    /// its pile if it drops below the allowance. The new type's count is then taken, which disables
    /// its pile once the allowance is used up. For example, with two fighters allowed, one already
    /// placed, and a cleric slot changed to fighter, the fighter count becomes 2 and the fighter
    /// pile stops dragging while the cleric pile reopens.
    /// </summary>
    private void UpdateSelectedResource(int resource_index, int new_resource_type)
    {
        WaterdeepResource updated_resource = null;
        WaterdeepResource selected_resource = m_SelectedResourceList[resource_index];
        if (selected_resource != null)
        {
            int old_resource_type = selected_resource.GetGameOptionIndex();

            if (old_resource_type != new_resource_type)
            {
                // Placeholders have type 0 and hold no count, so only a real type releases one.
                if ((old_resource_type > 0) && (old_resource_type < 8))
                {
                    m_SelectedResourceCount[old_resource_type]--;
                    if ((m_SelectedResourceCount[old_resource_type] < m_AvailableResources[old_resource_type]) &&
                        (m_AvailableResourcePileList[old_resource_type] != null))
                    {
                        m_AvailableResourcePileList[old_resource_type].ActivateHighlight(true);
                        m_AvailableResourcePileList[old_resource_type].SetIsDraggable(true);
                    }
                }

                // Only types 1 to 4 have a prefab. Any other value leaves updated_resource null,
                // and the old slot button stays in place.
                switch (new_resource_type)
                {
                    // The new slot button carries its type as its option index. Because the index
                    // is not negative, the slot also receives click and drop callbacks, so it can
                    // be dropped onto again later.
                    case 1: updated_resource = AddContentButton(m_PanelBottomContent, m_PrefabResourceCleric, null, new_resource_type, false); break;
                    case 2: updated_resource = AddContentButton(m_PanelBottomContent, m_PrefabResourceFighter, null, new_resource_type, false); break;
                    case 3: updated_resource = AddContentButton(m_PanelBottomContent, m_PrefabResourceRogue, null, new_resource_type, false); break;
                    case 4: updated_resource = AddContentButton(m_PanelBottomContent, m_PrefabResourceWizard, null, new_resource_type, false); break;
                }

                if (updated_resource != null)
                {
                    // Puts the new button at the old one's position in the bottom row, so the
                    // slots keep their order.
                    updated_resource.transform.SetSiblingIndex(selected_resource.transform.GetSiblingIndex());

                    m_SelectedResourceList[resource_index] = updated_resource;

                    if ((new_resource_type > 0) && (new_resource_type < 8))
                    {
                        m_SelectedResourceCount[new_resource_type]++;
                        if ((m_SelectedResourceCount[new_resource_type] >= m_AvailableResources[new_resource_type]) &&
                            (m_AvailableResourcePileList[new_resource_type] != null))
                        {
                            m_AvailableResourcePileList[new_resource_type].ActivateHighlight(false);
                            m_AvailableResourcePileList[new_resource_type].SetIsDraggable(false);
                        }
                    }

                    // Destruction is deferred to the end of the frame. The slot list already
                    // points at the new button, so the old one is no longer reachable through it.
                    GameObject.Destroy(selected_resource.gameObject);

                    // The slots count as complete only when none of them still has option index 0.
                    bool allResourceSelected = true;
                    for (int i = 0; i < m_AvailableResourceCount; i++)
                    {
                        if (m_SelectedResourceList[i].GetGameOptionIndex() == 0)
                        {
                            allResourceSelected = false;
                            break;
                        }
                    }

                    if (allResourceSelected)
                    {
                        if (m_WaterdeepGame != null)
                        {
                            Tutorial tutorial = m_WaterdeepGame.GetTutorial();
                            if (tutorial != null)
                            {
                                TutorialStep step = tutorial.GetCurrentStep();
                                // During a tutorial step that waits for SELECT_ADVENTURERS, the
                                // counts are packed the same way as on confirm. The button appears
                                // only when they equal the step's expected data.
                                if ((step != null) && (step.m_StepType == TutorialStepType.UserAction) && (step.m_SelectionHint == SelectionHint.SELECT_ADVENTURERS))
                                {
                                    UInt32 data = 0;

                                    for (int resource_type = 1; resource_type <= 4; ++resource_type)
                                    {
                                        data += (UInt32)(m_SelectedResourceCount[resource_type] << (k_playerChoiceHintTake1C1X - (resource_type * 4)));
                                    }

                                    if(data != step.m_SelectionOptionalData)
                                    {
                                        allResourceSelected = false;
                                    }
                                }
                            }
                        }

                        // Reached only when every slot is filled. While any placeholder remains,
                        // the button keeps its previous state, which UpdateDisplay left hidden.
                        if (m_ActionButton_Confirm != null)
                        {
                            m_ActionButton_Confirm.SetActive(allResourceSelected);
                        }
                    }
                }
            }
        }
    }

    private void OnResourceClick(WaterdeepResource resource)
    {
        if (resource == null) {
            return;
        }

        if (m_SelectHint == SelectionHint.SELECT_RESOURCEOPTION || m_SelectHint == SelectionHint.SELECT_1ADVENTURER || m_SelectHint == SelectionHint.SELECT_RESOURCETYPE ||
            m_SelectHint == SelectionHint.GIVE_RESOURCES || m_SelectHint == SelectionHint.PAY_RESOURCES || m_SelectHint == SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN ||
            m_SelectHint == SelectionHint.SELECT_CORRUPTIONAMOUNT_TOREMOVE || m_SelectHint == SelectionHint.ACCEPT_USE_BUILDING || m_SelectHint == SelectionHint.SELECT_QUESTTYPE)
        {
            // Returns the previous pick to normal scale and removes its highlight, then enlarges
            // the new pick to 1.25 and highlights it. Only one button is marked at a time.
            if (m_SelectedResource != null)
            {
                m_SelectedResource.SetTargetScale(1.0f);
                m_SelectedResource.ActivateHighlight(false);
            }
            m_SelectedResource = resource;
            m_SelectedResource.SetTargetScale(1.25f);
            m_SelectedResource.ActivateHighlight(true);


            if(m_ActionButton_Confirm != null)
            {
                int option_index = m_SelectedResource.GetGameOptionIndex();
                // A negative index (a display-only icon) or an option that GameOptions reports as
                // hidden keeps confirm hidden.
                bool ContainsValidSelection = (option_index >= 0) && !GameOptions.IsOptionIndexHidden(option_index);

                m_ActionButton_Confirm.SetActive(ContainsValidSelection);
            }
        }
        else if (m_SelectHint == SelectionHint.SELECT_ADVENTURERS)
        {
            // Don't process click if the clicked resource is already used...
            for (int i = 0; i < m_AvailableResourceCount; i++)
            {
                // Clicks on the slot buttons themselves are ignored here. Only the pile buttons
                // fill slots by clicking.
                if (resource == m_SelectedResourceList[i])
                {
                    return;
                }
            }

            // Don't process click if all of the selected resource type is already used...
            int new_resource_type = resource.GetGameOptionIndex();
            // Placeholder type 0 skips this check, and so does any type outside 1 to 7.
            if ((new_resource_type > 0) && (new_resource_type < 8) &&
                (m_SelectedResourceCount[new_resource_type] >= m_AvailableResources[new_resource_type]))
            {
                return;
            }

            // Finds the first placeholder slot. If every slot is filled, the loop leaves
            // resource_index at the last slot, so the click replaces the last adventurer; with no
            // slots, it stays -1. For example, slots [cleric, fighter, placeholder] give 2, and
            // slots [cleric, fighter, rogue] with a wizard click also give 2, turning the rogue
            // into a wizard.
            int resource_index = -1;
            for (int i = 0; i < m_AvailableResourceCount; i++)
            {
                resource_index = i;

                if (m_SelectedResourceList[i].GetGameOptionIndex() == 0)
                {
                    break;
                }
            }

            // A click that would put the same type into the chosen slot changes nothing, so it is
            // skipped.
            if ((resource_index == -1) || (m_SelectedResourceList[resource_index].GetGameOptionIndex() == new_resource_type))
            {
                return;
            }

            UpdateSelectedResource(resource_index, new_resource_type);
        }
        else if (m_SelectHint == SelectionHint.SELECT_TARGETOPPONENT)
        {
            if (m_SelectedResource != null)
            {
                m_SelectedResource.SetTargetScale(1.0f);
                m_SelectedResource.ActivateHighlight(false);
            }
            // Same highlight handling as the single-option hints, applied to the opponent icons.
            m_SelectedResource = resource;
            m_SelectedResource.SetTargetScale(1.25f);
            m_SelectedResource.ActivateHighlight(true);


            if (m_ActionButton_Confirm != null)
            {
                int option_index = 0;
                if (m_SelectedResource != null)
                {
                    option_index = m_SelectedResource.GetGameOptionIndex();
                }

                // Opponents whose GameOptions select id was non-zero received option index 0 in
                // UpdateDisplay. They can be highlighted but not confirmed.
                m_ActionButton_Confirm.SetActive(option_index > 0);
            }
        }
    }

    //---------------------------------------------------------------
    // Button Content Manipulation
    //---------------------------------------------------------------
    private WaterdeepResource AddContentButton(GameObject content, GameObject prefab, Sprite overrideSprite, int option_index, bool bActivateHighlight, GameObject dragPilePrefab = null)
    {
        // Instantiates prefab under content and configures its WaterdeepResource, returning null
        // when the prefab has none. An option_index below 0 makes a display-only icon with no
        // callbacks. An index of 0 or more registers the click and drop callbacks and stores the
        // index. A dragPilePrefab turns the button into a draggable pile whose drag is redirected
        // by BeginDragPileCallback.
        Assert.IsNotNull(content);
        Assert.IsNotNull(prefab);

        //----------
        GameObject newObject = Instantiate(prefab) as GameObject;
        Assert.IsNotNull(newObject);
        newObject.transform.SetParent(content.transform);
        newObject.transform.localScale = Vector3.one; // ensure that clones have the right scale applied from the content parent
        newObject.SetActive(true);
        //----------

        WaterdeepResource resource = newObject.GetComponent<WaterdeepResource>();
        if (resource != null)
        {
            if (m_WaterdeepGame != null)
            {
                resource.SetAnimationManager(m_WaterdeepGame.GetAnimationManager());
            }

            if (overrideSprite != null)
            {
                resource.SetResourceCubeImage(overrideSprite);
            }
            resource.SetDisplayCount(-1);
            resource.ActivateHighlight(bActivateHighlight);
            if (option_index >= 0)
            {
                // The callbacks are registered only for indexed buttons, so reward icons and
                // status icons ignore clicks and drops.
                resource.AddOnResourceClickCallback(OnResourceClick);
                resource.AddOnResourceDropCallback(OnResourceDrop);
                resource.SetGameOptionIndex(option_index);
            }

            if (dragPilePrefab != null)
            {
                if (m_DragManager != null)
                {
                    resource.SetDragManager(m_DragManager);
                }
                resource.SetDragPilePrefab(dragPilePrefab);
                // The override callback replaces the pile's own drag. The pile stays in place and
                // a copy is dragged instead.
                resource.AddOverrideDragCallback(BeginDragPileCallback);
                resource.SetIsDraggable(true);
            }
        }

        return resource;
    }

    private void BeginDragPileCallback(DragObject dragObject, PointerEventData eventData)
    {
        // Replaces dragging the pile with dragging a fresh copy built from the pile's drag-pile
        // prefab. The copy carries the pile's option index, which is the adventurer type, and
        // OnResourceDrop reads the type from it.
        WaterdeepResource dragSource = dragObject as WaterdeepResource;
        if(dragSource == null)
        {
            return;
        }

        GameObject prefab = dragSource.GetDragPilePrefab();
        if(prefab == null)
        {
            return;
        }

        GameObject instance = GameObject.Instantiate(prefab);
        WaterdeepResource dragPile = instance.GetComponent<WaterdeepResource>();
        if(dragPile == null)
        {
            return;
        }

        dragPile.SetGameOptionIndex(dragSource.GetGameOptionIndex());
        dragPile.SetDragManager(m_DragManager);
        dragPile.AddOnEndDragCallback(EndDragPileCallback);
        dragPile.SetIsDraggable(true);

        // The copy is parented to the pile without keeping its world position, and it starts at
        // the pile's origin at unit scale.
        instance.transform.SetParent(dragObject.transform, false);
        instance.transform.localPosition = Vector3.zero;
        instance.transform.localScale = Vector3.one;
        instance.SetActive(true);

        // Reassigning pointerDrag makes the event system send the rest of this drag to the copy.
        // Calling OnBeginDrag by hand starts the copy's own drag handling.
        eventData.pointerDrag = instance;
        dragPile.OnBeginDrag(eventData);
    }

    private void EndDragPileCallback(DragObject dragObject, PointerEventData eventData)
    {
        // The copy is destroyed when the drag ends, whether or not it landed on a slot. Its
        // return-to-parent state is cleared first.
        dragObject.ClearReturnToParent();
        GameObject.Destroy(dragObject.gameObject);
    }

    private void OnResourceDrop(WaterdeepResource dropResource, WaterdeepResource dragResource)
    {
        // Only slot buttons are acted on. The dragged copy's type goes into the slot it was
        // dropped on, filled or not. After a replacement, the list entry no longer equals
        // dropResource, so later iterations skip it.
        for (int i = 0; i < m_AvailableResourceCount; i++)
        {
            if (m_SelectedResourceList[i] != dropResource) {
                continue;
            }

            // Don't process drop if the dropped resource is already used...
            int new_resource_type = dragResource.GetGameOptionIndex();
            // Dropping the type the slot already holds changes nothing.
            if (dropResource.GetGameOptionIndex() == new_resource_type)
            {
                return;
            }

            // Don't process drop if all of the selected resource type is already used...
            if ((new_resource_type > 0) && (new_resource_type < 8) &&
                (m_SelectedResourceCount[new_resource_type] >= m_AvailableResources[new_resource_type]))
            {
                return;
            }

            UpdateSelectedResource(i, new_resource_type);
        }
    }

    /// <summary>
    /// Scans the resolve locator's children from last to first and takes the first one that is a
    /// WaterdeepCard, or a placeholder whose owner is one. The search stops at that card even if it
    /// has no AnimateObject. The card is then either animated from k_None into the
    /// k_UserSelectResources slot for its type, or placed directly at the matching locator.
    /// </summary>
    private void SetResolvingCard(WaterdeepAnimationLocator resolvePosition, bool bAnimateResolvingCard)
    {
        WaterdeepCard newResolvingCard;
        GameObject newResolvingCardObj;

        if(resolvePosition == null)
        {
            return;
        }

        int childCount = resolvePosition.transform.childCount;
        for (int i = childCount; i > 0; i--)
        {
            newResolvingCardObj = resolvePosition.transform.GetChild(i - 1).gameObject;
            if(newResolvingCardObj != null)
            {
                newResolvingCard = newResolvingCardObj.GetComponent<WaterdeepCard>();
                if(newResolvingCard == null)
                {
                    AnimatePlaceholder placeholder = newResolvingCardObj.GetComponent<AnimatePlaceholder>();
                    if(placeholder != null)
                    {
                        AnimateObject owner = placeholder.GetOwner();
                        if(owner != null)
                        {
                            newResolvingCard = owner.GetComponent<WaterdeepCard>();
                        }
                    }
                }

                if(newResolvingCard != null)
                {
                    // The AnimateObject on the same object is what the animation manager and the
                    // locators move.
                    m_ResolvingCard = newResolvingCard.GetComponent<AnimateObject>();
                    if (m_ResolvingCard != null)
                    {
                        int cardType = newResolvingCard.GetCardType();

                        if(m_ResolvingCardQuestRoot != null)
                        {
                            m_ResolvingCardQuestRoot.SetActive(cardType == 0);
                        }

                        if(m_ResolvingCardIntrigueRoot != null)
                        {
                            m_ResolvingCardIntrigueRoot.SetActive(cardType == 1);
                        }

                        if(m_ResolvingCardBuildingRoot != null)
                        {
                            m_ResolvingCardBuildingRoot.SetActive(cardType == 2);
                        }

                        if (bAnimateResolvingCard && (m_AnimationManager != null))
                        {
                            // With animation on, the card flies from k_None into slot cardType of
                            // k_UserSelectResources, which UpdateAnimationLocators mapped to the
                            // matching locator.
                            m_AnimationManager.StartAnimation(m_ResolvingCard, (int)SynchronizedAnimation.k_None, 0, (int)SynchronizedAnimation.k_UserSelectResources, cardType);
                            m_AnimationManager.SetAnimationRatesCard(m_ResolvingCard);
                        }
                        else
                        {
                            // Without animation, the card is placed directly at the locator for
                            // its type. A type outside 0 to 2 is left where it is.
                            switch(cardType)
                            {
                                case 0:
                                    if(m_ResolvingCardQuestLocator != null)
                                    {
                                        m_ResolvingCardQuestLocator.PlaceAnimateObject(m_ResolvingCard, true, true);
                                    }
                                    break;
                                case 1:
                                    if(m_ResolvingCardIntrigueLocator != null)
                                    {
                                        m_ResolvingCardIntrigueLocator.PlaceAnimateObject(m_ResolvingCard, true, true);
                                    }
                                    break;
                                case 2:
                                    if(m_ResolvingCardBuildingLocator != null)
                                    {
                                        m_ResolvingCardBuildingLocator.PlaceAnimateObject(m_ResolvingCard, true, true);
                                    }
                                    break;
                            }
                        }
                    }
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Builds the option buttons for selectHint once per change of hint; a repeated call with the
    /// same hint leaves the panel and any highlight alone. playerIndex is used only by
    /// SELECT_ADVENTURERS, to read that player's adventurer counts. Every branch empties the bottom
    /// panel, zeroes the allowances and hides confirm until a click picks a valid option.
    /// </summary>
    public void UpdateDisplay(int playerIndex, UInt16 selectHint, bool bAnimateResolvingCard = true)
    {
        if (m_SelectHint != selectHint)
        {
            // The resolving card is looked up only while none is held. Later hint changes reuse
            // the card found the first time.
            if (m_ResolvingCard == null && m_WaterdeepGame != null)
            {
                UpdateAnimationLocators();

                SetResolvingCard(m_WaterdeepGame.GetLocatorResolvePosition(), bAnimateResolvingCard);
            }

            m_SelectHint = selectHint;

            int found_index;

            if (m_SelectHint == SelectionHint.SELECT_RESOURCEOPTION)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 1;

                List<UInt16> selection_ids = GameOptions.GetSelectionIDsForHint(SelectionHint.SELECT_RESOURCEOPTION);
                foreach (UInt16 selection_id in selection_ids)
                {
                    GameObject prefabResource = null;
                    Sprite overrideSprite = null;

                    // For example, id 0x0201 splits into option 0x0200 (k_CallForAssistanceA) and
                    // data 1, which picks the two-rogue prefab. Id 0x0003 has a zero high byte and
                    // falls to the last switch, which reads the whole id and picks the wizard
                    // prefab.
                    int selection_option = (selection_id & 0xFF00);
                    int selection_data = (selection_id & 0x00FF);

                    if (selection_option == k_HallOfMirrors)
                    {
                        switch (selection_data)
                        {
                            case 0: prefabResource = m_PrefabResourceCleric; break;
                            case 1: prefabResource = m_PrefabResourceWizard; break;
                            case 2: prefabResource = m_PrefabResourceFighterAndRogue; break;
                        }
                    }
                    else if (selection_option == k_CallForAssistanceA)
                    {
                        switch (selection_data)
                        {
                            case 0: prefabResource = m_PrefabResource2Fighter; break;
                            case 1: prefabResource = m_PrefabResource2Rogue; break;
                            case 2: prefabResource = m_PrefabResourceFighterAndRogue; break;
                        }
                    }
                    else if (selection_option == k_CallForAssistanceB)
                    {
                        switch (selection_data)
                        {
                            case 0: prefabResource = m_PrefabResource2Fighter; break;
                            case 1: prefabResource = m_PrefabResourceFighterAndRogue; break;
                        }
                    }
                    else if (selection_option == k_CallForAssistanceC)
                    {
                        switch (selection_data)
                        {
                            case 0: prefabResource = m_PrefabResource2Rogue; break;
                            case 1: prefabResource = m_PrefabResourceFighterAndRogue; break;
                        }
                    }
                    else
                    {
                        switch (selection_id)
                        {
                            case 0: prefabResource = m_PrefabResource4Gold; break;
                            case 1: prefabResource = m_PrefabResource2Fighter; break;
                            case 2: prefabResource = m_PrefabResource2Rogue; break;
                            case 3: prefabResource = m_PrefabResourceWizard; break;
                            case 4: prefabResource = m_PrefabResourceCleric; break;
                        }
                    }

                    if (prefabResource != null)
                    {
                        // The button keeps GameOptions' option index, not the selection id, so
                        // confirm can select it directly. Ids that GameOptions does not list as
                        // selectable get no button.
                        found_index = GameOptions.GetSelectableIndex(selection_id, SelectionHint.SELECT_RESOURCEOPTION);
                        if (found_index >= 0)
                        {
                            AddContentButton(m_PanelBottomContent, prefabResource, overrideSprite, found_index, false);
                        }
                    }
                }

                m_SelectedResource = null;

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }
            else if (m_SelectHint == SelectionHint.SELECT_1ADVENTURER)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 1;

                // Selection ids 1 to 4 are paired with the cleric, fighter, rogue and wizard
                // prefabs. Each button appears only when that id is selectable.
                found_index = GameOptions.GetSelectableIndex(1, SelectionHint.SELECT_1ADVENTURER);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceCleric, null, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(2, SelectionHint.SELECT_1ADVENTURER);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceFighter, null, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(3, SelectionHint.SELECT_1ADVENTURER);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceRogue, null, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(4, SelectionHint.SELECT_1ADVENTURER);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceWizard, null, found_index, false);
                }

                m_SelectedResource = null;

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }
            else if (m_SelectHint == SelectionHint.SELECT_RESOURCETYPE)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 1;

                found_index = GameOptions.GetSelectableIndex(1, SelectionHint.SELECT_RESOURCETYPE);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceConvertCleric, m_SpriteCubeCleric, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(2, SelectionHint.SELECT_RESOURCETYPE);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceConvertCleric, m_SpriteCubeFighter, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(3, SelectionHint.SELECT_RESOURCETYPE);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceConvertCleric, m_SpriteCubeRogue, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(4, SelectionHint.SELECT_RESOURCETYPE);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceConvertCleric, m_SpriteCubeWizard, found_index, false);
                }

                // Id 0 under SelectionHint.NONE is the decline option. When offered, it is
                // appended after the type buttons.
                found_index = GameOptions.GetSelectableIndex(0, SelectionHint.NONE);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceNone, null, found_index, false);
                }

                m_SelectedResource = null;

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }
            else if (m_SelectHint == SelectionHint.SELECT_ADVENTURERS)
            {
                // The top panel shows piles to drag or click, and the bottom panel shows reward
                // icons and one placeholder slot per adventurer to choose. Everything depends on a
                // single selection id; if GameOptions returns none or more than one, both panels
                // stay empty and confirm stays as it was.
                ResetTopContent();
                if (m_PanelTop != null)
                {
                    m_PanelTop.SetActive(true);
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 0;
                m_SelectedResource = null;

                List<UInt16> selection_ids = GameOptions.GetSelectionIDsForHint(SelectionHint.SELECT_ADVENTURERS);
                if (selection_ids.Count == 1)
                {
                    UInt16 selection = selection_ids[0];

                    // The top four bits hold the slot count, from 0 to 15. For example, 0x2048
                    // gives 2 slots, building bits 0x40 (k_HouseOfGoodSpirits, shown as a fighter
                    // icon before the slots) and bit 0x08, which offers a cleric pile.
                    m_AvailableResourceCount = selection >> 0xC;

                    // With bit 0x10 set, each type may fill every slot whatever the player owns.
                    // Otherwise the allowances are the player's current counts of each type.
                    bool bGiveAnyResource = ((selection & 0x10) != 0);
                    if (bGiveAnyResource == true)
                    {
                        for (int i = 0; i < 8; ++i)
                        {
                            m_AvailableResources[i] = m_AvailableResourceCount;
                        }
                    }
                    else
                    {
                        for (int i = 0; i < 8; ++i)
                        {
                            m_AvailableResources[i] = 0;
                        }

                        // The native call writes into a pinned 512-byte buffer, which is then
                        // marshalled into GamePlayerState and unpinned. Pinning keeps the garbage
                        // collector from moving the array while native code holds its address.
                        byte[] data   = new byte[512];
                        var     pinned = GCHandle.Alloc(data, GCHandleType.Pinned);
                        IntPtr  player_state = pinned.AddrOfPinnedObject();
                        WaterdeepLib.GetGamePlayerState(playerIndex, player_state, 512);
                        GamePlayerState cs = (GamePlayerState)Marshal.PtrToStructure(player_state, typeof(GamePlayerState));
                        
                        m_AvailableResources[1] = cs.resourceCountCleric;
                        m_AvailableResources[2] = cs.resourceCountFighter;
                        m_AvailableResources[3] = cs.resourceCountRogue;
                        m_AvailableResources[4] = cs.resourceCountWizard;

                        pinned.Free();
                    }

                    // Indexed by adventurer type, so entries 0 and 5 to 7 always stay null.
                    m_AvailableResourcePileList = new WaterdeepResource[8];

                    // If the quest has a building, show it here...
                    int building = selection & 0xE0;
                    if (building == k_HouseOfGoodSpirits)
                    {
                        // Reward icons use index -1, so they are display-only and ignore clicks
                        // and drops.
                        AddContentButton(m_PanelBottomContent, m_PrefabResourceFighter, null, -1, false);
                    }
                    else if (building == k_LostCavern)
                    {
                        AddContentButton(m_PanelBottomContent, m_PrefabResourceFighterAndRogue, null, -1, false);
                    }

                    // Can I choose Clerics from the pile?
                    if ((selection & 0x08) != 0)
                    {
                        if (m_AvailableResources[1] > 0)
                        {
                            // A pile appears only when its bit allows the type and the allowance
                            // is above zero. It starts highlighted, and the single-adventurer
                            // prefab is its drag copy.
                            m_AvailableResourcePileList[1] = AddContentButton(m_PanelTopContent, m_PrefabResourceClericPile, null, 1, true, m_PrefabResourceCleric);
                        }
                    }

                    // Can I choose Fighters from the pile?
                    if ((selection & 0x04) != 0)
                    {
                        if (m_AvailableResources[2] > 0)
                        {
                            m_AvailableResourcePileList[2] = AddContentButton(m_PanelTopContent, m_PrefabResourceFighterPile, null, 2, true, m_PrefabResourceFighter);
                        }
                    }

                    // Can I choose Rogues from the pile?
                    if ((selection & 0x02) != 0)
                    {
                        if (m_AvailableResources[3] > 0)
                        {
                            m_AvailableResourcePileList[3] = AddContentButton(m_PanelTopContent, m_PrefabResourceRoguePile, null, 3, true, m_PrefabResourceRogue);
                        }
                    }

                    // Can I choose Wizards from the pile?
                    if ((selection & 0x01) != 0)
                    {
                        if (m_AvailableResources[4] > 0)
                        {
                            m_AvailableResourcePileList[4] = AddContentButton(m_PanelTopContent, m_PrefabResourceWizardPile, null, 4, true, m_PrefabResourceWizard);
                        }
                    }

                    // Each slot starts as the unknown placeholder with index 0. It still receives
                    // click and drop callbacks, which is how drops onto it reach OnResourceDrop.
                    m_SelectedResourceList = new WaterdeepResource[m_AvailableResourceCount];
                    for (int i = 0; i < m_AvailableResourceCount; ++i)
                    {
                        m_SelectedResourceList[i] = AddContentButton(m_PanelBottomContent, m_PrefabResourceUnknown, null, 0, false);
                    }

                    // Flipped the data to see if we should show gold
                    if (building == k_Northgate)
                    {
                        AddContentButton(m_PanelBottomContent, m_PrefabResource2Gold, null, -1, false);
                    }
                    else if(building == k_SkullIsland)
                    {
                        AddContentButton(m_PanelBottomContent, m_PrefabResourceCorruption, null, -1, false);
                    }
                    else if(building == k_Deepfires)
                    {
                        AddContentButton(m_PanelBottomContent, m_PrefabResource5Gold, null, -1, false);
                        AddContentButton(m_PanelBottomContent, m_PrefabResourceCorruption, null, -1, false);
                    }

                    if (m_ActionButton_Confirm != null)
                    {
                        m_ActionButton_Confirm.SetActive(false);
                    }
                }
            }
            else if (m_SelectHint == SelectionHint.GIVE_RESOURCES)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 0;

                // Id 0 is gold and ids 1 to 4 are the four adventurer types, each shown with its
                // cube sprite. Only ids that GameOptions offers get a button.
                found_index = GameOptions.GetSelectableIndex(0, SelectionHint.GIVE_RESOURCES);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceGiveGold, null, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(1, SelectionHint.GIVE_RESOURCES);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceGiveCleric, m_SpriteCubeCleric, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(2, SelectionHint.GIVE_RESOURCES);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceGiveFighter, m_SpriteCubeFighter, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(3, SelectionHint.GIVE_RESOURCES);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceGiveRogue, m_SpriteCubeRogue, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(4, SelectionHint.GIVE_RESOURCES);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceGiveWizard, m_SpriteCubeWizard, found_index, false);
                }

                found_index = GameOptions.GetSelectableIndex(0, SelectionHint.NONE);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceNone, null, found_index, false);
                }

                m_SelectedResource = null;

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }
            else if (m_SelectHint == SelectionHint.PAY_RESOURCES)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 0;

                // These selection ids are the k_playerChoiceHint values from 0xC to 0x15, each
                // mapped to its own prefab; the 4-fighter and 4-rogue offers share one prefab with
                // different cube sprites. Ids outside this set get no button.
                List<UInt16> selection_ids = GameOptions.GetSelectionIDsForHint(SelectionHint.PAY_RESOURCES, true);
                foreach (UInt16 selection_id in selection_ids)
                {
                    GameObject prefabResource = null;
                    Sprite overrideSprite = null;

                    switch (selection_id)
                    {
                        case k_playerChoiceHint4Ffor10V: { prefabResource = m_PrefabPay4FRFor10VP; overrideSprite = m_SpriteCubeFighter; } break;
                        case k_playerChoiceHint4Rfor10V: { prefabResource = m_PrefabPay4FRFor10VP; overrideSprite = m_SpriteCubeRogue; } break;
                        case k_playerChoiceHint10Gfor3F3R: { prefabResource = m_PrefabPay10GFor3F3R; } break;
                        case k_playerChoiceHintTake4G1X: { prefabResource = m_PrefabTake4G1X; } break;
                        case k_playerChoiceHintTake1C1X: { prefabResource = m_PrefabTake1C1X; } break;
                        case k_playerChoiceHintTake2F1X: { prefabResource = m_PrefabTake2F1X; } break;
                        case k_playerChoiceHintTake2R1X: { prefabResource = m_PrefabTake2R1X; } break;
                        case k_playerChoiceHintTake1W1X: { prefabResource = m_PrefabTake1W1X; } break;
                        case k_playerChoiceHintPay4G1X: { prefabResource = m_PrefabPay4G1X; } break;
                        case k_playerChoiceHintPay2A1X: { prefabResource = m_PrefabPay2A1X; } break;
                    }

                    if (prefabResource != null)
                    {
                        found_index = GameOptions.GetSelectableIndex(selection_id, SelectionHint.PAY_RESOURCES);
                        if (found_index >= 0)
                        {
                            AddContentButton(m_PanelBottomContent, prefabResource, overrideSprite, found_index, false);
                        }
                    }
                }

                found_index = GameOptions.GetSelectableIndex(0, SelectionHint.NONE, true);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceNone, null, found_index, false);
                }

                m_SelectedResource = null;

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }
            else if (m_SelectHint == SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 0;

                List<UInt16> selection_ids = GameOptions.GetSelectionIDsForHint(SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN, true);
                foreach (UInt16 selection_id in selection_ids)
                {
                    found_index = GameOptions.GetSelectableIndex(selection_id, SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN, true);
                    if (found_index >= 0)
                    {
                        WaterdeepResource resource = AddContentButton(m_PanelBottomContent, m_PrefabReturnCorruption, null, found_index, false);
                        if (resource != null)
                        {
                            // The selection id is passed as the icon count, so, for example, id 3
                            // gives a button showing three icons.
                            resource.SetIconCount(selection_id);
                        }
                    }
                }

                found_index = GameOptions.GetSelectableIndex(0, SelectionHint.NONE, true);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceNone, null, found_index, false);
                }

                m_SelectedResource = null;

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }

            else if (m_SelectHint == SelectionHint.SELECT_CORRUPTIONAMOUNT_TOREMOVE)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 0;

                List<UInt16> selection_ids = GameOptions.GetSelectionIDsForHint(SelectionHint.SELECT_CORRUPTIONAMOUNT_TOREMOVE);
                foreach (UInt16 selection_id in selection_ids)
                {
                    found_index = GameOptions.GetSelectableIndex(selection_id, SelectionHint.SELECT_CORRUPTIONAMOUNT_TOREMOVE);
                    if (found_index >= 0)
                    {
                        WaterdeepResource resource = AddContentButton(m_PanelBottomContent, m_PrefabReturnCorruption, null, found_index, false);
                        if (resource != null)
                        {
                            // As when returning corruption, the id doubles as the icon count on
                            // the button.
                            resource.SetIconCount(selection_id);
                        }
                    }
                }

                found_index = GameOptions.GetSelectableIndex(0, SelectionHint.NONE);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceNone, null, found_index, false);
                }

                m_SelectedResource = null;

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }

            else if (m_SelectHint == SelectionHint.ACCEPT_USE_BUILDING)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 0;

                List<UInt16> selection_ids = GameOptions.GetSelectionIDsForHint(SelectionHint.ACCEPT_USE_BUILDING);
                foreach (UInt16 selection_id in selection_ids)
                {
                    found_index = GameOptions.GetSelectableIndex(selection_id, SelectionHint.ACCEPT_USE_BUILDING);
                    if (found_index >= 0)
                    {
                        // One agent button is added for each selectable id. The button carries
                        // that id's option index.
                        AddContentButton(m_PanelBottomContent, m_PrefabAgent, null, found_index, false);
                    }
                }

                found_index = GameOptions.GetSelectableIndex(0, SelectionHint.NONE);
                if (found_index >= 0)
                {
                    AddContentButton(m_PanelBottomContent, m_PrefabResourceNone, null, found_index, false);
                }

                m_SelectedResource = null;

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }
            else if (m_SelectHint == SelectionHint.SELECT_QUESTTYPE)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 0;
                m_SelectedResource = null;

                if (m_PrefabQuestIcons != null)
                {
                    List<UInt16> selection_ids = GameOptions.GetSelectionIDsForHint(SelectionHint.SELECT_QUESTTYPE);
                    foreach (UInt16 selection_id in selection_ids)
                    {
                        // Ids at or beyond the icon array's length get no button, whatever
                        // GameOptions offers.
                        if ((selection_id >= 0) && (selection_id < m_PrefabQuestIcons.Length))
                        {
                            found_index = GameOptions.GetSelectableIndex(selection_id, SelectionHint.SELECT_QUESTTYPE);
                            if (found_index >= 0)
                            {
                                AddContentButton(m_PanelBottomContent, m_PrefabQuestIcons[selection_id], null, found_index, false);
                            }
                        }
                    }
                }

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }
            else if (m_SelectHint == SelectionHint.SELECT_TARGETOPPONENT)
            {
                // If this hint is not being driven by the player
                // choice buttons, then it should fully reset the
                // display before configuring the list to choose a
                // single standard resource.
                if (m_PlayerChoiceCount == 0)
                {
                    ResetTopContent();
                    if (m_PanelTop != null)
                    {
                        m_PanelTop.SetActive(false);
                    }
                }

                ResetBottomContent();
                if (m_PanelBottom != null)
                {
                    m_PanelBottom.SetActive(true);
                }

                for (int i = 0; i < 8; ++i)
                {
                    m_AvailableResources[i] = 0;
                }
                m_AvailableResourceCount = 0;
                m_AvailableResourcePileList = null;
                m_SelectedResource = null;
                m_SelectedResourceList = null;


                // Walks the local player order from 1 upward until no player is returned. Each
                // player that GameOptions accepts as a target gets their faction's icon.
                int player_order = 1;
                while (true)
                {
                    PlayerData player_interface = m_WaterdeepGame.GetPlayerInterfaceByLocalPlayerOrder(player_order);
                    if (player_interface == null)
                    {
                        break;
                    }

                    int instance_id = player_interface.GetPlayerInstanceID();

                    int selectID = 0;
                    if(GameOptions.IsSelectableInstanceIDWithHint((UInt16)instance_id, SelectionHint.SELECT_TARGETOPPONENT, ref selectID))
                    {
                        int faction_index = player_interface.GetFactionIndex();
                        if((faction_index >= 0) && (faction_index < m_PrefabPlayerIcons.Length))
                        {
                            GameObject agent_icon_prefab = m_PrefabPlayerIcons[faction_index];
                            if(agent_icon_prefab != null)
                            {
                                // A selectID of 0 makes the button carry the player's instance id,
                                // which confirm passes back. A non-zero selectID gives option
                                // index 0, which OnResourceClick refuses to confirm.
                                int option_index = (selectID == 0) ? instance_id : 0;
                                AddContentButton(m_PanelBottomContent, agent_icon_prefab, null, option_index, false);
                            }
                        }
                    }

                    player_order++;
                }

                if (m_ActionButton_Confirm != null)
                {
                    m_ActionButton_Confirm.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Stores the latest choices of up to six players and clears the unused entries. While a
    /// selection is open (m_SelectHint non-zero), the data is only stored. The status panel is
    /// drawn later, when confirm resets the hint and calls BuildPlayerChoiceStatus.
    /// </summary>
    public void UpdatePlayerChoiceStatus(GameEvent.PlayerChoiceStatus game_event, bool bAnimateResolvingCard)
    {
        m_PlayerChoiceCount = game_event.choice_count;
        m_PlayerChoiceHint = game_event.choice_hint;

        int i;
        for (i = 0; i < m_PlayerChoiceCount; ++i)
        {
            m_PlayerChoiceInstanceID[i] = game_event.choice_player_instance_id[i];
            m_PlayerChoice[i] = game_event.player_choice[i];
        }
        for (; i < 6; ++i)
        {
            m_PlayerChoiceInstanceID[i] = 0;
            m_PlayerChoice[i] = 0;
        }

        // If not in the middle of a choice...
        if(m_SelectHint != 0)
        {
            return;
        }

        // The resolving card is found here as well, so that the status panel has its card when no
        // selection hint came first.
        if(m_ResolvingCard == null && m_WaterdeepGame != null)
        {
            UpdateAnimationLocators();

            SetResolvingCard(m_WaterdeepGame.GetLocatorResolvePosition(), bAnimateResolvingCard);
        }

        BuildPlayerChoiceStatus();
    }

    /// <summary>
    /// Shows the top panel with one agent icon per player and a smaller choice icon laid over it,
    /// and hides the bottom panel. Choice 0 normally shows the action's icon, 1 the decline icon,
    /// and anything else, including -1 (undecided), the question mark. ChooseAdventurer instead
    /// maps choices 1 to 4 to the adventurer types. Hints with no case, such as
    /// k_playerChoiceHint4Ffor10V, always show the question mark.
    /// </summary>
    void BuildPlayerChoiceStatus()
    {
        ResetTopContent();
        ResetBottomContent();

        if (m_PanelTop != null)
        {
            m_PanelTop.SetActive(true);
        }
        if (m_PanelBottom != null)
        {
            m_PanelBottom.SetActive(false);
        }

        bool success_override = true;

        for (int i = 0; i < m_PlayerChoiceCount; ++i)
        {
            int player_instance_id = m_PlayerChoiceInstanceID[i];
            int player_choice = m_PlayerChoice[i];

            // One undecided player is enough to keep the popup open after this rebuild.
            if(player_choice == -1)
            {
                success_override = false;
            }

            PlayerData player_interface = m_WaterdeepGame.GetPlayerInterfaceByInstanceID(player_instance_id);

            // A player missing from the game gets no icons, but that player's choice has already
            // counted toward success_override.
            if (player_interface == null)
            {
                continue;
            }

            WaterdeepResource agent = null;
            int faction_index = player_interface.GetFactionIndex();
            if ((faction_index >= 0) && (faction_index < m_PrefabPlayerIcons.Length))
            {
                GameObject agent_icon_prefab = m_PrefabPlayerIcons[faction_index];
                if (agent_icon_prefab != null)
                {
                    agent = AddContentButton(m_PanelTopContent, agent_icon_prefab, null, -1, false);
                }
            }

            GameObject choice_prefab = m_PrefabQuestion;
            Sprite overrideSprite = null;

            // What prefab should be used for this choice?
            switch (m_PlayerChoiceHint)
            {
                case k_playerChoiceHintUnknown:
                {
                    if(player_choice == 0) { choice_prefab = m_PrefabQuestion; }
                    else if(player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintGiveGold:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceGiveGold; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintGiveCleric:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceGiveCleric; overrideSprite = m_SpriteCubeCleric; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintGiveFighter:
                { 
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceGiveFighter; overrideSprite = m_SpriteCubeFighter; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintGiveRogue:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceGiveRogue; overrideSprite = m_SpriteCubeRogue; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintGiveWizard:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceGiveWizard; overrideSprite = m_SpriteCubeWizard; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintClericLost:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceCleric; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintFighterLost:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceFighter; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintRogueLost:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceRogue; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintWizardLost:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceWizard; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintDiscardQuest:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabResourceQuestCard; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintChooseAdventurer:
                {
                    if (player_choice == 1) { choice_prefab = m_PrefabResourceCleric; }
                    else if (player_choice == 2) { choice_prefab = m_PrefabResourceFighter; }
                    else if (player_choice == 3) { choice_prefab = m_PrefabResourceRogue; }
                    else if (player_choice == 4) { choice_prefab = m_PrefabResourceWizard; }
                } break;

                case k_playerChoiceHintTake4G1X:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabTake4G1X; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintTake1C1X:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabTake1C1X; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintTake2F1X:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabTake2F1X; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintTake2R1X:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabTake2R1X; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintTake1W1X:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabTake1W1X; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintPay4G1X:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabPay4G1X; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
                case k_playerChoiceHintPay2A1X:
                {
                    if (player_choice == 0) { choice_prefab = m_PrefabPay2A1X; }
                    else if (player_choice == 1) { choice_prefab = m_PrefabResourceNone; }
                } break;
            }

            // Add the choice to the panel...
            if (choice_prefab != null)
            {
                if (agent != null)
                {
                    // The choice icon is made a child of the agent icon at 0.75 scale, 25 units
                    // right and 25 down from its centre, so it sits as a badge. Without an agent
                    // icon, the choice icon goes straight into the top panel.
                    WaterdeepResource resource = AddContentButton(agent.gameObject, choice_prefab, overrideSprite, -1, false);
                    if (resource != null)
                    {
                        resource.SetTargetScale(0.75f);
                        resource.SetCurrentScale(0.75f);
                        resource.transform.localPosition = new Vector3(25, -25, 0);
                    }
                }
                else
                {
                    AddContentButton(m_PanelTopContent, choice_prefab, overrideSprite, -1, false);
                }
            }
        }

        // When every player has decided, which includes a count of 0, the exit timer starts with
        // the pause AdjustAnimationPauseTime returns for 1.0 and 3.0, and Update closes the popup
        // when it runs out. Otherwise a fixed 0.75 s pause blocks game updates and the popup stays
        // open. For example, choices [0, -1, 1] leave success_override false, giving 0.75 s.
        if(success_override)
        {
            m_bExitTimer = true;
            m_CountdownTimer = m_AnimationManager.AdjustAnimationPauseTime(1.0f, 3.0f);
        }
        else
        {
            m_CountdownTimer = 0.75f;
        }
    }
}
