// Helpers of the host's builders: they create objects as a scene file would, with the inspector
// fields set before the objects wake up.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Host
{
	public static class Build
	{
		/// <summary>A root object, inactive until Wake, so that its scripts wake with their fields set.</summary>
		public static GameObject Root(string name)
		{
			var g = new GameObject(name);
			g.SetActive(false);
			return g;
		}

		public static void Wake(params GameObject[] roots)
		{
			foreach (GameObject root in roots) root.SetActive(true);
		}

		public static GameObject Obj(string name, GameObject parent, bool active = true)
		{
			var g = new GameObject(name);
			if (parent != null) g.transform.SetParent(parent.transform, false);
			if (!active) g.SetActive(false);
			return g;
		}

		/// <summary>Adds a component and gives its unassigned inspector fields blank objects.</summary>
		public static T Add<T>(GameObject g) where T : Component
		{
			return Engine.FillBlanks(g.AddComponent<T>());
		}

		public static Text Label(string name, GameObject parent, string text)
		{
			Text t = Obj(name, parent).AddComponent<Text>();
			t.text = text;
			return t;
		}

		/// <summary>A button whose click calls a method of a component, as set in the inspector.</summary>
		public static Button Btn(string name, GameObject parent, Object target, string method, object argument = null, bool active = true)
		{
			return Click(Obj(name, parent, active), target, method, argument);
		}

		/// <summary>Makes an object a button with an Image as its target graphic (or adds a call to its button).</summary>
		public static Button Click(GameObject g, Object target, string method, object argument = null)
		{
			Button b = g.GetComponent<Button>() ?? g.AddComponent<Button>();
			if (b.image == null) b.image = g.GetComponent<Image>() ?? g.AddComponent<Image>();
			b.onClick.AddPersistentListener(target, method, argument);
			return b;
		}

		/// <summary>Wires a pointer event to a method, as an EventTrigger entry set in the inspector.</summary>
		public static void On(GameObject g, EventTriggerType type, Object target, string method, object argument = null)
		{
			EventTrigger trigger = g.GetComponent<EventTrigger>() ?? g.AddComponent<EventTrigger>();
			var entry = new EventTrigger.Entry { eventID = type };
			entry.callback.AddPersistentListener(target, method, argument);
			trigger.triggers.Add(entry);
		}

		/// <summary>The canvas every scene has, tagged for the overlays.</summary>
		public static GameObject Canvas(GameObject parent, string name = "CanvasOverlay")
		{
			GameObject g = parent == null ? Root(name) : Obj(name, parent);
			g.AddComponent<Canvas>();
			g.tag = "CanvasOverlay";
			return g;
		}

		/// <summary>Stands in for a clip's event: after the seconds in the state, the message is sent.</summary>
		public static Animator Clip(GameObject g, string state, float seconds, string message)
		{
			Animator a = g.GetComponent<Animator>() ?? g.AddComponent<Animator>();
			return a.AddEvent(state, seconds, message);
		}

		/// <summary>A prefab registered for Resources.Load.</summary>
		public static void Prefab(string path, Func<GameObject> builder)
		{
			Engine.RegisterPrefab(path, builder);
		}
	}
}
