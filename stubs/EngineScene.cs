// Stand-in for the game engine (namespace UnityEngine): objects, components and the player loop,
// with only the members that src/, the example and the tests call. Nothing is rendered: renderers
// and colliders are unit cubes on their transforms, and the host drives frames through Player.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None, HideAndDontSave }

	public class Object
	{
		public string name;
		public HideFlags hideFlags;
		internal bool destroyed;
		internal virtual bool alive { get { return !destroyed; } }
		public static implicit operator bool(Object o) { return o != null && o.alive; }
		public static void Destroy(Object obj, float t = 0f) { Player.doomed.Add((obj, Time.time + t)); }
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public readonly Transform transform;
		internal List<Component> components = new List<Component>();
		public GameObject(string name)
		{
			this.name = name;
			transform = AddComponent<Transform>();
			Player.scene.Add(this);
		}
		/// <summary>
		/// Adds the component without calling Awake or OnEnable, which Unity calls at once; this
		/// player loop calls only Start, Update, LateUpdate and OnGUI.
		/// </summary>
		public T AddComponent<T>() where T : Component, new()
		{
			T c = new T();
			c.gameObject = this;
			components.Add(c);
			return c;
		}
		public T GetComponent<T>() where T : Component { return components.OfType<T>().FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() where T : Component
		{
			return components.OfType<T>().Concat(transform.children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>())).ToArray();
		}
		public static GameObject Find(string name) { return Player.scene.FirstOrDefault(g => g.name == name); }
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		internal override bool alive { get { return !destroyed && gameObject; } }
		public Transform transform { get { return gameObject.transform; } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public T GetComponent<T>() where T : Component { return gameObject.GetComponent<T>(); }

		// The world box of a unit cube on this transform.
		internal Bounds cubeBounds
		{
			get
			{
				Bounds b = new Bounds(transform.TransformPoint(new Vector3(-0.5f, -0.5f, -0.5f)), Vector3.zero);
				for (int i = 1; i < 8; i++)
					b.Encapsulate(transform.TransformPoint(new Vector3((i & 1) - 0.5f, (i >> 1 & 1) - 0.5f, (i >> 2 & 1) - 0.5f)));
				return b;
			}
		}
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool started;
		internal List<IEnumerator> routines = new List<IEnumerator>();
		/// <summary>
		/// Whatever the routine yields is ignored and it resumes on the next frame, so a
		/// WaitForSeconds does not wait as it would in Unity. The method also returns nothing,
		/// where Unity returns a Coroutine.
		/// </summary>
		public void StartCoroutine(IEnumerator routine)
		{
			if (routine.MoveNext())
				routines.Add(routine);
		}
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		public Quaternion localRotation = Quaternion.identity;
		public Vector3 localScale = new Vector3(1, 1, 1);
		Transform _parent;
		internal List<Transform> children = new List<Transform>();
		public Transform parent
		{
			get { return _parent; }
			// Keeps the local position, rotation and scale, so the world position changes; Unity's
			// setter keeps the world position instead.
			set
			{
				if (_parent != null) _parent.children.Remove(this);
				_parent = value;
				if (value != null) value.children.Add(this);
			}
		}
		public Vector3 position
		{
			get { return _parent != null ? _parent.TransformPoint(localPosition) : localPosition; }
			set { localPosition = _parent != null ? _parent.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return _parent != null ? _parent.rotation * localRotation : localRotation; }
			set { localRotation = _parent != null ? _parent.rotation.inverse * value : value; }
		}
		public Vector3 up { get { return rotation * Vector3.up; } }
		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 local = localPosition + localRotation * new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z);
			return _parent != null ? _parent.TransformPoint(local) : local;
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			if (_parent != null) p = _parent.InverseTransformPoint(p);
			p = localRotation.inverse * (p - localPosition);
			return new Vector3(p.x / localScale.x, p.y / localScale.y, p.z / localScale.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		/// <summary>
		/// Hands back the shared material itself, where Unity's getter gives a copy owned by this
		/// renderer, so a change here reaches every renderer sharing it.
		/// </summary>
		public Material material { get { return sharedMaterial; } set { sharedMaterial = value; } }
		public Bounds bounds { get { return cubeBounds; } }
	}

	public class MeshRenderer : Renderer { }

	public class Collider : Component
	{
		public Bounds bounds { get { return cubeBounds; } }
		public bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			Bounds b = bounds;
			float near = 0f, far = maxDistance;
			for (int i = 0; i < 3; i++)
			{
				float a = (b.min[i] - ray.origin[i]) / ray.direction[i], c = (b.max[i] - ray.origin[i]) / ray.direction[i];
				near = Math.Max(near, Math.Min(a, c));
				far = Math.Min(far, Math.Max(a, c));
			}
			hit = new RaycastHit { point = ray.origin + ray.direction * near };
			return near <= far;
		}
	}

	public class MeshCollider : Collider { }

	// A perspective camera with a 60 degree vertical field of view and the screen's aspect.
	public class Camera : Behaviour
	{
		static readonly float tan = (float)Math.Tan(Math.PI / 6);
		public static Camera main
		{
			get { return Player.scene.Where(g => g && g.tag == "MainCamera").Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null); }
		}
		public Vector3 ViewportToWorldPoint(Vector3 v)
		{
			float aspect = (float)Screen.width / Screen.height;
			return transform.position + transform.rotation * new Vector3((2 * v.x - 1) * tan * aspect * v.z, (2 * v.y - 1) * tan * v.z, v.z);
		}
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 l = transform.rotation.inverse * (p - transform.position);
			float aspect = (float)Screen.width / Screen.height;
			return new Vector3((l.x / (l.z * tan * aspect) + 1) * 0.5f * Screen.width, (l.y / (l.z * tan) + 1) * 0.5f * Screen.height, l.z);
		}
		public Ray ScreenPointToRay(Vector3 p)
		{
			Vector3 o = transform.position;
			return new Ray(o, ViewportToWorldPoint(new Vector3(p.x / Screen.width, p.y / Screen.height, 1)) - o);
		}
	}

	public class Material : Object
	{
		public Color color = Color.white;
		Dictionary<string, Vector4> vectors = new Dictionary<string, Vector4>();
		public Material(string shaderText) { }
		public void SetVector(string name, Vector4 v) { vectors[name] = v; }
		public Vector4 GetVector(string name) { return vectors[name]; }
	}

	public class Mesh : Object
	{
		public Vector3[] vertices;
		public int[] triangles;
	}

	public static class Graphics
	{
		public static Mesh lastMesh;
		public static Matrix4x4 lastMatrix;
		public static void DrawMesh(Mesh mesh, Matrix4x4 matrix, Material material, int layer) { lastMesh = mesh; lastMatrix = matrix; }
	}

	public enum AnimationBlendMode { Blend, Additive }

	public class AnimationState
	{
		public string name;
		public bool enabled;
		public float weight;
		public int layer;
		public AnimationBlendMode blendMode;
		public List<Transform> mixingTransforms = new List<Transform>();
		public void AddMixingTransform(Transform t) { mixingTransforms.Add(t); }
	}

	public class Animation : Behaviour
	{
		public Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		/// <summary>
		/// An unknown name creates a state here, where Unity returns null.
		/// </summary>
		public AnimationState this[string name]
		{
			get
			{
				if (!states.ContainsKey(name)) states[name] = new AnimationState { name = name };
				return states[name];
			}
		}
		/// <summary>
		/// Play and CrossFade switch the state fully on at once, ignoring fadeLength, and leave
		/// other states as they are. Unity fades CrossFade over fadeLength and by default stops
		/// other animations in the same layer.
		/// </summary>
		public void Play(string name) { Turn(name, true); }
		public void CrossFade(string name, float fadeLength) { Turn(name, true); }
		public void Stop(string name) { Turn(name, false); }
		void Turn(string name, bool on)
		{
			this[name].enabled = on;
			this[name].weight = on ? 1f : 0f;
		}
	}

	public struct Keyframe
	{
		public float time, value;
		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}

	// Linear between its keys and held at the ends.
	public class AnimationCurve
	{
		Keyframe[] keys;
		public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
		public float Evaluate(float t)
		{
			if (t <= keys[0].time) return keys[0].value;
			for (int i = 1; i < keys.Length; i++)
				if (t <= keys[i].time)
					return keys[i - 1].value + (keys[i].value - keys[i - 1].value) * (t - keys[i - 1].time) / (keys[i].time - keys[i - 1].time);
			return keys[keys.Length - 1].value;
		}
	}

	public class AudioClip : Object
	{
		public float length;
	}

	// No sound device: Play starts nothing.
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public void Play() { }
	}

	public class Texture2D : Object
	{
		public readonly int width, height;
		Color[] pixels;
		public Texture2D(int width, int height)
		{
			this.width = width;
			this.height = height;
			pixels = new Color[width * height];
		}
		public void SetPixel(int x, int y, Color c) { pixels[y * width + x] = c; }
		public void Apply() { }
	}

	public class Font : Object { }

	// Reads a file:// address at once; a readable PNG gives a texture of the size its header names.
	public class WWW
	{
		public Texture2D texture;
		public WWW(string url)
		{
			string path = url.Substring("file://".Length);
			if (!File.Exists(path)) return;
			byte[] b = File.ReadAllBytes(path);
			bool png = b.Length >= 24 && b[1] == 'P' && b[2] == 'N' && b[3] == 'G';
			texture = new Texture2D(png ? Big(b, 16) : 0, png ? Big(b, 20) : 0) { name = Path.GetFileName(path) };
		}
		public void Dispose() { }
		static int Big(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }
	}

	public static class Time
	{
		public static float time { get; internal set; }
		public static float deltaTime { get; internal set; }
		public static float smoothDeltaTime { get; internal set; }
	}

	public static class Input
	{
		internal static bool down;
		public static Vector3 mousePosition { get; internal set; }
		public static string inputString { get; internal set; } = "";
		public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
	}

	public enum ScreenOrientation { Portrait, LandscapeLeft }

	public static class Screen
	{
		public static int width = 960, height = 640;
		public static ScreenOrientation orientation;
	}

	public enum iPhoneGeneration { Unknown, iPhone3GS, iPhone4, iPodTouch4Gen, iPad1Gen, iPad2Gen }

	public static class iPhoneSettings
	{
		public static iPhoneGeneration generation;
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void DrawRay(Vector3 start, Vector3 dir) { }
		public static void DrawRay(Vector3 start, Vector3 dir, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	// Editor drawing: nothing is drawn.
	public static class Gizmos
	{
		public static Color color;
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public static class Application
	{
		public static bool isPlaying { get { return true; } }
	}

	public class ContextMenu : Attribute { public ContextMenu(string name) { } }
	public class ExecuteInEditMode : Attribute { }
	/// <summary>
	/// These attributes do nothing here: RequireComponent adds no component, where Unity's
	/// AddComponent adds the required one as well.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	// The host's side of the player loop: a new scene, taps, typed text and frames.
	public static class Player
	{
		internal static List<GameObject> scene = new List<GameObject>();
		internal static List<(Object obj, float at)> doomed = new List<(Object, float)>();

		public static void NewScene()
		{
			scene.Clear();
			doomed.Clear();
			GUI.controls.Clear();
			GUI.focus = null;
			Time.time = 0f;
		}

		// x and y in pixels from the top left, as GUI rects are measured.
		public static void Tap(float x, float y)
		{
			Input.down = true;
			Input.mousePosition = new Vector3(x, Screen.height - y, 0);
		}

		public static void Type(string text) { Input.inputString = text; }

		public static void Frame(float deltaTime)
		{
			Time.deltaTime = Time.smoothDeltaTime = deltaTime;
			Time.time += deltaTime;
			List<MonoBehaviour> all = scene.Where(g => g).SelectMany(g => g.components.OfType<MonoBehaviour>()).ToList();
			foreach (MonoBehaviour b in all)
				if (b.enabled && !b.started)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in all) if (Live(b)) Call(b, "Update");
			foreach (MonoBehaviour b in all) if (Live(b)) b.routines.RemoveAll(r => !r.MoveNext());
			foreach (MonoBehaviour b in all) if (Live(b)) Call(b, "LateUpdate");
			GUI.controls.Clear();
			foreach (MonoBehaviour b in all)
				if (Live(b))
				{
					GUILayout.Begin();
					// OnGUI runs once a frame after the layout reset; Unity calls it several times
					// a frame, once per GUI event.
					Call(b, "OnGUI");
				}
			foreach (var d in doomed.Where(d => d.at <= Time.time).ToList())
			{
				d.obj.destroyed = true;
				doomed.Remove(d);
			}
			scene.RemoveAll(g => !g);
			Input.down = false;
			Input.inputString = "";
		}

		static bool Live(MonoBehaviour b) { return b && b.enabled && b.started; }

		static void Call(MonoBehaviour b, string method)
		{
			MethodInfo m = b.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, System.Type.EmptyTypes);
			if (m != null) ((Action)m.CreateDelegate(typeof(Action), b))();
		}
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface ISocialPlatform { }
}
