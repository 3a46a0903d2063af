// Stand-in of the Unity engine (not Unity itself): the object model (objects, components, GameObjects, transforms).
// Plain behaviour only: a hierarchy with names, tags, active state and stored transform values; no rendering.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// Objects keep their hierarchy in plain lists. Each GameObject owns a component list that
	/// starts with its Transform, and Transforms link parents and children, with scene roots in
	/// PlayerLoop's root list. Active state, parenting and new components all go through
	/// PlayerLoop, which recomputes activeInHierarchy and sends the messages.
	/// </summary>
	public class Object
	{
		[NonSerialized] internal string m_Name;
		[NonSerialized] internal bool m_Destroyed;

		// A component shares its GameObject's name, as in Unity.
		public string name
		{
			get { return this is Component c ? c.gameObject.m_Name : m_Name; }
			set { if (this is Component c) c.gameObject.m_Name = value; else m_Name = value; }
		}

		public override string ToString() { return name + " (" + GetType().Name + ")"; }
		internal Object CloneAsset() { Object o = (Object)MemberwiseClone(); o.m_Destroyed = false; return o; }

		// Unity's rule: a destroyed object compares equal to null.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_Destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			if (ReferenceEquals(a, null) || ReferenceEquals(b, null)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object u ? this == u : (o == null && IsNull(this)); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { return (T)PlayerLoop.Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)PlayerLoop.Clone(original, parent); }
		public static void Destroy(Object obj) { PlayerLoop.Destroy(obj, false); }
		public static void DestroyImmediate(Object obj) { PlayerLoop.Destroy(obj, true); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null) go.transform.root.gameObject.m_DontDestroy = true;
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal GameObject m_GameObject;
		public GameObject gameObject { get { return m_GameObject; } }
		public Transform transform { get { return m_GameObject.transform; } }
		public T GetComponent<T>() { return m_GameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_GameObject.GetComponents<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return m_GameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		bool m_Enabled = true;
		public bool enabled
		{
			get { return m_Enabled; }
			set { if (m_Enabled == value) return; m_Enabled = value; if (this is MonoBehaviour mb) PlayerLoop.Refresh(mb); }
		}
		public bool isActiveAndEnabled { get { return m_Enabled && m_GameObject != null && m_GameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		// m_Live: OnEnable has run and OnDisable has not run since.
		[NonSerialized] internal bool m_Awoken, m_Started, m_Live;

		public Coroutine StartCoroutine(IEnumerator routine) { return PlayerLoop.StartCoroutine(this, routine); }
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.m_Done = true; }
		public void StopAllCoroutines() { PlayerLoop.StopCoroutines(this, null); }
	}

	public sealed class GameObject : Object
	{
		[NonSerialized] internal readonly List<Component> m_Components = new List<Component>();
		[NonSerialized] internal bool m_ActiveSelf = true, m_InHierarchy, m_IsAsset, m_DontDestroy;
		[NonSerialized] internal string m_Tag = "Untagged";

		public GameObject(string name) : this(name, new Type[0]) { }
		// Unity's form: typeof(RectTransform) among the components gives the object a RectTransform, as UI objects have.
		public GameObject(string name, params Type[] components)
			: this(name, Array.IndexOf(components, typeof(RectTransform)) >= 0 ? typeof(RectTransform) : typeof(Transform), true)
		{
			foreach (Type type in components)
				if (!typeof(Transform).IsAssignableFrom(type)) AddComponent(type);
		}
		internal GameObject(string name, Type transformType, bool sceneRoot)
		{
			m_Name = name;
			transform = (Transform)Activator.CreateInstance(transformType, true);
			transform.m_GameObject = this;
			m_Components.Add(transform);
			if (sceneRoot) { m_InHierarchy = true; PlayerLoop.s_Roots.Add(transform); }
		}

		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted as a tag in this stub, while Unity throws for a tag that is not
		/// defined in its tag manager.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value; } }
		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return m_InHierarchy; } }
		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value) return;
			m_ActiveSelf = value;
			PlayerLoop.UpdateHierarchy(transform);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return PlayerLoop.AddComponent(this, componentType, true); }

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components)
				if (c is T t && !c.m_Destroyed) return t;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components)
				if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> found = new List<T>();
			foreach (Component c in m_Components)
				if (c is T t && !c.m_Destroyed) found.Add(t);
			return found.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			T[] found = GetComponentsInChildren<T>(includeInactive);
			return found.Length > 0 ? found[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> found = new List<T>();
			foreach (Transform t in PlayerLoop.Walk(new[] { transform }))
				if (includeInactive || t.m_GameObject.m_InHierarchy) found.AddRange(t.m_GameObject.GetComponents<T>());
			return found.ToArray();
		}

		// Paths: "/Root/Child" from a root, "Name" or "A/B" anywhere; only active objects are found, as in Unity.
		public static GameObject Find(string name) { return PlayerLoop.Find(name, false); }
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (Transform t in PlayerLoop.Walk(PlayerLoop.s_Roots))
				if (t.m_GameObject.m_InHierarchy && t.m_GameObject.m_Tag == tag) return t.m_GameObject;
			return null;
		}
	}

	// Stored values; the world position is the sum of the local positions up the parent chain.
	public class Transform : Component
	{
		[NonSerialized] internal Transform m_Parent;
		[NonSerialized] internal readonly List<Transform> m_Children = new List<Transform>();

		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		/// <summary>
		/// This value is stored apart from rotation here. In Unity, eulerAngles is the rotation in
		/// degrees, and setting one changes the other.
		/// </summary>
		public Vector3 eulerAngles { get; set; }
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		/// <summary>
		/// Unlike Unity, the parents' rotation and scale are not applied. Under a parent scaled by
		/// 2, a local (1,0,0) adds (1,0,0) here but (2,0,0) in Unity.
		/// </summary>
		public Vector3 position
		{
			get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
			set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
		}
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = localScale;
				for (Transform p = m_Parent; p != null; p = p.m_Parent) s = new Vector3(s.x * p.localScale.x, s.y * p.localScale.y, s.z * p.localScale.z);
				return s;
			}
		}

		public Transform parent { get { return m_Parent; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
		public int childCount { get { return m_Children.Count; } }
		public Transform GetChild(int index) { return m_Children[index]; }
		public Transform Find(string n) { return PlayerLoop.FindPath(m_Children, n.Split('/'), 0, false); }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays) { PlayerLoop.SetParent(this, p, worldPositionStays); }

		internal List<Transform> Siblings()
		{
			if (m_Parent != null) return m_Parent.m_Children;
			return m_GameObject.m_IsAsset ? new List<Transform> { this } : PlayerLoop.s_Roots;
		}
		public int GetSiblingIndex() { return Siblings().IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			List<Transform> siblings = Siblings();
			siblings.Remove(this);
			siblings.Insert(Math.Max(0, Math.Min(index, siblings.Count)), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
	}

	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Only the size comes from sizeDelta here, with x and y at 0. In Unity the rect starts at
		/// minus pivot times size, and its size also follows the anchors.
		/// </summary>
		public Rect rect { get { return new Rect { width = sizeDelta.x, height = sizeDelta.y }; } }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; }
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
	}

	public class ScriptableObject : Object { }
}
