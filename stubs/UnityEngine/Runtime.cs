// Stand-in for the game engine's services (UnityEngine): time, input, saved keys, log, application, screen,
// attributes, camera, audio, colliders, navigation, renderers and GUI labels.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class Time
	{
		public static float timeScale { get { return Engine.timeScale; } set { Engine.timeScale = value; } }
		public static float deltaTime { get { return Engine.Step * Engine.timeScale; } }
		public static float unscaledDeltaTime { get { return Engine.Step; } }
		public static float realtimeSinceStartup { get { return Engine.realTime; } }
	}

	public enum KeyCode { F1, U }

	// The host sets keys and the mouse; they take effect on the next frame.
	public static class Input
	{
		static readonly HashSet<KeyCode> next = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
		static Vector3 nextMouse, mouse;
		static bool nextPress, nextRelease, press, release;
		static Input() { Engine.Resetting += () => { next.Clear(); down.Clear(); nextMouse = mouse = Vector3.zero; nextPress = nextRelease = press = release = false; }; }

		public static void PressKey(KeyCode key) { next.Add(key); }
		public static void SetMouse(float x, float y, bool pressed, bool released)
		{
			nextMouse = new Vector3(x, y, 0);
			nextPress |= pressed;
			nextRelease |= released;
		}
		internal static void NextFrame()
		{
			down.Clear(); down.UnionWith(next); next.Clear();
			mouse = nextMouse; press = nextPress; release = nextRelease; nextPress = nextRelease = false;
		}
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static Vector3 mousePosition { get { return mouse; } }
		/// <summary>
		/// Only button 0 ever reads as pressed or released in this stub; Unity also reports buttons
		/// 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && press; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && release; }
	}

	// Saved keys, in memory.
	public static class PlayerPrefs
	{
		public static readonly SortedDictionary<string, object> Keys = new SortedDictionary<string, object>();
		static PlayerPrefs() { Engine.Resetting += Keys.Clear; }
		public static bool HasKey(string key) { return Keys.ContainsKey(key); }
		public static int GetInt(string key) { object v; return Keys.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static void SetInt(string key, int value) { Keys[key] = value; }
		public static string GetString(string key) { object v; return Keys.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetString(string key, string value) { Keys[key] = value; }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			Engine.Log.Add(message + "");
			Console.WriteLine(message);
		}
	}

	public static class Application
	{
		public static int loadedLevel { get { return Engine.level; } }
		public static void LoadLevel(string name) { Engine.Load(name, false); }
		/// <summary>
		/// Only logs the address in this stub; Unity opens it.
		/// </summary>
		public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }
		public static void Quit() { Debug.Log("Application.Quit"); Engine.Quit = true; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720, sleepTimeout;
		static Screen() { Engine.Resetting += () => { width = 1280; height = 720; }; }
	}

	public static class SleepTimeout { public const int NeverSleep = -1; }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	public class HideInInspector : Attribute { }
	public class SerializeField : Attribute { }
	/// <summary>
	/// The type is ignored, so AddComponent in this stub never adds the required component, unlike
	/// Unity.
	/// </summary>
	public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class Camera : Behaviour
	{
		public static Camera main { get { return Engine.Live<Camera>().FirstOrDefault(c => c.CompareTag("MainCamera")); } }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1;
		static AudioListener() { Engine.Resetting += () => volume = 1; }
	}

	public class AudioSource : Behaviour
	{
		/// <summary>
		/// Only logs "Sound" and the object's name in this stub; Unity plays the clip.
		/// </summary>
		public void Play() { Debug.Log("Sound " + name); }
	}

	// Each collider is a sphere of the given radius at its object's position.
	public class Collider : Behaviour
	{
		public bool isTrigger;
		public float radius = 0.5f;
	}
	public class MeshCollider : Collider { }

	// Walks its object straight toward the destination at its speed while it is enabled.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f;
		bool hasPath;
		Vector3 target;
		public Vector3 destination { get { return target; } set { target = value; hasPath = true; } }
		public bool SetDestination(Vector3 d) { destination = d; return true; }

		void Update()
		{
			Vector3 d = new Vector3(target.x - transform.position.x, 0, target.z - transform.position.z);
			if (!hasPath || d.magnitude < 0.01f) return;
			transform.rotation = Quaternion.LookRotation(d, Vector3.up);
			transform.position = Vector3.MoveTowards(transform.position, new Vector3(target.x, transform.position.y, target.z), speed * Time.deltaTime);
		}
	}

	public class Sprite : Object { public Sprite(string name) { this.name = name; } }
	public class Material : Object { public Material(string name) { this.name = name; } }
	public class MeshRenderer : Behaviour { public Material material; }

	public static class GUI
	{
		/// <summary>
		/// Records the text and ignores the position; Unity draws the label.
		/// </summary>
		public static void Label(Rect position, string text) { Engine.Labels.Add(text); }
	}
}
