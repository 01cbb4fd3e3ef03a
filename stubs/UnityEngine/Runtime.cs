// Stand-in for Unity's runtime statics: Time (a fixed step per frame), Debug (prints), Application,
// Screen, SystemInfo, PlayerPrefs (a file in the data folder), Input (fed by the host), Resources
// (src/Resources text assets, host-registered prefabs, blank art), yield instructions, JsonUtility.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>Seconds of game time per frame, before timeScale.</summary>
		public static float step = 0.05f;
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float unscaledTime { get; private set; }
		public static float timeScale { get; set; } = 1f;
		public static int frameCount { get; private set; }
		internal static void Advance()
		{
			deltaTime = step * timeScale;
			time += deltaTime;
			unscaledTime += step;
			frameCount++;
		}
	}

	public static class Debug
	{
		/// <summary>Where the log goes; the host may point it elsewhere.</summary>
		public static TextWriter output = Console.Out;
		public static void Log(object message) { output.WriteLine("[log] " + message); }
		public static void LogWarning(object message) { output.WriteLine("[warning] " + message); }
		public static void LogError(object message) { output.WriteLine("[error] " + message); }
		public static void LogException(Exception e) { output.WriteLine("[exception] " + e); }
	}

	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, Unknown }

	public static class Application
	{
		public static string productName = "Game";
		public static string version = "1.0";
		public static string identifier = "com.game";
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
				public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static event Action quitting;
		/// <summary>
		/// The URL is only written to the log; nothing is opened.
		/// </summary>
		public static void OpenURL(string url) { Debug.output.WriteLine("[open url] " + url); }
		/// <summary>
		/// Only the log line and the quitting event happen; the process keeps running, unlike
		/// Unity, which ends the player.
		/// </summary>
		public static void Quit()
		{
			Debug.output.WriteLine("[quit]");
			if (quitting != null) quitting();
		}
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }
	
	public static class Screen
	{
		/// <summary>
		/// These sizes are fixed fields rather than read from a display.
		/// </summary>
		public static int width = 1080, height = 1920;
		public static int sleepTimeout { get; set; }
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "host-device";
		public static string deviceModel { get { return "Host"; } }
		public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static string File { get { return Path.Combine(Application.persistentDataPath, "playerprefs.txt"); } }

		static Dictionary<string, string> Values
		{
			get
			{
				if (values != null) return values;
				values = new Dictionary<string, string>();
				if (System.IO.File.Exists(File))
					foreach (string line in System.IO.File.ReadAllLines(File))
					{
						int i = line.IndexOf('=');
						if (i > 0) values[Uri.UnescapeDataString(line.Substring(0, i))] = Uri.UnescapeDataString(line.Substring(i + 1));
					}
				return values;
			}
		}

		/// <summary>Forgets what was read, so the file is read again (the host sets a new data folder).</summary>
		public static void Reload() { values = null; }

		public static void Save()
		{
			Directory.CreateDirectory(Application.persistentDataPath);
			System.IO.File.WriteAllLines(File, Values.Select(kv => Uri.EscapeDataString(kv.Key) + "=" + Uri.EscapeDataString(kv.Value)));
		}
		/// <summary>
		/// Every set writes the whole file at once; Unity keeps changes in memory until Save or
		/// quit.
		/// </summary>
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v; int r;
			// Values are stored as untyped text, so a key set with SetString("k", "5") reads back
			// as 5 here; Unity keeps ints and strings apart and would return defaultValue.
			return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
	}

	public enum KeyCode { Escape = 27 }
	public enum TouchPhase { Began, Moved, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Input comes from the host: key presses and one touch, set before a frame runs.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), pressedNext = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
		public static bool multiTouchEnabled { get; set; } = true;

		public static void PressKey(KeyCode key) { pressedNext.Add(key); }
		/// <summary>The touches of now, while the host delivers pointer events.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			touchList.Clear();
			touchList.AddRange(touches);
		}
		/// <summary>Queues the touches of one coming frame (an empty array: no finger).</summary>
		public static void QueueTouches(params Touch[] touches) { touchFrames.Enqueue(touches); }
		internal static void BeginFrame()
		{
			down.Clear();
			down.UnionWith(pressedNext);
			pressedNext.Clear();
			touchList.Clear();
			if (touchFrames.Count > 0) touchList.AddRange(touchFrames.Dequeue());
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
	}


	public static class Resources
	{
		/// <summary>The folder that holds the game's Resources (src/Resources).</summary>
		public static string root = "Resources";

		public static Object Load(string path)
		{
			GameObject prefab = Engine.LoadPrefab(path);
			if (prefab != null) return prefab;
			foreach (string ext in new[] { ".xml", ".txt", ".json", ".bytes", ".csv" })
			{
				string file = Path.Combine(root, path + ext);
				if (System.IO.File.Exists(file)) return new TextAsset(System.IO.File.ReadAllText(file)) { name = Path.GetFileName(path) };
			}
			return null;
		}
		public static Object Load(string path, Type type)
		{
			Object o = Load(path);
			if (o != null && type.IsInstanceOfType(o)) return o;
			if (o is GameObject && typeof(Component).IsAssignableFrom(type)) return ((GameObject)o).GetComponent(type);
			// A missing asset of another Object type, such as art, gives a new blank instance
			// instead of null, which is what Unity returns.
			if (o == null && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(TextAsset))
				return (Object)Activator.CreateInstance(type, true);   // blank art
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
	}

	public class YieldInstruction { }
	public abstract class CustomYieldInstruction : System.Collections.IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Action activate;
		public bool isDone { get; internal set; }
		/// <summary>When false, the loaded scene waits and is never shown.</summary>
		public bool allowSceneActivation { get; set; } = true;
	}

	public static class JsonUtility
	{
		/// <summary>Writes the public and [SerializeField] fields of an object as JSON, as Unity does.</summary>
		public static string ToJson(object obj)
		{
			var sb = new StringBuilder("{");
			bool first = true;
			foreach (FieldInfo f in obj.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
			{
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsNotSerialized) continue;
				if (!first) sb.Append(',');
				first = false;
				sb.Append('"').Append(f.Name).Append("\":").Append(Value(f.GetValue(obj)));
			}
			return sb.Append('}').ToString();
		}

		static string Value(object v)
		{
			if (v == null) return "\"\"";
			if (v is string) return "\"" + ((string)v).Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
			if (v is bool) return (bool)v ? "true" : "false";
			if (v is Enum) return Convert.ToInt32(v).ToString();
			if (v is IFormattable) return ((IFormattable)v).ToString(null, System.Globalization.CultureInfo.InvariantCulture);
			if (v is System.Collections.IEnumerable) return "[" + string.Join(",", ((System.Collections.IEnumerable)v).Cast<object>().Select(Value)) + "]";
			return ToJson(v);
		}
	}
}

namespace UnityEngine
{
	public static class StackTraceUtility
	{
		public static string ExtractStackTrace() { return Environment.StackTrace; }
	}
}
