// Stand-in for the Unity engine (UnityEngine): Debug, Time, Input, Screen, Application, SystemInfo, AndroidJNI, attributes and enums. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine {
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13 }

	public static class Debug {
		public static void Log(object message) { Host.Log("Log", message); }
		public static void LogWarning(object message) { Host.Log("Warning", message); }
		public static void LogError(object message) { Host.Log("Error", message); }
	}

	public static class Time {
		public static float time { get { return (float)Host.now; } }
		public static float deltaTime { get; internal set; } = 1f / 30f;
		public static float timeScale { get; set; } = 1;
		public static int frameCount { get; internal set; }
	}

	// The touch screen as mouse button 0; Host.Touch queues states, one taking effect per frame.
	public static class Input {
		internal static readonly Queue<(Vector3 position, bool held)> queue = new Queue<(Vector3, bool)>();
		static bool held, wasHeld;

		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Only button 0 is ever reported as held, pressed or released here, because touches are
		/// mapped to that one button; Unity also reports the right and middle mouse buttons.
		/// </summary>
		public static bool GetMouseButton(int button) { return button == 0 && held; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && held && !wasHeld; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !held && wasHeld; }

		internal static void Next() {
			wasHeld = held;
			if (queue.Count == 0) return;
			var touch = queue.Dequeue();
			mousePosition = touch.position;
			held = touch.held;
		}
		internal static void Clear() { queue.Clear(); held = wasHeld = false; mousePosition = Vector3.zero; }
	}

	public static class Screen {
		public static int width { get { return Host.width; } }
		public static int height { get { return Host.height; } }
	}

	public static class Application {
		public static RuntimePlatform platform { get { return Host.platform; } }
		public static string persistentDataPath { get { return Host.DataPath; } }
		// No browser: the URL is logged and recorded.
		public static void OpenURL(string url) {
			Host.OpenedURLs.Add(url);
			Debug.Log("OpenURL: " + url);
		}
	}

	public static class SystemInfo {
		/// <summary>
		/// Always returns the same fixed string; Unity returns an identifier that differs from
		/// device to device.
		/// </summary>
		public static string deviceUniqueIdentifier { get { return "stand-in-device-0001"; } }
	}

	public static class AndroidJNI {
		/// <summary>
		/// Returns 0 without attaching anything; Unity attaches the calling thread to the Java VM.
		/// </summary>
		public static int AttachCurrentThread() { return 0; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute {
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	// AddComponent adds the required components first.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute {
		public Type m_Type0, m_Type1, m_Type2;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2) : this(requiredComponent) { m_Type1 = requiredComponent2; }
		public RequireComponent(Type requiredComponent, Type requiredComponent2, Type requiredComponent3) : this(requiredComponent, requiredComponent2) { m_Type2 = requiredComponent3; }
	}
}
