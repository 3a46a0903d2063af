/// <summary>
/// The selection hint (SelectionHint code) a UserAction step asks for.
/// </summary>
public enum TutorialActionType
{
	/// <summary>
	/// Each value is the SelectionHint code itself, so it can serve directly as a step's
	/// m_SelectionHint. Tutorial.UpdateGameOptions compares that hint with each option's hint to
	/// decide which options stay visible.
	/// </summary>
	EndTurn = SelectionHint.END_TURN,
	AssignAgent = SelectionHint.ASSIGN_WORKER,
	TakeQuestCard = SelectionHint.SELECT_OFFEREDQUEST,
	CompleteQuest = SelectionHint.COMPLETE_QUEST,
	PurchaseBuilding = SelectionHint.SELECT_BUILDING_TOBUILD,
	PlayIntrigue = SelectionHint.PLAY_INTRIGUE,
	SelectOpponent = SelectionHint.SELECT_TARGETOPPONENT,
	SelectAdventurers = SelectionHint.SELECT_ADVENTURERS,
	SelectReturnedAdventurers = SelectionHint.PAY_RESOURCES,
	PlaceFamiliar = SelectionHint.PLACE_CLERIC,
	AssignFamiliar = SelectionHint.PLACE_WIZARD,
}
