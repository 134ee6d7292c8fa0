// Stand-in for the Unity engine's services (time, input, camera, physics picking, screen,
// application and scene loading, resources, PlayerPrefs, text, sprite, renderer and audio
// components): state only, no rendering, physics or sound.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		internal static double now, realNow;
		public static float time { get { return (float)now; } }
		public static float deltaTime { get; internal set; }
		public static float unscaledDeltaTime { get; internal set; }
		public static float timeScale { get; set; } = 1f;
		public static float realtimeSinceStartup { get { return (float)realNow; } }
		public static int frameCount { get; internal set; }
	}

	public enum KeyCode { None, Escape }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public TouchPhase phase;
	}

	public static class Input
	{
		internal static KeyCode keyDown;
		internal static bool mouseUp;
		internal static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition { get; internal set; }
		public static bool GetKeyDown(KeyCode key) { return key != KeyCode.None && keyDown == key; }
		/// <summary>
		/// Only button 0 can read true here; Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static int touchCount { get { return touches.Length; } }
		public static Touch GetTouch(int index) { return touches[index]; }
	}

	public struct Ray
	{
		public Vector3 origin, direction;
		public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
	}

	public class Collider : Component { }

	public struct RaycastHit
	{
		public Collider collider;
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics
	{
		// The host's pointer is over one object at a time; a ray from the pointer hits it.
		public static bool Raycast(Ray ray, out RaycastHit hit) { return Raycast(ray, out hit, float.PositiveInfinity); }
		/// <summary>
		/// maxDistance is ignored here, and a Collider is added to the target if it has none; Unity
		/// hits only existing colliders within range.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance)
		{
			hit = new RaycastHit();
			GameObject target = Host.pointerTarget;
			if (target == null || !target.activeInHierarchy) return false;
			hit.collider = target.GetComponent<Collider>() ?? target.AddComponent<Collider>();
			return true;
		}
	}

	public class Camera : Behaviour
	{
		static Camera mainCamera;
		/// <summary>
		/// Creates a camera on first use; Unity instead returns the enabled camera tagged
		/// MainCamera, or null.
		/// </summary>
		public static Camera main { get { return mainCamera ?? (mainCamera = new Camera()); } }
		public Vector3 ScreenToViewportPoint(Vector3 p) { return new Vector3(p.x / Screen.width, p.y / Screen.height, p.z); }
		/// <summary>
		/// Gives a ray from the pixel position along +z; Unity casts from the camera through that
		/// point in world space.
		/// </summary>
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, 0f), Vector3.forward); }
	}

	public static class Screen
	{
		public static int width { get; internal set; } = 1280;
		public static int height { get; internal set; } = 720;
		public static int sleepTimeout { get; set; }
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public enum ThreadPriority { Low, BelowNormal, Normal, High }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public class AsyncOperation : YieldInstruction
	{
		internal string sceneName;
		public bool isDone { get; internal set; }
	}

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		public static ThreadPriority backgroundLoadingPriority { get; set; } = ThreadPriority.BelowNormal;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		// The scene is built at the start of the next frame; isDone is true from then on.
		public static AsyncOperation LoadLevelAsync(string sceneName)
		{
			if (!Host.scenes.ContainsKey(sceneName)) throw new ArgumentException("Scene '" + sceneName + "' is not registered with the host.");
			AsyncOperation op = new AsyncOperation { sceneName = sceneName };
			Host.loads.Add(op);
			return op;
		}
	}

	public class TextAsset : Object
	{
		public string text { get; private set; }
		public TextAsset(string text) { this.text = text; }
	}

	public static class Resources
	{
		// A prefab registered by the host, else the text file Resources/PATH.txt beside the assembly.
		public static Object Load(string path)
		{
			Object prefab;
			if (Host.prefabs.TryGetValue(path, out prefab)) return prefab;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) } : null;
		}
	}

	public static class PlayerPrefs
	{
		/// <summary>
		/// Values live only in this dictionary while the process runs, and Save does nothing; Unity
		/// keeps PlayerPrefs on disk across runs.
		/// </summary>
		static Dictionary<string, object> values = new Dictionary<string, object>();
		static T Get<T>(string key, T defaultValue) { object v; return values.TryGetValue(key, out v) && v is T ? (T)v : defaultValue; }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
		public static void SetInt(string key, int value) { values[key] = value; }
		public static void SetFloat(string key, float value) { values[key] = value; }
		public static void SetString(string key, string value) { values[key] = value; }
		public static void DeleteAll() { values.Clear(); }
		public static void Save() { }
	}

	public static class Shader
	{
		public static void WarmupAllShaders() { }
	}

	public class Sprite : Object { }
	public class AudioClip : Object { }
	public class Material : Object
	{
		public Color color = Color.white;
	}

	public class TextMesh : Component
	{
		public string text = "";
		public Color color = Color.white;
	}

	public class Renderer : Component
	{
		Material ownMaterial;
		public Material material { get { return ownMaterial ?? (ownMaterial = new Material()); } set { ownMaterial = value; } }
		internal override Component CloneFor(GameObject target)
		{
			Renderer r = (Renderer)base.CloneFor(target);
			if (ownMaterial != null) r.ownMaterial = new Material { color = ownMaterial.color };
			return r;
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class AudioSource : Behaviour
	{
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying only ever turns true here, never back; in Unity it clears when playback stops.
		/// </summary>
		public void Play() { isPlaying = true; }
	}
}

namespace UnityEngine.UI { }
namespace UnityEngine.SocialPlatforms { }
