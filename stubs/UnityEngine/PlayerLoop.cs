// Stand-in of the Unity engine (not Unity itself): the player loop. Messages (Awake, OnEnable, Start, Update,
// LateUpdate, OnDisable, OnDestroy, OnApplicationPause) are found by name through reflection, private ones included;
// Reset and OnValidate are never called. Also coroutines, Destroy, Instantiate and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	/// <summary>
	/// RunFrame drives each frame over static lists of behaviours, coroutines, pending destroys and
	/// load operations, sending messages in a fixed order. Messages are looked up once per type and
	/// name and cached, and a message that throws is logged. Build and Clone raise a counter that
	/// holds Awake and OnEnable until the outermost call returns; then the new trees are woken.
	/// Coroutines run on a stack of nested enumerators and resume according to what they last
	/// yielded.
	/// </summary>
	public class YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour m_Owner;
		internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
		internal object m_Wait;
		internal float m_ResumeTime;
		internal int m_Frame, m_Pass;
		internal bool m_Done;
	}

	public class AsyncOperation : YieldInstruction
	{
		internal int m_Frame;
		internal Action m_Complete;
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
		// A scene load is held at progress 0.9 until this is true, as in Unity.
		public bool allowSceneActivation { get; set; } = true;

		internal void Step()
		{
			if (m_Complete != null && !allowSceneActivation) { progress = 0.9f; return; }
			progress = 1f;
			m_Complete?.Invoke();
			isDone = true;
		}
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset { get; internal set; }
	}

	// Host API (not Unity's): runs frames and holds the engine's state.
	public static class PlayerLoop
	{
		public const float k_FrameTime = 1f / 30f;

		internal static readonly List<Transform> s_Roots = new List<Transform>();
		static readonly List<Behaviour> s_Behaviours = new List<Behaviour>();
		static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		static readonly List<Object> s_PendingDestroy = new List<Object>();
		static readonly List<AsyncOperation> s_Operations = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string), MethodInfo> s_Messages = new Dictionary<(Type, string), MethodInfo>();
		static int s_Building, s_EndOfFramePass;
		static bool s_InFrame;

		public static int frameCount { get; private set; }
		// Set by Application.Quit; the host ends its loop.
		public static bool quitRequested { get; internal set; }

		// One frame: pending loads, Start, Update, coroutines, animator states, LateUpdate, end of frame, Destroy.
		public static void RunFrame()
		{
			// The host's input between frames stands for the EventSystem's during the last frame: what it started to
			// wait for the end of the frame resumes before this one.
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.m_Done && co.m_Wait is WaitForEndOfFrame && co.m_Pass < 0) Step(co);
			s_InFrame = true;
			frameCount++;
			foreach (AsyncOperation op in s_Operations.ToArray())
				if (op.m_Frame < frameCount) op.Step();
			s_Operations.RemoveAll(op => op.isDone);

			Behaviour[] all = s_Behaviours.ToArray();
			foreach (Behaviour b in all)
				if (b is MonoBehaviour mb && mb.m_Live && !mb.m_Started) { mb.m_Started = true; Send(mb, "Start"); }
			foreach (Behaviour b in all)
				if (b is MonoBehaviour mb && mb.m_Live && mb.m_Started) Send(mb, "Update");
			ResumeCoroutines(false);
			foreach (Behaviour b in all)
				if (b is Animator a && a.isActiveAndEnabled) a.Evaluate();
			foreach (Behaviour b in all)
				if (b is MonoBehaviour mb && mb.m_Live && mb.m_Started) Send(mb, "LateUpdate");
			s_EndOfFramePass++;
			ResumeCoroutines(true);

			Object[] pending = s_PendingDestroy.ToArray();
			s_PendingDestroy.Clear();
			foreach (Object o in pending) Destroy(o, true);
			s_Behaviours.RemoveAll(b => b.m_Destroyed);
			Input.EndFrame();
			s_InFrame = false;
		}

		public static void RunFrames(int count) { for (int i = 0; i < count; i++) RunFrame(); }

		// Runs frames until that much game time has passed.
		public static void RunFor(float seconds) { RunFrames((int)Math.Ceiling(seconds / k_FrameTime - 1e-3)); }

		// Runs a builder with Awake and OnEnable held until it has returned, as when Unity loads a scene.
		public static void Build(Action build)
		{
			s_Building++;
			try { build(); }
			finally { s_Building--; }
			if (s_Building == 0) foreach (Transform root in s_Roots.ToArray()) Wake(root);
		}

		// Takes an object out of the scene as a prefab (an inactive template: no messages, not found).
		public static void MakePrefab(GameObject go)
		{
			Transform t = go.transform;
			t.Siblings().Remove(t);
			t.m_Parent = null;
			foreach (Transform n in Walk(new[] { t })) n.m_GameObject.m_IsAsset = true;
			UpdateHierarchy(t);
		}

		public static void SendApplicationPause(bool paused)
		{
			foreach (Behaviour b in s_Behaviours.ToArray())
				if (b is MonoBehaviour mb && mb.m_Awoken && mb.gameObject.m_InHierarchy) Send(mb, "OnApplicationPause", paused);
		}

		// Finds by path like GameObject.Find, inactive objects included when asked.
		public static GameObject Find(string path, bool includeInactive)
		{
			string[] parts = path.TrimStart('/').Split('/');
			if (path.StartsWith("/")) return FindPath(s_Roots, parts, 0, !includeInactive)?.m_GameObject;
			foreach (Transform t in Walk(s_Roots))
			{
				Transform found = FindPath(new[] { t }, parts, 0, !includeInactive);
				if (found != null) return found.m_GameObject;
			}
			return null;
		}

		// Destroys every object (DontDestroyOnLoad ones too) and clears scenes, resources, time and input.
		public static void Reset()
		{
			foreach (Transform root in s_Roots.ToArray()) DestroyTree(root);
			s_Roots.Clear(); s_Behaviours.Clear(); s_Coroutines.Clear(); s_PendingDestroy.Clear(); s_Operations.Clear();
			s_Building = 0; s_EndOfFramePass = 0; s_InFrame = false; frameCount = 0; quitRequested = false;
			Input.Reset(); Resources.Clear(); SceneManager.Clear(); PlayerPrefs.Reload();
			Screen.SetResolution(1280, 720, true);
			Random.InitState(0);
			EventSystems.EventSystem.current = null;
			EventSystems.PointerInput.Reset();
		}

		internal static void Schedule(AsyncOperation op) { op.m_Frame = frameCount; s_Operations.Add(op); }

		internal static IEnumerable<Transform> Walk(IEnumerable<Transform> roots)
		{
			foreach (Transform t in new List<Transform>(roots))
			{
				yield return t;
				foreach (Transform c in Walk(t.m_Children)) yield return c;
			}
		}

		// A part NAME[N] (for the host; no object is named so) is the Nth, counted from 0, of the siblings named NAME.
		internal static Transform FindPath(IEnumerable<Transform> candidates, string[] parts, int i, bool activeOnly)
		{
			string name = parts[i];
			int open = name.EndsWith("]") ? name.LastIndexOf('[') : -1, nth;
			if (open > 0 && int.TryParse(name.Substring(open + 1, name.Length - open - 2), out nth)) name = name.Substring(0, open);
			else nth = -1;
			foreach (Transform t in candidates)
			{
				if (t.m_Destroyed || t.m_GameObject.m_Name != name) continue;
				if (nth >= 0 && t.Siblings().FindAll(s => !s.m_Destroyed && s.m_GameObject.m_Name == name).IndexOf(t) != nth) continue;
				if (i == parts.Length - 1) { if (!activeOnly || t.m_GameObject.m_InHierarchy) return t; continue; }
				Transform found = FindPath(t.m_Children, parts, i + 1, activeOnly);
				if (found != null) return found;
			}
			return null;
		}

		// ---- messages and active state

		static MethodInfo Message(Type type, string name, int argc)
		{
			if (s_Messages.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argc && !m.IsGenericMethodDefinition) { found = m; break; }
			return s_Messages[(type, name)] = found;
		}

		static void Send(MonoBehaviour mb, string name, params object[] args)
		{
			MethodInfo m = Message(mb.GetType(), name, args.Length);
			if (m == null) return;
			try { m.Invoke(mb, args); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}

		// Brings a behaviour's messages in line with its state: Awake once active, then OnEnable/OnDisable.
		internal static void Refresh(MonoBehaviour mb)
		{
			GameObject go = mb.m_GameObject;
			if (mb.m_Destroyed || go == null) return;
			if (!mb.m_Awoken)
			{
				if (!go.m_InHierarchy || s_Building > 0) return;
				mb.m_Awoken = true;
				Send(mb, "Awake");
				if (mb.m_Destroyed) return;
			}
			bool live = mb.enabled && go.m_InHierarchy;
			if (live == mb.m_Live) return;
			mb.m_Live = live;
			Send(mb, live ? "OnEnable" : "OnDisable");
		}

		internal static void UpdateHierarchy(Transform t)
		{
			List<GameObject> changed = new List<GameObject>();
			Recompute(t, changed);
			foreach (GameObject go in changed)
			{
				if (!go.m_InHierarchy) StopCoroutines(null, go);
				foreach (Component c in go.m_Components.ToArray())
					if (c is MonoBehaviour mb) Refresh(mb);
			}
		}

		static void Recompute(Transform t, List<GameObject> changed)
		{
			GameObject go = t.m_GameObject;
			bool now = go.m_ActiveSelf && !go.m_IsAsset && !go.m_Destroyed && (t.m_Parent == null || t.m_Parent.m_GameObject.m_InHierarchy);
			if (now == go.m_InHierarchy) return;
			go.m_InHierarchy = now;
			changed.Add(go);
			// As in Unity (keepAnimatorStateOnDisable off), an Animator active again has left its state: the state its
			// parameters call for is entered anew.
			if (now)
				foreach (Component c in go.m_Components)
					if (c is Animator a) a.ResetState();
			foreach (Transform c in t.m_Children) Recompute(c, changed);
		}

		static void Wake(Transform t)
		{
			foreach (Component c in t.m_GameObject.m_Components.ToArray())
				if (c is MonoBehaviour mb && !mb.m_Awoken) Refresh(mb);
			foreach (Transform child in t.m_Children.ToArray()) Wake(child);
		}

		internal static Component AddComponent(GameObject go, Type type, bool wake)
		{
			if (typeof(Transform).IsAssignableFrom(type)) { Debug.LogError("A GameObject has one Transform: " + type.Name + " not added"); return go.transform; }
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type required in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (required != null && go.GetComponent(required) == null) AddComponent(go, required, wake);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.m_GameObject = go;
			go.m_Components.Add(c);
			if (c is Behaviour b) s_Behaviours.Add(b);
			if (wake && c is MonoBehaviour mb) Refresh(mb);
			return c;
		}

		internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
		{
			if (parent == t.m_Parent) return;
			for (Transform p = parent; p != null; p = p.m_Parent)
				if (p == t) { Debug.LogError("A transform cannot be its own ancestor"); return; }
			Vector3 world = t.position;
			t.Siblings().Remove(t);
			t.m_Parent = parent;
			if (parent != null)
			{
				parent.m_Children.Add(t);
				if (parent.m_GameObject.m_IsAsset) foreach (Transform n in Walk(new[] { t })) n.m_GameObject.m_IsAsset = true;
			}
			else if (!t.m_GameObject.m_IsAsset) s_Roots.Add(t);
			// Only the position is kept here, while Unity's worldPositionStays also keeps the
			// world rotation and scale.
			if (worldPositionStays) t.position = world;
			UpdateHierarchy(t);
		}

		// ---- destruction

		internal static void Destroy(Object obj, bool immediate)
		{
			if (obj == null) return;
			if (!immediate) { if (!s_PendingDestroy.Contains(obj)) s_PendingDestroy.Add(obj); return; }
			if (obj is GameObject go) DestroyTree(go.transform);
			else if (obj is Transform) Debug.LogError("Destroying a Transform is not allowed: destroy its GameObject");
			else if (obj is Component c) { DestroyComponent(c); c.m_GameObject.m_Components.Remove(c); }
			else obj.m_Destroyed = true;
		}

		static void DestroyTree(Transform root)
		{
			root.Siblings().Remove(root);
			foreach (Transform t in Walk(new[] { root }))
			{
				GameObject go = t.m_GameObject;
				go.m_InHierarchy = false;
				foreach (Component c in go.m_Components.ToArray()) DestroyComponent(c);
				go.m_Destroyed = true;
			}
		}

		static void DestroyComponent(Component c)
		{
			if (c.m_Destroyed) return;
			if (c is MonoBehaviour mb)
			{
				StopCoroutines(mb, null);
				if (mb.m_Live) { mb.m_Live = false; Send(mb, "OnDisable"); }
				if (mb.m_Awoken) Send(mb, "OnDestroy");
			}
			c.m_Destroyed = true;
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!owner.gameObject.m_InHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { m_Owner = owner };
			co.m_Stack.Push(routine);
			s_Coroutines.Add(co);
			Step(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, GameObject go)
		{
			foreach (Coroutine co in s_Coroutines)
				if (ReferenceEquals(co.m_Owner, owner) || (go != null && ReferenceEquals(co.m_Owner.m_GameObject, go))) co.m_Done = true;
		}

		static void Step(Coroutine co)
		{
			while (!co.m_Done)
			{
				IEnumerator top = co.m_Stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); co.m_Done = true; return; }
				if (co.m_Done) return;
				if (!more)
				{
					co.m_Stack.Pop();
					if (co.m_Stack.Count == 0) co.m_Done = true;
					continue;
				}
				if (top.Current is IEnumerator nested) { co.m_Stack.Push(nested); continue; }
				co.m_Wait = top.Current;
				co.m_Frame = frameCount;
				co.m_Pass = s_InFrame ? s_EndOfFramePass : -1;
				if (co.m_Wait is WaitForSeconds w) co.m_ResumeTime = Time.time + w.m_Seconds;
				return;
			}
		}

		static bool Ready(Coroutine co, bool endOfFrame)
		{
			object wait = co.m_Wait;
			if (wait is WaitForEndOfFrame) return endOfFrame && co.m_Pass < s_EndOfFramePass;
			if (endOfFrame || co.m_Frame >= frameCount) return false;
			if (wait is WaitForSeconds) return Time.time >= co.m_ResumeTime - 1e-4f;
			if (wait is AsyncOperation op) return op.isDone;
			if (wait is Coroutine other) return other.m_Done;
			return true;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in s_Coroutines.ToArray())
				if (!co.m_Done && Ready(co, endOfFrame)) Step(co);
			s_Coroutines.RemoveAll(co => co.m_Done);
		}

		// ---- Instantiate: a deep copy of the hierarchy with the serialized fields of each component

		internal static Object Clone(Object original, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component)?.m_GameObject;
			// An object that is neither a GameObject nor a component gets a shallow
			// MemberwiseClone that keeps its name and shares any lists or arrays with the
			// original. Unity copies the serialized data and adds "(Clone)" to the name.
			if (source == null) return original.CloneAsset();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			Transform root;
			s_Building++;
			try
			{
				root = CopyTree(source.transform, null, map);
				foreach (KeyValuePair<Object, Object> pair in new List<KeyValuePair<Object, Object>>(map))
					if (pair.Key is Component from) CopyFields(from, pair.Value, map);
				root.m_GameObject.m_Name = source.m_Name + "(Clone)";
				if (parent != null) SetParent(root, parent, false);
			}
			finally { s_Building--; }
			if (s_Building == 0) Wake(root);
			return map[original];
		}

		static Transform CopyTree(Transform source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject from = source.m_GameObject;
			GameObject go = new GameObject(from.m_Name, source.GetType(), parent == null);
			go.m_ActiveSelf = from.m_ActiveSelf;
			go.m_Tag = from.m_Tag;
			go.m_InHierarchy = go.m_ActiveSelf && (parent == null || parent.m_GameObject.m_InHierarchy);
			map[from] = go;
			map[source] = go.transform;
			if (parent != null) { go.transform.m_Parent = parent; parent.m_Children.Add(go.transform); }
			foreach (Component c in from.m_Components)
				if (!(c is Transform) && !c.m_Destroyed) map[c] = AddComponent(go, c.GetType(), false);
			foreach (Transform child in source.m_Children) CopyTree(child, go.transform, map);
			return go.transform;
		}

		static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		// What Unity serializes: engine state, and public or [SerializeField] fields of serializable types.
		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsNotSerialized || f.IsLiteral) return false;
			if (IsEngine(f.DeclaringType)) return true;
			return !f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
		}

		static bool IsSerializableType(Type t)
		{
			if (typeof(Object).IsAssignableFrom(t) || t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializableType(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsInterface) return false;
			return IsEngine(t) || (t.IsSerializable && !t.FullName.StartsWith("System."));
		}

		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			for (Type t = from.GetType(); t != null && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) f.SetValue(to, CopyValue(f.GetValue(from), map));
		}

		static object CopyValue(object v, Dictionary<Object, Object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object copy) ? copy : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string || (t.IsValueType && IsEngine(t))) return v;
			// Delegates arrive only through engine fields, such as a UnityEvent's listener list. A
			// listener whose target is in the copied tree is rebound to its copy, whereas Unity
			// does not copy listeners added by AddListener.
			if (v is Delegate d)
				return d.Target is Object target && map.TryGetValue(target, out Object nt) ? Delegate.CreateDelegate(t, nt, d.Method) : d;
			if (v is Array a)
			{
				Array n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map), i);
				return n;
			}
			if (v is IDictionary dict)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) n[e.Key] = CopyValue(e.Value, map);
				return n;
			}
			if (v is IList list)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object e in list) n.Add(CopyValue(e, map));
				return n;
			}
			bool constructible = t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
			object result = constructible ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, result, map);
			return result;
		}
	}
}
