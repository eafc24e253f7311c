// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour, Transform, coroutines); plain behaviour for running the game's scripts off-device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public partial class Object
	{
		static int _nextId;
		int _id = ++_nextId;
		internal bool _destroyed;
		string _name = string.Empty;
		public virtual string name { get => _name; set => _name = value; }
		public override string ToString() => name + " (" + GetType().FullName + ")";

		// Unity's fake null: a destroyed object compares equal to null.
		static bool IsNull(Object o) => ReferenceEquals(o, null) || o._destroyed;
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => o is Object x ? this == x : o is null && _destroyed;
		public override int GetHashCode() => _id;

		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			// The stub marks the root of whatever hierarchy the object sits in, whereas Unity
			// accepts only a root GameObject or a component on one and warns otherwise.
			if (!IsNull(g)) g.transform.root.gameObject._keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => typeof(T) == typeof(GameObject)
			? EngineHost._objects.Where(g => g.activeInHierarchy).Cast<T>().ToArray()
			: EngineHost._components.Where(c => !c._destroyed && c.gameObject.activeInHierarchy).OfType<T>().ToArray();

		public static T Instantiate<T>(T original) where T : Object => (T)Clone(original);

		// Deep copy of the hierarchy; references into it are remapped to the copies; Awake runs on the active copies.
		static Object Clone(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			// An object outside any hierarchy, such as a TextAsset or Texture2D, is a memberwise
			// copy with a new id, so it shares its fields (a TextAsset's byte array, for one) and
			// keeps its name; Unity names the clone with "(Clone)" and copies its data.
			if (src == null) { Object o = (Object)original.MemberwiseClone(); o._id = ++_nextId; return o; }
			var map = new Dictionary<object, object>();
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (var p in map.ToArray()) if (p.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)p.Value, map);
			root.WakeTree();
			return original is Component ? (Object)map[original] : root;
		}
		static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
		{
			var d = new GameObject(s.name) { _activeSelf = s._activeSelf };
			map[s] = d;
			map[s.transform] = d.transform;
			d.transform.CopyFrom(s.transform);
			foreach (Component c in s._components) if (!(c is Transform)) map[c] = d.Attach(c.GetType());
			foreach (Transform ch in s.transform._children) CloneTree(ch.gameObject, map).transform.SetParent(d.transform, false);
			return d;
		}
		// Like Unity's serializer: engine types copy every field, scripts their public ones.
		static void CopyFields(Component s, Component d, Dictionary<object, object> map)
		{
			// Private script fields are never copied here, even ones Unity would serialize because
			// they carry [SerializeField].
			for (Type t = s.GetType(); t != typeof(Object); t = t.BaseType)
				if (t != typeof(MonoBehaviour) && t != typeof(Component))
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (t.Assembly == typeof(Object).Assembly || (f.IsPublic && ((int)f.Attributes & 0x80) == 0))
							f.SetValue(d, Remap(f.GetValue(s), map));
			d.OnCloned();
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (map.TryGetValue(v, out object m)) return m;
			if (v is Events.UnityEventBase e) return e.Clone();
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			// Any other object, such as an instance of a [Serializable] class, is passed to the
			// copy as the same reference, so original and clone share it; Unity's serializer gives
			// the clone its own copy.
			if (!t.IsGenericType || t.GetGenericTypeDefinition() != typeof(List<>)) return v;
			var l = (IList)Activator.CreateInstance(t);
			foreach (object x in (IList)v) l.Add(Remap(x, map));
			return l;
		}
	}

	public partial class GameObject : Object
	{
		internal bool _activeSelf = true, _keep;
		internal readonly List<Component> _components = new List<Component>();
		Transform _transform;

		public GameObject(string name)
		{
			this.name = name;
			// Every new GameObject gets a RectTransform here, whereas Unity gives a non-UI object
			// a plain Transform.
			Attach(typeof(RectTransform));
			EngineHost._objects.Add(this);
		}
		public Transform transform => _transform;
		public GameObject gameObject => this;
		public bool activeSelf => _activeSelf;
		public bool activeInHierarchy => _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy);

		internal Component Attach(Type t)
		{
			Component.s_attaching = this;
			var c = (Component)Activator.CreateInstance(t, true);
			c._go = this;
			if (c is Transform tr) _transform = tr;
			_components.Add(c);
			EngineHost._components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type t)
		{
			if (typeof(Transform).IsAssignableFrom(t)) return _transform;
			Component c = Attach(t);
			(c as MonoBehaviour)?.Wake();
			return c;
		}

		public T GetComponent<T>() => GetComponents<T>().FirstOrDefault();
		public T[] GetComponents<T>() => _components.Where(c => !c._destroyed).OfType<T>().ToArray();
		// Active objects only, this one first, then its children depth first.
		public T GetComponentInChildren<T>() => Tree().Where(g => g.activeInHierarchy).Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			bool was = activeInHierarchy;
			_activeSelf = value;
			Refresh(was);
		}
		internal void Refresh(bool wasActive)
		{
			bool now = activeInHierarchy;
			if (now != wasActive) foreach (MonoBehaviour b in Behaviours()) if (now) b.Wake(); else b.Sleep();
		}
		internal IEnumerable<GameObject> Tree() => new[] { this }.Concat(_transform._children.ToArray().SelectMany(c => c.gameObject.Tree()));
		internal MonoBehaviour[] Behaviours() => Tree().SelectMany(g => g._components.OfType<MonoBehaviour>()).ToArray();
		internal void WakeTree() { foreach (MonoBehaviour b in Behaviours()) b.Wake(); }
		internal void DestroyNow()
		{
			if (_destroyed) return;
			foreach (Transform ch in _transform._children.ToArray()) ch.gameObject.DestroyNow();
			foreach (Component c in _components.ToArray()) c.DestroyNow();
			_destroyed = true;
			_transform._parent?._children.Remove(_transform);
			EngineHost._objects.Remove(this);
		}

		// Calls the method (public or not) on every MonoBehaviour of this object that has it.
		public void SendMessage(string methodName, object value)
		{
			bool any = false;
			foreach (MonoBehaviour b in GetComponents<MonoBehaviour>()) any |= b.Call(methodName, value, true);
			if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// Active objects only; "a/b" walks down from an object named a ("/a/b": a is a root).
		public static GameObject Find(string name)
		{
			bool rootOnly = name.StartsWith("/");
			string[] p = name.TrimStart('/').Split(new[] { '/' }, 2);
			foreach (GameObject g in EngineHost._objects.ToArray())
			{
				if (g.name != p[0] || !g.activeInHierarchy || (rootOnly && g._transform._parent != null)) continue;
				GameObject r = p.Length == 1 ? g : g._transform.Find(p[1])?.gameObject;
				if (r != null && r.activeInHierarchy) return r;
			}
			return null;
		}
	}

	public partial class Component : Object
	{
		internal static GameObject s_attaching;
		internal GameObject _go;
		protected Component() { _go = s_attaching; s_attaching = null; }

		public GameObject gameObject => _go;
		public Transform transform => _go.transform;
		public override string name { get => _go != null ? _go.name : base.name; set { if (_go != null) _go.name = value; else base.name = value; } }
		public T GetComponent<T>() => _go.GetComponent<T>();
		public T[] GetComponents<T>() => _go.GetComponents<T>();

		internal virtual void OnCloned() { }
		internal void DestroyNow()
		{
			if (_destroyed) return;
			if (this is MonoBehaviour b) { b.Sleep(); if (b._awoken) b.Call("OnDestroy", null, false); }
			_destroyed = true;
			_go._components.Remove(this);
			EngineHost._components.Remove(this);
		}
	}

	public partial class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled
		{
			get => _enabled;
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour b) { if (value) b.Wake(); else b.Sleep(false); }
			}
		}
		public bool isActiveAndEnabled => _enabled && gameObject.activeInHierarchy;
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _onEnabled;

		// Awake (once) and OnEnable when the object is active; during a scene build both wait for the build's end.
		internal void Wake()
		{
			if (_destroyed || !gameObject.activeInHierarchy) return;
			if (EngineHost._building) { EngineHost._pendingWake.Add(this); return; }
			if (!_awoken) { _awoken = true; Call("Awake", null, false); }
			if (enabled && !_onEnabled && isActiveAndEnabled && !_destroyed) { _onEnabled = true; Call("OnEnable", null, false); }
		}
		internal void Sleep(bool stopRoutines = true)
		{
			if (_onEnabled) { _onEnabled = false; Call("OnDisable", null, false); }
			if (stopRoutines) StopAllCoroutines();
		}
		internal bool Runnable => !_destroyed && _awoken && isActiveAndEnabled;

		// A message by reflection; an exception is logged (Debug.LogException), as Unity does.
		internal bool Call(string method, object arg, bool withArg)
		{
			MethodInfo m = EngineHost.FindMethod(GetType(), method, arg, withArg);
			if (m == null) return false;
			try { if (m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }) is IEnumerator e && method == "Start") StartCoroutine(e); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (gameObject.activeInHierarchy) return EngineHost.StartRoutine(this, routine);
			Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
			return null;
		}
		public void StopAllCoroutines() { foreach (Coroutine c in EngineHost._routines) if (ReferenceEquals(c._owner, this)) c._done = true; }
	}

	public partial class WaitForEndOfFrame { }
	public partial class Coroutine
	{
		internal MonoBehaviour _owner;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal int _frame;
		internal bool _inEof, _done;
		internal Coroutine() { }
	}

	public partial class Transform : Component
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		// World position: the parents' local positions added up (no rotation or scale).
		public Vector3 position { get => _parent == null ? localPosition : _parent.position + localPosition; set => localPosition = _parent == null ? value : value - _parent.position; }
		public Transform parent => _parent;
		public Transform root => _parent == null ? this : _parent.root;
		public int childCount => _children.Count;
		public Transform GetChild(int index) => _children[index];

		public void SetParent(Transform p) => SetParent(p, true);
		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position;
			_parent?._children.Remove(this);
			_parent = p;
			p?._children.Add(this);
			// Only the world position is kept; unlike Unity, rotation and scale stay as local
			// values, so a reparented object keeps neither its world rotation nor its world scale.
			if (worldPositionStays) position = world;
			gameObject.Refresh(was);
		}

		// A direct child by name, or a "a/b" path below this transform (inactive ones too).
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/')) if ((t = t._children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string n) => Find(n);

		internal virtual void CopyFrom(Transform s) { localPosition = s.localPosition; localScale = s.localScale; localRotation = s.localRotation; }
	}

	// Every GameObject's transform; rect is centred, its size is sizeDelta.
	public partial class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		internal override void CopyFrom(Transform s) { base.CopyFrom(s); sizeDelta = ((RectTransform)s).sizeDelta; }
	}
}
