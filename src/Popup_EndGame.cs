/*
 * Runs the end-of-game popup. PopulateBreakdown reads each player's final state and score from the
 * native game library through one pinned 256-byte buffer, fills one breakdown column per player
 * (the column is chosen by faction), and collects winners, lowest scorers and the highest and
 * lowest quest-only scorers. Unless the game was forfeited or the caller jumps straight to the
 * breakdown, one tally card is created per player and the cards play one after another:
 * TallyCardComplete starts the next card until all have run, and then the breakdown can be shown.
 * In online games, Update keeps asking the network for rating results until they arrive. Leaving
 * through the game-over or rematch button records achievements, updates local profile win and loss
 * counts when offline, and returns to the front-end screens. Init must run before
 * StartEndGameSequence, because population adds to the lists Init creates.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using UnityEngine;
using UnityEngine.UI;

public class Popup_EndGame : PopupBase
{
    /// <summary>
    /// Size in bytes of every scratch buffer handed to the native library. The same buffer is
    /// reused for the player state, the score state and the network result data, so each struct is
    /// copied out before the next call overwrites it.
    /// </summary>
    public const int k_maxDataSize = 256;

    /// <summary>
    /// Handed to the card manager's magnify manager as the override layer object by
    /// SetMagnifyOverride. m_magnifyPanel is passed as the override panel only while the override
    /// is on.
    /// </summary>
    public GameObject m_magnifyUI;
    public GameObject m_magnifyPanel;

    /// <summary>
    /// One column of the breakdown screen. The visible fields are UI references assigned in the
    /// inspector. The hidden fields are filled by PopulateBreakdown and read later by the tally
    /// ordering, the rating matcher, the profile update and HandleAchievements.
    /// </summary>
    [Serializable]
    public struct PlayerScoreBreakdown
    {
        public GameObject baseNode;

        public Text name;
        public Avatar_UI avatar;

        public Text finalVp;

        public Text numQuests;
        public Text questsVp;

        public Text gold;
        public Text goldVp;

        public Text adventurers;
        public Text adventurersVp;

        public GameObject corruptionBase;
        public Text corruption;
        public Text corruptionVp;

        public Text lordVp;
        public Image lordImage;
        public WaterdeepAnimationLocator m_lordAnimationLocator;

        public Button m_lordMagnifyButton;

        /// <summary>
        /// Set only when a lord card object was created for this column. MagnifyLord checks it for
        /// null before magnifying.
        /// </summary>
        [HideInInspector]
        public WaterdeepCard m_lordCard;

        public GameObject ratingBase;
        public Text oldRating;
        public Text newRating;
        public GameObject ratingUpArrow;
        public GameObject ratingDownArrow;
        public GameObject ratingNoChangeArrow;

        /// <summary>
        /// Zero marks the column as unused. GetNextBreakDownNode skips zero entries, and
        /// UpdatePlayerRating compares this value with the network userID to place ratings.
        /// </summary>
        [HideInInspector]
        public int playerID;
        [HideInInspector]
        public GamePlayerScoreState scoreState;
        [HideInInspector]
        public int coinTotal;
        [HideInInspector]
        public int advTotal;
        [HideInInspector]
        public int corruptionTotal;
        /// <summary>
        /// One-based lord number. m_lordIcons is indexed with it minus one, and the achievement
        /// code uses it directly as a bit position.
        /// </summary>
        [HideInInspector]
        public int lordIndexOneBased;
        [HideInInspector]
        public int completedQuests;
        /// <summary>
        /// Copied from the score state's took_corruption. Only a value of zero qualifies for the
        /// no-corruption win achievement.
        /// </summary>
        [HideInInspector]
        public int tookCorruption;
    }
    [Header("Score BreakDown Nodes")]
    public GameObject m_breakdownBase;
    /// <summary>
    /// Indexed by the player's faction value, so the array needs an entry for every faction value
    /// the library can return.
    /// </summary>
    public PlayerScoreBreakdown[] m_breakdownNodes;

    public GameObject m_rematchButton;
    public GameObject m_backButton;

    [Header("Score Tally Nodes")]
    public GameObject m_scoreTallyBase;
    public GameObject m_tallyTopRowNode;
    public GameObject m_tallyBottomRowNode;
    public GameObject m_scoreCardPrefab;

    public GameObject m_skipButton;
    public GameObject m_nextButton;

    public Sprite[] m_lordImages;
    public Sprite[] m_lordIcons;
    public Sprite[] m_factionImages;

    public Color questColorArcana;
    public Color questColorCommerce;
    public Color questColorPiety;
    public Color questColorSkullduggery;
    public Color questColorWarfare;

    public AudioSettingsHandler m_audio;
    public AudioSource m_tickClip;

    /// <summary>
    /// Library index of the local player, compared against the ID lists.
    /// m_localPlayerBreakdownIndex is the column (faction) holding that player's data for
    /// HandleAchievements.
    /// </summary>
    private int m_LocalPlayerIndex;
    private int m_localPlayerBreakdownIndex;

    /// <summary>
    /// Incremented once per player visited during population and not reset anywhere in this class.
    /// It decides the tally row layout, the profile win/loss bucket and the four-plus-player
    /// achievement checks.
    /// </summary>
    private int m_numPlayers;

    /// <summary>
    /// Position in m_scoreTallyNodes of the card that is currently animating. StartEndGameSequence
    /// sets it to zero and TallyCardComplete advances it.
    /// </summary>
    private int m_scoreTallyCurrentIndex;

    private bool m_bLocalPlayerWon;
    private bool m_bHasPlayerRatings;
    private bool m_bUseCorruption;
    private bool m_bEndGameHasStarted;
    private bool m_bForfeit;

    /// <summary>
    /// Each of these lists holds library player indices. Winners have the highest total VP, with
    /// ties broken by the higher gold tiebreaker. The lowest list mirrors this, with ties broken by
    /// the lower gold tiebreaker. The two starting-score lists track the highest and lowest
    /// quest-only VP. Exact ties keep every tied player.
    /// </summary>
    private List<int> m_winnerIDs;
    private List<int> m_lowestScoreIDs;
    private List<int> m_lowestStartingScoreIDs;
    private List<int> m_highestStartingScoreIDs;
    /// <summary>
    /// Tally cards in order of occupied breakdown columns, not in player visit order.
    /// </summary>
    private List<UIP_EndGameScoreTallyCard> m_scoreTallyNodes;

    private WaterdeepCardManager m_cardManager;

    //-------------------------------------------------------------------------
    public void Init()
    {
        // Resets the flag so Update resumes polling for ratings. Calling Init again replaces all
        // lists and discards earlier entries.
        m_bHasPlayerRatings = false;
        m_winnerIDs = new List<int>();
        m_lowestScoreIDs = new List<int>();
        m_lowestStartingScoreIDs = new List<int>();
        m_highestStartingScoreIDs = new List<int>();
        m_scoreTallyNodes = new List<UIP_EndGameScoreTallyCard>();
    }

    //-------------------------------------------------------------------------
    private void Update()
    {
        //keep trying to update till we get a response
        if (!m_bHasPlayerRatings)
        {
            // Offline, this call sets the flag at once. Online, the flag stays false while the
            // network call fails, so every frame pins a fresh buffer and asks again.
            UpdatePlayerRating();
        }
    }

    //-------------------------------------------------------------------------
    public void SetForfeit(bool bLocalPlayerWon)
    {
        // Must be called before StartEndGameSequence. PopulateBreakdown then keeps this won flag
        // instead of working it out from m_winnerIDs, and the sequence opens the breakdown
        // directly.
        m_bForfeit = true;
        m_bLocalPlayerWon = bLocalPlayerWon;
    }

    //-------------------------------------------------------------------------
    public void StartEndGameSequence(WaterdeepCardManager cardManager, bool bJumpToBreakdown = false)
    {
        // Stored first because SetMagnifyOverride and the lord card creation inside
        // PopulateBreakdown both use the card manager.
        m_cardManager = cardManager;

        SetMagnifyOverride(true);

        // Sets m_numPlayers and the column playerIDs, which the tally card loop below depends on.
        PopulateBreakdown();

        m_bEndGameHasStarted = true;

        // The second row is used only from four players up. With fewer players, every card goes
        // into the top row even though bOnBottomRow still flips.
        m_tallyBottomRowNode.SetActive(m_numPlayers >= 4);

        var useBottomRow = m_numPlayers >= 4;
        // Cards alternate between the rows. With five players they go top, bottom, top, bottom,
        // top, which gives three cards on top and two below.
        var bOnBottomRow = false;
        var lastTargetIndex = -1;

        if (!bJumpToBreakdown)
        {
            for (int i = 0; i < m_numPlayers; ++i)
            {
                var node = Instantiate(m_scoreCardPrefab);
                node.transform.SetParent(useBottomRow && bOnBottomRow ? m_tallyBottomRowNode.transform : m_tallyTopRowNode.transform);
                node.transform.localScale = Vector3.one;

                var tallyCard = node.GetComponent<UIP_EndGameScoreTallyCard>();

                // Starting from -1, each card takes the next occupied column after the previous
                // card's column.
                lastTargetIndex = GetNextBreakDownNode(lastTargetIndex);

                // The card receives this popup and its column index. TallyCardComplete is what
                // starts the card after it.
                tallyCard.Init(this, lastTargetIndex, m_tickClip);

                m_scoreTallyNodes.Add(tallyCard);

                bOnBottomRow = !bOnBottomRow;
            }
        }

        //go directly to breakdown screen if we forfeit
        if (m_bForfeit || bJumpToBreakdown)
        {
            // With bJumpToBreakdown, no tally cards exist. After a forfeit, the cards are still
            // created but never started.
            ShowBreakdown();
        }
        else
        {
            ShowTally();

            m_scoreTallyCurrentIndex = 0;
            // Only the first card is started here. Each later card starts from TallyCardComplete.
            m_scoreTallyNodes[m_scoreTallyCurrentIndex].StartSequence();
        }
    }

    //-------------------------------------------------------------------------
    public bool GetEndGameHasStarted()
    {
        return m_bEndGameHasStarted;
    }

    //-------------------------------------------------------------------------
    public void ShowBreakdown()
    {
        // Rematch is offered only in online games. Skip is swapped for Next, which takes
        // OnGameOverButtonPressed down its exit path.
        m_breakdownBase.SetActive(true);
        m_scoreTallyBase.SetActive(false);

        m_rematchButton.SetActive(WaterdeepLib.GetIsOnlineGame());
        m_backButton.SetActive(true);

        m_skipButton.SetActive(false);
        m_nextButton.SetActive(true);
    }

    //-------------------------------------------------------------------------
    public void ShowTally()
    {
        // Leaves the Skip and Next buttons as they were. The tally code switches them when the
        // sequence ends.
        m_breakdownBase.SetActive(false);
        m_scoreTallyBase.SetActive(true);

        m_rematchButton.SetActive(false);
        m_backButton.SetActive(false);
    }

    //-------------------------------------------------------------------------
    public void TallyCardComplete()
    {
        // With three cards, the third completion makes the index 3, which is not less than Count.
        // All cards then show their end state, the music plays and Skip is replaced by Next.
        m_scoreTallyCurrentIndex++;

        if (m_scoreTallyCurrentIndex >= m_scoreTallyNodes.Count)
        {
            for (int i = 0; i < m_scoreTallyNodes.Count; ++i)
            {
                m_scoreTallyNodes[i].ShowEnd();
            }

            // The won flag comes either from PopulateBreakdown or, after a forfeit, from
            // SetForfeit.
            m_audio.PlayEndGameMusic(m_bLocalPlayerWon);

            m_skipButton.SetActive(false);
            m_nextButton.SetActive(true);
        }
        else
        {
            m_scoreTallyNodes[m_scoreTallyCurrentIndex].StartSequence();
        }
    }

    //-------------------------------------------------------------------------
    public bool GetUseCorruption()
    {
        return m_bUseCorruption;
    }

    //-------------------------------------------------------------------------
    public Color GetMaxQuestColor(int questType)
    {
        // Quest types 0 to 4 map to the five colours in declaration order. Any other value falls
        // back to the Arcana colour.
        switch (questType)
        {
            case 0: return questColorArcana;
            case 1: return questColorCommerce;
            case 2: return questColorPiety;
            case 3: return questColorSkullduggery;
            case 4: return questColorWarfare;
        }
        return questColorArcana;
    }

    //-------------------------------------------------------------------------
    public void SetMagnifyOverride(bool bUseOverride)
    {
        // The layer object is set in both modes. The panel is cleared to null when the override is
        // turned off.
        m_cardManager.GetMagnifyManager().SetOverrideLayerObject(m_magnifyUI);
        m_cardManager.GetMagnifyManager().SetUseOverrideLayer(bUseOverride);
        m_cardManager.GetMagnifyManager().SetOverridePanelObject(bUseOverride ? m_magnifyPanel : null);
    }

    //-------------------------------------------------------------------------
    public void PopulateBreakdown()
    {
        // The buffer is pinned so the native library can write to a fixed address. The handle is
        // freed at the end of this method.
        byte[] managedPlayerStateData = new byte[k_maxDataSize];
        GCHandle playerStateData = GCHandle.Alloc(managedPlayerStateData, GCHandleType.Pinned);
        IntPtr playerStateDataPtr = playerStateData.AddrOfPinnedObject();

        //temp data, we'll set it later
        for (int i = 0; i < m_breakdownNodes.Length; ++i)
        {
            // Every column starts hidden and unused. Only columns reached by the player loop below
            // are shown again.
            m_breakdownNodes[i].baseNode.SetActive(false);
            m_breakdownNodes[i].playerID = 0;
        }

        // The local player's state is read before the loop, so the loop always handles the local
        // player first.
        m_LocalPlayerIndex = WaterdeepLib.GetLocalPlayerIndex();
        int currPlayerIndex = m_LocalPlayerIndex;

        WaterdeepLib.GetGamePlayerState(m_LocalPlayerIndex, playerStateDataPtr, k_maxDataSize);
        GamePlayerState localPlayerState = (GamePlayerState)Marshal.PtrToStructure(playerStateDataPtr, typeof(GamePlayerState));

        WaterdeepLib.GetGamePlayerScoreState(m_LocalPlayerIndex, playerStateDataPtr, k_maxDataSize);
        GamePlayerScoreState localPlayerScoreState = (GamePlayerScoreState)Marshal.PtrToStructure(playerStateDataPtr, typeof(GamePlayerScoreState));

        var gameParamPtr = WaterdeepLib.GetGameParameters();
        GameParameters gameParams = (GameParameters)Marshal.PtrToStructure(gameParamPtr, typeof(GameParameters));
        // The bit with value 8 in gameType turns on the corruption columns and the
        // corruption-based achievement.
        m_bUseCorruption = (gameParams.gameType & 8) != 0;

        // The local player's column is its faction, the same rule the loop uses for every player.
        m_localPlayerBreakdownIndex = localPlayerState.playerFaction;

        int loopCount = 0;
        // Sentinel values. Any real score inside these bounds replaces them on the first player
        // visited.
        int maxVp = -1000;
        int maxGold = -1000;
        int minVp = 1000;
        int minGold = 1000;
        int maxScoreNoCorruption = -1000;
        int minScoreNoCorruption = 1000;
        // Visits the local player, then opponents 1, 2, 3 and so on from
        // GetLocalOpponentPlayerIndex, until that call returns 0.
        while (true)
        {
            m_numPlayers++;

            // The column is picked by faction, not by visit order, so the column layout does not
            // follow player order.
            var grandColumnIndex = localPlayerState.playerFaction;

            m_breakdownNodes[grandColumnIndex].playerID = currPlayerIndex;
            m_breakdownNodes[grandColumnIndex].baseNode.SetActive(true);
            m_breakdownNodes[grandColumnIndex].name.text = localPlayerState.displayName;
            m_breakdownNodes[grandColumnIndex].avatar.SetAvatar(localPlayerState.playerAvatar);

            m_breakdownNodes[grandColumnIndex].finalVp.text = localPlayerScoreState.total_vp.ToString();
            m_breakdownNodes[grandColumnIndex].numQuests.text = localPlayerState.cardCountCompletedQuests.ToString();
            // Quest VP is the part of the total left after removing the adventurer, gold,
            // corruption and lord parts. For example, a total of 120 with 20, 5, -4 and 16 gives
            // 120 - 37 = 83.
            int questVp = localPlayerScoreState.total_vp - (localPlayerScoreState.vp_from_adventurers + localPlayerScoreState.vp_from_gold + localPlayerScoreState.vp_from_corruption + localPlayerScoreState.vp_from_lord);
            m_breakdownNodes[grandColumnIndex].questsVp.text = questVp.ToString();

            m_breakdownNodes[grandColumnIndex].gold.text = localPlayerState.resourceCountGold.ToString();
            m_breakdownNodes[grandColumnIndex].goldVp.text = localPlayerScoreState.vp_from_gold.ToString();

            // The displayed adventurer count is the sum of the four adventurer kinds.
            int totalAdvs = localPlayerState.resourceCountCleric + localPlayerState.resourceCountFighter + localPlayerState.resourceCountRogue + localPlayerState.resourceCountWizard;
            m_breakdownNodes[grandColumnIndex].adventurers.text = totalAdvs.ToString();
            m_breakdownNodes[grandColumnIndex].adventurersVp.text = localPlayerScoreState.vp_from_adventurers.ToString();

            // The magnify button stays disabled unless a lord card object is created below.
            m_breakdownNodes[grandColumnIndex].m_lordMagnifyButton.interactable = false;
            var lordCardID = WaterdeepLib.GetGamePlayerLordCard(currPlayerIndex);
            // A lord card ID of zero means no card, so no card object is created and m_lordCard
            // keeps its previous value.
            if (lordCardID != 0)
            {
                var lordCardObject = m_cardManager.CreateCardFromInstanceID(lordCardID, false);
                if (lordCardObject != null)
                {
                    var lordCard = lordCardObject.GetComponent<WaterdeepCard>();

                    if( lordCard != null)
                    {
                        m_breakdownNodes[grandColumnIndex].m_lordCard = lordCard;
                        m_breakdownNodes[grandColumnIndex].m_lordMagnifyButton.interactable = true;

                        // start active
                        lordCardObject.SetActive(true);

                        // move to anchor
                        m_breakdownNodes[grandColumnIndex].m_lordAnimationLocator.PlaceAnimateObject(lordCardObject.GetComponent<AnimateObject>(), true, true);
                    }
                }
            }

            if (m_bUseCorruption)
            {
                m_breakdownNodes[grandColumnIndex].corruptionBase.SetActive(true);
                m_breakdownNodes[grandColumnIndex].corruption.text = localPlayerState.resourceCountCorruption.ToString();
                m_breakdownNodes[grandColumnIndex].corruptionVp.text = localPlayerScoreState.vp_from_corruption.ToString();
            }
            else
            {
                m_breakdownNodes[grandColumnIndex].corruptionBase.SetActive(false);
            }

            m_breakdownNodes[grandColumnIndex].lordVp.text = localPlayerScoreState.vp_from_lord.ToString();
            // lordIndex is one-based, so lord 1 shows m_lordIcons[0].
            m_breakdownNodes[grandColumnIndex].lordImage.sprite = m_lordIcons[localPlayerState.lordIndex - 1];

            // Only these fields of scoreState are copied. took_corruption is kept separately in
            // tookCorruption.
            m_breakdownNodes[grandColumnIndex].scoreState.gold_tiebreaker = localPlayerScoreState.gold_tiebreaker;
            m_breakdownNodes[grandColumnIndex].scoreState.lord_vp_card_count = localPlayerScoreState.lord_vp_card_count;
            m_breakdownNodes[grandColumnIndex].scoreState.total_vp = localPlayerScoreState.total_vp;
            m_breakdownNodes[grandColumnIndex].scoreState.vp_from_adventurers = localPlayerScoreState.vp_from_adventurers;
            m_breakdownNodes[grandColumnIndex].scoreState.vp_from_corruption = localPlayerScoreState.vp_from_corruption;
            m_breakdownNodes[grandColumnIndex].scoreState.vp_from_gold = localPlayerScoreState.vp_from_gold;
            m_breakdownNodes[grandColumnIndex].scoreState.vp_from_lord = localPlayerScoreState.vp_from_lord;

            m_breakdownNodes[grandColumnIndex].coinTotal = localPlayerState.resourceCountGold;
            m_breakdownNodes[grandColumnIndex].advTotal = totalAdvs;
            m_breakdownNodes[grandColumnIndex].corruptionTotal = localPlayerState.resourceCountCorruption;
            m_breakdownNodes[grandColumnIndex].lordIndexOneBased = localPlayerState.lordIndex;
            m_breakdownNodes[grandColumnIndex].completedQuests = localPlayerState.cardCountCompletedQuests;
            m_breakdownNodes[grandColumnIndex].tookCorruption = localPlayerScoreState.took_corruption;

            // Quest-only VP groups feed the start-last/end-first achievements. For quest VP of 50,
            // 60 and 60, the highest list ends with both 60 players and the lowest list with the
            // 50 player.
            if (questVp > maxScoreNoCorruption)
            {
                m_highestStartingScoreIDs.Clear();
                m_highestStartingScoreIDs.Add(currPlayerIndex);
                maxScoreNoCorruption = questVp;
            }
            else if (questVp == maxScoreNoCorruption)
            {
                m_highestStartingScoreIDs.Add(currPlayerIndex);
            }

            if (questVp < minScoreNoCorruption)
            {
                m_lowestStartingScoreIDs.Clear();
                m_lowestStartingScoreIDs.Add(currPlayerIndex);
                minScoreNoCorruption = questVp;
            }
            else if (questVp == minScoreNoCorruption)
            {
                m_lowestStartingScoreIDs.Add(currPlayerIndex);
            }



            // A higher total replaces the winners. An equal total falls back to gold_tiebreaker,
            // and an equal tiebreaker adds a co-winner. For 100 with gold 3, 100 with gold 5, then
            // 90, the winners end as just the second player.
            if (localPlayerScoreState.total_vp > maxVp)
            {
                m_winnerIDs.Clear();
                m_winnerIDs.Add(currPlayerIndex);
                maxVp = localPlayerScoreState.total_vp;
                maxGold = localPlayerScoreState.gold_tiebreaker;
            }
            else if (localPlayerScoreState.total_vp == maxVp)
            {
                if (localPlayerScoreState.gold_tiebreaker > maxGold)
                {
                    m_winnerIDs.Clear();
                    m_winnerIDs.Add(currPlayerIndex);
                    maxVp = localPlayerScoreState.total_vp;
                    maxGold = localPlayerScoreState.gold_tiebreaker;
                }
                else if (localPlayerScoreState.gold_tiebreaker == maxGold)
                {
                    m_winnerIDs.Add(currPlayerIndex);
                }
            }

            // Mirrors the winner rules: a lower total, or an equal total with a lower gold
            // tiebreaker, replaces the lowest group.
            if (localPlayerScoreState.total_vp < minVp)
            {
                m_lowestScoreIDs.Clear();
                m_lowestScoreIDs.Add(currPlayerIndex);
                minVp = localPlayerScoreState.total_vp;
                minGold = localPlayerScoreState.gold_tiebreaker;
            }
            else if (localPlayerScoreState.total_vp == minVp)
            {
                if (localPlayerScoreState.gold_tiebreaker < minGold)
                {
                    m_lowestScoreIDs.Clear();
                    m_lowestScoreIDs.Add(currPlayerIndex);
                    minVp = localPlayerScoreState.total_vp;
                    minGold = localPlayerScoreState.gold_tiebreaker;
                }
                else if (localPlayerScoreState.gold_tiebreaker == minGold)
                {
                    m_lowestScoreIDs.Add(currPlayerIndex);
                }
            }

            // The pre-increment makes the first opponent query index 1. A return of 0 ends the
            // loop after the last player's data has already been processed.
            currPlayerIndex = WaterdeepLib.GetLocalOpponentPlayerIndex(++loopCount);
            if (currPlayerIndex == 0)
            {
                break;
            }

            // The next player's data is loaded at the bottom of the loop, so the top of the loop
            // always works on the current player.
            WaterdeepLib.GetGamePlayerState(currPlayerIndex, playerStateDataPtr, k_maxDataSize);
            localPlayerState = (GamePlayerState)Marshal.PtrToStructure(playerStateDataPtr, typeof(GamePlayerState));

            WaterdeepLib.GetGamePlayerScoreState(currPlayerIndex, playerStateDataPtr, k_maxDataSize);
            localPlayerScoreState = (GamePlayerScoreState)Marshal.PtrToStructure(playerStateDataPtr, typeof(GamePlayerScoreState));
        }

        // After a forfeit, the flag set by SetForfeit is kept.
        if (!m_bForfeit)
        {
            m_bLocalPlayerWon = m_winnerIDs.Contains(m_LocalPlayerIndex);
        }

        // Both exit buttons stay hidden until ShowBreakdown decides which ones to show.
        m_rematchButton.SetActive(false);
        m_backButton.SetActive(false);

        // A false result means the game is online and the network call failed. The rating widgets
        // are hidden now, and Update keeps retrying.
        if (!UpdatePlayerRating())
        {
            ClearPlayerRating();
        }

        // Unpins and releases the buffer. Every struct read from it was already copied by
        // Marshal.PtrToStructure.
        playerStateData.Free();
    }

    //-------------------------------------------------------------------------
    public void RunTest()
    {
        // Builds the breakdown from generated data instead of the native library, so no card
        // manager or lord card is involved.
        Init();
        PopulateBreakdownTest();
    }

    //-------------------------------------------------------------------------
    public void PopulateBreakdownTest()
    {
        //temp data, we'll set it later
        for (int i = 0; i < m_breakdownNodes.Length; ++i)
        {
            // Same reset as PopulateBreakdown: all columns are hidden and marked unused before the
            // generated players fill them.
            m_breakdownNodes[i].baseNode.SetActive(false);
            m_breakdownNodes[i].playerID = 0;
        }

        //test data
        m_LocalPlayerIndex = 1;

        int loopCount = 0;
        m_bUseCorruption = false;
        GamePlayerState localPlayerState = new GamePlayerState();
        GamePlayerScoreState localPlayerScoreState = new GamePlayerScoreState();

        int maxVp = -1000;
        int maxGold = -1000;

        // The loop repeats while m_numPlayers is below this value.
        const int numPlayers = 3;

        // Player 1 gets corruption 7, fighters 16, gold 10, adventurer VP 16, corruption VP -14,
        // gold VP 5 and lord VP 36, for a total of 68. Players 2 and 3 reach 72 and 76, so the
        // quest VP is always 25 and player 3 wins.
        do
        {
            loopCount++;
            localPlayerState.displayName = "Player" + loopCount.ToString();
            localPlayerState.lordIndex = loopCount;
            localPlayerState.playerAvatar = loopCount;
            localPlayerState.playerFaction = loopCount;
            localPlayerState.resourceCountCorruption = 8 - loopCount;
            localPlayerState.resourceCountFighter = 15 + loopCount;
            localPlayerState.resourceCountCleric = localPlayerState.resourceCountRogue = localPlayerState.resourceCountWizard = 0;
            localPlayerState.resourceCountGold = 10 * loopCount;
            localPlayerState.cardCountCompletedQuests = 0;
            localPlayerScoreState.gold_tiebreaker = loopCount;
            localPlayerScoreState.lord_vp_card_count = 10 - loopCount;
            localPlayerScoreState.most_completed_quest_type = 0;
            localPlayerScoreState.vp_from_adventurers = 15 + loopCount;
            localPlayerScoreState.vp_from_corruption = -2 * localPlayerState.resourceCountCorruption;
            localPlayerScoreState.vp_from_gold = 5 * loopCount;
            localPlayerScoreState.vp_from_lord = 4 * localPlayerScoreState.lord_vp_card_count;
            localPlayerScoreState.total_vp = 25 + localPlayerScoreState.vp_from_adventurers + localPlayerScoreState.vp_from_corruption + localPlayerScoreState.vp_from_gold + localPlayerScoreState.vp_from_lord;

            m_numPlayers++;

            // Generated factions are 1 to 3, so subtracting one fills columns 0 to 2.
            var grandColumnIndex = localPlayerState.playerFaction - 1;

            m_breakdownNodes[grandColumnIndex].playerID = loopCount;
            m_breakdownNodes[grandColumnIndex].baseNode.SetActive(true);
            m_breakdownNodes[grandColumnIndex].name.text = localPlayerState.displayName;
            m_breakdownNodes[grandColumnIndex].avatar.SetAvatar(localPlayerState.playerAvatar);

            m_breakdownNodes[grandColumnIndex].finalVp.text = localPlayerScoreState.total_vp.ToString();
            m_breakdownNodes[grandColumnIndex].numQuests.text = localPlayerState.cardCountCompletedQuests.ToString();
            int questVp = localPlayerScoreState.total_vp - (localPlayerScoreState.vp_from_adventurers + localPlayerScoreState.vp_from_gold + localPlayerScoreState.vp_from_corruption + localPlayerScoreState.vp_from_lord);
            m_breakdownNodes[grandColumnIndex].questsVp.text = questVp.ToString();

            m_breakdownNodes[grandColumnIndex].gold.text = localPlayerState.resourceCountGold.ToString();
            m_breakdownNodes[grandColumnIndex].goldVp.text = localPlayerScoreState.vp_from_gold.ToString();

            int totalAdvs = localPlayerState.resourceCountCleric + localPlayerState.resourceCountFighter + localPlayerState.resourceCountRogue + localPlayerState.resourceCountWizard;
            m_breakdownNodes[grandColumnIndex].adventurers.text = totalAdvs.ToString();
            m_breakdownNodes[grandColumnIndex].adventurersVp.text = localPlayerScoreState.vp_from_adventurers.ToString();

            if (m_bUseCorruption)
            {
                m_breakdownNodes[grandColumnIndex].corruptionBase.SetActive(true);
                m_breakdownNodes[grandColumnIndex].corruption.text = localPlayerState.resourceCountCorruption.ToString();
                m_breakdownNodes[grandColumnIndex].corruptionVp.text = localPlayerScoreState.vp_from_corruption.ToString();
            }
            else
            {
                m_breakdownNodes[grandColumnIndex].corruptionBase.SetActive(false);
            }

            m_breakdownNodes[grandColumnIndex].lordVp.text = localPlayerScoreState.vp_from_lord.ToString();

            m_breakdownNodes[grandColumnIndex].scoreState.gold_tiebreaker = localPlayerScoreState.gold_tiebreaker;
            m_breakdownNodes[grandColumnIndex].scoreState.lord_vp_card_count = localPlayerScoreState.lord_vp_card_count;
            m_breakdownNodes[grandColumnIndex].scoreState.total_vp = localPlayerScoreState.total_vp;
            m_breakdownNodes[grandColumnIndex].scoreState.vp_from_adventurers = localPlayerScoreState.vp_from_adventurers;
            m_breakdownNodes[grandColumnIndex].scoreState.vp_from_corruption = localPlayerScoreState.vp_from_corruption;
            m_breakdownNodes[grandColumnIndex].scoreState.vp_from_gold = localPlayerScoreState.vp_from_gold;
            m_breakdownNodes[grandColumnIndex].scoreState.vp_from_lord = localPlayerScoreState.vp_from_lord;

            m_breakdownNodes[grandColumnIndex].coinTotal = localPlayerState.resourceCountGold;
            m_breakdownNodes[grandColumnIndex].advTotal = totalAdvs;
            m_breakdownNodes[grandColumnIndex].corruptionTotal = localPlayerState.resourceCountCorruption;
            m_breakdownNodes[grandColumnIndex].lordIndexOneBased = localPlayerState.lordIndex;

            // Only the winner list is built here. The lowest and starting-score lists stay as Init
            // left them.
            if (localPlayerScoreState.total_vp > maxVp)
            {
                m_winnerIDs.Clear();
                m_winnerIDs.Add(loopCount);
                maxVp = localPlayerScoreState.total_vp;
                maxGold = localPlayerScoreState.gold_tiebreaker;
            }
            else if (localPlayerScoreState.total_vp == maxVp)
            {
                if (localPlayerScoreState.gold_tiebreaker > maxGold)
                {
                    m_winnerIDs.Clear();
                    m_winnerIDs.Add(loopCount);
                    maxVp = localPlayerScoreState.total_vp;
                    maxGold = localPlayerScoreState.gold_tiebreaker;
                }
                else if (localPlayerScoreState.gold_tiebreaker == maxGold)
                {
                    m_winnerIDs.Add(loopCount);
                }
            }

        } while (numPlayers > m_numPlayers);

        if (!m_bForfeit)
        {
            // The local index is 1 and the generated winner is player 3, so this evaluates to
            // false unless SetForfeit was called.
            m_bLocalPlayerWon = m_winnerIDs.Contains(m_LocalPlayerIndex);
        }

        m_rematchButton.SetActive(false);
        m_backButton.SetActive(false);

        // The generated data has no ratings, so every rating widget is hidden.
        ClearPlayerRating();
    }

    //-------------------------------------------------------------------------
    public void MagnifyLord(int breakdownIndex)
    {
        // m_lordCard is null when no lord card was created for the column. In that case the
        // column's magnify button was also left non-interactable.
        if( m_breakdownNodes[breakdownIndex].m_lordCard != null)
        {
            m_breakdownNodes[breakdownIndex].m_lordCard.Magnify(false, false);
        }
    }

    //-------------------------------------------------------------------------
    public bool GetIsWinner(int playerID)
    {
        // Expects a library player index. With tied winners, more than one ID returns true.
        return m_winnerIDs.Contains(playerID);
    }

    //-------------------------------------------------------------------------
    public void OnSkipButtonPressed()
    {
        // Ends every card at once, whether it has played or not, then does the same finishing
        // steps as the last TallyCardComplete.
        for (int i = 0; i < m_scoreTallyNodes.Count; ++i)
        {
            m_scoreTallyNodes[i].ForceEnd();
        }

        m_audio.PlayEndGameMusic(m_bLocalPlayerWon);

        m_skipButton.SetActive(false);
        m_nextButton.SetActive(true);
    }

    //-------------------------------------------------------------------------
    public void OnGameOverButtonPressed()
    {
        // A press while the tally is showing only switches to the breakdown. The next press leaves
        // the game.
        if( m_scoreTallyBase.activeSelf)
        {
            ShowBreakdown();
            return;
        }

        // Achievements are recorded before leaving, for both online and offline games.
        HandleAchievements();

        if (WaterdeepLib.GetIsOnlineGame())
        {
            // Reports the finished network game, then exits and sets the online lobby as the
            // front-end start screen.
            WaterdeepLib.NetworkGameFinished();
            ScreenManager.s_onStartScreen = "Online Lobby"; // go back to lobby
            WaterdeepLib.ExitCurrentGame();

            ScreenManager.instance.GoToFrontEndScreens(false);
        }
        else
        {
            // Finds the startup screen manager object by its scene path. ProfileManager and
            // AvatarManager are components on that object.
            var profilesManagerGO = GameObject.Find("/ScreenManager - Startup");
            ProfileManager profilesManager = profilesManagerGO.GetComponent< ProfileManager>();
            AvatarManager avatarManager = profilesManagerGO.GetComponent< AvatarManager>();

            for (int i = 0; i < m_breakdownNodes.Length; ++i)
            {
                // Only counts columns that are shown and whose avatar index the avatar manager
                // reports as available.
                if (!m_breakdownNodes[i].baseNode.activeSelf
                    || !avatarManager.IsAvatarAvailable((uint)m_breakdownNodes[i].avatar.GetIndex()))
                {
                    continue;
                }

                // Profiles are looked up by the displayed player name. A null result means no
                // matching profile, and that column is skipped.
                var playerData = profilesManager.GetProfile(m_breakdownNodes[i].name.text);
                if (playerData != null)
                {
                    playerData.completed++;
                    // Tied winners each get a win.
                    bool bWinner = m_winnerIDs.Contains(m_breakdownNodes[i].playerID);
                    // Win and loss counters exist for two to six players. Any other count only
                    // increments completed.
                    switch (m_numPlayers)
                    {
                        case 2:
                            playerData.wins_2p += (uint)(bWinner ? 1 : 0);
                            playerData.losses_2p += (uint)(bWinner ? 0 : 1);
                            break;
                        case 3:
                            playerData.wins_3p += (uint)(bWinner ? 1 : 0);
                            playerData.losses_3p += (uint)(bWinner ? 0 : 1);
                            break;
                        case 4:
                            playerData.wins_4p += (uint)(bWinner ? 1 : 0);
                            playerData.losses_4p += (uint)(bWinner ? 0 : 1);
                            break;
                        case 5:
                            playerData.wins_5p += (uint)(bWinner ? 1 : 0);
                            playerData.losses_5p += (uint)(bWinner ? 0 : 1);
                            break;
                        case 6:
                            playerData.wins_6p += (uint)(bWinner ? 1 : 0);
                            playerData.losses_6p += (uint)(bWinner ? 0 : 1);
                            break;
                    }
                }
            }

            // Saves all profile changes in one call after the loop.
            profilesManager.Save();

            //delete save file if it still exists
            if (ScreenManager.s_fullFilename != string.Empty
                 && ScreenManager.s_shortFilename != string.Empty)
            {
                // Both files are deleted only when both names are non-empty.
                File.Delete(ScreenManager.s_fullFilename);
                File.Delete(ScreenManager.s_shortFilename);
            }

            ScreenManager.s_onStartScreen = "Offline Games"; // go back to local menu
            // The game is exited before the front-end screens load, the same order as on the
            // online path.
            WaterdeepLib.ExitCurrentGame();
            ScreenManager.instance.GoToFrontEndScreens(false);
        }
    }

    //-------------------------------------------------------------------------
    public void OnRematchButtonPressed()
    {
        // The rematch button is shown only in online games. An offline press logs an error and
        // does nothing else.
        if (!WaterdeepLib.GetIsOnlineGame())
        {
            Debug.LogError("Rematch button press while in offline game!");
            return;
        }

        HandleAchievements();

        // Requests a rematch for the current game, records the online lobby as the start screen,
        // then exits the game.
        WaterdeepLib.NetworkRematchGame(WaterdeepLib.GetCurrentGameID());
        ScreenManager.s_onStartScreen = "Online Lobby"; // go back to lobby
        WaterdeepLib.ExitCurrentGame();

        ScreenManager.instance.GoToFrontEndScreens(false);
    }

    //-------------------------------------------------------------------------
    private int GetNextBreakDownNode(int lastIndex)
    {
        // Returns the first occupied column after lastIndex, or -1 if there is none. With columns
        // 0 and 2 occupied, -1 gives 0, 0 gives 2, and 2 gives -1 together with the assert.
        for (int i = 1 + lastIndex; i >= 0 && i < m_breakdownNodes.Length; ++i)
        {
            if (m_breakdownNodes[i].playerID != 0)
            {
                return i;
            }
        }

        Debug.Assert(false, "Unable to find an unused breakdown node");
        return -1;
    }

    //-------------------------------------------------------------------------
    private void HandleAchievements()
    {
        // Forfeited, hotseat and tutorial games return early without committing anything. A
        // tutorial game also clears queued achievement progress. Every other game queues
        // increments and commits them at the end.
        bool bValidAchievementGame = true;

        var achievementManager = AchievementManagerWrapper.instance;

        if(m_bForfeit)
        {
            // abandoned game is not a valid achievement game, all achievements unlock by completing a game
            bValidAchievementGame = false;
        }
        else if( WaterdeepLib.GetIsHotseatGame())
        {
            bValidAchievementGame = false;
        }
        else if( WaterdeepLib.GetIsTutorialGame())
        {
            // do not count Tutorial games and clear their queue if any achievement was attempted.
            achievementManager.ClearQueue();
            bValidAchievementGame = false;
        }

        // early out for game types that don't contribute to achievements!
        if( !bValidAchievementGame)
        {
            return;
        }

        // from this point on we can trust all local player achievements to be based on a player who counts an eligible game
        // (currently, abandoning a game early doesn't count)

        // contribute to "played" global game mode achievements
        if( WaterdeepLib.GetIsOnlineGame())
        {
            // Each qualifying game adds one to both the single-game and multi-game counters for
            // its mode.
            achievementManager.IncrementAchievement(EAchievements.Play1OnlineGame, 1);
            achievementManager.IncrementAchievement(EAchievements.Play10OnlineGames, 1);
        }
        else
        {
            achievementManager.IncrementAchievement(EAchievements.Play10OfflineGames, 1);
            achievementManager.IncrementAchievement(EAchievements.Play30OfflineGames, 1);
        }

        // contribute to general score global game mode achievements
        if( m_breakdownNodes[m_localPlayerBreakdownIndex].scoreState.total_vp >= 125)
        {
            achievementManager.IncrementAchievement(EAchievements.Score125Points, 1);
        }

        // local player won the game, can contribute to wins and potentially other achievements
        if( m_bLocalPlayerWon)
        {
            // player wins can count for online and offline games
            if( WaterdeepLib.GetIsOnlineGame())
            {
                achievementManager.IncrementAchievement(EAchievements.Win10OnlineGames, 1);

                // Requires an online game with at least four players, a win, and the local player
                // among the lowest quest-only scorers.
                if( m_numPlayers >= 4 && m_lowestStartingScoreIDs.Contains(m_LocalPlayerIndex))
                {
                    achievementManager.IncrementAchievement(EAchievements.StartLastEndFirst4Plus, 1);
                }
            }

            achievementManager.IncrementAchievement(EAchievements.Win1Game, 1);
            achievementManager.IncrementAchievement(EAchievements.Win5Games, 1);
            achievementManager.IncrementAchievement(EAchievements.Win100Games, 1);
            
            if( m_breakdownNodes[m_localPlayerBreakdownIndex].lordIndexOneBased < 12)
            {
                // Passes a one-bit mask instead of 1. Lord 3 gives 1 << 3 = 8, and lords 1 to 11
                // map to bits 1 to 11.
                achievementManager.IncrementAchievement(EAchievements.WinAsAll11BasicLords, 1<< m_breakdownNodes[m_localPlayerBreakdownIndex].lordIndexOneBased);
            }

            // contribute to "Win With 4 Or Fewer Completed Quests" achievement
            if( m_breakdownNodes[m_localPlayerBreakdownIndex].completedQuests <= 4)
            {
                // The completed quest count comes from the library's cardCountCompletedQuests for
                // this player.
                achievementManager.IncrementAchievement(EAchievements.WinWith4OrFewerCompletedQuests, 1);
            }

            // contribute to "Win With 0 Corruption In Skullport" achievement
            if( m_bUseCorruption && (m_breakdownNodes[m_localPlayerBreakdownIndex].tookCorruption == 0))
            {
                // Needs a corruption game and a took_corruption value of zero, regardless of the
                // corruption count shown.
                achievementManager.IncrementAchievement(EAchievements.WinWith0CorruptionInSkullportGame, 1);
            }
        }
        // End by player not winning
        else
        {
            // A loss in an online game with at least four players qualifies when the local player
            // had the highest quest-only VP but finished among the lowest totals.
            if( WaterdeepLib.GetIsOnlineGame()
                && m_numPlayers >= 4
                && m_highestStartingScoreIDs.Contains(m_LocalPlayerIndex)
                && m_lowestScoreIDs.Contains(m_LocalPlayerIndex)) 
            {
                achievementManager.IncrementAchievement(EAchievements.StartFirstEndLast4Plus, 1);
            }
        }

        // Reached only for valid games, so queued progress from excluded games is never committed
        // here.
        achievementManager.CommitQueue();
    }

    //-------------------------------------------------------------------------
    private void ClearPlayerRating()
    {
        // Hides and empties the rating widgets on every column, including unused ones.
        for (int i = 0; i < m_breakdownNodes.Length; ++i)
        {
            m_breakdownNodes[i].ratingBase.SetActive(false);
            m_breakdownNodes[i].oldRating.text = string.Empty;
            m_breakdownNodes[i].newRating.text = string.Empty;
            m_breakdownNodes[i].ratingDownArrow.SetActive(false);
            m_breakdownNodes[i].ratingUpArrow.SetActive(false);
            m_breakdownNodes[i].ratingNoChangeArrow.SetActive(false);
        }
    }

    //-------------------------------------------------------------------------
    private bool UpdatePlayerRating()
    {
        // Offline games have no ratings, so the widgets are hidden and polling ends with success.
        if (!WaterdeepLib.GetIsOnlineGame())
        {
            ClearPlayerRating();
            m_bHasPlayerRatings = true;
            return true;
        }

        // Each call pins its own buffer, which is freed before returning whether or not the
        // network call succeeded.
        byte[] nglData = new byte[k_maxDataSize];
        GCHandle dataHandle = GCHandle.Alloc(nglData, GCHandleType.Pinned);
        IntPtr dataPtr = dataHandle.AddrOfPinnedObject();

        uint gameID = WaterdeepLib.GetCurrentGameID();
        bool bSuccess = WaterdeepLib.NetworkGetGameResultData(gameID, dataPtr, k_maxDataSize);

        if (bSuccess)
        {
            NetworkGameResultData meta = (NetworkGameResultData)Marshal.PtrToStructure(dataPtr, typeof(NetworkGameResultData));
            // Each result entry is matched to the column whose playerID equals the entry's userID.
            // Entries with no match only produce an error log.
            for (int i = 0; i < meta.result_player_data.Length; ++i)
            {
                int oldRating = meta.result_player_data[i].initialRating;
                int newRating = meta.result_player_data[i].updatedRating;
                int newIndex = -1;
                for (int p = 0; p < m_breakdownNodes.Length; ++p)
                {
                    if (m_breakdownNodes[p].playerID == (long)meta.result_player_data[i].userID)
                    {
                        newIndex = p;
                        break;
                    }
                }

                if (newIndex != -1)
                {
                    m_breakdownNodes[newIndex].ratingBase.SetActive(true);
                    m_breakdownNodes[newIndex].oldRating.text = oldRating.ToString();
                    m_breakdownNodes[newIndex].newRating.text = newRating.ToString();
                    // Exactly one arrow is shown. An old rating of 1500 and a new rating of 1520
                    // show the up arrow.
                    m_breakdownNodes[newIndex].ratingUpArrow.SetActive(newRating > oldRating);
                    m_breakdownNodes[newIndex].ratingDownArrow.SetActive(newRating < oldRating);
                    m_breakdownNodes[newIndex].ratingNoChangeArrow.SetActive(newRating == oldRating);
                }
                else
                {
                    Debug.LogError("Score Breakdown: Unable to assing ratings to user with ID " + meta.result_player_data[i].userID.ToString());
                }
            }

            // Set only on success, which stops the polling in Update.
            m_bHasPlayerRatings = true;
        }

        dataHandle.Free();

        return bSuccess;
    }
}
