// Stand-in for the Unity engine (not the engine itself): the frame loop that wakes and runs the
// scripts, coroutines, scene loads, input from the host, time, preferences and what a person would
// see or hear, printed one line each.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameSeconds = 1f / 30f;
		public static bool Internet = true;
		public static string DataPath = AppContext.BaseDirectory;
		public static SystemLanguage Language = SystemLanguage.English;
		public static bool Quitting;
		/// <summary>HOTween's frame: once a frame, after the scripts' Update.</summary>
		public static event Action Tweens;

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Object> destroyQueue = new List<Object>();
		internal static bool building;
		internal static int frame;
		internal static string pendingLoad;
		internal static List<string> guiLabels = new List<string>(), lastGuiLabels = new List<string>();
		static string lastLine;
		static int repeats;
		static readonly object sayLock = new object();

		/// <summary>One line of what a person would see or hear; repeats in a row fold into one with a count.</summary>
		public static void Say(string line)
		{
			lock (sayLock)
			{
				if (line == lastLine) { repeats++; return; }
				Flush();
				lastLine = line;
				repeats = 1;
			}
		}
		public static void Flush()
		{
			lock (sayLock)
			{
				if (lastLine != null) Console.WriteLine(repeats > 1 ? lastLine + " (x" + repeats + ")" : lastLine);
				lastLine = null;
				Console.Out.Flush();
			}
		}

		public static IEnumerable<GameObject> Roots => objects.Where(g => g.transform.parent == null && !g.destroyed).ToList();
		public static IEnumerable<GameObject> Tree(GameObject g) => new[] { g }.Concat(g.transform.children.SelectMany(c => Tree(c.gameObject)));
		public static IEnumerable<string> GuiLabels => lastGuiLabels;

		/// <summary>Takes an object (with its children) out of the scene, as a prefab asset that only Instantiate uses.</summary>
		public static GameObject Asset(GameObject g)
		{
			foreach (GameObject o in Tree(g).ToList()) { objects.Remove(o); o.asset = true; }
			return g;
		}

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		internal static MethodInfo Method(Type t, string name)
		{
			if (!methods.TryGetValue((t, name), out MethodInfo m))
				methods[(t, name)] = m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			return m;
		}

		/// <summary>
		/// Only Awake, Start, Update, LateUpdate and OnGUI are ever sent in this stub, whereas
		/// Unity also sends OnEnable, OnDisable and OnDestroy, which no code here calls.
		/// </summary>
		static void Message(Component c, string name)
		{
			MethodInfo m = c is MonoBehaviour ? Method(c.GetType(), name) : null;
			if (m == null) return;
			try { m.Invoke(c, null); }
			catch (TargetInvocationException e) { Report(c, name, e.InnerException); }
		}
		static void Report(Component c, string where, Exception e) =>
			Say("error: " + e.GetType().Name + ": " + e.Message + " (" + c?.GetType().Name + "." + where + ")" + (Environment.GetEnvironmentVariable("ENGINE_TRACE") != null ? "\n" + e.StackTrace : ""));

		internal static void Awake(Component c)
		{
			if (c.awoken || c.destroyed) return;
			c.awoken = true;
			Message(c, "Awake");
		}
		internal static void Wake(GameObject g)
		{
			foreach (GameObject o in Tree(g).ToList())
				if (o.activeInHierarchy && !o.asset)
					foreach (Component c in o.components.ToList()) Awake(c);
		}

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Say("error: coroutine " + name + " couldn't be started because " + owner.name + " is inactive");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, name = name };
			coroutines.Add(c);
			Step(c);
			return c;
		}

		static void Step(Coroutine c)
		{
			c.lastFrame = frame;
			c.waitWWW = null;
			c.resumeAt = 0;
			bool more;
			try { more = c.routine.MoveNext(); }
			catch (Exception e) { Report(c.owner, "coroutine " + c.name, e); more = false; }
			if (!more) { coroutines.Remove(c); return; }
			if (c.routine.Current is WaitForSeconds w) c.resumeAt = Time.time + w.seconds;
			else if (c.routine.Current is WWW www) c.waitWWW = www;
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			if (o is GameObject g)
			{
				foreach (GameObject d in Tree(g).ToList())
				{
					d.destroyed = true;
					foreach (Component c in d.components) c.destroyed = true;
					objects.Remove(d);
				}
				g.transform.parent = null;
			}
			else if (o is Component c) { c.destroyed = true; c.gameObject.components.Remove(c); }
			else o.destroyed = true;
			coroutines.RemoveAll(r => r.owner.destroyed);
		}

		/// <summary>Clones an object and its children with their components and public field values;
		/// references inside the clone point at the clone's own objects.</summary>
		internal static GameObject Clone(GameObject original, Vector3? position, Quaternion rotation = default)
		{
			var map = new Dictionary<object, object>();
			GameObject Copy(GameObject src, Transform parent)
			{
				var g = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : Type.EmptyTypes)
				{ tag = src.tag, layer = src.layer, active = src.active };
				map[src] = g;
				map[src.transform] = g.transform;
				g.transform.localPosition = src.transform.localPosition;
				g.transform.localScale = src.transform.localScale;
				g.transform.eulerAngles = src.transform.eulerAngles;
				if (src.transform is RectTransform r) { ((RectTransform)g.transform).offsetMin = r.offsetMin; ((RectTransform)g.transform).offsetMax = r.offsetMax; }
				if (parent != null) { g.transform._parent = parent; parent.children.Add(g.transform); }
				foreach (Component c in src.components.Where(c => !(c is Transform)))
				{
					var n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.gameObject = g;
					g.components.Add(n);
					map[c] = n;
				}
				foreach (Transform child in src.transform.children) Copy(child.gameObject, g.transform);
				return g;
			}
			bool wasBuilding = building;
			building = true;
			GameObject root = Copy(original, null);
			building = wasBuilding;
			root.name = original.name + "(Clone)";
			foreach (var pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
				for (Type t = pair.Key.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (f.IsPublic || t.Namespace?.StartsWith("UnityEngine") == true)
						{
							object v = f.GetValue(pair.Key);
							if (v is Array a && (a is GameObject[] || a is Component[]))
							{
								a = (Array)a.Clone();
								for (int i = 0; i < a.Length; i++) if (a.GetValue(i) != null && map.TryGetValue(a.GetValue(i), out object m)) a.SetValue(m, i);
								v = a;
							}
							else if (v != null && map.TryGetValue(v, out object m)) v = m;
							f.SetValue(pair.Value, v);
						}
			if (position.HasValue) { root.transform.position = position.Value; root.transform.rotation = rotation; }
			if (!building) Wake(root);
			return root;
		}

		/// <summary>Builds the named scene now: every object not kept goes, the scene's objects are made, then woken.</summary>
		public static void Load(string scene)
		{
			pendingLoad = null;
			foreach (GameObject g in Roots.Where(g => !g.kept)) DestroyNow(g);
			if (!SceneManager.scenes.TryGetValue(scene, out Action build))
			{
				Say("error: no scene named " + scene);
				return;
			}
			Say("scene loaded: " + scene);
			int first = objects.Count;
			building = true;
			try { build(); }
			finally { building = false; }
			foreach (GameObject g in objects.Skip(first).Where(g => g.transform.parent == null).ToList()) Wake(g);
		}

		/// <summary>One fixed frame of 1/30 s of real time.</summary>
		public static void Frame()
		{
			frame++;
			Time.deltaTime = FrameSeconds * Time.timeScale;
			Time.time += Time.deltaTime;
			Input.NextFrame();
			List<Component> live() => objects.Where(g => g.activeInHierarchy && !g.destroyed).SelectMany(g => g.components).Where(c => c.awoken && !c.destroyed).ToList();
			// An object switched off by an earlier Start of this frame waits for its own Start until it is on again.
			foreach (Component c in live().Where(c => !c.started && c.gameObject.activeInHierarchy)) { c.started = true; Message(c, "Start"); }
			foreach (Component c in live().Where(c => c.started)) Message(c, "Update");
			Tweens?.Invoke();
			foreach (Coroutine c in coroutines.ToList())
			{
				if (!coroutines.Contains(c) || c.lastFrame == frame) continue;
				if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) { coroutines.Remove(c); continue; }
				if ((c.waitWWW == null || c.waitWWW.isDone) && Time.time >= c.resumeAt - 1e-5f) Step(c);
			}
			foreach (Component c in live().Where(c => c.started)) Message(c, "LateUpdate");
			// Physics steps after LateUpdate here, whereas Unity runs its physics step and
			// FixedUpdate before Update, on their own fixed timestep.
			foreach (Component c in live())
			{
				(c as Rigidbody)?.Step(Time.deltaTime);
				(c as Rigidbody2D)?.Step(Time.deltaTime);
			}
			guiLabels.Clear();
			// OnGUI is sent once a frame here, while Unity may send it several times a frame, once
			// per layout and repaint event.
			foreach (Component c in live().Where(c => c.started)) Message(c, "OnGUI");
			lastGuiLabels = guiLabels.ToList();
			foreach (Object o in destroyQueue.ToList()) DestroyNow(o);
			destroyQueue.Clear();
			if (pendingLoad != null) Load(pendingLoad);
		}

		/// <summary>Runs frames for the given seconds of game time.</summary>
		public static void Run(float seconds)
		{
			float end = Time.time + seconds;
			for (int n = 0; Time.time < end - 1e-5f && n < seconds / FrameSeconds * 20 + 1 && !Quitting; n++) Frame();
		}
	}

	public static class Time
	{
		public static float time { get; internal set; }
		/// <summary>
		/// Frame sets this to one fixed 1/30 s frame scaled by timeScale, unlike Unity, which
		/// measures it from the real time between frames.
		/// </summary>
		public static float deltaTime { get; internal set; } = Engine.FrameSeconds;
		/// <summary>
		/// Fixed at 1/30 s and read-only in this stub, unlike Unity, where it defaults to 0.02 s
		/// and can be set.
		/// </summary>
		public static float fixedDeltaTime => Engine.FrameSeconds;
		public static float timeScale = 1f;
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public enum KeyCode { None, Escape }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>One finger from the host, mirrored as mouse button 0, and keys.</summary>
	public static class Input
	{
		static readonly Queue<(Touch?, KeyCode)> queued = new Queue<(Touch?, KeyCode)>();
		static Touch? current;
		static KeyCode key;
		static bool held;

		/// <summary>The host's input for the coming frames, one entry a frame.</summary>
		public static void Queue(Touch? touch, KeyCode k = KeyCode.None) => queued.Enqueue((touch, k));

		internal static void NextFrame()
		{
			key = KeyCode.None;
			if (queued.Count > 0) (current, key) = queued.Dequeue();
			else current = held && current.HasValue ? new Touch { position = current.Value.position, phase = TouchPhase.Stationary } : (Touch?)null;
			if (current.HasValue) held = current.Value.phase != TouchPhase.Ended;
			if (current.HasValue) mousePosition = current.Value.position;
		}

		public static int touchCount => current.HasValue ? 1 : 0;
		public static Touch[] touches => current.HasValue ? new[] { current.Value } : new Touch[0];
		public static Touch GetTouch(int index) => touches[index];
		public static Vector3 mousePosition { get; private set; }
		public static bool GetMouseButtonDown(int button) => button == 0 && current?.phase == TouchPhase.Began;
		public static bool GetMouseButtonUp(int button) => button == 0 && current?.phase == TouchPhase.Ended;
		public static bool GetKeyDown(KeyCode k) => key == k && k != KeyCode.None;
	}

	public static class Screen
	{
		/// <summary>
		/// The size is fixed at 1920 by 1080 here, unlike Unity, which reports the real screen or
		/// window.
		/// </summary>
		public static int width => 1920;
		public static int height => 1080;
	}

	public enum SystemLanguage { English, Spanish, French, German, Italian, Portuguese, Unknown }

	public static class Application
	{
		public static SystemLanguage systemLanguage => Engine.Language;
		public static void LoadLevel(string name) => Engine.pendingLoad = name;
		public static void OpenURL(string url) => Engine.Say("OpenURL: " + url);
		/// <summary>
		/// Only prints a line and sets Quitting, which ends Engine.Run; unlike Unity, no
		/// OnApplicationQuit message reaches the scripts.
		/// </summary>
		public static void Quit() { Engine.Say("application quit"); Engine.Quitting = true; }
	}

	/// <summary>In memory for the whole run.</summary>
	public static class PlayerPrefs
	{
		internal static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>();
		public static IEnumerable<KeyValuePair<string, object>> All => values;
		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out object v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out object v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out object v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static void DeleteAll() => values.Clear();
	}

	public static class Debug
	{
		/// <summary>
		/// Printed through Engine.Say, so repeats in a row fold into one counted line, and no stack
		/// trace is kept as in Unity's console.
		/// </summary>
		public static void Log(object message) => Engine.Say("log: " + message);
		public static void LogError(object message) => Engine.Say("log error: " + message);
	}

	public static class SystemInfo
	{
		/// <summary>
		/// Built from the machine name, unlike Unity, which derives it from the device's hardware.
		/// </summary>
		public static string deviceUniqueIdentifier => "device-" + Environment.MachineName;
	}

	public class GUIStyle { public int fontSize; }

	public static class GUI
	{
		/// <summary>
		/// Ignores the rectangle and style and only records the text, which Frame copies to
		/// GuiLabels after the OnGUI pass; Unity draws it instead.
		/// </summary>
		public static void Label(Rect position, string text, GUIStyle style) => Engine.guiLabels.Add(text);
	}
}

namespace UnityEngine.SceneManagement
{
	/// <summary>The scenes the host can build, by name (the editor's scene files are not here).</summary>
	public static class SceneManager
	{
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		public static void Add(string name, Action build) => scenes[name] = build;
	}
}
