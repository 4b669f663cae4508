// A plain stand-in for the Unity engine, the host the Camion scripts run in. It holds only the types and
// members the scripts call. It simulates no physics, rendering or sound: what the engine would compute
// (wheel rpm, velocity, input, platform) is set by the host, what the scripts set is kept.
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {
	public enum RuntimePlatform { LinuxPlayer, IPhonePlayer, Android, WP8Player }
	public enum TouchPhase { Began, Moved, Stationary }
	public enum KeyCode { Joystick1Button15 }

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float f) { return new Vector3(a.x * f, a.y * f, a.z * f); }
		public float magnitude { get { return (float)System.Math.Sqrt(x * x + y * y + z * z); } }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return a + (b - a) * Mathf.Clamp(t, 0, 1); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		public float x, y, z, w;
		public Quaternion(float x, float y, float z, float w) { this.x = x; this.y = y; this.z = z; this.w = w; }
		static Quaternion Axis(float deg, float ax, float ay, float az) {
			float s = (float)System.Math.Sin(deg * Mathf.Deg2Rad / 2);
			return new Quaternion(ax * s, ay * s, az * s, (float)System.Math.Cos(deg * Mathf.Deg2Rad / 2));
		}
		// Unity's order: about z, then x, then y.
		public static Quaternion Euler(float x, float y, float z) { return Axis(y, 0, 1, 0) * Axis(x, 1, 0, 0) * Axis(z, 0, 0, 1); }
		public static Quaternion Inverse(Quaternion q) { return new Quaternion(-q.x, -q.y, -q.z, q.w); }
		public static Quaternion operator *(Quaternion a, Quaternion b) {
			return new Quaternion(a.w * b.x + a.x * b.w + a.y * b.z - a.z * b.y, a.w * b.y - a.x * b.z + a.y * b.w + a.z * b.x,
				a.w * b.z + a.x * b.y - a.y * b.x + a.z * b.w, a.w * b.w - a.x * b.x - a.y * b.y - a.z * b.z);
		}
		public static Vector3 operator *(Quaternion q, Vector3 v) {
			Vector3 u = new Vector3(q.x, q.y, q.z), t = Cross(u, v) * 2;
			return v + t * q.w + Cross(u, t);
		}
		static Vector3 Cross(Vector3 a, Vector3 b) { return new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
	}

	public struct Color {
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
		public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1); } }
		public override string ToString() { return string.Format("RGBA({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", r, g, b, a); }
	}

	public struct Rect {
		public float x, y, width, height;
		public Vector3 center { get { return new Vector3(x + width / 2, y + height / 2, 0); } }
		public bool Contains(Vector3 p) { return p.x >= x && p.x < x + width && p.y >= y && p.y < y + height; }
	}

	public static class Mathf {
		public const float Deg2Rad = (float)System.Math.PI / 180, Rad2Deg = 180 / (float)System.Math.PI;
		public static float Abs(float f) { return System.Math.Abs(f); }
		/// <summary>
		/// System.Math.Clamp throws when min exceeds max, while Unity's Mathf.Clamp does not.
		/// </summary>
		public static float Clamp(float f, float min, float max) { return System.Math.Clamp(f, min, max); }
		public static float Atan2(float y, float x) { return (float)System.Math.Atan2(y, x); }
	}

	public class Object {
		public virtual string name { get; set; }
		internal bool destroyed;
		public static implicit operator bool(Object o) { return o != null && !o.destroyed; }
		/// <summary>
		/// Destruction is immediate here, and a destroyed component stays in its object's list.
		/// Unity destroys at the end of the frame and removes the component.
		/// </summary>
		public static void Destroy(Object o) {
			o.destroyed = true;
			GameObject.scene.Remove(o as GameObject);
		}
		// Clones a GameObject, without components, into the scene.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject clone = new GameObject(original.name + "(Clone)");
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}
	}

	public class GameObject : Object {
		public static List<GameObject> scene = new List<GameObject>();
		public string tag = "Untagged";
		public bool activeSelf = true;
		public List<Component> components = new List<Component>();
		public Transform transform;

		public GameObject(string name) : this(name, true) {}
		internal GameObject(string name, bool inScene) {
			this.name = name;
			transform = AddComponent<Transform>();
			if (inScene) scene.Add(this);
		}
		internal string path { get { return transform.parent == null ? name : transform.parent.gameObject.path + "/" + name; } }
		public bool activeInHierarchy { get { return activeSelf && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { activeSelf = value; }
		// By name, or by a path of names ending in it; active objects only.
		public static GameObject Find(string name) { return scene.Find(g => g.activeInHierarchy && ("/" + g.path).EndsWith("/" + name)); }

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public Component GetComponent(System.Type type) { return components.Find(type.IsInstanceOfType); }
		public Component GetComponent(string type) { return components.Find(c => c.GetType().Name == type); }
		public T GetComponent<T>() where T : Component { return GetComponent(typeof(T)) as T; }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
	}

	public class Component : Object {
		public GameObject gameObject;
		public override string name { get { return gameObject.name; } }
		public string tag { get { return gameObject.tag; } }
		public Transform transform { get { return gameObject.transform; } }
		public GUITexture guiTexture { get { return gameObject.GetComponent<GUITexture>(); } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public AudioSource audio { get { return gameObject.GetComponent<AudioSource>(); } }
		public Collider collider { get { return gameObject.GetComponent<Collider>(); } }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public static void print(object message) { System.Console.Error.WriteLine(message); }
	}

	// World position and rotation; the parent gives the hierarchy, it does not carry its children.
	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion(0, 0, 0, 1);
		public Transform parent;
		public Vector3 localPosition { get { return parent == null ? position : Quaternion.Inverse(parent.rotation) * (position - parent.position); } }
		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }
		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }
		public void Translate(float x, float y, float z) { position = position + rotation * new Vector3(x, y, z); }
		public void LookAt(Transform target) {
			Vector3 d = target.position - position;
			rotation = Quaternion.Euler(-(float)System.Math.Asin(d.y / d.magnitude) * Mathf.Rad2Deg, Mathf.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0);
		}
	}

	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class AudioClip : Object {
		public override string ToString() { return name; }
	}

	public class Material : Object {
		public Color color = new Color(1, 1, 1, 1);
	}

	public class Renderer : Component {
		Material own;
		// Each renderer gets its own copy, as Unity's renderer.material does.
		public Material material {
			get { return own; }
			set { own = value == null ? null : new Material { name = value.name, color = value.color }; }
		}
	}

	public class GUITexture : Behaviour {
		public Texture texture;
		public Color color;
		public Rect pixelInset;
		/// <summary>
		/// Only pixelInset is tested here. Unity's GUITexture also offsets that rect by the
		/// object's position on screen.
		/// </summary>
		public bool HitTest(Vector3 screenPosition) { return pixelInset.Contains(screenPosition); }
	}

	public class GUIText : Behaviour {
		public string text = "";
	}

	public class Camera : Behaviour {}

	public class Rigidbody : Component {
		public Vector3 velocity, centerOfMass;
	}

	public class Collider : Component {}

	public class WheelCollider : Collider {
		public float rpm, motorTorque, brakeTorque, steerAngle;
	}

	public class ConfigurableJoint : Component {
		public Rigidbody connectedBody;
	}

	public struct ContactPoint {
		public Vector3 point;
	}

	public class Collision {
		public Collider collider;
		public ContactPoint[] contacts;
	}

	public class AudioSource : Component {
		// The clips played with PlayOneShot since the host last cleared it.
		public static List<AudioClip> played = new List<AudioClip>();
		public float pitch = 1;
		public bool isPlaying;
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		/// <summary>
		/// volumeScale is ignored and nothing is heard; the clip is only appended to played.
		/// </summary>
		public void PlayOneShot(AudioClip clip, float volumeScale) { played.Add(clip); }
	}

	public struct Touch {
		public Vector3 position;
		public TouchPhase phase;
	}

	// Set by the host each frame.
	public static class Input {
		public static List<Touch> touches = new List<Touch>();
		public static Vector3 mousePosition;
		public static bool mouseButton, mouseButtonDown;
		public static HashSet<string> keys = new HashSet<string>(), keysBefore = new HashSet<string>();
		public static Dictionary<string, float> axes = new Dictionary<string, float>();
		public static bool GetMouseButton(int button) { return button == 0 && mouseButton; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseButtonDown; }
		public static bool GetKey(string name) { return keys.Contains(name); }
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key.ToString()) && !keysBefore.Contains(key.ToString()); }
		/// <summary>
		/// An axis not set this frame reads 0 at once. Unity smooths keyboard axes and throws for
		/// an axis its input settings do not define.
		/// </summary>
		public static float GetAxis(string axisName) { float v; return axes.TryGetValue(axisName, out v) ? v : 0; }
	}

	public static class Application {
		public static RuntimePlatform platform = RuntimePlatform.LinuxPlayer;
		public static string loadedLevelName = "";
		// The scene asked for; the host loads it after the frame.
		public static string levelRequested;
		public static void LoadLevel(string name) { levelRequested = name; }
	}

	public static class SystemInfo {
		public static string graphicsDeviceVersion = "OpenGL 2.1", graphicsDeviceName = "";
	}

	public static class Time {
		/// <summary>
		/// deltaTime is fixed at 0.02 whatever the real frame time, unlike Unity, which measures
		/// each frame.
		/// </summary>
		public static float deltaTime = 0.02f, timeScale = 1;
	}

	public static class Resources {
		// From the Resources folder shipped beside the program, by file name.
		public static Object Load(string name) {
			foreach (string file in Directory.GetFiles(Path.Combine(System.AppContext.BaseDirectory, "Resources"), name + ".*")) {
				switch (Path.GetExtension(file)) {
					case ".png": return new Texture2D { name = name };
					case ".mat": return new Material { name = name };
					case ".prefab": return new GameObject(name, false);
				}
			}
			return null;
		}
	}
}
