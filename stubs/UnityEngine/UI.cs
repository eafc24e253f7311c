// Stand-in for the Unity engine's events (UnityEngine.Events) and UI components (UnityEngine.UI): plain data, no drawing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);

	public abstract partial class UnityEventBase
	{
		internal List<Delegate> _calls = new List<Delegate>();
		public void RemoveAllListeners() => _calls.Clear();
		internal UnityEventBase Clone() { var e = (UnityEventBase)MemberwiseClone(); e._calls = new List<Delegate>(_calls); return e; }
		protected T[] Calls<T>() where T : class => _calls.OfType<T>().ToArray();
	}
	public partial class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) => _calls.Add(call);
		public void Invoke() { foreach (var a in Calls<UnityAction>()) a(); }
	}
	public partial class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) => _calls.Add(call);
		public void Invoke(T0 arg0) { foreach (var a in Calls<UnityAction<T0>>()) a(arg0); }
	}
	public partial class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) => _calls.Add(call);
		public void Invoke(T0 arg0, T1 arg1) { foreach (var a in Calls<UnityAction<T0, T1>>()) a(arg0, arg1); }
	}
}

namespace UnityEngine.UI
{
	public partial class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public RectTransform rectTransform => transform as RectTransform;
	}

	public partial class Text : Graphic
	{
		public string text { get; set; } = string.Empty;
		public int fontSize { get; set; } = 14;
		// Each line (text split at '\n') is fontSize * 1.2 high.
		public float preferredHeight => Mathf.Round((string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length) * fontSize * 1.2f);
	}

	public partial class Image : Graphic
	{
		public Sprite sprite { get; set; }
		/// <summary>
		/// Copies the sprite's rect size straight into sizeDelta; Unity's Image.SetNativeSize also
		/// divides it by the pixels-per-unit ratio and sets anchorMax to anchorMin.
		/// </summary>
		public void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
	}

	public partial class Selectable : MonoBehaviour { public bool interactable { get; set; } = true; }

	public partial class Button : Selectable
	{
		/// <summary>
		/// Read-only in this stub; Unity's Button also has a setter that replaces onClick.
		/// </summary>
		public Events.UnityEvent onClick { get; } = new Events.UnityEvent();
	}

	public partial class InputField : Selectable { }
	public partial class ScrollRect : MonoBehaviour { public float verticalNormalizedPosition { get; set; } = 1f; }
	public partial class GridLayoutGroup : MonoBehaviour { public Vector2 cellSize { get; set; } = new Vector2(100f, 100f); }
}
