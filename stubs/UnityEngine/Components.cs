// Stand-in of the Unity engine (not Unity itself): the built-in components, assets and attributes that the project's
// scripts use. Property bags with plain behaviour: audio prints what it plays; the animator keeps its parameters and
// enters the states that the host gives it.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	public class Sprite : Object { }
	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public void Play() { Print(clip); }
		public void PlayOneShot(AudioClip clip) { Print(clip); }
		void Print(AudioClip c)
		{
			if (c != null) Console.Out.WriteLine("[audio] " + name + " plays " + c.name + " at volume " + volume.ToString(CultureInfo.InvariantCulture));
		}
	}

	public class Camera : Behaviour
	{
		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5f;
		public float fieldOfView { get; set; } = 60f;
	}

	public sealed class Canvas : Behaviour
	{
		public string sortingLayerName { get; set; } = "Default";
	}

	public class CanvasGroup : Behaviour
	{
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
		public bool ignoreParentGroups { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal string m_Name;
		public bool IsName(string name) { return m_Name != null && (name == m_Name || name == "Base Layer." + m_Name); }
	}

	// Keeps its parameters (by name or by hash id). States come from the host (what an animator controller asset
	// holds): in the frame after a parameter change meets a state's condition, the state is entered and its
	// StateMachineBehaviours get OnStateEnter.
	public class Animator : Behaviour
	{
		[Serializable]
		class State
		{
			public string name;
			public int parameter;
			public object value;
			public StateMachineBehaviour[] behaviours;
		}

		static readonly Dictionary<int, string> s_Names = new Dictionary<int, string>();
		readonly Dictionary<int, object> m_Parameters = new Dictionary<int, object>();
		readonly List<State> m_States = new List<State>();
		[NonSerialized] State m_Current;

		public static int StringToHash(string name)
		{
			uint hash = 2166136261;
			foreach (char c in name) hash = (hash ^ c) * 16777619;
			lock (s_Names) s_Names[(int)hash] = name;
			return (int)hash;
		}

		public bool isInitialized { get { return isActiveAndEnabled; } }

		public void SetBool(string name, bool value) { m_Parameters[StringToHash(name)] = value; }
		public void SetBool(int id, bool value) { m_Parameters[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return m_Parameters.TryGetValue(id, out object v) && v is bool b && b; }
		public void SetInteger(string name, int value) { m_Parameters[StringToHash(name)] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return m_Parameters.TryGetValue(id, out object v) && v is int i ? i : 0; }
		public void SetTrigger(string name) { SetBool(name, true); }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) { return new AnimatorStateInfo { m_Name = m_Current?.name }; }

		// Host side: a state entered when the parameter holds the value (bool, int or float); a null value makes the
		// parameter a trigger, which entering the state resets.
		public void AddState(string stateName, string parameter, object value, params StateMachineBehaviour[] behaviours)
		{
			m_States.Add(new State { name = stateName, parameter = StringToHash(parameter), value = value, behaviours = behaviours });
		}

		// Host side: the parameters by name, for display.
		public List<KeyValuePair<string, object>> GetParameterValues()
		{
			List<KeyValuePair<string, object>> values = new List<KeyValuePair<string, object>>();
			lock (s_Names)
				foreach (KeyValuePair<int, object> p in m_Parameters)
					values.Add(new KeyValuePair<string, object>(s_Names.TryGetValue(p.Key, out string n) ? n : p.Key.ToString(), p.Value));
			values.Sort((a, b) => string.CompareOrdinal(a.Key, b.Key));
			return values;
		}

		internal void ResetState()
		{
			m_Current = null;
		}

		internal void Evaluate()
		{
			foreach (State s in m_States)
			{
				if (s == m_Current) continue;
				object v;
				if (!m_Parameters.TryGetValue(s.parameter, out v)) v = s.value is int ? 0 : s.value is float ? 0f : (object)false;
				if (!(s.value ?? true).Equals(v)) continue;
				if (s.value == null) m_Parameters[s.parameter] = false;
				m_Current = s;
				foreach (StateMachineBehaviour b in s.behaviours)
				{
					try { b.OnStateEnter(this, GetCurrentAnimatorStateInfo(0), 0); }
					catch (Exception e) { Debug.LogException(e); }
				}
				return;
			}
		}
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

	// AddComponent adds the required components first when they are missing.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; m_Type2 = requiredComponent3; }
	}
}
