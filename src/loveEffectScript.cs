/*
 * Plays a Spine effect once at Start and replays it after each show call, moving it on the next
 * LateUpdate to the given x plus 100.
 */
using UnityEngine;
using Spine.Unity;

public class loveEffectScript : MonoBehaviour {
	private SkeletonGraphic	_anim;
	private int				_state = 0;
	private float			_posX;

	// Use this for initialization
	void Start () {
		_anim = gameObject.GetComponent<SkeletonGraphic>();
		_anim.AnimationState.SetAnimation(0, "love_effect", false);
	}

	public void show(float posX) {
		_state = 1;
		_posX = posX;
	}

	// Update is called once per frame
	public void LateUpdate () {
	int state = _state;
	_state = 0;

	if (state == 1) {
		int MOVE_X = 100;
		// For example, show(40) places the effect at local x 140, with y and z at 0.
		transform.localPosition = new Vector3(_posX + MOVE_X, 0.0f, 0.0f);
		_anim.AnimationState.SetAnimation(0, "love_effect", false);
	}
	}
}
