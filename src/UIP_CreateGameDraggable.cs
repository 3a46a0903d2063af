/*
 * Carries a profile, an AI level and friend data on a Unity object.
 */
using UnityEngine;

public class UIP_CreateGameDraggable : MonoBehaviour
{
	public ProfileManager.OfflineProfileEntry	m_profile;
	public uint									m_aiLevel;
	public FriendInfo 							m_FriendData;
}
