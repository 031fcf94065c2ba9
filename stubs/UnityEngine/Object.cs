// Stand-in for the Unity engine: Object, GameObject, Component, Behaviour, MonoBehaviour and Instantiate's copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

#pragma warning disable CS0660, CS0661
namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		public string name { get; set; }

		static bool Dead(Object o) { return (object)o == null || o.destroyed; }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !Dead(o); }

		/// <summary>
		/// The copy keeps the original's name, where Unity adds (Clone) to it.
		/// </summary>
		public static Object Instantiate(GameObject original) { return Copy.Run(original, null, null); }
		public static Object Instantiate(GameObject original, Vector3 position, Quaternion rotation) { return Copy.Run(original, position, rotation); }
		public static void Destroy(GameObject obj) { Destroy(obj, 0); }
		public static void Destroy(GameObject obj, float t) { if (obj) EngineHost.pendingDestroy.Add((obj, Time.time + t)); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public int layer;
		internal bool activeSelf_ = true, isAsset;
		internal List<Component> components = new List<Component>();
		public Transform transform { get; internal set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			EngineHost.objects.Add(this);
			transform = new Transform { gameObject = this };
			components.Add(transform);
		}

		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return activeSelf_; } }
		public bool activeInHierarchy { get { return activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		internal bool live { get { return !destroyed && !isAsset && activeInHierarchy; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }

		public void SetActive(bool value)
		{
			activeSelf_ = value;
			if (value) EngineHost.AwakeAll(this);
		}
		public bool CompareTag(string t) { return tag == t; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(MonoBehaviour))
			{
				Debug.LogError("AddComponent with MonoBehaviour is not allowed. Create a class that derives from MonoBehaviour and add it instead.");
				return null;
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.type) == null) AddComponent(r.type);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (!EngineHost.building && live) EngineHost.Awake(c);
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t) return t; return default(T); }
		public Component GetComponent(Type type) { return components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return components.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { List<T> l = new List<T>(); Collect(l); return l.ToArray(); }
		void Collect<T>(List<T> l)
		{
			if (!activeInHierarchy) return;
			l.AddRange(components.OfType<T>());
			foreach (Transform c in transform.children) c.gameObject.Collect(l);
		}

		/// <summary>
		/// A message that no component answers is dropped silently; Unity's default logs an error
		/// for it.
		/// </summary>
		public void SendMessage(string methodName) { SendMessage(methodName, null, false); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, true); }
		internal void SendMessage(string methodName, object value, bool hasArg)
		{
			if (!activeInHierarchy) return;
			foreach (Component c in components.ToArray()) EngineHost.Send(c, methodName, value, hasArg);
		}
	}

	public class Component : Object
	{
		[NonSerialized] internal bool awoken;
		[field: NonSerialized] public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public string tag { get { return gameObject.tag; } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public T GetComponentInChildren<T>() { return gameObject.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }
	}

	public class Behaviour : Component
	{
		/// <summary>
		/// A plain field: toggling it sends no OnEnable or OnDisable, and neither does SetActive,
		/// where Unity would send them.
		/// </summary>
		public bool enabled = true;
		[NonSerialized] internal bool started;
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { owner = this, routine = routine };
			EngineHost.Step(c);
			if (!c.done) EngineHost.coroutines.Add(c);
			return c;
		}
		public void Invoke(string methodName, float time) { EngineHost.invokes.Add((this, methodName, Time.time + time)); }
	}

	// Instantiate: copies a GameObject's hierarchy with its components' fields, references inside it pointed at the copies.
	static class Copy
	{
		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

		internal static GameObject Run(GameObject src, Vector3? position, Quaternion? rotation)
		{
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = Shell(src, null, map);
			foreach (KeyValuePair<Object, Object> p in map.ToArray())
				if (p.Key is Component c)
					foreach (FieldInfo f in Fields(c.GetType())) f.SetValue(p.Value, Value(f.GetValue(c), map));
			root.transform.localPosition = position ?? src.transform.position;
			root.transform.localRotation = rotation ?? src.transform.rotation;
			if (!EngineHost.building) EngineHost.AwakeAll(root);
			return root;
		}

		static GameObject Shell(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject go = new GameObject(src.name) { tag = src.tag, layer = src.layer };
			go.activeSelf_ = src.activeSelf_;
			go.components.Clear();
			map[src] = go;
			foreach (Component c in src.components)
			{
				Component n = (Component)Activator.CreateInstance(c.GetType(), true);
				n.gameObject = go;
				go.components.Add(n);
				map[c] = n;
				if (n is Transform t) go.transform = t;
			}
			if (parent != null) { go.transform.parent_ = parent; parent.children.Add(go.transform); }
			foreach (Transform child in src.transform.children) Shell(child.gameObject, go.transform, map);
			return go;
		}

		/// <summary>
		/// Takes every instance field, private ones included, unless it is marked NonSerialized or
		/// holds a delegate; Unity copies only fields it serializes, such as public ones or those
		/// marked SerializeField.
		/// </summary>
		static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out FieldInfo[] fs)) return fs;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type b = t; b != typeof(Object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (!f.IsDefined(typeof(NonSerializedAttribute), false) && !typeof(Delegate).IsAssignableFrom(f.FieldType)) l.Add(f);
			return fieldCache[t] = l.ToArray();
		}

		/// <summary>
		/// An array is not a generic type, so the copy shares the original's array, where Unity
		/// gives it its own; dictionaries are rebuilt, though Unity does not serialize them.
		/// </summary>
		static object Value(object v, Dictionary<Object, Object> map)
		{
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is IList l && v.GetType().IsGenericType)
			{
				IList r = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) r.Add(Value(e, map));
				return r;
			}
			if (v is IDictionary d && v.GetType().IsGenericType)
			{
				IDictionary r = (IDictionary)Activator.CreateInstance(v.GetType());
				foreach (DictionaryEntry e in d) r[e.Key] = Value(e.Value, map);
				return r;
			}
			return v;
		}
	}
}
