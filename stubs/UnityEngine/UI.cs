// Stand-in for Unity's UI (UnityEngine.UI), UnityEvents and the event system. Nothing is drawn:
// the host prints the hierarchy and reports the object under the finger to EventSystem.RaycastAll.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	/// <summary>A call set in the inspector: a method of an object, by name; Instantiate points it at the copy.</summary>
	[Serializable]
	public class PersistentCall
	{
		public Object target;
		public string methodName;
		public object argument;

		public void Invoke(object eventArg)
		{
			if (!target) return;
			var m = target.GetType().GetMethods().FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length <= 1);
			if (m == null) { Debug.LogError("No method " + methodName + " on " + target); return; }
			try { m.Invoke(target, m.GetParameters().Length == 0 ? new object[0] : new[] { argument ?? eventArg }); }
			catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		public List<PersistentCall> persistentCalls = new List<PersistentCall>();
		public void AddPersistentListener(Object target, string methodName, object argument = null)
		{
			persistentCalls.Add(new PersistentCall { target = target, methodName = methodName, argument = argument });
		}
		protected void InvokePersistent(object arg)
		{
			foreach (PersistentCall c in persistentCalls.ToList()) c.Invoke(arg);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> listeners;
		/// <summary>
		/// The stub offers no AddListener or RemoveListener, so this list stays empty and Invoke
		/// runs only the persistent calls; Unity's UnityEvent accepts runtime listeners.
		/// </summary>
		List<UnityAction> Listeners { get { return listeners ?? (listeners = new List<UnityAction>()); } }
		public void Invoke()
		{
			InvokePersistent(null);
			foreach (UnityAction l in Listeners.ToList())
				try { l(); } catch (Exception e) { Debug.LogException(e); }
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> listeners;
		/// <summary>
		/// As in the event without an argument, nothing here can add to this list, unlike Unity.
		/// </summary>
		List<UnityAction<T0>> Listeners { get { return listeners ?? (listeners = new List<UnityAction<T0>>()); } }
		public void Invoke(T0 arg)
		{
			InvokePersistent(arg);
			foreach (UnityAction<T0> l in Listeners.ToList())
				try { l(arg); } catch (Exception e) { Debug.LogException(e); }
		}
	}
}

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera }

	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
	}

	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}

}

namespace UnityEngine.EventSystems
{
	public class UIBehaviour : MonoBehaviour { }

	public class BaseEventData
	{
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
		public Vector2 position { get; set; }
		public Vector2 pressPosition { get; set; }
		public GameObject pointerPress { get; set; }
		public GameObject pointerDrag { get; set; }
	}

	public struct RaycastResult
	{
		public GameObject gameObject { get; set; }
	}

	public interface IEventSystemHandler { }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
	public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
	public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
	public interface IDropHandler : IEventSystemHandler { void OnDrop(PointerEventData eventData); }

	/// <summary>The host sets what lies under the finger (<see cref="hovered"/>) and the last tapped object.</summary>
	public class EventSystem : UIBehaviour
	{
		static EventSystem instance;
		public static EventSystem current
		{
			// With no event system present, this stub creates one on a new object named
			// EventSystem, whereas Unity's EventSystem.current is then null.
			get { return instance != null ? instance : (instance = new GameObject("EventSystem").AddComponent<EventSystem>()); }
			set { instance = value; }
		}
		/// <summary>Host: the objects under the finger, topmost first.</summary>
		public static readonly List<GameObject> hovered = new List<GameObject>();
		public GameObject currentSelectedGameObject { get; set; }
		public void SetSelectedGameObject(GameObject g) { currentSelectedGameObject = g; }
		public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
		{
			raycastResults.Clear();
			raycastResults.AddRange(hovered.Where(g => g && g.activeInHierarchy).Select(g => new RaycastResult { gameObject = g }));
		}
	}

	public enum EventTriggerType { PointerDown = 2, PointerUp = 3, PointerClick = 4, Drag = 5, Drop = 6, BeginDrag = 13, EndDrag = 14 }

	public class EventTrigger : MonoBehaviour
	{
		[Serializable] public class TriggerEvent : UnityEvent<BaseEventData> { }
		[Serializable] public class Entry
		{
			public EventTriggerType eventID = EventTriggerType.PointerClick;
			public TriggerEvent callback = new TriggerEvent();
		}
		public List<Entry> triggers = new List<Entry>();

		public void Raise(EventTriggerType type, BaseEventData data)
		{
			foreach (Entry e in triggers.Where(t => t.eventID == type).ToList()) e.callback.Invoke(data);
		}
	}
}

namespace UnityEngine.UI
{
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual Material material { get; set; }
	}

	public abstract class MaskableGraphic : Graphic { }


	public class Text : MaskableGraphic
	{
		string value = "";
		public virtual string text { get { return value; } set { this.value = value ?? ""; } }
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public float fillAmount { get; set; } = 1f;
	}


	public class Selectable : UIBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
	}

	public struct SpriteState
	{
		public Sprite pressedSprite { get; set; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public SpriteState spriteState { get; set; }
		[Serializable] public class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
		public void OnPointerClick(PointerEventData eventData)
		{
			if (!isActiveAndEnabled || !interactable) return;
			EventSystem.current.SetSelectedGameObject(gameObject);
			onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable] public class ToggleEvent : UnityEvent<bool> { }
		bool on;
		public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
		public bool isOn
		{
			get { return on; }
			set { if (on == value) return; on = value; onValueChanged.Invoke(on); }
		}
		public void OnPointerClick(PointerEventData eventData) { if (isActiveAndEnabled && interactable) isOn = !isOn; }
	}

	public class InputField : Selectable
	{
		[Serializable] public class SubmitEvent : UnityEvent<string> { }
		string value = "";
		/// <summary>
		/// Assigning text here raises no event, while Unity's InputField fires onValueChanged when
		/// its text is set to a new value.
		/// </summary>
		public string text { get { return value; } set { this.value = value ?? ""; } }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public SubmitEvent onValueChanged { get; set; } = new SubmitEvent();
	}

	public class ScrollRect : UIBehaviour
	{
		public bool vertical { get; set; } = true;
	}

}
