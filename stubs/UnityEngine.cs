// Stand-in for the Unity engine (UnityEngine): not the engine, only the members that the game's scripts
// call, on a plain list of scene objects. Engine.cs holds the frame loop that a host drives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine {

	public class Object {
		public string name;
		internal bool destroyed;

		static bool IsNull(Object o) {
			return ReferenceEquals(o, null) || o.destroyed;
		}
		// As in Unity, a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b) {
			return IsNull(a) ? IsNull(b) : !IsNull(b) && ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) {
			return !(a == b);
		}
		public static implicit operator bool(Object o) {
			return !IsNull(o);
		}

		public static void Destroy(Object obj, float t = 0f) {
			Engine.Destroy(obj, t);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			GameObject source = (GameObject)original;
			GameObject copy = new GameObject(source.name + "(Clone)") { tag = source.tag, layer = source.layer };
			copy.transform.position = position;
			copy.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components) {
				if (!(c is Transform)) {
					copy.Attach(c.Copy());
				}
			}
			return copy;
		}

		public static Object FindObjectOfType(Type type) {
			return FindObjectsOfType(type).FirstOrDefault();
		}

		public static Object[] FindObjectsOfType(Type type) {
			Component[] found = Engine.objects.Where(g => g.activeSelf).SelectMany(g => g.components).Where(type.IsInstanceOfType).ToArray();
			Object[] result = (Object[])Array.CreateInstance(type, found.Length);
			Array.Copy(found, result, found.Length);
			return result;
		}
	}

	public class GameObject : Object {
		public string tag = "Untagged";
		public int layer;
		public Transform transform;
		internal readonly List<Component> components = new List<Component>();
		bool active = true;

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			Engine.objects.Add(this);
		}

		public bool activeSelf {
			get { return active; }
		}

		public void SetActive(bool value) {
			if (active == value) {
				return;
			}
			active = value;
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().Where(b => b.awoken).ToList()) {
				Engine.Invoke(b, value ? "OnEnable" : "OnDisable");
			}
		}

		internal void Attach(Component c) {
			c.gameObject = this;
			components.Add(c);
		}

		public T AddComponent<T>() where T : Component, new() {
			T c = new T();
			Attach(c);
			return c;
		}

		public T GetComponent<T>() {
			return components.OfType<T>().FirstOrDefault();
		}

		// Calls the method by name on every script of this object, public or private.
		public void SendMessage(string methodName, object value = null) {
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToList()) {
				Engine.Invoke(b, methodName, value);
			}
		}

		public static GameObject Find(string name) {
			return Engine.objects.FirstOrDefault(g => g.active && g.name == name);
		}

		public static GameObject[] FindGameObjectsWithTag(string tag) {
			return Engine.objects.Where(g => g.active && g.tag == tag).ToArray();
		}
	}

	public class Component : Object {
		public GameObject gameObject;
		internal bool awoken, started;

		public Transform transform {
			get { return gameObject.transform; }
		}

		public T GetComponent<T>() {
			return gameObject.GetComponent<T>();
		}

		internal Component Copy() {
			Component c = (Component)MemberwiseClone();
			c.awoken = c.started = false;
			return c;
		}
	}

	public class Behaviour : Component {
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour {
		public void StartCoroutine(System.Collections.IEnumerator routine) {
			Engine.StartCoroutine(this, routine);
		}

		public static void print(object message) {
			Console.Error.WriteLine(message);
		}
	}

	public class Transform : Component {
		public Vector3 position;
		public Vector3 localScale = Vector3.one;

		public Vector3 localPosition {
			get { return position; }
			set { position = value; }
		}

		public void Translate(Vector3 translation) {
			position = position + translation;
		}
	}

	public struct Vector2 {
		public float x, y;

		public Vector2(float x, float y) {
			this.x = x;
			this.y = y;
		}

		public static Vector2 up { get { return new Vector2(0, 1); } }
		public static Vector2 left { get { return new Vector2(-1, 0); } }
		public static Vector2 right { get { return new Vector2(1, 0); } }

		public static Vector2 operator -(Vector2 a) { return new Vector2(-a.x, -a.y); }
		public static Vector2 operator *(Vector2 a, float d) { return new Vector2(a.x * d, a.y * d); }
		public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
		public static implicit operator Vector3(Vector2 v) { return new Vector3(v.x, v.y, 0); }
	}

	public struct Vector3 {
		public float x, y, z;

		public Vector3(float x, float y, float z) {
			this.x = x;
			this.y = y;
			this.z = z;
		}

		public static Vector3 zero { get { return new Vector3(0, 0, 0); } }
		public static Vector3 one { get { return new Vector3(1, 1, 1); } }
		public static Vector3 up { get { return new Vector3(0, 1, 0); } }
		public static Vector3 down { get { return new Vector3(0, -1, 0); } }
		public static Vector3 left { get { return new Vector3(-1, 0, 0); } }
		public static Vector3 right { get { return new Vector3(1, 0, 0); } }

		public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
		public static Vector3 operator *(Vector3 a, float d) { return new Vector3(a.x * d, a.y * d, a.z * d); }
	}

	public struct Quaternion {
		public static Quaternion identity { get { return new Quaternion(); } }
	}

	public static class Time {
		public static float time;
		public static float deltaTime = 1f / 60f;
	}

	public enum KeyCode { LeftArrow, RightArrow, UpArrow, DownArrow, Escape, Z }

	public static class Input {
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> released = new HashSet<KeyCode>();

		public static bool GetKey(KeyCode key) {
			return held.Contains(key);
		}

		// True during the first frame after the host's Release.
		public static bool GetKeyUp(KeyCode key) {
			return released.Contains(key);
		}

		public static void Press(KeyCode key) {
			held.Add(key);
		}

		public static void Release(KeyCode key) {
			if (held.Remove(key)) {
				released.Add(key);
			}
		}

		internal static void EndFrame() {
			released.Clear();
		}
	}

	public static class PlayerPrefs {
		static readonly Dictionary<string, int> ints = new Dictionary<string, int>();

		public static int GetInt(string key) {
			int value;
			return ints.TryGetValue(key, out value) ? value : 0;
		}

		public static void SetInt(string key, int value) {
			ints[key] = value;
		}

		public static void DeleteAll() {
			ints.Clear();
		}
	}

	public static class Application {
		public static string loadedLevelName;
		// Set by LoadLevel; the host loads the scene after the frame and clears it.
		public static bool isLoadingLevel;

		public static void LoadLevel(string name) {
			Console.WriteLine("Application.LoadLevel " + name);
			loadedLevelName = name;
			isLoadingLevel = true;
		}
	}

	public static class Random {
		static System.Random rng = new System.Random();

		// The max is excluded, also when it is below min.
		public static int Range(int min, int max) {
			if (min < max) {
				return rng.Next(min, max);
			}
			return min > max ? max + 1 + rng.Next(min - max) : min;
		}

		public static float Range(float min, float max) {
			return min + (float)rng.NextDouble() * (max - min);
		}

		public static void InitState(int seed) {
			rng = new System.Random(seed);
		}
	}

	public static class Mathf {
		public static float Sqrt(float f) {
			return (float)Math.Sqrt(f);
		}

		public static float Lerp(float a, float b, float t) {
			return a + (b - a) * Math.Clamp(t, 0f, 1f);
		}
	}

	public class WaitForSeconds {
		public readonly float seconds;

		public WaitForSeconds(float seconds) {
			this.seconds = seconds;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class HideInInspector : Attribute {
	}

	public class AudioClip : Object {
	}

	public class AudioSource : Behaviour {
		public bool isPlaying;

		public void Play() {
			isPlaying = true;
		}

		public void Pause() {
			isPlaying = false;
		}

		public static void PlayClipAtPoint(AudioClip clip, Vector3 position) {
			Console.WriteLine("AudioSource.PlayClipAtPoint " + (clip ? clip.name : ""));
		}
	}

	// No animation plays here: the parameters and states that the scripts set are taken and dropped.
	public class Animator : Behaviour {
		public void SetInteger(string name, int value) {
		}

		public void SetFloat(string name, float value) {
		}

		public void Play(int stateNameHash) {
		}

		public static int StringToHash(string name) {
			return name.Aggregate(17, (h, c) => h * 31 + c);
		}
	}

	public class Camera : Behaviour {
		public static Camera main {
			get { return Engine.objects.Where(g => g.activeSelf && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c); }
		}
	}

	public class Rigidbody2D : Component {
	}

	public class Collider2D : Behaviour {
		public bool isTrigger;
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);

		internal float Left { get { return transform.position.x - size.x / 2; } }
		internal float Right { get { return transform.position.x + size.x / 2; } }
		internal float Bottom { get { return transform.position.y - size.y / 2; } }
		internal float Top { get { return transform.position.y + size.y / 2; } }

		internal bool Overlaps(BoxCollider2D other) {
			return Left < other.Right && other.Left < Right && Bottom < other.Top && other.Bottom < Top;
		}

		// Distance along the ray to this box, or infinity where the ray misses it.
		internal float RayDistance(Vector2 origin, Vector2 direction) {
			float near = 0f, far = float.PositiveInfinity;
			Slab(origin.x, direction.x, Left, Right, ref near, ref far);
			Slab(origin.y, direction.y, Bottom, Top, ref near, ref far);
			return near <= far ? near : float.PositiveInfinity;
		}

		static void Slab(float o, float d, float lo, float hi, ref float near, ref float far) {
			if (d == 0f) {
				if (o < lo || o > hi) {
					far = float.NegativeInfinity;
				}
				return;
			}
			float t1 = (lo - o) / d, t2 = (hi - o) / d;
			near = Math.Max(near, Math.Min(t1, t2));
			far = Math.Min(far, Math.Max(t1, t2));
		}
	}

	public struct LayerMask {
		public int value;

		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 normal;

		public static implicit operator bool(RaycastHit2D hit) {
			return hit.collider;
		}
	}

	public static class Physics2D {
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			RaycastHit2D hit = new RaycastHit2D();
			float nearest = float.PositiveInfinity;
			foreach (BoxCollider2D box in Engine.Colliders()) {
				float d = box.RayDistance(origin, direction);
				if ((layerMask & (1 << box.gameObject.layer)) != 0 && d <= distance && d < nearest) {
					nearest = d;
					hit = new RaycastHit2D { collider = box, normal = Vector2.up };
				}
			}
			return hit;
		}
	}

	public static class Handheld {
		public static void Vibrate() {
			Console.WriteLine("Handheld.Vibrate");
		}
	}

	public class AndroidJavaObject : IDisposable {
		public void Dispose() {
		}
	}

	public class AndroidJavaClass : AndroidJavaObject {
		readonly string className;

		public AndroidJavaClass(string className) {
			this.className = className;
		}

		// No Java runtime here: every static field reads as null.
		public T GetStatic<T>(string fieldName) {
			return default(T);
		}

		public void CallStatic(string methodName, params object[] args) {
			Console.WriteLine("AndroidJavaClass.CallStatic " + className + "." + methodName + " " + string.Join(" ", args));
		}
	}
}
