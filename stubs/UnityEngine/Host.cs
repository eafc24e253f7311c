// Stand-in for the Unity engine's player loop and platform services (scene loading, Time, Input, Screen, Application, PlayerPrefs, Debug); EngineHost is the host's handle that Unity itself would be.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public enum RuntimeInitializeLoadType { AfterSceneLoad = 0, BeforeSceneLoad = 1 }
	[AttributeUsage(AttributeTargets.Method)]
	public partial class RuntimeInitializeOnLoadMethodAttribute : Attribute
	{
		public RuntimeInitializeLoadType loadType { get; private set; }
		public RuntimeInitializeOnLoadMethodAttribute() { }
		public RuntimeInitializeOnLoadMethodAttribute(RuntimeInitializeLoadType loadType) { this.loadType = loadType; }
	}

	public static partial class EngineHost
	{
		internal static readonly List<GameObject> _objects = new List<GameObject>();
		internal static readonly List<Component> _components = new List<Component>();
		internal static readonly List<Coroutine> _routines = new List<Coroutine>();
		internal static readonly List<Object> _toDestroy = new List<Object>();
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

		public static string ResourcesPath { get { return _resources ?? (_resources = FindSrc("Resources")); } set { _resources = value; } }
		public static string StreamingAssetsPath { get { return _streaming ?? (_streaming = FindSrc("StreamingAssets")); } set { _streaming = value; } }
		public static string PersistentDataPath
		{
			get
			{
				if (_save == null) { string e = Environment.GetEnvironmentVariable("GAME_SAVE_DIR"); _save = string.IsNullOrEmpty(e) ? Path.Combine(Path.GetTempPath(), "game_save") : e; }
				return _save;
			}
			set { _save = value; }
		}
		public static bool QuitRequested;
		public static string LastOpenedURL;
		public static event Action<string> SceneLoaded;
		// What the game logged (Debug.*), errors and exceptions, and the names of the clips played. EchoLog also prints every log line to stderr.
		public static readonly List<string> Log = new List<string>();
		public static readonly List<string> Errors = new List<string>();
		public static readonly List<string> PlayedClips = new List<string>();
		public static bool EchoLog;

		static string FindSrc(string sub)
		{
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
					if (Directory.Exists(Path.Combine(d.FullName, "src", "Resources"))) return Path.Combine(d.FullName, "src", sub);
			return Path.Combine(Directory.GetCurrentDirectory(), "src", sub);
		}

		public static void RegisterScene(string name, Action build) { _scenes[name] = build; }
		public static IEnumerable<GameObject> AllObjects() { return _objects.ToArray(); }

		// Loads the first scene now, then runs the [RuntimeInitializeOnLoadMethod] methods once.
		public static void Boot(string firstScene, params Assembly[] assemblies)
		{
			List<MethodInfo> init = _initRan ? new List<MethodInfo>() : InitMethods();
			foreach (MethodInfo m in init.Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType == RuntimeInitializeLoadType.BeforeSceneLoad)) m.Invoke(null, null);
			LoadNow(firstScene);
			foreach (MethodInfo m in init.Where(m => m.GetCustomAttribute<RuntimeInitializeOnLoadMethodAttribute>().loadType == RuntimeInitializeLoadType.AfterSceneLoad)) m.Invoke(null, null);
			_initRan = true;
		}
		static List<MethodInfo> InitMethods()
		{
			try { Assembly.Load("Game"); } catch (Exception) { }
			var list = new List<MethodInfo>();
			Assembly engine = typeof(Object).Assembly;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a != engine && !a.GetReferencedAssemblies().Any(n => n.Name == engine.GetName().Name)) continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
				foreach (Type t in types)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.IsDefined(typeof(RuntimeInitializeOnLoadMethodAttribute), false)) list.Add(m);
			}
			return list;
		}

		// Destroys the scene's root objects (not the DontDestroyOnLoad ones), builds the new scene, then Awake/OnEnable its objects.
		internal static void LoadNow(string name)
		{
			Action build;
			if (!_scenes.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered."); return; }
			foreach (GameObject g in _objects.ToArray()) if (!g._destroyed && g.transform._parent == null && !g._keep) g.DestroyNow();
			_activeScene = name;
			_building = true;
			try { build(); } finally { _building = false; }
			MonoBehaviour[] wake = _pendingWake.ToArray();
			_pendingWake.Clear();
			foreach (MonoBehaviour b in wake) b.Wake();
			SceneLoaded?.Invoke(name);
		}

		public static void Click() { _clickNext = true; }
		public static void Click(Vector2 position) { Input._pos = position; _clickNext = true; }
		public static void PressKey(KeyCode key) { _keysNext.Add(key); }
		public static void Run(float seconds) { int n = Math.Max(1, (int)Math.Round(seconds * 60f)); for (int i = 0; i < n; i++) Tick(); }
		public static void Pause(bool paused) { foreach (MonoBehaviour b in Live()) if (b.Runnable) b.Call("OnApplicationPause", paused, true); }

		static MonoBehaviour[] Live() { return _components.OfType<MonoBehaviour>().ToArray(); }

		// One frame of 1/60 s.
		public static void Tick()
		{
			_inTick = true;
			try
			{
				_frame++;
				Input._up = Input._down;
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
					if (!cam._destroyed && cam.isActiveAndEnabled)
						foreach (MonoBehaviour b in cam.gameObject.GetComponents<MonoBehaviour>()) if (b.Runnable) b.Call("OnPostRender", null, false);
				_inEof = true;
				Resume(true);
				_inEof = false;
				foreach (string f in _shots) File.WriteAllBytes(Path.Combine(Application.persistentDataPath, f), Texture2D.Png(Screen.width, Screen.height));
				_shots.Clear();
				while (_toDestroy.Count > 0) { Object[] d = _toDestroy.ToArray(); _toDestroy.Clear(); foreach (Object o in d) Object.DestroyImmediate(o); }
			}
			finally { _inTick = false; _inEof = false; }
			if (_pendingScene != null) { string s = _pendingScene; _pendingScene = null; LoadNow(s); }
		}

		// Destroys every object and clears the frame state; scene registrations stay.
		public static void Reset()
		{
			foreach (GameObject g in _objects.ToArray()) if (g.transform._parent == null) g.DestroyNow();
			_objects.Clear(); _components.Clear(); _routines.Clear(); _toDestroy.Clear(); _pendingWake.Clear(); _shots.Clear();
			_pendingScene = null; _activeScene = string.Empty; _frame = 0; _initRan = false; _clickNext = false; _keysNext.Clear();
			Input._down = Input._up = false; Input._keys.Clear();
			PlayerPrefs._data = null;
			QuitRequested = false; LastOpenedURL = null;
			Log.Clear(); Errors.Clear(); PlayedClips.Clear();
		}

		internal static MethodInfo Message(Type t, string name)
		{
			MethodInfo m;
			if (!_messages.TryGetValue((t, name), out m)) _messages[(t, name)] = m = FindMethod(t, name, null, false);
			return m;
		}
		internal static MethodInfo FindMethod(Type t, string name, object arg, bool withArg)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name) continue;
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) return m;
					if (withArg && ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))) return m;
				}
			return null;
		}

		internal static Coroutine StartRoutine(MonoBehaviour owner, IEnumerator routine)
		{
			var c = new Coroutine { _owner = owner, _root = routine };
			c._stack.Push(routine);
			_routines.Add(c);
			Step(c);
			return c;
		}
		// Runs the coroutine up to its next wait; a yielded IEnumerator runs to its end first.
		static void Step(Coroutine c)
		{
			while (!c._done)
			{
				if (c._owner == null) { c._done = true; break; }
				IEnumerator top = c._stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Debug.LogException(e); c._done = true; break; }
				if (!more) { c._stack.Pop(); if (c._stack.Count == 0) c._done = true; continue; }
				object y = top.Current;
				if (y is IEnumerator inner) { c._stack.Push(inner); continue; }
				c._wait = y;
				c._frame = _frame;
				c._inEof = _inEof;
				if (y is WaitForSeconds w) c._until = Time.time + w._seconds;
				break;
			}
		}
		static void Resume(bool endOfFrame)
		{
			foreach (Coroutine c in _routines.ToArray())
			{
				if (c._done) continue;
				if (c._owner == null) { c._done = true; continue; }
				object w = c._wait;
				if (endOfFrame != (w is WaitForEndOfFrame)) continue;
				if (endOfFrame ? (c._frame == _frame && c._inEof) : c._frame >= _frame) continue;
				if (w is WaitForSeconds && Time.time < c._until) continue;
				if (w is Coroutine other && !other._done) continue;
				Step(c);
			}
			_routines.RemoveAll(c => c._done);
		}

		internal static void Write(string kind, object message)
		{
			string line = kind + ": " + message;
			if (Log.Count >= 10000) Log.RemoveRange(0, 5000);
			Log.Add(line);
			if (kind == "Error" || kind == "Exception") { Errors.Add(line); Console.Error.WriteLine(line); }
			else if (EchoLog) Console.Error.WriteLine(line);
		}
	}

	public static partial class Debug
	{
		public static void Log(object message) { EngineHost.Write("Log", message); }
		public static void Log(object message, Object context) { EngineHost.Write("Log", message); }
		public static void LogFormat(string format, params object[] args) { EngineHost.Write("Log", string.Format(format, args)); }
		public static void LogWarning(object message) { EngineHost.Write("Warning", message); }
		public static void LogWarning(object message, Object context) { EngineHost.Write("Warning", message); }
		public static void LogError(object message) { EngineHost.Write("Error", message); }
		public static void LogError(object message, Object context) { EngineHost.Write("Error", message); }
		public static void LogException(Exception exception) { EngineHost.Write("Exception", exception); }
		public static bool isDebugBuild { get { return false; } }
	}

	public static partial class Time
	{
		public static float time { get { return EngineHost._frame / 60f; } }
		public static float deltaTime { get { return 1f / 60f; } }
		public static float unscaledDeltaTime { get { return 1f / 60f; } }
		public static float realtimeSinceStartup { get { return time; } }
		public static int frameCount { get { return EngineHost._frame; } }
	}

	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Menu = 319, Mouse0 = 323, Mouse1, Mouse2
	}

	// The host sets the input for the next frame: EngineHost.Click / PressKey.
	public static partial class Input
	{
		internal static bool _down, _up;
		internal static HashSet<KeyCode> _keys = new HashSet<KeyCode>();
		internal static Vector3 _pos = new Vector3(960f, 540f, 0f);
		public static bool GetMouseButtonDown(int button) { return button == 0 && _down; }
		public static bool GetMouseButton(int button) { return button == 0 && _down; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && _up; }
		public static bool GetKeyDown(KeyCode key) { return _keys.Contains(key); }
		public static bool GetKey(KeyCode key) { return _keys.Contains(key); }
		public static bool anyKeyDown { get { return _down || _keys.Count > 0; } }
		public static Vector3 mousePosition { get { return _pos; } }
		public static int touchCount { get { return _down ? 1 : 0; } }
	}

	public enum ScreenOrientation { Unknown, Portrait, PortraitUpsideDown, LandscapeLeft, LandscapeRight, AutoRotation, Landscape = LandscapeLeft }
	public static partial class Screen
	{
		public static int width = 1920, height = 1080;
		public static float dpi = 320f;
		public static ScreenOrientation orientation = ScreenOrientation.LandscapeLeft;
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }
	public static partial class Application
	{
		public static string bundleIdentifier = "com.example.game";
		public static string version = "1.0";
		public static RuntimePlatform platform = RuntimePlatform.Android;
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return true; } }
		public static int targetFrameRate = 60;
		public static string persistentDataPath { get { string p = EngineHost.PersistentDataPath; Directory.CreateDirectory(p); return p; } }
		public static string streamingAssetsPath { get { return EngineHost.StreamingAssetsPath; } }
		public static string dataPath { get { return Path.GetDirectoryName(EngineHost.ResourcesPath); } }
		public static void OpenURL(string url) { Debug.Log("OpenURL: " + url); EngineHost.LastOpenedURL = url; }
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

	// Kept in persistentDataPath/PlayerPrefs.txt, one "type:key=value" a line (type i, f or s; \ escapes \n, \r, = and \).
	public static partial class PlayerPrefs
	{
		internal static Dictionary<string, KeyValuePair<char, string>> _data;
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }
		static Dictionary<string, KeyValuePair<char, string>> Data
		{
			get
			{
				if (_data != null) return _data;
				_data = new Dictionary<string, KeyValuePair<char, string>>();
				if (File.Exists(FilePath))
					foreach (string raw in File.ReadAllLines(FilePath))
					{
						string line = raw.TrimEnd('\r');
						int eq = line.IndexOf('=');
						if (line.Length < 3 || line[1] != ':' || eq < 2) continue;
						_data[Unescape(line.Substring(2, eq - 2))] = new KeyValuePair<char, string>(line[0], Unescape(line.Substring(eq + 1)));
					}
				return _data;
			}
		}
		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\r", "\\r").Replace("=", "\\e"); }
		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				char c = s[i];
				if (c == '\\' && i + 1 < s.Length) { c = s[++i]; c = c == 'n' ? '\n' : c == 'r' ? '\r' : c == 'e' ? '=' : c; }
				b.Append(c);
			}
			return b.ToString();
		}
		static string Get(string key, char type) { KeyValuePair<char, string> v; return Data.TryGetValue(key, out v) && v.Key == type ? v.Value : null; }
		static void Set(string key, char type, string value) { Data[key] = new KeyValuePair<char, string>(type, value ?? string.Empty); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return int.TryParse(Get(key, 'i'), NumberStyles.Integer, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static float GetFloat(string key) { return GetFloat(key, 0f); }
		public static float GetFloat(string key, float defaultValue) { float v; return float.TryParse(Get(key, 'f'), NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : defaultValue; }
		public static string GetString(string key) { return GetString(key, string.Empty); }
		public static string GetString(string key, string defaultValue) { return Get(key, 's') ?? defaultValue; }
		public static void SetInt(string key, int value) { Set(key, 'i', value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, 'f', value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, 's', value); }
		public static bool HasKey(string key) { return Data.ContainsKey(key); }
		public static void DeleteKey(string key) { Data.Remove(key); }
		public static void DeleteAll() { Data.Clear(); }
		public static void Save()
		{
			var b = new StringBuilder();
			foreach (var p in Data) b.Append(p.Value.Key).Append(':').Append(Escape(p.Key)).Append('=').Append(Escape(p.Value.Value)).Append('\n');
			File.WriteAllText(FilePath, b.ToString(), new UTF8Encoding(false));
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }
	public partial struct Scene
	{
		public string name { get; internal set; }
		public bool isLoaded { get { return true; } }
	}
	// A load asked for during a frame happens at the end of that frame (at once outside a frame).
	public static partial class SceneManager
	{
		public static void LoadScene(string sceneName)
		{
			if (EngineHost._inTick) EngineHost._pendingScene = sceneName; else EngineHost.LoadNow(sceneName);
		}
		public static void LoadScene(string sceneName, LoadSceneMode mode) { LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName) { LoadScene(sceneName); return new AsyncOperation(); }
		public static Scene GetActiveScene() { return new Scene { name = EngineHost._activeScene }; }
	}
}
