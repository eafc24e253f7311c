/*
 * Waits two seconds after the scene starts, then switches to the title scene once.
 */
using UnityEngine;

public class rootStart : MonoBehaviour {
	public float _timer;
	public bool _flg;

	void Start () {
		_timer = 0.0f;
	}
	
	void Update () {
		// Once set, _flg stops further changeScene calls.
		if(_flg)return;
		_timer += Time.deltaTime;
		if(2.0f<=_timer) {
			PotalScript.Instance.changeScene("title");
			_flg = true;
		}
	}
}
