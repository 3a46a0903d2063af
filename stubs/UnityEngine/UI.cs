// Stand-in of the Unity engine (not Unity itself): the UI, event-system and event types that the project's scripts use.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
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

	public abstract class UIBehaviour : MonoBehaviour { }

	public class EventSystem : UIBehaviour
	{
		public static EventSystem current { get; set; }
		public GameObject currentSelectedGameObject { get; set; }
	}

	public class BaseEventData { }

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) { }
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
	}

	public class StandaloneInputModule : PointerInputModule { }

	public class EventTrigger : MonoBehaviour { }
}

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public class UnityEvent
	{
		public void Invoke() { }
	}

	public abstract class UnityEvent<T0>
	{
		public void Invoke(T0 arg0) { }
	}
}

namespace UnityEngine.UI
{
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

	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Selectable FindSelectableOnDown() { return null; }
		public Selectable FindSelectableOnUp() { return null; }
	}

	public class Button : Selectable { }

	public class Toggle : Selectable
	{
		public bool isOn { get; set; }
	}

	public class Slider : Selectable
	{
		public float value { get; set; }
	}

	public class InputField : Selectable, IPointerClickHandler
	{
		public string text { get; set; } = "";
		public virtual void OnPointerClick(PointerEventData eventData) { }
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
