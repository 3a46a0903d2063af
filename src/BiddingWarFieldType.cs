/// <summary>
/// Names a bidding-war field; 1 is the revealed quest card's instance id.
/// </summary>
public enum BiddingWarFieldType
{
	REVEALED_QUEST_CARD_INSTANCE_ID = 1,
}
