/*
 * On Start, hands its two inspector-assigned objects to the PotalScript singleton, replacing the
 * ones it held.
 */
using UnityEngine;

public class POTAL_MARK_SCRIPT : MonoBehaviour {
	public GameObject _fadePanel;
	public GameObject _AppEndPopup;
	// Use this for initialization
	void Start () {
		PotalScript.Instance._fadePanel = _fadePanel;
		PotalScript.Instance._AppEndPopup = _AppEndPopup;
	}
}
