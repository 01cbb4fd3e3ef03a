// The host's typed commands: what a player does on the screen, as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	public static class Commands
	{
		public static void Read(TextReader input, Func<bool> quit)
		{
			string line;
			while (!quit() && (line = input.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				if (words.Length == 0 || words[0].StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				switch (words[0])
				{
					case "screen": Screen(); break;
					case "tap": if (words.Length > 1) Tap(string.Join(" ", words.Skip(1))); break;
					case "type":
						if (words.Length > 2) Type(words[1], string.Join(" ", words.Skip(2)));
						else Console.WriteLine("usage: type NAME TEXT");
						break;
					case "drag": if (words.Length == 3) Drag(words[1], words[2]); else Console.WriteLine("usage: drag NAME NAME"); break;
					case "key":
						if (words.Length > 1 && words[1] == "escape") { Input.PressKey(KeyCode.Escape); Program.Run(0.25f); }
						else Console.WriteLine("usage: key escape");
						break;
					case "wait":
						float s;
						if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Program.Run(s);
						else Console.WriteLine("usage: wait SECONDS");
						break;
					case "quit": return;
					default: Console.WriteLine("commands: screen, tap NAME, type NAME TEXT, drag NAME NAME, key escape, wait SECONDS, quit"); break;
				}
			}
		}

		/// <summary>Prints the active hierarchy: names, texts, buttons.</summary>
		public static void Screen()
		{
			Console.WriteLine("--- screen: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " ---");
			foreach (GameObject root in Engine.Roots().Where(g => g.activeInHierarchy)) Print(root, 0);
		}

		static void Print(GameObject g, int depth)
		{
			string line = new string(' ', depth * 2) + g.name;
			Text text = g.GetComponent<Text>();
			if (text != null && text.enabled && text.text != "") line += "  \"" + text.text.Replace("\n", "\\n") + "\"";
			InputField field = g.GetComponent<InputField>();
			if (field != null) line += "  [input: \"" + field.text + "\"]";
			Button button = g.GetComponent<Button>();
			if (button != null) line += button.interactable && button.enabled ? "  [button]" : "  [button, off]";
			Console.WriteLine(line);
			foreach (Transform child in g.transform)
				if (child.gameObject.activeSelf) Print(child.gameObject, depth + 1);
		}

		/// <summary>The active object with that name (or path ending), the last created first.</summary>
		public static GameObject Find(string name)
		{
			GameObject g = Engine.SceneObjects().Reverse().FirstOrDefault(o => o.activeInHierarchy && (o.name == name || ("/" + Engine.PathOf(o)).EndsWith("/" + name)));
			if (g == null) Console.WriteLine("no active object named " + name);
			return g;
		}

		static T Handler<T>(GameObject g) where T : class
		{
			return g.GetComponents<MonoBehaviour>().Where(b => b.enabled).OfType<T>().FirstOrDefault();
		}

		static void Raise(GameObject g, EventTriggerType type, PointerEventData data)
		{
			EventTrigger trigger = g.GetComponent<EventTrigger>();
			if (trigger != null && trigger.enabled) trigger.Raise(type, data);
		}

		public static void Tap(string name)
		{
			GameObject g = Find(name);
			if (g == null) return;
			var data = new PointerEventData(EventSystem.current) { position = g.transform.position, pointerPress = g };
			EventSystem.hovered.Clear();
			EventSystem.hovered.Add(g);
			var down = Handler<IPointerDownHandler>(g); if (down != null) down.OnPointerDown(data);
			Raise(g, EventTriggerType.PointerDown, data);
			var up = Handler<IPointerUpHandler>(g); if (up != null) up.OnPointerUp(data);
			Raise(g, EventTriggerType.PointerUp, data);
			var click = Handler<IPointerClickHandler>(g); if (click != null) click.OnPointerClick(data);
			Raise(g, EventTriggerType.PointerClick, data);
			EventSystem.hovered.Clear();
			Program.Run(0.25f);
		}

		/// <summary>Types text into an input field.</summary>
		public static void Type(string name, string text)
		{
			GameObject g = Find(name);
			InputField field = g == null ? null : g.GetComponent<InputField>();
			if (field == null) { Console.WriteLine("no input field named " + name); return; }
			field.text = text;
			field.onValueChanged.Invoke(text);
			field.onEndEdit.Invoke(text);
			Program.Run(0.25f);
		}

		/// <summary>A finger pressed on one object, moved over frames onto another and lifted there.</summary>
		public static void Drag(string fromName, string toName)
		{
			GameObject from = Find(fromName), to = Find(toName);
			if (from == null || to == null) return;
			Vector2 start = from.transform.position, end = to.transform.position;
			var data = new PointerEventData(EventSystem.current) { position = start, pressPosition = start, pointerPress = from, pointerDrag = from };
			EventSystem.hovered.Clear();
			EventSystem.hovered.Add(from);
			Input.QueueTouches(new Touch { position = start, phase = TouchPhase.Began });
			var down = Handler<IPointerDownHandler>(from); if (down != null) down.OnPointerDown(data);
			Raise(from, EventTriggerType.PointerDown, data);
			Program.Run(Time.step);
			var begin = Handler<IBeginDragHandler>(from); if (begin != null) begin.OnBeginDrag(data);
			Raise(from, EventTriggerType.BeginDrag, data);
			for (int i = 1; i <= 5; i++)
			{
				Vector2 p = Vector2.Lerp(start, end, i / 5f);
				data.position = p;
				if (i == 5) { EventSystem.hovered.Clear(); EventSystem.hovered.Add(to); }
				Input.QueueTouches(new Touch { position = p, phase = TouchPhase.Moved });
				var drag = Handler<IDragHandler>(from); if (drag != null) drag.OnDrag(data);
				Raise(from, EventTriggerType.Drag, data);
				Program.Run(Time.step);
			}
			Input.QueueTouches(new Touch { position = end, phase = TouchPhase.Ended });
			Program.Run(Time.step);
			var drop = Handler<IDropHandler>(to); if (drop != null) drop.OnDrop(data);
			Raise(to, EventTriggerType.Drop, data);
			var endDrag = Handler<IEndDragHandler>(from); if (endDrag != null) endDrag.OnEndDrag(data);
			Raise(from, EventTriggerType.EndDrag, data);
			var up = Handler<IPointerUpHandler>(from); if (up != null) up.OnPointerUp(data);
			Raise(from, EventTriggerType.PointerUp, data);
			EventSystem.hovered.Clear();
			Program.Run(0.25f);
		}
	}
}
