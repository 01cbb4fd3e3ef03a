// Stand-in for Unity's assets and non-UI components. Art is blank: textures, sprites, materials and
// clips only carry a name. Animator keeps its parameters and state and fires the events the host
// attaches to a state or trigger (animation clips' events); AudioSource keeps its state.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width { get; set; } = 256;
		public int height { get; set; } = 256;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}
	public class Sprite : Object
	{
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { name = texture == null ? "" : texture.name }; }
	}
	public class Shader : Object
	{
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { if (source != null) { name = source.name; mainTexture = source.mainTexture; color = source.color; } }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; } = new Shader { name = "Standard" };
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public void SetColor(string n, Color c) { props[n] = c; }
		public void SetFloat(string n, float f) { props[n] = f; }
	}
	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}
	public class RuntimeAnimatorController : Object { }

	public class Renderer : Component
	{
		Material[] slots = { new Material() };
		public bool enabled { get; set; } = true;
		public Material[] materials { get { return slots; } set { slots = value; } }
		public Material[] sharedMaterials { get { return slots; } set { slots = value; } }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer { }
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
	}
	public class ParticleSystem : Component
	{
		public Color startColor { get; set; } = Color.white;
		public void Emit(int count) { }
	}


	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>(); } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		bool playing;
		float end;
		/// <summary>Playing while enabled and active, a clip that does not loop until its length has passed.</summary>
		public bool isPlaying { get { return playing && isActiveAndEnabled && (loop || Time.time < end); } }
		public float time { get; set; }
		public void Play() { playing = clip != null; end = Time.time + (clip == null ? 0 : clip.length); }
		public void PlayDelayed(float delay) { Play(); }
		public void Stop() { playing = false; }
		void OnEnable() { if (playOnAwake) Play(); }
	}



	/// <summary>
	/// Keeps its parameters and current state. The host stands in for clips' events with AddEvent:
	/// after the given seconds in a state (or after a trigger or bool is set), the message is sent
	/// to the animator's game object.
	/// </summary>
	public class Animator : Behaviour
	{
		class Event { public string key, message; public float seconds; public object argument; }
		[NonSerialized] readonly Dictionary<string, object> parameters = new Dictionary<string, object>();
		List<Event> events = new List<Event>();
		[NonSerialized] readonly List<KeyValuePair<float, Event>> pending = new List<KeyValuePair<float, Event>>();
		string state = "";
		float stateTime;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public float speed { get; set; } = 1f;

		/// <summary>Host: after <paramref name="seconds"/> in state (or after trigger/bool) <paramref name="key"/>, send <paramref name="message"/> (with the clip event's argument).</summary>
		public Animator AddEvent(string key, float seconds, string message, object argument = null)
		{
			events.Add(new Event { key = key, seconds = seconds, message = message, argument = argument });
			if (key == state && isActiveAndEnabled) pending.Add(new KeyValuePair<float, Event>(Time.time + seconds, events.Last()));
			return this;
		}

		void Fire(string key)
		{
			foreach (Event e in events.Where(e => e.key == key))
				pending.Add(new KeyValuePair<float, Event>(Time.time + e.seconds, e));
		}

		void OnEnable() { Fire(state); }
		void OnDisable() { pending.Clear(); }

		internal override void EngineUpdate()
		{
			stateTime += Time.deltaTime * speed;
			foreach (var p in pending.Where(p => p.Key <= Time.time).ToList())
			{
				pending.Remove(p);
				if (gameObject.activeInHierarchy) gameObject.SendMessage(p.Value.message, p.Value.argument, SendMessageOptions.DontRequireReceiver);
			}
		}

		public void Play(string stateName) { Play(stateName, -1, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			stateTime = 0;
			pending.RemoveAll(p => p.Value.key != stateName);
			Fire(stateName);
		}
		public void SetTrigger(string name) { parameters[name] = true; Fire(name); }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
			if (value) Fire(name);
		}
		public void SetInteger(string name, int value) { parameters[name] = value; Fire(name + "=" + value); }
	}

	public class Animation : Behaviour
	{
		public bool Play() { return true; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}


	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation { activate = () => Engine.LoadScene(sceneName) };
			Engine.asyncOps.Add(op);
			return op;
		}
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
