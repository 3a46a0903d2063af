// Stand-in of the Unity engine (not Unity itself): the UI, event-system and event types that the project's scripts
// use, as property bags. The host's pointer gestures (PointerInput) send the handlers what a pointer would.
using System;
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>
	/// Press keeps the pressed object in a static field until Release sends pointer up and, if the
	/// object is still hit, a click. Click and Drag play a whole gesture at once, reusing the input
	/// module's left-mouse event data, which Data resets each time. The controls hold their values
	/// in properties, and Toggle and Slider fire onValueChanged only when the value actually
	/// changes.
	/// </summary>
	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

	public abstract class UIBehaviour : MonoBehaviour
	{
		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; private set; }
		/// <summary>
		/// This stub only stores the object. Unity also sends deselect to the old selection and
		/// select to the new one.
		/// </summary>
		public void SetSelectedGameObject(GameObject selected) { currentSelectedGameObject = selected; }
		void OnEnable() { current = this; }
		void OnDisable() { if (current == this) current = null; }
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system argument is ignored in this stub, while Unity keeps it on the event
		/// data.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
		public GameObject pointerEnter { get; set; }
		public Vector2 position { get; set; }
		public Vector2 delta { get; set; }
		public bool dragging { get; set; }
		public bool eligibleForClick { get; set; }
	}

	public abstract class BaseInputModule : UIBehaviour { }

	public abstract class PointerInputModule : BaseInputModule
	{
		public const int kMouseLeftId = -1;
		protected Dictionary<int, PointerEventData> m_PointerData = new Dictionary<int, PointerEventData>();

		protected internal bool GetPointerData(int id, out PointerEventData data, bool create)
		{
			if (m_PointerData.TryGetValue(id, out data) || !create) return false;
			data = new PointerEventData(EventSystem.current);
			m_PointerData.Add(id, data);
			return true;
		}
	}

	public class StandaloneInputModule : PointerInputModule { }

	/// <summary>
	/// This stub has no triggers and no handler interfaces. Unity's EventTrigger implements them
	/// all and calls its configured entries.
	/// </summary>
	public class EventTrigger : MonoBehaviour { }

	// Host API (not Unity's): pointer gestures on an object, as the input module sends them after a raycast hit.
	// The handlers of the first object up the parent chain that has some get the event; an object under a
	// CanvasGroup that does not block raycasts is not hit. The left-mouse data is the input module's own.
	public static class PointerInput
	{
		static GameObject s_Pressed;

		public static bool IsHit(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return false;
			for (Transform t = go.transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					if (!group.blocksRaycasts) return false;
					if (group.ignoreParentGroups) break;
				}
			}
			return true;
		}

		static PointerEventData Data(GameObject over)
		{
			PointerEventData data = null;
			PointerInputModule module = EventSystem.current != null ? EventSystem.current.GetComponent<PointerInputModule>() : null;
			if (module != null) module.GetPointerData(PointerInputModule.kMouseLeftId, out data, true);
			if (data == null) data = new PointerEventData(EventSystem.current);
			data.position = Input.mousePosition;
			data.delta = new Vector2(0f, 0f);
			data.pointerEnter = over;
			data.pointerDrag = null;
			data.dragging = false;
			data.eligibleForClick = true;
			return data;
		}

		static void Send<T>(GameObject go, Action<T> call) where T : class
		{
			for (Transform t = go != null ? go.transform : null; t != null; t = t.parent)
			{
				List<T> handlers = new List<T>();
				foreach (T h in t.gameObject.GetComponents<T>())
					if (!(h is Behaviour b) || b.isActiveAndEnabled) handlers.Add(h);
				if (handlers.Count == 0) continue;
				foreach (T h in handlers)
				{
					try { call(h); }
					catch (Exception e) { Debug.LogException(e); }
				}
				return;
			}
		}

		// Pointer down, then (on Release) up and click: a press held as long as the host waits.
		public static bool Press(GameObject go)
		{
			if (!IsHit(go)) return false;
			PointerEventData data = Data(go);
			data.pointerPress = go;
			Send<IPointerDownHandler>(go, h => h.OnPointerDown(data));
			s_Pressed = go;
			return true;
		}

		public static void Release()
		{
			GameObject go = s_Pressed;
			s_Pressed = null;
			if (go == null) return;
			PointerEventData data = Data(go);
			data.pointerPress = go;
			Send<IPointerUpHandler>(go, h => h.OnPointerUp(data));
			if (IsHit(go)) Send<IPointerClickHandler>(go, h => h.OnPointerClick(data));
		}

		public static bool Click(GameObject go)
		{
			if (!Press(go)) return false;
			Release();
			return true;
		}

		// Unity's order: down, begin drag, drag, up on the source; drop on the target; end drag on the source.
		public static bool Drag(GameObject from, GameObject to)
		{
			if (!IsHit(from)) return false;
			PointerEventData data = Data(from);
			data.pointerPress = from;
			Send<IPointerDownHandler>(from, h => h.OnPointerDown(data));
			data.pointerDrag = from;
			data.dragging = true;
			data.eligibleForClick = false;
			Send<IBeginDragHandler>(data.pointerDrag, h => h.OnBeginDrag(data));
			data.pointerEnter = to;
			if (data.pointerDrag != null) Send<IDragHandler>(data.pointerDrag, h => h.OnDrag(data));
			Send<IPointerUpHandler>(from, h => h.OnPointerUp(data));
			if (data.pointerDrag != null && data.dragging && IsHit(to)) Send<IDropHandler>(to, h => h.OnDrop(data));
			if (data.pointerDrag != null && data.dragging) Send<IEndDragHandler>(data.pointerDrag, h => h.OnEndDrag(data));
			data.pointerDrag = null;
			data.dragging = false;
			return true;
		}

		internal static void Reset() { s_Pressed = null; }
	}
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	// Listeners are added by the host (what a scene's serialized wiring would add).
	[Serializable]
	public abstract class UnityEventBase { }

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		List<UnityAction> m_Calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { m_Calls.Add(call); }
		public void Invoke() { foreach (UnityAction call in m_Calls.ToArray()) call(); }
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		List<UnityAction<T0>> m_Calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { m_Calls.Add(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> call in m_Calls.ToArray()) call(arg0); }
	}

	[Serializable]
	public class UnityEvent<T0, T1> : UnityEventBase
	{
		List<UnityAction<T0, T1>> m_Calls = new List<UnityAction<T0, T1>>();
		public void AddListener(UnityAction<T0, T1> call) { m_Calls.Add(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> call in m_Calls.ToArray()) call(arg0, arg1); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;
	using UnityEngine.EventSystems;

	public abstract class Graphic : UIBehaviour
	{
		public Color color { get; set; } = Color.white;
	}

	public abstract class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text { get; set; } = "";
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}

	// Keyboard navigation: only the explicit kind, whose neighbours the host sets; none by default.
	public struct Navigation
	{
		public enum Mode { None = 0, Explicit = 4 }
		public Mode mode { get; set; }
		public Selectable selectOnUp { get; set; }
		public Selectable selectOnDown { get; set; }
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Navigation navigation { get; set; }
		public Selectable FindSelectableOnDown() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnDown : null; }
		public Selectable FindSelectableOnUp() { return navigation.mode == Navigation.Mode.Explicit ? navigation.selectOnUp : null; }

		// Also false under a CanvasGroup that is not interactable, as in Unity.
		public virtual bool IsInteractable()
		{
			if (!interactable) return false;
			for (Transform t = transform; t != null; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					if (!group.interactable) return false;
					if (group.ignoreParentGroups) break;
				}
			}
			return true;
		}
		public virtual void Select() { if (EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject); }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		/// <summary>
		/// The event data is ignored here, while Unity's Button reacts only to the left button.
		/// </summary>
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) onClick.Invoke(); }
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		bool m_IsOn;
		// A change from code fires onValueChanged too, as in Unity.
		public bool isOn { get { return m_IsOn; } set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); } }
		public void SetIsOnWithoutNotify(bool value) { m_IsOn = value; }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) isOn = !isOn; }
	}

	public class Slider : Selectable
	{
		[Serializable] public class SliderEvent : UnityEvent<float> { }
		public SliderEvent onValueChanged { get; set; } = new SliderEvent();
		/// <summary>
		/// Changing minValue or maxValue does not clamp the current value here, though in Unity it
		/// does.
		/// </summary>
		public float minValue { get; set; } = 0f;
		public float maxValue { get; set; } = 1f;
		float m_Value;
		public float value
		{
			get { return m_Value; }
			set { float v = Mathf.Clamp(value, minValue, maxValue); if (v == m_Value) return; m_Value = v; onValueChanged.Invoke(v); }
		}
	}

	public class InputField : Selectable, IPointerClickHandler
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		/// <summary>
		/// Nothing in this stub invokes onEndEdit, which Unity fires when editing ends.
		/// </summary>
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		string m_Text = "";
		public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
		public virtual void OnPointerClick(PointerEventData eventData) { if (IsActive() && IsInteractable()) Select(); }
	}

	public class ScrollRect : UIBehaviour
	{
		public float horizontalNormalizedPosition { get; set; }
	}

	public class LayoutElement : UIBehaviour
	{
		public float minWidth { get; set; }
		public float minHeight { get; set; }
		public float preferredWidth { get; set; }
		public float preferredHeight { get; set; }
	}
}
