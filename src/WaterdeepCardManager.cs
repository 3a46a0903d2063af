/*
 * Builds card GameObjects for instance IDs held by the native game library and moves cards into a
 * holding locator. CreateCardFromInstanceID reads a card's data from the native side and picks
 * generic frame and glow prefabs by card type. It loads the card-specific art prefab through the
 * ResourceManager found in Awake and merges that art into the frame. Each new card is either
 * recorded in the inherited master list or stripped of its input and audio components. Awake must
 * run before any card is created, because without a ResourceManager no art loads and creation
 * returns null.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using GameData;



/// <summary>
/// Awake fills m_ResourceManager and FindCardPrefabByName reads it. m_MasterCardList is inherited
/// from CardManager and is filled by CreateCardFromInstanceID.
/// </summary>
public class WaterdeepCardManager : CardManager
{

    // Card Prefabs
    [SerializeField]
    private GameObject m_PrefabCardQuest = null; // base quest card 
    [SerializeField]
    private GameObject m_PrefabCardQuestHalf = null; // half quest card (optional)
    [SerializeField]
    private GameObject m_PrefabCardIntrigue = null; // base intrigue card
    [SerializeField]
    private GameObject m_PrefabCardIntrigueHalf = null; // half intrigue card (optional)
    [SerializeField]
    private GameObject m_PrefabCardMandatoryQuest = null; // mandatory quest version of base quest card
    [SerializeField]
    private GameObject m_PrefabCardMandatoryQuestHalf = null; // half mandatory quest card (optional)
    [SerializeField]
    private GameObject m_PrefabCardBuilding = null; // base building card
    [SerializeField]
    private GameObject m_PrefabCardLord = null; // base lord card

    // Glow Prefabs
    [SerializeField]
    private GameObject m_PrefabGlowQuest = null; // base quest glow card
    [SerializeField]
    private GameObject m_PrefabGlowQuestHalf = null; // half quest glow card (optional)
    [SerializeField]
    private GameObject m_PrefabGlowIntrigue = null; // base intrigue glow card
    [SerializeField]
    private GameObject m_PrefabGlowIntrigueHalf = null; // half intrigue glow card (optional)
    [SerializeField]
    private GameObject m_PrefabGlowBuilding = null; // base building glow card
    [SerializeField]
    private GameObject m_PrefabGlowLord = null; // base lord glow card

    // Misc. Prefabs
    [SerializeField]
    private GameObject m_PrefabIconQuestBonusIndicator = null; // icon shown on quest cards that indicates the quest reward.
    [SerializeField]
    private GameObject m_PrefabDampenOverlay = null; // animatable object used to dampen the appearance of the card

    /// <summary>
    /// When this is unassigned, both limbo methods do nothing, and PlaceCardInCardLimbo returns
    /// false.
    /// </summary>
    [SerializeField]
    private WaterdeepAnimationLocator m_CardLimbo = null;   // special WaterdeepAnimationLocator used to temporarily place cards

    [SerializeField]
    private float m_DragCardScale = 1.0f;   // scale to use when dragging a card in expanded mode, pre-scale
    [SerializeField]
    private float m_DragCardTargetScale = 1.0f; // scale to use when dragging a card in expanded mode, post-scale

    /// <summary>
    /// Stays null if Awake finds no matching root object. In that case every prefab lookup returns
    /// null.
    /// </summary>
    ResourceManager m_ResourceManager = null;

    public float GetDragCardScale()
    {
        return m_DragCardScale;
    }

    public float GetDragCardTargetScale()
    {
        return m_DragCardTargetScale;
    }

    public GameObject GetDampenOverlayPrefab()
    {
        return m_PrefabDampenOverlay;
    }

    private void Awake()
    {
        // The leading slash limits the search to a root-level object with exactly this name.
        GameObject resourceManager = GameObject.Find("/ResourceManager - Startup");
        if (resourceManager != null)
        {
            m_ResourceManager = resourceManager.GetComponent<ResourceManager>();
        }
    }

    /// <summary>
    /// Builds the folder path by testing substrings in the order Quest, Intrigue, Buildings, Lord,
    /// and the first match wins. For example, "Lord_A" becomes "Cards/Lords/Lord_A", and a name
    /// that matches none of them goes directly under "Cards/". The tests are case-sensitive, so a
    /// name containing both "Quest" and "Lord" lands in the Quest folder.
    /// </summary>
    private GameObject FindCardPrefabByName(string prefabName)
    {
        if (m_ResourceManager == null)
        {
            return null;
        }

        string path;
        if (prefabName.Contains("Quest"))
        {
            path = "Cards/Quest/" + prefabName;
        }
        else if (prefabName.Contains("Intrigue"))
        {
            path = "Cards/Intrigue/" + prefabName;
        }
        else if (prefabName.Contains("Buildings"))
        {
            // The test looks for the plural "Buildings", so a name containing only "Building"
            // falls through to the plain "Cards/" path.
            path = "Cards/Buildings/" + prefabName;
        }
        else if (prefabName.Contains("Lord"))
        {
            path = "Cards/Lords/" + prefabName;
        }
        else
        {
            path = "Cards/" + prefabName;
        }

        return m_ResourceManager.LoadResource(path);
    }




    /// <summary>
    /// Returns the new card object. It returns null when the native data does not echo the
    /// requested ID or no art prefab loads. Passing false for bAddToMasterList creates an
    /// untracked, display-only copy.
    /// </summary>
    public override GameObject CreateCardFromInstanceID(int instanceID, bool bAddToMasterList = true)
    {
        GameObject card_prefab = null;
        WaterdeepCard card = null;
        
        // The 512-byte buffer must hold the marshalled CardData. It is pinned so the native call
        // can write through a raw pointer and the array cannot move before PtrToStructure reads it
        // back.
        byte[] resultData = new byte[512];
        GCHandle pinnedResultData = GCHandle.Alloc(resultData, GCHandleType.Pinned);
        System.IntPtr resultDataPtr = pinnedResultData.AddrOfPinnedObject();
        WaterdeepLib.GetInstanceData((int)GameList.Card, instanceID, resultDataPtr, 512);

        CardData card_data = (CardData)Marshal.PtrToStructure(resultDataPtr, typeof(CardData));

        // A matching card_instance_id is taken to mean the native side filled the buffer for this
        // ID. If it does not match, nothing is created and null is returned.
        if (card_data.card_instance_id == instanceID)
        {
            // determine the card type
            bool allowsHalfMode = false;
            GameObject baseCardPrefab = null;
            GameObject halfCardPrefab = null;
            GameObject baseGlowPrefab = null;
            GameObject halfGlowPrefab = null;
            // Picks the generic frame and glow prefabs for the card type. An unknown type leaves
            // all four null, so only the card-specific art prefab is used later.
            switch (card_data.card_type)
            {
                case (int)GameValue.CardType.Quest:
                {
                    allowsHalfMode = true; // determined on a card-by-card basis later in existing gameplay code
                    if (card_data.quest_type != (int)GameValue.QuestType.MandatoryQuest)
                    {
                        baseCardPrefab = m_PrefabCardQuest;
                        halfCardPrefab = m_PrefabCardQuestHalf;
                        baseGlowPrefab = m_PrefabGlowQuest;
                        halfGlowPrefab = m_PrefabGlowQuestHalf;
                    }
                    else
                    {
                        // Mandatory quests get their own frame prefabs but reuse the ordinary
                        // quest glow prefabs.
                        baseCardPrefab = m_PrefabCardMandatoryQuest;
                        halfCardPrefab = m_PrefabCardMandatoryQuestHalf;
                        baseGlowPrefab = m_PrefabGlowQuest;
                        halfGlowPrefab = m_PrefabGlowQuestHalf;
                    }
                    break;
                }

                case (int)GameValue.CardType.Intrigue:
                {
                    allowsHalfMode = true; // determined on a card-by-card basis later in existing gameplay code
                    baseCardPrefab = m_PrefabCardIntrigue;
                    halfCardPrefab = m_PrefabCardIntrigueHalf;
                    baseGlowPrefab = m_PrefabGlowIntrigue;
                    halfGlowPrefab = m_PrefabGlowIntrigueHalf;
                    break;
                }

                case (int)GameValue.CardType.Building:
                {
                    allowsHalfMode = false;
                    baseCardPrefab = m_PrefabCardBuilding;
                    baseGlowPrefab = m_PrefabGlowBuilding;
                    break;
                }

                case (int)GameValue.CardType.Lord:
                {
                    allowsHalfMode = false;
                    baseCardPrefab = m_PrefabCardLord;
                    baseGlowPrefab = m_PrefabGlowLord;
                    break;
                }
                default:
                {
                    break;
                }
            }

            // This platform setting overrides the per-type choice. When it is off, no half art,
            // half back or half glow is merged for any card.
            if (PlatformManager.s_instance.LoadHalfCards() == false)
            {
                allowsHalfMode = false;
            }

            // search for prefabs matching the required card art
            GameObject full_card_prefab = FindCardPrefabByName(card_data.scene_name);
            GameObject half_card_prefab = null;
            if (allowsHalfMode)
            {
                // Half art is looked up under the same name plus an _HH suffix, so "Quest_A"
                // resolves to "Cards/Quest/Quest_A_HH".
                half_card_prefab = FindCardPrefabByName(card_data.scene_name + "_HH");
            }

            // found matching prefab
            if (full_card_prefab != null)
            {
                // create the player card
                if (baseCardPrefab != null)
                {
                    // On this path the generic frame is instantiated and the specific art is
                    // merged into it; the art prefab itself is not instantiated.
                    card_prefab = WaterdeepCard.CreateFromPrefab(baseCardPrefab);   // create the card

                    if (card_prefab != null)
                    {
                        card = card_prefab.GetComponent<WaterdeepCard>();
                        if (card != null)
                        {
                            // merge in data from the card-specific prefab
                            GameObject full_card_prefab_cardBase = full_card_prefab.transform.Find("CardBase").gameObject;
                            card.MergeCardFrontFullFromPrefab(full_card_prefab_cardBase);

                            if (half_card_prefab != null)
                            {
                                // The half front uses the CardBase child of the _HH art prefab,
                                // which is loaded only when half mode survived the platform check.
                                GameObject half_card_prefab_cardBase = half_card_prefab.transform.Find("CardBase").gameObject;
                                card.MergeCardFrontHalfFromPrefab(half_card_prefab_cardBase);
                            }

                            if (allowsHalfMode)
                            {
                                if (halfCardPrefab != null)
                                {
                                    // The half card back comes from the Rotation/CardBack child of
                                    // the generic half frame, not from the card-specific art.
                                    GameObject halfCardPrefab_cardBack_cardBase = halfCardPrefab.transform.Find("Rotation/CardBack").gameObject;
                                    card.MergeCardBackHalfFromPrefab(halfCardPrefab_cardBack_cardBase);
                                }
                            }
                        }
                    }
                }

                // Reached when the type has no frame prefab or instantiating it failed. The art
                // prefab is then instantiated whole.
                if (card_prefab == null)
                {
                    // no match found, use card-specific prefab as is
                    card_prefab = WaterdeepCard.CreateFromPrefab(full_card_prefab);
                    card = card_prefab.GetComponent<WaterdeepCard>();
                }

                if (card_prefab != null)
                {
                    // The object name combines a fixed prefix with the card name from the native
                    // data.
                    card_prefab.name = "Card: " + card_data.card_name;
                    // Runs for both creation paths and uses the ID read back from the native
                    // buffer.
                    FinishCreateCard(card_prefab, card_data.card_instance_id);
                    if (card != null)
                    {
                        card.SetCardName(card_data.card_name);
                        card.SetCardType(card_data.card_type, card_data.quest_type, card_data.intrigue_type);

                        // add glow panels
                        if (baseGlowPrefab != null)
                        {
                            // Glow panels are added after creation, on both the frame path and the
                            // fallback path.
                            card.MergeCardGlowFullFromPrefab(baseGlowPrefab);
                        }

                        if (allowsHalfMode)
                        {
                            if (halfGlowPrefab != null)
                            {
                                card.MergeCardGlowHalfFromPrefab(halfGlowPrefab);
                            }
                        }

                        // add quest specific elements
                        if ((card_data.card_type == (int)GameValue.CardType.Quest) && (card_data.quest_type != (int)GameValue.QuestType.MandatoryQuest))
                        {
                            // The bonus icon goes only on non-mandatory quest cards, and only when
                            // its prefab is assigned.
                            if (m_PrefabIconQuestBonusIndicator != null)
                            {
                                card.CreateIconQuestBonusIndicator(m_PrefabIconQuestBonusIndicator);
                            }
                        }
                    }

                    if (bAddToMasterList == true)
                    {
                        // Tracked cards are keyed by instance ID. PlaceAllCardsInLimbo walks this
                        // collection.
                        m_MasterCardList.Add(instanceID, card_prefab);
                    }
                    else
                    {
                        // make the card non-interactive, we don't need those events and can save on some overhead
                        // by removing them
                        if (card_prefab.GetComponent<UnityEngine.EventSystems.EventTrigger>() != null)
                        {
                            // Untracked copies lose their EventTrigger and AudioSource, so they
                            // receive no pointer events and cannot play sound through those
                            // components.
                            Destroy(card_prefab.GetComponent<UnityEngine.EventSystems.EventTrigger>());
                        }
                        if (card_prefab.GetComponent<AudioSource>() != null)
                        {
                            Destroy(card_prefab.GetComponent<AudioSource>());
                        }

                        // unload all allocated resources
                        Resources.UnloadUnusedAssets();
                    }
                }
            }
        }

        // The buffer is unpinned after the ID check whether or not a card was built.
        pinnedResultData.Free();

        return card_prefab;
    }


    /// <summary>
    /// Returns true only when the limbo locator is set, the card is non-null and the card has an
    /// AnimateObject. The discard tray uses this to clear its lists before rebuilding them.
    /// </summary>
    public bool PlaceCardInCardLimbo(WaterdeepCard card)
    {
        if (m_CardLimbo != null  && card != null)
        {
            AnimateObject cardAnim = card.GetComponent<AnimateObject>();
            if (cardAnim != null)
            {
                // The same three flags are passed as in PlaceAllCardsInLimbo, so single and bulk
                // moves place cards the same way.
                m_CardLimbo.PlaceAnimateObject(cardAnim, true, true, false);
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Moves every tracked card that has an AnimateObject into limbo. The master list itself is not
    /// changed here.
    /// </summary>
    public void PlaceAllCardsInLimbo()
    {
        if (m_CardLimbo != null)
        {
            foreach (GameObject cardObject in m_MasterCardList.Values)
            {
                AnimateObject cardAnim = cardObject.GetComponent<AnimateObject>();
                if (cardAnim != null)
                {
                    m_CardLimbo.PlaceAnimateObject(cardAnim, true, true, false);
                }
            }
        }
    }

}
