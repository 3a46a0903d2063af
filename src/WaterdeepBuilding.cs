/*
 * Represents a placed building card on the board and keeps its on-screen pieces in step with game
 * state: the linked source card, the owner's faction icon, the purchase victory-point token, the
 * accumulated-resource count, the harbor state and an auxiliary resource tray. SetSourceCard links
 * a card and fills any unset UI references from it. SetBuildingInstanceID gives the building the
 * ID that its drag target, its animation locators and its selection hints are keyed on. Animation
 * ends copy the destination locator's scale and drag settings onto the building. A click brings
 * the source card back into view and magnifies it.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(WaterdeepAnimationLocator))]
[RequireComponent(typeof(DragTargetZone))]
public class WaterdeepBuilding : CardInPlay, IPointerClickHandler
{
    [SerializeField] private string m_BuildingName;
    /// <summary>
    /// Locator where workers are placed. It can come from the inspector or, when left unset, from
    /// the linked card, and when it is null AssignWorker uses the building's own locator.
    /// </summary>
    [SerializeField] WaterdeepAnimationLocator m_WorkerLocator;
    [SerializeField] GameObject m_WorkerSpaceGlow;
    [SerializeField] GameObject m_OwnerFactionIcon;
    [SerializeField] Image m_OwnerFactionImage;
    [SerializeField] GameObject m_PurchaseVP;
    [SerializeField] GameObject m_AccumulateResourceNode;
    [SerializeField] Text m_AccumulateResourceText;
    [SerializeField] GameObject m_NodeHarborOpen;
    [SerializeField] GameObject m_NodeHarborClosed;
    [SerializeField] GameObject m_NodeResourceIcon;
    [SerializeField] GameObject m_NodeResourceTray;
    /// <summary>
    /// The building's own locator, which is required on the same object and fetched in Awake. It is
    /// kept apart from m_WorkerLocator so cards and workers can be placed at different spots.
    /// </summary>
    WaterdeepAnimationLocator m_Locator;
    int m_OrderIndex = -1;           // used to sort buildings in a row, when necessary
    int m_OwnerInstanceID;
    /// <summary>
    /// A negative value hides the owner icon in SetOwner.
    /// </summary>
    int m_FactionIndex;
    Sprite m_FactionSprite;
    bool m_bDestroyed = false;
    /// <summary>
    /// Optional parent created between m_PurchaseVP and the token. It exists only when a connect
    /// prefab was supplied.
    /// </summary>
    GameObject m_PurchaseVPConnect;
    GameObject m_PurchaseVPToken;
    WaterdeepResourceTray m_AuxiliaryResourceTray;

    public GameObject GetPurchaseVPToken() { return m_PurchaseVPToken; }

    /// <summary>
    /// Moves the drag-selection override from the old card to the new one. The old card is reset to
    /// 0 before the base call replaces m_SourceCard, because after that call it can no longer be
    /// reached.
    /// </summary>
    public override void SetSourceCard(CardObject sourceCard)
    {
        if (m_SourceCard != null) {
            DragObject old_drag_object = m_SourceCard.GetComponent<DragObject>();
            if (old_drag_object != null) {
                old_drag_object.SetDragSelectionOverrideID(0);
            }
        }

        base.SetSourceCard(sourceCard);

        WaterdeepCard wdCard = sourceCard as WaterdeepCard;
        if (wdCard != null) {
            DragObject drag_object = sourceCard.GetComponent<DragObject>();
            if (drag_object != null) {
                // The instance ID is cut to 16 bits here, so a building ID of 65537 would be
                // stored as 1.
                drag_object.SetDragSelectionOverrideID((ushort)GetCardInPlayInstanceID());
            }

            // Each reference is taken from the card only when it is still unset, so references
            // already assigned on the building are kept.
            if (m_WorkerLocator == null) {
                m_WorkerLocator = wdCard.GetBuildingWorkerLocator();
            }
            if (m_WorkerSpaceGlow == null) {
                m_WorkerSpaceGlow = wdCard.GetBuildingWorkerSpaceGlow();
            }
            if (m_OwnerFactionIcon == null) {
                m_OwnerFactionIcon = wdCard.GetBuildingOwnerFactionIcon();
            }
            if (m_OwnerFactionImage == null) {
                m_OwnerFactionImage = wdCard.GetBuildingOwnerFactionImage();
            }
            if (m_PurchaseVP == null) {
                m_PurchaseVP = wdCard.GetPurchaseVP();
            }
            if (m_AccumulateResourceNode == null) {
                m_AccumulateResourceNode = wdCard.GetBuildingAccumulateResourceNode();
            }
            if (m_AccumulateResourceText == null) {
                m_AccumulateResourceText = wdCard.GetBuildingAccumulateResourceText();
            }
            // The card has no harbor nodes, so the building's own stay for SetWaterdeepHarbor.
            if (m_NodeResourceIcon == null) {
                m_NodeResourceIcon = wdCard.GetBuildingNodeResourceIcon();
            }
            if (m_NodeResourceTray == null) {
                m_NodeResourceTray = wdCard.GetBuildingNodeResourceTray();
            }
        } else {
            // A null or non-Waterdeep card clears the card-derived references, including the
            // harbor nodes, so SetWaterdeepHarbor then does nothing. m_WorkerSpaceGlow is not
            // cleared here.
            m_WorkerLocator = null;
            m_OwnerFactionIcon = null;
            m_OwnerFactionImage = null;
            m_PurchaseVP = null;
            m_AccumulateResourceNode = null;
            m_AccumulateResourceText = null;
            m_NodeHarborOpen = null;
            m_NodeHarborClosed = null;
            m_NodeResourceIcon = null;
            m_NodeResourceTray = null;
        }
    }

    void Awake()
    {
        m_Locator = GetComponent<WaterdeepAnimationLocator>();
        AnimateObject animate_object = GetComponent<AnimateObject>();
        if (animate_object != null) {
            animate_object.AddOnEndAnimationCallback(EndAnimationCallback);
        }

        // Starts every building with the harbor-open node shown and the closed node hidden.
        SetWaterdeepHarbor(true);
    }

    public string GetBuildingName()                        { return m_BuildingName; }

    public WaterdeepAnimationLocator GetWorkerLocator()     { return m_WorkerLocator; }

    public void SetBuildingName(string building_name)      { m_BuildingName = building_name; }

    public int GetBuildingInstanceID()                      { return GetCardInPlayInstanceID(); }
    /// <summary>
    /// The same ID keys the drag target and the animation locators in RebuildAnimationManager, and
    /// that method skips an ID of 0. The cast to ushort wraps values above 65535.
    /// </summary>
    public void SetBuildingInstanceID(int instanceID)
    {
        SetCardInPlayInstanceID(instanceID);

        // the instanceID of the building is used as the instance ID of the corresponding DragTargetZone
        DragTargetZone drag_target_zone = GetComponent<DragTargetZone>();
        if (drag_target_zone != null) {
            drag_target_zone.SetDragTargetInstanceID((ushort)instanceID);
        }
    }

    public void SetOwner(int ownerInstanceID, int factionIndex, Sprite factionSprite)
    {
        m_OwnerInstanceID = ownerInstanceID;
        m_FactionIndex = factionIndex;
        m_FactionSprite = factionSprite;

        if (m_OwnerFactionIcon != null) {
            // The icon is shown for any faction index of 0 or more.
            m_OwnerFactionIcon.SetActive(m_FactionIndex >= 0);
        }
        // A null sprite leaves the previous sprite in place and does not clear it.
        if (m_OwnerFactionImage != null && m_FactionSprite != null) {
            m_OwnerFactionImage.sprite = m_FactionSprite;
        }
    }

    public int GetOrderIndex()                              { return m_OrderIndex; }
    public void SetOrderIndex(int orderIndex)               { m_OrderIndex = orderIndex; }

    public bool IsDestroyed()                               { return m_bDestroyed; }
    public void SetIsDestroyed(bool bDestroyed)             { m_bDestroyed = bDestroyed; }

    /// <summary>
    /// A count of 0 destroys the token and the connector. Any other count, including a negative
    /// one, creates the token once and then updates its displayed number.
    /// </summary>
    public void SetPurchaseVPCount(int vpCount, GameObject prefabVPConnect, GameObject prefabVPToken)
    {
        if (vpCount == 0) {
            if (m_PurchaseVPToken != null)  {
                Destroy(m_PurchaseVPToken);
                m_PurchaseVPToken = null;
            }

            if (m_PurchaseVPConnect != null) {
                Destroy(m_PurchaseVPConnect);
                m_PurchaseVPConnect = null;
            }

            return;
        }

        if (m_PurchaseVPToken == null) {
            // Nothing is created when the anchor node or the token prefab is missing. Later calls
            // will try again because m_PurchaseVPToken stays null.
            if (prefabVPToken == null || m_PurchaseVP == null) { return; }

            m_PurchaseVPToken = GameObject.Instantiate(prefabVPToken) as GameObject;
            if (m_PurchaseVPToken == null) { return; }

            if (prefabVPConnect) {
                m_PurchaseVPConnect = GameObject.Instantiate(prefabVPConnect) as GameObject;
                m_PurchaseVPConnect.transform.SetParent(m_PurchaseVP.transform, false);
                m_PurchaseVPToken.transform.SetParent(m_PurchaseVPConnect.transform, false);
                // With a connector the token sits at the connector's origin. Without one it is
                // offset from the anchor and its current and target scale are both set to 2.
                m_PurchaseVPToken.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
            } else {
                m_PurchaseVPToken.transform.SetParent(m_PurchaseVP.transform, false);
                m_PurchaseVPToken.transform.localPosition = new Vector3(215.0f, -215.0f, 0.0f);
                AnimateObject animate_object = m_PurchaseVPToken.GetComponent<AnimateObject>();
                if (animate_object != null) {
                    animate_object.SetTargetScale(2.0f);
                    animate_object.SetCurrentScale(2.0f);
                }
            }
        }

        WaterdeepResource resource = m_PurchaseVPToken.GetComponent<WaterdeepResource>();
        if (resource != null) {
            resource.ActivateHighlight(false);
            resource.SetDisplayCount(vpCount);
        }
    }

    /// <summary>
    /// A count of 0 or less hides both the node and the text. The text is still written, so it is
    /// already correct when a positive count shows it again.
    /// </summary>
    public void SetAccumulateResourceCount(int resourceCount)
    {
        if (m_AccumulateResourceNode != null) {
            m_AccumulateResourceNode.SetActive(resourceCount > 0);
        }

        if (m_AccumulateResourceText != null) {
            m_AccumulateResourceText.text = resourceCount.ToString();
            m_AccumulateResourceText.gameObject.SetActive(resourceCount > 0);
        }
    }

    public void SetWaterdeepHarbor(bool bHarborOpen)
    {
        if (m_NodeHarborOpen != null)   { m_NodeHarborOpen.SetActive(bHarborOpen); }
        if (m_NodeHarborClosed != null) { m_NodeHarborClosed.SetActive(!bHarborOpen); }
    }

    public void ShowAuxiliaryResourceIcon(bool bShowIcon)
    {
        if (m_NodeResourceIcon) {
            m_NodeResourceIcon.SetActive(bShowIcon);
        }
    }

    /// <summary>
    /// The tray is created only on the first call and reused afterwards, so later calls only
    /// re-show it. A null prefab is ignored only while no tray exists yet.
    /// </summary>
    public void ShowAuxiliaryResourceTray(GameObject trayPrefab)
    {
        if (m_AuxiliaryResourceTray == null) {
            if (trayPrefab == null) { return; }

            Vector3 local_pos = Vector3.zero;
            GameObject node = m_NodeResourceTray;
            // Without a tray node the tray goes under the building itself, shifted -330 on x.
            if (node == null) {
                node = gameObject;
                local_pos.x = -330.0f;
            }

            GameObject tray_object = Instantiate(trayPrefab);
            tray_object.transform.SetParent(node.transform, false);
            tray_object.transform.localPosition = local_pos;
            tray_object.transform.localScale = Vector3.one;
            m_AuxiliaryResourceTray = tray_object.GetComponent<WaterdeepResourceTray>();
        }

        m_AuxiliaryResourceTray.gameObject.SetActive(true);
    }

    public void HideAuxiliaryResourceTray()
    {
        if (m_AuxiliaryResourceTray != null) {
            m_AuxiliaryResourceTray.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing until ShowAuxiliaryResourceTray has created the tray. Counts set before that
    /// are not kept.
    /// </summary>
    public void SetAuxiliaryResourceCounts(short[] resource_counts)
    {
        if (m_AuxiliaryResourceTray != null) {
            m_AuxiliaryResourceTray.SetResourceCounts(resource_counts);
        }
    }

    public void RebuildAnimationManager(AnimationManager animation_manager)
    {
        // An ID of 0 is treated as unassigned, so no locator is registered for it.
        if (GetBuildingInstanceID() == 0 || animation_manager == null) { return; }

        if (m_Locator != null) {
            animation_manager.SetAnimationLocator(AnimationInstructions.LocatorID.CARD_IN_PLAY,
                            GetBuildingInstanceID(), m_Locator);

            // AUX_CARD_IN_PLAY is first pointed at the building's own locator. When a worker
            // locator exists it is set again just below, so the worker locator is the last one
            // given for that ID.
            animation_manager.SetAnimationLocator(AnimationInstructions.LocatorID.AUX_CARD_IN_PLAY,
                            GetBuildingInstanceID(), m_Locator);
        }
        if (m_WorkerLocator != null) {
            animation_manager.SetAnimationLocator(AnimationInstructions.LocatorID.AUX_CARD_IN_PLAY,
                            GetBuildingInstanceID(), m_WorkerLocator);
        }
    }

    /// <summary>
    /// Registered in Awake on the building's own AnimateObject. It runs only when the destination
    /// is a WaterdeepAnimationLocator.
    /// </summary>
    void EndAnimationCallback(AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator)
    {
        WaterdeepAnimationLocator wd_locator = destinationLocator as WaterdeepAnimationLocator;
        if (wd_locator != null) {
            float display_scale = wd_locator.GetCardDisplayScale();
            // A negative display scale leaves the current scale untouched. Otherwise current and
            // target scale are both set to it.
            if (display_scale >= 0.0f) {
                AnimateObject animate_object = GetComponent<AnimateObject>();
                if (animate_object != null) {
                    animate_object.SetCurrentScale(display_scale);
                    animate_object.SetTargetScale(display_scale);
                }
            }

            // Copies the destination's layer and drag-intercept settings onto this building's
            // locator, so drag behaviour follows the place where the building ended up.
            WaterdeepAnimationLocator animation_locator = GetComponent<WaterdeepAnimationLocator>();
            if (animation_locator != null) {
                animation_locator.SetOverrideAnimationLayer(wd_locator.GetOverrideAnimationLayer());
                animation_locator.SetInterceptHorizontalCardDrag(wd_locator.InterceptHorizontalCardDrag());
                animation_locator.SetInterceptVerticalCardDrag(wd_locator.InterceptVerticalCardDrag());
                animation_locator.SetCardDragType(wd_locator.GetCardDragType());
            }
        }
    }

    /// <summary>
    /// Walks the selection hints in order. The first one found in the drag mapping decides between
    /// showing the worker-space glow and tinting the source card, and then the method returns. When
    /// no hint matches, the glow is turned off.
    /// </summary>
    public override void UpdateSelectionState(bool bHighlight)
    {
        if (m_SourceCard != null && bHighlight) {
            DragObject drag_object = m_SourceCard.GetComponent<DragObject>();
            if (drag_object != null) {
                drag_object.SetDragSelectionOverrideID((ushort)GetCardInPlayInstanceID());
            }
        }

        List<ushort> selection_hints = GameOptions.GetSelectionHints((ushort)GetCardInPlayInstanceID());
        foreach (ushort selection_hint in selection_hints) {
            // A MANIPULATE_AGENT hint is skipped only when the game object and its DragManager are
            // found and no drag is in progress. For example, hints [MANIPULATE_AGENT, X] with no
            // drag going on are decided by X.
            if (selection_hint == SelectionHint.MANIPULATE_AGENT) {
                GameObject game = GameObject.Find("/WaterdeepGame");
                if (game != null) {
                    DragManager drag_manager = game.GetComponent<DragManager>();
                    if (drag_manager != null) {
                        if (drag_manager.IsDraggingObject() == false) {
                            continue;
                        }
                    }
                }
            }

            for (int i = 0; i < InterfaceSelectionHints.m_DragSelectionHintMapping.Length; ++i) {
                if (InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_SelectionHint == selection_hint) {
                    if (InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_bUseWorkerSpaceGlow) {
                        if (m_WorkerSpaceGlow != null && !m_WorkerSpaceGlow.activeSelf) {
                            m_WorkerSpaceGlow.SetActive(true);
                        }
                    } else {
                        if (m_WorkerSpaceGlow != null && m_WorkerSpaceGlow.activeSelf) {
                            m_WorkerSpaceGlow.SetActive(false);
                        }
                        // The card is made selectable only when highlighting is requested. The
                        // glow is switched off either way.
                        if (m_SourceCard != null && bHighlight) {
                            m_SourceCard.SetSelectable(true, InterfaceSelectionHints.m_DragSelectionHintMapping[i].m_HighlightColor);
                        }
                    }
                    return;
                }
            }
        }
        if (m_WorkerSpaceGlow != null && m_WorkerSpaceGlow.activeSelf) {
            m_WorkerSpaceGlow.SetActive(false);
        }
    }

    /// <summary>
    /// A null worker or a worker without an AnimateObject is ignored. The worker locator is
    /// preferred and the building's own locator is the fallback.
    /// </summary>
    public void AssignWorker(WaterdeepWorker worker)
    {
        if (worker == null) { return; }

        AnimateObject worker_animate_object = worker.GetComponent<AnimateObject>();
        if (worker_animate_object == null) { return; }

        if (m_WorkerLocator != null) {
            m_WorkerLocator.PlaceAnimateObject(worker_animate_object, true, true, false);
        } else if (m_Locator != null) {
            m_Locator.PlaceAnimateObject(worker_animate_object, true, true, false);
        }
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        MagnifySourceCard();
    }

    /// <summary>
    /// Uses the linked card when there is one. Otherwise it looks the card up by the source-card
    /// instance ID and links it, so later calls find it directly.
    /// </summary>
    public void MagnifySourceCard()
    {
        GameObject cards = GameObject.Find("/Waterdeep Card Manager");
        if (cards == null) { return; }

        WaterdeepCardManager card_manager = cards.GetComponent<WaterdeepCardManager>();
        if (card_manager == null) { return; }

        WaterdeepCard wd_card = GetSourceCard() as WaterdeepCard;
        GameObject card_object = null;
        if (wd_card != null) {
            card_object = wd_card.gameObject;
        } else {
            card_object = card_manager.GetCardFromInstanceID(GetSourceCardInstanceID(), true);
            if (card_object != null) {
                wd_card = card_object.GetComponent<WaterdeepCard>();
                SetSourceCard(wd_card);
                DragObject drag_object = card_object.GetComponent<DragObject>();
                if (drag_object != null) {
                    drag_object.SetDragSelectionOverrideID((ushort)GetCardInPlayInstanceID());
                }
            }
        }

        // A card that is already active in the hierarchy is left alone and not placed or magnified
        // again.
        if (card_object == null || card_object.activeInHierarchy) { return; }

        WaterdeepAnimationLocator animation_locator = GetComponent<WaterdeepAnimationLocator>();
        if (animation_locator == null) { return; }

        card_object.SetActive(true);
        // The card is activated before it is placed on the building's locator, so it starts from
        // the building's spot before Magnify runs.
        animation_locator.PlaceAnimateObject(card_object.GetComponent<AnimateObject>(), true, true, true);

        wd_card.Magnify(false, false);
    }
}
