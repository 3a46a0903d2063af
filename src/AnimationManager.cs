using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves AnimateObjects between locators. Locators are registered under a (locator index, instance id) key, the
/// ids that the game's animation events carry. An object has at most one running move; further moves wait in its
/// queue. A move waits its start delay, leaves its source (or where the object is), flies under the destination's
/// override layer (else the default layer) to a placeholder held in the destination, takes the placeholder's place,
/// runs the reach destination callbacks, pauses, and ends with the end callbacks.
/// </summary>
public class AnimationManager : MonoBehaviour
{
	public delegate void AnimationManagerCallback(AnimateObject animateObject, int sourceLocatorIndex, int sourceLocatorInstanceID, int destinationLocatorIndex, int destinationLocatorInstanceID);

	// The move starts at its source locator even when the object is shown somewhere else.
	public const uint k_AnimationFlagForceToStart = 0x00000001;

	[SerializeField] private GameObject m_DefaultAnimationLayer = null;

	private Dictionary<long, AnimationLocator> m_Locators = new Dictionary<long, AnimationLocator>();
	private List<AnimationEntry> m_CurrentEntries = new List<AnimationEntry>();
	private List<AnimationEntry> m_QueuedEntries = new List<AnimationEntry>();
	private AnimationManagerCallback m_OnBeginAnimation;
	private AnimationManagerCallback m_OnEndAnimation;
	private float m_AnimationSpeedScale = 1f;
	private bool m_bWaitForAllAnimation;
	private List<int> m_WaitForDestinations = new List<int>();

	private static long LocatorKey(long locatorIndex, int instanceID)
	{
		return (locatorIndex << 32) | (uint)instanceID;
	}

	public void AddOnBeginAnimationCallback(AnimationManagerCallback callback)	{ m_OnBeginAnimation += callback; }
	public void AddOnEndAnimationCallback(AnimationManagerCallback callback)		{ m_OnEndAnimation += callback; }

	/// <summary>
	/// A later registration under the same key replaces the earlier one.
	/// </summary>
	public void SetAnimationLocator(uint locatorIndex, int instanceID, AnimationLocator locator)
	{
		m_Locators[LocatorKey(locatorIndex, instanceID)] = locator;
	}

	public AnimationLocator GetAnimationLocator(int locatorIndex, int instanceID)
	{
		AnimationLocator locator;
		m_Locators.TryGetValue(LocatorKey((uint)locatorIndex, instanceID), out locator);
		return locator;
	}

	public void RemoveAllAnimationLocators()
	{
		m_Locators.Clear();
	}

	public AudioSource GetAudioSource()
	{
		return GetComponent<AudioSource>();
	}

	public GameObject GetDefaultAnimationLayer()
	{
		return (m_DefaultAnimationLayer != null) ? m_DefaultAnimationLayer : gameObject;
	}

	/// <summary>
	/// Multiplies every movement, rotation and scale rate (the map zoom, so moves take the same time on screen).
	/// </summary>
	public void SetAnimationSpeedScale(float scale)
	{
		m_AnimationSpeedScale = scale;
	}

	internal float GetAnimationSpeedScale()
	{
		return m_AnimationSpeedScale;
	}

	/// <summary>
	/// Replaces any move of the object. False (and nothing starts) when no locator is registered for the
	/// destination. The source may be unregistered: the object then leaves from where it is.
	/// </summary>
	public bool StartAnimation(AnimateObject animateObject, int sourceLocatorIndex, int sourceLocatorInstanceID, int destinationLocatorIndex, int destinationLocatorInstanceID, uint flags = 0, float startDelay = 0f, float pauseAtDestination = 0f)
	{
		AnimationEntry entry = CreateEntry(animateObject, sourceLocatorIndex, sourceLocatorInstanceID, destinationLocatorIndex, destinationLocatorInstanceID, flags, startDelay, pauseAtDestination);
		if (entry == null) {
			return false;
		}
		RemoveUpdateAnimateList(animateObject);
		m_CurrentEntries.Add(entry);
		return true;
	}

	/// <summary>
	/// As StartAnimation, but the move waits until the object's moves before it have ended.
	/// </summary>
	public bool QueueAnimation(AnimateObject animateObject, int sourceLocatorIndex, int sourceLocatorInstanceID, int destinationLocatorIndex, int destinationLocatorInstanceID, uint flags = 0, float startDelay = 0f, float pauseAtDestination = 0f)
	{
		AnimationEntry entry = CreateEntry(animateObject, sourceLocatorIndex, sourceLocatorInstanceID, destinationLocatorIndex, destinationLocatorInstanceID, flags, startDelay, pauseAtDestination);
		if (entry == null) {
			return false;
		}
		if (HasAnimation(animateObject)) {
			m_QueuedEntries.Add(entry);
		}
		else {
			m_CurrentEntries.Add(entry);
		}
		return true;
	}

	/// <summary>
	/// A move that ends in the place of the given placeholder (which the caller has parented where it wants). The
	/// destination ids only name the move; they need no registered locator.
	/// </summary>
	public bool StartAnimationToPlaceholder(AnimateObject animateObject, GameObject placeholder, int destinationLocatorIndex, int destinationLocatorInstanceID, float startDelay, float sourceDelay, uint flags)
	{
		if (animateObject == null || placeholder == null) {
			return false;
		}
		AnimationEntry entry = new AnimationEntry();
		entry.m_AnimateObject = animateObject;
		entry.m_SourceLocatorIndex = -1;
		entry.m_DestinationLocatorIndex = destinationLocatorIndex;
		entry.m_DestinationLocatorInstanceID = destinationLocatorInstanceID;
		entry.m_DestinationLocator = GetAnimationLocator(destinationLocatorIndex, destinationLocatorInstanceID);
		entry.m_Placeholder = placeholder;
		entry.m_Flags = flags;
		entry.m_StartDelay = startDelay;
		entry.m_SourceDelay = sourceDelay;
		RemoveUpdateAnimateList(animateObject);
		animateObject.SetAnimationManager(this);
		m_CurrentEntries.Add(entry);
		return true;
	}

	/// <summary>
	/// A move to a locator that is not registered (the magnify locators), or back to a placeholder left in the
	/// object's old place; the locator may then be null.
	/// </summary>
	internal bool StartAnimationToLocator(AnimateObject animateObject, AnimationLocator destination, GameObject placeholder)
	{
		if (animateObject == null || (destination == null && placeholder == null)) {
			return false;
		}
		AnimationEntry entry = new AnimationEntry();
		entry.m_AnimateObject = animateObject;
		entry.m_SourceLocatorIndex = -1;
		entry.m_DestinationLocatorIndex = -1;
		entry.m_DestinationLocator = destination;
		entry.m_Placeholder = placeholder;
		RemoveUpdateAnimateList(animateObject);
		animateObject.SetAnimationManager(this);
		m_CurrentEntries.Add(entry);
		return true;
	}

	private AnimationEntry CreateEntry(AnimateObject animateObject, int sourceLocatorIndex, int sourceLocatorInstanceID, int destinationLocatorIndex, int destinationLocatorInstanceID, uint flags, float startDelay, float pauseAtDestination)
	{
		if (animateObject == null) {
			return null;
		}
		AnimationLocator destination = GetAnimationLocator(destinationLocatorIndex, destinationLocatorInstanceID);
		if (destination == null) {
			return null;
		}
		animateObject.SetAnimationManager(this);
		AnimationEntry entry = new AnimationEntry();
		entry.m_AnimateObject = animateObject;
		entry.m_SourceLocatorIndex = sourceLocatorIndex;
		entry.m_SourceLocatorInstanceID = sourceLocatorInstanceID;
		entry.m_DestinationLocatorIndex = destinationLocatorIndex;
		entry.m_DestinationLocatorInstanceID = destinationLocatorInstanceID;
		entry.m_DestinationLocator = destination;
		entry.m_Flags = flags;
		entry.m_StartDelay = startDelay;
		entry.m_PauseAtDestination = pauseAtDestination;
		return entry;
	}

	/// <summary>
	/// The object's running move (also while it waits its start delay), or null.
	/// </summary>
	public AnimationEntry GetCurrentAnimationEntry(AnimateObject animateObject)
	{
		foreach (AnimationEntry entry in m_CurrentEntries) {
			if (entry.m_AnimateObject == animateObject) {
				return entry;
			}
		}
		return null;
	}

	internal bool HasAnimation(AnimateObject animateObject)
	{
		if (GetCurrentAnimationEntry(animateObject) != null) {
			return true;
		}
		foreach (AnimationEntry entry in m_QueuedEntries) {
			if (entry.m_AnimateObject == animateObject) {
				return true;
			}
		}
		return false;
	}

	public int CountCurrentAnimationEntriesToDestination(int destinationLocatorIndex, int destinationLocatorInstanceID)
	{
		int count = 0;
		foreach (AnimationEntry entry in m_CurrentEntries) {
			if (entry.m_DestinationLocatorIndex == destinationLocatorIndex && entry.m_DestinationLocatorInstanceID == destinationLocatorInstanceID) {
				++count;
			}
		}
		return count;
	}

	/// <summary>
	/// True while a move to that locator index runs or waits.
	/// </summary>
	public bool IsAnimationToDestination(int destinationLocatorIndex)
	{
		foreach (AnimationEntry entry in m_CurrentEntries) {
			if (entry.m_DestinationLocatorIndex == destinationLocatorIndex) {
				return true;
			}
		}
		foreach (AnimationEntry entry in m_QueuedEntries) {
			if (entry.m_DestinationLocatorIndex == destinationLocatorIndex) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Holds the game (PauseForAnimationManager) until every move now known has ended. False when nothing moves.
	/// </summary>
	public bool AddWaitForAllAnimation()
	{
		if (m_CurrentEntries.Count == 0 && m_QueuedEntries.Count == 0) {
			return false;
		}
		m_bWaitForAllAnimation = true;
		return true;
	}

	/// <summary>
	/// Holds the game until no move to that locator index runs or waits. False when there is none.
	/// </summary>
	public bool AddWaitForDestination(int destinationLocatorIndex)
	{
		if (!IsAnimationToDestination(destinationLocatorIndex)) {
			return false;
		}
		if (!m_WaitForDestinations.Contains(destinationLocatorIndex)) {
			m_WaitForDestinations.Add(destinationLocatorIndex);
		}
		return true;
	}

	public bool PauseForAnimationManager()
	{
		if (m_bWaitForAllAnimation && m_CurrentEntries.Count == 0 && m_QueuedEntries.Count == 0) {
			m_bWaitForAllAnimation = false;
		}
		m_WaitForDestinations.RemoveAll(destination => !IsAnimationToDestination(destination));
		return m_bWaitForAllAnimation || m_WaitForDestinations.Count > 0;
	}

	/// <summary>
	/// Drops every move of the object, running or queued, with no callbacks; the object stays where it is.
	/// </summary>
	public void RemoveUpdateAnimateList(AnimateObject animateObject)
	{
		foreach (AnimationEntry entry in m_CurrentEntries.ToArray()) {
			if (entry.m_AnimateObject == animateObject) {
				m_CurrentEntries.Remove(entry);
				DestroyPlaceholder(entry);
			}
		}
		foreach (AnimationEntry entry in m_QueuedEntries.ToArray()) {
			if (entry.m_AnimateObject == animateObject) {
				m_QueuedEntries.Remove(entry);
				DestroyPlaceholder(entry);
			}
		}
	}

	private static void DestroyPlaceholder(AnimationEntry entry)
	{
		if (entry.m_Placeholder != null) {
			DestroyImmediate(entry.m_Placeholder);
		}
		entry.m_Placeholder = null;
	}

	protected virtual void Update()
	{
		foreach (AnimationEntry entry in m_CurrentEntries.ToArray()) {
			if (m_CurrentEntries.Contains(entry)) {
				UpdateEntry(entry, Time.deltaTime * m_AnimationSpeedScale);
			}
		}
	}

	private void UpdateEntry(AnimationEntry entry, float deltaTime)
	{
		AnimateObject animateObject = entry.m_AnimateObject;
		if (animateObject == null) {
			m_CurrentEntries.Remove(entry);
			DestroyPlaceholder(entry);
			return;
		}
		if (entry.m_StartDelay > 0f) {
			entry.m_StartDelay -= deltaTime;
			return;
		}
		if (!entry.m_bStarted) {
			BeginEntry(entry);
			return;
		}
		if (entry.m_SourceDelay > 0f) {
			entry.m_SourceDelay -= deltaTime;
			return;
		}
		if (!entry.m_bArrived) {
			if (MoveTowardsDestination(entry, deltaTime)) {
				ArriveEntry(entry);
			}
			return;
		}
		if (entry.m_PauseAtDestination > 0f) {
			entry.m_PauseAtDestination -= deltaTime;
			return;
		}
		EndEntry(entry);
	}

	private void BeginEntry(AnimationEntry entry)
	{
		AnimateObject animateObject = entry.m_AnimateObject;
		entry.m_bStarted = true;
		if (entry.m_Placeholder == null && entry.m_DestinationLocator == null) {
			// The destination is gone.
			m_CurrentEntries.Remove(entry);
			return;
		}
		if (entry.m_SourceLocatorIndex >= 0) {
			entry.m_SourceLocator = GetAnimationLocator(entry.m_SourceLocatorIndex, entry.m_SourceLocatorInstanceID);
		}
		if (entry.m_SourceLocator != null && ((entry.m_Flags & k_AnimationFlagForceToStart) != 0 || !animateObject.gameObject.activeInHierarchy)) {
			entry.m_SourceLocator.AnimateFromLocator(animateObject);
		}

		// The destination keeps a placeholder in the object's future place, so lists already make room for it.
		if (entry.m_Placeholder == null) {
			entry.m_Placeholder = animateObject.GetPlaceholder(true);
			entry.m_Placeholder.transform.SetParent(entry.m_DestinationLocator.transform, false);
			entry.m_Placeholder.transform.localPosition = Vector3.zero;
		}

		GameObject layer = (entry.m_DestinationLocator != null) ? entry.m_DestinationLocator.GetOverrideAnimationLayer() : null;
		if (layer == null) {
			layer = GetDefaultAnimationLayer();
		}
		animateObject.transform.SetParent(layer.transform, true);
		animateObject.gameObject.SetActive(true);

		animateObject.OnBeginAnimation(entry.m_SourceLocator, entry.m_DestinationLocator);
		AnimationManagerCallback callback = m_OnBeginAnimation;
		if (callback != null) {
			callback(animateObject, entry.m_SourceLocatorIndex, entry.m_SourceLocatorInstanceID, entry.m_DestinationLocatorIndex, entry.m_DestinationLocatorInstanceID);
		}
	}

	// Moves one step; true once position and rotation have reached the destination.
	private bool MoveTowardsDestination(AnimationEntry entry, float deltaTime)
	{
		AnimateObject animateObject = entry.m_AnimateObject;
		Transform target = (entry.m_Placeholder != null) ? entry.m_Placeholder.transform : (entry.m_DestinationLocator != null ? entry.m_DestinationLocator.transform : null);
		Transform moving = animateObject.transform;
		if (target == null) {
			return true;
		}

		Vector3 position = moving.position;
		Vector3 destination = target.position;
		Vector2 offsetXY = new Vector2(destination.x - position.x, destination.y - position.y);
		float distanceXY = offsetXY.magnitude;
		float stepXY = animateObject.GetAnimateMovementRateXY() * deltaTime;
		if (distanceXY <= stepXY) {
			position.x = destination.x;
			position.y = destination.y;
		}
		else {
			position.x += offsetXY.x / distanceXY * stepXY;
			position.y += offsetXY.y / distanceXY * stepXY;
		}
		position.z = Mathf.MoveTowards(position.z, destination.z, animateObject.GetAnimateMovementRateZ() * deltaTime);
		moving.position = position;

		float stepRotation = animateObject.GetAnimateRotationRate() * deltaTime;
		bool bRotated = Quaternion.Angle(moving.rotation, target.rotation) <= stepRotation;
		moving.rotation = Quaternion.RotateTowards(moving.rotation, target.rotation, stepRotation);

		return bRotated && position.x == destination.x && position.y == destination.y && position.z == destination.z;
	}

	private void ArriveEntry(AnimationEntry entry)
	{
		AnimateObject animateObject = entry.m_AnimateObject;
		entry.m_bArrived = true;

		// The object takes the placeholder's place, then the destination locator has it (and sorts it).
		GameObject placeholder = entry.m_Placeholder;
		if (placeholder != null && placeholder.transform.parent != null) {
			animateObject.transform.SetParent(placeholder.transform.parent, true);
			animateObject.transform.SetSiblingIndex(placeholder.transform.GetSiblingIndex());
		}
		DestroyPlaceholder(entry);
		if (entry.m_DestinationLocator != null) {
			entry.m_DestinationLocator.AttachAnimateObject(animateObject, false, false, false);
		}

		animateObject.OnReachDestination(entry.m_SourceLocator, entry.m_DestinationLocator);
		entry.m_PauseAtDestination += animateObject.TakeAnimationPauseAtDestination();
	}

	private void EndEntry(AnimationEntry entry)
	{
		AnimateObject animateObject = entry.m_AnimateObject;
		m_CurrentEntries.Remove(entry);

		animateObject.OnEndAnimation(entry.m_SourceLocator, entry.m_DestinationLocator);
		AnimationManagerCallback callback = m_OnEndAnimation;
		if (callback != null) {
			callback(animateObject, entry.m_SourceLocatorIndex, entry.m_SourceLocatorInstanceID, entry.m_DestinationLocatorIndex, entry.m_DestinationLocatorInstanceID);
		}

		if (animateObject == null || GetCurrentAnimationEntry(animateObject) != null) {
			// Destroyed, or started anew by a callback.
			return;
		}
		AnimationEntry next = m_QueuedEntries.Find(queued => queued.m_AnimateObject == animateObject);
		if (next != null) {
			m_QueuedEntries.Remove(next);
			m_CurrentEntries.Add(next);
		}
		else if (animateObject.IsDestroyAfterAnimation()) {
			Destroy(animateObject.gameObject);
		}
	}
}
