// Stand-in for the Unity engine's assets and media (Resources, AssetBundle, TextAsset, AudioClip/AudioSource, Texture2D/Sprite, Animator, Camera) and its Java bridge (AndroidJavaClass), reading plain files.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;
using System.Text;

namespace UnityEngine
{
	public partial class AsyncOperation : YieldInstruction
	{
		public bool isDone { get { return true; } }
		public float progress { get { return 1f; } }
		public bool allowSceneActivation = true;
	}
	public partial class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }
	public partial class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }

	// Resources.Load("a/b") reads <ResourcesPath>/a/b.<any extension> (case-insensitive).
	public static partial class Resources
	{
		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path, Type type) { return Assets.Load(EngineHost.ResourcesPath, path, type); }
		public static ResourceRequest LoadAsync(string path) { return new ResourceRequest { asset = Load(path) }; }
		public static ResourceRequest LoadAsync<T>(string path) where T : Object { return new ResourceRequest { asset = Load(path, typeof(T)) }; }
		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation(); }
		public static void UnloadAsset(Object assetToUnload) { }
	}

	// A bundle is a folder; an asset is a file in it, named without extension.
	public partial class AssetBundle : Object
	{
		string _dir;
		public static AssetBundle LoadFromFile(string path)
		{
			if (!Directory.Exists(path)) { Debug.LogError("Unable to open archive file: " + path); return null; }
			return new AssetBundle { _dir = path, name = Path.GetFileName(path) };
		}
		public Object LoadAsset(string name) { return LoadAsset(name, typeof(Object)); }
		public T LoadAsset<T>(string name) where T : Object { return (T)LoadAsset(name, typeof(T)); }
		public Object LoadAsset(string name, Type type) { return Assets.Load(_dir, name, type); }
		public AssetBundleRequest LoadAssetAsync(string name) { return new AssetBundleRequest { asset = LoadAsset(name) }; }
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object { return new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) }; }
		public void Unload(bool unloadAllLoadedObjects) { }
	}

	static class Assets
	{
		internal static Object Load(string root, string path, Type type)
		{
			foreach (string f in Candidates(root, path))
			{
				Object o = FromFile(f, type);
				if (o != null) return o;
			}
			return null;
		}
		static IEnumerable<string> Candidates(string root, string path)
		{
			string[] parts = (path ?? string.Empty).Replace('\\', '/').Split('/');
			string dir = root, last = parts[parts.Length - 1];
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => Same(Path.GetFileName(d), parts[i])) : null;
			if (dir == null || last.Length == 0 || !Directory.Exists(dir)) return new string[0];
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Where(f => Same(Path.GetFileNameWithoutExtension(f), last) || Same(Path.GetFileName(f), last));
		}
		static bool Same(string a, string b) { return string.Equals(a, b, StringComparison.OrdinalIgnoreCase); }
		static Object FromFile(string file, Type t)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			bool sound = ext == ".wav" || ext == ".mp3" || ext == ".ogg", image = ext == ".png" || ext == ".jpg";
			Object o;
			if (t == typeof(TextAsset) || (!sound && !image && t.IsAssignableFrom(typeof(TextAsset)))) o = new TextAsset(File.ReadAllBytes(file));
			else if (sound && t.IsAssignableFrom(typeof(AudioClip))) o = AudioClip.FromWav(File.ReadAllBytes(file));
			else if (image && (t == typeof(Sprite) || t.IsAssignableFrom(typeof(Texture2D))))
			{
				var tex = new Texture2D(2, 2) { name = Path.GetFileNameWithoutExtension(file) };
				tex.LoadImage(File.ReadAllBytes(file));
				o = t == typeof(Sprite) ? Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f)) : tex;
			}
			else return null;
			o.name = Path.GetFileNameWithoutExtension(file);
			return o;
		}
	}

	public partial class TextAsset : Object
	{
		byte[] _bytes;
		public TextAsset() : this(string.Empty) { }
		public TextAsset(string text) { _bytes = Encoding.UTF8.GetBytes(text ?? string.Empty); }
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public byte[] bytes { get { return _bytes; } }
		public string text { get { string s = Encoding.UTF8.GetString(_bytes); return s.Length > 0 && s[0] == '\uFEFF' ? s.Substring(1) : s; } }
		public override string ToString() { return text; }
	}

	public partial class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
		public int frequency { get; internal set; } = 44100;
		public int channels { get; internal set; } = 1;
		// Length from a WAV header (fmt byte rate, data size); other files count as 1 s.
		internal static AudioClip FromWav(byte[] b)
		{
			var c = new AudioClip();
			if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return c;
			int rate = 0, data = -1;
			for (int p = 12; p + 8 <= b.Length;)
			{
				string id = Encoding.ASCII.GetString(b, p, 4);
				int size = BitConverter.ToInt32(b, p + 4);
				if (id == "fmt " && p + 20 <= b.Length) { c.channels = BitConverter.ToInt16(b, p + 10); c.frequency = BitConverter.ToInt32(b, p + 12); rate = BitConverter.ToInt32(b, p + 16); }
				if (id == "data") data = Math.Min(size, b.Length - p - 8);
				if (size < 0) break;
				p += 8 + size + (size & 1);
			}
			if (rate > 0 && data >= 0) c.length = (float)data / rate;
			return c;
		}
	}

	public partial class AudioListener : Behaviour { public static float volume = 1f; public static bool pause; }

	// isPlaying: true after Play/PlayOneShot until the clip's length of game time has passed (a looping Play: until Stop).
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		float _end = -1f;
		bool _looping;
		public bool isPlaying { get { return _looping || Time.time < _end; } }
		public void Play() { Play(0UL); }
		public void Play(ulong delay)
		{
			if (clip == null) return;
			_looping = loop;
			_end = Time.time + clip.length;
			EngineHost.PlayedClips.Add(clip.name);
		}
		public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
		public void PlayOneShot(AudioClip clip, float volumeScale)
		{
			if (clip == null) return;
			_end = Math.Max(_end, Time.time + clip.length);
			EngineHost.PlayedClips.Add(clip.name);
		}
		public void Stop() { _looping = false; _end = -1f; }
	}

	// No animation: only keeps the parameters.
	public partial class Animator : Behaviour
	{
		Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) { _bools[name] = value; }
		public bool GetBool(string name) { bool v; return _bools.TryGetValue(name, out v) && v; }
		internal override void OnCloned() { _bools = new Dictionary<string, bool>(_bools); }
	}

	// Marker: MonoBehaviours on a GameObject with a Camera get OnPostRender each frame.
	public partial class Camera : Behaviour
	{
		public Color backgroundColor = Color.black;
		public static Camera main { get { return (Camera)Object.FindObjectsOfType(typeof(Camera)).FirstOrDefault(c => ((Camera)c).CompareTag("MainCamera")) ?? Object.FindObjectOfType<Camera>(); } }
	}

	public enum TextureFormat { Alpha8 = 1, RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public partial class Texture : Object
	{
		public virtual int width { get; set; }
		public virtual int height { get; set; }
	}
	public partial class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public Texture2D(int width, int height, TextureFormat format, bool mipChain) : this(width, height) { }
		// Takes the size from the PNG header; the pixels are not kept.
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = BE(data, 16);
			height = BE(data, 20);
			return true;
		}
		public byte[] EncodeToPNG() { return Png(width, height); }
		public void Apply() { }
		static int BE(byte[] b, int i) { return b[i] << 24 | b[i + 1] << 16 | b[i + 2] << 8 | b[i + 3]; }

		// A blank (black, 1-bit grey) PNG of the given size.
		internal static byte[] Png(int w, int h)
		{
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(new byte[(1 + (w + 7) / 8) * h]);
			var o = new MemoryStream();
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			var ihdr = new byte[13];
			Put(ihdr, 0, w); Put(ihdr, 4, h); ihdr[8] = 1;
			Chunk(o, "IHDR", ihdr);
			Chunk(o, "IDAT", z.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static void Put(byte[] b, int i, int v) { b[i] = (byte)(v >> 24); b[i + 1] = (byte)(v >> 16); b[i + 2] = (byte)(v >> 8); b[i + 3] = (byte)v; }
		static void Chunk(Stream o, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type), n = new byte[4];
			Put(n, 0, data.Length);
			o.Write(n); o.Write(t); o.Write(data);
			uint c = 0xFFFFFFFF;
			foreach (byte x in t.Concat(data)) { c ^= x; for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (0u - (c & 1))); }
			Put(n, 0, (int)~c);
			o.Write(n);
		}
	}

	public partial class Sprite : Object
	{
		public Texture2D texture { get; private set; }
		public Rect rect { get; private set; }
		public Vector2 pivot { get; private set; }
		public float pixelsPerUnit { get; private set; }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return Create(texture, rect, pivot, 100f); }
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit)
		{
			return new Sprite { texture = texture, rect = rect, pivot = new Vector2(pivot.x * rect.width, pivot.y * rect.height), pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : string.Empty };
		}
	}

	// Calls the C# stand-in class whose full name is the Java class name (public methods, matched by name and argument count).
	public partial class AndroidJavaObject : IDisposable
	{
		internal Type _type;
		internal object _instance;
		protected AndroidJavaObject() { }
		public AndroidJavaObject(string className, params object[] args) { _type = Find(className); if (_type != null) _instance = Activator.CreateInstance(_type, args); }
		internal static Type Find(string className)
		{
			string n = className.Replace('$', '+');
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) { Type t = a.GetType(n); if (t != null) return t; }
			Debug.LogError("AndroidJavaClass: no class " + className);
			return null;
		}
		public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }
		public T CallStatic<T>(string methodName, params object[] args) { return Convert<T>(Invoke(null, methodName, args)); }
		public void Call(string methodName, params object[] args) { Invoke(_instance, methodName, args); }
		public T Call<T>(string methodName, params object[] args) { return Convert<T>(Invoke(_instance, methodName, args)); }
		public void Dispose() { }
		object Invoke(object target, string name, object[] args)
		{
			if (_type == null) return null;
			args = args ?? new object[0];
			MethodInfo m = _type.GetMethods(BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance))
				.FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
			if (m == null) { Debug.LogError("AndroidJavaObject: no method " + _type.FullName + "." + name + " with " + args.Length + " arguments"); return null; }
			ParameterInfo[] ps = m.GetParameters();
			object[] a = args.Select((v, i) => v != null && !ps[i].ParameterType.IsInstanceOfType(v) && v is IConvertible ? System.Convert.ChangeType(v, ps[i].ParameterType, CultureInfo.InvariantCulture) : v).ToArray();
			try { return m.Invoke(target, a); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
		static T Convert<T>(object r)
		{
			if (r == null) return default(T);
			return r is T t ? t : (T)System.Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
		}
	}
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) { _type = Find(className); }
	}
}
