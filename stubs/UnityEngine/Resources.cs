// Stand-in for the Unity engine (UnityEngine): Resources.Load of text assets and plain-text placeholder prefabs. Not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine {
	public class TextAsset : Object {
		internal TextAsset(string text) { this.text = text; }
		public string text { get; }
	}

	public static class Resources {
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static Object Load(string path, Type systemTypeInstance) {
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			if (systemTypeInstance.IsAssignableFrom(typeof(GameObject)) && File.Exists(file + ".prefab")) return Prefab(path, file + ".prefab");
			if (systemTypeInstance.IsAssignableFrom(typeof(TextAsset)) && File.Exists(file + ".txt"))
				return new TextAsset(File.ReadAllText(file + ".txt")) { name = Path.GetFileName(path) };
			return null;
		}
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }

		// One line per object: "Component, Component" for the root, "child/path: Component, ..." for
		// children; # starts a comment. The prefab is a template outside the scene.
		static GameObject Prefab(string path, string file) {
			if (prefabs.TryGetValue(path, out GameObject root) && root) return root;
			root = new GameObject(Path.GetFileName(path), false);
			foreach (string raw in File.ReadAllLines(file)) {
				string line = raw.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				Transform t = root.transform;
				int colon = line.IndexOf(':');
				if (colon >= 0) {
					foreach (string part in line.Substring(0, colon).Split('/').Select(s => s.Trim())) {
						Transform child = t.Find(part);
						if (child == null) {
							child = new GameObject(part, false).transform;
							child.SetParent(t, false);
						}
						t = child;
					}
					line = line.Substring(colon + 1);
				}
				foreach (string n in line.Split(',').Select(s => s.Trim()).Where(s => s.Length > 0 && s != "Transform")) {
					Type type = FindType(n);
					if (type == null) Debug.LogError("Prefab " + path + ": no component type " + n);
					else t.gameObject.AddComponent(type);
				}
			}
			return prefabs[path] = root;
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
