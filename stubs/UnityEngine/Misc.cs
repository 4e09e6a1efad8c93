// Part of the plain stand-in for the Unity 4 engine: input, screen, time, application, resources, PlayerPrefs, Debug, and plain state holders
// (audio, text, renderers, particles, Animator, NavMeshAgent, Camera, attributes, Social sign-in).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27, Space = 32, A = 97, D = 100, P = 112, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position, deltaPosition;
		public TouchPhase phase;
		public Touch(int fingerId, Vector2 position, TouchPhase phase) : this(fingerId, position, phase, Vector2.zero) { }
		public Touch(int fingerId, Vector2 position, TouchPhase phase, Vector2 deltaPosition)
		{
			this.fingerId = fingerId; this.position = position; this.phase = phase; this.deltaPosition = deltaPosition;
		}
	}

	public static class Input
	{
		internal static HashSet<KeyCode> nextKeys = new HashSet<KeyCode>(), keys = new HashSet<KeyCode>(), lastKeys = new HashSet<KeyCode>();
		internal static Vector3 nextMouse;
		internal static bool nextButton, button, lastButton;
		internal static Touch[] nextTouches = new Touch[0], cur = new Touch[0];
		internal static void Clear()
		{
			nextKeys.Clear(); keys.Clear(); lastKeys.Clear(); nextMouse = mousePosition = Vector3.zero;
			nextButton = button = lastButton = false; nextTouches = cur = new Touch[0];
		}
		// Takes the host's input for this frame; a touch that began or moved stays as stationary, an ended one goes away.
		internal static void NextFrame()
		{
			lastKeys = keys; keys = new HashSet<KeyCode>(nextKeys);
			lastButton = button; button = nextButton; mousePosition = nextMouse;
			cur = nextTouches;
			List<Touch> keep = new List<Touch>();
			foreach (Touch t in cur)
				if (t.phase != TouchPhase.Ended && t.phase != TouchPhase.Canceled) { Touch s = t; s.phase = TouchPhase.Stationary; s.deltaPosition = Vector2.zero; keep.Add(s); }
			nextTouches = keep.ToArray();
		}
		public static bool GetKey(KeyCode k) { return keys.Contains(k); }
		public static bool GetKeyDown(KeyCode k) { return keys.Contains(k) && !lastKeys.Contains(k); }
		public static bool GetKeyUp(KeyCode k) { return !keys.Contains(k) && lastKeys.Contains(k); }
		public static Vector3 mousePosition { get; private set; }
		/// <summary>
		/// Only button 0 is tracked, so any other button number gives false in this stub and in
		/// GetMouseButtonUp below. Unity also reports buttons 1 and 2.
		/// </summary>
		public static bool GetMouseButtonDown(int b) { return b == 0 && button && !lastButton; }
		public static bool GetMouseButtonUp(int b) { return b == 0 && !button && lastButton; }
		public static int touchCount { get { return cur.Length; } }
		public static Touch GetTouch(int index) { return cur[index]; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
	}

	public static class Time
	{
		public static float time, deltaTime, fixedDeltaTime = 0.02f;
		public static int frameCount;
	}

	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, IPhonePlayer = 8, Android = 11 }
	public static class Application
	{
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static string loadedLevelName = "";
		public static void LoadLevel(string name) { Host.LoadLevel(name); }
		/// <summary>
		/// Quit only sets QuitCalled and writes a log line, while the Unity player closes the
		/// application.
		/// </summary>
		public static void Quit() { Host.QuitCalled = true; Debug.Log("Application.Quit"); }
		/// <summary>
		/// The URL is only recorded and logged, whereas Unity hands it to the system to open.
		/// </summary>
		public static void OpenURL(string url) { Host.OpenedUrls.Add(url); Debug.Log("Application.OpenURL " + url); }
	}

	public static class Resources
	{
		public static Object Load(string path) { Object o; return Host.resources.TryGetValue(path, out o) && o ? o : null; }
	}

	// Kept in memory and, at each Save, in a file (PLAYERPREFS_PATH, default playerprefs.txt): one "key<TAB>type<TAB>value" line each.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> prefs;
		static string Path { get { return Environment.GetEnvironmentVariable("PLAYERPREFS_PATH") ?? "playerprefs.txt"; } }
		static string Esc(string s) { return Uri.EscapeDataString(s); }
		static string Unesc(string s) { return Uri.UnescapeDataString(s); }
		static Dictionary<string, object> P
		{
			get
			{
				if (prefs != null) return prefs;
				prefs = new Dictionary<string, object>();
				if (File.Exists(Path))
					foreach (string line in File.ReadAllLines(Path))
					{
						string[] f = line.Split('\t');
						if (f.Length != 3) continue;
						string v = Unesc(f[2]);
						prefs[Unesc(f[0])] = f[1] == "i" ? int.Parse(v, CultureInfo.InvariantCulture) : f[1] == "f" ? (object)float.Parse(v, CultureInfo.InvariantCulture) : v;
					}
				return prefs;
			}
		}
		internal static void Clear() { if (File.Exists(Path)) File.Delete(Path); prefs = null; }
		public static void Save()
		{
			StringBuilder b = new StringBuilder();
			foreach (KeyValuePair<string, object> p in P)
				b.Append(Esc(p.Key)).Append('\t').Append(p.Value is int ? "i" : p.Value is float ? "f" : "s").Append('\t')
					.Append(Esc(p.Value is float ? ((float)p.Value).ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(p.Value, CultureInfo.InvariantCulture))).Append('\n');
			File.WriteAllText(Path, b.ToString());
		}
		static void Set(string key, object v) { P[key] = v; }
		static T Get<T>(string key, T dflt) { object v; return P.TryGetValue(key, out v) && v is T ? (T)v : dflt; }
		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetFloat(string key, float value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, defaultValue); }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, defaultValue); }
		public static string GetString(string key, string defaultValue = "") { return Get(key, defaultValue); }
	}

	public static class Debug
	{
		static void Write(string line) { Host.Log.Add(line); if (!Host.Quiet) Console.WriteLine(line); }
		public static void Log(object message) { Write(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Write("ERROR: " + message); }
		/// <summary>
		/// DrawLine only writes a line to the log, whereas Unity draws the segment in the Scene
		/// view.
		/// </summary>
		public static void DrawLine(Vector3 start, Vector3 end) { Write("DrawLine " + start + " " + end); }
	}

	public class AudioClip : Object { }
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool isPlaying { get; private set; }
		/// <summary>
		/// isPlaying stays true until Stop is called, whereas in Unity it turns false by itself
		/// once the clip finishes.
		/// </summary>
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip c) { PlayOneShot(c, 1f); }
		/// <summary>
		/// PlayOneShot plays nothing and leaves isPlaying unchanged, whereas Unity plays the clip
		/// at the given volume scale.
		/// </summary>
		public void PlayOneShot(AudioClip c, float volumeScale) { }
	}

	public class TextMesh : Component { public string text = ""; }

	public class Material : Object
	{
		public Color color = Color.white;
	}
	public class Renderer : Component
	{
		public bool enabled = true;
		Material[] mats = { new Material() };
		[NonSerialized] bool own;
		// Like Unity, a renderer's materials are its own copies once asked for.
		public Material[] materials
		{
			get { if (!own) { own = true; mats = Array.ConvertAll(mats, m => (Material)Instantiate(m)); } return mats; }
			set { mats = value; own = true; }
		}
	}
	public class MeshRenderer : Renderer { }

	public class ParticleEmitter : Component { public bool emit = true; }
	public class ParticleAnimator : Component { public bool autodestruct; }
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	// Records what the scripts ask of the animation state machine.
	public class Animator : Behaviour
	{
		public List<string> triggers = new List<string>();
		public Dictionary<string, object> parameters = new Dictionary<string, object>();
		public void SetTrigger(string name) { triggers.Add(name); }
		public void SetInteger(string name, int value) { parameters[name] = value; }
	}

	public struct NavMeshHit { public Vector3 position, normal; public float distance; public bool hit; }
	public static class NavMesh
	{
		public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
		{
			// Every query succeeds at the source point itself, ignoring maxDistance and areaMask.
			// Unity searches the baked NavMesh and returns false when no point lies within
			// maxDistance.
			hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, hit = true };
			return true;
		}
	}
	// Walks its object straight (on its own height) toward the destination, facing the way it goes.
	public class NavMeshAgent : Behaviour
	{
		public float speed = 3.5f, stoppingDistance;
		float offset;
		bool has;
		Vector3 dest;
		public float baseOffset { get { return offset; } set { transform.position += Vector3.up * (value - offset); offset = value; } }
		public Vector3 destination { get { return has ? dest : transform.position; } set { SetDestination(value); } }
		public bool SetDestination(Vector3 target) { dest = target; has = true; return true; }
		/// <summary>
		/// This is the straight, flat distance to the destination, whereas Unity's
		/// remainingDistance is measured along the agent's path.
		/// </summary>
		public float remainingDistance { get { return has ? Flat(dest - transform.position).magnitude : 0f; } }
		static Vector3 Flat(Vector3 v) { return new Vector3(v.x, 0, v.z); }
		internal void Tick(float dt)
		{
			if (!has) return;
			Vector3 d = Flat(dest - transform.position);
			float step = Mathf.Min(speed * dt, d.magnitude - stoppingDistance);
			if (step <= 0) return;
			transform.position += d.normalized * step;
			transform.rotation = Quaternion.LookRotation(d);
		}
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f, nearClipPlane = 0.3f, farClipPlane = 1000f;
		public float aspect { get { return (float)Screen.width / Screen.height; } }
		public static Camera main
		{
			get
			{
				foreach (GameObject go in Host.Scene())
					if (go.tag == "MainCamera" && go.activeInHierarchy) { Camera c = go.GetComponent<Camera>(); if (c != null && c.enabled) return c; }
				return null;
			}
		}
		// Plain perspective projection onto the screen: pixels and the depth along the view.
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Transform t = transform;
			Vector3 d = p - t.position;
			float x = Vector3.Dot(d, t.right), y = Vector3.Dot(d, t.up), z = Vector3.Dot(d, t.forward);
			float tv = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad), th = tv * aspect;
			return new Vector3((x / (z * th) * 0.5f + 0.5f) * Screen.width, (y / (z * tv) * 0.5f + 0.5f) * Screen.height, z);
		}
	}

	[AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }

	// Sign-in stand-in: the local user is signed in; the achievements list is empty.
	public static class Social
	{
		class LocalUser : ILocalUser
		{
			public bool authenticated { get; private set; }
			public void Authenticate(Action<bool> callback) { authenticated = true; if (callback != null) callback(true); }
		}
		static readonly ILocalUser user = new LocalUser();
		public static ILocalUser localUser { get { return user; } }
		public static void LoadAchievements(Action<IAchievement[]> callback) { if (callback != null) callback(new IAchievement[0]); }
	}
}

namespace UnityEngine.SocialPlatforms
{
	public interface IAchievement { string id { get; set; } double percentCompleted { get; set; } bool completed { get; } }
	public interface ILocalUser { void Authenticate(Action<bool> callback); bool authenticated { get; } }
}
