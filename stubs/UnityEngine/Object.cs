// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour, Instantiate and Destroy. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {
	public class Object {
		internal bool destroyed;
		string objName = "";

		public virtual string name { get { return objName; } set { objName = value; } }

		static bool Dead(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static implicit operator bool(Object o) { return !Dead(o); }
		public static bool operator ==(Object a, Object b) { return Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object ob ? this == ob : o == null && destroyed; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return destroyed ? "null" : name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if (obj) Host.doomed.Add((obj, Host.now + t)); }
		public static void DestroyImmediate(Object obj) { if (obj) obj.Kill(); }
		/// <summary>
		/// Does nothing in this stub, and there is no scene loading here; in Unity this marks the
		/// object so that it survives loading a new scene.
		/// </summary>
		public static void DontDestroyOnLoad(Object target) { }
		internal virtual void Kill() { destroyed = true; }

		public static Object Instantiate(Object original) { return Clone(original, null, Quaternion.identity); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, position, rotation); }

		// Copies a GameObject's hierarchy: new components get the originals' serialized fields, with
		// references into the hierarchy pointed at the copies.
		static Object Clone(Object original, Vector3? position, Quaternion rotation) {
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original is Component oc ? oc.gameObject : original as GameObject;
			if (src == null) {
				// Any object other than a GameObject or Component is copied shallowly, so
				// reference-type fields stay shared with the original; Unity copies the object's
				// serialized data into the new instance.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = Make(src, map, null);
			foreach (var pair in map.ToList())
				if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, 0);
			foreach (object o in map.Values) if (o is Component c) c.Cloned();
			root.name = src.name + "(Clone)";
			root.tf.localPosition = position ?? src.transform.position;
			root.tf.localRotation = position.HasValue ? rotation : src.transform.rotation;
			List<GameObject> tree = root.Tree().ToList();
			foreach (GameObject g in tree) { g.live = true; Host.objects.Add(g); }
			foreach (GameObject g in tree)
				if (g.activeInHierarchy) foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToList()) b.Activate(true);
			return (Object)map[original];
		}

		static GameObject Make(GameObject s, Dictionary<object, object> map, Transform parent) {
			GameObject g = new GameObject(s.name, false) { tag = s.tag, layer = s.layer, self = s.self };
			map[s] = g;
			map[s.tf] = g.tf;
			g.tf.Copy(s.tf);
			if (parent != null) { g.tf.parentT = parent; parent.children.Add(g.tf); }
			foreach (Component c in s.comps)
				if (!(c is Transform)) map[c] = g.Attach((Component)Activator.CreateInstance(c.GetType(), true));
			foreach (Transform child in s.tf.children) Make(child.gameObject, map, g.tf);
			return g;
		}

		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth) {
			for (Type t = from.GetType(); t != typeof(Component) && t != typeof(object); t = t.BaseType) {
				if (t == typeof(MonoBehaviour)) continue;
				bool engine = t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsDefined(typeof(NonSerializedAttribute)) && Copyable(f.FieldType) && (engine || (!f.IsInitOnly && (f.IsPublic || f.IsDefined(typeof(SerializeField))))))
						f.SetValue(to, Map(f.GetValue(from), map, depth));
			}
		}

		static bool Copyable(Type t) {
			// Arrays of arrays and lists of lists count as copyable here, and Map copies them,
			// whereas Unity does not serialize nested collections.
			if (t.IsArray) return t.GetArrayRank() == 1 && Copyable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Copyable(t.GetGenericArguments()[0]);
			return t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !typeof(IEnumerable).IsAssignableFrom(t));
		}

		static object Map(object v, Dictionary<object, object> map, int depth) {
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (v is Object o) return map.TryGetValue(o, out object n) ? n : o;
			if (v is Array a) {
				Array b = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) b.SetValue(Map(a.GetValue(i), map, depth), i);
				return b;
			}
			if (v is IList l) {
				IList b = (IList)Activator.CreateInstance(v.GetType());
				foreach (object e in l) b.Add(Map(e, map, depth));
				return b;
			}
			if (depth >= 7) return null;
			object c = RuntimeHelpers.GetUninitializedObject(v.GetType());
			CopyFields(v, c, map, depth + 1);
			return c;
		}
	}

	public sealed class GameObject : Object {
		internal readonly List<Component> comps = new List<Component>();
		internal readonly Transform tf;
		internal bool live, self = true;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { }
		public GameObject(string name, params Type[] components) : this(name, true) { foreach (Type t in components) AddComponent(t); }
		internal GameObject(string name, bool live) {
			this.name = name;
			this.live = live;
			tf = (Transform)Attach(new Transform());
			if (live) Host.objects.Add(this);
		}

		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }
		public GameObject gameObject { get { return this; } }
		public Transform transform { get { return tf; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public ParticleSystem particleSystem { get { return GetComponent<ParticleSystem>(); } }

		public bool activeInHierarchy { get { return self && (tf.parentT == null || tf.parentT.gameObject.activeInHierarchy); } }
		public bool active { get { return activeInHierarchy; } set { SetActive(value); } }
		public void SetActive(bool value) { if (value != self) Switch(() => self = value); }

		// Runs a change, then wakes or sends OnEnable/OnDisable to the objects whose activity it changed.
		internal void Switch(Action change) {
			var before = new HashSet<GameObject>(Tree().Where(g => g.activeInHierarchy));
			change();
			if (!live) return;
			foreach (GameObject g in Tree().ToList()) {
				bool now = g.activeInHierarchy;
				if (now != before.Contains(g))
					foreach (MonoBehaviour b in g.comps.OfType<MonoBehaviour>().ToList()) b.Activate(now);
			}
		}

		internal IEnumerable<GameObject> Tree() {
			yield return this;
			foreach (Transform c in tf.children.ToList()) foreach (GameObject g in c.gameObject.Tree()) yield return g;
		}

		internal Component Attach(Component c) { c.go = this; comps.Add(c); return c; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) {
			foreach (RequireComponent r in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type t in new[] { r.m_Type0, r.m_Type1, r.m_Type2 })
					if (t != null && GetComponent(t) == null) AddComponent(t);
			Component c = Attach((Component)Activator.CreateInstance(componentType, true));
			if (c is MonoBehaviour b && live && activeInHierarchy) b.Activate(true);
			return c;
		}

		public Component GetComponent(Type type) { return comps.FirstOrDefault(type.IsInstanceOfType); }
		public T GetComponent<T>() where T : Component { return (T)GetComponent(typeof(T)); }
		public T[] GetComponents<T>() where T : Component { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>() where T : Component { return GetComponentsInChildren<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component {
			return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.comps.OfType<T>()).ToArray();
		}

		public void SendMessage(string methodName) { Send(methodName, MonoBehaviour.NoArg, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Send(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Send(methodName, MonoBehaviour.NoArg, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Send(methodName, value, options); }
		internal void Send(string methodName, object value, SendMessageOptions options) {
			bool got = false;
			if (activeInHierarchy)
				foreach (MonoBehaviour b in comps.OfType<MonoBehaviour>().ToList()) if (!b.destroyed) got |= b.Call(methodName, value);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		// Finds an active object by name, or by path ("a/b"; a leading "/" starts at a root).
		public static GameObject Find(string name) {
			string[] parts = name.Trim('/').Split('/');
			foreach (GameObject g in Host.objects) {
				if (!g.activeInHierarchy) continue;
				Transform t = g.tf;
				int i = parts.Length - 1;
				for (; i >= 0 && t != null && t.name == parts[i]; i--) t = t.parentT;
				if (i < 0 && (!name.StartsWith("/") || t == null)) return g;
			}
			return null;
		}

		internal override void Kill() {
			if (destroyed) return;
			bool on = live && activeInHierarchy;
			foreach (Transform c in tf.children.ToList()) c.gameObject.Kill();
			foreach (Component c in comps.ToList()) c.Drop(on);
			destroyed = true;
			if (!ReferenceEquals(tf.parentT, null)) tf.parentT.children.Remove(tf);
			Host.objects.Remove(this);
		}
	}

	public class Component : Object {
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.tf; } }
		public override string name { get { return go.name; } set { go.name = value; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }
		public Rigidbody rigidbody { get { return go.rigidbody; } }
		public Collider collider { get { return go.collider; } }
		public Renderer renderer { get { return go.renderer; } }
		public ParticleSystem particleSystem { get { return go.particleSystem; } }

		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public T GetComponent<T>() where T : Component { return go.GetComponent<T>(); }
		public T[] GetComponents<T>() where T : Component { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() where T : Component { return go.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) where T : Component { return go.GetComponentsInChildren<T>(includeInactive); }

		public void SendMessage(string methodName) { go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }

		internal virtual void Cloned() { }

		internal void Drop(bool on) {
			if (this is MonoBehaviour b && b.awoken) {
				if (on && b.enabled) b.Call("OnDisable", MonoBehaviour.NoArg);
				b.Call("OnDestroy", MonoBehaviour.NoArg);
			}
			destroyed = true;
		}

		internal override void Kill() {
			if (this is Transform) { Debug.LogError("Can't destroy Transform component of '" + name + "'."); return; }
			if (destroyed) return;
			Drop(go.live && go.activeInHierarchy);
			go.comps.Remove(this);
		}
	}

	public class Behaviour : Component {
		bool on = true;
		public bool enabled {
			get { return on; }
			set {
				if (on == value) return;
				on = value;
				if (this is MonoBehaviour b && b.awoken && go.live && go.activeInHierarchy) b.Call(value ? "OnEnable" : "OnDisable", MonoBehaviour.NoArg);
			}
		}
	}
}
