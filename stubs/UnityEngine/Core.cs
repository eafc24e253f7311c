// Stand-in for the Unity engine's object model (UnityEngine.Object, GameObject, Component, MonoBehaviour, Transform, coroutines); plain behaviour for running the game's scripts off-device.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	[AttributeUsage(AttributeTargets.Field)] public partial class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public partial class HideInInspector : Attribute { }

	public partial class Object
	{
		static int _nextId;
		int _id = ++_nextId;
		internal bool _destroyed;
		string _name = string.Empty;

		public virtual string name { get { return _name; } set { _name = value; } }
		public int GetInstanceID() { return _id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// Unity's fake null: a destroyed object compares equal to null.
		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o._destroyed; }
		public static bool operator ==(Object a, Object b) { bool an = IsNull(a), bn = IsNull(b); return an || bn ? an && bn : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { if (o is Object x) return this == x; return o is null && _destroyed; }
		public override int GetHashCode() { return _id; }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (EngineHost._inTick) EngineHost._toDestroy.Add(obj); else DestroyImmediate(obj);
		}
		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			if (obj is GameObject g) g.DestroyNow();
			else if (obj is Component c) c.DestroyNow();
			else obj._destroyed = true;
		}
		public static void DontDestroyOnLoad(Object obj)
		{
			GameObject g = obj as GameObject ?? (obj as Component)?.gameObject;
			if (!IsNull(g)) g.transform.root.gameObject._keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
		public static Object[] FindObjectsOfType(Type t)
		{
			if (t.IsAssignableFrom(typeof(GameObject))) return EngineHost._objects.Where(g => g.activeInHierarchy).ToArray();
			return EngineHost._components.Where(c => t.IsInstanceOfType(c) && !c._destroyed && c.gameObject.activeInHierarchy).ToArray();
		}

		public static Object Instantiate(Object original) { return Clone(original, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object o = Clone(original, null);
			Transform t = (o as GameObject)?.transform ?? (o as Component)?.transform;
			if (t != null) { t.position = position; t.rotation = rotation; }
			return o;
		}
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Clone(original, parent); }

		// Deep copy of the hierarchy; references into it are remapped to the copies.
		static Object Clone(Object original, Transform parent)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { Object o = (Object)original.MemberwiseClone(); o._id = ++_nextId; return o; }
			var map = new Dictionary<object, object>();
			GameObject root = CloneTree(src, map);
			root.name = src.name + "(Clone)";
			foreach (var pair in map.ToArray())
				if (pair.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)pair.Value, map);
			if (parent != null) root.transform.SetParent(parent, false);
			root.WakeTree();
			return original is Component ? (Object)map[original] : root;
		}
		static GameObject CloneTree(GameObject s, Dictionary<object, object> map)
		{
			var d = new GameObject(s.name) { _activeSelf = s._activeSelf, tag = s.tag, layer = s.layer };
			map[s] = d;
			map[s.transform] = d.transform;
			d.transform.CopyFrom(s.transform);
			foreach (Component c in s._components) if (!(c is Transform)) map[c] = d.Attach(c.GetType());
			foreach (Transform ch in s.transform._children) CloneTree(ch.gameObject, map).transform.SetParent(d.transform, false);
			return d;
		}
		static void CopyFields(Component s, Component d, Dictionary<object, object> map)
		{
			Assembly engine = typeof(Object).Assembly;
			for (Type t = s.GetType(); t != typeof(Object); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour) || t == typeof(Component)) continue;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// like Unity's serializer: engine types copy all, scripts their public / [SerializeField] fields
					bool copy = t.Assembly == engine || (f.IsPublic && !f.IsNotSerialized) || f.IsDefined(typeof(SerializeField), false);
					if (copy) f.SetValue(d, Remap(f.GetValue(s), map));
				}
			}
			d.OnCloned();
		}
		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (map.TryGetValue(v, out m)) return m;
			if (v is Events.UnityEventBase e) return e.Clone();
			if (v is Array a)
			{
				var n = (Array)a.Clone();
				for (int i = 0; i < n.Length; i++) n.SetValue(Remap(a.GetValue(i), map), i);
				return n;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object x in (IList)v) l.Add(Remap(x, map));
				return l;
			}
			return v;
		}
	}

	public partial class GameObject : Object
	{
		internal bool _activeSelf = true, _keep;
		internal readonly List<Component> _components = new List<Component>();
		Transform _transform;
		public string tag { get; set; } = "Untagged";
		public int layer { get; set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			Attach(typeof(RectTransform));
			EngineHost._objects.Add(this);
		}
		public GameObject(string name, params Type[] components) : this(name) { foreach (Type t in components) AddComponent(t); }

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return _activeSelf; } }
		public bool activeInHierarchy { get { return _activeSelf && (_transform._parent == null || _transform._parent.gameObject.activeInHierarchy); } }
		public bool CompareTag(string t) { return tag == t; }

		internal Component Attach(Type t)
		{
			Component.s_attaching = this;
			Component c = (Component)Activator.CreateInstance(t, true);
			c._go = this;
			if (c is Transform tr) _transform = tr;
			_components.Add(c);
			EngineHost._components.Add(c);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			if (typeof(Transform).IsAssignableFrom(t)) return _transform;
			Component c = Attach(t);
			(c as MonoBehaviour)?.Wake();
			return c;
		}

		public T GetComponent<T>() { foreach (Component c in _components) if (c is T x && !c._destroyed) return x; return default(T); }
		public Component GetComponent(Type t) { return _components.FirstOrDefault(c => t.IsInstanceOfType(c) && !c._destroyed); }
		public T[] GetComponents<T>() { return _components.Where(c => !c._destroyed).OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			return Tree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents<T>()).ToArray();
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = _transform; t != null; t = t._parent) { T c = t.gameObject.GetComponent<T>(); if (c != null) return c; }
			return default(T);
		}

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
			if (now == wasActive) return;
			foreach (GameObject g in Tree().ToArray())
				foreach (MonoBehaviour b in g._components.OfType<MonoBehaviour>().ToArray()) if (now) b.Wake(); else b.Sleep();
		}
		internal IEnumerable<GameObject> Tree()
		{
			yield return this;
			foreach (Transform c in _transform._children.ToArray()) foreach (GameObject g in c.gameObject.Tree()) yield return g;
		}
		internal void WakeTree() { foreach (GameObject g in Tree().ToArray()) foreach (MonoBehaviour b in g._components.OfType<MonoBehaviour>().ToArray()) b.Wake(); }
		internal void DestroyNow()
		{
			if (_destroyed) return;
			foreach (Transform ch in _transform._children.ToArray()) ch.gameObject.DestroyNow();
			foreach (Component c in _components.ToArray()) c.DestroyNow();
			_destroyed = true;
			if (_transform._parent != null) _transform._parent._children.Remove(_transform);
			EngineHost._objects.Remove(this);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (MonoBehaviour b in _components.OfType<MonoBehaviour>().ToArray()) if (!b._destroyed) any |= b.Call(methodName, value, true);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + methodName + " has no receiver! (" + name + ")");
		}

		// Active objects only; "a/b" walks the hierarchy from an object named a ("/a/b": a is a root).
		public static GameObject Find(string name)
		{
			string[] p = name.Split(new[] { '/' }, 2);
			bool rootOnly = name.StartsWith("/");
			if (rootOnly) p = name.Substring(1).Split(new[] { '/' }, 2);
			foreach (GameObject g in EngineHost._objects.ToArray())
			{
				if (g.name != p[0] || !g.activeInHierarchy || (rootOnly && g._transform._parent != null)) continue;
				if (p.Length == 1) return g;
				Transform t = g._transform.Find(p[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}

	public partial class Component : Object
	{
		internal static GameObject s_attaching;
		internal GameObject _go;
		protected Component() { _go = s_attaching; s_attaching = null; }

		public GameObject gameObject { get { return _go; } }
		public Transform transform { get { return _go.transform; } }
		public override string name { get { return _go != null ? _go.name : base.name; } set { if (_go != null) _go.name = value; else base.name = value; } }
		public string tag { get { return _go.tag; } set { _go.tag = value; } }
		public bool CompareTag(string t) { return _go.tag == t; }
		public T GetComponent<T>() { return _go.GetComponent<T>(); }
		public Component GetComponent(Type t) { return _go.GetComponent(t); }
		public T[] GetComponents<T>() { return _go.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return _go.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return _go.GetComponentsInChildren<T>(includeInactive); }
		public T GetComponentInParent<T>() { return _go.GetComponentInParent<T>(); }
		public void SendMessage(string methodName) { _go.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { _go.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { _go.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { _go.SendMessage(methodName, value, options); }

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
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour b) { if (value) b.Wake(); else b.Sleep(false); }
			}
		}
		public bool isActiveAndEnabled { get { return _enabled && gameObject.activeInHierarchy; } }
	}

	public partial class MonoBehaviour : Behaviour
	{
		internal bool _awoken, _started, _onEnabled;

		// Awake (once) and OnEnable when the object is active; during a scene build both wait for its end.
		internal void Wake()
		{
			if (_destroyed || !gameObject.activeInHierarchy) return;
			if (EngineHost._building) { EngineHost._pendingWake.Add(this); return; }
			if (!_awoken) { _awoken = true; Call("Awake", null, false); }
			if (enabled && !_onEnabled && !_destroyed && gameObject.activeInHierarchy) { _onEnabled = true; Call("OnEnable", null, false); }
		}
		internal void Sleep(bool stopRoutines = true)
		{
			if (_onEnabled) { _onEnabled = false; Call("OnDisable", null, false); }
			if (stopRoutines) StopAllCoroutines();
		}
		internal bool Runnable { get { return !_destroyed && _awoken && enabled && gameObject.activeInHierarchy; } }

		internal bool Call(string method, object arg, bool withArg)
		{
			MethodInfo m = withArg ? EngineHost.FindMethod(GetType(), method, arg, true) : EngineHost.Message(GetType(), method);
			if (m == null) return false;
			object r = null;
			try { r = m.Invoke(this, m.GetParameters().Length == 0 ? null : new[] { arg }); }
			catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
			if (method == "Start" && r is IEnumerator en) StartCoroutine(en);
			return true;
		}

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (!gameObject.activeInHierarchy) { Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!"); return null; }
			return EngineHost.StartRoutine(this, routine);
		}
		public void StopCoroutine(Coroutine routine) { if (routine != null) routine._done = true; }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in EngineHost._routines) if (c._owner == this && c._root == routine) c._done = true; }
		public void StopAllCoroutines() { foreach (Coroutine c in EngineHost._routines) if (ReferenceEquals(c._owner, this)) c._done = true; }
		public void Invoke(string methodName, float time) { EngineHost.StartRoutine(this, InvokeLater(methodName, time)); }
		IEnumerator InvokeLater(string m, float t)
		{
			yield return new WaitForSeconds(t);
			if (!Call(m, null, false)) Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + m + " couldn't be called.");
		}
		public static void print(object message) { Debug.Log(message); }
	}

	public partial class YieldInstruction { }
	public partial class WaitForEndOfFrame : YieldInstruction { }
	public partial class WaitForSeconds : YieldInstruction
	{
		internal float _seconds;
		public WaitForSeconds(float seconds) { _seconds = seconds; }
	}
	public partial class Coroutine : YieldInstruction
	{
		internal MonoBehaviour _owner;
		internal IEnumerator _root;
		internal readonly Stack<IEnumerator> _stack = new Stack<IEnumerator>();
		internal object _wait;
		internal float _until;
		internal int _frame;
		internal bool _inEof, _done;
		internal Coroutine() { }
	}

	public partial class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> _children = new List<Transform>();
		public Vector3 localPosition { get; set; }
		public Vector3 localScale { get; set; } = Vector3.one;
		public Quaternion localRotation { get; set; } = Quaternion.identity;
		public Vector3 position
		{
			get { return _parent == null ? localPosition : _parent.position + localPosition; }
			set { localPosition = _parent == null ? value : value - _parent.position; }
		}
		public Quaternion rotation { get { return localRotation; } set { localRotation = value; } }
		public Transform parent { get { return _parent; } set { SetParent(value); } }
		public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
		public int childCount { get { return _children.Count; } }
		public Transform GetChild(int index) { return _children[index]; }
		public int GetSiblingIndex() { return _parent == null ? 0 : _parent._children.IndexOf(this); }
		public void SetAsLastSibling() { if (_parent != null) { _parent._children.Remove(this); _parent._children.Add(this); } }
		public void SetAsFirstSibling() { if (_parent != null) { _parent._children.Remove(this); _parent._children.Insert(0, this); } }
		public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			bool was = gameObject.activeInHierarchy;
			Vector3 world = position;
			if (_parent != null) _parent._children.Remove(this);
			_parent = p;
			if (p != null) p._children.Add(this);
			if (worldPositionStays) position = world;
			gameObject.Refresh(was);
		}

		// Direct child by name, or a "a/b" path below this transform (inactive children too).
		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				t = t._children.FirstOrDefault(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string n) { return Find(n); }

		internal virtual void CopyFrom(Transform s) { localPosition = s.localPosition; localScale = s.localScale; localRotation = s.localRotation; }
	}

	public partial class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
		public Vector2 anchorMin { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchorMax { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 pivot { get; set; } = new Vector2(0.5f, 0.5f);
		public Vector2 anchoredPosition { get { return localPosition; } set { localPosition = new Vector3(value.x, value.y, localPosition.z); } }
		public Rect rect { get { Vector2 s = sizeDelta; return new Rect(-pivot.x * s.x, -pivot.y * s.y, s.x, s.y); } }
		public void SetSizeWithCurrentAnchors(Axis axis, float size) { sizeDelta = axis == Axis.Horizontal ? new Vector2(size, sizeDelta.y) : new Vector2(sizeDelta.x, size); }
		internal override void CopyFrom(Transform s)
		{
			base.CopyFrom(s);
			var r = s as RectTransform;
			if (r != null) { sizeDelta = r.sizeDelta; anchorMin = r.anchorMin; anchorMax = r.anchorMax; pivot = r.pivot; }
		}
	}
}
