// Stand-in for the Unity engine's events (UnityEngine.Events) and UI components (UnityEngine.UI): plain data, no drawing.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);
	public delegate void UnityAction<T0, T1>(T0 arg0, T1 arg1);
	public delegate void UnityAction<T0, T1, T2>(T0 arg0, T1 arg1, T2 arg2);

	public abstract partial class UnityEventBase
	{
		internal List<Delegate> _calls = new List<Delegate>();
		public void RemoveAllListeners() { _calls.Clear(); }
		internal int ListenerCount { get { return _calls.Count; } }
		internal UnityEventBase Clone() { var e = (UnityEventBase)MemberwiseClone(); e._calls = new List<Delegate>(_calls); return e; }
		protected IEnumerable<T> Calls<T>() where T : class { return _calls.ToArray().Select(d => d as T).Where(d => d != null); }
	}
	public partial class UnityEvent : UnityEventBase
	{
		public void AddListener(UnityAction call) { _calls.Add(call); }
		public void RemoveListener(UnityAction call) { _calls.Remove(call); }
		public void Invoke() { foreach (UnityAction a in Calls<UnityAction>()) a(); }
	}
	public partial class UnityEvent<T0> : UnityEventBase
	{
		public void AddListener(UnityAction<T0> call) { _calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { _calls.Remove(call); }
		public void Invoke(T0 arg0) { foreach (UnityAction<T0> a in Calls<UnityAction<T0>>()) a(arg0); }
	}
	public partial class UnityEvent<T0, T1> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1> call) { _calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1> call) { _calls.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1) { foreach (UnityAction<T0, T1> a in Calls<UnityAction<T0, T1>>()) a(arg0, arg1); }
	}
	public partial class UnityEvent<T0, T1, T2> : UnityEventBase
	{
		public void AddListener(UnityAction<T0, T1, T2> call) { _calls.Add(call); }
		public void RemoveListener(UnityAction<T0, T1, T2> call) { _calls.Remove(call); }
		public void Invoke(T0 arg0, T1 arg1, T2 arg2) { foreach (UnityAction<T0, T1, T2> a in Calls<UnityAction<T0, T1, T2>>()) a(arg0, arg1, arg2); }
	}
}

namespace UnityEngine.UI
{
	using UnityEngine.Events;

	public partial class Graphic : MonoBehaviour
	{
		public Color color { get; set; } = Color.white;
		public bool raycastTarget { get; set; } = true;
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		public virtual void SetNativeSize() { }
	}
	public partial class MaskableGraphic : Graphic { }

	public partial class Text : MaskableGraphic
	{
		public string text { get; set; } = string.Empty;
		public int fontSize { get; set; } = 14;
		public float lineSpacing { get; set; } = 1f;
		public bool supportRichText { get; set; } = true;
		int Lines { get { return string.IsNullOrEmpty(text) ? 0 : text.Split('\n').Length; } }
		// Each line is fontSize * 1.2 high; a character is fontSize wide (half that for ASCII and half-width kana).
		public float preferredHeight { get { return Mathf.Round(Lines * fontSize * 1.2f * lineSpacing); } }
		public float preferredWidth
		{
			get
			{
				if (string.IsNullOrEmpty(text)) return 0f;
				return text.Split('\n').Max(l => l.Sum(c => c < 0x80 || ('\uFF61' <= c && c <= '\uFF9F') ? fontSize * 0.5f : fontSize));
			}
		}
	}

	public partial class Image : MaskableGraphic
	{
		public Sprite sprite { get; set; }
		public bool preserveAspect { get; set; }
		public float fillAmount { get; set; } = 1f;
		public override void SetNativeSize() { if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height); }
	}

	public partial class Selectable : MonoBehaviour
	{
		public bool interactable { get; set; } = true;
		public Graphic targetGraphic { get; set; }
		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
	}

	public partial class Button : Selectable
	{
		public partial class ButtonClickedEvent : UnityEvent { }
		public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
	}

	public partial class InputField : Selectable
	{
		public partial class SubmitEvent : UnityEvent<string> { }
		public partial class OnChangeEvent : UnityEvent<string> { }
		public string text { get; set; } = string.Empty;
		public int characterLimit { get; set; }
		public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
		public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();
	}

	public partial class ScrollRect : MonoBehaviour
	{
		public RectTransform content { get; set; }
		public bool horizontal { get; set; } = true;
		public bool vertical { get; set; } = true;
		public float verticalNormalizedPosition { get; set; } = 1f;
		public float horizontalNormalizedPosition { get; set; }
	}

	public abstract partial class LayoutGroup : MonoBehaviour { }
	public partial class GridLayoutGroup : LayoutGroup
	{
		public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
		public Vector2 spacing { get; set; }
	}
}
