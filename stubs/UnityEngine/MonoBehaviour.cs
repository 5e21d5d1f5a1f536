// Stand-in for the Unity engine (UnityEngine): MonoBehaviour messages and coroutines. Not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {
	public class MonoBehaviour : Behaviour {
		internal static readonly object NoArg = new object();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal bool awoken, started;

		internal bool Running { get { return !destroyed && enabled && awoken && go.live && go.activeInHierarchy; } }

		public static void print(object message) { Debug.Log(message); }

		internal void Activate(bool now) {
			if (!now) {
				if (awoken && enabled) Call("OnDisable", NoArg);
				StopAllCoroutines();
				return;
			}
			if (!awoken) { awoken = true; Call("Awake", NoArg); }
			if (enabled && !destroyed && go.activeInHierarchy) Call("OnEnable", NoArg);
		}

		// Calls the message of that name (most-derived declaration first, 0 or 1 parameter); a
		// returned IEnumerator runs as a coroutine. False when there is no such method.
		internal bool Call(string method, object arg) {
			MethodInfo m = Find(method, arg);
			if (m == null) return false;
			object[] args = m.GetParameters().Length == 0 ? null : new[] { arg == NoArg ? null : arg };
			if (Host.Try(() => m.Invoke(this, args)) is IEnumerator e) StartCoroutine(e);
			return true;
		}

		MethodInfo Find(string method, object arg) {
			if (!methods.TryGetValue((GetType(), method), out MethodInfo[] found)) {
				var list = new List<MethodInfo>();
				for (Type t = GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == method && !m.IsGenericMethodDefinition && m.GetParameters().Length <= 1)
						.OrderByDescending(m => m.GetParameters().Length));
				methods[(GetType(), method)] = found = list.ToArray();
			}
			foreach (MethodInfo m in found) {
				ParameterInfo[] p = m.GetParameters();
				if (p.Length == 0) return m;
				Type t = p[0].ParameterType;
				if (arg != NoArg && (arg == null ? !t.IsValueType : t.IsInstanceOfType(arg))) return m;
			}
			return null;
		}

		public Coroutine StartCoroutine(IEnumerator routine) { return Begin(routine, null); }
		public Coroutine StartCoroutine(string methodName) { return StartCoroutine(methodName, NoArg); }
		public Coroutine StartCoroutine(string methodName, object value) {
			MethodInfo m = Find(methodName, value);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType)) {
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			object[] args = m.GetParameters().Length == 0 ? null : new[] { value == NoArg ? null : value };
			return Host.Try(() => m.Invoke(this, args)) is IEnumerator e ? Begin(e, methodName) : null;
		}

		Coroutine Begin(IEnumerator routine, string methodName) {
			if (destroyed || !go.live || !go.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = this, routine = routine, name = methodName };
			Host.routines.Add(c);
			c.Step();
			return c;
		}

		public void StopCoroutine(string methodName) {
			foreach (Coroutine c in Host.routines) if (ReferenceEquals(c.owner, this) && c.name == methodName) c.done = true;
		}
		public void StopAllCoroutines() {
			foreach (Coroutine c in Host.routines) if (ReferenceEquals(c.owner, this)) c.done = true;
		}
	}

	public class YieldInstruction { }
	/// <summary>
	/// A coroutine that yields this, or WaitForFixedUpdate, resumes at the earliest in the next
	/// frame, as Ready treats both like any other yielded value; in Unity, WaitForEndOfFrame
	/// resumes at the end of the same frame.
	/// </summary>
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public sealed class WaitForSeconds : YieldInstruction {
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction {
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal string name;
		internal bool done;
		object wait;
		int frame;
		double due;

		// A coroutine resumes at the earliest in the frame after it yielded; it stops with its
		// object or component.
		internal bool Ready() {
			if (done) return false;
			if (!owner || !owner.go.activeInHierarchy) { done = true; return false; }
			if (Time.frameCount <= frame) return false;
			if (wait is WaitForSeconds) return Host.now >= due - 1e-5;
			if (wait is Coroutine c) return c.done;
			if (wait is WWW w) w.Wait();
			return true;
		}

		internal void Step() {
			bool more = false;
			try { more = routine.MoveNext(); }
			catch (Exception e) { Host.LogException(e); }
			if (!more) { done = true; return; }
			wait = routine.Current;
			frame = Time.frameCount;
			if (wait is WaitForSeconds s) due = Host.now + s.seconds;
			else if (wait is IEnumerator e) wait = owner.StartCoroutine(e);
		}
	}
}
