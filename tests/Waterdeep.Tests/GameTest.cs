using System;
using System.Reflection;
using System.Runtime.InteropServices;
using UnityEngine;

/// <summary>
/// Plumbing of the game scene's tests: the ways into a game (the create-game screen, as the start command goes, or
/// StartGame with a fixed seed, as the create-game screen calls it, for tests about the board) and running frames
/// until something happens.
/// </summary>
public abstract class GameTest : HostTest
{
	protected const string k_Board = "/WaterdeepGame/Board";
	protected const string k_Hud = "/WaterdeepGame/Hud";
	protected const string k_Local = "/WaterdeepGame/Hud/LocalPlayer/Root";
	protected const string k_Worker = "/WaterdeepGame/Hud/WorkerTray/ActiveWorker/Temporary Worker: ";
	protected const string k_Buttons = "/WaterdeepGame/Hud/Buttons";
	protected const string k_Banners = "/WaterdeepGame/Hud/Banners";
	protected const string k_Round = "/WaterdeepGame/Popups/AnnounceRound";
	protected const string k_Choice = "/WaterdeepGame/Popups/SelectResources";
	protected const string k_EndGame = "/WaterdeepGame/Popups/EndGame";

	/// <summary>As in a new run of the program, the game's static hold of events after a load starts at none.</summary>
	protected GameTest()
	{
		typeof(WaterdeepGame).GetField("m_LoadingScreenHoldUpdateCount", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, 0u);
	}

	/// <summary>The start command's way in: Ann (a human) and an easy AI seated on the create-game screen, then Start.</summary>
	protected static void CreateGame()
	{
		StartUp();
		const string screen = "/FrontEnd/OfflineGames";
		Do("click /FrontEnd/MainMenu/Buttons/OfflineGamesButton", "click " + screen + "/Opponents/HumanButton",
			"type " + screen + "/AvatarSelect/NameField Ann", "click " + screen + "/AvatarSelect/ConfirmButton",
			"click " + screen + "/Opponents/EasyButton", "click " + screen + "/StartButton");
	}

	/// <summary>
	/// What the create-game screen's Start does for Ann (faction 0, first seat) and an easy AI (faction 1), with a
	/// fixed seed (and game type, GameParameters.gameType); then the game's first round banner is waited out.
	/// </summary>
	protected static void StartGame(uint seed, ushort gameType = 0)
	{
		StartUp();
		AppPlayerData[] seats = { Seat("Ann", 1, 0, 0), Seat("AI Player 2", 9, 1, 2) };
		ScreenManager.s_shortFilename = UIC_OfflineGameList.GetShortFileName(0);
		ScreenManager.s_fullFilename = UIC_OfflineGameList.GetFullFileName(0);
		GCHandle parameters = GCHandle.Alloc(new GameParameters { gameType = gameType }, GCHandleType.Pinned);
		WaterdeepLib.StartGame(parameters.AddrOfPinnedObject(), seats.Length, seats, seed);
		parameters.Free();
		ScreenManager.instance.LoadIntoGameScreen(1);
		RunUntil(() => Shown(k_Round), 30);
		RunUntil(() => !Shown(k_Round) && Object(k_Worker) != null, 30);
	}

	static AppPlayerData Seat(string name, byte avatar, byte faction, int playerType)
	{
		AppPlayerData seat = new AppPlayerData { name = name, playerType = playerType };
		seat.playerParameters.avatar = avatar;
		seat.playerParameters.avatarColorIndex = faction;
		return seat;
	}

	/// <summary>A player's state (or score, AI, ... state through its getter) as the engine reports it.</summary>
	protected static T State<T>(Func<int, IntPtr, int, int> get, int playerIndex)
	{
		byte[] buffer = new byte[512];
		GCHandle pinned = GCHandle.Alloc(buffer, GCHandleType.Pinned);
		get(playerIndex, pinned.AddrOfPinnedObject(), buffer.Length);
		T state = Marshal.PtrToStructure<T>(pinned.AddrOfPinnedObject());
		pinned.Free();
		return state;
	}

	protected static GamePlayerState State(int playerIndex) { return State<GamePlayerState>(WaterdeepLib.GetGamePlayerState, playerIndex); }

	/// <summary>Runs frames until the condition holds (true) or the game time runs out (false).</summary>
	protected static bool RunUntil(Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds * 30; frame++)
		{
			if (condition()) return true;
			PlayerLoop.RunFrame();
		}
		return condition();
	}

	/// <summary>
	/// Plays on for the local player as a player would until the condition holds: Commit, End Turn or No Action when
	/// shown, otherwise the first option offered (through GameOptions, as the board's drops and popups select).
	/// </summary>
	protected static bool PlayUntil(Func<bool> condition, float seconds)
	{
		for (int frame = 0; frame < seconds * 30; frame++)
		{
			if (condition()) return true;
			if (Shown(k_Buttons + "/Commit")) Do("click " + k_Buttons + "/Commit");
			else if (Shown(k_Buttons + "/EndTurn")) Do("click " + k_Buttons + "/EndTurn");
			else if (Shown(k_Buttons + "/NoAction")) Do("click " + k_Buttons + "/NoAction");
			else if (GameOptions.m_OptionCount > 0 && GameOptions.GetSelectionHintForOptionIndex(0) == SelectionHint.SELECT_ADVENTURERS && Shown(k_Choice))
			{
				// Adventurers are picked from the popup's piles until it can be confirmed.
				Transform piles = Object(k_Choice + "/PanelTopContent").transform;
				for (int click = 0; click < 12 && !Shown(k_Choice + "/Confirm"); click++)
					UnityEngine.EventSystems.PointerInput.Click(piles.GetChild(click % piles.childCount).gameObject);
				Do("click " + k_Choice + "/Confirm");
			}
			else
			{
				if (GameOptions.m_OptionCount > 0) GameOptions.SelectOption(0);
				PlayerLoop.RunFrame();
			}
		}
		return condition();
	}

	/// <summary>Drags the local player's agent from the tray onto a building of the board (by its name).</summary>
	protected static void PlaceAgent(string building)
	{
		Do("drag \"" + k_Worker + "\" " + k_Board + "/Buildings/" + building, "wait 1");
	}

	/// <summary>Drags one of the local player's intrigue cards (by its name) onto the play banner.</summary>
	protected static void PlayIntrigue(string card)
	{
		Do("drag \"" + k_Local + "/IntrigueCards/Card: " + card + "\" " + k_Banners + "/PlayIntrigue", "wait 1");
	}

	/// <summary>Ends the local player's turn and waits until it is theirs again (the AI has played).</summary>
	protected static void EndTurn()
	{
		Do("click " + k_Buttons + "/EndTurn");
		RunUntil(() => GameOptions.IsSelectableHint((int)WaterdeepLib.GAME_OPTION_ID.ASSIGN_AGENT) && Object(k_Worker) != null, 30);
	}

	protected static bool Shown(string path)
	{
		GameObject go = Object(path);
		return go != null && go.activeInHierarchy;
	}

	/// <summary>A child's path (cards and workers are named by the game).</summary>
	protected static string Child(string path, int index) { return path + "/" + Object(path).transform.GetChild(index).name; }
}
