/*
 * Keeps one persistent object that scene changes go through. changeScene records the parameter,
 * takes the one-shot loading flag and starts a coroutine that fades the screen to the given color,
 * waits for the scenario if asked, then loads the scene. The fade panel and end popup are fields
 * set from outside for each scene. The object also shares a screenshot through SocialWorker once
 * the camera has rendered, opens the store page, logs a purchase and opens the quit popup on
 * Escape.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using SWorker;

/// <summary>
/// シーン切り替えの入口。フェード、ロード経由、引数の受け渡し、スクリーンショット共有、戻るキーを受け持つ。
/// </summary>
public class PotalScript : MonoBehaviour {

	//	シングルトン
	static PotalScript _instance = null;

	/// <summary>
	/// Created on first access and kept with DontDestroyOnLoad, so the same instance and its _param
	/// survive scene loads.
	/// </summary>
	public static PotalScript Instance
	{
		get{
			if( null == _instance ){
				var O = new GameObject("PotalScript");
				_instance = O.AddComponent<PotalScript>();
				DontDestroyOnLoad(O);
			}
			return _instance;
		}
	}

	//	各シーンの POTAL_MARK_SCRIPT が渡してくる
	public GameObject _fadePanel;
	public GameObject _AppEndPopup;

	const float FADE_TIME = 0.3f;

	string _param = string.Empty;
	bool _viaLoading = false;
	bool _changing = false;

	public string getParam()
	{
		return _param;
	}

	//	次の切り替え 1 回だけロードを経由する
	public void setViaLoading(bool flg)
	{
		_viaLoading = flg;
	}

	public void changeScene(string name)							{ changeScene(name, Color.black, string.Empty, true); }
	public void changeScene(string name, Color color)				{ changeScene(name, color, string.Empty, true); }
	public void changeScene(string name, Color color, string param)	{ changeScene(name, color, param, true); }

	/// <summary>
	/// fade が false ならフェードアウトせずにすぐ切り替える (中継シーンや、自前でフェード済みの場面)。
	/// 切り替え中に来た要求は無視する (先に始まった切り替えを優先)。
	/// </summary>
	public void changeScene(string name, Color color, string param, bool fade)
	{
		// The loading flag is read and cleared before the busy check, so a request ignored during
		// a change still uses it up.
		bool viaLoading = _viaLoading;
		_viaLoading = false;
		if( _changing ){ return; }
		_changing = true;
		_param = param ?? string.Empty;
		StartCoroutine(changeSceneRoutine(name, color, viaLoading, fade));
	}

	IEnumerator changeSceneRoutine(string name, Color color, bool viaLoading, bool fade)
	{
		if( fade && null != _fadePanel ){
			Image img = _fadePanel.GetComponent<Image>();
			if( null == img ){ img = _fadePanel.GetComponentInChildren<Image>(); }
			_fadePanel.SetActive(true);
			float t = 0f;
			// Alpha follows elapsed time. At 60 fps each frame adds about 0.017 s, so alpha is
			// about 0.5 after 0.15 s; once t reaches 0.3 the loop ends and alpha is set to 1.
			while( null != img && t < FADE_TIME ){
				color.a = Mathf.Min(1f, t / FADE_TIME);
				img.color = color;
				yield return null;
				t += Time.deltaTime;
			}
			if( null != img ){
				color.a = 1f;
				img.color = color;
			}
		}
		//	ロード経由: シナリオを読むならここで読み終わるまで待つ
		if( viaLoading && 0 <= _param.IndexOf("loadSenario") ){
			_SenarioPlayer.Instance.senarioStart();
			while( _SenarioPlayer.Instance.isLoading() ){ yield return null; }
		}
		// _changing is cleared just before LoadScene, so a new request can start from the next
		// scene.
		_changing = false;
		SceneManager.LoadScene(name);
	}

	/// <summary>
	/// カメラの描画が終わってから画面を撮り、SocialWorker で投稿する。image が空でなければ撮らずにその画像を使う。
	/// </summary>
	public void shareWithScreenShot(string service, string text, string url, string image, Action<SocialWorkerResult> callback)
	{
		StartCoroutine(shareRoutine(service, text, url, image, callback));
	}

	IEnumerator shareRoutine(string service, string text, string url, string image, Action<SocialWorkerResult> callback)
	{
		string path = image;
		if( string.IsNullOrEmpty(path) ){
			chkOnPostRender chk = FindObjectOfType<chkOnPostRender>();
			if( null != chk ){
				chk.resetOnPostRenderFlg();
				//	カメラが描画しない場合でも 1 秒で先へ進む
				for( int i = 0; i < 60 && null != chk && !chk.getOnPostRenderFlg(); i++ ){
					yield return null;
				}
			}
			Application.CaptureScreenshot("screenshot.png");
			yield return null;
			// The capture is named screenshot.png, and Post is given that file under
			// persistentDataPath one frame after the capture call.
			path = Application.persistentDataPath + "/screenshot.png";
		}
		SocialWorker.Post(service, text, url, path, (SocialWorkerResult result) => {
			if( null != callback ){ callback(result); }
		});
	}

	public void openStoreURL()
	{
		Application.OpenURL(_ADspotID.storeURL);
	}

	public void FBLogPurchase(float price, string currency, Dictionary<string, object> parameters)
	{
		Facebook.Unity.FB.LogPurchase(price, currency, parameters);
	}

	void Update()
	{
		//	戻るキー: 終了確認。はいで終了、いいえはポップアップが自分で閉じる
		if( Input.GetKeyDown(KeyCode.Escape) && null != _AppEndPopup ){
			CommonMenuScript.openAppEndPopup(_AppEndPopup, () => { Application.Quit(); }, () => {});
		}
	}
}
