/// <summary>
/// Index of an action banner's drop zone in DragManager.m_DragTargetZones. ActionBannerManager registers the first
/// eight; the scene registers the revealed quest, revealed building and return agent banners.
/// </summary>
public enum DragTargetZoneType
{
	ACTION_BANNER_PLAY_INTRIGUE,
	ACTION_BANNER_DISCARD_INTRIGUE,
	ACTION_BANNER_ACQUIRE_QUEST,
	ACTION_BANNER_COMPLETE_QUEST,
	ACTION_BANNER_DISCARD_QUEST,
	ACTION_BANNER_GIVE_QUEST,
	ACTION_BANNER_SELECT_BUILDING,
	ACTION_BANNER_DISCARD_BUILDING,
	ACTION_BANNER_SELECT_REVEALED_QUEST,
	ACTION_BANNER_SELECT_REVEALED_BUILDING,
	ACTION_BANNER_RETURN_AGENT,
}
