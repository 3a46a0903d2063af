using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// The "Tutorials" screen: the button of tutorial N starts its game, with "Player" and the AI players its steps name,
/// and the engine replays the tutorial's set-up steps before the game scene loads.
/// </summary>
public class UI_Tutorials : MonoBehaviour
{
	private const string k_LocalPlayerName = "Player";
	private const string k_DefaultAIPlayerName = "AI Player 2";

	// Tutorial 6 plays on the Undermountain spaces, tutorial 7 on the Skullport ones (game type bits 4 and 8).
	private static readonly ushort[] k_GameTypes = { 0, 0, 0, 0, 0, 0, 4, 8 };

	private static TutorialStep[] GetTutorialSteps(int index)
	{
		switch (index) {
		case 0: return TutorialSteps0.m_TutorialSteps;
		case 1: return TutorialSteps1.m_TutorialSteps;
		case 2: return TutorialSteps2.m_TutorialSteps;
		case 3: return TutorialSteps3.m_TutorialSteps;
		case 4: return TutorialSteps4.m_TutorialSteps;
		case 5: return TutorialSteps5.m_TutorialSteps;
		case 6: return TutorialSteps6.m_TutorialSteps;
		case 7: return TutorialSteps7.m_TutorialSteps;
		}
		return null;
	}

	public void OnTutorialButtonPressed(int index)
	{
		if (GetTutorialSteps(index) == null) {
			return;
		}
		StartTutorial(index);
		ScreenManager.instance.LoadIntoGameScreen(1);
	}

	/// <summary>
	/// Starts tutorial index in the engine; the game scene then runs its steps (Tutorial.m_CurrentTutorialSteps).
	/// </summary>
	public static void StartTutorial(int index)
	{
		TutorialStep[] steps = GetTutorialSteps(index);
		Tutorial.s_CurrentTutorialIndex = index;
		Tutorial.m_CurrentTutorialSteps = steps;

		// The AI players are the "AI Player N" the steps name (as the steps' players or in their texts); their faction is
		// N - 1, and the local player takes the first faction left.
		SortedSet<string> aiNames = new SortedSet<string>();
		List<TutorialAIStep> setup = new List<TutorialAIStep>();
		foreach (TutorialStep step in steps) {
			foreach (Match match in Regex.Matches(step.m_InstanceName + " " + step.m_TutorialText, @"AI Player \d")) {
				aiNames.Add(match.Value);
			}
			if (step.m_StepType == TutorialStepType.SetupAction) {
				TutorialAIStep row = new TutorialAIStep();
				row.selectionHint = step.m_SelectionHint;
				row.selectionID = step.m_SelectionID;
				row.optionalData = step.m_SelectionOptionalData;
				row.instanceType = step.m_InstanceType;
				row.instanceName = step.m_InstanceName;
				setup.Add(row);
			}
		}
		if (aiNames.Count == 0) {
			aiNames.Add(k_DefaultAIPlayerName);
		}
		AppPlayerData[] players = new AppPlayerData[1 + aiNames.Count];
		bool[] factionTaken = new bool[6];
		int seat = 1;
		foreach (string aiName in aiNames) {
			int faction = aiName[aiName.Length - 1] - '1';
			factionTaken[faction] = true;
			players[seat++] = NewPlayer(aiName, faction, 2);
		}
		players[0] = NewPlayer(k_LocalPlayerName, System.Array.IndexOf(factionTaken, false), 0);
		for (int i = 0; i < players.Length; ++i) {
			players[i].id = 100 + i;
		}

		// Tutorials are not saved.
		ScreenManager.s_shortFilename = string.Empty;
		ScreenManager.s_fullFilename = string.Empty;
		GameParameters gameParameters = default(GameParameters);
		gameParameters.gameType = k_GameTypes[index];
		GCHandle hGameParameters = GCHandle.Alloc(gameParameters, GCHandleType.Pinned);
		WaterdeepLib.StartTutorial(hGameParameters.AddrOfPinnedObject(), players.Length, players, index, (uint)new System.Random().Next(), setup.Count, setup.ToArray(), 0, null, 0, null, 0, null);
		hGameParameters.Free();
	}

	private static AppPlayerData NewPlayer(string name, int faction, int playerType)
	{
		AppPlayerData player = default(AppPlayerData);
		player.name = name;
		player.userAvatar = 1;
		player.playerParameters.avatar = 1;
		player.playerParameters.avatarColorIndex = (byte)faction;
		player.playerType = playerType;
		return player;
	}
}
