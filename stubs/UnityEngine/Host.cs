// Stand-in for the Unity engine's player loop and platform services (scenes, Time, Input, Screen, Application, PlayerPrefs, Debug); EngineHost is the host's handle on it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum RuntimeInitializeLoadType { AfterSceneLoad }
	[AttributeUsage(AttributeTargets.Method)]
	public partial class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { }
	}

	public static partial class EngineHost
	{
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Component> _components = new List<Component>();
		internal static readonly List<Coroutine> _routines = new List<Coroutine>();
		internal static readonly List<MonoBehaviour> _pendingWake = new List<MonoBehaviour>();
		internal static readonly List<string> _shots = new List<string>();
		static readonly Dictionary<string, Action> _scenes = new Dictionary<string, Action>();
		static readonly Dictionary<(Type, string), MethodInfo> _messages = new Dictionary<(Type, string), MethodInfo>();
		internal static bool _inTick, _building, _inEof;
		internal static int _frame;
		internal static string _activeScene = string.Empty, _pendingScene;
		static bool _initRan, _clickNext;
		static readonly HashSet<KeyCode> _keysNext = new HashSet<KeyCode>();
		static string _resources, _streaming, _save;

		// Default: src/Resources and src/StreamingAssets of the first folder above the program or the current directory that has src/Resources.
		public static string ResourcesPath => _resources ??= FindSrc("Resources");
		public static string StreamingAssetsPath => _streaming ??= FindSrc("StreamingAssets");
		// Default: $GAME_SAVE_DIR, else <temp>/game_save.
		public static string PersistentDataPath
		{
			get => _save ??= string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GAME_SAVE_DIR")) ? Path.Combine(Path.GetTempPath(), "game_save") : Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
			set => _save = value;
		}
		public static bool QuitRequested;
		public static string LastOpenedURL;
		public static event Action<string> SceneLoaded;
		// The game's log lines (Debug.*), its errors and exceptions, and the names of the clips played. EchoLog prints every log line to stderr (errors always).
		public static readonly List<string> Log = new List<string>(), Errors = new List<string>(), PlayedClips = new List<string>();
		public static bool EchoLog;

		static string FindSrc(string sub)
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return Path.Combine(d.FullName, "src", sub);
			return Path.Combine(Directory.GetCurrentDirectory(), "src", sub);
		}

		public static void RegisterScene(string name, Action build) => _scenes[name] = build;
		public static IEnumerable<GameObject> AllObjects() => _objects.ToArray();

		// Loads the first scene now, then runs every [RuntimeInitializeOnLoadMethod] (once until Reset). The Game assembly is loaded for it;
		// pass other assemblies to be sure they are loaded too.
		public static void Boot(string firstScene, params Assembly[] assemblies)
		{
			LoadNow(firstScene);
			if (_initRan) return;
			_initRan = true;
			try { Assembly.Load("Game"); } catch (Exception) { }
			string engine = typeof(Object).Assembly.GetName().Name;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies().Where(a => a.GetName().Name == engine || a.GetReferencedAssemblies().Any(n => n.Name == engine)).ToArray())
				foreach (Type t in a.GetTypes())
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) m.Invoke(null, null);
		}

		// Destroys the root objects not kept by DontDestroyOnLoad, builds the scene, then Awake/OnEnable its objects.
		internal static void LoadNow(string name)
		{
			if (!_scenes.TryGetValue(name, out Action build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
			foreach (GameObject g in _objects.ToArray()) if (g.transform._parent == null && !g._keep) g.DestroyNow();
			_activeScene = name;
			_building = true;
			try { build(); } finally { _building = false; }
			MonoBehaviour[] wake = _pendingWake.ToArray();
			_pendingWake.Clear();
			foreach (MonoBehaviour b in wake) b.Wake();
			SceneLoaded?.Invoke(name);
		}

		// Input for the next frame.
		public static void Click() => _clickNext = true;
		public static void PressKey(KeyCode key) => _keysNext.Add(key);
		public static void Run(float seconds) { for (int i = Math.Max(1, (int)Math.Round(seconds * 60f)); i > 0; i--) Tick(); }
		static MonoBehaviour[] Live() => _components.OfType<MonoBehaviour>().ToArray();

		// One frame of 1/60 s: input, Start, Update, coroutines, LateUpdate, OnPostRender, end-of-frame coroutines, screenshots, scene load.
		public static void Tick()
		{
			_inTick = true;
			try
			{
				_frame++;
				Input._down = _clickNext;
				_clickNext = false;
				Input._keys = new HashSet<KeyCode>(_keysNext);
				_keysNext.Clear();
				MonoBehaviour[] all = Live();
				foreach (MonoBehaviour b in all) if (!b._started && b.Runnable) { b._started = true; b.Call("Start", null, false); }
				foreach (MonoBehaviour b in all) if (b._started && b.Runnable) b.Call("Update", null, false);
				Resume(false);
				foreach (MonoBehaviour b in all) if (b._started && b.Runnable) b.Call("LateUpdate", null, false);
				foreach (Camera cam in _components.OfType<Camera>().ToArray())
					if (!cam._destroyed && cam.isActiveAndEnabled) foreach (MonoBehaviour b in cam.GetComponents<MonoBehaviour>()) if (b.Runnable) b.Call("OnPostRender", null, false);
				_inEof = true;
				Resume(true);
				foreach (string f in _shots) File.WriteAllBytes(Path.Combine(Application.persistentDataPath, f), Texture2D.Png(Screen.width, Screen.height));
				_shots.Clear();
			}
			finally { _inTick = _inEof = false; }
			if (_pendingScene != null) { string s = _pendingScene; _pendingScene = null; LoadNow(s); }
		}

		// For tests: destroys every object, clears frame, time, input, log and quit state; PlayerPrefs are read again from disk. Scenes stay registered.
		public static void Reset()
		{
			foreach (GameObject g in _objects.ToArray()) if (g.transform._parent == null) g.DestroyNow();
			_objects.Clear(); _components.Clear(); _routines.Clear(); _pendingWake.Clear(); _shots.Clear(); _keysNext.Clear();
			_pendingScene = null; _activeScene = string.Empty; _frame = 0; _initRan = _clickNext = Input._down = QuitRequested = false; Screen.orientation = ScreenOrientation.LandscapeLeft;
			Input._keys.Clear(); PlayerPrefs._data = null; LastOpenedURL = null;
			Log.Clear(); Errors.Clear(); PlayedClips.Clear();
		}

		// The method named so on the type or its bases (public or not): with no parameter, or with one that takes arg.
		internal static MethodInfo FindMethod(Type type, string name, object arg, bool withArg)
		{
			if (!withArg && _messages.TryGetValue((type, name), out MethodInfo found)) return found;
			MethodInfo r = null;
			for (Type t = type; r == null && t != typeof(MonoBehaviour); t = t.BaseType)
				r = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(m => m.Name == name && m.GetParameters() is var ps
					&& (ps.Length == 0 || (withArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg)))));
			if (!withArg) _messages[(type, name)] = r;
			return r;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { _owner = owner };
			c._stack.Push(routine);
			_routines.Add(c);
			Step(c);
			return c;
		}
		// Runs the coroutine to its next wait; a yielded IEnumerator runs to its end first.
		static void Step(Coroutine c)
		{
			while (!c._done)
			{
				IEnumerator top = c._stack.Peek();
				bool more = false;
				try { more = c._owner != null && top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c._done = true; }
				if (c._done || c._owner == null) { c._done = true; break; }
				if (!more) { c._stack.Pop(); c._done = c._stack.Count == 0; continue; }
				if (top.Current is IEnumerator inner) { c._stack.Push(inner); continue; }
				c._wait = top.Current;
				c._frame = _frame;
				c._inEof = _inEof;
				break;
			}
		}
		// yield null and others resume in a later frame after Update; WaitForEndOfFrame at the end of the frame.
		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in _routines.ToArray())
			{
				object w = c._wait;
				if (c._done || endOfFrame != w is WaitForEndOfFrame || (endOfFrame ? c._frame == _frame && c._inEof : c._frame >= _frame)) continue;
				Step(c);
			}
			_routines.RemoveAll(c => c._done || c._owner == null);
		}

		internal static void Write(string kind, object message)
		{
			string line = kind + ": " + message;
			if (Log.Count >= 10000) Log.RemoveRange(0, 5000);
			Log.Add(line);
			if (kind == "Error" || kind == "Exception") Errors.Add(line);
			if (EchoLog || kind == "Error" || kind == "Exception") Console.Error.WriteLine(line);
		}
	}

	public static partial class Debug
	{
		public static void Log(object message) => EngineHost.Write("Log", message);
		public static void LogError(object message) => EngineHost.Write("Error", message);
		public static void LogException(Exception exception) => EngineHost.Write("Exception", exception);
	}

	public static partial class Time
	{
		public static float time => EngineHost._frame / 60f;
		public static float deltaTime => 1f / 60f;
	}

	public enum KeyCode { Escape = 27 }

	// Set by the host for the next frame: EngineHost.Click / PressKey.
	public static partial class Input
	{
		internal static bool _down;
		internal static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		public static bool GetMouseButtonDown(int button) => button == 0 && _down;
		public static bool GetKeyDown(KeyCode key) => _keys.Contains(key);
	}

	public enum ScreenOrientation { LandscapeLeft = 3 }
	public static partial class Screen
	{
		public static int width = 1920, height = 1080;
		public static float dpi = 320f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public static partial class Application
	{
		public static string bundleIdentifier = "com.example.game";
		public static string persistentDataPath => Directory.CreateDirectory(EngineHost.PersistentDataPath).FullName;
		public static string streamingAssetsPath => EngineHost.StreamingAssetsPath;
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); EngineHost.LastOpenedURL = url; }
		// Calls OnApplicationQuit and saves PlayerPrefs, as closing the app would; the host stops on QuitRequested.
		public static void Quit()
		{
			if (EngineHost.QuitRequested) return;
			EngineHost.QuitRequested = true;
			foreach (MonoBehaviour b in EngineHost._components.OfType<MonoBehaviour>().ToArray()) if (b.Runnable) b.Call("OnApplicationQuit", null, false);
			PlayerPrefs.Save();
		}
		// A blank PNG of the screen's size at persistentDataPath/fileName, written at the end of the frame.
		public static void CaptureScreenshot(string fileName)
		{
			if (EngineHost._inTick) EngineHost._shots.Add(fileName);
			else File.WriteAllBytes(Path.Combine(persistentDataPath, fileName), Texture2D.Png(Screen.width, Screen.height));
		}
	}

	// In persistentDataPath/PlayerPrefs.txt, one "type:key=value" a line (type i, f or s; '\' escapes \n, \r, '=' as \e, and '\'); read on first use, written by Save.
	public static partial class PlayerPrefs
	{
		internal static Dictionary<string, (char type, string value)> _data;
		static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");
		static Dictionary<string, (char type, string value)> Data
		{
			get
			{
				if (_data != null) return _data;
				_data = new Dictionary<string, (char, string)>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath).Select(l => l.TrimEnd('\r')))
					{
						int eq = line.IndexOf('=');
						if (line.Length >= 3 && line[1] == ':' && eq >= 2) _data[Unescape(line.Substring(2, eq - 2))] = (line[0], Unescape(line.Substring(eq + 1)));
					}
				return _data;
			}
		}
		static string Escape(string s) => s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e");
		static string Unescape(string s) => Regex.Replace(s, @"\\(.)", m => m.Value[1] == 'n' ? "\n" : m.Value[1] == 'r' ? "\r" : m.Value[1] == 'e' ? "=" : m.Value.Substring(1));
		static string Get(string key, char type) => Data.TryGetValue(key, out var v) && v.type == type ? v.value : null;
		static void Set(string key, char type, string value) => Data[key] = (type, value ?? string.Empty);

		public static int GetInt(string key, int defaultValue = 0) => int.TryParse(Get(key, 'i'), NumberStyles.Integer, CultureInfo.InvariantCulture, out int v) ? v : defaultValue;
		public static float GetFloat(string key, float defaultValue = 0f) => float.TryParse(Get(key, 'f'), NumberStyles.Float, CultureInfo.InvariantCulture, out float v) ? v : defaultValue;
		public static string GetString(string key, string defaultValue = "") => Get(key, 's') ?? defaultValue;
		public static void SetInt(string key, int value) => Set(key, 'i', value.ToString(CultureInfo.InvariantCulture));
		public static void SetString(string key, string value) => Set(key, 's', value);
		public static void Save() => File.WriteAllText(FilePath, string.Concat(Data.Select(p => p.Value.type + ":" + Escape(p.Key) + "=" + Escape(p.Value.value) + "\n")), new UTF8Encoding(false));
	}
}

namespace UnityEngine.SceneManagement
{
	public partial struct Scene { public string name { get; internal set; } }
	// A load asked for during a frame happens at the end of that frame (at once outside a frame).
	public static partial class SceneManager
	{
		public static void LoadScene(string sceneName) { if (EngineHost._inTick) EngineHost._pendingScene = sceneName; else EngineHost.LoadNow(sceneName); }
		public static Scene GetActiveScene() => new Scene { name = EngineHost._activeScene };
	}
}
