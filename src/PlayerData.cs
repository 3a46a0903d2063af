/*
 * Mirrors one player's state from the native WaterdeepLib into up to two PlayerInterface views.
 * The static view is refreshed whenever it is set, while the activated view is refreshed only
 * while m_bActivated is true. Each frame the player's state is copied into a pinned 512-byte
 * buffer and read back as a GamePlayerState. Counts still moving in the animation manager are
 * subtracted, and the result is pushed to the views. The same buffer is then reused for AI state
 * offline, or for timer and forfeit info online. A player index of 0 means no player is assigned,
 * which disables the views and skips most updates.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Implementing IPointerClickHandler makes a click on this object call SwitchToActive.
/// </summary>
public class PlayerData : MonoBehaviour, IPointerClickHandler
{
    // Private Data
    [SerializeField]
    private PlayerInterface m_InterfaceStatic;
    [SerializeField]
    private PlayerInterface m_InterfaceActivated;

    /// <summary>
    /// 0 means no player; Awake resets it to 0, and SetPlayerIndex sets it together with the
    /// instance ID.
    /// </summary>
    [SerializeField]
    private int m_PlayerIndex;
    /// <summary>
    /// Passed to the animation manager so that only this player's animation entries are counted or
    /// rebuilt.
    /// </summary>
    [SerializeField]
    private int m_PlayerInstanceID;
    [SerializeField]
    private int m_AvatarIndex;
    /// <summary>
    /// UpdatePlayerData accepts native state only when its faction equals this value, so a wrong
    /// faction leaves the views and the avatar index unchanged.
    /// </summary>
    [SerializeField]
    private int m_FactionIndex;

    private bool m_bActivated;

    /// <summary>
    /// Stays null if Awake finds no manager object, in which case in-flight animations are not
    /// subtracted from the displayed counts.
    /// </summary>
    private WaterdeepAnimationManager m_AnimationManager   = null;

    /// <summary>
    /// Capacity passed to each native call that fills m_PlayerDataBuffer; every struct read from
    /// that buffer must fit in it.
    /// </summary>
    private const int k_maxDataSize = 512;
    /// <summary>
    /// Capacity of the ID arrays passed to GetInstanceList.
    /// </summary>
    const int k_maxCardCount        = 64;
    /// <summary>
    /// One buffer is shared by every state read, so each native call overwrites the previous
    /// contents; PtrToStructure copies the data out before the next call.
    /// </summary>
    private byte[] m_PlayerDataBuffer;
    /// <summary>
    /// Pinned from Awake until OnDestroy so the address handed to native code stays fixed while the
    /// garbage collector runs.
    /// </summary>
    private GCHandle m_PlayerDataHandle;

    public PlayerInterface GetInterfaceStatic()
    {
        return m_InterfaceStatic;
    }

    public PlayerInterface GetInterfaceActivated()
    {
        return m_InterfaceActivated;
    }

    public bool IsActivated()
    {
        return m_bActivated;
    }

    public int GetPlayerIndex()
    {
        return m_PlayerIndex;
    }

    public int GetPlayerInstanceID()
    {
        return m_PlayerInstanceID;
    }

    public int GetAvatarIndex()
    {
        return m_AvatarIndex;
    }

    public int GetFactionIndex()
    {
        return m_FactionIndex;
    }

    public void SetFactionIndex(int faction_index)
    {
        m_FactionIndex = faction_index;
    }

    /// <summary>
    /// Views are enabled only for a non-zero index, so assigning 0 hides them; the quest list is
    /// then rebuilt for the new index.
    /// </summary>
    public void SetPlayerIndex(int player_index, int player_instance_id)
    {
        m_PlayerIndex       = player_index;
        m_PlayerInstanceID  = player_instance_id;
        if (m_InterfaceStatic != null)
        {
            m_InterfaceStatic.SetEnabled(m_PlayerIndex != 0);
            m_InterfaceStatic.SetupQuestBonusIndicator(m_PlayerIndex);
        }
        if (m_bActivated && m_InterfaceActivated != null)
            m_InterfaceActivated.SetEnabled(m_PlayerIndex != 0);
        SetupActiveQuestList();
    }

    public void SetupActiveQuestList()
    {
        if (m_InterfaceStatic != null)
            m_InterfaceStatic.SetupActiveQuestList(m_PlayerIndex);
        if (m_bActivated && m_InterfaceActivated != null)
            m_InterfaceActivated.SetupActiveQuestList(m_PlayerIndex);
    }

    /// <summary>
    /// Searches the activated view first, then the static one, and falls back to this component's
    /// own GameObject, so callers always get an object to anchor an animation to.
    /// </summary>
    public GameObject GetAnimationNodeResources(int resourceType)
    {
        GameObject node_resource = null;
        if (m_bActivated && m_InterfaceActivated != null)
        {
            node_resource = m_InterfaceActivated.GetAnimationNodeResources(resourceType);
            if (node_resource != null)
                return node_resource;
        }

        if (m_InterfaceStatic != null)
        {
            node_resource = m_InterfaceStatic.GetAnimationNodeResources(resourceType);
            if (node_resource != null)
                return node_resource;
        }

        return gameObject;
    }

    /// <summary>
    /// Unlike GetAnimationNodeResources, this checks the static view before the activated one and
    /// returns null if neither has a locator.
    /// </summary>
    public WaterdeepAnimationLocator GetPlotQuestAnnounceLocator()
    {
        WaterdeepAnimationLocator plotQuestAnnounce;
        if (m_InterfaceStatic != null)
        {
            plotQuestAnnounce = m_InterfaceStatic.GetPlotQuestAnnounceLocator();
            if (plotQuestAnnounce != null)
                return plotQuestAnnounce;
        }
        if (m_bActivated && m_InterfaceActivated != null)
        {
            plotQuestAnnounce = m_InterfaceActivated.GetPlotQuestAnnounceLocator();
            if (plotQuestAnnounce != null)
                return plotQuestAnnounce;
        }

        return null;
    }

    /// <summary>
    /// Same lookup order as GetPlotQuestAnnounceLocator: the static view first, then the activated
    /// one, else null.
    /// </summary>
    public WaterdeepAnimationLocator GetListActiveQuests()
    {
        WaterdeepAnimationLocator listActiveQuests;
        if (m_InterfaceStatic != null)
        {
            listActiveQuests = m_InterfaceStatic.GetListActiveQuests();
            if (listActiveQuests != null)
                return listActiveQuests;
        }
        if (m_bActivated && m_InterfaceActivated != null)
        {
            listActiveQuests = m_InterfaceActivated.GetListActiveQuests();
            if (listActiveQuests != null)
                return listActiveQuests;
        }

        return null;
    }

    /// <summary>
    /// Does nothing when the state is unchanged. Otherwise it rebuilds the animation hooks only if
    /// a manager is given, then pulls data at once so a newly activated view is filled without
    /// waiting for the next Update.
    /// </summary>
    public void SetActivated(bool bActivated, AnimationManager animation_manager)
    {
        if (m_bActivated == bActivated)
            return;

        m_bActivated = bActivated;
        if (animation_manager != null)
            RebuildAnimationManager(animation_manager);

        UpdatePlayerData();
    }

    void Awake()
    {
        // A leading slash makes Find match only a root-level object with that name.
        GameObject animationManager = GameObject.Find("/Waterdeep Animation Manager");
        if (animationManager != null)
            m_AnimationManager = animationManager.GetComponent<WaterdeepAnimationManager>();

        m_PlayerIndex = 0;
        m_PlayerInstanceID = 0;
        m_PlayerDataBuffer = new byte[k_maxDataSize];
        // Pinning here is what lets UpdatePlayerData and the other readers take a stable address
        // every frame without allocating.
        m_PlayerDataHandle = GCHandle.Alloc(m_PlayerDataBuffer, GCHandleType.Pinned);
    }

    // Start is called before the first frame update
    void Start()
    {
        if (m_InterfaceStatic != null)
            m_InterfaceStatic.SetEnabled(m_PlayerIndex != 0);
        if (m_bActivated && m_InterfaceActivated != null)
            m_InterfaceActivated.SetEnabled(m_PlayerIndex != 0);
        // The status coroutine starts only if the game is online and this object is active when
        // Start runs; it then loops until the object is disabled or destroyed.
        if (WaterdeepLib.GetIsOnlineGame() && gameObject.activeSelf)
            StartCoroutine(UpdateOnlineStatus());
    }

    void OnDestroy()
    {
        // Releases the pin taken in Awake; the handle must be freed exactly once.
        m_PlayerDataHandle.Free();
    }

    // Update is called once per frame
    void Update()
    {
        // Player data is refreshed every frame, followed by either the AI-thinking state offline
        // or the timer and forfeit state online.
        UpdatePlayerData();
        if (WaterdeepLib.GetIsOnlineGame() == false)
            UpdatePlayerAIState();
        else
            UpdatePlayerOnlineState();
    }

    void UpdatePlayerData()
    {
        // Skipped when no player is assigned or the object is inactive, leaving the views with
        // their last values.
        if (m_PlayerIndex == 0 || (gameObject.activeInHierarchy == false))
            return;

        IntPtr bufferHandle = m_PlayerDataHandle.AddrOfPinnedObject();
        // A zero return is treated as failure; the struct is still read, but the check below
        // discards it.
        int    playerData = WaterdeepLib.GetGamePlayerState(m_PlayerIndex, bufferHandle, k_maxDataSize);
        GamePlayerState playerState = (GamePlayerState) Marshal.PtrToStructure(bufferHandle, typeof(GamePlayerState));
        // The faction and index checks reject a buffer that belongs to another player or faction.
        if ((playerData != 0) && (playerState.playerFaction == m_FactionIndex) && (playerState.playerIndex == m_PlayerIndex))
        {
            if (m_AnimationManager != null)
            {
                // Passed by ref, so the manager edits playerState in place before the card counts
                // below are adjusted.
                m_AnimationManager.SubtractAnimatingResources(ref playerState, (int) AnimationType.DRAW_INTRIGUE, m_PlayerInstanceID);
                // Adjust quests based on animation in progress
                int animItemsToActive    = m_AnimationManager.CountCurrentAnimationEntriesToDestination((int) AnimationType.MOVE_INTRIGUE_TO_ACTIVE_QUEST, m_PlayerInstanceID);
                // Cards still animating toward a pile are removed from its count. For example, 3
                // active quests with 2 cards in flight shows 1, and the clamp turns 1 − 2 into 0
                // rather than −1.
                playerState.cardCountActiveQuests    = Math.Max(playerState.cardCountActiveQuests - animItemsToActive, 0);
                int animItemsToComplete  = m_AnimationManager.CountCurrentAnimationEntriesToDestination((int) AnimationType.MOVE_INTRIGUE_TO_COMPLETE_QUEST, m_PlayerInstanceID);
                playerState.cardCountCompletedQuests = Math.Max(playerState.cardCountCompletedQuests - animItemsToComplete, 0);
                // Adjust intrigue based on animation in progress
                int animItemsToIntrigueDrawPile = m_AnimationManager.CountCurrentAnimationEntriesToDestination((int) AnimationType.MOVE_INTRIGUEDRAWPILE_TO_INTRIGUEDRAWSTACK_PREP, m_PlayerInstanceID);
                playerState.cardCountIntrigue        = Math.Max(playerState.cardCountIntrigue - animItemsToIntrigueDrawPile, 0);
            }

            // Cached only from accepted state; GetAvatarIndex returns this value.
            m_AvatarIndex = playerState.playerAvatar;
            if (m_InterfaceStatic != null)
                m_InterfaceStatic.SetPlayerData(playerState);
            if (m_bActivated && m_InterfaceActivated != null)
                m_InterfaceActivated.SetPlayerData(playerState);
        }
    }

    void UpdatePlayerAIState()
    {
        IntPtr bufferHandle = m_PlayerDataHandle.AddrOfPinnedObject();
        // The return value is not checked. isAIThinking counts as thinking only when it equals 1,
        // and the percentage is passed on unchanged.
        WaterdeepLib.GetGamePlayerAIState(m_PlayerIndex, bufferHandle, k_maxDataSize);
        GamePlayerAIState playerAIStat = (GamePlayerAIState) Marshal.PtrToStructure(bufferHandle, typeof(GamePlayerAIState));
        {
            if (m_InterfaceStatic != null)
                m_InterfaceStatic.SetPlayerAIState(playerAIStat.isAIThinking == 1, playerAIStat.aiThinkingPercentage);
            if (m_bActivated && m_InterfaceActivated != null)
                m_InterfaceActivated.SetPlayerAIState(playerAIStat.isAIThinking == 1, playerAIStat.aiThinkingPercentage);
        }
    }

    void UpdatePlayerOnlineState()
    {
        IntPtr bufferHandle = m_PlayerDataHandle.AddrOfPinnedObject();
        // The timer struct is copied out before GetGamePlayerInfo reuses the same buffer below.
        WaterdeepLib.GetGamePlayerTimer(m_PlayerIndex, bufferHandle, k_maxDataSize);
        GamePlayerTimer  gameTime = (GamePlayerTimer) Marshal.PtrToStructure(bufferHandle, typeof(GamePlayerTimer));
        {
            if (m_InterfaceStatic != null)
                m_InterfaceStatic.SetPlayerOnlineTimer(gameTime);
            if (m_bActivated && m_InterfaceActivated != null)
                m_InterfaceActivated.SetPlayerOnlineTimer(gameTime);
        }

        WaterdeepLib.GetGamePlayerInfo(m_PlayerIndex, bufferHandle, k_maxDataSize);
        GamePlayerInfo playerState = (GamePlayerInfo) Marshal.PtrToStructure(bufferHandle, typeof(GamePlayerInfo));
        {
            if (m_InterfaceStatic != null)
                m_InterfaceStatic.UpdtaePlayerForfeitStatus(playerState.forfeit != 0);
            if (m_bActivated && m_InterfaceActivated != null)
                m_InterfaceActivated.UpdtaePlayerForfeitStatus(playerState.forfeit != 0);
        }
    }

    /// <summary>
    /// Acts only when the active-quest locator is the WaterdeepAnimationLocatorActiveQuests
    /// subtype; otherwise the cast yields null and nothing happens.
    /// </summary>
    public void UpdateActiveQuestList()
    {
        WaterdeepAnimationLocatorActiveQuests listActiveQuests = GetListActiveQuests() as WaterdeepAnimationLocatorActiveQuests;
        if (listActiveQuests != null)
            listActiveQuests.UpdateMandatoryQuest();
    }

    /// <summary>
    /// A 64-slot ID array is pinned for the native call, which returns how many IDs it wrote. The
    /// views receive that count with the array, and the pin is released afterwards.
    /// </summary>
    public void RebuildPlayerIntrigueCardList(WaterdeepCardManager card_manager)
    {
        if (m_PlayerIndex == 0)
            return;

        int[] instanceIDS = new int[k_maxCardCount];
        GCHandle bufferHandle = GCHandle.Alloc(instanceIDS, GCHandleType.Pinned);
        IntPtr buffer_handle = bufferHandle.AddrOfPinnedObject();
        int number_of_ids = WaterdeepLib.GetInstanceList(GameData.WaterdeepInstanceListType.PLAYER_INTRIGUE, m_PlayerIndex, buffer_handle, k_maxCardCount);

        if (m_InterfaceStatic != null)
            m_InterfaceStatic.SetIntrigueCardList(number_of_ids, instanceIDS, card_manager);
        if (m_bActivated && m_InterfaceActivated != null)
            m_InterfaceActivated.SetIntrigueCardList(number_of_ids, instanceIDS, card_manager);

        bufferHandle.Free();
    }

    /// <summary>
    /// Same pattern as the intrigue list, followed by UpdateActiveQuestList so the mandatory-quest
    /// marker matches the new list.
    /// </summary>
    public void RebuildPlayerActiveQuestList(WaterdeepCardManager card_manager)
    {
        if (m_PlayerIndex == 0)
            return;

        int[] instanceIDS = new int[k_maxCardCount];
        GCHandle bufferHandle = GCHandle.Alloc(instanceIDS, GCHandleType.Pinned);
        IntPtr buffer_handle = bufferHandle.AddrOfPinnedObject();
        int number_of_ids = WaterdeepLib.GetInstanceList(GameData.WaterdeepInstanceListType.PLAYER_QUEST, m_PlayerIndex, buffer_handle, k_maxCardCount);

        if (m_InterfaceStatic != null)
            m_InterfaceStatic.SetActiveQuestList(number_of_ids, instanceIDS, card_manager);
        if (m_bActivated && m_InterfaceActivated != null)
            m_InterfaceActivated.SetActiveQuestList(number_of_ids, instanceIDS, card_manager);

        bufferHandle.Free();

        UpdateActiveQuestList();
    }

    /// <summary>
    /// Same pattern for completed quests, with no follow-up refresh.
    /// </summary>
    public void RebuildPlayerCompletedQuestList(WaterdeepCardManager card_manager)
    {
        if (m_PlayerIndex == 0)
            return;

        int[] instanceIDS = new int[k_maxCardCount];
        GCHandle bufferHandle = GCHandle.Alloc(instanceIDS, GCHandleType.Pinned);
        IntPtr buffer_handle = bufferHandle.AddrOfPinnedObject();
        int number_of_ids = WaterdeepLib.GetInstanceList(GameData.WaterdeepInstanceListType.PLAYER_COMPLETED, m_PlayerIndex, buffer_handle, k_maxCardCount);

        if (m_InterfaceStatic != null)
            m_InterfaceStatic.SetCompletedQuestList(number_of_ids, instanceIDS, card_manager);
        if (m_bActivated && m_InterfaceActivated != null)
            m_InterfaceActivated.SetCompletedQuestList(number_of_ids, instanceIDS, card_manager);

        bufferHandle.Free();
    }

    /// <summary>
    /// Skipped for an unassigned player or a null manager.
    /// </summary>
    public void RebuildAnimationManager(AnimationManager animation_manager)
    {
        if (m_PlayerIndex == 0 || animation_manager == null)
            return;

        if (m_InterfaceStatic != null)
            m_InterfaceStatic.RebuildAnimationManager(animation_manager, m_PlayerInstanceID);
        if (m_bActivated && m_InterfaceActivated != null)
            m_InterfaceActivated.RebuildAnimationManager(animation_manager, m_PlayerInstanceID);
    }

    public void OnPointerClick( PointerEventData eventData )
    {
        SwitchToActive();
    }

    /// <summary>
    /// Binds this player and the animation manager to the activated view and refills its quests.
    /// The three rebuilds then reach the activated view only if m_bActivated is already true.
    /// </summary>
    public void SwitchToActive()
    {
        if (m_InterfaceActivated != null)
        {
            m_InterfaceActivated.SetAssignedPlayerData(this, m_AnimationManager);
            m_InterfaceActivated.SetupActiveQuestList(m_PlayerIndex);

            WaterdeepCardManager card_manager = GameObject.Find("/Waterdeep Card Manager").GetComponent<WaterdeepCardManager>();
            if (card_manager != null)
            {
                RebuildPlayerIntrigueCardList(card_manager);
                RebuildPlayerActiveQuestList(card_manager);
                RebuildPlayerCompletedQuestList(card_manager);
            }
        }
    }

    /// <summary>
    /// Tries the static view first and stops if it handles the card. Otherwise it switches to the
    /// activated view and tries there, ignoring that result.
    /// </summary>
    public void MagnifyLordCard(int lordCardInstanceID)
    {
        if (m_InterfaceStatic != null)
        {
            if (m_InterfaceStatic.MagnifyLordCard(lordCardInstanceID) == true)
                return;
        }

        if (m_InterfaceActivated != null)
        {
            SwitchToActive();
            if (m_InterfaceActivated.MagnifyLordCard(lordCardInstanceID) == true)
                return;
        }
    }

    /// <summary>
    /// Polls once per second for as long as the coroutine runs, skipping both views while no player
    /// is assigned.
    /// </summary>
    IEnumerator UpdateOnlineStatus()
    {
        while (true)
        {
            if (m_InterfaceStatic != null && m_PlayerIndex != 0)
                m_InterfaceStatic.UpdatePlayerOnlineStatus((uint)m_PlayerIndex);
            if (m_bActivated && m_InterfaceActivated != null && m_PlayerIndex != 0)
                m_InterfaceActivated.UpdatePlayerOnlineStatus((uint)m_PlayerIndex);
            yield return new WaitForSeconds(1.0f);
        }
    }

}
