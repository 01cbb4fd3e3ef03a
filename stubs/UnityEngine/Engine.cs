// Stand-in for Unity's player loop: the scene's objects, their lifecycle callbacks, coroutines,
// Invoke, Destroy at the end of the frame, Instantiate, and scene loading through the builders
// that the host registers. The host drives it with Engine.Step().
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static bool buildingAsset;
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<string, Action> sceneBuilders = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabBuilders = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
		static string pendingScene;
		internal static readonly List<AsyncOperation> asyncOps = new List<AsyncOperation>();
		internal static string activeScene = "";

		/// <summary>Registers the builder that creates the objects of a scene when it is loaded.</summary>
		public static void RegisterScene(string name, Action builder) { sceneBuilders[name] = builder; }
		/// <summary>Registers the builder of a prefab that Resources.Load finds by path.</summary>
		public static void RegisterPrefab(string path, Func<GameObject> builder) { prefabBuilders[path] = builder; }

		/// <summary>Builds an asset (a prefab): its objects are outside the scene and get no callbacks.</summary>
		public static GameObject BuildAsset(Func<GameObject> builder)
		{
			bool was = buildingAsset;
			buildingAsset = true;
			try { return builder(); } finally { buildingAsset = was; }
		}

		internal static GameObject LoadPrefab(string path)
		{
			GameObject g;
			if (prefabs.TryGetValue(path, out g) && g) return g;
			Func<GameObject> b;
			if (!prefabBuilders.TryGetValue(path, out b)) return null;
			return prefabs[path] = BuildAsset(b);
		}

		internal static void Register(GameObject g)
		{
			if (!g.isAsset) objects.Add(g);
		}

		public static IEnumerable<GameObject> SceneObjects() { return objects.Where(g => !g.destroyed).ToList(); }
		public static IEnumerable<GameObject> Roots() { return SceneObjects().Where(g => g.transform.parent == null); }

		public static IEnumerable<GameObject> Tree(GameObject g)
		{
			yield return g;
			foreach (Transform c in g.transform.children.ToList())
				foreach (GameObject d in Tree(c.gameObject)) yield return d;
		}

		public static string PathOf(GameObject g)
		{
			return g.transform.parent == null ? g.name : PathOf(g.transform.parent.gameObject) + "/" + g.name;
		}

		internal static Transform TransformOf(Object o)
		{
			if (o is GameObject) return ((GameObject)o).transform;
			if (o is Component) return ((Component)o).transform;
			return null;
		}

		// ---- lifecycle ----

		public static MethodInfo FindMethod(Type type, string name)
		{
			string key = type.FullName + ":" + name;
			MethodInfo m;
			if (methods.TryGetValue(key, out m)) return m;
			for (Type t = type; t != null && m == null; t = t.BaseType)
				m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
					.Where(x => x.Name == name && x.GetParameters().Length <= 1).OrderBy(x => x.GetParameters().Length).FirstOrDefault();
			return methods[key] = m;
		}

		internal static bool Call(object target, string name, object arg = null, bool withArg = false)
		{
			MethodInfo m = FindMethod(target.GetType(), name);
			if (m == null) return false;
			try
			{
				object[] args = m.GetParameters().Length == 1 ? new[] { arg } : new object[0];
				object r = m.Invoke(target, args);
				if (r is IEnumerator && target is MonoBehaviour) StartCoroutine((MonoBehaviour)target, (IEnumerator)r, name);
			}
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			catch (Exception e) { Debug.LogException(e); }
			return true;
		}

		internal static void Send(GameObject g, string name, object value, SendMessageOptions options)
		{
			bool found = false;
			foreach (Behaviour b in g.components.OfType<MonoBehaviour>().ToList())
				if (!b.destroyed && b.enabled) found |= Call(b, name, value, true);
			if (!found && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + name + " has no receiver! (" + g.name + ")");
		}

		internal static void Awaken(Component c)
		{
			var b = c as Behaviour;
			if (b == null || b.awoken) return;
			b.awoken = true;
			Call(b, "Awake");
			if (b.enabled && b.go.activeInHierarchy && !b.onEnabled && !b.destroyed)
			{
				b.onEnabled = true;
				Call(b, "OnEnable");
			}
		}

		internal static void ActiveChanged(GameObject g, bool nowActive)
		{
			if (!g.selfActive && nowActive) return;
			foreach (Component c in g.components.ToList())
			{
				var b = c as Behaviour;
				if (b == null || c.destroyed) continue;
				if (nowActive)
				{
					if (!b.awoken) Awaken(b);
					else if (b.enabled && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
				}
				else if (b.onEnabled)
				{
					b.onEnabled = false;
					Call(b, "OnDisable");
					if (b is MonoBehaviour) ((MonoBehaviour)b).StopAllCoroutines();
				}
			}
			foreach (Transform child in g.transform.children.ToList())
				if (child.gameObject.selfActive) ActiveChanged(child.gameObject, nowActive);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.enabled && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
			else if (!b.enabled && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
		}

		// ---- destroy ----

		internal static void Destroy(Object o, float delay)
		{
			if (ReferenceEquals(o, null)) return;
			toDestroy.Add(new KeyValuePair<Object, float>(o, Time.time + delay));
		}

		internal static void DestroyNow(Object o)
		{
			if (ReferenceEquals(o, null) || o.destroyed) return;
			var g = o as GameObject;
			if (g == null && o is Component && !(o is Transform))
			{
				var c = (Component)o;
				Retire(c);
				c.go.components.Remove(c);
				return;
			}
			// Destroying a Transform here destroys its whole game object, whereas Unity refuses to
			// destroy a Transform and logs an error.
			if (g == null && o is Transform) g = ((Transform)o).gameObject;
			if (g == null) { o.destroyed = true; return; }
			if (g.activeInHierarchy) ActiveChanged(g, false);
			foreach (GameObject d in Tree(g).ToList())
			{
				foreach (Component c in d.components.ToList()) Retire(c);
				d.destroyed = true;
				objects.Remove(d);
			}
			g.transform.SetParent(null);
		}

		static void Retire(Component c)
		{
			var b = c as Behaviour;
			if (b != null)
			{
				if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
				if (b is MonoBehaviour) { ((MonoBehaviour)b).StopAllCoroutines(); CancelInvoke((MonoBehaviour)b, null); }
			}
			c.destroyed = true;
		}

		// ---- instantiate ----

		internal static Object Clone(Object original, Transform parent)
		{
			if (ReferenceEquals(original, null)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
			if (source == null)
			{
				var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
				copy.destroyed = false;
				return copy;
			}
			var map = new Dictionary<Object, Object>();
			bool was = buildingAsset;
			buildingAsset = true;   // no callbacks while copying
			GameObject clone;
			try { clone = CopyTree(source, map); }
			finally { buildingAsset = was; }
			foreach (GameObject g in Tree(clone))
			{
				g.isAsset = false;
				objects.Add(g);
			}
			foreach (var pair in map) if (pair.Key is Component) CopyFields((Component)pair.Key, (Component)pair.Value, map);
			clone.name = source.name + "(Clone)";
			clone.dontDestroy = false;
			if (parent != null) clone.transform.SetParent(parent, false);
			if (clone.activeInHierarchy)
			{
				clone.selfActive = false;
				clone.SetActive(true);
			}
			return map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map)
		{
			var g = new GameObject(source.name);
			map[source] = g;
			g.tag = source.tag;
			g.layer = source.layer;
			g.selfActive = source.selfActive;
			map[source.transform] = g.transform;
			foreach (Component c in source.components.Skip(1))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.go = g;
				g.components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in source.transform.children)
				CopyTree(child.gameObject, map).transform.SetParent(g.transform, false);
			return g;
		}

		static readonly HashSet<Type> bookkeeping = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
		{
			bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = from.GetType(); t != null && !bookkeeping.Contains(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
					if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType)) continue;
					f.SetValue(to, Remap(f.GetValue(from), map));
				}
			var rt = from.transform as RectTransform;
			if (from is Transform)
			{
				to.transform.localPosition = from.transform.localPosition;
				to.transform.localRotation = from.transform.localRotation;
				to.transform.localScale = from.transform.localScale;
				((RectTransform)to.transform).sizeDelta = rt.sizeDelta;
				((RectTransform)to.transform).anchoredPosition = rt.anchoredPosition;
			}
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
		}

		/// <summary>
		/// What a copy holds for a field, as Unity's serialization copies: references inside the copied
		/// hierarchy point at their copies, and arrays, lists and serializable classes and structs are
		/// copied in depth (their [NonSerialized] fields left empty).
		/// </summary>
		static object Remap(object v, Dictionary<Object, Object> map, int depth = 0)
		{
			if (v == null) return null;
			if (v is Object)
			{
				Object mapped;
				return map.TryGetValue((Object)v, out mapped) ? mapped : v;
			}
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) a.SetValue(Remap(a.GetValue(i), map, depth + 1), i);
				return a;
			}
			if (v is IList && v.GetType().IsGenericType)
			{
				var l = (IList)Activator.CreateInstance(v.GetType());
				foreach (object x in (IList)v) l.Add(Remap(x, map, depth + 1));
				return l;
			}
			Type t = v.GetType();
			if (depth > 6 || t.IsPrimitive || t.IsEnum || v is string || v is Delegate || !t.IsSerializable || t.Assembly == typeof(object).Assembly) return v;
			object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
			for (Type ft = t; ft != null && ft != typeof(object) && ft != typeof(ValueType); ft = ft.BaseType)
				foreach (FieldInfo f in ft.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, f.IsNotSerialized ? null : Remap(f.GetValue(v), map, depth + 1));
			return copy;
		}

		/// <summary>
		/// Gives each unassigned inspector field of a component (public or [SerializeField]) what a
		/// scene gives it: a blank object for an engine type, an empty string, array or list, and the
		/// same for the fields of nested serializable structs and classes. Null slots of arrays of an
		/// engine type get blanks too.
		/// </summary>
		public static T FillBlanks<T>(T c) where T : Component
		{
			FillFields(c, c.GetType(), c.transform, 0);
			return c;
		}

		static void FillFields(object target, Type type, Transform parent, int depth)
		{
			for (Type t = type; t != null && t.Assembly != typeof(Object).Assembly && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null || f.IsNotSerialized || f.IsInitOnly) continue;
					object value = f.GetValue(target);
					if (value == null)
					{
						value = Blank(f.FieldType, f.Name, parent);
						if (value != null) f.SetValue(target, value);
					}
					else if (value is Array && IsEngineObject(f.FieldType.GetElementType()))
					{
						var a = (Array)value;
						for (int i = 0; i < a.Length; i++)
							if (a.GetValue(i) == null) a.SetValue(Blank(a.GetType().GetElementType(), f.Name + i, parent), i);
					}
					else if (depth < 3 && !(value is Object) && f.FieldType.GetCustomAttribute<SerializableAttribute>() != null && f.FieldType.Assembly != typeof(Object).Assembly)
					{
						FillFields(value, f.FieldType, parent, depth + 1);
						if (f.FieldType.IsValueType) f.SetValue(target, value);
					}
				}
		}

		static bool IsEngineObject(Type type)
		{
			return type.Assembly == typeof(Object).Assembly && !type.IsAbstract && typeof(Object).IsAssignableFrom(type);
		}

		static object Blank(Type type, string name, Transform parent)
		{
			if (type == typeof(string)) return "";
			if (type.IsArray) return Array.CreateInstance(type.GetElementType(), 0);
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Activator.CreateInstance(type);
			if (!IsEngineObject(type)) return null;
			if (type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type))
			{
				var g = new GameObject(name);
				g.transform.SetParent(parent, false);
				if (type == typeof(GameObject)) return g;
				if (typeof(UI.Selectable).IsAssignableFrom(type)) g.SetActive(false);   // a blank button is no button to press
				return g.AddComponent(type);
			}
			var o = (Object)Activator.CreateInstance(type, true);
			o.name = name;
			return o;
		}

		// ---- coroutines and invoke ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var c = new Coroutine { owner = owner, methodName = name };
			c.stack.Push(routine);
			owner.coroutines.Add(c);
			Advance(c);
			return c;
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			object w = c.waitFor;
			if (w is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || c.yieldFrame == Time.frameCount) return false;
			if (w is WaitForSeconds) return Time.time >= ((WaitForSeconds)w).until;
			if (w is CustomYieldInstruction) return !((CustomYieldInstruction)w).keepWaiting;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			if (w is Coroutine) return ((Coroutine)w).done;
			return true;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); more = false; c.stack.Clear(); }
				if (c.done) return;
				if (!more)
				{
					if (c.stack.Count > 0) c.stack.Pop();
					if (c.stack.Count == 0) { c.done = true; c.owner.coroutines.Remove(c); return; }
					continue;
				}
				object w = top.Current;
				if (w is IEnumerator && !(w is CustomYieldInstruction)) { c.stack.Push((IEnumerator)w); continue; }
				if (w is WaitForSeconds) ((WaitForSeconds)w).until = Time.time + ((WaitForSeconds)w).seconds;
				c.waitFor = w;
				c.yieldFrame = Time.frameCount;
				return;
			}
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (GameObject g in SceneObjects())
				foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList())
					foreach (Coroutine c in b.coroutines.ToList())
						if (!c.done && !b.destroyed && Ready(c, endOfFrame)) Advance(c);
		}

		class InvokeEntry { public MonoBehaviour target; public string name; public float time; }

		internal static void Invoke(MonoBehaviour b, string name, float time)
		{
			invokes.Add(new InvokeEntry { target = b, name = name, time = Time.time + time });
		}
		internal static void CancelInvoke(MonoBehaviour b, string name) { invokes.RemoveAll(i => i.target == b && (name == null || i.name == name)); }

		// ---- frame ----

		public static void LoadScene(string name)
		{
			pendingScene = name;
			asyncOps.Clear();
		}

		/// <summary>Runs one frame: Start, Update, Invoke, coroutines, LateUpdate, end of frame, destroy, scene load.</summary>
		public static void Step()
		{
			Time.Advance();
			Input.BeginFrame();
			foreach (Behaviour b in Live()) if (!b.started && b.onEnabled) { b.started = true; Call(b, "Start"); }
			foreach (Behaviour b in Live()) if (b.started && b.onEnabled && !b.destroyed) { b.EngineUpdate(); Call(b, "Update"); }
			foreach (InvokeEntry i in invokes.Where(i => i.time <= Time.time).ToList())
			{
				invokes.Remove(i);
				if (i.target) Call(i.target, i.name);
			}
			RunCoroutines(false);
			foreach (Behaviour b in Live()) if (b.started && b.onEnabled && !b.destroyed) Call(b, "LateUpdate");
			RunCoroutines(true);
			foreach (var d in toDestroy.Where(d => d.Value <= Time.time).ToList())
			{
				toDestroy.Remove(d);
				DestroyNow(d.Key);
			}
			foreach (AsyncOperation op in asyncOps.Where(o => o.allowSceneActivation).ToList())
			{
				asyncOps.Remove(op);
				op.isDone = true;
				op.activate();
			}
			if (pendingScene != null)
			{
				string name = pendingScene;
				pendingScene = null;
				foreach (GameObject g in Roots().Where(g => !g.dontDestroy).ToList()) DestroyNow(g);
				activeScene = name;
				Action builder;
				if (sceneBuilders.TryGetValue(name, out builder)) builder();
				else Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered");
				// Every receiver gets 0 here, whereas Unity passes the build index of the scene
				// that was loaded.
				foreach (Behaviour b in Live()) if (b.onEnabled) Call(b, "OnLevelWasLoaded", 0);
			}
		}

		static List<Behaviour> Live()
		{
			return SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.components.OfType<Behaviour>()).Where(b => !b.destroyed).ToList();
		}
	}
}
