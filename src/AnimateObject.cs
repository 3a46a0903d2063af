using UnityEngine;

/// <summary>
/// An object the AnimationManager can move between locators. It keeps its own uniform scale and the rotation of an
/// inner node, which it eases towards their targets every frame, and the callbacks of its moves.
/// </summary>
public class AnimateObject : MonoBehaviour
{
	public delegate void AnimationCallback(AnimateObject animateObject, AnimationLocator sourceLocator, AnimationLocator destinationLocator);

	// Index into the animation manager's clips, played when the move ends; -1 = none.
	public int m_AnimationManagerSoundIndex = -1;

	private AnimationManager m_AnimationManager;
	private AnimationCallback m_OnBeginAnimation;
	private AnimationCallback m_OnReachDestination;
	private AnimationCallback m_OnEndAnimation;

	// Rates per second: XY and Z in world units, rotation in degrees, scale in scale units.
	private float m_MovementRateXY = 24f;
	private float m_MovementRateZ = 288f;
	private float m_RotationRate = 540f;
	private float m_ScaleRate = 1.3f;

	private bool m_bScaleSet;
	private float m_CurrentScale = 1f;
	private float m_TargetScale = 1f;

	private GameObject m_InternalRotationNode;
	private Quaternion m_TargetInternalRotation = Quaternion.identity;

	private float m_PauseAtDestination;
	private bool m_bDestroyAfterAnimation;
	private GameObject m_Placeholder;

	public void AddOnBeginAnimationCallback(AnimationCallback callback)			{ m_OnBeginAnimation += callback; }
	public void AddOnEndAnimationCallback(AnimationCallback callback)			{ m_OnEndAnimation += callback; }
	internal void RemoveOnEndAnimationCallback(AnimationCallback callback)		{ m_OnEndAnimation -= callback; }
	public void AddOnReachDestinationCallback(AnimationCallback callback)		{ m_OnReachDestination += callback; }
	public void RemoveOnReachDestinationCallback(AnimationCallback callback)	{ m_OnReachDestination -= callback; }

	// A handler may add or remove callbacks while they fire: the list fired is the one taken before.
	internal void OnBeginAnimation(AnimationLocator sourceLocator, AnimationLocator destinationLocator)
	{
		AnimationCallback callback = m_OnBeginAnimation;
		if (callback != null) {
			callback(this, sourceLocator, destinationLocator);
		}
	}

	internal void OnReachDestination(AnimationLocator sourceLocator, AnimationLocator destinationLocator)
	{
		AnimationCallback callback = m_OnReachDestination;
		if (callback != null) {
			callback(this, sourceLocator, destinationLocator);
		}
	}

	internal void OnEndAnimation(AnimationLocator sourceLocator, AnimationLocator destinationLocator)
	{
		AnimationCallback callback = m_OnEndAnimation;
		if (callback != null) {
			callback(this, sourceLocator, destinationLocator);
		}
	}

	/// <summary>
	/// Extra time to stay at the destination of the current move; read once when the move arrives, so reach
	/// destination callbacks may set it.
	/// </summary>
	public void SetAnimationPauseAtDestination(float seconds)
	{
		m_PauseAtDestination = seconds;
	}

	internal float TakeAnimationPauseAtDestination()
	{
		float seconds = m_PauseAtDestination;
		m_PauseAtDestination = 0f;
		return seconds;
	}

	public AnimationManager GetAnimationManager()					{ return m_AnimationManager; }
	public void SetAnimationManager(AnimationManager manager)		{ m_AnimationManager = manager; }

	public void SetAnimateMovementRateXY(float rate)	{ m_MovementRateXY = rate; }
	public void SetAnimateMovementRateZ(float rate)		{ m_MovementRateZ = rate; }
	public void SetAnimateRotationRate(float rate)		{ m_RotationRate = rate; }
	public void SetAnimateScaleRate(float rate)			{ m_ScaleRate = rate; }
	internal float GetAnimateMovementRateXY()				{ return m_MovementRateXY; }
	internal float GetAnimateMovementRateZ()				{ return m_MovementRateZ; }
	internal float GetAnimateRotationRate()				{ return m_RotationRate; }

	public float GetCurrentScale()
	{
		return m_bScaleSet ? m_CurrentScale : transform.localScale.x;
	}

	/// <summary>
	/// Applies the uniform scale now. Setting the target as well snaps the object to that size.
	/// </summary>
	public void SetCurrentScale(float scale)
	{
		if (!m_bScaleSet) {
			m_TargetScale = scale;
			m_bScaleSet = true;
		}
		m_CurrentScale = scale;
		transform.localScale = new Vector3(scale, scale, scale);
	}

	/// <summary>
	/// The scale the object eases towards at its scale rate.
	/// </summary>
	public void SetTargetScale(float scale)
	{
		if (!m_bScaleSet) {
			m_CurrentScale = transform.localScale.x;
			m_bScaleSet = true;
		}
		m_TargetScale = scale;
	}

	public void SetInternalRotationNode(GameObject node)
	{
		m_InternalRotationNode = node;
		if (node != null) {
			m_TargetInternalRotation = node.transform.localRotation;
		}
	}

	public void SetTargetInternalRotation(Vector3 eulerAngles, bool bImmediate)
	{
		m_TargetInternalRotation = Quaternion.Euler(eulerAngles);
		if (bImmediate && m_InternalRotationNode != null) {
			m_InternalRotationNode.transform.localRotation = m_TargetInternalRotation;
		}
	}

	/// <summary>
	/// True while the animation manager holds a move of this object, running or queued.
	/// </summary>
	public bool IsAnimating()
	{
		return m_AnimationManager != null && m_AnimationManager.HasAnimation(this);
	}

	/// <summary>
	/// The object is destroyed once its last move has ended and its end callbacks have run.
	/// </summary>
	public void SetDestroyAfterAnimation()
	{
		m_bDestroyAfterAnimation = true;
	}

	internal bool IsDestroyAfterAnimation()
	{
		return m_bDestroyAfterAnimation;
	}

	/// <summary>
	/// Stops every move of this object and destroys it now, with its placeholder.
	/// </summary>
	public void DestroyAnimation()
	{
		if (m_AnimationManager != null) {
			m_AnimationManager.RemoveUpdateAnimateList(this);
		}
		if (m_Placeholder != null) {
			Destroy(m_Placeholder);
		}
		Destroy(gameObject);
	}

	/// <summary>
	/// A placeholder object owned by this one (created on request). Whoever parents it somewhere makes this object's
	/// next move end in its place; the move destroys it when it arrives.
	/// </summary>
	public GameObject GetPlaceholder(bool bCreate)
	{
		if (m_Placeholder == null && bCreate) {
			m_Placeholder = new GameObject(name + " (Placeholder)");
			m_Placeholder.AddComponent<AnimatePlaceholder>().SetOwner(this);
		}
		return m_Placeholder;
	}

	void Update()
	{
		float speed = Time.deltaTime * ((m_AnimationManager != null) ? m_AnimationManager.GetAnimationSpeedScale() : 1f);
		if (m_bScaleSet && m_CurrentScale != m_TargetScale) {
			m_CurrentScale = Mathf.MoveTowards(m_CurrentScale, m_TargetScale, m_ScaleRate * speed);
			transform.localScale = new Vector3(m_CurrentScale, m_CurrentScale, m_CurrentScale);
		}
		if (m_InternalRotationNode != null) {
			Transform node = m_InternalRotationNode.transform;
			node.localRotation = Quaternion.RotateTowards(node.localRotation, m_TargetInternalRotation, m_RotationRate * speed);
		}
	}
}
