using UnityEngine;

/// <summary>
/// A place on the board or in a panel where animated objects rest. Objects placed here become its children (or
/// children of its override layer); objects flying here fly under the override layer when it is set.
/// </summary>
public class AnimationLocator : MonoBehaviour
{
	[SerializeField] private GameObject m_OverrideAnimationLayer = null;

	public void SetOverrideAnimationLayer(GameObject layer)
	{
		m_OverrideAnimationLayer = layer;
	}

	public GameObject GetOverrideAnimationLayer()
	{
		return m_OverrideAnimationLayer;
	}

	/// <summary>
	/// Called when a move starts from this locator while the object is not shown: it starts here.
	/// </summary>
	public virtual void AnimateFromLocator(AnimateObject animate_object)
	{
		if (animate_object == null) {
			return;
		}
		animate_object.transform.position = transform.position;
		animate_object.transform.rotation = transform.rotation;
	}

	/// <summary>
	/// Puts the object here at once: any move of it stops, and its end callbacks run with this locator as the
	/// destination.
	/// </summary>
	public virtual void PlaceAnimateObject(AnimateObject animate_object, bool bSetPosition = false, bool bSetRotation = false, bool bIgnoreOverride = false)
	{
		if (animate_object == null) {
			return;
		}
		AnimationManager manager = animate_object.GetAnimationManager();
		if (manager != null) {
			manager.RemoveUpdateAnimateList(animate_object);
		}
		AttachAnimateObject(animate_object, bSetPosition, bSetRotation, bIgnoreOverride);
		animate_object.OnEndAnimation(null, this);
	}

	/// <summary>
	/// Parents the object here without callbacks. An object already under this locator keeps its sibling place.
	/// </summary>
	internal void AttachAnimateObject(AnimateObject animate_object, bool bSetPosition, bool bSetRotation, bool bIgnoreOverride)
	{
		Transform parent = (!bIgnoreOverride && m_OverrideAnimationLayer != null) ? m_OverrideAnimationLayer.transform : transform;
		animate_object.transform.SetParent(parent, true);
		if (bSetPosition) {
			animate_object.transform.position = transform.position;
		}
		if (bSetRotation) {
			animate_object.transform.rotation = transform.rotation;
		}
		SortChildren();
	}

	/// <summary>
	/// Called after an object has been placed here.
	/// </summary>
	protected virtual void SortChildren()
	{
	}
}
