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
		public Texture2D(int width, int height, TextureFormat format, bool mipmap) : this(width, height) { }
		public bool LoadImage(byte[] data) { return data != null && data.Length > 0; }
		public void ReadPixels(Rect source, int destX, int destY) { }
		public void Apply() { }
		public byte[] EncodeToPNG() { return new byte[] { 137, 80, 78, 71 }; }
	}
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public class Sprite : Object
	{
		public Texture2D texture { get; set; }
		public Rect rect { get; set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
	}
	public class Shader : Object
	{
		public static Shader Find(string name) { return new Shader { name = name }; }
	}
	public class Material : Object
	{
		readonly Dictionary<string, object> props = new Dictionary<string, object>();
		public Material() { }
		public Material(Material source) { if (source != null) { name = source.name; mainTexture = source.mainTexture; color = source.color; } }
		public Material(Shader shader) { }
		public Texture mainTexture { get; set; }
		public Color color { get; set; } = Color.white;
		public Shader shader { get; set; } = new Shader { name = "Standard" };
		public void SetTexture(string n, Texture t) { props[n] = t; }
		public Texture GetTexture(string n) { object v; return props.TryGetValue(n, out v) ? (Texture)v : null; }
		public void SetColor(string n, Color c) { props[n] = c; }
		public void SetFloat(string n, float f) { props[n] = f; }
	}
	public class Font : Object { }
	public class AudioClip : Object
	{
		public float length { get { return 1f; } }
	}
	public class RuntimeAnimatorController : Object { }
	public class Mesh : Object { }

	public class Renderer : Component
	{
		Material[] slots = { new Material() };
		public bool enabled { get; set; } = true;
		public Material material { get { return slots[0]; } set { slots[0] = value; } }
		public Material sharedMaterial { get { return material; } set { material = value; } }
		public Material[] materials { get { return slots; } set { slots = value; } }
		public Material[] sharedMaterials { get { return slots; } set { slots = value; } }
		public int sortingOrder { get; set; }
		public string sortingLayerName { get; set; }
	}
	public class MeshRenderer : Renderer { }
	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
	}
	public class TextMesh : Component
	{
		public string text { get; set; } = "";
		public Color color { get; set; } = Color.white;
		public int fontSize { get; set; }
	}
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public Color startColor { get; set; } = Color.white;
		public bool isStopped { get { return !isPlaying; } }
		public void Play() { isPlaying = true; }
		public void Play(bool withChildren) { Play(); }
		public void Stop() { isPlaying = false; }
		public void Stop(bool withChildren) { Stop(); }
		public void Clear() { }
		public void Emit(int count) { }
		public void Simulate(float t) { }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
		public Vector3 GetPoint(float distance) { return origin + direction * distance; }
	}
	public struct RaycastHit
	{
		public Transform transform { get; set; }
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
	}
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
	public class BoxCollider : Collider { public Vector3 size { get; set; } = Vector3.one; }
	public static class Physics
	{
		/// <summary>Nothing is drawn in three dimensions: no ray hits anything.</summary>
		public static bool Raycast(Ray ray, out RaycastHit hit) { hit = new RaycastHit(); return false; }
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance) { return Raycast(ray, out hit); }
		public static RaycastHit[] RaycastAll(Ray ray) { return new RaycastHit[0]; }
	}

	public enum CameraClearFlags { Skybox = 1, SolidColor = 2, Depth = 3, Nothing = 4 }
	public class Camera : Behaviour
	{
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>(); } }
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public float orthographicSize { get; set; } = 5;
		public float fieldOfView { get; set; } = 60;
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public int cullingMask { get; set; }
		public float depth { get; set; }
		public RenderTexture targetTexture { get; set; }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(p, Vector3.forward); }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public void Render() { }
	}
	public class RenderTexture : Texture
	{
		public RenderTexture(int width, int height, int depth) { this.width = width; this.height = height; }
		public static RenderTexture active { get; set; }
	}

	public class AudioListener : Behaviour
	{
		public static float volume { get; set; } = 1f;
		public static bool pause { get; set; }
	}
	public class AudioSource : Behaviour
	{
		public AudioClip clip { get; set; }
		public bool mute { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool playOnAwake { get; set; } = true;
		bool playing;
		float end;
		/// <summary>Playing while enabled and active, a clip that does not loop until its length has passed.</summary>
		public bool isPlaying { get { return playing && isActiveAndEnabled && (loop || Time.time < end); } }
		public float time { get; set; }
		public void Play() { playing = clip != null; end = Time.time + (clip == null ? 0 : clip.length); }
		public void PlayDelayed(float delay) { Play(); }
		public void PlayOneShot(AudioClip c) { }
		public void PlayOneShot(AudioClip c, float volumeScale) { }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
		public void UnPause() { playing = clip != null; }
		void OnEnable() { if (playOnAwake) Play(); }
	}

	public enum AnimatorCullingMode { AlwaysAnimate, CullUpdateTransforms, CullCompletely }

	public struct AnimatorStateInfo
	{
		internal string state;
		internal float time, length;
		public bool IsName(string name) { return state == name; }
		public float normalizedTime { get { return length <= 0 ? 1f : time / length; } }
		public float length_ { get { return length; } }
		public int fullPathHash { get { return state == null ? 0 : state.GetHashCode(); } }
		public int shortNameHash { get { return fullPathHash; } }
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
		public AnimatorCullingMode cullingMode { get; set; }
		public bool applyRootMotion { get; set; }
		public string currentState { get { return state; } }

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
		public void Play(string stateName, int layer) { Play(stateName, layer, 0f); }
		public void Play(string stateName, int layer, float normalizedTime)
		{
			state = stateName;
			stateTime = 0;
			pending.RemoveAll(p => p.Value.key != stateName);
			Fire(stateName);
		}
		public void CrossFade(string stateName, float duration) { Play(stateName); }
		public void SetTrigger(string name) { parameters[name] = true; Fire(name); }
		public void ResetTrigger(string name) { parameters[name] = false; }
		public void SetBool(string name, bool value)
		{
			parameters[name] = value;
			if (value) Fire(name);
		}
		public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
		public void SetInteger(string name, int value) { parameters[name] = value; Fire(name + "=" + value); }
		public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }
		public void SetFloat(string name, float value) { parameters[name] = value; }
		public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { state = state, time = stateTime, length = 1f }; }
		public void Rebind() { }
		public void Update(float deltaTime) { }
	}

	public class Animation : Behaviour
	{
		public bool isPlaying { get; private set; }
		public bool Play() { isPlaying = true; return true; }
		public bool Play(string name) { isPlaying = true; return true; }
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get { return 0; } }
		public bool isLoaded { get { return true; } }
	}

	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static void LoadScene(string sceneName, LoadSceneMode mode) { Engine.LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			var op = new AsyncOperation { activate = () => Engine.LoadScene(sceneName) };
			Engine.asyncOps.Add(op);
			return op;
		}
		public static Scene GetActiveScene() { return new Scene { name = Engine.activeScene }; }
	}
}
