// Stand-in for the Unity engine, which hosts the game's scripts and is not rebuilt here: only the members
// the scripts call, a camera in which one world unit is one screen pixel, and a plain player loop
// (PlayerLoop.NewScene, PlayerLoop.Frame) that the start and the tests drive in place of the engine.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine {

	public struct Vector2 {
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
		public static Vector2 operator +(Vector2 a, Vector2 b) => new Vector2(a.x + b.x, a.y + b.y);
		public static Vector2 operator *(Vector2 a, float d) => new Vector2(a.x * d, a.y * d);
		public static implicit operator Vector3(Vector2 v) => new Vector3(v.x, v.y, 0);
	}

	public struct Vector3 {
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
		public static Vector3 operator +(Vector3 a, Vector3 b) => new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
		public static Vector3 operator -(Vector3 a, Vector3 b) => new Vector3(a.x - b.x, a.y - b.y, a.z - b.z);
	}

	public struct LayerMask {
		public int value;
		public static implicit operator LayerMask(int value) => new LayerMask { value = value };
		public static implicit operator int(LayerMask mask) => mask.value;
	}

	public struct Ray { public Vector3 origin; }

	public struct RaycastHit { public Transform transform; }

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
	}

	public static class Mathf {
		public const float Infinity = float.PositiveInfinity;
		public static float Abs(float f) => System.Math.Abs(f);
	}

	public static class Time {
		public static float deltaTime;
	}

	public class GameObject {
		public string name;
		public readonly Transform transform;
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name) {
			this.name = name;
			transform = AddComponent<Transform>();
			PlayerLoop.objects.Add(this);
		}

		public bool activeSelf { get; private set; } = true;

		public void SetActive(bool value) => activeSelf = value;

		public T AddComponent<T>() where T : Component, new() {
			T component = new T { gameObject = this };
			components.Add(component);
			PlayerLoop.Call(component, "Awake");
			return component;
		}
	}

	public class Component {
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string name => gameObject.name;
		public Renderer renderer => gameObject.components.OfType<Renderer>().FirstOrDefault();
	}

	public class MonoBehaviour : Component {
		internal bool started;
	}

	public class Transform : Component {
		public Vector3 position;
		// No parenting here, so the local position is the position.
		public Vector3 localPosition { get => position; set => position = value; }
	}

	public class Material { public Vector2 mainTextureOffset; }

	public class Renderer : Component { public Material material = new Material(); }

	public class TextMesh : Component { public string text; }

	public class BoxCollider : Component { public Vector3 size; }

	public class Camera : Component {
		public static Camera main => PlayerLoop.Components<Camera>(false).FirstOrDefault();
		public Vector3 ScreenToWorldPoint(Vector3 position) => position;
		public Ray ScreenPointToRay(Vector3 position) => new Ray { origin = position };
	}

	public static class Physics {
		// Every object is on the default layer; the nearest active collider under the ray's point is hit.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask) {
			BoxCollider hit = PlayerLoop.Components<BoxCollider>(true).Where(c => (layerMask & 1) != 0
				&& Mathf.Abs(ray.origin.x - c.transform.position.x) <= c.size.x / 2
				&& Mathf.Abs(ray.origin.y - c.transform.position.y) <= c.size.y / 2)
				.OrderBy(c => c.transform.position.z).FirstOrDefault();
			hitInfo = new RaycastHit { transform = hit?.transform };
			return hit != null;
		}
	}

	public static class PlayerPrefs {
		internal static readonly Dictionary<string, int> values = new Dictionary<string, int>();
		public static int GetInt(string key, int defaultValue) => values.TryGetValue(key, out int value) ? value : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
	}

	// The device's part: whoever drives the game sets the pointer and the touches before each frame.
	public static class Input {
		public static Vector3 mousePosition;
		public static bool mouseHeld;
		public static Touch[] touches = new Touch[0];
		internal static bool wasHeld;
		internal static Vector3 lastPosition;

		public static bool GetMouseButton(int button) => mouseHeld;
		public static bool GetMouseButtonDown(int button) => mouseHeld && !wasHeld;
		public static bool GetMouseButtonUp(int button) => !mouseHeld && wasHeld;
		public static float GetAxis(string axisName) => axisName == "Mouse X" ? mousePosition.x - lastPosition.x : mousePosition.y - lastPosition.y;
	}

	public static class PlayerLoop {
		internal static readonly List<GameObject> objects = new List<GameObject>();

		internal static IEnumerable<T> Components<T>(bool activeOnly) =>
			objects.Where(o => o.activeSelf || !activeOnly).SelectMany(o => o.components).OfType<T>().ToArray();

		// Starts an empty scene, with the pointer released and nothing saved.
		public static void NewScene() {
			objects.Clear();
			PlayerPrefs.values.Clear();
			Input.mousePosition = Input.lastPosition = new Vector3();
			Input.mouseHeld = Input.wasHeld = false;
			Input.touches = new Touch[0];
		}

		// Runs one frame: Start before a behaviour's first Update, then Update, on active objects.
		public static void Frame(float deltaTime) {
			Time.deltaTime = deltaTime;
			IEnumerable<MonoBehaviour> behaviours = Components<MonoBehaviour>(true);
			foreach (MonoBehaviour behaviour in behaviours.Where(b => !b.started)) {
				behaviour.started = true;
				Call(behaviour, "Start");
			}
			foreach (MonoBehaviour behaviour in behaviours) {
				Call(behaviour, "Update");
			}
			Input.wasHeld = Input.mouseHeld;
			Input.lastPosition = Input.mousePosition;
		}

		internal static void Call(Component component, string method) {
			if (component is MonoBehaviour) {
				component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)?.Invoke(component, null);
			}
		}
	}
}
