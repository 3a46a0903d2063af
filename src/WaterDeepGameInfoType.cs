/// <summary>
/// Game-wide lists of GetInstanceList; the playerIndex argument then selects a field (BiddingWarFieldType).
/// </summary>
public enum WaterDeepGameInfoType
{
	FIELD_BIDDING_WAR = 16,
}
