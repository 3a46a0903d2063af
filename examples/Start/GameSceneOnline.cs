using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game scene's online parts: the chat, the turn timers and online-status dots on the player panels, and in the
/// pause screen the game number, the players' status dots, their profiles and the friend button.
/// </summary>
public static partial class GameScene
{
	static void BuildOnline(GameObject root)
	{
		GameObject indicator = OnlineScreens.IndicatorPrefab();
		foreach (PlayerInterface panel in root.GetComponentsInChildren<PlayerInterface>(true))
		{
			Fill(panel, panel.transform.Find("Root").gameObject, "m_NodeOnlineTimer", "m_NodeOnlineIndicatorBase");
			Fill(panel, SceneKit.Get<GameObject>(panel, "m_NodeOnlineTimer"), "m_TextOnlineTimer");
			SceneKit.Set(panel, "m_NodeOnlineIndicatorPrefab", indicator);
		}

		// The chat: a line per message, its writer's name in the writer's faction colour.
		Popup_Chat chat = Add<Popup_Chat>("Chat", root);
		chat.m_content = SceneKit.UI("Content", chat.gameObject).transform;
		chat.m_chatInput = SceneKit.UI("Input", chat.gameObject, typeof(InputField)).GetComponent<InputField>();
		SceneKit.Button("SendButton", chat.gameObject, chat.OnSendPressed);
		ChatTextLine_Waterdeep line = Prefab("ChatLine", typeof(ChatTextLine_Waterdeep)).GetComponent<ChatTextLine_Waterdeep>();
		GameObject header = SceneKit.UI("Header", line.gameObject);
		ColorByFaction colorizer = Add<ColorByFaction>("Colorizer", line.gameObject);
		Text name = SceneKit.Label("PlayerName", header, "");
		colorizer.m_factionColors = SceneKit.Get<Color[]>(SceneKit.Get<WaterdeepWorkerManager>(s_Game, "m_WorkerManager"), "m_FactionColors");
		colorizer.m_graphics = new Graphic[] { name };
		Set(line, "m_header", header, "m_DateText", SceneKit.Label("Date", header, ""), "m_PlayerNameText", name, "m_colorizer", colorizer,
			"m_timestampText", SceneKit.Label("Time", header, ""), "m_messageText", SceneKit.Label("Message", line.gameObject, ""));
		chat.m_chatLinePrefab = line;
		SceneKit.Set(s_Game, "m_Popup_Chat", chat.gameObject);

		// The pause screen: the game number, the players' dots and profiles, and adding or removing a friend.
		WaterdeepPause pause = SceneKit.Get<WaterdeepPause>(s_Game, "m_PauseScreen");
		GameObject main = pause.m_pauseScreenAnimator.gameObject;
		pause.m_OnlineIndicatorPrefab = indicator;
		Fill(pause, pause.m_OnlineGameNumberObj, "m_OnlineGameNumberText");
		Fill(pause.m_ProfileDisplay, pause.m_ProfileDisplay.gameObject, "m_nameText", "m_ratingText", "m_avatar");
		Fill(pause, main, "m_profileFactionImage", "m_addFriendPopup", "m_addFriendAvatar", "m_addFriendName", "m_addFriendRating");
		pause.m_profileFactionSprites = new Sprite[6];
		for (int faction = 0; faction < 6; faction++)
		{
			int index = faction;
			pause.m_profileFactionSprites[faction] = new Sprite { name = "Faction" + faction };
			SceneKit.Button("Button", pause.m_PlayerSlots[faction].baseObj, () => pause.OnPlayerPressed(index));
		}
		pause.m_addFriendButton = SceneKit.Button("AddFriendButton", main, pause.OnAddFriendPressed).gameObject;
		pause.m_addFriendButtonText = SceneKit.Label("Text", pause.m_addFriendButton, "");
		pause.m_addFriendPopupText = SceneKit.Label("Text", pause.m_addFriendPopup, "");
		SceneKit.Button("ConfirmButton", pause.m_addFriendPopup, pause.OnAddFriendConfirmPressed);
		SceneKit.Button("CancelButton", pause.m_addFriendPopup, () => pause.m_addFriendPopup.SetActive(false));
		pause.m_addFriendPopup.SetActive(false);
	}
}
