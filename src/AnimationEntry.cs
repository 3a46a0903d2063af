using UnityEngine;

/// <summary>
/// One move of an AnimateObject, queued or running in the AnimationManager. The locator index and instance id
/// pairs are the keys given to the manager; a destination reached through a placeholder may have no locator.
/// </summary>
public class AnimationEntry
{
	public AnimateObject m_AnimateObject;
	public int m_SourceLocatorIndex;
	public int m_SourceLocatorInstanceID;
	public int m_DestinationLocatorIndex;
	public int m_DestinationLocatorInstanceID;
	public AnimationLocator m_SourceLocator;
	public AnimationLocator m_DestinationLocator;
	public GameObject m_Placeholder;		// the slot the object flies to, if any
	public uint m_Flags;
	public float m_StartDelay;				// seconds before the move begins
	public float m_SourceDelay;				// seconds spent at the source once begun
	public float m_PauseAtDestination;		// seconds spent at the destination before the move ends
	public bool m_bStarted;
	public bool m_bArrived;
}
