using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

// Marks an object the game opens and closes with Animator "open" (a popup): closed, its contents
// are out of sight, so the host neither shows nor taps them.
public class UiPopup : MonoBehaviour {
}

/// <summary>
/// Builder helpers for the scenes: objects, texts, images, buttons, popups and sprites.
/// </summary>
public static class Ui {
	// Objects that stand for prefab assets: they live in the scene only to be copied by Instantiate,
	// so the host does not show or tap them.
	public static readonly HashSet<GameObject> Prefabs = new HashSet<GameObject>();

	public static GameObject Obj(string name, GameObject parent = null, bool active = true) {
		GameObject o = new GameObject(name);
		if (parent != null) o.transform.SetParent(parent.transform, false);
		if (!active) o.SetActive(false);
		return o;
	}

	public static T Add<T>(GameObject o) where T : Component {
		return o.AddComponent<T>();
	}

	public static Text Txt(string name, GameObject parent, string text = "", float width = 800, int size = 30, bool active = true) {
		GameObject o = Obj(name, parent, active);
		((RectTransform)o.transform).sizeDelta = new Vector2(width, size * 2);
		Text t = o.AddComponent<Text>();
		t.text = text;
		t.fontSize = size;
		return t;
	}

	public static Image Img(string name, GameObject parent, Sprite sprite = null, bool active = true) {
		GameObject o = Obj(name, parent, active);
		Image i = o.AddComponent<Image>();
		i.sprite = sprite;
		return i;
	}

	public static Button Btn(string name, GameObject parent, UnityAction action = null, bool active = true) {
		Image i = Img(name, parent, null, active);
		Button b = i.gameObject.AddComponent<Button>();
		if (action != null) b.onClick.AddListener(action);
		return b;
	}

	public static GameObject Popup(string name, GameObject parent = null, bool active = true) {
		GameObject o = Obj(name, parent, active);
		o.AddComponent<Animator>();
		o.AddComponent<UiPopup>();
		return o;
	}

	// A named sprite on a small blank texture (the art itself is not needed to run the game).
	public static Sprite Spr(string name) {
		Texture2D tex = new Texture2D(4, 4);
		Sprite s = Sprite.Create(tex, new Rect(0, 0, 4, 4), new Vector2(0.5f, 0.5f));
		s.name = name;
		return s;
	}

	// The prefab-like popup of Unity's UI kit: "Window" under "UIroot", holding the message texts.
	public static GameObject Window(GameObject popup) {
		return Obj("Window", Obj("UIroot", popup));
	}

	public static GameObject Prefab(GameObject o) {
		Prefabs.RemoveWhere(p => p == null);
		Prefabs.Add(o);
		return o;
	}

	public static bool IsPrefab(GameObject o) {
		for (Transform t = o.transform; t != null; t = t.parent) {
			if (Prefabs.Contains(t.gameObject)) return true;
		}
		return false;
	}

	// In sight: active, not a prefab, and not inside a closed popup.
	public static bool Visible(GameObject o) {
		if (!o.activeInHierarchy || IsPrefab(o)) return false;
		for (Transform t = o.transform; t != null; t = t.parent) {
			if (t.GetComponent<UiPopup>() != null && !t.GetComponent<Animator>().GetBool("open")) return false;
		}
		return true;
	}
}
