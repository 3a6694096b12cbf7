// Stand-in for the Unity engine (not the engine itself): objects, components, the hierarchy and the
// script messages, kept the way design.md describes, with only what the scripts and the example call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name;
		public virtual string name { get => _name; set => _name = value; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => o != null;

		public static void Destroy(Object o) => Engine.destroyQueue.Add(o);
		public static void DestroyImmediate(Object o) => Engine.DestroyNow(o);
		public static void DestroyImmediate(Object o, bool allowDestroyingAssets) => Engine.DestroyNow(o);
		/// <summary>
		/// Marks the whole root of the hierarchy as kept, unlike Unity, which only honours this for
		/// root objects and warns for a child.
		/// </summary>
		public static void DontDestroyOnLoad(Object o) => ((o as Component)?.gameObject ?? o as GameObject).transform.root.gameObject.kept = true;
		/// <summary>
		/// Casts to GameObject, so passing a component throws InvalidCastException here, unlike
		/// Unity, which clones the component's object and returns the matching component.
		/// </summary>
		public static Object Instantiate(Object original) => Engine.Clone((GameObject)original, null);
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Engine.Clone((GameObject)original, position, rotation);
	}

	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }

	public class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool active = true, kept, asset;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }
		public GameObject gameObject => this;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] types)
		{
			this.name = name;
			transform = types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
			Attach(transform);
			Engine.objects.Add(this);
			foreach (Type t in types) if (t != typeof(RectTransform)) AddComponent(t);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) Engine.Wake(this);
			else foreach (Component c in Engine.Tree(this).SelectMany(g => g.components)) Engine.coroutines.RemoveAll(r => r.owner == c);
		}

		Component Attach(Component c) { c.gameObject = this; components.Add(c); return c; }
		public Component AddComponent(Type t)
		{
			Component c = Attach((Component)Activator.CreateInstance(t, true));
			if (!Engine.building && !asset && activeInHierarchy) Engine.Awake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component GetComponent(Type t) => components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c.destroyed);
		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();
		public T[] GetComponentsInChildren<T>() => Engine.Tree(this).Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<T>().ToArray();

		/// <summary>
		/// Matches the name only, so a path with slashes finds nothing, unlike Unity, which also
		/// accepts a hierarchy path.
		/// </summary>
		public static GameObject Find(string name) => Engine.objects.FirstOrDefault(g => g.name == name && g.activeInHierarchy && !g.destroyed);
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.objects.Where(g => g.tag == tag && g.activeInHierarchy && !g.destroyed).ToArray();
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public T[] GetComponentsInChildren<T>() => gameObject.GetComponentsInChildren<T>();
	}

	public class Behaviour : Component { }

	public class Transform : Component, IEnumerable
	{
		public IEnumerator GetEnumerator() => children.ToList().GetEnumerator();
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		Vector3 localPos, localScl = Vector3.one, euler;

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Vector3 localScale { get => localScl; set => localScl = value; }
		public Vector3 lossyScale => _parent == null ? localScl : Vector3.Scale(_parent.lossyScale, localScl);
		public Vector3 position
		{
			get => _parent == null ? localPos : _parent.position + Vector3.Scale(_parent.lossyScale, localPos);
			set => localPos = _parent == null ? value : Divide(value - _parent.position, _parent.lossyScale);
		}
		public Vector3 eulerAngles { get => euler; set => euler = Quaternion.Euler(value).eulerAngles; }
		public Quaternion rotation { get => Quaternion.Euler(euler); set => euler = value.eulerAngles; }
		public void Rotate(Vector3 angles) => eulerAngles = euler + angles;
		public Transform root => _parent == null ? this : _parent.root;

		/// <summary>Keeps the world position and scale, as the engine does.</summary>
		public Transform parent
		{
			get => _parent;
			set
			{
				Vector3 p = position, s = lossyScale;
				_parent?.children.Remove(this);
				_parent = value;
				value?.children.Add(this);
				position = p;
				localScl = value == null ? s : Divide(s, value.lossyScale);
			}
		}

		static Vector3 Divide(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
	}

	public class RectTransform : Transform
	{
		public Vector2 offsetMin { get; set; }
		public Vector2 offsetMax { get; set; }
	}

	public class WaitForSeconds
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Coroutine
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal float resumeAt;
		internal WWW waitWWW;
		internal int lastFrame;
	}

	public class MonoBehaviour : Behaviour
	{
		public static void print(object message) => Debug.Log(message);

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartCoroutine(this, routine, null);
		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Engine.Method(GetType(), methodName);
			return Engine.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
		}
		public void StopCoroutine(string methodName) => Engine.coroutines.RemoveAll(c => c.owner == this && c.name == methodName);
	}
}
