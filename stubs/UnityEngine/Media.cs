// Stand-in for the Unity engine (UnityEngine): audio, renderers, materials, cameras and particles (no device: sounds are logged and recorded). Not Unity's code.
using System;
using System.Linq;

namespace UnityEngine {
	public class AudioClip : Object {
		public int samples { get; private set; }
		public int channels { get; private set; }
		public int frequency { get; private set; }
		public float length { get { return frequency > 0 ? (float)samples / frequency : 0; } }

		// A blank placeholder clip.
		public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) {
			// The stream argument is ignored here, and no sample data exists.
			return new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency };
		}
	}

	public class AudioSource : Behaviour {
		[NonSerialized] double started = -1;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1;
		public bool isPlaying { get { return started >= 0 && clip != null && (loop || Host.now - started < clip.length); } }

		public void Play() {
			if (clip == null) return;
			started = Host.now;
			Host.Sound(clip);
		}
		public void Stop() { started = -1; }

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) { PlayClipAtPoint(clip, position, 1); }
		/// <summary>
		/// Position and volume are ignored here, and no object is made, unlike Unity, which creates
		/// a temporary audio object at the position.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip clip, Vector3 position, float volume) { if (clip != null) Host.Sound(clip); }
	}

	public class Material : Object {
		internal Material() { }
		/// <summary>
		/// Only the name and colour are copied here, unlike Unity, which copies the shader and all
		/// material properties.
		/// </summary>
		public Material(Material source) { name = source.name; color = source.color; }
		public Color color { get; set; } = Color.white;
	}

	public class Renderer : Component {
		Material shared;
		bool own;

		public bool enabled { get; set; } = true;
		// Each renderer gets its own copy of the material when it is first asked for, as in Unity.
		public Material material {
			get {
				// The copy keeps the source name here, whereas Unity adds " (Instance)" to it.
				if (!own) { shared = shared == null ? new Material { name = "Default-Material" } : new Material(shared); own = true; }
				return shared;
			}
			set { shared = value; own = true; }
		}
		internal override void Cloned() { own = false; }
	}

	public class LineRenderer : Renderer {
		Vector3[] points = new Vector3[2];
		public void SetPosition(int index, Vector3 position) { points[index] = position; }
		public Vector3 GetPosition(int index) { return points[index]; }
	}

	public class Camera : Behaviour {
		float? fixedAspect;

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; } = 5;
		public float fieldOfView { get; set; } = 60;
		public float nearClipPlane { get; set; } = 0.3f;
		public float aspect { get { return fixedAspect ?? (float)Screen.width / Screen.height; } set { fixedAspect = value; } }

		// The first enabled camera tagged "MainCamera".
		public static Camera main {
			get {
				return Host.objects.Where(g => g.activeInHierarchy && g.tag == "MainCamera")
					.SelectMany(g => g.comps.OfType<Camera>()).FirstOrDefault(c => c.enabled);
			}
		}

		// Screen pixels to world; z is the distance in front of the camera.
		public Vector3 ScreenToWorldPoint(Vector3 position) {
			float h = HalfHeight(position.z);
			Vector3 local = new Vector3((position.x / Screen.width * 2 - 1) * h * aspect, (position.y / Screen.height * 2 - 1) * h, position.z);
			return transform.position + transform.rotation * local;
		}
		public Vector3 WorldToScreenPoint(Vector3 position) {
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			float h = HalfHeight(local.z);
			return new Vector3((local.x / (h * aspect) + 1) / 2 * Screen.width, (local.y / h + 1) / 2 * Screen.height, local.z);
		}
		public Ray ScreenPointToRay(Vector3 position) {
			Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
			return new Ray(orthographic ? near : transform.position, orthographic ? transform.rotation * Vector3.forward : near - transform.position);
		}
		float HalfHeight(float distance) { return orthographic ? orthographicSize : distance * Mathf.Tan(fieldOfView * Mathf.Deg2Rad / 2); }
	}

	public class ParticleSystem : Component {
		[NonSerialized] bool playing = true;
		public float emissionRate { get; set; } = 10;
		public float startSize { get; set; } = 1;
		public float startSpeed { get; set; } = 5;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class ParticleEmitter : Component {
		public bool emit { get; set; } = true;
	}
}
