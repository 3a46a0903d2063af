/*
 * Runs the quick-match setup screen. OnEnterMenu loads the saved rating spread, turn timer, wait
 * time and expansion toggles from PlayerPrefs, locks any expansion missing from the purchase flags
 * and resets the seats, and the buttons then cycle indexes into parallel option tables and refresh
 * their labels. Picking a faction shows a popup, starts a minimum-display coroutine and sends a
 * matchmaking request built from the toggles and the seat count. The server reply is handled at
 * once if that time has passed; otherwise it is held until the coroutine ends, so the popup is
 * visible for at least m_minDialogDisplayTime. OnExitMenu saves the settings and stops the
 * coroutine.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class UI_QuickMatch : UI_NetworkBase
{
    public Text m_RankingValue;
    public Text m_TimerValue;
    public Text m_ExpireValue;
    public GameObject m_sixthPlayerSlotBase;    // base to hide with entire sixth slot
    public Toggle m_skullportToggle;
    public GameObject m_skullportLockObj;
    public Toggle m_undermountainToggle;
    public GameObject m_undermountainLockObj;
    public Toggle m_longGameToggle;
    public GameObject m_longGameLockObj;
    public Animator m_factionSelectAnimator;
    public GameObject m_sixthPlayerFactionSelect;
    public GameObject m_messagePopup;
    public GameObject m_messagePopupCancelButton;
    public Text m_messagePopupText;
    /// <summary>
    /// Seconds, because ProcessDelayTime compares it against summed Time.time deltas.
    /// </summary>
    public float m_minDialogDisplayTime;
    public GameObject m_startButton;
    public UIP_CreateGameSlot m_localPlayerSlot;
    /// <summary>
    /// Five seats, indexes 0 to 4. Index 4 is the sixth-player seat, and the seat counts skip index
    /// 0 because they already start at 2.
    /// </summary>
    public UIP_CreateGameSlot[] m_factionSlots;
    /// <summary>
    /// Kept so that exit or cancel can stop the coroutine; it is nulled afterwards so StopCoroutine
    /// is not called on a stale handle.
    /// </summary>
    private Coroutine m_delayCoroutine;
    /// <summary>
    /// Faction index from OnFactionSelectPressed, sent as avatarColorIndex.
    /// </summary>
    private uint m_factionSelected;
    /// <summary>
    /// One shared "(OPEN)" placeholder with zeroed ids, placed into every seat that is switched on.
    /// </summary>
    private FriendInfo m_defaultDraggable;

	/// <summary>
	/// These three fields hold indexes into the option tables, not raw values; the label methods
	/// index the text arrays directly, so each must stay in range.
	/// </summary>
	private int m_rankSpread;
	private int m_gameTime;
    private int m_waitTime;

    /// <summary>
    /// Rating spreads that pair with the text array below by position, both six long; 0 is shown as
    /// "Any".
    /// </summary>
    private readonly int[] s_QuickMatchRateOptions = new int[] { 0, 100, 200, 300, 400, 500, };
    private readonly string[] s_QuickMatchRateOptionsText = new string[] { "Any", "+/- 100", "+/- 200", "+/- 300", "+/- 400", "+/- 500" };

    /// <summary>
    /// Wait times in seconds (900, 3600, 7200, 43200, 86400, 259200, 604800), which pair by
    /// position with the seven labels below.
    /// </summary>
    private readonly int[] s_PlayerWaitTimeOptions = new int[] { 1 * 60 * 15, 1 * 60 * 60, 1 * 60 * 60 * 2, 1 * 60 * 60 * 12, 1 * 60 * 60 * 24, 1 * 60 * 60 * 24 * 3, 1 * 60 * 60 * 24 * 7 };
    private readonly string[] s_PlayerWaitTimeText = new string[] { "15 Mins.", "1 Hour", "2 Hours", "12 Hours", "1 Day", "3 Days", "7 Days" };

    /// <summary>
    /// Reply code held while the minimum popup time has not yet passed.
    /// </summary>
    private int m_matchmakingReplyData;
    private bool m_bMinDialogDisplayTimeReached;
    private bool m_bProcessMatchmakingReply;
    private InAppPurchaseWrapper m_InAppPurchase;

    private void Awake()
    {
        // The IAP wrapper is looked up by tag and may stay null; every expansion check is skipped
        // in that case.
        if (m_InAppPurchase == null)
        {
            GameObject iapManagerObject = GameObject.FindGameObjectWithTag("IAP Manager");
            if (iapManagerObject != null)
            {
                m_InAppPurchase = iapManagerObject.GetComponent<InAppPurchaseWrapper>();
            }
        }
        m_defaultDraggable = new FriendInfo();
        m_defaultDraggable.displayName = "(OPEN)";
        m_defaultDraggable.userAvatar = 0;
        m_defaultDraggable.userID = 0;
        m_defaultDraggable.userRating = 0;
    }

	public void OnEnterMenu()
	{
		// Settings must load first, because the label updates and the sixth-seat check read the
		// indexes and toggles it sets.
		RetreiveSettings ();
        CheckSixthPlayerSlot();
        UpdateRankingLabel();
        UpdateTimerLabel();
        UpdateWaitTimerLabel();

        m_delayCoroutine = null;
        m_bMinDialogDisplayTimeReached = false;
        m_bProcessMatchmakingReply = false;

        FriendInfo localPlayer = new FriendInfo();
        localPlayer.displayName = m_localPlayerProfile.displayName;
        localPlayer.userAvatar = m_localPlayerProfile.userAvatar;
        localPlayer.userID = 1;
        localPlayer.userRating = m_localPlayerProfile.userGameStats.userRating;

        m_localPlayerSlot.SetDataOnline(true, localPlayer, "Add A Player");

        // All five seats are cleared, then seat 0 gets the open placeholder, leaving only seat 0
        // active.
        for (int index = 0; index < 5; index++)
        {
            m_factionSlots[index].ClearSlotOnline("Add A Player");
        }

        m_factionSlots[0].SetDataOnline(true, m_defaultDraggable, "Add A Player");
        // Run once the seats are reset, so seats filled on an earlier visit do not force the long game on.
        OnGameTypeChanged();
    }

    public void OnExitMenu(bool bUnderPopup)
    {
        m_factionSelectAnimator.SetBool("Open", false);

        StoreSettings();

        if (m_delayCoroutine != null)
        {
            StopCoroutine(m_delayCoroutine);
            m_delayCoroutine = null;
        }
    }

	public void OnRankingButtonPressed()
	{
		// Steps to the next option and wraps, for example index 5 becomes 6, which is out of
		// range, so it resets to 0 ("Any").
		m_rankSpread++;
		if (m_rankSpread < 0 || m_rankSpread >= s_QuickMatchRateOptions.Length)
		{
			m_rankSpread = 0;
		}
		UpdateRankingLabel();
	}

	public void OnTimerButtonPressed()
	{
		m_gameTime++;
		if (m_gameTime < 0 || m_gameTime >= PlayerTimers.s_playerTimerOptions.Length)
		{
			m_gameTime = 0;
		}
		UpdateTimerLabel();
	}

    /// <summary>
    /// Both expansions on forces the long game on and neither forces it off; with exactly one on,
    /// the player's choice stands.
    /// </summary>
    public void OnGameTypeChanged()
    {
        if (m_undermountainToggle.isOn && m_skullportToggle.isOn)
        {
            m_longGameToggle.isOn = true;
        }
        else if (!m_undermountainToggle.isOn && !m_skullportToggle.isOn)
        {
            m_longGameToggle.isOn = false;
        }
        // This runs before the count so that seat 4 is already cleared when no expansion is on,
        // which means a count of 6 is only possible with an expansion.
        CheckSixthPlayerSlot();

        uint totalPlayers = 2;   // assume local player, folks/quick join player, new player slot
        for (int index = 1; index < 5; index++)
        {
            if (m_factionSlots[index].m_bActive)
            {
                totalPlayers++;
            }
        }
        // For example, with seats 1 to 4 all active the count is 2 + 4 = 6, so the long game is
        // forced on.
        if (totalPlayers == 6) m_longGameToggle.isOn = true;
    }

    public void OnWaitTimerButtonPressed()
    {
        m_waitTime++;
        if (m_waitTime < 0 || m_waitTime >= s_PlayerWaitTimeOptions.Length)
        {
            m_waitTime = 0;
        }
        UpdateWaitTimerLabel();
    }

    /// <summary>
    /// Toggles one seat between the open placeholder and empty, then reapplies the long-game rules
    /// to the new count.
    /// </summary>
    public void OnPlayerPressed(int index)
    {
        if (!m_factionSlots[index].m_bActive)
        {
            m_factionSlots[index].SetDataOnline(true, m_defaultDraggable, "Add A Player");
        }
        else
        {
            m_factionSlots[index].ClearSlotOnline("Add A Player");
        }

        OnGameTypeChanged();
    }

    public void OnCreateMatchmakingButtonPressed()
    {
        // NOTE: checking for IAP of expansions is already done in the create quickmatch game functions
		m_factionSelectAnimator.SetBool("Open", true);
    }

    public void OnFactionSelectPressed(int index)
    {
		m_factionSelected = (uint)index;
		m_factionSelectAnimator.SetBool("Open", false);

		m_messagePopupText.text = "Creating a Quick Match game...";
        m_messagePopup.SetActive(true);
        m_messagePopupCancelButton.SetActive(false);

        // StartCoroutine runs the coroutine up to its first yield, which sets the reached flag to
        // false before the request goes out, so an early reply is buffered.
        m_delayCoroutine = StartCoroutine(ProcessDelayTime(m_minDialogDisplayTime));

		CreateQuickMatchGame();
    }

    /// <summary>
    /// Stops the timer and clears both flags so that a buffered reply is never processed after the
    /// cancel.
    /// </summary>
    public void HandleCreateCanceled()
    {
        if (m_delayCoroutine != null)
        {
            StopCoroutine(m_delayCoroutine);
            m_delayCoroutine = null;
        }
        m_bMinDialogDisplayTimeReached = false;
        m_bProcessMatchmakingReply = false;
    }

    /// <summary>
    /// The sixth seat is shown only when an expansion is on; otherwise seat 4 is emptied so it
    /// drops out of the player counts.
    /// </summary>
    public void CheckSixthPlayerSlot()
    {
        if (m_undermountainToggle.isOn || m_skullportToggle.isOn)
        {
            m_sixthPlayerSlotBase.SetActive(true);
            m_sixthPlayerFactionSelect.SetActive(true);
        }
        else
        {
            m_factionSlots[4].ClearSlotOnline("Add A Player");
            m_sixthPlayerSlotBase.SetActive(false);
            m_sixthPlayerFactionSelect.SetActive(false);
        }
    }

    protected override void NetworkStart()
    {
    }

    protected override void NetworkOnDestroy()
    {
    }

    protected override void NetworkEventCallback(NetworkEvent.EventType eventType, int eventData)
    {
        base.NetworkEventCallback(eventType, eventData);

        // Handle any events that do not result in a state change
        if (eventType == NetworkEvent.EventType.Event_MatchmakingReply)
        {
            // If the minimum time has not passed, the reply is stored, and a later reply
            // overwrites an earlier one; ProcessDelayTime handles it when the timer ends.
            if (m_bMinDialogDisplayTimeReached)
            {
                ProcessMatchmakingReply(eventData);
            }
            else
            {
                m_matchmakingReplyData = eventData;
                m_bProcessMatchmakingReply = true;
            }
        }
    }

    private void UpdateRankingLabel()
    {
		m_RankingValue.text = s_QuickMatchRateOptionsText[m_rankSpread].ToString();
    }

    private void UpdateTimerLabel()
    {
        m_TimerValue.text = PlayerTimers.s_playerTimerText[m_gameTime];
    }

    private void UpdateWaitTimerLabel()
    {
        m_ExpireValue.text = s_PlayerWaitTimeText[m_waitTime];
    }

    private void ProcessMatchmakingReply(int eventData)
    {
        // Pending and failure codes keep the popup open with a cancel button, success closes the
        // popup and pops the scene, and any other code is ignored.
        ECreateMatchmakingError netError = (ECreateMatchmakingError)eventData;
        switch (netError)
        {
            case ECreateMatchmakingError.NETMSG_MATCHMAKING_PENDING:
            {
                m_messagePopupText.text = "Creating a Quick Match game...";
                m_messagePopupCancelButton.SetActive(true);
                m_messagePopup.SetActive(true);
            }
            return;
            case ECreateMatchmakingError.NETMSG_MATCHMAKING_SUCCESS:
            {
                m_bProcessMatchmakingReply = false;
                m_messagePopup.SetActive(false);
                ScreenManager.instance.PopScene();
            }
            return;
            case ECreateMatchmakingError.NETMSG_MATCHMAKING_FAILED:
            {
                m_messagePopupText.text = "Creating this Quick Match failed.";
                m_messagePopupCancelButton.SetActive(true);
                m_messagePopup.SetActive(true);
            }
            break;
            case ECreateMatchmakingError.NETMSG_MATCHMAKING_TOO_MANY_OPEN:
            {
                m_messagePopupText.text = "Creating this Quick Match failed.\nToo many games open.";
                m_messagePopupCancelButton.SetActive(true);
                m_messagePopup.SetActive(true);
            }
            return;
        }
    }

    private void CreateQuickMatchGame()
	{
        GameParameters gameParameters = new GameParameters();
        // gameType bits: 2 for the long game, 4 for Undermountain, 8 for Skullport; for example,
        // long game plus Skullport gives 10.
        gameParameters.gameType = 0;
        gameParameters.gameType |= (ushort)((m_longGameToggle.isOn) ? 2 : 0);
        gameParameters.gameType |= (ushort)((m_undermountainToggle.isOn) ? 4 : 0);
        gameParameters.gameType |= (ushort)((m_skullportToggle.isOn) ? 8 : 0);

        // verify expansion support
        if (m_InAppPurchase != null)
        {
            uint setExpansionFlags = gameParameters.gameType;
            uint availableExpansionFlags = m_InAppPurchase.GetAvailableScenarioFlags();
            // Every bit that is set must be available; for example, set 10 with available 2 gives
            // 10 & 2 = 2, which is not 10, so no request is sent.
            if ((setExpansionFlags & availableExpansionFlags) != setExpansionFlags)
            {
                return;
            }
        }

        // The same count as in OnGameTypeChanged: a base of 2 plus each active seat from 1 to 4.
        uint totalPlayers = 2;   // assume local player, folks/quick join player, new player slot
		for (int index = 1; index < 5; index++)
		{
			if (m_factionSlots[index].m_bActive)
			{
				totalPlayers++;
			}
		}

        var playerParameters = new GamePlayerParameters()
        {
            avatar = (byte)m_localPlayerProfile.userAvatar,
            avatarColorIndex = (byte)m_factionSelected
        };
        // The player parameters are sent before the request; the request passes actual values
        // taken from the option tables, not indexes.
        Network.SendPlayerParameters(playerParameters);
        Network.RequestMatchmaking(totalPlayers, (uint)PlayerTimers.s_playerTimerOptions[m_gameTime], (uint)s_QuickMatchRateOptions[m_rankSpread], (uint)s_PlayerWaitTimeOptions[m_waitTime], gameParameters);

		return;
	}

	/// <summary>
	/// Adds the Time.time change once per frame until the total reaches the delay, then sets the
	/// flag and replays any buffered reply. With a delay of 0 the loop never runs and the flag is
	/// set inside StartCoroutine.
	/// </summary>
	private System.Collections.IEnumerator ProcessDelayTime(float totalDelayTime)
	{
		float accumulatedTime = 0.0f;
		float previousTime = Time.time;
		m_bMinDialogDisplayTimeReached = false;
		while (accumulatedTime < totalDelayTime)
		{
			accumulatedTime += Time.time - previousTime;
			previousTime = Time.time;
			yield return new WaitForEndOfFrame();
		}
		m_bMinDialogDisplayTimeReached = true;
        if (m_bProcessMatchmakingReply)
        {
            ProcessMatchmakingReply(m_matchmakingReplyData);
        }
	}

	private void RetreiveSettings()
	{
		// Saved raw values (for example 300) are mapped back to the index of the closest table
		// entry, and any out-of-range index falls back to 0.
		int savedRatingSpread = PlayerPrefs.GetInt("matchmaking_RatingSpread", s_QuickMatchRateOptions[0]);
		m_rankSpread = PlayerTimers.GetClosestValue(savedRatingSpread, s_QuickMatchRateOptions);
		if (m_rankSpread < 0 || m_rankSpread >= s_QuickMatchRateOptions.Length)
		{
			m_rankSpread = 0;
		}

		int savedTimer = PlayerPrefs.GetInt("matchmaking_Timer", PlayerTimers.s_playerTimerOptions[0]);
        m_gameTime = PlayerTimers.GetClosestValue(savedTimer, PlayerTimers.s_playerTimerOptions);
        if (m_gameTime < 0 || m_gameTime >= PlayerTimers.s_playerTimerOptions.Length)
        {
            m_gameTime = 0;
        }

        int savedWaitTime = PlayerPrefs.GetInt("matchmaking_WaitTime", s_PlayerWaitTimeOptions[0]);
        m_waitTime = PlayerTimers.GetClosestValue(savedWaitTime, s_PlayerWaitTimeOptions);
        if (m_waitTime < 0 || m_waitTime >= s_PlayerWaitTimeOptions.Length)
        {
            m_waitTime = 0;
        }

        // Toggles are stored as 1 or 0; any other stored number reads as off.
        int expansionSetting = PlayerPrefs.GetInt("matchmaking_Undermountain", 0);
		m_undermountainToggle.isOn = (expansionSetting == 1);

        expansionSetting = PlayerPrefs.GetInt("matchmaking_Skullport", 0);
		m_skullportToggle.isOn = (expansionSetting == 1);

        expansionSetting = PlayerPrefs.GetInt("matchmaking_LongGame", 0);
		m_longGameToggle.isOn = (expansionSetting == 1);

        // Availability overrides the saved toggles: a missing bit shows the lock, turns the toggle
        // off and makes it non-interactive.
        if (m_InAppPurchase != null)
        {
            uint availableScenarios = m_InAppPurchase.GetAvailableScenarioFlags();
	        if ((availableScenarios & 2) == 0)
	        {
                m_longGameLockObj.SetActive(true);
                m_longGameToggle.isOn = false;
                m_longGameToggle.interactable = false;
	        }
	        else
	        {
                m_longGameLockObj.SetActive(false);
                m_longGameToggle.interactable = true;
	        }
	        if ((availableScenarios & 4) == 0)
	        {
                m_undermountainLockObj.SetActive(true);
                m_undermountainToggle.isOn = false;
                m_undermountainToggle.interactable = false;
	        }
	        else
	        {
                m_undermountainLockObj.SetActive(false);
                m_undermountainToggle.interactable = true;
	        }
	        if ((availableScenarios & 8) == 0)
	        {
                m_skullportLockObj.SetActive(true);
                m_skullportToggle.isOn = false;
                m_skullportToggle.interactable = false;
	        }
	        else
	        {
		        m_skullportLockObj.SetActive(false);
                m_skullportToggle.interactable = true;
	        }
        }
	}

	/// <summary>
	/// Stores table values rather than indexes, and RetreiveSettings maps them back to the nearest
	/// entry.
	/// </summary>
	private void StoreSettings()
	{
        PlayerPrefs.SetInt("matchmaking_RatingSpread", s_QuickMatchRateOptions[m_rankSpread]);
        PlayerPrefs.SetInt("matchmaking_Timer", PlayerTimers.s_playerTimerOptions[m_gameTime]);
        PlayerPrefs.SetInt("matchmaking_WaitTime", s_PlayerWaitTimeOptions[m_waitTime]);

        PlayerPrefs.SetInt("matchmaking_Undermountain", (m_undermountainToggle.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("matchmaking_Skullport", (m_skullportToggle.isOn) ? 1 : 0);
        PlayerPrefs.SetInt("matchmaking_LongGame", (m_longGameToggle.isOn) ? 1 : 0);
	}
}
