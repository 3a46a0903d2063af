// Stand-in of the Unity engine (not Unity itself): the object model that the project's scripts use.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }

		public static bool operator ==(Object a, Object b) { return ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return ReferenceEquals(this, o); }
		public override int GetHashCode() { return base.GetHashCode(); }

		public static T Instantiate<T>(T original) where T : Object { throw new NotImplementedException(); }
		public static void Destroy(Object obj) { }
		public static void DestroyImmediate(Object obj) { }
		public static void DontDestroyOnLoad(Object target) { }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component
	{
		public bool enabled { get; set; } = true;
		public bool isActiveAndEnabled { get { return enabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return new Coroutine(); }
		public void StopCoroutine(Coroutine routine) { }
		public void StopAllCoroutines() { }
	}

	public sealed class GameObject : Object
	{
		public Transform transform { get; }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get; private set; } = true;
		public bool activeInHierarchy { get { return activeSelf; } }
		public void SetActive(bool value) { activeSelf = value; }
		public T GetComponent<T>() { return default(T); }
		public T GetComponentInChildren<T>() { return default(T); }
		public static GameObject Find(string name) { return null; }
		public static GameObject FindGameObjectWithTag(string tag) { return null; }
	}

	public class Transform : Component
	{
		public Vector3 position { get; set; }
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; }
		public Vector3 lossyScale { get; }
		public Vector3 eulerAngles { get; set; }
		public Quaternion rotation { get; set; }
		public Quaternion localRotation { get; set; }
		public Transform parent { get; }
		public int childCount { get { return 0; } }
		public Transform GetChild(int index) { return null; }
		public Transform Find(string n) { return null; }
		public void SetParent(Transform p) { }
		public void SetParent(Transform p, bool worldPositionStays) { }
		public int GetSiblingIndex() { return 0; }
		public void SetSiblingIndex(int index) { }
		public void SetAsFirstSibling() { }
		public void SetAsLastSibling() { }
	}

	public sealed class RectTransform : Transform
	{
		public Rect rect { get; set; }
		public Vector2 anchorMin { get; set; }
		public Vector2 anchorMax { get; set; }
		public Vector2 anchoredPosition { get; set; }
		public Vector2 sizeDelta { get; set; }
		public Vector2 pivot { get; set; }
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
	}

	public class ScriptableObject : Object { }

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction { }
	public class AsyncOperation : YieldInstruction { }
	public class ResourceRequest : AsyncOperation { public Object asset { get; set; } }
	public sealed class WaitForSeconds : YieldInstruction { public WaitForSeconds(float seconds) { } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
}
