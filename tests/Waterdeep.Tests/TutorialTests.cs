/*
 * Plays the game's tutorials end to end from the front end's Tutorials screen. Play polls the
 * current tutorial step and, once the step can be acted on, hands it to Answer, which does what
 * the step asks through clicks, drags and toggles on scene objects. FreePlay takes over where a
 * tutorial leaves the player free to choose. Step, At and Tables read the tutorial's current state
 * and step tables, so each test can compare the screen and PlayerPrefs with the step data.
 * Achievement keys are checked as a count and as a bit mask over tutorial indices.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The tutorials, started from the front end's Tutorials screen and played as a player follows them: each step is
/// answered by what it asks for (its button, a card magnified or put back, the score gem, the log, a tray, an agent
/// or card dragged, a choice in the popup).
/// </summary>
public class TutorialTests : GameTest
{
	const string k_Panel = "/WaterdeepGame/Tutorial/Panel";

	static WaterdeepGame Game { get { return Get<WaterdeepGame>("/WaterdeepGame"); } }

	/// <summary>
	/// Null while no game object exists or the game has no tutorial. Play treats null as nothing to
	/// answer, and some tests use it as the tutorial's end.
	/// </summary>
	static TutorialStep Step
	{
		get
		{
			GameObject game = GameObject.Find("/WaterdeepGame");
			Tutorial tutorial = game != null ? game.GetComponent<WaterdeepGame>().GetTutorial() : null;
			return tutorial != null ? tutorial.GetCurrentStep() : null;
		}
	}

	/// <summary>
	/// Fails unless the tutorial panel shows within RunUntil's limit of 30 after the tutorial's
	/// button is clicked.
	/// </summary>
	static void StartTutorial(int index)
	{
		StartUp();
		Do("click /FrontEnd/MainMenu/Buttons/TutorialsButton", "wait 1", "click /FrontEnd/Tutorials/Tutorial" + index);
		Assert.True(RunUntil(() => Shown(k_Panel), 30));
	}

	/// <summary>
	/// Half a second runs after each click and a full second after each drag, so the game acts on
	/// the input before the next step is read.
	/// </summary>
	static void Click(GameObject go) { PointerInput.Click(go); PlayerLoop.RunFor(0.5f); }

	static void Drag(GameObject from, GameObject to) { PointerInput.Drag(from, to); PlayerLoop.RunFor(1f); }

	/// <summary>
	/// The card manager is read from the game's m_CardManager field by name through SceneKit.
	/// </summary>
	static GameObject Card(int id) { return SceneKit.Get<WaterdeepCardManager>(Game, "m_CardManager").GetCardFromInstanceID(id, false); }

	static GameObject Building(int id)
	{
		return SceneKit.Get<WaterdeepBuildingManager>(Game, "m_BuildingManager").GetBuildingByInstanceID(id, false).gameObject;
	}

	// The popup's token that stands for value (an opponent, a resource type, an option index).
	static GameObject Token(int value)
	{
		// First throws when no token in the popup has that option index.
		return Object(k_Choice).GetComponentsInChildren<WaterdeepResource>().First(r => r.GetGameOptionIndex() == value).gameObject;
	}

	// The choices made in the popup.
	static bool InPopup(ushort hint)
	{
		// Play waits for the choice popup before answering these hints; other UserAction steps are
		// answered as soon as their option is offered.
		return hint == SelectionHint.SELECT_ADVENTURERS || hint == SelectionHint.SELECT_TARGETOPPONENT || hint == SelectionHint.PAY_RESOURCES ||
			hint == SelectionHint.SELECT_CORRUPTIONAMOUNT_TORETURN;
	}

	/// <summary>Does what the current step asks for, as a player would.</summary>
	static void Answer(TutorialStep step, bool continueToNext)
	{
		// Each call does exactly one action. ContinuePrompt clicks Continue or Exit, TextPopup
		// acts on the first matching flag in the chain, and UserAction acts by selection hint.
		uint flags = step.m_StepFlags;
		int id = step.GetSelectionID();
		if (step.m_StepType == TutorialStepType.ContinuePrompt)
			Click(Object(k_Panel + (continueToNext ? "/ContinueButton" : "/ExitButton")));
		else if (step.m_StepType == TutorialStepType.TextPopup)
		{
			// The chain's order matters: a step with several flags gets only the first matching
			// action, and a step with none is confirmed with the panel's button.
			if ((flags & 0x4000000) != 0) Get<Toggle>(k_Hud + "/LocalPlayerActiveQuestToggle").isOn = true;
			else if ((flags & 0x40000000) != 0) Get<Toggle>(k_Hud + "/LocalPlayerIntrigueCardToggle").isOn = true;
			else if ((flags & 0x20000) != 0) Click(Object(k_Hud + "/LocalPlayer/ScoreGem"));
			else if ((flags & 0x40000) != 0) Get<Toggle>("/WaterdeepGame/LogAndSummary/logToggle").isOn = true;
			else if ((flags & 0x80000) != 0) Click(Object("/WaterdeepGame/LogAndSummary/BackButton"));
			else if ((flags & 0x800000) != 0 && Get<WaterdeepMagnifyManager>("/WaterdeepGame/Magnify").GetMagnifiedCard() != null)
				Click(Object("/WaterdeepGame/Magnify/UnmagnifyButton"));
			else if ((flags & 0xC00000) != 0 && id == WaterdeepLib.GetGamePlayerLordCard(WaterdeepLib.GetLocalPlayerIndex()))
				Click(Object(k_Buttons + "/Lord"));
			else if ((flags & 0xC00000) != 0)
				Click(id != 0 ? Card(id) : Object(k_Local + "/ActiveQuests").transform.GetChild(0).gameObject);
			else Click(Object(k_Panel + "/ConfirmButton"));
		}
		else if (step.m_StepType == TutorialStepType.UserAction)
		{
			switch (step.m_SelectionHint)
			{
			case SelectionHint.END_TURN: Click(Object(k_Buttons + "/EndTurn")); break;
			case SelectionHint.ASSIGN_WORKER: Drag(Object(k_Worker), Building(id)); break;
			case SelectionHint.SELECT_OFFEREDQUEST: Drag(Card(id), Object(k_Banners + "/AcquireQuest")); break;
			case SelectionHint.COMPLETE_QUEST: Drag(Card(id), Object(k_Banners + "/CompleteQuest")); break;
			case SelectionHint.PLAY_INTRIGUE: Drag(Card(id), Object(k_Banners + "/PlayIntrigue")); break;
			case SelectionHint.SELECT_BUILDING_TOBUILD:
				// A building to build is chosen by dragging its source card, not the building
				// itself.
				Drag(Building(id).GetComponent<WaterdeepBuilding>().GetSourceCard().gameObject, Object(k_Banners + "/SelectBuilding"));
				break;
			case SelectionHint.SELECT_ADVENTURERS:
				// Types 1 to 4 each read their own four bits of m_SelectionOptionalData, with type
				// 1 highest. For 0x1200 the loop clicks type 1 once and type 2 twice, then
				// confirms.
				for (int type = 1; type <= 4; type++)
					for (int n = 0; n < ((step.m_SelectionOptionalData >> (16 - 4 * type)) & 15); n++)
						Click(Object(k_Choice + "/PanelTopContent").GetComponentsInChildren<WaterdeepResource>().First(r => r.GetGameOptionIndex() == type).gameObject);
				Click(Object(k_Choice + "/Confirm"));
				break;
			case SelectionHint.SELECT_TARGETOPPONENT:
				Click(Token(id));
				Click(Object(k_Choice + "/Confirm"));
				break;
			default:
				// Hints from PLACE_GOLD through PLACE_CORRUPTION drag the tray's first active
				// resource onto the building. Any other hint picks the popup token whose index
				// GameOptions gives for the id.
				if (step.m_SelectionHint >= SelectionHint.PLACE_GOLD && step.m_SelectionHint <= SelectionHint.PLACE_CORRUPTION)
					Drag(Object("/WaterdeepGame/Hud/WorkerTray/ActiveResource").transform.GetChild(0).gameObject, Building(id));
				else
				{
					Click(Token(GameOptions.GetSelectableIndex(id, step.m_SelectionHint)));
					Click(Object(k_Choice + "/Confirm"));
				}
				break;
			}
		}
	}

	/// <summary>
	/// Plays the steps until the condition holds: a step is answered once it can be (a UserAction once its option is
	/// offered), and again if it has not moved on 1.5 s later.
	/// </summary>
	static bool Play(Func<bool> until, float seconds, bool continueToNext = false)
	{
		// answered remembers the last step acted on. frames counts the ready polls since then and
		// resets on each answer.
		TutorialStep answered = null;
		int frames = 0;
		// The bound counts polls, not time. A poll that answers with a click or drag runs 0.5 s or
		// 1 s, so the loop can take far longer than seconds.
		for (int frame = 0; frame < seconds * 30; frame++)
		{
			if (until()) return true;
			TutorialStep step = Step;
			// A UserAction is ready once its option is offered, with a selection id of 0 asked as
			// -1, and, for popup hints, once the choice popup is shown. Wait and OpponentAction
			// steps only let frames run.
			bool ready = step != null && step.m_StepType != TutorialStepType.Wait && step.m_StepType != TutorialStepType.OpponentAction &&
				(step.m_StepType != TutorialStepType.UserAction || (GameOptions.GetSelectableIndex(step.GetSelectionID() == 0 ? -1 : step.GetSelectionID(), step.m_SelectionHint) >= 0 &&
				(Shown(k_Choice) || !InPopup(step.m_SelectionHint))));
			// A new step is answered at once. The same step is answered again only after more than
			// 45 further ready polls, which repeats an answer that did not move the tutorial on.
			if (ready && (step != answered || ++frames > 45))
			{
				answered = step;
				frames = 0;
				Answer(step, continueToNext);
			}
			else PlayerLoop.RunFrame();
		}
		// One last check after the bound, so a condition met by the final answer still passes.
		return until();
	}

	/// <summary>
	/// Plays on as GameTest.PlayUntil does; adventurers are taken as the popup would send them (the first kind the
	/// choice allows).
	/// </summary>
	static bool FreePlay(Func<bool> until, float seconds)
	{
		return PlayUntil(() =>
		{
			// Only the first option is inspected; when it asks for adventurers, the choice is sent
			// directly with data rather than through the popup.
			if (GameOptions.m_OptionCount > 0 && GameOptions.GetSelectionHintForOptionIndex(0) == SelectionHint.SELECT_ADVENTURERS)
			{
				int code = GameOptions.GetSelectionIDForOptionIndex(0);
				// Bits 8, 4, 2 and 1 of the id mark types 1 to 4, and the first set bit picks the
				// type; First throws when none is set.
				int type = Enumerable.Range(1, 4).First(t => (code & (8 >> (t - 1))) != 0);
				// The count in bits 12 and up moves into that type's nibble: id 0x2004 gives type
				// 2 and data 0x200, which is two of type 2.
				GameOptions.SelectOptionByHintWithData(SelectionHint.SELECT_ADVENTURERS, (uint)((code >> 12) << (16 - 4 * type)));
			}
			return until();
		}, seconds);
	}

	/// <summary>
	/// Build index 1 is the front end scene, as ScreenManagerTests checks after the logo.
	/// </summary>
	static bool InFrontEnd { get { return SceneManager.GetActiveScene().buildIndex == 1; } }

	/// <summary>
	/// flags of 0 matches any step of the type; otherwise every bit given must be set.
	/// </summary>
	static bool At(TutorialStepType type, uint flags = 0)
	{
		return Step != null && Step.m_StepType == type && (Step.m_StepFlags & flags) == flags;
	}

	/// <summary>
	/// Indexed by tutorial number, so Tables()[i] is the step table that tutorial i runs.
	/// </summary>
	static TutorialStep[][] Tables()
	{
		return new[] { TutorialSteps0.m_TutorialSteps, TutorialSteps1.m_TutorialSteps, TutorialSteps2.m_TutorialSteps, TutorialSteps3.m_TutorialSteps,
			TutorialSteps4.m_TutorialSteps, TutorialSteps5.m_TutorialSteps, TutorialSteps6.m_TutorialSteps, TutorialSteps7.m_TutorialSteps };
	}

	[Theory]
	[InlineData(0)] [InlineData(1)] [InlineData(2)] [InlineData(3)] [InlineData(4)] [InlineData(5)] [InlineData(6)] [InlineData(7)]
	public void EachTutorialStartsFromTheTutorialsScreenWithItsFirstStep(int index)
	{
		StartTutorial(index);
		TutorialStep[] steps = Tables()[index];
		// The panel's first step is the first TextPopup or UserAction; steps of other types ahead
		// of it must already be past.
		TutorialStep first = steps.First(s => s.m_StepType == TutorialStepType.TextPopup || s.m_StepType == TutorialStepType.UserAction);
		Assert.Same(steps, Tutorial.m_CurrentTutorialSteps);
		Assert.Equal(index, WaterdeepLib.GetTutorialIndex());
		Assert.Same(first, Step);
		Assert.Equal(first.m_TutorialText, Text(k_Panel + "/Text"));
		Assert.Equal(first.m_TutorialPrompt, Text(k_Panel + "/Prompt"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TutorialOnePlaysFromItsFirstStepToItsExitWithOnlyTheAskedOptionOffered()
	{
		StartTutorial(1);
		// Stops at the first UserAction with options, which is the agent placement checked below.
		Assert.True(Play(() => At(TutorialStepType.UserAction) && GameOptions.m_OptionCount > 0, 30));
		// The agent may go to Blackstaff Tower only: the other free spaces are neither offered nor lit.
		int blackstaff = WaterdeepLib.GetInstanceID((int)GameData.eInstanceType.Building, "Blackstaff Tower");
		// m_OptionCount includes hidden options, so only the unhidden ones are compared with the
		// single expected building.
		Assert.Equal(new[] { blackstaff }, Enumerable.Range(0, GameOptions.m_OptionCount).Where(i => !GameOptions.IsOptionIndexHidden(i)).Select(i => (int)GameOptions.GetSelectionIDForOptionIndex(i)));
		Assert.True(Building(blackstaff).transform.Find("WorkerSpaceGlow").gameObject.activeSelf);
		Assert.False(Building(WaterdeepLib.GetInstanceID((int)GameData.eInstanceType.Building, "Field of Triumph")).transform.Find("WorkerSpaceGlow").gameObject.activeSelf);

		// The AI's two waited-for choices (its agent at Castle Waterdeep and its end of turn) lead to the round's end.
		Assert.True(Play(() => At(TutorialStepType.ContinuePrompt), 300));
		Assert.True(Shown(k_Panel + "/ContinueButton") && Shown(k_Panel + "/ExitButton"));
		Assert.Equal(WaterdeepLib.GetInstanceID(1, "AI Player 2"), WaterdeepLib.GetLocalOpponentInstanceID(1));
		Assert.True(Play(() => InFrontEnd && Shown("/FrontEnd/Tutorials"), 30));
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_Complete1Tutorial"));
		// Achievement_CompleteAllTutorials keeps one bit per finished tutorial, bit 1 for tutorial
		// one; Achievement_Complete1Tutorial counts finished tutorials.
		Assert.Equal(1 << 1, PlayerPrefs.GetInt("Achievement_CompleteAllTutorials"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void ContinuePromptsLeadFromTutorialOneToFiveCreditingEachFinishedOne()
	{
		StartTutorial(1);
		// With continueToNext set, each ContinuePrompt goes on to the next tutorial; the bound is
		// large because four tutorials are played in turn.
		Assert.True(Play(() => Tutorial.s_CurrentTutorialIndex == 5, 1500, true));
		Assert.Same(TutorialSteps5.m_TutorialSteps, Tutorial.m_CurrentTutorialSteps);
		Assert.True(Play(() => At(TutorialStepType.TextPopup), 30));
		Assert.Equal(TutorialSteps5.m_TutorialSteps.First(s => s.m_StepType == TutorialStepType.TextPopup).m_TutorialText, Text(k_Panel + "/Text"));
		Assert.Equal(4, PlayerPrefs.GetInt("Achievement_Complete1Tutorial"));
		// Tutorials one to four are credited as bits 1 to 4, and the count reaches four.
		Assert.Equal(2 | 4 | 8 | 16, PlayerPrefs.GetInt("Achievement_CompleteAllTutorials"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TheInterfaceTourAdvancesOnTheLordTheScoreGemTheLogAndTheTraysThenExits()
	{
		StartTutorial(0);
		Assert.True(Play(() => InFrontEnd && Shown("/FrontEnd/Tutorials"), 300));
		Assert.Equal(1, PlayerPrefs.GetInt("Achievement_CompleteAllTutorials"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Fact]
	public void TutorialFiveIsPlayedOutToTheEndOfTheGame()
	{
		StartTutorial(5);
		// Plays the scripted part up to the Wait step flagged 0x4000, where FreePlay takes over.
		Assert.True(Play(() => At(TutorialStepType.Wait, 0x4000), 30));
		// Free play: every option is offered until the game ends.
		Assert.True(FreePlay(() => At(TutorialStepType.TextPopup), 900));
		// The last text, then the lords are revealed (each put back) before the final scoring.
		Assert.True(Play(() => Step == null, 30));
		WaterdeepMagnifyManager magnify = Get<WaterdeepMagnifyManager>("/WaterdeepGame/Magnify");
		// Every magnified card is put back on each poll until the end-game screen shows.
		Assert.True(RunUntil(() =>
		{
			if (magnify.GetMagnifiedCard() != null) Click(Object("/WaterdeepGame/Magnify/UnmagnifyButton"));
			return Shown(k_EndGame);
		}, 30));
		Assert.Equal(1 << 5, PlayerPrefs.GetInt("Achievement_CompleteAllTutorials"));
		Assert.DoesNotContain("Error:", Log);
	}

	[Theory]
	[InlineData(6)] [InlineData(7)]
	public void TheExpansionTutorialsPlayToTheirEnd(int index)
	{
		StartTutorial(index);
		Assert.True(Play(() => Step == null, 600));
		// Only the played tutorial's bit is expected, 1 << index.
		Assert.Equal(1 << index, PlayerPrefs.GetInt("Achievement_CompleteAllTutorials"));
		Assert.DoesNotContain("Error:", Log);
	}
}
