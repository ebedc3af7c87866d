// A plain stand-in for the Unity engine (UnityEngine and UnityEngine.UI), which can't be had here:
// the members the game's scripts call, and the few a host needs to build scenes and run frames.
// Nothing is drawn, played or simulated by physics; rotations are handed to System.Numerics.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using N = System.Numerics;

namespace UnityEngine {
	public class Object {
		/// <summary>
		/// Only null counts as false here, whereas Unity also treats a destroyed object as false.
		/// </summary>
		public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }

		public static Object FindObjectOfType(Type type) {
			return GameObject.all.Where(go => go.activeSelf).SelectMany(go => go.components).FirstOrDefault(type.IsInstanceOfType);
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		public Transform transform { get { return gameObject.transform; } }
		public Camera camera { get { return gameObject.camera; } }
		public Rigidbody rigidbody { get { return GetComponent<Rigidbody>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour { }

	public class GameObject : Object {
		// The host's scene: every object made since it was last cleared.
		public static readonly List<GameObject> all = new List<GameObject>();
		internal readonly List<Component> components = new List<Component>();
		public readonly string name;
		public readonly Transform transform;
		public bool activeSelf { get; private set; } = true;

		public GameObject(string name) {
			this.name = name;
			all.Add(this);
			transform = AddComponent<Transform>();
		}

		public Camera camera { get { return GetComponent<Camera>(); } }

		// Like Unity's, it skips inactive objects.
		public static GameObject Find(string name) {
			return all.FirstOrDefault(go => go.activeSelf && go.name == name);
		}

		public void SetActive(bool value) { activeSelf = value; }

		/// <summary>
		/// Unity calls Awake at once on a component added to an active object; here Awake waits for
		/// the host's message.
		/// </summary>
		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}

		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }

		// Calls the parameterless method of that name, public or not, on each component that has one.
		public void SendMessage(string methodName) {
			foreach (Component c in components.ToArray()) {
				// A method with no receiver is silently skipped here, whereas Unity's default logs
				// an error.
				MethodInfo m = c.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				if (m != null) {
					m.Invoke(c, null);
				}
			}
		}
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }

		internal Vector3(N.Vector3 v) : this(v.X, v.Y, v.Z) { }
		internal N.Vector3 n { get { return new N.Vector3(x, y, z); } }

		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.n + b.n); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.n - b.n); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.n * d); }
		public static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(N.Vector3.Lerp(a.n, b.n, Mathf.Clamp01(t))); }
		public static float Distance(Vector3 a, Vector3 b) { return N.Vector3.Distance(a.n, b.n); }
		public override string ToString() { return string.Format("({0:F1}, {1:F1}, {2:F1})", x, y, z); }
	}

	public struct Quaternion {
		internal N.Quaternion q;

		// Unity's order: z, then x, then y, in degrees.
		public static Quaternion Euler(float x, float y, float z) {
			return new Quaternion { q = N.Quaternion.CreateFromYawPitchRoll(y * Mathf.Deg2Rad, x * Mathf.Deg2Rad, z * Mathf.Deg2Rad) };
		}

		public static Quaternion Lerp(Quaternion a, Quaternion b, float t) {
			return new Quaternion { q = N.Quaternion.Lerp(a.q, b.q, Mathf.Clamp01(t)) };
		}

		public static Quaternion operator *(Quaternion a, Quaternion b) { return new Quaternion { q = a.q * b.q }; }
		public static Vector3 operator *(Quaternion a, Vector3 v) { return new Vector3(N.Vector3.Transform(v.n, a.q)); }
	}

	public class Transform : Component {
		public Vector3 position;
		public Quaternion rotation = new Quaternion { q = N.Quaternion.Identity };

		public Vector3 forward { get { return rotation * new Vector3(0, 0, 1); } }

		// Degrees, 0 to 360, read back in Unity's z, x, y order.
		public Vector3 eulerAngles {
			get {
				Vector3 f = forward, r = rotation * new Vector3(1, 0, 0), u = rotation * Vector3.up;
				return new Vector3(Degrees(MathF.Asin(Math.Clamp(-f.y, -1, 1))), Degrees(MathF.Atan2(f.x, f.z)), Degrees(MathF.Atan2(r.y, u.y)));
			}
		}

		static float Degrees(float radians) { return (radians / Mathf.Deg2Rad + 360) % 360; }

		public void Rotate(float x, float y, float z) { rotation = rotation * Quaternion.Euler(x, y, z); }

		public void LookAt(Vector3 point) {
			Vector3 d = point - position;
			rotation = Quaternion.Euler(Degrees(MathF.Atan2(-d.y, MathF.Sqrt(d.x * d.x + d.z * d.z))), Degrees(MathF.Atan2(d.x, d.z)), 0);
		}
	}

	public static class Mathf {
		public const float Deg2Rad = MathF.PI / 180;
		public static float Clamp01(float t) { return Math.Clamp(t, 0, 1); }
		public static float Lerp(float a, float b, float t) { return a + (b - a) * Clamp01(t); }
	}

	public static class Time {
		// frameTime is the host's unscaled frame length; deltaTime scales it, so it is 0 while time is stopped.
		public static float timeScale = 1, fixedDeltaTime = 0.02f, frameTime = 0.02f;
		public static float deltaTime { get { return frameTime * timeScale; } }
	}

	public static class PlayerPrefs {
		/// <summary>
		/// Values live only in this dictionary for the life of the process, whereas Unity keeps
		/// them on disk between runs.
		/// </summary>
		static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static int GetInt(string key) { return prefs.TryGetValue(key, out object v) && v is int i ? i : 0; }
		public static float GetFloat(string key) { return prefs.TryGetValue(key, out object v) && v is float f ? f : 0; }
		public static void SetInt(string key, int value) { prefs[key] = value; }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static void DeleteAll() { prefs.Clear(); }
	}

	public static class Input {
		// Set by the host: the device's tilt sensor, and the axes of the stick or keyboard.
		public static Vector3 acceleration;
		public static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		/// <summary>
		/// An axis that was never set gives 0 here, whereas Unity throws for an axis name that is
		/// not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0; }
	}

	public static class Random {
		static readonly System.Random random = new System.Random();
		public static float Range(float min, float max) { return min + (float)random.NextDouble() * (max - min); }
	}

	public static class Debug {
		public static void Log(object message) { Console.WriteLine(message); }
	}

	public static class Application {
		/// <summary>
		/// Prints the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
	}

	public class Camera : Behaviour { }

	public class AudioListener : Behaviour {
		public static bool pause;
	}

	public class Animator : Behaviour {
		readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { bools[name] = value; }
		/// <summary>
		/// Any parameter name is accepted here, whereas Unity warns when the parameter is not
		/// defined.
		/// </summary>
		public bool GetBool(string name) { return bools.TryGetValue(name, out bool v) && v; }
	}

	public class Rigidbody : Component {
		public bool useGravity = true;
	}

	public class ParticleSystem : Component {
		public bool isPlaying { get; private set; } = true;
		public void Stop() { isPlaying = false; }
	}
}

namespace UnityEngine.UI {
	public class Text : MonoBehaviour {
		public string text;
	}

	public class Slider : MonoBehaviour {
		public float value;
	}

	public class Toggle : MonoBehaviour {
		public bool isOn;
	}

	public class Button : MonoBehaviour {
		public bool interactable = true;
	}

	public class RawImage : MonoBehaviour { }
}
