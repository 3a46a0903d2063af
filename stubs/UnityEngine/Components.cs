// Stand-in of the Unity engine (not Unity itself): the built-in components and assets that the project's scripts use.
using System;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public void Play() { }
		public void PlayOneShot(AudioClip clip) { }
	}

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
	}

	public sealed class Canvas : Behaviour
	{
		public string sortingLayerName { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public struct AnimatorStateInfo
	{
		public bool IsName(string name) { return false; }
	}

	public class Animator : Behaviour
	{
		public bool isInitialized { get { return true; } }
		public void SetBool(string name, bool value) { }
		public void SetBool(int id, bool value) { }
		public bool GetBool(string name) { return false; }
		public void SetInteger(string name, int value) { }
		public void SetTrigger(string name) { }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return default(AnimatorStateInfo); }
		public static int StringToHash(string name) { return name.GetHashCode(); }
	}

	public abstract class StateMachineBehaviour : ScriptableObject
	{
		public virtual void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex) { }
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
	public abstract class PropertyAttribute : Attribute { }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class HeaderAttribute : PropertyAttribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)] public class SpaceAttribute : PropertyAttribute { public SpaceAttribute(float height) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : PropertyAttribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class TextAreaAttribute : PropertyAttribute { public TextAreaAttribute(int minLines, int maxLines) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
