// A stand-in for the Unity engine's scripting API, written from what src/ calls: no physics, rendering or sound; the host (example/) builds the scenes, runs the frames and sends the messages.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		public static implicit operator bool(Object o) {
			return o != null && !o.destroyed;
		}

		// Clones an object: its components' fields are copied, each clone pointing at the new object.
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			// Only a GameObject can be cloned here, and its child objects are not copied; Unity
			// also clones other Objects and a GameObject's whole hierarchy.
			GameObject source = (GameObject)original;
			GameObject clone = new GameObject(source.name + "(Clone)");
			clone.components.Clear();
			foreach (Component c in source.components) {
				Component copy = (Component)c.MemberwiseClone();
				copy.gameObject = clone;
				if (copy is MonoBehaviour)
					((MonoBehaviour)copy).started = false;
				clone.components.Add(copy);
			}
			clone.transform = clone.GetComponent<Transform>();
			clone.transform.position = position;
			clone.transform.rotation = rotation;
			return clone;
		}

		public static void Destroy(Object obj) {
			Engine.doomed.Add(obj);
		}

		public static T[] FindObjectsOfType<T>() where T : Component {
			return Engine.objects.Where(o => o.active).SelectMany(o => o.components.OfType<T>()).ToArray();
		}
	}

	public class GameObject : Object {
		internal List<Component> components = new List<Component>();
		internal bool active = true;
		public Transform transform;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		public T GetComponent<T>() where T : Component {
			return components.OfType<T>().FirstOrDefault();
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public void SetActive(bool value) {
			active = value;
		}

		// A leading '/' walks a path of names down from a root object; else any active object of that name.
		public static GameObject Find(string name) {
			if (!name.StartsWith("/"))
				return Engine.objects.FirstOrDefault(o => o.active && o.name == name);
			GameObject found = null;
			foreach (string part in name.Substring(1).Split('/')) {
				Transform parent = found == null ? null : found.transform;
				found = Engine.objects.FirstOrDefault(o => o.active && o.name == part && o.transform.parent == parent);
				if (found == null)
					return null;
			}
			return found;
		}

		public void SendMessage(string method, object value = null) {
			// A message that no script defines is skipped silently here; Unity by default logs an
			// error when there is no receiver.
			foreach (MonoBehaviour script in components.OfType<MonoBehaviour>().ToList())
				Engine.Call(script, method, value);
		}
	}

	public class Component : Object {
		public GameObject gameObject;

		public Transform transform { get { return gameObject.transform; } }
		public Rigidbody rigidbody { get { return gameObject.rigidbody; } }
		public Renderer renderer { get { return gameObject.renderer; } }
		public Light light { get { return gameObject.light; } }
		public Camera camera { get { return gameObject.camera; } }
		public AudioSource audio { get { return gameObject.audio; } }

		public T GetComponent<T>() where T : Component {
			return gameObject.GetComponent<T>();
		}
	}

	public class Behaviour : Component {
	}

	public class MonoBehaviour : Behaviour {
		internal bool started;

		public void Invoke(string method, float seconds) {
			Engine.invokes.Add(Tuple.Create(this, method, Time.time + seconds));
		}
	}

	public class Transform : Component {
		/// <summary>
		/// Position is a plain world value here: setting parent or moving a parent never moves its
		/// children, whereas Unity moves children with their parent.
		/// </summary>
		public Vector3 position;
		public Quaternion rotation;
		public Vector3 localScale = Vector3.one;
		public Transform parent;

		public void Translate(Vector3 v) {
			// Adds along world axes, ignoring rotation, unlike Unity's default, which moves along
			// the object's own axes.
			position += v;
		}
	}

	public enum ForceMode { VelocityChange }

	public class Rigidbody : Component {
		public Vector3 velocity;

		public Vector3 position { get { return transform.position; } }

		public void AddForce(Vector3 force, ForceMode mode) {
			velocity += force;
		}
	}

	public class Collider : Component {
	}

	public class Renderer : Component {
		public Material material;
	}

	public class Material : Object {
		public Color color;
	}

	public class Light : Component {
		public float intensity, spotAngle;
	}

	public class Camera : Component {
		public float orthographicSize, aspect;
	}

	public class AudioClip : Object {
	}

	// The speaker's stand-in: each sound is a printed line.
	public class AudioSource : Component {
		public AudioClip clip;

		public void Play() {
			Console.WriteLine(gameObject.name + " plays " + clip.name);
		}

		public void Pause() {
			Console.WriteLine(gameObject.name + " pauses");
		}

		public void PlayOneShot(AudioClip clip, float volume = 1) {
			Console.WriteLine(gameObject.name + " plays " + clip.name);
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public static Vector3 one = new Vector3(1, 1, 1);
		public static Vector3 up = new Vector3(0, 1, 0);
		public static Vector3 right = new Vector3(1, 0, 0);
		public static Vector3 forward = new Vector3(0, 0, 1);

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }
		/// <summary>
		/// A zero vector gives NaN components here; Unity returns the zero vector.
		/// </summary>
		public Vector3 normalized { get { return this * (1 / magnitude); } }

		public static float Dot(Vector3 a, Vector3 b) {
			return a.x * b.x + a.y * b.y + a.z * b.z;
		}

		public static Vector3 operator +(Vector3 a, Vector3 b) {
			return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		}

		public static Vector3 operator -(Vector3 a, Vector3 b) {
			return a + b * -1;
		}

		public static Vector3 operator *(Vector3 a, float f) {
			return new Vector3(a.x * f, a.y * f, a.z * f);
		}

		public override string ToString() {
			return string.Format("({0:0.##}, {1:0.##}, {2:0.##})", x, y, z);
		}
	}

	public struct Quaternion {
		/// <summary>
		/// This identity is all zeros, unlike Unity's (0, 0, 0, 1).
		/// </summary>
		public static Quaternion identity = new Quaternion();
	}

	public struct Color {
		public float r, g, b, a;

		public Color(float r, float g, float b, float a) {
			this.r = r;
			this.g = g;
			this.b = b;
			this.a = a;
		}
	}

	public static class Time {
		public static float deltaTime, time;
	}

	public static class Mathf {
		public static int FloorToInt(float f) {
			return (int)Math.Floor(f);
		}
	}

	public static class Random {
		static System.Random random = new System.Random();

		public static int Range(int min, int max) {
			return random.Next(min, max);
		}
	}

	public static class Input {
		internal static Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static HashSet<string> down = new HashSet<string>(), released = new HashSet<string>();

		public static float GetAxis(string name) {
			float value;
			axes.TryGetValue(name, out value);
			return value;
		}

		public static bool GetButton(string name) {
			return down.Contains(name);
		}

		public static bool GetButtonUp(string name) {
			return released.Contains(name);
		}

		public static void SetAxis(string name, float value) {
			axes[name] = value;
		}

		public static void SetButton(string name, bool isDown) {
			if (isDown)
				down.Add(name);
			else if (down.Remove(name))
				released.Add(name);
		}
	}

	public static class Application {
		public static int loadedLevel;
		public static bool isPlaying = true;
		internal static int nextLevel = -1;

		public static void LoadLevel(int level) {
			nextLevel = level;
		}

		public static void Quit() {
			isPlaying = false;
		}
	}

	// The host's frame loop.
	public static class Engine {
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Object> doomed = new List<Object>();
		internal static List<Tuple<MonoBehaviour, string, float>> invokes = new List<Tuple<MonoBehaviour, string, float>>();

		public static void Step(float deltaTime) {
			Time.deltaTime = deltaTime;
			Time.time += deltaTime;
			foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => !s.started)) {
				script.started = true;
				Call(script, "Start");
			}
			foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.started))
				Call(script, "Update");
			foreach (var due in invokes.Where(i => i.Item3 <= Time.time).ToList()) {
				invokes.Remove(due);
				if (due.Item1)
					Call(due.Item1, due.Item2);
			}
			foreach (MonoBehaviour script in Object.FindObjectsOfType<MonoBehaviour>().Where(s => s.started))
				Call(script, "LateUpdate");
			Input.released.Clear();
			if (Application.nextLevel >= 0) {
				doomed.AddRange(objects);
				Application.loadedLevel = Application.nextLevel;
				Application.nextLevel = -1;
			}
			foreach (Object o in doomed) {
				o.destroyed = true;
				GameObject g = o as GameObject;
				if (g != null) {
					objects.Remove(g);
					g.components.ForEach(c => c.destroyed = true);
				}
			}
			doomed.Clear();
		}

		public static void Reset() {
			objects.Clear();
			doomed.Clear();
			invokes.Clear();
			Input.axes.Clear();
			Input.down.Clear();
			Input.released.Clear();
			Time.time = 0;
			Application.loadedLevel = 0;
			Application.nextLevel = -1;
			Application.isPlaying = true;
		}

		// Scripts' private methods are found by name, as the engine does.
		internal static void Call(MonoBehaviour script, string method, object value = null) {
			MethodInfo m = script.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (m != null)
				m.Invoke(script, BindingFlags.DoNotWrapExceptions, null, m.GetParameters().Length > 0 ? new[] { value } : null, null);
		}
	}
}
