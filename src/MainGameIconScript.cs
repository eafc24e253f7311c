/*
 * Drives a Spine button animation through a one-shot request code. show, click and the
 * animation-complete callback set _state, and LateUpdate consumes it, starting the matching
 * animation on track 0. Finishing the fade-in or idle animation requests the idle animation again,
 * so idle repeats until a click.
 */
using UnityEngine;
using Spine.Unity;
using Spine;

public class MainGameIconScript : MonoBehaviour {

	private SkeletonGraphic	_anim;
	private int				_state = 0;

	// Use this for initialization
	void Start () {
		_anim = gameObject.GetComponent<SkeletonGraphic>();
		_anim.AnimationState.Complete += new Spine.AnimationState.TrackEntryDelegate(OnCompleteSpineAnim);
		_state = 1;
	}

	void OnCompleteSpineAnim(TrackEntry track) {

		string name = track.animation.name;
		
		if (name.Equals("next-btn_fadein")) {
			_state = 2;
		}
		if (name.Equals("next-btn_idle_move")) {
			_state = 2;
		}
		if (name.Equals("next-btn_fadeout")) {
		}
	}
	
	public void show() {
		_state = 1;
	}

	public void click() {
		_state = 3;
	}

// Update is called once per frame
public void LateUpdate () {
	int state = _state;
	// Cleared before acting so that each request starts its animation only once.
	_state = 0;

	if (state == 1) {
		_anim.AnimationState.SetAnimation(0, "next-btn_fadein", false);
	}
	if (state == 2) {
		_anim.AnimationState.SetAnimation(0, "next-btn_idle_move", false);
	}
	if (state == 3) {
		_anim.AnimationState.SetAnimation(0, "next-btn_fadeout", false);
	}
	}
}
