/*
 * Drives an end-of-game style panel with two views: a per-player summary and a round-by-round turn
 * log. Init builds one summary node per player, and OnMenuEnter refreshes them. OnMenuEnter also
 * starts a coroutine that copies native turn-log entries into m_logDataEntries through a pinned
 * buffer. Picking a round rebuilds log nodes from those cached entries, and the faction toggles
 * then hide or show nodes and resize the scroll area. A single flag lets OnMenuEnter set every
 * toggle without its handlers reacting, and the buffer stays pinned until OnDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Runtime.InteropServices;

public class WaterdeepLogAndSummary : MonoBehaviour
{
    public Toggle m_summaryToggle;
    public Toggle m_logToggle;
    public Text m_TopText;

    public GameObject m_magnifyUI;

    // Summary
    [Header("Summary Nodes")]
    public GameObject m_summaryBase;
    public GameObject m_summaryNodePrefab;
    public GameObject m_summaryNodeContent;
    public GameObject m_cardsDisplay;
    /// <summary>
    /// Index of the summary card category: 0 active quests, 1 intrigue, 2 completed quests, 3
    /// buildings.
    /// </summary>
    private int m_currentSummaryDisplay;
    public Toggle m_activeQuestToggle;
    public Toggle m_intrigueToggle;
    public Toggle m_completedQuestToggle;
    public Toggle m_buildingToggle;

    // Log
    [Header("Log Nodes")]
    public GameObject m_logBase;
    public GameObject m_logNodePrefab;
    public GameObject m_logRoundDividerPrefab;
    public GameObject m_logNodeContent;
    public GameObject m_factionDisplay;
    public GameObject m_roundDisplay;
    public ScrollRect m_logScrollRect;
    public RectTransform m_logScrollRectTransform;
    public float m_logNodeSpace = 50.0f;
    public Toggle[] m_factionToggles;
    public Toggle[] m_roundToggles;
    public Text m_logLoadingPercent;
    public Image m_logLoadingImage;
    /// <summary>
    /// Round whose nodes are currently built (1 to 8), or 0 when none are built, so the next round
    /// pick always rebuilds.
    /// </summary>
    private int m_logRound;
    private GameObject m_logRoundDivider;

    private WaterdeepCardManager m_cardManager;
    private bool m_bIgnoreToggleInputs;

    private List<UIP_WaterdeepSummary> m_summaryNodes;
    private List<UIP_WaterdeepLog> m_logNodes;

    private List<GameData.GameTurnLogEntry> m_logDataEntries;
    private const int k_maxDataSize = 2048;
    private bool m_bDataBufferInitialized = false;
    /// <summary>
    /// Allocated once, pinned by m_hDataBuffer, and reused for every native log read; m_bufPtr is
    /// its fixed address.
    /// </summary>
    private byte[] m_dataBuffer;
    private System.Runtime.InteropServices.GCHandle m_hDataBuffer;
    private System.IntPtr m_bufPtr;

    public void Init(WaterdeepCardManager cardManager)
    {
        m_cardManager = cardManager;

        m_summaryNodes = new List<UIP_WaterdeepSummary>();
        m_logNodes = new List<UIP_WaterdeepLog>();
        m_logDataEntries = new List<GameData.GameTurnLogEntry>();

        // The local player gets the first summary node and is the only one passed true as the last
        // Init argument.
        int localID = WaterdeepLib.GetLocalPlayerIndex();
        int startingLocalID = localID;
        IntPtr parametersPtr = WaterdeepLib.GetGameParameters();
        GameParameters gameParameters = (GameParameters)Marshal.PtrToStructure(parametersPtr, typeof(GameParameters));
        // Bit 8 of gameType turns corruption on.
        bool bUseCorruption = (gameParameters.gameType & 8) == 0 ? false : true;

        int iterationCount = 0;
        // Asks for opponents by increasing iteration count (1, 2, ...) and stops at the first call
        // that returns index 0.
        while (true)
        {
            GameObject go = Instantiate(m_summaryNodePrefab) as GameObject;

            go.transform.SetParent(m_summaryNodeContent.transform);
            go.transform.localScale = Vector3.one;

            UIP_WaterdeepSummary summaryNode = go.GetComponent<UIP_WaterdeepSummary>();
            summaryNode.Init(localID, m_cardManager, bUseCorruption, localID == startingLocalID);
            m_summaryNodes.Add(summaryNode);

            // Registers each player's name, avatar and faction with UIP_WaterdeepLog so log nodes
            // built later can look them up by player index.
            UIP_WaterdeepLog.SetPlayerData(summaryNode.m_name.text, summaryNode.m_avatar.GetIndex(), localID, summaryNode.m_factionIndex);

            localID = WaterdeepLib.GetLocalOpponentPlayerIndex(++iterationCount);
            if (localID == 0)
            {
                break;
            }
        }
    }

    void OnDestroy()
    {
        // The handle exists only after RetrieveLogEntries has run once, so freeing it
        // unconditionally would fail for an unallocated handle.
        if (m_bDataBufferInitialized)
        {
            m_hDataBuffer.Free();
        }
    }

    public void OnMenuEnter()
    {
        gameObject.SetActive(true);
        m_cardManager.GetMagnifyManager().SetOverrideLayerObject(m_magnifyUI);
        m_cardManager.GetMagnifyManager().SetOverridePanelObject(null);
        m_cardManager.GetMagnifyManager().SetUseOverrideLayer(true);

        RebuildSummary();

        // The log view stays locked until RetrieveLogEntries finishes and finds at least one
        // entry.
        m_logToggle.interactable = false;
        m_logLoadingPercent.text = string.Empty;
        m_logLoadingImage.fillAmount = 0.0f;
        StartCoroutine(RetrieveLogEntries());

        // Setting isOn below raises the toggles' value-changed events, and this flag makes this
        // class's handlers return early, so no view switch or log rebuild happens midway.
        m_bIgnoreToggleInputs = true;

        m_logToggle.isOn = false;
        m_summaryToggle.isOn = true;

        m_activeQuestToggle.isOn = m_currentSummaryDisplay == 0;
        m_intrigueToggle.isOn = m_currentSummaryDisplay == 1;
        m_completedQuestToggle.isOn = m_currentSummaryDisplay == 2;
        m_buildingToggle.isOn = m_currentSummaryDisplay == 3;

        // Selects round 1 only; m_roundToggles needs at least 8 elements and m_factionToggles at
        // least 6.
        for (int i = 0; i < 8; i++)
        {
            m_roundToggles[i].isOn = i == 0;
        }

        for (int i = 0; i < 6; i++)
        {
            m_factionToggles[i].isOn = true;
        }

        m_bIgnoreToggleInputs = false;

        ShowSummary();
    }

    public void OnMenuExit()
    {
        // Stops a log retrieval in progress; entries already read stay cached, and the next
        // retrieval continues from m_logDataEntries.Count.
        StopAllCoroutines();

        for (int i = 0; i < m_summaryNodes.Count; i++)
        {
            m_summaryNodes[i].ClearCardLists();
        }

        for (int i = 0; i < m_logNodes.Count; i++)
        {
            Destroy(m_logNodes[i].gameObject);
        }
        m_logNodes.Clear();

        // Cleared so that reopening and showing the log rebuilds the selected round even if it is
        // the same round as before.
        m_logRound = 0;

        m_cardManager.GetMagnifyManager().SetUseOverrideLayer(false);
        gameObject.SetActive(false);
    }

    public void OnLogSummaryTogglePress()
    {
        if (m_bIgnoreToggleInputs)
        {
            return;
        }
        // Acts only when exactly one view toggle is on, so an in-between state where both or
        // neither are on is ignored.
        if (m_logToggle.isOn && !m_summaryToggle.isOn)
        {
            ShowLog();
        }
        else if (!m_logToggle.isOn && m_summaryToggle.isOn)
        {
            ShowSummary();
        }
    }

    public void OnSummaryCardToggle()
    {
        if (m_bIgnoreToggleInputs)
        {
            return;
        }

        int currentSummaryDisplay = m_currentSummaryDisplay;
        // A view is chosen only when exactly one category toggle is on, e.g. intrigue alone gives
        // 1. Any other mix keeps the current category, and nodes are updated only when the value
        // changes.
        if (m_activeQuestToggle.isOn && !m_intrigueToggle.isOn && !m_completedQuestToggle.isOn && !m_buildingToggle.isOn)
        {
            currentSummaryDisplay = 0;
        }
        else if (!m_activeQuestToggle.isOn && m_intrigueToggle.isOn && !m_completedQuestToggle.isOn && !m_buildingToggle.isOn)
        {
            currentSummaryDisplay = 1;
        }
        else if (!m_activeQuestToggle.isOn && !m_intrigueToggle.isOn && m_completedQuestToggle.isOn && !m_buildingToggle.isOn)
        {
            currentSummaryDisplay = 2;
        }
        else if (!m_activeQuestToggle.isOn && !m_intrigueToggle.isOn && !m_completedQuestToggle.isOn && m_buildingToggle.isOn)
        {
            currentSummaryDisplay = 3;
        }

        if (currentSummaryDisplay != m_currentSummaryDisplay)
        {
            m_currentSummaryDisplay = currentSummaryDisplay;
            foreach (var summaryNode in m_summaryNodes)
            {
                summaryNode.UpdateCardDisplay(m_currentSummaryDisplay);
            }
        }
    }

    public void OnLogFactionToggle()
    {
        if (m_bIgnoreToggleInputs)
        {
            return;
        }
        UpdateLogActiveNodes();
    }

    public void OnLogRoundToggle()
    {
        if (m_bIgnoreToggleInputs)
        {
            return;
        }
        // Toggle i stands for round i + 1, so if toggle 2 alone is on, activeRound is 3.
        int toggleCount = 0;
        int activeRound = 0;
        for (int i = 0; i < 8; i++)
        {
            if (m_roundToggles[i].isOn)
            {
                activeRound = i + 1;
                toggleCount++;
            }
        }
        // Zero or several selected rounds do nothing, and re-selecting the built round keeps the
        // existing nodes.
        if (toggleCount != 1 || activeRound == m_logRound)
        {
            return;
        }

        RebuildLog(activeRound);
        // Set after the rebuild, so RebuildLog itself never sees the new round here.
        m_logRound = activeRound;
    }

    void UpdateLogActiveNodes()
    {
        int activeNodeCount = 0;
        for (int i = 0; i < m_logNodes.Count; i++)
        {
            // m_factionIndex is used directly as an index, so it must lie in 0 to 5.
            if (m_factionToggles[m_logNodes[i].m_factionIndex].isOn)
            {
                m_logNodes[i].gameObject.SetActive(true);
                activeNodeCount++;
            }
            else
            {
                m_logNodes[i].gameObject.SetActive(false);
            }
        }

        if (m_logNodes.Count > 0)
        {
            // The first node's minimum width is used for every node.
            LayoutElement testLayout = m_logNodes[0].gameObject.GetComponent<LayoutElement>();
            Vector2 logScrollValue = m_logScrollRectTransform.sizeDelta;
            // Content width is (spacing + node width) per visible node minus the screen width. For
            // example, 50 spacing, 200 min width, 10 visible nodes and 1920 screen width gives
            // 2500 - 1920 = 580. With few nodes the result is negative.
            m_logScrollRectTransform.sizeDelta = new Vector2(m_logNodeSpace * activeNodeCount + testLayout.minWidth * activeNodeCount - Screen.width, logScrollValue.y);

            if (m_logScrollRect != null)
            {
                m_logScrollRect.horizontalNormalizedPosition = 0.0f;
            }
        }
    }

    public void ShowLog()
    {
        m_logBase.SetActive(true);
        m_factionDisplay.SetActive(true);
        m_roundDisplay.SetActive(true);

        m_summaryBase.SetActive(false);
        m_cardsDisplay.SetActive(false);
        m_TopText.text = "Game Log";

        // Builds the selected round's nodes on first showing; afterwards it rebuilds only if the
        // selected round differs from m_logRound.
        OnLogRoundToggle();
    }

    public void ShowSummary()
    {
        m_logBase.SetActive(false);
        m_factionDisplay.SetActive(false);
        m_roundDisplay.SetActive(false);

        m_summaryBase.SetActive(true);
        m_cardsDisplay.SetActive(true);
        m_TopText.text = "Current Summary";
    }

    void RebuildSummary()
    {
        foreach (var summary in m_summaryNodes)
        {
            summary.UpdateData();
        }
    }

    IEnumerator RetrieveLogEntries()
    {
        m_logToggle.interactable = false;

        int turnLogCount = WaterdeepLib.GetGameTurnLogCount();

        // Take off winning log and recalculate in new entry.
        if (m_logDataEntries.Count > 0)
        {
            m_logDataEntries.RemoveAt(m_logDataEntries.Count - 1);
        }

        if (!m_bDataBufferInitialized)
        {
            m_dataBuffer = new byte[k_maxDataSize];
            m_hDataBuffer = System.Runtime.InteropServices.GCHandle.Alloc(m_dataBuffer, System.Runtime.InteropServices.GCHandleType.Pinned);
            m_bufPtr = m_hDataBuffer.AddrOfPinnedObject();

            m_bDataBufferInitialized = true;
        }
        
        // Entries are read in batches of 24 per frame.
        int iteration_count = 24;
        int currentRound = 1;
        for (int i = m_logDataEntries.Count; i < turnLogCount; i++)
        {
            // The native side writes entry i into the pinned buffer, at most k_maxDataSize bytes,
            // and it is then marshalled into a managed struct.
            WaterdeepLib.GetGameTurnLogBuffer(i, m_bufPtr, k_maxDataSize);
            GameData.GameTurnLogEntry logDataPtr = (GameData.GameTurnLogEntry)System.Runtime.InteropServices.Marshal.PtrToStructure(m_bufPtr, typeof(GameData.GameTurnLogEntry));

            // The stored entry is built field by field, and each of its arrays is freshly
            // allocated by CopyArray.
            GameData.GameTurnLogEntry data = new GameData.GameTurnLogEntry();
            data.player = logDataPtr.player;
            data.round = logDataPtr.round;
            data.turn = logDataPtr.turn;
            data.actionInstanceID = logDataPtr.actionInstanceID;
            data.purchasedInstanceID = logDataPtr.purchasedInstanceID;
            data.bIsStartingPlayer = logDataPtr.bIsStartingPlayer;
            data.bHasAmbassador = logDataPtr.bHasAmbassador;
            data.score = logDataPtr.score;
            data.rewards.bFirstPlayer = logDataPtr.rewards.bFirstPlayer;
            data.rewards.bLiutenant = logDataPtr.rewards.bLiutenant;
            data.rewards.bAmbassador = logDataPtr.rewards.bAmbassador;

            CopyArray(logDataPtr.agents, out data.agents);
            CopyArray(logDataPtr.playedInstanceIDs, out data.playedInstanceIDs);
            CopyArray(logDataPtr.startingResources, out data.startingResources);
            CopyArray(logDataPtr.rewards.cardRewardType, out data.rewards.cardRewardType);
            CopyArray(logDataPtr.rewards.cardRewardInstanceIDs, out data.rewards.cardRewardInstanceIDs);
            CopyArray(logDataPtr.rewards.resources, out data.rewards.resources);
            CopyArray(logDataPtr.rewards.sourceInstanceIDs, out data.rewards.sourceInstanceIDs);

            data.oppRewards = new GameData.GameTurnLogReward[logDataPtr.oppRewards.Length];
            for (int j = 0; j < data.oppRewards.Length; j++)
            {
                data.oppRewards[j].bFirstPlayer = logDataPtr.oppRewards[j].bFirstPlayer;
                data.oppRewards[j].bLiutenant = logDataPtr.oppRewards[j].bLiutenant;
                data.oppRewards[j].bAmbassador = logDataPtr.oppRewards[j].bAmbassador;

                CopyArray(logDataPtr.oppRewards[j].cardRewardType, out data.oppRewards[j].cardRewardType);
                CopyArray(logDataPtr.oppRewards[j].cardRewardInstanceIDs, out data.oppRewards[j].cardRewardInstanceIDs);
                CopyArray(logDataPtr.oppRewards[j].resources, out data.oppRewards[j].resources);
                CopyArray(logDataPtr.oppRewards[j].sourceInstanceIDs, out data.oppRewards[j].sourceInstanceIDs);
            }

            // Holds the round of the last entry read, which is the newest round. It stays 1 when
            // nothing is read.
            currentRound = data.round;

            m_logDataEntries.Add(data);

            // Spread reading over several frames when there are many entries.
            if (--iteration_count <= 0)
            {
                yield return new WaitForEndOfFrame();
                iteration_count = 24;
            }
        }

        for (int r = 0; r < 8; r++)
        {
            // Rounds up to the newest one become selectable, e.g. currentRound 3 enables toggles 0
            // to 2.
            m_roundToggles[r].interactable = r < currentRound;
        }

        // With no entries at all, the log view stays disabled even though round 1 is enabled.
        m_logToggle.interactable = m_logDataEntries.Count > 0;

        m_logLoadingPercent.text = string.Empty;
        m_logLoadingImage.fillAmount = 1.0f;
    }

    // No need for array alloc GC every frame while reading entries, just take the array then copy.
    private void CopyArray(int[] source, out int[] dest)
    {
        // The source array length sets the copy length, so dest always matches source in size.
        int length = source.Length;
        dest = new int[length];

        for (int i = 0; i < length; i++)
        {
            dest[i] = source[i];
        }
    }

    void RebuildLog(int roundNumber)
    {
        for (int i = 0; i < m_logNodes.Count; i++)
        {
            Destroy(m_logNodes[i].gameObject);
        }
        m_logNodes.Clear();

        // Every faction toggle is hidden first, and only factions that have an entry in this round
        // are shown again in the loop below.
        foreach (var toggle in m_factionToggles)
        {
            toggle.gameObject.SetActive(false);
        }

        // The chosen round's divider heads its entries.
        if (m_logRoundDivider == null)
        {
            // The divider is created once, before any log node exists, so it stays the first child
            // of the content. Later rebuilds reuse it and only update its text.
            m_logRoundDivider = Instantiate(m_logRoundDividerPrefab) as GameObject;
            m_logRoundDivider.transform.SetParent(m_logNodeContent.transform);
        }
        m_logRoundDivider.GetComponent<UIP_WaterdeepLogRoundDivider>().SetRoundText(roundNumber);

        int logCount = m_logDataEntries.Count;
        int playerID = WaterdeepLib.GetLocalPlayerIndex();

        for (int i = 0; i < logCount; i++)
        {
            // Entries keep the order in which they were read, and only those from the chosen round
            // become nodes.
            if (m_logDataEntries[i].round != roundNumber)
            {
                continue;
            }

            GameObject go = Instantiate(m_logNodePrefab) as GameObject;
            UIP_WaterdeepLog logNode = go.GetComponent<UIP_WaterdeepLog>();
            logNode.Init(m_cardManager, playerID, m_logDataEntries[i]);
            m_factionToggles[logNode.m_factionIndex].gameObject.SetActive(true);

            go.transform.SetParent(m_logNodeContent.transform);
            go.transform.localScale = Vector3.one;

            m_logNodes.Add(logNode);
        }

        // Applies the current faction filter to the new nodes and resizes the scroll content for
        // them.
        UpdateLogActiveNodes();
    }
}
