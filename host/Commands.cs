// The host's typed commands: what a player does on the screen, as text.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Turns text lines into touches, key presses, waits and scene loads. The only state it keeps
	/// is the pending press shared by Press and Release.
	/// </summary>
	public static class Commands
	{
		/// <summary>
		/// quit() is checked before each line is read, so a line already read always runs to the
		/// end. Input is split on spaces with empty entries dropped, so "tap   Play" gives ["tap",
		/// "Play"].
		/// </summary>
		public static void Read(TextReader input, Func<bool> quit)
		{
			string line;
			while (!quit() && (line = input.ReadLine()) != null)
			{
				string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
				// Blank lines and lines starting with # are skipped without being echoed.
				if (words.Length == 0 || words[0].StartsWith("#")) continue;
				Console.WriteLine("> " + line.Trim());
				switch (words[0])
				{
					case "screen": Screen(); break;
					// The remaining words are joined with single spaces, so names containing
					// spaces still work, but runs of spaces collapse. For example, "tap Play
					// Button" looks for "Play Button".
					case "tap": if (words.Length > 1) Tap(string.Join(" ", words.Skip(1))); break;
					// Time advances only when the object was found. A tap advances time inside
					// Release instead.
					case "press": if (words.Length > 1 && Press(string.Join(" ", words.Skip(1)))) Program.Run(0.25f); break;
					case "release": Release(); break;
					case "type":
						if (words.Length > 2) Type(words[1], string.Join(" ", words.Skip(2)));
						else Console.WriteLine("usage: type NAME TEXT");
						break;
					case "drag": if (words.Length == 3) Drag(words[1], words[2]); else Console.WriteLine("usage: drag NAME NAME"); break;
					case "key":
						// Escape is the only key this command supports.
						if (words.Length > 1 && words[1] == "escape") { Input.PressKey(KeyCode.Escape); Program.Run(0.25f); }
						else Console.WriteLine("usage: key escape");
						break;
					case "wait":
						float s;
						// Parsing uses the invariant culture, so "0.5" means half a second
						// whatever the machine's locale.
						if (words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out s)) Program.Run(s);
						else Console.WriteLine("usage: wait SECONDS");
						break;
					case "load":
						if (words.Length > 1) { UnityEngine.SceneManagement.SceneManager.LoadScene(words[1]); Program.Run(0.25f); }
						else Console.WriteLine("usage: load SCENE");
						break;
					case "notifications":
						// Lists each scheduled notification as its fire date, to the minute,
						// followed by its alert text.
						foreach (var n in VoxelBusters.NativePlugins.NPBinding.NotificationService.Scheduled)
							Console.WriteLine(n.FireDate.ToString("yyyy-MM-dd HH:mm") + "  " + n.AlertBody);
						break;
					case "quit": return;
					// Any unknown command prints this summary and leaves the state unchanged.
					default: Console.WriteLine("commands: screen, tap NAME, press NAME, release, type NAME TEXT, drag NAME NAME, key escape, wait SECONDS, load SCENE, notifications, quit"); break;
				}
			}
		}

		/// <summary>Prints the active hierarchy: the objects that show something (texts, buttons,
		/// fields, cards, tokens) and those holding them.</summary>
		public static void Screen()
		{
			Console.WriteLine("--- screen: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene().name + " ---");
			// Only roots active in the hierarchy are printed, each as an indented tree.
			foreach (GameObject root in Engine.Roots().Where(g => g.activeInHierarchy))
				foreach (string line in Lines(root, 0)) Console.WriteLine(line);
		}

		/// <summary>
		/// Builds the children's lines first, then puts this object's line on top only if it shows
		/// something, has a shown descendant or is a root. For example, a root Canvas holding Panel
		/// holding a labelled Play prints "Canvas", "  Panel", "    Play  "Play"".
		/// </summary>
		static List<string> Lines(GameObject g, int depth)
		{
			string indent = new string(' ', depth * 2), shown = Shows(g);
			var lines = new List<string>();
			// The children of cards and tokens are never walked, so each card or token prints as a
			// single line.
			if (g.GetComponent<CardUI>() == null && g.GetComponent<PlayerToken>() == null)
				foreach (Transform child in g.transform)
					if (child.gameObject.activeSelf) lines.AddRange(Lines(child.gameObject, depth + 1));
			// A card that shows nothing, for example one off the screen, drops out along with
			// everything under it.
			if (g.GetComponent<CardUI>() != null && shown == "") return lines;
			if (lines.Count > 0 || shown != "" || depth == 0) lines.Insert(0, indent + g.name + shown);
			return lines;
		}

		/// <summary>What an object shows: its text, its button, its field, its card or token.</summary>
		static string Shows(GameObject g)
		{
			string line = "";
			Text text = g.GetComponent<Text>();
			// Rich-text tags are stripped and line breaks are escaped. For example, "<b>Hi</b>"
			// followed by a newline and "there" prints as "Hi\nthere".
			if (text != null && text.enabled && text.text != "") line += "  \"" + Regex.Replace(text.text, "<[^>]*>", "").Replace("\n", "\\n") + "\"";
			TextMesh mesh = g.GetComponent<TextMesh>();
			if (mesh != null && mesh.text != "") line += "  \"" + mesh.text + "\"";
			InputField field = g.GetComponent<InputField>();
			if (field != null) line += "  [input: \"" + field.text + "\"]";
			AudioSource sound = g.GetComponent<AudioSource>();
			if (sound != null && sound.isPlaying) line += "  [playing " + sound.clip.name + "]";
			// The colour comes from an Image on the same object, so any object with NBATeamTint
			// also needs an Image.
			if (g.GetComponent<NBATeamTint>() != null) line += "  [tint #" + ColorUtility.ToHtmlStringRGB(g.GetComponent<Image>().color) + "]";
			Button button = g.GetComponent<Button>();
			// A button counts as off when it is either not interactable or disabled.
			if (button != null) line += button.interactable && button.enabled ? "  [button]" : "  [button, off]";
			Toggle toggle = g.GetComponent<Toggle>();
			if (toggle != null) line += toggle.isOn ? "  [toggle, on]" : "  [toggle, off]";
			// The annotations gathered so far are thrown away for objects off the screen, so those
			// objects show nothing at all.
			if (!OnScreen(g)) return "";
			CardUI card = g.GetComponent<CardUI>();
			if (card != null && card.getCardData() != null)
			{
				// isBlocked is a private field read by reflection from the IngameCardController on
				// the card's own object, so every shown card needs that component.
				bool blocked = (bool)typeof(IngameCardController).GetField("isBlocked", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(card.GetComponent<IngameCardController>());
				// The copy count appears only in the collection and only above one, as in ", x3".
				line += "  [card " + Sides(card.getCardData(), 0) + (card.getCardData().counter > 1 && card.isColeccion ? ", x" + card.getCardData().counter : "")
					+ (card.isActive ? "" : ", locked") + (blocked ? ", blocked" : "") + "]";
			}
			PlayerToken token = g.GetComponent<PlayerToken>();
			if (token != null && token.getData() != null)
			{
				Cell cell = g.GetComponentInParent<Cell>();
				// The bonus of the enclosing Cell is added to every side. Without a Cell the bonus
				// is 0.
				int bonus = cell == null ? 0 : cell.GetBonus();
				line += "  [token " + (token.owner == GameManager.instance.userPlayer ? "yours" : "rival's") + " " + Sides(token.getData(), bonus) + "]";
			}
			return line;
		}

		/// <summary>What lies off the screen (the rival's hand, the album's other pages) is neither seen nor touched.</summary>
		static bool OnScreen(GameObject g)
		{
			Vector3 p = g.transform.position;
			// Positions are compared with the screen size in pixels, edges included. For example,
			// on a 1080 by 1920 screen, (1080, 0) counts as on screen.
			return p.x >= 0 && p.y >= 0 && p.x <= UnityEngine.Screen.width && p.y <= UnityEngine.Screen.height;
		}

		static string Sides(CardData d, int bonus)
		{
			// For example, Top 3 and Left 5 with bonus 1 print "top 4 left 6", and the bottom and
			// right sides follow the same way.
			return d.Name + " top " + (d.Top + bonus) + " left " + (d.Left + bonus) + " bottom " + (d.Bottom + bonus) + " right " + (d.Right + bonus);
		}

		/// <summary>
		/// The active object with that name or path ending (the last created first); NAME#N is the
		/// N-th of the objects with that name, in the order the screen lists them.
		/// </summary>
		public static GameObject Find(string name)
		{
			// The suffix counts only when # is not the first character and an integer follows.
			// "Card#2" becomes "Card" with n 2, while "#2" and "Card#x" are kept whole as names.
			int n = 0, hash = name.LastIndexOf('#');
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out n)) name = name.Substring(0, hash);
			// The name must equal the object's name or match whole trailing path steps. For
			// example, "Panel/Play" matches an object whose path ends in Panel/Play, but
			// "anel/Play" does not.
			Func<GameObject, bool> named = o => o.activeInHierarchy && OnScreen(o) && (o.name == name || ("/" + Engine.PathOf(o)).EndsWith("/" + name));
			// With #N, objects are counted in the same tree order the screen prints. Without it,
			// the match is the last one among the scene objects.
			GameObject g = n > 0
				? Engine.Roots().SelectMany(Engine.Tree).Where(named).Skip(n - 1).FirstOrDefault()
				: Engine.SceneObjects().Reverse().FirstOrDefault(named);
			// A miss only prints a message and returns null, so every caller checks for null
			// itself.
			if (g == null) Console.WriteLine("no active object named " + name + (n > 0 ? "#" + n : ""));
			return g;
		}

		static T Handler<T>(GameObject g) where T : class
		{
			// Disabled behaviours are skipped, and the first enabled one implementing the
			// interface handles the event.
			return g.GetComponents<MonoBehaviour>().Where(b => b.enabled).OfType<T>().FirstOrDefault();
		}

		static void Raise(GameObject g, EventTriggerType type, PointerEventData data)
		{
			EventTrigger trigger = g.GetComponent<EventTrigger>();
			// Trigger entries fire only while the EventTrigger is enabled.
			if (trigger != null && trigger.enabled) trigger.Raise(type, data);
		}

		public static void Tap(string name)
		{
			if (Press(name)) Release();
		}

		/// <summary>
		/// Set by Press and cleared by Release. A second Press before a Release replaces the first
		/// press, and the first never gets its release.
		/// </summary>
		static PointerEventData pressed;

		/// <summary>A finger put down on the object and held there until Release.</summary>
		public static bool Press(string name)
		{
			GameObject g = Find(name);
			if (g == null) return false;
			// The pointer position is the object's world position, the same coordinates OnScreen
			// tests.
			var data = pressed = new PointerEventData(EventSystem.current) { position = g.transform.position, pointerPress = g };
			EventSystem.hovered.Clear();
			// While the finger is down, the hovered list holds only the pressed object.
			EventSystem.hovered.Add(g);
			Input.SetTouches(new Touch { position = data.position, phase = TouchPhase.Began });
			// The interface handler runs before the EventTrigger entries of the same event, and
			// the same order holds in every event below.
			var down = Handler<IPointerDownHandler>(g); if (down != null) down.OnPointerDown(data);
			Raise(g, EventTriggerType.PointerDown, data);
			return true;
		}

		/// <summary>The held finger lifted: pointer up and click on the pressed object.</summary>
		public static void Release()
		{
			if (pressed == null) { Console.WriteLine("nothing is pressed"); return; }
			PointerEventData data = pressed;
			GameObject g = data.pointerPress;
			// The press is cleared before any handler runs.
			pressed = null;
			var up = Handler<IPointerUpHandler>(g); if (up != null) up.OnPointerUp(data);
			Raise(g, EventTriggerType.PointerUp, data);
			// The click goes to the pressed object after its pointer up.
			var click = Handler<IPointerClickHandler>(g); if (click != null) click.OnPointerClick(data);
			Raise(g, EventTriggerType.PointerClick, data);
			EventSystem.hovered.Clear();
			// Calling SetTouches with no arguments leaves no touch active.
			Input.SetTouches();
			Program.Run(0.25f);
		}

		/// <summary>Types text into an input field.</summary>
		public static void Type(string name, string text)
		{
			GameObject g = Find(name);
			InputField field = g == null ? null : g.GetComponent<InputField>();
			if (field == null) { Console.WriteLine("no input field named " + name); return; }
			// The text is set directly, then both change events fire with that same text.
			field.text = text;
			field.onValueChanged.Invoke(text);
			field.onEndEdit.Invoke(text);
			Program.Run(0.25f);
		}

		/// <summary>A finger pressed on one object, moved over frames onto another and lifted there.</summary>
		public static void Drag(string fromName, string toName)
		{
			GameObject from = Find(fromName), to = Find(toName);
			// Either name not found stops the drag after Find has printed its message.
			if (from == null || to == null) return;
			Vector2 start = from.transform.position, end = to.transform.position;
			var data = new PointerEventData(EventSystem.current) { position = start, pressPosition = start, pointerPress = from, pointerDrag = from };
			EventSystem.hovered.Clear();
			EventSystem.hovered.Add(from);
			Input.QueueTouches(new Touch { position = start, phase = TouchPhase.Began });
			// The Began touch is both queued and made current before the pointer down is sent.
			Input.SetTouches(new Touch { position = start, phase = TouchPhase.Began });
			var down = Handler<IPointerDownHandler>(from); if (down != null) down.OnPointerDown(data);
			Raise(from, EventTriggerType.PointerDown, data);
			// One frame passes between the pointer down and the start of the drag.
			Program.Run(Time.step);
			var begin = Handler<IBeginDragHandler>(from); if (begin != null) begin.OnBeginDrag(data);
			Raise(from, EventTriggerType.BeginDrag, data);
			for (int i = 1; i <= 5; i++)
			{
				// Five moves, each a fifth of the way. For example, with start (0,0) and end
				// (500,0), the second move is at (200,0) and the fifth is exactly at the end.
				Vector2 p = Vector2.Lerp(start, end, i / 5f);
				data.position = p;
				// Only on the last move does the hovered object become the target.
				if (i == 5) { EventSystem.hovered.Clear(); EventSystem.hovered.Add(to); }
				Input.QueueTouches(new Touch { position = p, phase = TouchPhase.Moved });
				var drag = Handler<IDragHandler>(from); if (drag != null) drag.OnDrag(data);
				Raise(from, EventTriggerType.Drag, data);
				Program.Run(Time.step);
			}
			// The Ended touch gets one frame before the drop is delivered.
			Input.QueueTouches(new Touch { position = end, phase = TouchPhase.Ended });
			Program.Run(Time.step);
			// The drop goes to the target, while the end of the drag and the pointer up go to the
			// source. No click is sent.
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
