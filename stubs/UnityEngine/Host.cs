// Part of the plain stand-in for the Unity 4 engine: Host, the program's side of the engine (frames, levels, resources, input, messages).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Host
	{
		public static List<string> Log = new List<string>();
		public static bool Quiet;
		public static bool QuitCalled;
		public static List<string> OpenedUrls = new List<string>();
		// Fired each frame after the Update calls, with Time.deltaTime (for tween runners).
		public static event Action<float> OnFrame;

		internal class Pending { public MonoBehaviour target; public string method; public double at; }
		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<Pending> invokes = new List<Pending>();
		internal static List<KeyValuePair<Object, double>> destroys = new List<KeyValuePair<Object, double>>();
		internal static Dictionary<string, Action> levels = new Dictionary<string, Action>();
		internal static Dictionary<string, Object> resources = new Dictionary<string, Object>();
		internal static bool inFrame;
		internal static double time;
		static string levelToLoad;

		public static void Frame(float deltaTime)
		{
			inFrame = true;
			try
			{
				Input.NextFrame();
				// fixedDeltaTime is set to this frame's deltaTime, and FixedUpdate below runs
				// exactly once per frame. Unity instead keeps a fixed timestep and may run
				// FixedUpdate zero or several times in one frame.
				Time.deltaTime = deltaTime; Time.fixedDeltaTime = deltaTime;
				time += deltaTime; Time.time = (float)time; Time.frameCount++;
				foreach (GameObject go in Scene()) foreach (Component c in go.comps.ToArray()) Sync(c);
				StartPass();
				Each("FixedUpdate");
				Physics.Step(deltaTime);
				RunCoroutines(1);
				StartPass();
				Each("Update");
				if (OnFrame != null) foreach (Action<float> a in OnFrame.GetInvocationList()) { try { a(deltaTime); } catch (Exception e) { LogException(e); } }
				foreach (Pending p in invokes.ToArray())
				{
					if (p.at > time + 1e-5 || !invokes.Contains(p)) continue;
					invokes.Remove(p);
					if (!p.target.destroyed) Call(p.target, p.method, null, true);
				}
				RunCoroutines(0);
				foreach (GameObject go in Scene()) foreach (Component c in go.comps.ToArray()) if (c is NavMeshAgent && c.live) ((NavMeshAgent)c).Tick(deltaTime);
				Each("LateUpdate");
				RunCoroutines(2);
				coroutines.RemoveAll(c => c.done);
				foreach (KeyValuePair<Object, double> d in destroys.ToArray())
					if (d.Value <= time + 1e-5) { destroys.Remove(d); DoDestroy(d.Key); }
				if (levelToLoad != null) { string l = levelToLoad; levelToLoad = null; inFrame = false; Load(l); }
			}
			finally { inFrame = false; }
		}
		public static void Frames(int count, float deltaTime) { for (int i = 0; i < count; i++) Frame(deltaTime); }

		public static void RegisterLevel(string name, Action build) { levels[name] = build; }
		public static void RegisterResource(string path, Object asset) { resources[path] = asset; }
		public static void Prefab(GameObject go) { go.asset = true; }

		public static void SetKey(KeyCode key, bool down) { if (down) Input.nextKeys.Add(key); else Input.nextKeys.Remove(key); }
		public static void SetMouse(Vector3 position, bool button0Down) { Input.nextMouse = position; Input.nextButton = button0Down; }
		public static void SetTouches(params Touch[] touches) { Input.nextTouches = touches ?? new Touch[0]; }
		public static void SetScreen(int width, int height) { Screen.width = width; Screen.height = height; }
		public static void SetPlatform(RuntimePlatform p) { Application.platform = p; }
		// Sends OnApplicationPause(paused) to every active script, as the device does when the app leaves or comes back.
		public static void ApplicationPause(bool paused) { foreach (GameObject go in Scene()) if (go.activeInHierarchy) Send(go, "OnApplicationPause", paused); }

		public static void Reset()
		{
			foreach (GameObject go in objects) { go.destroyed = true; foreach (Component c in go.comps) c.destroyed = true; }
			objects.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear(); levels.Clear(); resources.Clear();
			levelToLoad = null; time = 0; Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
			Log.Clear(); QuitCalled = false; OpenedUrls.Clear();
			Input.Clear(); Screen.width = 1280; Screen.height = 720;
			Application.platform = RuntimePlatform.Android; Application.loadedLevelName = "";
			Physics.Clear(); Random.Reset(); PlayerPrefs.Clear();
		}

		// ---- internals ----
		internal static bool IsAsset(GameObject go) { Transform t = go.transform; while (t.par != null) t = t.par; return t.gameObject.asset; }
		internal static List<GameObject> Scene() { return objects.FindAll(g => !g.destroyed && !IsAsset(g)); }

		internal static void LoadLevel(string name)
		{
			if (!levels.ContainsKey(name)) { Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings."); return; }
			if (inFrame) levelToLoad = name; else Load(name);
		}
		static void Load(string name)
		{
			foreach (GameObject go in Scene()) if (go.transform.par == null && !go.keep) DoDestroy(go);
			Application.loadedLevelName = name;
			levels[name]();
		}

		// Awake / OnEnable / OnDisable from the component's current active and enabled state.
		internal static void Sync(Component c)
		{
			GameObject go = c.go;
			if (c.destroyed || IsAsset(go)) return;
			MonoBehaviour mb = c as MonoBehaviour;
			if (!c.awoken)
			{
				if (!go.activeInHierarchy) return;
				c.awoken = true;
				if (mb != null) Call(mb, "Awake", null, true);
			}
			bool act = go.activeInHierarchy;
			bool want = act && !c.destroyed && (!(c is Behaviour) || ((Behaviour)c).on);
			if (want == c.live) return;
			c.live = want;
			if (mb == null) return;
			if (!act) mb.StopAllCoroutines();
			Call(mb, want ? "OnEnable" : "OnDisable", null, true);
		}
		internal static void SyncTree(GameObject go)
		{
			foreach (Component c in go.comps.ToArray()) Sync(c);
			foreach (Transform k in go.transform.kids.ToArray()) SyncTree(k.gameObject);
		}

		static void StartPass()
		{
			foreach (GameObject go in Scene())
				foreach (Component c in go.comps.ToArray())
					if (c.live && !c.started && c is MonoBehaviour) { c.started = true; Call((MonoBehaviour)c, "Start", null, true); }
		}
		static void Each(string message)
		{
			foreach (GameObject go in Scene())
				foreach (Component c in go.comps.ToArray())
					if (c.live && c.started && !c.destroyed && c is MonoBehaviour) Call((MonoBehaviour)c, message, null, true);
		}
		static void RunCoroutines(int kind)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || c.kind != kind || c.owner.destroyed) continue;
				if (kind == 0 && c.frame >= Time.frameCount) continue;
				c.Step();
			}
			if (kind == 0)
				foreach (Coroutine c in coroutines.ToArray())
					if (!c.done && c.kind == 3 && !c.owner.destroyed && c.frame < Time.frameCount && c.until <= time + 1e-5) c.Step();
		}

		internal static void DoDestroy(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null)
			{
				foreach (Transform k in go.transform.kids.ToArray()) DoDestroy(k.gameObject);
				foreach (Component c in go.comps.ToArray()) Kill(c);
				go.destroyed = true;
				if (go.transform.par != null) go.transform.par.kids.Remove(go.transform);
				objects.Remove(go);
			}
			else if (o is Transform) Debug.LogError("Destroying the transform component is not permitted. Destroy the GameObject instead.");
			else if (o is Component) { Kill((Component)o); ((Component)o).go.comps.Remove((Component)o); }
			else o.destroyed = true;
		}
		static void Kill(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (c.live && mb != null) Call(mb, "OnDisable", null, true);
			c.live = false;
			if (mb != null)
			{
				mb.StopAllCoroutines();
				invokes.RemoveAll(p => p.target == (object)mb);
			}
			c.destroyed = true;
		}

		// Messages by name: public or private, declared in the class or its bases, with 0 or 1 parameter.
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methods = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static MethodInfo Find(Type type, string name)
		{
			Dictionary<string, MethodInfo> byName;
			if (!methods.TryGetValue(type, out byName)) methods[type] = byName = new Dictionary<string, MethodInfo>();
			MethodInfo m;
			if (byName.TryGetValue(name, out m)) return m;
			for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == name && mi.GetParameters().Length <= 1 && (m == null || mi.GetParameters().Length < m.GetParameters().Length)) m = mi;
			return byName[name] = m;
		}
		// Calls the message on one script; an IEnumerator result runs as a coroutine (unless the caller wants it back).
		internal static object Call(MonoBehaviour mb, string name, object arg, bool startRoutine)
		{
			MethodInfo m = Find(mb.GetType(), name);
			if (m == null) return null;
			return Invoke(mb, m, arg, startRoutine || name == "Start");
		}
		static object Invoke(MonoBehaviour mb, MethodInfo m, object arg, bool startRoutine)
		{
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				if (arg == null && pt.IsValueType) arg = Activator.CreateInstance(pt);
				if (arg != null && !pt.IsInstanceOfType(arg)) { Debug.LogError("Failed to call function " + m.Name + " of class " + mb.GetType().Name + ": wrong parameter type"); return null; }
				args = new[] { arg };
			}
			object result;
			try { result = m.Invoke(mb, args); }
			catch (TargetInvocationException e) { LogException(e.InnerException); return null; }
			if (startRoutine && result is IEnumerator) { mb.Run((IEnumerator)result, m.Name); return null; }
			return result;
		}
		// SendMessage to every script of one object; returns the count of receivers.
		internal static int Send(GameObject go, string name, object arg)
		{
			int n = 0;
			foreach (Component c in go.comps.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null || mb.destroyed) continue;
				MethodInfo m = Find(mb.GetType(), name);
				if (m == null) continue;
				n++;
				Invoke(mb, m, arg, true);
			}
			return n;
		}
		internal static void LogException(Exception e) { Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	}
}
