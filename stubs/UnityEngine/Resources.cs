// Stand-in for the Unity engine (UnityEngine): Resources.Load of text assets and plain-text placeholder prefabs. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class TextAsset : Object {
		internal TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources {
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		/// <summary>
		/// Looks only in a Resources folder beside the built program, for a plain-text .prefab
		/// file, returned as a GameObject, or a .txt file, returned as a TextAsset; Unity's
		/// Resources.Load reads assets built into the player and also loads other types such as
		/// textures and audio clips, which here always give null.
		/// </summary>
		public static Object Load(string path, Type systemTypeInstance) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab")) return Prefab(path, file + ".prefab");
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
				return new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
			return null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// One line per object: "Component, Component" for the root, "child/path: Component, ..." for
		// children; # starts a comment. A line "[child/path:] Component.member = value" sets what the
		// inspector holds: a number, true/false, text, an enum member ("A | B" for flags), "x, y[, z]"
		// for a vector or Euler angles, "r, g, b[, a]" for a colour, an object of this prefab by its
		// path ("." is the root) or another prefab by its Resources path, "null"; an array or List
		// takes its elements separated by ";". GameObject.active, tag and layer are set the same way.
		// A script's array and List fields that no line sets are empty. The prefab is a template
		// outside the scene.
		static GameObject Prefab(string path, string file) {
			if (prefabs.TryGetValue(path, out GameObject root) && root) return root;
			root = prefabs[path] = new GameObject(Path.GetFileName(path), false);
			var values = new List<(Transform t, string member, string value)>();
			foreach (string raw in File.ReadAllLines(file)) {
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Transform t = root.transform;
				int eq = line.IndexOf('='), colon = line.IndexOf(':');
				if (colon >= 0 && (eq < 0 || colon < eq)) {
					foreach (string part in line.Substring(0, colon).Split('/').Select(s => s.Trim())) {
						Transform child = t.Find(part);
						if (child == null) {
							child = new GameObject(part, false).transform;
							child.SetParent(t, false);
						}
						t = child;
					}
					line = line.Substring(colon + 1);
					eq = line.IndexOf('=');
				}
				if (eq >= 0) { values.Add((t, line.Substring(0, eq).Trim(), line.Substring(eq + 1).Trim())); continue; }
				foreach (string n in line.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0 && s != "Transform")) {
					Type type = FindType(n);
					if (type == null) Debug.LogError("Prefab " + path + ": no component type " + n);
					else Empty(t.gameObject.AddComponent(type));
				}
			}
			foreach (var (t, member, value) in values) Set(path, root, t, member, value);
			return root;
		}

		static void Empty(Component c) {
			if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(Object).Assembly) return;
			for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f) && f.GetValue(c) == null && (f.FieldType.IsArray || typeof(IList).IsAssignableFrom(f.FieldType)))
						f.SetValue(c, f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : Activator.CreateInstance(f.FieldType));
		}

		static bool Serialized(FieldInfo f) {
			return !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && (f.IsPublic || f.IsDefined(typeof(SerializeField)));
		}

		static void Set(string path, GameObject root, Transform t, string member, string value) {
			int dot = member.LastIndexOf('.');
			string typeName = dot < 0 ? "" : member.Substring(0, dot), name = member.Substring(dot + 1);
			object target = typeName == "GameObject" ? t.gameObject : null;
			if (target == null) {
				Type type = FindType(typeName);
				target = type == null ? null : t.gameObject.GetComponent(type);
			}
			for (Type type = target?.GetType(); type != null; type = type.BaseType) {
				const BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
				FieldInfo f = type.GetField(name, all);
				if (f != null && (Serialized(f) || type.Assembly == typeof(Object).Assembly)) { f.SetValue(target, Value(path, root, f.FieldType, value)); return; }
				PropertyInfo p = type.GetProperty(name, all);
				if (f == null && p != null && p.CanWrite) { p.SetValue(target, Value(path, root, p.PropertyType, value)); return; }
			}
			Debug.LogError("Prefab " + path + ": " + t.name + " has no serialized " + member);
		}

		static object Value(string path, GameObject root, Type type, string s) {
			Type element = type.IsArray ? type.GetElementType() : type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>) ? type.GetGenericArguments()[0] : null;
			if (element != null) {
				object[] items = s.Length == 0 ? new object[0] : s.Split(';').Select(e => Value(path, root, element, e.Trim())).ToArray();
				IList list = type.IsArray ? Array.CreateInstance(element, items.Length) : (IList)Activator.CreateInstance(type);
				for (int i = 0; i < items.Length; i++) if (type.IsArray) list[i] = items[i]; else list.Add(items[i]);
				return list;
			}
			CultureInfo c = CultureInfo.InvariantCulture;
			float[] n = type == typeof(Vector2) || type == typeof(Vector3) || type == typeof(Quaternion) || type == typeof(Color)
				? s.Trim('(', ')').Split(',').Select(x => float.Parse(x, c)).ToArray() : null;
			if (type == typeof(string)) return s.Length > 1 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
			if (type == typeof(Vector2)) return new Vector2(n[0], n[1]);
			if (type == typeof(Vector3)) return new Vector3(n[0], n[1], n.Length > 2 ? n[2] : 0);
			if (type == typeof(Quaternion)) return Quaternion.Euler(n[0], n[1], n.Length > 2 ? n[2] : 0);
			if (type == typeof(Color)) return new Color(n[0], n[1], n[2], n.Length > 3 ? n[3] : 1);
			if (type.IsEnum) return Enum.Parse(type, s.Replace('|', ','));
			if (!typeof(Object).IsAssignableFrom(type)) return Convert.ChangeType(s, type, c);
			if (s == "null") return null;
			GameObject g = s == "." ? root : root.transform.Find(s)?.gameObject ?? Load(s, typeof(GameObject)) as GameObject;
			Object o = g == null || type.IsAssignableFrom(typeof(GameObject)) ? g : g.GetComponent(type);
			if (o == null) Debug.LogError("Prefab " + path + ": no " + type.Name + " at " + s);
			return o;
		}

		static Type FindType(string name) {
			if (types.TryGetValue(name, out Type type)) return type;
			type = AppDomain.CurrentDomain.GetAssemblies()
				.Select(a => a.GetType("UnityEngine." + name) ?? a.GetType(name))
				.FirstOrDefault(t => t != null && typeof(Component).IsAssignableFrom(t));
			if (type != null) types[name] = type;
			return type;
		}
	}
}
