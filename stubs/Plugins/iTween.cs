// Stand-in for the iTween plug-in: MoveTo along a path or to a position over frames, and named paths. Not iTween's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Moves an object along its path in straight segments at an even pace by length, unlike iTween,
/// which curves smoothly through the nodes; only five ease types exist here, so another iTween ease
/// name, such as spring, makes MoveTo throw.
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { linear, easeInQuad, easeOutQuad, easeInOutQuad, easeOutExpo }

	Vector3[] path;
	float time = 1, start;
	EaseType ease = EaseType.easeOutExpo;

	public static Hashtable Hash(params object[] args) {
		Hashtable h = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
		return h;
	}

	// "path" (Vector3[]) or "position" (Vector3 or Transform), "time" (1 s), "delay", "easetype"
	// (easeOutExpo). The move starts from where the object is.
	public static void MoveTo(GameObject target, Hashtable args) {
		var a = args.Keys.Cast<object>().ToDictionary(k => k.ToString().ToLower(), k => args[k]);
		Vector3[] points = a.TryGetValue("path", out object p) ? (Vector3[])p
			: new[] { a["position"] is Transform t ? t.position : (Vector3)a["position"] };
		foreach (iTween old in target.GetComponents<iTween>()) { old.enabled = false; Destroy(old); }
		iTween tween = target.AddComponent<iTween>();
		tween.path = new[] { target.transform.position }.Concat(points).ToArray();
		if (a.TryGetValue("time", out object time)) tween.time = Convert.ToSingle(time);
		tween.start = Time.time + (a.TryGetValue("delay", out object delay) ? Convert.ToSingle(delay) : 0);
		if (a.TryGetValue("easetype", out object e)) tween.ease = e is EaseType et ? et : (EaseType)Enum.Parse(typeof(EaseType), e.ToString(), true);
	}

	void Update() {
		if (Time.time < start) return;
		float k = time > 0 ? Mathf.Clamp01((Time.time - start) / time) : 1;
		transform.position = At(Ease(k));
		if (k >= 1) { enabled = false; Destroy(this); }
	}

	float Ease(float k) {
		switch (ease) {
			case EaseType.linear: return k;
			case EaseType.easeInQuad: return k * k;
			case EaseType.easeOutQuad: return k * (2 - k);
			case EaseType.easeInOutQuad: return k < 0.5f ? 2 * k * k : 1 - 2 * (1 - k) * (1 - k);
			default: return k >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * k);
		}
	}

	// The point at a share of the path's length.
	Vector3 At(float share) {
		float d = share * Enumerable.Range(1, path.Length - 1).Sum(i => Vector3.Distance(path[i - 1], path[i]));
		for (int i = 1; i < path.Length; i++) {
			float l = Vector3.Distance(path[i - 1], path[i]);
			if (d <= l && l > 0) return Vector3.Lerp(path[i - 1], path[i], d / l);
			d -= l;
		}
		return path[path.Length - 1];
	}
}

// Named node lists; an enabled path is listed in paths under its lower-case name.
public class iTweenPath : MonoBehaviour {
	public static Dictionary<string, iTweenPath> paths = new Dictionary<string, iTweenPath>();

	static iTweenPath() { Host.resetting += () => paths.Clear(); }

	string key = "";
	[NonSerialized] bool listed;

	public List<Vector3> nodes = new List<Vector3>();
	public string pathName {
		get { return key; }
		set { bool was = listed; Unlist(); key = value; if (was) List(); }
	}

	void OnEnable() { List(); }
	void OnDisable() { Unlist(); }
	void List() { listed = true; paths[key.ToLower()] = this; }
	void Unlist() {
		if (listed && paths.TryGetValue(key.ToLower(), out iTweenPath p) && p == this) paths.Remove(key.ToLower());
		listed = false;
	}

	public static Vector3[] GetPath(string requestedName) {
		if (paths.TryGetValue(requestedName.ToLower(), out iTweenPath p)) return p.nodes.ToArray();
		Debug.Log("No path with that name (" + requestedName + ") exists!");
		return null;
	}
}
