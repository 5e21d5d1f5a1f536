// Stand-in for the Unity engine (UnityEngine): Host, the player's part (frame loop, reset, contacts, touch, records). Stand-in only, not Unity's code.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public static class Host {
		internal static double now;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<(Object obj, double due)> doomed = new List<(Object, double)>();
		internal static readonly List<(int frame, Action act)> later = new List<(int, Action)>();
		internal static RuntimePlatform platform = RuntimePlatform.IPhonePlayer;
		internal static int width = 960, height = 640;
		static string dataPath;

		public static readonly List<string> Logs = new List<string>();
		public static readonly List<string> OpenedURLs = new List<string>();
		public static readonly List<string> PlayedSounds = new List<string>();
		public static event Action resetting;

		public static void Frame(float deltaTime = 1f / 30f) {
			float dt = deltaTime * Time.timeScale;
			now += dt;
			Time.deltaTime = dt;
			Time.frameCount++;
			Input.Next();
			Physics.Step(dt);
			for (bool again = true; again; ) {
				again = false;
				foreach (MonoBehaviour b in Behaviours())
					if (!b.started && b.Running) { b.started = again = true; b.Call("Start", MonoBehaviour.NoArg); }
			}
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.Running) b.Call("Update", MonoBehaviour.NoArg);
			foreach (Coroutine c in routines.ToList()) if (c.Ready()) c.Step();
			routines.RemoveAll(c => c.done);
			foreach (var p in later.Where(p => p.frame < Time.frameCount).ToList()) { later.Remove(p); Try(() => { p.act(); return null; }); }
			foreach (MonoBehaviour b in Behaviours()) if (b.started && b.Running) b.Call("LateUpdate", MonoBehaviour.NoArg);
			Predicate<(Object obj, double due)> ripe = d => d.due <= now + 1e-5;
			var dying = doomed.FindAll(ripe);
			doomed.RemoveAll(ripe);
			foreach (var d in dying) Object.DestroyImmediate(d.obj);
		}

		public static void Run(float seconds, float deltaTime = 1f / 30f) {
			for (int n = (int)Math.Ceiling(seconds / deltaTime - 1e-4); n > 0; n--) Frame(deltaTime);
		}

		public static void Reset() {
			for (int i = 0; i < 3 && objects.Count > 0; i++) foreach (GameObject g in objects.ToList()) g.Kill();
			objects.Clear();
			routines.Clear();
			doomed.Clear();
			later.Clear();
			Input.Clear();
			now = 0;
			Time.deltaTime = 1f / 30f;
			Time.frameCount = 0;
			Time.timeScale = 1;
			Logs.Clear();
			OpenedURLs.Clear();
			PlayedSounds.Clear();
			platform = RuntimePlatform.IPhonePlayer;
			width = 960;
			height = 640;
			Random.seed = 0;
			Physics.gravity = new Vector3(0, -9.81f, 0);
			NewDataPath();
			Resources.prefabs.Clear();
			resetting?.Invoke();
		}

		public static void Collide(GameObject a, GameObject b, Vector3 relativeVelocity, Vector3 point) { Contact(a, b, "Enter", relativeVelocity, point); }
		public static void Collide(GameObject a, GameObject b) { Contact(a, b, "Enter", Vector3.zero, b.transform.position); }
		public static void Stay(GameObject a, GameObject b) { Contact(a, b, "Stay", Vector3.zero, b.transform.position); }
		public static void Exit(GameObject a, GameObject b) { Contact(a, b, "Exit", Vector3.zero, b.transform.position); }

		/// <summary>
		/// Messages go out whether or not either object has a Rigidbody, and even when one object
		/// has no collider, in which case a trigger message carries null. Unity sends them only
		/// when both have colliders and at least one has a Rigidbody.
		/// </summary>
		static void Contact(GameObject a, GameObject b, string phase, Vector3 velocity, Vector3 point) {
			if (!a || !b) return;
			Collider ca = a.collider, cb = b.collider;
			if ((ca != null && !ca.enabled) || (cb != null && !cb.enabled)) return;
			bool trigger = (ca != null && ca.isTrigger) || (cb != null && cb.isTrigger);
			Deliver(a, ca, b, cb, trigger, phase, velocity, point);
			Deliver(b, cb, a, ca, trigger, phase, velocity, point);
		}

		static void Deliver(GameObject self, Collider mine, GameObject other, Collider theirs, bool trigger, string phase, Vector3 velocity, Vector3 point) {
			object arg = trigger ? theirs : (object)new Collision(other, theirs, velocity, new ContactPoint(point, mine, theirs));
			string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
			self.Send(message, arg, SendMessageOptions.DontRequireReceiver);
			Rigidbody body = mine != null ? mine.attachedRigidbody : null;
			if (body != null && body.gameObject != self) body.gameObject.Send(message, arg, SendMessageOptions.DontRequireReceiver);
		}

		// The device pausing the game (an ad or a web page takes the screen) or giving it back.
		public static void Pause(bool paused) {
			foreach (MonoBehaviour b in Behaviours()) if (b.Running) b.Call("OnApplicationPause", paused);
		}

		public static void Touch(Vector3 screenPosition, bool held) { Input.queue.Enqueue((screenPosition, held)); }
		public static void SetPlatform(RuntimePlatform iPlatform) { platform = iPlatform; }
		public static void SetScreen(int iWidth, int iHeight) { width = iWidth; height = iHeight; }

		internal static string DataPath { get { return dataPath ?? NewDataPath(); } }
		static string NewDataPath() {
			try { if (dataPath != null) Directory.Delete(dataPath, true); } catch (Exception) { }
			return dataPath = Directory.CreateTempSubdirectory("engine-standin-").FullName;
		}

		// Runs an action in the next frame (for the plug-in stand-ins' answers).
		internal static void Later(Action act) { later.Add((Time.frameCount, act)); }

		internal static List<MonoBehaviour> Behaviours() {
			return objects.ToList().SelectMany(g => g.comps.OfType<MonoBehaviour>().ToList()).ToList();
		}

		// As in Unity, an exception in a script is logged and the frame goes on.
		internal static object Try(Func<object> f) {
			try { return f(); }
			catch (Exception e) { LogException(e); return null; }
		}
		internal static void LogException(Exception e) {
			if (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			Log("Error", e.GetType().Name + ": " + e.Message);
			Console.Error.WriteLine(e.StackTrace);
		}

		internal static void Log(string kind, object message) {
			string s = kind + ": " + (message == null ? "Null" : message.ToString());
			Logs.Add(s);
			Console.WriteLine(s);
		}

		internal static void Sound(AudioClip clip) {
			PlayedSounds.Add(clip.name);
			Debug.Log("Sound: " + clip.name);
		}
	}
}
