/*
 * On start, reads three manager Instance properties and logs two of them. The start button goes to
 * nameInput on first play, otherwise to top with a black fade and "NO_AD".
 */
using UnityEngine;

public class rootTitleScript : MonoBehaviour {
	public string firstScene    = "nameInput";
	public string commonScene   = "top";

	void Start() {
		// 画面を初めて開いた時 ダミーstart
		var a = CommonSoundPlayer.Instance;

		string s;
		s=UnityEngine.Purchasing.IAPButton.IAPButtonStoreManager.Instance.ToString();
		Utility.LOG("start:" + s);

		s=_AdSelectManager.Instance.ToString();
		Utility.LOG("start:" + s);
	}
	
	public void normalStart() {
		CommonSoundPlayer.Instance.playSE("button");
		
		// 最初のマップ時名前入れ
		bool bFlg = _Global.Instance._firstPlay;
		if(bFlg) {
			PotalScript.Instance.changeScene(firstScene);
		} else {
			// rootTop.Start checks for "NO_AD" to skip both its ad count and the ad.
			PotalScript.Instance.changeScene(commonScene, Color.black, "NO_AD");
		}
	}
}
