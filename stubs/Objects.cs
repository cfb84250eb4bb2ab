// Stand-in for the Unity engine's objects: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform, with Unity's null semantics for destroyed objects (a destroyed object's
// transform throws MissingReferenceException) and Instantiate's copy of a hierarchy. The frame loop
// that drives them is in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name = "";
		internal bool destroyed;

		public static bool operator ==(Object a, Object b) {
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !(o is null) && !o.destroyed; }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj, float t = 0) { if (obj) Engine.Destroy(obj, t); }
		public static void DontDestroyOnLoad(Object obj) {
			GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
			go.transform.root.gameObject.keep = true;
		}

		/// <summary>Copies the whole hierarchy of the original, pointing references inside it at the copies.</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object {
			GameObject src = original as GameObject ?? (original as Component).gameObject;
			var map = new Dictionary<Object, Object>();
			GameObject copy = CopyTree(src, null, map);
			foreach (var pair in map)
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, (Component)pair.Value, map);
			copy.transform.position = position;
			copy.transform.rotation = rotation;
			copy.name = src.name + "(Clone)";
			Engine.AwakeTree(copy);
			return (T)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map) {
			var go = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			map[src] = go;
			map[src.transform] = go.transform;
			go.tag = src.tag;
			go.layer = src.layer;
			go.activeSelf = src.activeSelf;
			go.transform.parentTf = parent;
			parent?.children.Add(go.transform);
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components.Skip(1)) {
				var nc = (Component)Activator.CreateInstance(c.GetType(), true);
				map[c] = nc;
				go.Attach(nc);
			}
			foreach (Transform child in src.transform.children.ToList()) CopyTree(child.gameObject, go.transform, map);
			return go;
		}

		// Scripts keep their public fields, as Unity serializes them; the engine's own holders keep all.
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map) {
			bool engine = src.GetType().Assembly == typeof(Object).Assembly;
			for (Type t = src.GetType(); t != typeof(Component); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					// Unlike Unity, public fields marked NonSerialized are still copied here, and
					// private fields marked SerializeField are not.
					if (!(engine || f.IsPublic) || f.DeclaringType == typeof(Object) || f.DeclaringType == typeof(Behaviour)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
			(dst as Behaviour)?.CopyEnabled(src);
		}

		static object CopyValue(object v, Dictionary<Object, Object> map) {
			if (v is Object o) return map.TryGetValue(o, out Object n) ? n : o;
			if (v is Material m) return new Material(m);
			if (v is Array a && a.GetType().GetElementType().IsSubclassOf(typeof(Object))) {
				var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (v is IList l && v.GetType().IsGenericType) return Activator.CreateInstance(v.GetType(), l);
			return v;
		}
	}

	public class GameObject : Object {
		internal readonly List<Component> components = new List<Component>();
		internal bool keep, prefab;
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get; internal set; } = true;

		public GameObject(string name = "GameObject", params Type[] types) {
			this.name = name;
			Attach(types.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform());
			Engine.Register(this);
		}

		public Transform transform { get { if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it."); return tf; } }
		internal Transform tf { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeInHierarchy { get { return activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }

		internal void Attach(Component c) { c.go = this; components.Add(c); }

		public Component AddComponent(Type t) {
			var c = (Component)Activator.CreateInstance(t, true);
			Attach(c);
			if (!Engine.building && activeInHierarchy && !prefab) Engine.Awake(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public T GetComponent<T>() { foreach (Component c in components) if (c is T t && !c.destroyed) return t; return default(T); }
		public T[] GetComponents<T>() { return components.Where(c => !c.destroyed).OfType<T>().ToArray(); }

		public void SetActive(bool value) {
			bool was = activeInHierarchy;
			activeSelf = value;
			if (!was && activeInHierarchy && !prefab) Engine.AwakeTree(this);
			if (was && !activeInHierarchy) Engine.Deactivated(this);
		}

		/// <summary>
		/// The name is matched whole, so a path such as "Parent/Child" is taken as a literal name
		/// here rather than followed down the hierarchy as Unity's GameObject.Find does.
		/// </summary>
		public static GameObject Find(string name) { return Engine.Live().FirstOrDefault(g => g.name == name); }
		/// <summary>
		/// A tag that is not defined gives null here, unlike Unity, which throws a UnityException.
		/// </summary>
		public static GameObject FindWithTag(string tag) { return Engine.Live().FirstOrDefault(g => g.tag == tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.Live().Where(g => g.tag == tag).ToArray(); }
	}

	public class MissingReferenceException : Exception {
		public MissingReferenceException(string message) : base(message) { }
	}

	public class Component : Object {
		internal GameObject go;
		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public new string name { get { return go.name; } set { go.name = value; } }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		bool on = true;
		/// <summary>
		/// Setting this only flips the flag: no OnEnable or OnDisable message is sent, unlike
		/// Unity.
		/// </summary>
		public bool enabled { get { return on; } set { on = value; } }
		internal void CopyEnabled(Component src) { on = ((Behaviour)src).on; }
	}

	public class Coroutine {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal float resumeAt;
		internal int resumeFrame;
	}

	public class WaitForSeconds {
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class MonoBehaviour : Behaviour {
		internal bool awoken, started;
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class TextAreaAttribute : Attribute {
		public TextAreaAttribute(int minLines, int maxLines) { }
	}

	public class Transform : Component, IEnumerable {
		internal Transform parentTf;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = Vector3.one;

		internal IEnumerable<Transform> Walk() { yield return this; foreach (var c in children) foreach (var t in c.Walk()) yield return t; }
		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

		internal Vector3 lossyScale { get { return parentTf == null ? localScale : Scale(parentTf.lossyScale, localScale); } }
		static Vector3 Scale(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		static Vector3 Unscale(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z); }

		// Rotation does not carry to children: the world position is the parent's plus the scaled local one.
		public Vector3 position {
			get { return parentTf == null ? localPosition : parentTf.position + Scale(parentTf.lossyScale, localPosition); }
			set { localPosition = parentTf == null ? value : Unscale(value - parentTf.position, parentTf.lossyScale); }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }

		public Transform parent {
			get { return parentTf; }
			set {
				Vector3 world = position, scale = lossyScale;
				parentTf?.children.Remove(this);
				parentTf = value;
				value?.children.Add(this);
				position = world;
				localScale = value == null ? scale : Unscale(scale, value.lossyScale);
			}
		}
		public Transform root { get { return parentTf == null ? this : parentTf.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int i) { return children[i]; }
		/// <summary>
		/// Only direct children are searched, by exact name, so "a/b" is not read as a path as
		/// Unity's Transform.Find reads it.
		/// </summary>
		public Transform Find(string n) { return children.FirstOrDefault(c => c.gameObject.name == n); }
		public Transform FindChild(string n) { return Find(n); }

		public void Rotate(Vector3 eulers) { localRotation = localRotation * Quaternion.Euler(eulers); }
		/// <summary>
		/// Turns axis times angle into Euler angles rather than rotating about the axis as Unity
		/// does; only a single unit axis agrees: Rotate((0,0,1), 30) turns 30 degrees about z, but
		/// Rotate((1,1,0), 90) applies Euler(90, 90, 0).
		/// </summary>
		public void Rotate(Vector3 axis, float angle) { localRotation = localRotation * Quaternion.Euler(axis * angle); }
	}

	/// <summary>A UI transform; its anchored position is its local position in the canvas.</summary>
	public class RectTransform : Transform {
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
	}
}
