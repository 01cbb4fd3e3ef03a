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
		public static float unscaledDeltaTime { get { return step; } }
		public static float realtimeSinceStartup { get { return unscaledTime; } }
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
		public static bool isDebugBuild { get { return true; } }
		public static void Log(object message) { output.WriteLine("[log] " + message); }
		public static void Log(object message, Object context) { Log(message); }
		public static void LogFormat(string format, params object[] args) { Log(string.Format(format, args)); }
		public static void LogWarning(object message) { output.WriteLine("[warning] " + message); }
		public static void LogWarning(object message, Object context) { LogWarning(message); }
		public static void LogError(object message) { output.WriteLine("[error] " + message); }
		public static void LogError(object message, Object context) { LogError(message); }
		public static void LogErrorFormat(string format, params object[] args) { LogError(string.Format(format, args)); }
		public static void LogException(Exception e) { output.WriteLine("[exception] " + e); }
		public static void Assert(bool condition) { if (!condition) LogError("Assertion failed"); }
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }
	public enum SystemLanguage { Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian, Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean, Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian, Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown }

	public static class Application
	{
		public static string productName = "Game";
		public static string version = "1.0";
		public static string identifier = "com.game";
		public static string persistentDataPath = Path.Combine(Path.GetTempPath(), "game-data");
		public static string dataPath = ".";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static SystemLanguage systemLanguage = SystemLanguage.English;
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static bool isPlaying { get { return true; } }
		public static event Action quitting;
		public static void OpenURL(string url) { Debug.output.WriteLine("[open url] " + url); }
		public static void Quit()
		{
			Debug.output.WriteLine("[quit]");
			if (quitting != null) quitting();
		}
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; public const int SystemSetting = -2; }
	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, AutoRotation = 5 }

	public static class Screen
	{
		public static int width = 1080, height = 1920;
		public static float dpi = 320;
		public static int sleepTimeout { get; set; }
		public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
	}

	public static class SystemInfo
	{
		public static string deviceUniqueIdentifier = "host-device";
		public static string deviceModel { get { return "Host"; } }
		public static string deviceName { get { return Environment.MachineName; } }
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
		static void Set(string key, string value) { Values[key] = value; Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static void SetFloat(string key, float value) { Set(key, value.ToString(System.Globalization.CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static int GetInt(string key, int defaultValue = 0)
		{
			string v; int r;
			return Values.TryGetValue(key, out v) && int.TryParse(v, out r) ? r : defaultValue;
		}
		public static float GetFloat(string key, float defaultValue = 0f)
		{
			string v; float r;
			return Values.TryGetValue(key, out v) && float.TryParse(v, System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out r) ? r : defaultValue;
		}
		public static string GetString(string key, string defaultValue = "")
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}
	}

	public enum KeyCode { None = 0, Escape = 27, Space = 32, J = 106, K = 107, U = 117, RightArrow = 275, LeftArrow = 276 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
		public int tapCount;
	}

	/// <summary>Input comes from the host: key presses and one touch, set before a frame runs.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>(), pressedNext = new HashSet<KeyCode>();
		static readonly List<Touch> touchList = new List<Touch>();
		static readonly Queue<Touch[]> touchFrames = new Queue<Touch[]>();
		public static bool multiTouchEnabled { get; set; } = true;
		public static Vector3 mousePosition { get; set; }

		public static void PressKey(KeyCode key) { pressedNext.Add(key); }
		/// <summary>The touches of now, while the host delivers pointer events.</summary>
		public static void SetTouches(params Touch[] touches)
		{
			touchList.Clear();
			touchList.AddRange(touches);
			if (touchList.Count > 0) mousePosition = touchList[0].position;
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
			if (touchList.Count > 0) mousePosition = touchList[0].position;
		}

		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return down.Contains(key); }
		public static bool GetKey(KeyCode key) { return down.Contains(key); }
		public static bool GetMouseButtonDown(int button) { return touchList.Any(t => t.phase == TouchPhase.Began); }
		public static bool GetMouseButtonUp(int button) { return touchList.Any(t => t.phase == TouchPhase.Ended); }
		public static bool GetMouseButton(int button) { return touchList.Count > 0; }
		public static int touchCount { get { return touchList.Count; } }
		public static Touch[] touches { get { return touchList.ToArray(); } }
		public static Touch GetTouch(int index) { return touchList[index]; }
	}

	public class TextAsset : Object
	{
		public TextAsset() { }
		public TextAsset(string text) { this.text = text; }
		public string text { get; private set; }
		public byte[] bytes { get { return Encoding.UTF8.GetBytes(text); } }
	}

	public class ResourceRequest : AsyncOperation
	{
		public Object asset;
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
			if (o == null && typeof(Object).IsAssignableFrom(type) && !typeof(Component).IsAssignableFrom(type) && type != typeof(GameObject) && type != typeof(TextAsset))
				return (Object)Activator.CreateInstance(type, true);   // blank art
			return o != null && type.IsInstanceOfType(o) ? o : null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static T[] LoadAll<T>(string path) where T : Object { T o = Load<T>(path); return o == null ? new T[0] : new[] { o }; }
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path), isDone = true }; }
		public static void UnloadUnusedAssets() { }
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
	public class WaitForSecondsRealtime : YieldInstruction
	{
		internal float seconds, until;
		public WaitForSecondsRealtime(float time) { seconds = time; }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitUntil : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return !predicate(); } }
	}
	public sealed class WaitWhile : CustomYieldInstruction
	{
		readonly Func<bool> predicate;
		public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
		public override bool keepWaiting { get { return predicate(); } }
	}

	public class AsyncOperation : YieldInstruction
	{
		internal Action activate;
		public bool isDone { get; internal set; }
		public float progress { get { return isDone ? 1f : 0.9f; } }
		public int priority { get; set; }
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
