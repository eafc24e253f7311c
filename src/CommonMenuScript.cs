/*
 * Shows a confirmation popup with yes and no buttons. It reuses the one named popup instance or
 * instantiates it, indexes every descendant by name, sets the message text, rebinds both buttons
 * and raises the animator's open flag.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class CommonMenuScript : MonoBehaviour {
	
	static
	void childEnumeration( ref Dictionary<string,GameObject> dic, GameObject O )
	{
		// Dictionary.Add throws if two objects in the tree share a name, so names under the popup
		// must be unique.
		dic.Add( O.name, O );
		var t = O.transform;
		for(int i=0;i<t.childCount;i++){
			var C = t.GetChild(i);
			childEnumeration( ref dic, C.gameObject );
		}
	}
	public static
	void openAppEndPopup( GameObject appEndPopup, UnityAction OK, UnityAction NG )
	{
		// Looking up the fixed name first lets repeated calls reuse one popup rather than stacking
		// new copies.
		GameObject O = GameObject.Find ("__AppEndPopup");
		if( null == O ){
			O = GameObject.Instantiate(appEndPopup);
			O.name = "__AppEndPopup";
		}

		var obj = new Dictionary<string,GameObject>();
		childEnumeration(ref obj,O.gameObject);
		
		//	本文書き換え
		Text txt = obj["Text"].GetComponent<Text>();
		txt.text = localizeText.END_MESSAGE;
		
		//	ボタン取得
		var objYes = obj["ButtonYes"];
		var objNo  = obj["ButtonNo"];
		
		//	イベント登録
		if( null != objYes ){
			var butOK = objYes.GetComponent<Button>();
			// Clearing listeners first stops callbacks from earlier calls firing again on the
			// reused popup. Each button then runs its callback and lowers the open flag.
			butOK.onClick.RemoveAllListeners();
			butOK.onClick.AddListener(OK);
			butOK.onClick.AddListener(()=>{
				O.GetComponent<Animator>().SetBool("open",false);
			});
		}
		if( null != objNo ){
			var butNO  = objNo.GetComponent<Button>();
			butNO.onClick.RemoveAllListeners();
			butNO.onClick.AddListener(NG);
			butNO.onClick.AddListener(()=>{
				O.GetComponent<Animator>().SetBool("open",false);
			});
		}
		

		//	ポップアップを出す
		O.GetComponent<Animator>().SetBool("open",true);
	}
}
