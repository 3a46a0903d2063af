using UnityEngine;

/// <summary>
/// Holds an animating object's slot among a locator's children while the object is elsewhere (in flight, or
/// magnified). Lists and sort functions map it back to its owner.
/// </summary>
public class AnimatePlaceholder : MonoBehaviour
{
	private AnimateObject m_Owner;

	public AnimateObject GetOwner()
	{
		return m_Owner;
	}

	public void SetOwner(AnimateObject owner)
	{
		m_Owner = owner;
	}
}
