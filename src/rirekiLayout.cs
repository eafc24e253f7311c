/*
 * Lays out a long markup text as a column of Text children holding up to ten entries each, then
 * sizes the container to their total height so the scroll view can scroll it. Existing children
 * are hidden and then reused by name, and missing ones are cloned from the _rirekiText template.
 */
using UnityEngine;
using UnityEngine.UI;

public class rirekiLayout : MonoBehaviour {

	public	GameObject	_rirekiRoot;
	public	GameObject	_scrollView;
	public	GameObject	_rirekiText;
	private float		_lastPosition = 0;

	public void updateContentSize(string body) {
		// Tabs are stripped first so that only [RET] markers become split points; a body with no
		// marker yields a single entry.
		string[] lines = body.Replace("\t", string.Empty).Replace("[RET]", "\t").Split('\t');

		var cnt = this.transform.childCount;
		for (var i = 0; i < cnt; i++) {
			this.transform.GetChild (i).gameObject.SetActive (false);
		}
		
		float currentY = 0;
		var total = lines.Length;
		var splitCounter = -1;
		GameObject group = null;
		Text component = null;

		for (int n = 0; n < total; n++) {
			// Entries 0–9 go to group 0 and entries 10–19 to group 1; when the group changes, the
			// previous group's preferredHeight moves the offset down so the groups stack.
			int splitIndex = n / 10;
			string name = "RirekiText (" + splitIndex + ")";
			if (splitIndex != splitCounter)
			{
				splitCounter = splitIndex;
				if (null != component) {
					currentY += component.preferredHeight;
				}
				group = null;
				component = null;
			}

			if (null == group) {
				Transform childTransform = this.transform.FindChild(name);
				if (null != childTransform) {
					group = childTransform.gameObject;
					group.SetActive(true);
					// Placed at negative currentY, so each group sits directly below the one
					// before it.
					group.GetComponent<RectTransform>().localPosition = new Vector3(0, -currentY,0);
					component = group.GetComponent<Text>();
					component.text = string.Empty;
				}
			}
			if (null == group) {
				group = Object.Instantiate(_rirekiText);
				group.SetActive(true);
				group.transform.SetParent(this.transform);
				group.name = name;
				group.transform.localScale = new Vector3(1f,1f,1f);
				group.transform.localRotation = Quaternion.Euler(new Vector3(0,0,0));
				group.GetComponent<RectTransform>().localPosition = new Vector3(0, -currentY,0);
				component = group.GetComponent<Text>();
				component.text = string.Empty;
			}
			if (null == component) {
				continue;
			}
			component.text += lines[n];
		}
		if (null != component) {
			currentY += component.preferredHeight;
		}

		var rectTransform = this.GetComponent<RectTransform>();
		// Width is fixed at 833; height is the sum of all group heights.
		rectTransform.sizeDelta = new Vector2(833, currentY);

		_lastPosition = 1.0f;
	}
	
	public void resetScrollPos() {
		ScrollRect scroll = _scrollView.GetComponent<ScrollRect>();
		// 0 is the bottom of the scroll range, so the newest entries are shown.
		scroll.verticalNormalizedPosition = 0;
	}
	
}
