/*
 * Builds the front end's online screens as GameObject trees, filling each screen component's
 * fields with the objects it creates and wiring buttons and toggles to that component's handlers.
 * Build makes the join/view screen before the lobby because the lobby keeps it as its
 * m_joinGameScreen. Shared helpers build seats, faction pickers, content icons with locks, the
 * profile popup, the game-list row prefab and a one-on toggle group, so the join and quick-match
 * screens differ mostly in seat count and in which fields they fill. Popups are built and then
 * deactivated, so screens start with them hidden.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The front end's online screens: the log-in ("Login", opened from the main menu), "Connecting", the lobby ("Online
/// Lobby"), the seats of one game ("Join/View Game") and "Quick Match".
/// </summary>
public static class OnlineScreens
{
	public static void Build(GameObject frontEnd, Sprite[] avatars)
	{
		BuildLogin(frontEnd);
		// The Connecting screen gets only a label and no component, so it has no logic of its own.
		SceneKit.Label("Label", FrontEndScreens.Screen("Connecting", frontEnd, "Connecting"), "Connecting...");
		// Built before the lobby because BuildLobby needs this component to store as the screen
		// its games open; swapping these two lines would leave nothing to pass.
		UI_OnlineJoinViewGame join = BuildJoinViewGame(frontEnd, avatars);
		BuildLobby(frontEnd, avatars, join);
		BuildQuickMatch(frontEnd, avatars);
	}

	/// <summary>The online-status dots (online, offline, away, unknown) and the forfeit mark, as a prefab; each is hidden until set.</summary>
	public static GameObject IndicatorPrefab()
	{
		// The indicator has no parent, so it stays outside every screen tree and serves only as
		// the template handed to PlayerLoop.MakePrefab below.
		UIP_OnlineIndicator indicator = SceneKit.UI("OnlineIndicator", null, typeof(UIP_OnlineIndicator)).GetComponent<UIP_OnlineIndicator>();
		indicator.m_IndicatorOnline = Dot("Online", indicator.gameObject, Color.green);
		indicator.m_IndicatorOffline = Dot("Offline", indicator.gameObject, Color.white);
		indicator.m_IndicatorAway = Dot("Away", indicator.gameObject, Color.white);
		indicator.m_IndicatorUnknown = Dot("Unknown", indicator.gameObject, Color.white);
		indicator.m_IndicatorForfeit = Dot("Forfeit", indicator.gameObject, Color.red);
		PlayerLoop.MakePrefab(indicator.gameObject);
		return indicator.gameObject;
	}

	static GameObject Dot(string name, GameObject indicator, Color color)
	{
		GameObject dot = SceneKit.Image(name, indicator, color).gameObject;
		dot.SetActive(false);
		return dot;
	}

	static void BuildLogin(GameObject frontEnd)
	{
		GameObject screen = FrontEndScreens.Screen("Login", frontEnd, "Login");
		UI_Login login = screen.AddComponent<UI_Login>();
		login.m_emailPrompt = SceneKit.UI("EmailField", screen, typeof(InputField)).GetComponent<InputField>();
		login.m_passwordPrompt = SceneKit.UI("PasswordField", screen, typeof(InputField)).GetComponent<InputField>();
		// Explicit navigation links the two fields both ways: down from email goes to password, up
		// from password goes back, and no other moves are set.
		login.m_emailPrompt.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnDown = login.m_passwordPrompt };
		login.m_passwordPrompt.navigation = new Navigation { mode = Navigation.Mode.Explicit, selectOnUp = login.m_emailPrompt };
		login.m_rememberPasswordCheckBox = SceneKit.Toggle("RememberPasswordToggle", screen, false);
		SceneKit.Button("LoginButton", screen, login.OnClickLoginButton);
		SceneKit.Button("ForgotPasswordButton", screen, login.OnClickForgotPasswordButton);
		login.m_connectionPopup = SceneKit.UI("ConnectionPopup", screen);
		login.m_connectionPopupMessage = SceneKit.Label("Message", login.m_connectionPopup, "");
		// This back button only hides the popup; the login screen stays open behind it.
		login.m_connectionPopupBackButton = SceneKit.Button("BackButton", login.m_connectionPopup, () => login.m_connectionPopup.SetActive(false)).gameObject;
		FrontEndScreens.Back(screen);
	}

	static void BuildLobby(GameObject frontEnd, Sprite[] avatars, UI_OnlineJoinViewGame join)
	{
		GameObject screen = FrontEndScreens.Screen("OnlineLobby", frontEnd, "Online Lobby");
		UI_OnlineLobby lobby = screen.AddComponent<UI_OnlineLobby>();
		lobby.m_joinGameScreen = join;
		lobby.m_userNameLabel = SceneKit.Label("UserName", screen, "");
		lobby.m_userRatingLabel = SceneKit.Label("UserRating", screen, "");
		lobby.m_userAvatar = FrontEndScreens.Avatar(screen, avatars);

		// The three tabs act as one toggle group: one is on at a time.
		UnityAction changed = lobby.OnToggleButtonPressed;
		// The active-games tab starts on, so the group begins with exactly one tab on.
		lobby.m_Toggle_ActiveGameList = SceneKit.Toggle("ActiveGamesToggle", screen, true);
		lobby.m_Toggle_CompletedGameList = SceneKit.Toggle("CompletedGamesToggle", screen, false);
		lobby.m_Toggle_FindGameList = SceneKit.Toggle("FindGamesToggle", screen, false);
		// With the group in place, the lobby's handler runs once per tab switch, and not when the
		// other tabs are switched off silently.
		Group(changed, lobby.m_Toggle_ActiveGameList, lobby.m_Toggle_CompletedGameList, lobby.m_Toggle_FindGameList);
		lobby.m_ActiveListText = SceneKit.Label("ListTitle", screen, "");

		// The list; each row's buttons open or delete its game.
		UIC_OnlineGameList list = lobby.m_onlineGameList = SceneKit.UI("GameList", screen, typeof(UIC_OnlineGameList)).GetComponent<UIC_OnlineGameList>();
		GameList(list);

		lobby.m_confirmPopup = SceneKit.UI("ConfirmPopup", screen);
		lobby.m_confirmPopupText = SceneKit.Label("Text", lobby.m_confirmPopup, "");
		SceneKit.Button("ConfirmButton", lobby.m_confirmPopup, lobby.OnConfirmButtonPressed);
		SceneKit.Button("CancelButton", lobby.m_confirmPopup, lobby.OnCancelButtonPressed);
		// Deactivated only after its text and buttons are added, so the lobby opens with no
		// confirmation showing.
		lobby.m_confirmPopup.SetActive(false);

		lobby.m_IAPPopup = SceneKit.UI("PurchasePopup", screen);
		SceneKit.Label("Text", lobby.m_IAPPopup, "This game needs content you have not bought.");
		// The store button carries two actions: it hides the purchase popup and asks the
		// ScreenManager to push the In-App Purchase scene.
		SceneKit.Button("StoreButton", lobby.m_IAPPopup, () => lobby.m_IAPPopup.SetActive(false), () => ScreenManager.instance.PushScene("In-App Purchase"));
		SceneKit.Button("CloseButton", lobby.m_IAPPopup, () => lobby.m_IAPPopup.SetActive(false));
		lobby.m_IAPPopup.SetActive(false);

		GameObject quickMatch = SceneKit.Button("QuickMatchButton", screen, () => ScreenManager.instance.PushScene("Quick Match")).gameObject;
		lobby.m_BottomButtonsToTurnOn = new[] { quickMatch };
		// An empty array rather than null, so looping over it finds no items instead of throwing.
		lobby.m_BottomButtonsToTurnOff = new GameObject[0];
		FrontEndScreens.Back(screen);
	}

	/// <summary>A list's content and its row prefab (also the offline list's): players, status, OpenButton and DeleteButton.</summary>
	internal static void GameList(UIC_OnlineGameList list)
	{
		list.m_content = SceneKit.UI("Content", list.gameObject).transform;
		// The row is built with no parent and made a prefab, so it sits apart from the list and
		// serves only as the template kept in m_gameSlotPrefab.
		UIP_GameSlot row = SceneKit.UI("GameSlot", null, typeof(UIP_GameSlot)).GetComponent<UIP_GameSlot>();
		row.m_playersText = SceneKit.Label("Players", row.gameObject, "");
		row.m_statusText = SceneKit.Label("Status", row.gameObject, "");
		row.m_deleteModeObj = SceneKit.Image("DeleteMode", row.gameObject, Color.red).gameObject;
		SceneKit.Button("OpenButton", row.gameObject, row.OnSlotPressed);
		SceneKit.Button("DeleteButton", row.gameObject, row.OnDeletePressed);
		PlayerLoop.MakePrefab(row.gameObject);
		list.m_gameSlotPrefab = row;
	}

	/// <summary>Toggles of which one is on: turning one on turns the others off; the last one on stays on.</summary>
	static void Group(UnityAction changed, params Toggle[] toggles)
	{
		foreach (Toggle toggle in toggles)
		{
			// Each listener keeps its own toggle in self, which it compares against the others.
			Toggle self = toggle;
			toggle.onValueChanged.AddListener(isOn =>
			{
				if (!isOn)
				{
					// When a toggle turns off and none in the group is still on, it is put back on
					// without notifying and changed is not called. Example: Active is on and the
					// user clicks Active again; isOn goes false, no toggle is on, so Active is
					// restored and nothing changes.
					if (!System.Array.Exists(toggles, t => t.isOn)) self.SetIsOnWithoutNotify(true);
					return;
				}
				foreach (Toggle other in toggles)
					if (other != self) other.SetIsOnWithoutNotify(false);
				changed();
			});
		}
	}

	/// <summary>A seat of an online game: the avatar and name, the rating, the "(OPEN)" or "CLOSED" text and the status dots.</summary>
	static UIP_CreateGameSlot Seat(string name, GameObject parent, Sprite[] avatars, UnityAction pressed)
	{
		// The seat itself is the clickable image: pressed goes onto its own Button's onClick.
		UIP_CreateGameSlot slot = SceneKit.UI(name, parent, typeof(Image), typeof(Button), typeof(UIP_CreateGameSlot)).GetComponent<UIP_CreateGameSlot>();
		slot.GetComponent<Button>().onClick.AddListener(pressed);
		slot.m_avatarNode = SceneKit.UI("AvatarNode", slot.gameObject);
		slot.m_avatar = FrontEndScreens.Avatar(slot.m_avatarNode, avatars);
		slot.m_playerName = SceneKit.Label("Name", slot.m_avatarNode, "");
		slot.m_playerRatingBase = SceneKit.UI("RatingBase", slot.gameObject);
		slot.m_playerRating = SceneKit.Label("Rating", slot.m_playerRatingBase, "");
		slot.m_emptyPlayerNode = SceneKit.UI("Empty", slot.gameObject);
		slot.m_emptyPlayerTextNode = SceneKit.Label("Text", slot.m_emptyPlayerNode, "");
		slot.m_closedAvatarNode = SceneKit.Image("Closed", slot.gameObject, Color.white).gameObject;
		// The status dots show once the player's online status is known.
		slot.m_onlineIndicatorLocator = SceneKit.UI("Status", slot.gameObject);
		slot.m_onlineIndicatorLocator.SetActive(false);
		return slot;
	}

	/// <summary>The faction picker opened through its Animator's "Open"; each button picks faction i.</summary>
	static GameObject[] FactionPicker(GameObject screen, out Animator animator, UnityAction<int> picked)
	{
		GameObject picker = SceneKit.UI("FactionSelect", screen, typeof(Animator));
		animator = picker.GetComponent<Animator>();
		// Six buttons for faction indices 0 to 5; faction copies i so each lambda passes its own
		// index and not the loop's final value.
		GameObject[] buttons = new GameObject[6];
		for (int i = 0; i < 6; i++)
		{
			int faction = i;
			buttons[i] = SceneKit.Button("Faction" + i, picker, () => picked(faction)).gameObject;
		}
		return buttons;
	}

	/// <summary>The icon of an expansion (or the long game) and its lock.</summary>
	static GameObject Content(string name, GameObject screen, out GameObject lockObject)
	{
		lockObject = SceneKit.Image(name + "Lock", screen, Color.white).gameObject;
		// Both are plain white images; the icon is returned into the screen's toggle field, while
		// the lock goes out through lockObject.
		return SceneKit.Image(name + "Icon", screen, Color.white).gameObject;
	}

	static UI_OnlineJoinViewGame BuildJoinViewGame(GameObject frontEnd, Sprite[] avatars)
	{
		GameObject screen = FrontEndScreens.Screen("JoinViewGame", frontEnd, "Join/View Game");
		UI_OnlineJoinViewGame join = screen.AddComponent<UI_OnlineJoinViewGame>();
		join.m_onlineindicatorPrefab = IndicatorPrefab();
		GameObject seats = SceneKit.UI("Seats", screen);
		// The sixth seat sits under its own base, so showing or hiding m_sixthPlayerSlotBase shows
		// or hides that seat as a whole.
		join.m_sixthPlayerSlotBase = SceneKit.UI("SixthSeatBase", seats);
		join.m_factionSlots = new UIP_CreateGameSlot[6];
		for (int i = 0; i < 6; i++)
		{
			int index = i;
			// Seat 5 goes under the sixth-seat base and the others directly under Seats; index is
			// copied so each seat reports its own number to OnPlayerPressed.
			join.m_factionSlots[i] = Seat("Seat" + i, i == 5 ? join.m_sixthPlayerSlotBase : seats, avatars, () => join.OnPlayerPressed(index));
		}
		join.m_timerValueText = SceneKit.Label("Timer", screen, "");
		join.m_longGameToggle = Content("LongGame", screen, out join.m_longGameLockObj);
		join.m_undermountainToggle = Content("Undermountain", screen, out join.m_undermountainLockObj);
		join.m_skullportToggle = Content("Skullport", screen, out join.m_skullportLockObj);
		join.m_factionSelectButtons = FactionPicker(screen, out join.m_factionSelectAnimator, join.OnFactionSelectPressed);
		join.m_startGameObj = SceneKit.Button("StartButton", screen, join.OnJoinGameButtonPressed).gameObject;

		// Leaving the game (delete for its owner, withdraw for the others) asks first.
		join.m_confirmPopup = SceneKit.UI("ConfirmPopup", screen);
		join.m_confirmPopupText = SceneKit.Label("Text", join.m_confirmPopup, "Are you sure you want to leave this game?");
		SceneKit.Button("ConfirmButton", join.m_confirmPopup, join.OnConfirmPopupConfirmPressed);
		SceneKit.Button("CancelButton", join.m_confirmPopup, join.OnConfirmPopupCancelPressed);
		join.m_confirmPopup.SetActive(false);
		// LeaveButton only shows the confirm popup; leaving happens only through the popup's
		// confirm handler.
		SceneKit.Button("LeaveButton", screen, () => join.m_confirmPopup.SetActive(true));

		join.m_profilePopup = ProfilePopup(screen, avatars);
		FrontEndScreens.Back(screen);
		return join;
	}

	/// <summary>Another player's profile (name, rating, avatar).</summary>
	public static UIP_ProfilePopup ProfilePopup(GameObject parent, Sprite[] avatars)
	{
		UIP_ProfilePopup popup = SceneKit.UI("ProfilePopup", parent, typeof(UIP_ProfilePopup)).GetComponent<UIP_ProfilePopup>();
		popup.m_nameText = SceneKit.Label("Name", popup.gameObject, "");
		popup.m_ratingText = SceneKit.Label("Rating", popup.gameObject, "");
		popup.m_avatar = FrontEndScreens.Avatar(popup.gameObject, avatars);
		SceneKit.Button("CloseButton", popup.gameObject, () => popup.gameObject.SetActive(false));
		return popup;
	}

	static void BuildQuickMatch(GameObject frontEnd, Sprite[] avatars)
	{
		GameObject screen = FrontEndScreens.Screen("QuickMatch", frontEnd, "Quick Match");
		UI_QuickMatch quick = screen.AddComponent<UI_QuickMatch>();
		// Each setting is a button whose child label shows the value; the label is the field
		// stored, and pressing the button calls the matching handler.
		quick.m_RankingValue = SceneKit.Label("Rating", SceneKit.Button("RatingButton", screen, quick.OnRankingButtonPressed).gameObject, "");
		quick.m_TimerValue = SceneKit.Label("Timer", SceneKit.Button("TimerButton", screen, quick.OnTimerButtonPressed).gameObject, "");
		quick.m_ExpireValue = SceneKit.Label("Wait", SceneKit.Button("WaitButton", screen, quick.OnWaitTimerButtonPressed).gameObject, "");

		// The local player, then five seats that a click opens or closes (the last needs an expansion).
		GameObject seats = SceneKit.UI("Seats", screen);
		// The local seat gets an empty click action, so pressing it does nothing.
		quick.m_localPlayerSlot = Seat("LocalSeat", seats, avatars, () => { });
		quick.m_sixthPlayerSlotBase = SceneKit.UI("SixthSeatBase", seats);
		// Five seats plus the local one make six players; seat 4 is the sixth player and sits
		// under the sixth-seat base.
		quick.m_factionSlots = new UIP_CreateGameSlot[5];
		for (int i = 0; i < 5; i++)
		{
			int index = i;
			quick.m_factionSlots[i] = Seat("Seat" + i, i == 4 ? quick.m_sixthPlayerSlotBase : seats, avatars, () => quick.OnPlayerPressed(index));
		}

		// Both expansion toggles share one listener that ignores the new value and calls
		// OnGameTypeChanged; the long-game toggle below gets no listener.
		UnityAction<bool> gameType = isOn => quick.OnGameTypeChanged();
		quick.m_undermountainToggle = SceneKit.Toggle("UndermountainToggle", screen, false, gameType);
		quick.m_skullportToggle = SceneKit.Toggle("SkullportToggle", screen, false, gameType);
		quick.m_longGameToggle = SceneKit.Toggle("LongGameToggle", screen, false);
		quick.m_undermountainLockObj = SceneKit.Image("UndermountainLock", screen, Color.white).gameObject;
		quick.m_skullportLockObj = SceneKit.Image("SkullportLock", screen, Color.white).gameObject;
		quick.m_longGameLockObj = SceneKit.Image("LongGameLock", screen, Color.white).gameObject;

		GameObject[] factions = FactionPicker(screen, out quick.m_factionSelectAnimator, quick.OnFactionSelectPressed);
		// The picker returns six buttons; index 5, the sixth faction's button, is also kept alone
		// as m_sixthPlayerFactionSelect.
		quick.m_sixthPlayerFactionSelect = factions[5];
		quick.m_startButton = SceneKit.Button("CreateButton", screen, quick.OnCreateMatchmakingButtonPressed).gameObject;

		quick.m_messagePopup = SceneKit.UI("MessagePopup", screen);
		quick.m_messagePopupText = SceneKit.Label("Text", quick.m_messagePopup, "");
		// Cancel both runs HandleCreateCanceled and hides the message popup.
		quick.m_messagePopupCancelButton = SceneKit.Button("CancelButton", quick.m_messagePopup, quick.HandleCreateCanceled, () => quick.m_messagePopup.SetActive(false)).gameObject;
		quick.m_messagePopup.SetActive(false);
		quick.m_minDialogDisplayTime = 1f;
		FrontEndScreens.Back(screen);
	}
}
