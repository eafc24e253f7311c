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
	public partial class AsyncOperation { public bool isDone => true; }
	public partial class ResourceRequest : AsyncOperation { public Object asset { get; internal set; } }
	public partial class AssetBundleRequest : AsyncOperation { public Object asset { get; internal set; } }

	// Resources.Load("a/b") reads <ResourcesPath>/a/b.<any extension> (case-insensitive).
	public static partial class Resources
	{
		public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));
		public static Object Load(string path, Type type) => AssetFiles.Load(EngineHost.ResourcesPath, path, type);
		/// <summary>
		/// The asset is loaded before this returns, and every AsyncOperation here is already done;
		/// Unity loads in the background and only later reports isDone.
		/// </summary>
		public static ResourceRequest LoadAsync<T>(string path) where T : Object => new ResourceRequest { asset = Load(path, typeof(T)) };
		/// <summary>
		/// Nothing is freed here, unlike Unity, which unloads assets that are no longer referenced.
		/// </summary>
		public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation();
	}

	// A bundle is a folder; an asset is a file in it, named without extension.
	public partial class AssetBundle : Object
	{
		string _dir;
		public static AssetBundle LoadFromFile(string path)
		{
			if (Directory.Exists(path)) return new AssetBundle { _dir = path, name = Path.GetFileName(path) };
			Debug.LogError("Unable to open archive file: " + path);
			return null;
		}
		public Object LoadAsset(string name) => LoadAsset(name, typeof(Object));
		public Object LoadAsset(string name, Type type) => AssetFiles.Load(_dir, name, type);
		public AssetBundleRequest LoadAssetAsync<T>(string name) where T : Object => new AssetBundleRequest { asset = LoadAsset(name, typeof(T)) };
	}

	static class AssetFiles
	{
		internal static Object Load(string root, string path, Type type)
		{
			string[] parts = (path ?? string.Empty).Replace('\\', '/').Split('/');
			string dir = root, last = parts[parts.Length - 1];
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Directory.Exists(dir) ? Directory.GetDirectories(dir).FirstOrDefault(d => Same(Path.GetFileName(d), parts[i])) : null;
			if (dir == null || last.Length == 0 || !Directory.Exists(dir)) return null;
			return Directory.GetFiles(dir).OrderBy(f => f, StringComparer.Ordinal)
				.Where(f => Same(Path.GetFileNameWithoutExtension(f), last) || Same(Path.GetFileName(f), last))
				.Select(f => FromFile(f, type)).FirstOrDefault(o => o != null);
		}
		static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		// Sound files give an AudioClip, .png/.jpg a Texture2D or Sprite, and any file a TextAsset when asked for one.
		static Object FromFile(string file, Type t)
		{
			string ext = Path.GetExtension(file).ToLowerInvariant();
			bool sound = ext == ".wav" || ext == ".mp3" || ext == ".ogg", image = ext == ".png" || ext == ".jpg";
			byte[] bytes = File.ReadAllBytes(file);
			Object o;
			if (t == typeof(TextAsset) || (!sound && !image && t.IsAssignableFrom(typeof(TextAsset)))) o = new TextAsset(bytes);
			else if (sound && t.IsAssignableFrom(typeof(AudioClip))) o = AudioClip.FromWav(bytes);
			else if (image && (t == typeof(Sprite) || t.IsAssignableFrom(typeof(Texture2D))))
			{
				var tex = new Texture2D(2, 2);
				tex.LoadImage(bytes);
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
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public byte[] bytes => _bytes;
		public string text => Encoding.UTF8.GetString(_bytes).TrimStart('\uFEFF');
	}

	public partial class AudioClip : Object
	{
		public float length { get; internal set; } = 1f;
		// Length from a WAV header (fmt byte rate, data size); other files count as 1 s.
		internal static AudioClip FromWav(byte[] b)
		{
			var c = new AudioClip();
			if (b.Length < 12 || Encoding.ASCII.GetString(b, 0, 4) != "RIFF" || Encoding.ASCII.GetString(b, 8, 4) != "WAVE") return c;
			int rate = 0, data = -1;
			for (int p = 12, size; p + 8 <= b.Length && (size = BitConverter.ToInt32(b, p + 4)) >= 0; p += 8 + size + (size & 1))
			{
				string id = Encoding.ASCII.GetString(b, p, 4);
				if (id == "fmt " && p + 20 <= b.Length) rate = BitConverter.ToInt32(b, p + 16);
				if (id == "data") data = Math.Min(size, b.Length - p - 8);
			}
			if (rate > 0 && data >= 0) c.length = (float)data / rate;
			return c;
		}
	}

	public partial class AudioListener : Behaviour { }

	// isPlaying: true after Play/PlayOneShot until the clip's length of game time has passed (a looping Play: until Stop).
	public partial class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public bool loop;
		float _end = -1f;
		bool _looping;
		public bool isPlaying => _looping || Time.time < _end;
		/// <summary>
		/// The delay argument is ignored, so the clip counts as playing at once, where Unity delays
		/// the start; replaying never shortens isPlaying, because _end only grows until Stop.
		/// </summary>
		public void Play(ulong delay) { if (clip != null) { _looping = loop; Played(clip); } }
		public void PlayOneShot(AudioClip clip) { if (clip != null) Played(clip); }
		public void Stop() { _looping = false; _end = -1f; }
		void Played(AudioClip c) { _end = Math.Max(_end, Time.time + c.length); EngineHost.PlayedClips.Add(c.name); }
	}

	// No animation: only keeps the parameters.
	public partial class Animator : Behaviour
	{
		Dictionary<string, bool> _bools = new Dictionary<string, bool>();
		public void SetBool(string name, bool value) => _bools[name] = value;
		public bool GetBool(string name) => _bools.TryGetValue(name, out bool v) && v;
		internal override void OnCloned() => _bools = new Dictionary<string, bool>(_bools);
	}

	// Marker: MonoBehaviours on a GameObject with a Camera get OnPostRender each frame.
	public partial class Camera : Behaviour { }

	public partial class Texture2D : Object
	{
		public int width, height;
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		// Takes the size from the PNG header; the pixels are not kept.
		public bool LoadImage(byte[] d)
		{
			// A JPEG fails this header check, so the call returns false and the texture keeps the
			// size it was made with (2x2 from FromFile), whereas Unity's LoadImage decodes JPEG
			// too.
			if (d == null || d.Length < 24 || d[1] != 'P' || d[2] != 'N' || d[3] != 'G') return false;
			width = d[16] << 24 | d[17] << 16 | d[18] << 8 | d[19];
			height = d[20] << 24 | d[21] << 16 | d[22] << 8 | d[23];
			return true;
		}

		// A blank (black, 1-bit grey) PNG of the given size.
		internal static byte[] Png(int w, int h)
		{
			var z = new MemoryStream();
			using (var zs = new ZLibStream(z, CompressionLevel.Fastest, true)) zs.Write(new byte[(1 + (w + 7) / 8) * h]);
			var o = new MemoryStream();
			o.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 });
			Chunk(o, "IHDR", BE(w).Concat(BE(h)).Concat(new byte[] { 1, 0, 0, 0, 0 }).ToArray());
			Chunk(o, "IDAT", z.ToArray());
			Chunk(o, "IEND", new byte[0]);
			return o.ToArray();
		}
		static byte[] BE(int v) => new[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v };
		static void Chunk(Stream o, string type, byte[] data)
		{
			byte[] t = Encoding.ASCII.GetBytes(type);
			o.Write(BE(data.Length)); o.Write(t); o.Write(data);
			uint c = 0xFFFFFFFF;
			foreach (byte x in t.Concat(data)) { c ^= x; for (int k = 0; k < 8; k++) c = (c >> 1) ^ (0xEDB88320u & (0u - (c & 1))); }
			o.Write(BE((int)~c));
		}
	}

	public partial class Sprite : Object
	{
		public Rect rect { get; private set; }
		/// <summary>
		/// The pivot argument is dropped, unlike Unity, whose sprite keeps its pivot.
		/// </summary>
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => new Sprite { rect = rect, name = texture?.name ?? string.Empty };
	}

	// Calls the C# stand-in class whose full name is the Java class name (public static methods, matched by name and argument count).
	public partial class AndroidJavaObject
	{
		internal Type _type;
		public void CallStatic(string methodName, params object[] args) => Invoke(methodName, args);
		public T CallStatic<T>(string methodName, params object[] args)
		{
			object r = Invoke(methodName, args);
			return r == null ? default(T) : r is T t ? t : (T)Convert.ChangeType(r, typeof(T), CultureInfo.InvariantCulture);
		}
		object Invoke(string name, object[] args)
		{
			if (_type == null) return null;
			args = args ?? new object[0];
			MethodInfo m = _type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args.Length);
			if (m == null) { Debug.LogError("AndroidJavaClass: no method " + _type.FullName + "." + name + " with " + args.Length + " arguments"); return null; }
			ParameterInfo[] ps = m.GetParameters();
			object[] a = args.Select((v, i) => v is IConvertible && !ps[i].ParameterType.IsInstanceOfType(v) ? Convert.ChangeType(v, ps[i].ParameterType, CultureInfo.InvariantCulture) : v).ToArray();
			try { return m.Invoke(null, a); }
			catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); throw; }
		}
	}
	public partial class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className)
		{
			string n = className.Replace('$', '+');
			_type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(n)).FirstOrDefault(t => t != null);
			if (_type == null) Debug.LogError("AndroidJavaClass: no class " + className);
		}
	}
}
