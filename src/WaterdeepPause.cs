/*
 * Drives the in-game pause menu. It loads and saves player options through PlayerPrefs, shows each
 * player's slot with AI level, rating, turn timer and forfeit state, and switches with animation
 * between the pause page, a card gallery and a rulebook. Init resets the slots, SetPlayerData then
 * fills one slot per player, and OnEnterMenu pins a shared byte buffer that Update passes to
 * native WaterdeepLib calls to read player info and timers. Page changes go through coroutines
 * that set the animator's isHidden flag, wait, and then call OnExitMenu or OnEnterMenu. So leaving
 * the pause page saves options and frees the buffer, and returning reloads them. Friend changes,
 * exit and forfeit hand off to Network, the profile manager and ScreenManager.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;
using System.Runtime.InteropServices;
using System.Collections;
using System.Collections.Generic;

public class WaterdeepPause : MonoBehaviour
{
    /// <summary>
    /// Byte size of each buffer handed to the native WaterdeepLib calls, both the shared pinned
    /// buffer and the temporary one in SetPlayerData; the returned structs are marshalled from the
    /// start of the buffer.
    /// </summary>
    public const int k_maxDataSize = 256;

    public UIP_ProfilePopup m_ProfileDisplay;
    public Image m_profileFactionImage;
    /// <summary>
    /// Indexed by slot, the same index as m_PlayerSlots, to pick the faction image shown beside the
    /// displayed profile.
    /// </summary>
    public Sprite[] m_profileFactionSprites;

    /// <summary>
    /// Instantiated once per slot in Init, under that slot's onlineStatusBase.
    /// </summary>
    public GameObject m_OnlineIndicatorPrefab;

    /// <summary>
    /// UI references and runtime state for one player slot; SetPlayerData picks the slot by the
    /// player's faction number.
    /// </summary>
    [System.Serializable]
    public struct PausePlayer
    {
        public GameObject baseObj;
        public Avatar_UI avatar;
        public Text name;
        public GameObject aiBase;
        public GameObject aiEasy;
        public GameObject aiMedium;
        public GameObject aiHard;
        public GameObject onlineStatusBase;
        public GameObject statsBase;
        public Text rating;
        public GameObject timerBase;
        public Text timer;

        // Internal use
        [HideInInspector]
        public uint playerID;
        /// <summary>
        /// Set by SetPlayerData. The local slot gets the profile display in OnEnterMenu, never gets
        /// an add-friend button, and supplies the name for the offline forfeit count.
        /// </summary>
        [HideInInspector]
        public bool bIsLocal;
        /// <summary>
        /// Rebuilt from the friend list on each online OnEnterMenu, and flipped locally when a
        /// friend add or remove is confirmed.
        /// </summary>
        [HideInInspector]
        public bool bIsFriend;
        /// <summary>
        /// Created in Init; Update switches it between the forfeit marker and the online status for
        /// the slot's player ID.
        /// </summary>
        [HideInInspector]
        public UIP_OnlineIndicator onlineIndicator;
    }
    public PausePlayer[] m_PlayerSlots;

    /// <summary>
    /// Seconds a hide coroutine waits after setting isHidden before it exits and deactivates the
    /// screen, which leaves time for the hide animation to play.
    /// </summary>
    public float m_waitTimeToDisable = 0.5f;

    public AudioSettingsHandler m_audioSettingsHandler;

    public Slider m_musicVolumeSlider;
    public Slider m_effectsVolumeSlider;

    /// <summary>
    /// Its value is saved as Option_AnimationSpeed; OnAnimSpeedChanged maps it to one of the three
    /// speed labels below.
    /// </summary>
    public Slider m_animationSpeedSlider;
    public GameObject m_animSpeedSlow;
    public GameObject m_animSpeedMed;
    public GameObject m_animSpeedFast;

    public Toggle m_ambientSoundsToggle;
    public Toggle m_confirmationsToggle;
    /// <summary>
    /// On means windowed, the inverse of Screen.fullScreen.
    /// </summary>
    public Toggle m_windowedScreenToggle;
    public Toggle m_mapWiggleToggle;
    public Toggle m_mapParallaxToggle;

    /// <summary>
    /// Deactivated in Init when the array is set.
    /// </summary>
    public GameObject[] m_ButtonsToDisableOnMobile;
    public GameObject m_confirmForfeitPopup;

    public GameObject m_addFriendButton;
    public Text m_addFriendButtonText;
    public GameObject m_addFriendPopup;
    public Text m_addFriendPopupText;

    public Avatar_UI m_addFriendAvatar;
    public Text m_addFriendName;
    public Text m_addFriendRating;

    public AmbianceController m_ambiance;

    public Animator m_cardGalleryAnimator;
    public UI_CardGallery m_cardGalleryScreen;

    public Animator m_rulebookAnimator;
    public UI_Rulebook m_rulebookScreen;

    public Animator m_pauseScreenAnimator;

    /// <summary>
    /// Shown only in online games, holding the current game ID.
    /// </summary>
    public GameObject m_OnlineGameNumberObj;
    public Text m_OnlineGameNumberText;

    /// <summary>
    /// Set once by Init; it selects the online behaviour in OnEnterMenu, Update, SetPlayerData and
    /// OnPlayerPressed.
    /// </summary>
    private bool m_bIsOnlineGame;
    /// <summary>
    /// Slot whose profile is displayed; OnAddFriendConfirmPressed acts on this slot.
    /// </summary>
    private int m_currentPlayerIndex;

    /// <summary>
    /// Starts at 0, so the first OnEnterMenu's call to OnPauseButtonPressed does nothing.
    /// </summary>
    private int m_currentScreen; //0 == pause, 1 == card gallery, 2 == rulebook
    /// <summary>
    /// Hash of the animator bool isHidden, computed in Init. Setting it true starts a hide
    /// animation; false starts a show animation.
    /// </summary>
    private int m_OpenParameterId;

    // Data buffer
    byte[] m_dataBuffer;
    /// <summary>
    /// Valid only between an OnEnterMenu and the next OnExitMenu; Update checks IsAllocated before
    /// using m_bufPtr.
    /// </summary>
    GCHandle m_hDataBuffer;
    System.IntPtr m_bufPtr;
    // Friend list
    List<FriendInfo> m_friendList;

    // Called from ScreenManager when display this screen is changed
    public void OnEnterMenu()
    {
        // Create our data buffer for communication between the local APIs
        m_dataBuffer = new byte[k_maxDataSize];
        // The buffer is pinned so its address stays fixed while native calls write into it; it
        // stays pinned until OnExitMenu frees the handle, or until an enter that comes again
        // without an exit (back from the gallery or rulebook) frees it here.
        if (m_hDataBuffer.IsAllocated) m_hDataBuffer.Free();
        m_hDataBuffer = GCHandle.Alloc(m_dataBuffer, GCHandleType.Pinned);
        m_bufPtr = m_hDataBuffer.AddrOfPinnedObject();

        // Loads the stored volumes into the two sliders; OnExitMenu stores them back.
        m_audioSettingsHandler.RetrieveAudioSliderSettings(m_musicVolumeSlider, m_effectsVolumeSlider);
        
        // Defaults to 1.0 when nothing is stored. OnAnimSpeedChanged is called directly so the
        // speed label matches the loaded value.
        float animSpeed = PlayerPrefs.GetFloat("Option_AnimationSpeed",  1.0f);
        m_animationSpeedSlider.value = animSpeed;
        OnAnimSpeedChanged();
        // Toggles are stored as 1 for on and 0 for off, and any value other than 1 turns the
        // toggle off. A missing key counts as on here and for ambient sounds, but parallax below
        // defaults to 0, so it starts off.
        int accessOption = PlayerPrefs.GetInt("Option_Confirmations", 1);
        if (accessOption != 1)
        {
            m_confirmationsToggle.isOn = false;
        }
        else
        {
            m_confirmationsToggle.isOn = true;
        }

        accessOption = PlayerPrefs.GetInt("Option_Ambient", 1);
        if (accessOption != 1)
        {
            m_ambientSoundsToggle.isOn = false;
        }
        else
        {
            m_ambientSoundsToggle.isOn = true;
        }

        // Read from the current screen mode rather than from PlayerPrefs, and not written back in
        // OnExitMenu.
        if (Screen.fullScreen == false)
            m_windowedScreenToggle.isOn = true;
        else
            m_windowedScreenToggle.isOn = false;

        accessOption = PlayerPrefs.GetInt("Option_MapParallax", 0);
        if (accessOption != 1)
        {
            m_mapParallaxToggle.isOn = false;
        }
        else
        {
            m_mapParallaxToggle.isOn = true;
        }

        // Gather our player info
        if (m_bIsOnlineGame)
        {
            m_OnlineGameNumberObj.SetActive(true);
            m_OnlineGameNumberText.text = WaterdeepLib.GetCurrentGameID().ToString();
            // Fetched fresh on each entry; a remote slot counts as a friend when any entry's
            // userID equals its playerID.
            m_friendList = Network.GetFriendsList();

            for (int i = 0; i < m_PlayerSlots.Length; ++i)
            {
                m_PlayerSlots[i].bIsFriend = false;

                // The local player's profile and faction image are shown by default, and that slot
                // becomes the current one.
                if (m_PlayerSlots[i].bIsLocal)
                {
                    m_ProfileDisplay.DisplayPlayerProfile(m_PlayerSlots[i].playerID);
                    m_profileFactionImage.sprite = m_profileFactionSprites[i];
                    m_currentPlayerIndex = i;
                }
                else
                {
                    for (int j = 0; j < m_friendList.Count; ++j)
                    {
                        if(m_friendList[j].userID == m_PlayerSlots[i].playerID)
                        {
                            m_PlayerSlots[i].bIsFriend = true;
                            break;
                        }
                    }
                }
            }
        }
        else
        {
            m_OnlineGameNumberObj.SetActive(false);
        }

        // If a sub-screen was last shown, this switches back to the pause page. When called from
        // TurnOnPause, m_currentScreen is already 0, so it does nothing and no loop of enters
        // starts.
        OnPauseButtonPressed();
    }

    void Update()
    {
        // Not while the gallery or rulebook is shown: TurnOffPause has freed the buffer then.
        if(m_bIsOnlineGame && m_hDataBuffer.IsAllocated)
        {
            for (int i = 0; i < m_PlayerSlots.Length; ++i )
            {
                // Every filled slot is polled each frame, and playerID 0 marks an empty slot. Both
                // native calls write into the same buffer, so each struct is marshalled out before
                // the next call overwrites it.
                if ( m_PlayerSlots[i].playerID != 0 )
                {
                    WaterdeepLib.GetGamePlayerInfo((int)m_PlayerSlots[i].playerID, m_bufPtr, k_maxDataSize);
                    GamePlayerInfo retInfo = (GamePlayerInfo)Marshal.PtrToStructure(m_bufPtr, typeof(GamePlayerInfo));

                    // A forfeited player shows a red name and the forfeit marker with no timer,
                    // and the timer lookup is skipped.
                    if(retInfo.forfeit != 0)
                    {
                        // Hide the timer
                        m_PlayerSlots[i].timerBase.SetActive(false);
                        m_PlayerSlots[i].name.color = Color.red;
                        m_PlayerSlots[i].onlineIndicator.ShowForfeit(true);
						continue;
                    }
					// Turn it back on
					m_PlayerSlots[i].timerBase.SetActive(true);

                    WaterdeepLib.GetGamePlayerTimer((int)m_PlayerSlots[i].playerID, m_bufPtr, k_maxDataSize);
                    GamePlayerTimer retTimer = (GamePlayerTimer)Marshal.PtrToStructure(m_bufPtr, typeof(GamePlayerTimer));
                    // Timers of a day or more show days and hours. For example, 50 hours gives 50
                    // / 24 = 2 days and 50 - 48 = 2 hours, shown as "2d 2h".
                    if (retTimer.timerHours >= 24)
                    {
                        int days = retTimer.timerHours / 24;
                        int hours = retTimer.timerHours - (days * 24);
                        m_PlayerSlots[i].timer.text = string.Empty + days + "d " + hours + "h";
                    }
                    else
                    {
                        // Shorter timers show zero-padded hh:mm:ss, so 5 h 3 m 7 s becomes
                        // "05:03:07".
                        m_PlayerSlots[i].timer.text = string.Empty + retTimer.timerHours.ToString().PadLeft(2, '0') + ":" + retTimer.timerMinutes.ToString().PadLeft(2, '0') + ":" + retTimer.timerSeconds.ToString().PadLeft(2, '0');
                    }

                    // Clears any earlier forfeit marker and refreshes the online status for this
                    // player ID.
                    m_PlayerSlots[i].onlineIndicator.ShowForfeit(false);
                    m_PlayerSlots[i].onlineIndicator.SetIndicator(m_PlayerSlots[i].playerID);
                }
            }
        }
    }

    // Called from ScreenManager when leaving the menu
    public void OnExitMenu()
    {
        // Dispose of our data buffer, unless an earlier exit (TurnOffPause) already did
        if (m_hDataBuffer.IsAllocated) m_hDataBuffer.Free();

        // Every option read in OnEnterMenu except the windowed toggle is written back, with
        // toggles stored as 1 for on and 0 for off.
        m_audioSettingsHandler.StoreAudioSliderSettings(m_musicVolumeSlider, m_effectsVolumeSlider);

        int accessOption = 1;

        float animSpeed = m_animationSpeedSlider.value;
        PlayerPrefs.SetFloat("Option_AnimationSpeed", animSpeed);

        accessOption = 0;
        if (m_confirmationsToggle.isOn == true)
        {
            accessOption = 1;
        }
        PlayerPrefs.SetInt("Option_Confirmations", accessOption);

        accessOption = 0;
        if (m_ambientSoundsToggle.isOn == true)
        {
            accessOption = 1;
        }
        PlayerPrefs.SetInt("Option_Ambient", accessOption);

        accessOption = 0;
        if (m_mapParallaxToggle.isOn == true)
        {
            accessOption = 1;
        }
        PlayerPrefs.SetInt("Option_MapParallax", accessOption);

        // Runs after the prefs are written, so the ambiance controller's volume update sees the
        // values just stored.
        m_ambiance.UpdateVolume();
    }

    public void OnWindowedModePressed()
    {
        // Keeps the current resolution and changes only the mode: toggle on passes fullscreen
        // false, giving a window.
        Screen.SetResolution(Screen.width, Screen.height, m_windowedScreenToggle.isOn == false);
    }

    public void OnAnimSpeedChanged()
    {
        float val = m_animationSpeedSlider.value;
        // Thresholds come from UI_SettingsMenu, and a value equal to either threshold falls in the
        // medium band. Exactly one of the three labels is active afterwards.
        if (val < UI_SettingsMenu.s_animSpeedLowThreshold)
        {
            m_animSpeedSlow.SetActive(true);
            m_animSpeedMed.SetActive(false);
            m_animSpeedFast.SetActive(false);
        }
        else if (val > UI_SettingsMenu.s_animSpeedHighThreshold)
        {
            m_animSpeedSlow.SetActive(false);
            m_animSpeedMed.SetActive(false);
            m_animSpeedFast.SetActive(true);
        }
        else
        {
            m_animSpeedSlow.SetActive(false);
            m_animSpeedMed.SetActive(true);
            m_animSpeedFast.SetActive(false);
        }
    }

    /// <summary>
    /// Must run before SetPlayerData and before the menu is first entered. It sets the online flag
    /// and the isHidden hash, resets every slot to hidden, not local and playerID 0, and gives each
    /// slot its online indicator.
    /// </summary>
    public void Init(bool bIsOnline)
    {
        m_bIsOnlineGame = bIsOnline;

        // The profile panel is used only online.
        m_ProfileDisplay.gameObject.SetActive(bIsOnline);
        m_OpenParameterId = Animator.StringToHash("isHidden");

        // RegisterMenu is removed from both sub-screens; this class calls their OnMenuEnter and
        // OnMenuExit itself in the coroutines below.
        Destroy(m_cardGalleryScreen.GetComponent<RegisterMenu>());
        Destroy(m_rulebookScreen.GetComponent<RegisterMenu>());
        
        // Init our players
        for (int i = 0; i < m_PlayerSlots.Length; ++i)
        {
            m_PlayerSlots[i].aiBase.SetActive(false);
            m_PlayerSlots[i].onlineStatusBase.SetActive(false);
            m_PlayerSlots[i].baseObj.SetActive(false);
            m_PlayerSlots[i].statsBase.SetActive(false);
            m_PlayerSlots[i].bIsLocal = false;
            m_PlayerSlots[i].playerID = 0;

			// Each Init call creates one new indicator per slot under that slot's
			// onlineStatusBase.
			GameObject indicatorObj = (GameObject)Instantiate (m_OnlineIndicatorPrefab);
			indicatorObj.transform.SetParent (m_PlayerSlots [i].onlineStatusBase.transform);
			m_PlayerSlots [i].onlineIndicator = indicatorObj.GetComponent<UIP_OnlineIndicator>();

        }

        // Turn off mobile buttons
        if (m_ButtonsToDisableOnMobile != null)
        {
            for (int i = 0; i < m_ButtonsToDisableOnMobile.Length; ++i)
            {
                m_ButtonsToDisableOnMobile[i].SetActive(false);
            }
        }
    }

    /// <summary>
    /// Fills the slot at the player's faction number, so each faction maps to a fixed slot and the
    /// faction must be a valid index into m_PlayerSlots.
    /// </summary>
    public void SetPlayerData(int playerID, GamePlayerState data, bool bIsLocal)
    {
        int faction = data.playerFaction;

        m_PlayerSlots[faction].baseObj.SetActive(true);
        m_PlayerSlots[faction].name.text = data.displayName;
        m_PlayerSlots[faction].avatar.SetAvatar(data.playerAvatar, true);
        m_PlayerSlots[faction].playerID = (uint)playerID;
        m_PlayerSlots[faction].bIsLocal = bIsLocal;

        // Setup timer state
        if (m_bIsOnlineGame)
        {
            // Online slots show their status and rating; the AI markers stay hidden as Init left
            // them.
            m_PlayerSlots[faction].onlineStatusBase.SetActive(true);
            m_PlayerSlots[faction].statsBase.SetActive(true);
            m_PlayerSlots[faction].rating.text = data.playerRating.ToString();
        }
        else
        {
            // Offline, a non-local player's AI level is read through a temporary pinned buffer
            // that is freed before returning, so this works whether or not the menu's shared
            // buffer is pinned.
            if (bIsLocal == false)
            {
                byte[] dataBuffer = new byte[k_maxDataSize];
                GCHandle hDataBuffer = GCHandle.Alloc(dataBuffer, GCHandleType.Pinned);
                System.IntPtr bufPtr = hDataBuffer.AddrOfPinnedObject();

                WaterdeepLib.GetGamePlayerAIState(playerID, bufPtr, k_maxDataSize);
                GamePlayerAIState retAIState = (GamePlayerAIState)Marshal.PtrToStructure(bufPtr, typeof(GamePlayerAIState));

                // isAIPlayer 0 hides the AI markers; 1 and 4 both show easy, 2 shows medium and 3
                // shows hard.
                m_PlayerSlots[faction].aiBase.SetActive(retAIState.isAIPlayer != 0);
                m_PlayerSlots[faction].aiEasy.SetActive((retAIState.isAIPlayer == 1 || retAIState.isAIPlayer == 4));
                m_PlayerSlots[faction].aiMedium.SetActive(retAIState.isAIPlayer == 2);
                m_PlayerSlots[faction].aiHard.SetActive(retAIState.isAIPlayer == 3);

                hDataBuffer.Free();
            }
        }
    }

    /// <summary>
    /// Does something only online. It shows the chosen slot's profile, copies the slot's name,
    /// rating and avatar into the add-friend popup, and sets the button and popup text for adding
    /// or removing. Local players get no button.
    /// </summary>
    public void OnPlayerPressed(int index)
    {
        if(m_bIsOnlineGame)
        {
            m_ProfileDisplay.DisplayPlayerProfile(m_PlayerSlots[index].playerID);
            m_profileFactionImage.sprite = m_profileFactionSprites[index];

            m_addFriendName.text = m_PlayerSlots[index].name.text;
            m_addFriendRating.text = m_PlayerSlots[index].rating.text;
            m_addFriendAvatar.SetAvatar(m_PlayerSlots[index].avatar.GetIndex(), true);
            m_addFriendButton.SetActive(!m_PlayerSlots[index].bIsLocal);

            m_currentPlayerIndex = index;

            if(m_PlayerSlots[index].bIsFriend)
            {
                // The size tags enlarge the first letter of each word.
                m_addFriendButtonText.text = "<size=52>R</size>EMOVE <size=52>F</size>RIEND";
                m_addFriendPopupText.text = "Remove this player from your friend list?";
            }
            else
            {
                m_addFriendButtonText.text = "<size=52>A</size>DD <size=52>F</size>RIEND";
                m_addFriendPopupText.text = "Add this player to your friend list?";
            }
        }
    }

    public void OnAddFriendPressed()
    {
        m_addFriendPopup.SetActive(true);
    }

    public void OnAddFriendConfirmPressed()
    {
        m_addFriendPopup.SetActive(false);

        // Removal goes by user ID, while adding goes by the displayed name.
        if(m_PlayerSlots[m_currentPlayerIndex].bIsFriend)
        {
            Network.RemoveFriendWithUserId(m_PlayerSlots[m_currentPlayerIndex].playerID);
        }
        else
        {
            Network.AddFriendFromUsername(m_PlayerSlots[m_currentPlayerIndex].name.text);
        }

        // The player is now (or no longer) a friend; this refreshes the button and popup text.
        m_PlayerSlots[m_currentPlayerIndex].bIsFriend = !m_PlayerSlots[m_currentPlayerIndex].bIsFriend;
        OnPlayerPressed(m_currentPlayerIndex);
    }

    /// <summary>
    /// Leaves the game without forfeiting. It saves options and frees the buffer through
    /// OnExitMenu, discards queued achievements, picks the front-end start screen by connection
    /// state, then exits the native game and returns to the front end.
    /// </summary>
    public void OnExitGamePressed()
    {
        OnExitMenu(); // Reset all menu options

        AchievementManagerWrapper achievementManagerWrapper = null;
        GameObject screenManager = GameObject.Find("/ScreenManager - Startup");
        if (screenManager != null)
        {
            achievementManagerWrapper = screenManager.GetComponent<AchievementManagerWrapper>();
        }

        // Queued achievements are cleared here, while a confirmed forfeit commits them.
        if (achievementManagerWrapper != null)
        {
            achievementManagerWrapper.ClearQueue();
        }

        // Connected players return to the online lobby, others to the offline game list.
        if ((Network.m_Network != null) && Network.m_Network.m_bConnectedToServer)
        {
            ScreenManager.s_onStartScreen = "Online Lobby";
        }
        else
        {
            ScreenManager.s_onStartScreen = "Offline Games";
        }

        WaterdeepLib.ExitCurrentGame();
        ScreenManager.instance.GoToFrontEndScreens(false);
    }
    public void OnForfeitButtonPressed()
    {
        m_confirmForfeitPopup.SetActive(true);
    }

    /// <summary>
    /// Confirms a forfeit. It saves options and frees the buffer, commits achievements, picks the
    /// start screen, counts an offline forfeit and deletes the save, then forfeits and exits the
    /// native game.
    /// </summary>
    public void OnForfeitConfirmPressed()
    {
        m_confirmForfeitPopup.SetActive(false);
        OnExitMenu(); // Reset all menu options

        // Looked up by tag; the profile update below is skipped when nothing is found.
        GameObject screenManager = GameObject.FindGameObjectWithTag("Screen Manager");

        // Commit the queued achievements before exiting
        AchievementManagerWrapper.instance.CommitQueue();

        if ((Network.m_Network != null) && Network.m_Network.m_bConnectedToServer)
        {
            ScreenManager.s_onStartScreen = "Online Lobby";
        }
        else
        {
            // Offline tutorials go back to the tutorial list and skip both the forfeit count and
            // the save deletion.
            if (WaterdeepLib.GetIsTutorialGame() )
            {
                ScreenManager.s_onStartScreen = "Tutorials";
            }
            else
            {
                ScreenManager.s_onStartScreen = "Offline Games";

                // Hotseat games count no forfeit. Other offline games add one to the local
                // player's offline profile, which is found by the local slot's name.
                if (WaterdeepLib.GetIsHotseatGame() == false)
                {
                    // Increment our forfeit tracker
                    string localName = string.Empty;
                    // Scans the first six slots; if none is local, localName stays empty for the
                    // profile lookup.
                    for (int i = 0; i < 6; ++i)
                    {
                        if (m_PlayerSlots[i].bIsLocal)
                        {
                            localName = m_PlayerSlots[i].name.text;
                            break;
                        }
                    }

                    // Finally we'll update our profile
                    if (screenManager != null)
                    {
                        ProfileManager profileManager = screenManager.GetComponent<ProfileManager>();
                        ProfileManager.OfflineProfileEntry profile = profileManager.GetProfile(localName);
                        if (profile != null)
                        {
                            profile.forfeits++;
                        }
                        // Saved even when no profile matched the name.
                        profileManager.Save();
                    }
                }
                
                // Delete our save state
                if(ScreenManager.s_shortFilename != string.Empty && ScreenManager.s_fullFilename != string.Empty)
                {
                    // Both save files are deleted only when both file names are set.
                    File.Delete(ScreenManager.s_shortFilename);
                    File.Delete(ScreenManager.s_fullFilename);
                }
            }
        }

        // Runs for every forfeit, online or offline, before the native game is exited.
        WaterdeepLib.NetworkForfeitGame(WaterdeepLib.GetCurrentGameID(), false);
        WaterdeepLib.ExitCurrentGame();

        ScreenManager.instance.GoToFrontEndScreens(false);
    }

    /// <summary>
    /// Switches to the pause page from the gallery or rulebook. It starts the sub-screen's hide
    /// animation and delayed disable, reactivates the pause page, and schedules TurnOnPause, which
    /// re-enters the menu at the end of the frame.
    /// </summary>
    public void OnPauseButtonPressed()
    {
        if(m_currentScreen != 0)
        {
            if(m_currentScreen == 1)
            {
                m_cardGalleryAnimator.SetBool(m_OpenParameterId, true);
                StartCoroutine(TurnOffCardGallery());
            }
            else if(m_currentScreen == 2)
            {
                m_rulebookAnimator.SetBool(m_OpenParameterId, true);
                StartCoroutine(TurnOffRulebook());
            }

            if(m_pauseScreenAnimator != null)
            {
                m_pauseScreenAnimator.gameObject.SetActive(true);
            }

            StartCoroutine(TurnOnPause());

            // Set before TurnOnPause runs, so the OnEnterMenu call from that coroutine does not
            // act again here.
            m_currentScreen = 0;
        }
    }

    /// <summary>
    /// Hides whichever page is current and shows the gallery. Leaving the pause page goes through
    /// TurnOffPause, and with it OnExitMenu, only when a pause animator is set.
    /// </summary>
    public void OnCardGalleryButtonPressed()
    {
        if (m_currentScreen != 1)
        {
            if (m_currentScreen == 0)
            {
                if (m_pauseScreenAnimator != null)
                {
                    m_pauseScreenAnimator.SetBool(m_OpenParameterId, true);

                    StartCoroutine(TurnOffPause());
                }
            }
            else if (m_currentScreen == 2)
            {
                m_rulebookAnimator.SetBool(m_OpenParameterId, true);
                StartCoroutine(TurnOffRulebook());
            }

            // Activated now; TurnOnCardGallery clears isHidden and enters the gallery at the end
            // of this frame.
            m_cardGalleryAnimator.gameObject.SetActive(true);

            StartCoroutine(TurnOnCardGallery());

            m_currentScreen = 1;
        }
    }
    /// <summary>
    /// Same switch as for the gallery, targeting the rulebook instead.
    /// </summary>
    public void OnRulebookButtonPressed()
    {
        if (m_currentScreen != 2)
        {
            if (m_currentScreen == 0)
            {
                if (m_pauseScreenAnimator != null)
                {
                    m_pauseScreenAnimator.SetBool(m_OpenParameterId, true);

                    StartCoroutine(TurnOffPause());
                }
            }
            else if (m_currentScreen == 1)
            {
                m_cardGalleryAnimator.SetBool(m_OpenParameterId, true);
                StartCoroutine(TurnOffCardGallery());
            }

            m_rulebookAnimator.gameObject.SetActive(true);

            StartCoroutine(TurnOnRulebook());

            m_currentScreen = 2;
        }
    }

    /// <summary>
    /// Waits until the end of the frame after activation, then clears isHidden to play the show
    /// animation and enters the gallery.
    /// </summary>
    IEnumerator TurnOnCardGallery()
    {
        yield return new WaitForEndOfFrame();

        m_cardGalleryAnimator.SetBool(m_OpenParameterId, false);
        m_cardGalleryScreen.OnMenuEnter();
    }

    /// <summary>
    /// Waits m_waitTimeToDisable for the hide animation, then exits and deactivates the gallery.
    /// </summary>
    IEnumerator TurnOffCardGallery()
    {
        yield return new WaitForSeconds(m_waitTimeToDisable);

        m_cardGalleryScreen.OnMenuExit(false);
        m_cardGalleryScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// Same timing as TurnOnCardGallery, for the rulebook.
    /// </summary>
    IEnumerator TurnOnRulebook()
    {
        yield return new WaitForEndOfFrame();

        m_rulebookAnimator.SetBool(m_OpenParameterId, false);

        m_rulebookScreen.OnMenuEnter();
    }
    /// <summary>
    /// Same timing as TurnOffCardGallery, for the rulebook.
    /// </summary>
    IEnumerator TurnOffRulebook()
    {
        yield return new WaitForSeconds(m_waitTimeToDisable);

        m_rulebookScreen.OnMenuExit(false);
        m_rulebookScreen.gameObject.SetActive(false);
    }

    /// <summary>
    /// Shows the pause page at the end of the frame and re-runs OnEnterMenu, which pins a new
    /// buffer and reloads options and friend state.
    /// </summary>
    IEnumerator TurnOnPause()
    {
        yield return new WaitForEndOfFrame();
        if(m_pauseScreenAnimator != null)
        {
            m_pauseScreenAnimator.SetBool(m_OpenParameterId, false);
        }

        OnEnterMenu();
    }
    IEnumerator TurnOffPause()
    {
        yield return new WaitForSeconds(m_waitTimeToDisable);
        // OnExitMenu runs here and OnEnterMenu runs in TurnOnPause; either one may also come from
        // the menu's own enter or exit, and each frees a buffer that is still pinned.
        OnExitMenu();
        // The pause page is deactivated only after the hide wait.
        if(m_pauseScreenAnimator != null)
        {
            m_pauseScreenAnimator.gameObject.SetActive(false);
        }
    }
}
