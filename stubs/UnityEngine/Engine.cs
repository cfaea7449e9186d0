// Stand-in for the Unity engine's player loop (UnityEngine): Engine runs one frame at a time for
// the host program, with Time, Application (scene loads), coroutines, Invoke, Input, Screen,
// PlayerPrefs and Debug. Nothing is rendered.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
		static readonly List<(MonoBehaviour owner, string method, double due)> invokes = new List<(MonoBehaviour, string, double)>();
		static readonly List<Routine> routines = new List<Routine>();
		internal static readonly List<AsyncOperation> loads = new List<AsyncOperation>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static double clock;
		static int frameCount, pendingScene = -1;
		public static bool quitRequested;
		/// <summary>Exceptions thrown by the scripts' messages; the frame goes on, as in Unity.</summary>
		public static readonly List<Exception> errors = new List<Exception>();

		class Routine { public MonoBehaviour owner; public string name; public IEnumerator body; public double resumeAt; public int minFrame; public AsyncOperation op; }

		static Engine() { CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture; }

		public static IReadOnlyList<GameObject> sceneObjects => objects;
		public static int sceneCount => scenes.Count;
		public static void AddScene(string name, Action build) => scenes.Add((name, build));
		public static int SceneIndex(string name) => scenes.FindIndex(s => s.name == name);

		/// <summary>A fresh engine: no scenes, objects, timers, input or saved values.</summary>
		public static void Reset()
		{
			CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			foreach (var o in objects) o.destroyed = true;
			objects.Clear(); scenes.Clear(); invokes.Clear(); routines.Clear(); loads.Clear(); errors.Clear();
			Physics.contacts.Clear();
			clock = 0; frameCount = 0; pendingScene = -1; quitRequested = false;
			Time.timeScale = 1; Time.timeSinceLevelLoad = Time.deltaTime = 0;
			Application.loadedLevel = -1; Application.loadedLevelName = null;
			AudioListener.volume = 1;
			Input.EndFrame();
			PlayerPrefs.DeleteAll(); PlayerPrefs.path = null;
			EventSystems.EventSystem.current = null;
			GUI.drawn.Clear();
		}

		internal static void Register(GameObject go) => objects.Add(go);

		/// <summary>The object and everything below it.</summary>
		static List<GameObject> Subtree(GameObject go) => objects.Where(o => o == go || IsChildOf(o.transform, go.transform)).ToList();

		internal static void Destroy(GameObject go)
		{
			foreach (var o in Subtree(go))
			{
				o.destroyed = true;
				objects.Remove(o);
			}
		}
		static bool IsChildOf(Transform t, Transform root) { for (t = t.parent; t != null; t = t.parent) if (t == root) return true; return false; }

		/// <summary>Destroys the scene's objects and builds scene <paramref name="index"/> at once.</summary>
		public static void LoadScene(int index)
		{
			foreach (var o in objects) o.destroyed = true;
			objects.Clear(); invokes.Clear(); routines.Clear(); Physics.contacts.Clear();
			Application.loadedLevel = index;
			Application.loadedLevelName = scenes[index].name;
			Time.timeSinceLevelLoad = 0;
			scenes[index].build();
		}

		internal static void RequestLoad(int index) => pendingScene = index;

		static IEnumerable<MonoBehaviour> Live(bool enabledOnly = true) =>
			objects.ToList().SelectMany(o => o.behaviours.ToList()).Where(b => b.gameObject.activeInHierarchy && (!enabledOnly || b.enabled));

		static void Each(string message) { foreach (var b in Live()) Call(b, message, null); }

		/// <summary>One frame of 1/60 s, in Unity's order of messages.</summary>
		public static void Step()
		{
			frameCount++;
			// Every frame lasts exactly 1/60 s times the time scale; Unity measures the real time
			// between frames instead.
			Time.deltaTime = FrameTime * Time.timeScale;
			clock += Time.deltaTime;
			Time.timeSinceLevelLoad += Time.deltaTime;
			foreach (var b in Live(false)) if (!b.awoken) { b.awoken = true; Call(b, "Awake", null); }
			foreach (var b in Live()) if (!b.enableSent) { b.enableSent = true; Call(b, "OnEnable", null); }
			foreach (var b in Live()) if (!b.started) { b.started = true; Call(b, "Start", null); }
			if (Time.timeScale > 0)
			{
				// FixedUpdate and physics run once each frame here, while Unity runs them on their
				// own fixed step, which can be zero or several times in a frame.
				Each("FixedUpdate");
				Physics.Step();
			}
			Each("Update");
			RunInvokes();
			RunRoutines();
			Each("LateUpdate");
			GUI.drawn.Clear();
			Each("OnGUI");
			foreach (var op in loads.ToList())
			{
				// A load goes up 0.05 a frame and finishes after 20 frames, whatever the scene; in
				// Unity the progress follows the actual loading.
				op.progress = Math.Min(1f, op.progress + 0.05f);
				if (op.progress >= 1f) { op.isDone = true; loads.Remove(op); pendingScene = op.sceneIndex; }
			}
			if (pendingScene >= 0) { int s = pendingScene; pendingScene = -1; LoadScene(s); }
			Input.EndFrame();
		}

		internal static void ActiveChanged(GameObject go)
		{
			foreach (var o in Subtree(go))
				foreach (var b in o.behaviours.ToList()) EnabledChanged(b);
		}

		internal static void EnabledChanged(MonoBehaviour b)
		{
			bool on = b.enabled && b.gameObject.activeInHierarchy;
			if (!b.awoken || on == b.enableSent) return;
			b.enableSent = on;
			Call(b, on ? "OnEnable" : "OnDisable", null);
		}

		/// <summary>Calls a script's message by name, with <paramref name="arg"/> where it takes one parameter.</summary>
		public static object Call(MonoBehaviour b, string name, object arg)
		{
			var key = (b.GetType(), name);
			if (!methods.TryGetValue(key, out var m))
				methods[key] = m = b.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).FirstOrDefault(x => x.Name == name);
			if (m == null) return null;
			try { return m.Invoke(b, m.GetParameters().Length == 1 ? new[] { arg } : null); }
			catch (TargetInvocationException e)
			{
				errors.Add(e.InnerException);
				Console.WriteLine($"error: {e.InnerException.GetType().Name} in {b.GetType().Name}.{name}: {e.InnerException.Message}");
				return null;
			}
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time) => invokes.Add((owner, method, clock + time));
		internal static void CancelInvoke(MonoBehaviour owner, string method) => invokes.RemoveAll(i => i.owner == owner && i.method == method);

		static void RunInvokes()
		{
			foreach (var i in invokes.Where(i => i.due <= clock).OrderBy(i => i.due).ToList())
			{
				if (!invokes.Remove(i) || i.owner.gameObject.destroyed) continue;
				Call(i.owner, i.method, null);
			}
		}

		internal static void StartCoroutine(MonoBehaviour owner, string name, IEnumerator body)
		{
			if (body == null) return;
			var r = new Routine { owner = owner, name = name, body = body };
			if (Advance(r)) routines.Add(r);
		}
		internal static void StopCoroutine(MonoBehaviour owner, string name) => routines.RemoveAll(r => r.owner == owner && r.name == name);

		static bool Advance(Routine r)
		{
			try { if (!r.body.MoveNext()) return false; }
			catch (Exception e) { errors.Add(e); Console.WriteLine($"error: {e.GetType().Name} in {r.owner.GetType().Name} coroutine: {e.Message}"); return false; }
			r.minFrame = frameCount + 1;
			r.resumeAt = r.body.Current is WaitForSeconds w ? clock + w.seconds : 0;
			r.op = r.body.Current as AsyncOperation;
			return true;
		}

		static void RunRoutines()
		{
			foreach (var r in routines.ToList())
			{
				if (!routines.Contains(r)) continue;
				if (!r.owner.gameObject.activeInHierarchy) { routines.Remove(r); continue; }
				if (frameCount < r.minFrame || clock < r.resumeAt || (r.op != null && !r.op.isDone)) continue;
				if (!Advance(r)) routines.Remove(r);
			}
		}
	}

	public static class Time
	{
		public static float deltaTime { get; internal set; }
		public static float timeSinceLevelLoad { get; internal set; }
		public static float timeScale = 1;
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; } = -1;
		public static string loadedLevelName { get; internal set; }
		public static void LoadLevel(int index) => Engine.RequestLoad(index);
		public static void LoadLevel(string name) { int i = Find(name); if (i >= 0) Engine.RequestLoad(i); }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			var op = new AsyncOperation { sceneIndex = Find(name) };
			if (op.sceneIndex >= 0) Engine.loads.Add(op);
			return op;
		}
		static int Find(string name)
		{
			int i = Engine.SceneIndex(name);
			if (i < 0) Debug.Log($"error: scene '{name}' couldn't be loaded: it is not in the build");
			return i;
		}
		public static void Quit() => Engine.quitRequested = true;
	}

	public class YieldInstruction { }
	public class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}
	public class AsyncOperation : YieldInstruction
	{
		internal int sceneIndex;
		public float progress { get; internal set; }
		public bool isDone { get; internal set; }
	}

	public static class Debug
	{
		public static void Log(object message) => Console.WriteLine(message);
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
	}

	public static class Screen
	{
		/// <summary>
		/// A fixed 1280 by 720, where Unity reports the real screen size.
		/// </summary>
		public static int width => 1280;
		public static int height => 720;
		public static int sleepTimeout;
	}
	public static class SleepTimeout { public const int NeverSleep = -1; }
	public enum AndroidActivityIndicatorStyle { DontShow = -1, Large = 0 }
	public static class Handheld
	{
		/// <summary>
		/// These do nothing here; on a handheld device Unity shows or hides the system's activity
		/// indicator.
		/// </summary>
		public static void SetActivityIndicatorStyle(AndroidActivityIndicatorStyle style) { }
		public static void StartActivityIndicator() { }
		public static void StopActivityIndicator() { }
	}

	public enum KeyCode { Escape, LeftArrow, RightArrow }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}
	public class Gyroscope { public bool enabled; }

	public static class Input
	{
		static HashSet<KeyCode> down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static Touch[] frameTouches = new Touch[0];
		public static Gyroscope gyro { get; } = new Gyroscope();
		public static bool GetKeyDown(KeyCode key) => down.Contains(key);
		public static bool GetKeyUp(KeyCode key) => up.Contains(key);
		public static int touchCount => frameTouches.Length;
		public static Touch[] touches => frameTouches;
		public static Touch GetTouch(int index) => frameTouches[index];

		/// <summary>The host's side: keys that go down and up, and the touches, of the next frame.</summary>
		public static void SetNextFrame(IEnumerable<KeyCode> keysDown, IEnumerable<KeyCode> keysUp, Touch[] frame)
		{
			down = new HashSet<KeyCode>(keysDown ?? new KeyCode[0]);
			up = new HashSet<KeyCode>(keysUp ?? new KeyCode[0]);
			frameTouches = frame ?? new Touch[0];
		}
		internal static void EndFrame() => SetNextFrame(null, null, null);
	}

	/// <summary>Saved values, in memory and in the file <see cref="path"/> (Save writes it, Load reads it).</summary>
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> values = new SortedDictionary<string, object>(StringComparer.Ordinal);
		public static string path;
		public static IEnumerable<KeyValuePair<string, object>> all => values;

		public static int GetInt(string key, int defaultValue = 0) => values.TryGetValue(key, out var v) && v is int i ? i : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0) => values.TryGetValue(key, out var v) && v is float f ? f : defaultValue;
		public static string GetString(string key, string defaultValue = "") => values.TryGetValue(key, out var v) && v is string s ? s : defaultValue;
		public static void SetInt(string key, int value) => values[key] = value;
		public static void SetFloat(string key, float value) => values[key] = value;
		public static void SetString(string key, string value) => values[key] = value;
		public static bool HasKey(string key) => values.ContainsKey(key);
		public static void DeleteAll() => values.Clear();

		public static void Save()
		{
			if (path == null) return;
			File.WriteAllLines(path, values.Select(kv => $"{kv.Key}\t{kv.Value.GetType().Name}\t{Convert.ToString(kv.Value, CultureInfo.InvariantCulture)}"));
		}

		public static void Load(string file)
		{
			path = file;
			if (!File.Exists(file)) return;
			foreach (var parts in File.ReadAllLines(file).Select(l => l.Split('\t')).Where(p => p.Length == 3))
				values[parts[0]] = parts[1] == "Int32" ? int.Parse(parts[2], CultureInfo.InvariantCulture)
					: parts[1] == "Single" ? float.Parse(parts[2], CultureInfo.InvariantCulture) : (object)parts[2];
		}
	}
}
