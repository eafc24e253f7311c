/*
 * Runs the top screen. Awake sets the scenario position for the current actor. Start marks first
 * play done, loads the face image and a random top line, and picks the prologue or continue
 * sprite. It may then show one review or how-to popup; if no popup shows and "NO_AD" is absent,
 * every third visit opens an ad. Share results reach a callback that only stores them, and Update
 * shows the outcome two seconds later.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

public class rootTop : MonoBehaviour {
	
	/// <summary>
	/// Static, so the count persists across scene loads. It rises only on visits with no popup and
	/// no "NO_AD"; the 3rd, 6th and later multiples open the ad.
	/// </summary>
	public static int _AdCount = 0;
	
	public rootTopDiamond _rootTopDiamond;
	
	public GameObject _button2;
	public Sprite _prologue;
	public Sprite _continue;

	public GameObject _actorBody;
	public GameObject _actorFace;
	public GameObject _mesBoxText;
	public GameObject _mesBox;
	public GameObject[] _facePanel;
	
	public GameObject _PopupReviewOne;
	public GameObject _PopupReviewAll;
	public GameObject _PopupHowToPlay;
	public GameObject _blackPanel;
	public GameObject _popupMessage;
	public Text _popupMessageText;

	/// <summary>
	/// Update acts only when this equals 7, which the share callback sets, and resets it to 0 once
	/// handled.
	/// </summary>
	private int _checkSwResult;
	private string _SwServiceType;
	private SWorker.SocialWorkerResult _SwResult;
	private float _SwTimer;
	
	void UI(GameObject obj, bool flg) {
		obj.GetComponent<Animator>().SetBool("open", flg);
	}
	
	/// <summary>
	/// Priority is all-clear, then one-clear, then first-clear. Only the first flag equal to 1
	/// opens its popup and is set to -1 so it does not return; lower flags wait for a later visit.
	/// Returning true makes Start skip the ad.
	/// </summary>
	public bool chkOpenReviewUI() {
		bool c1 = (_Global.Instance._clear1ReviewStep == 1);
		bool ca = (_Global.Instance._clearAllReviewStep == 1);
		bool cf = (_Global.Instance._clearFirst == 1);
		
		closeReviewUI();
		
		if(true == ca) {
			_PopupReviewAll.SetActive(true);
			_Global.Instance._clearAllReviewStep = -1;
			return true;
		} else
		if(true == c1) {
			UI(_PopupReviewOne, true);
			_Global.Instance._clear1ReviewStep = -1;
			return true;
		} else 
		if(true == cf) {
			UI(_PopupHowToPlay, true);
			_Global.Instance._clearFirst = -1;
			return true;
		}
		
		return false;
	}
	
	public void closeReviewUI() {
		UI(_PopupReviewOne, false);
		UI(_PopupReviewAll, false);
		UI(_PopupHowToPlay, false);
	}
	
	public void gotoShop() {
		_AdSelectManager.Instance.closeAdPattern2();
		PotalScript.Instance.changeScene("shop");
	}
	
	public void gotoGame() {
		bool bFlg = _rootTopDiamond.comsumeDiamond();
		if(bFlg) {
			_AdSelectManager.Instance.closeAdPattern2();
			PotalScript.Instance.changeScene("MainGameStep1");
			CommonSoundPlayer.Instance.playSE("button");
		}
	}
	
	// １ボタンメソッド（プロローグ/はじめから）
	private void updateButton2() {
		string actorName = _Global.Instance.CURRENT_ACTOR_NAME;
		int capter = _Global.Instance.GET_CAPTER(actorName);
		int scriptNumber = _Global.Instance.GET_SCRIPT_NUMBER(actorName);
		// The prologue sprite shows when no actor is set or both chapter and script number are 0;
		// otherwise the continue sprite shows.
		bool bFlg = (actorName.Equals(string.Empty) || (0 == capter && 0 == scriptNumber));
		
		Utility.setComponentImage(_button2, (true == bFlg) ? _prologue : _continue);
	}

	/// <summary>
	/// Waits frame by frame until the cache reports all loads finished, then puts the same image on
	/// every face panel.
	/// </summary>
	private IEnumerator loadFace() {
		string actorName = _Global.Instance.CURRENT_ACTOR_NAME;
		viewImageListUnit U = viewImageList.Instance.getSceneImage(actorName, localizeText.VIEWIMAGELIST_DIAMOND_CURE);

		_MyCache.Instance.registTextureFromResourceBytesAsync(U.backImage);
		while(_MyCache.Instance.checkFinishAllRoutine() == false) {
			yield return null;
		}

		foreach(GameObject obj in _facePanel) {
			_MyCache.Instance.setImage(obj, U.backImage);
		}
		yield return null;
	}
	
	// ロード
	private void loadTopActor() {
		// These stay hidden unless setTopActor's callback brings a flowData with isResult true.
		_actorBody.SetActive(false);
		_actorFace.SetActive(false);
		_mesBoxText.SetActive(false);
		_mesBox.SetActive(false);
		StartCoroutine(setTopActor(localizeText.FILENAME_xlsx_top, delegate(flowData F){
			if(false == F.isResult){ return;}
			
			_actorBody.SetActive(true);
			_actorFace.SetActive(true);
			_mesBoxText.SetActive(true);
			_mesBox.SetActive(true);
			
			_MyCache.Instance.setImageRange(_actorBody, F.image1, 700.0f, 700.0f);
			_MyCache.Instance.setImageRange(_actorFace, F.image2, 700.0f, 700.0f);
			string text = KINSOKU.chk(F.bodyText, _mesBoxText);
			Utility.setComponentText(_mesBoxText, text);
		}));
	}


	/// <summary>
	/// Awake runs before every Start, so the scenario player is set before other objects start.
	/// </summary>
	void Awake() {
		_Global g = _Global.Instance;
		string actorName = g.CURRENT_ACTOR_NAME;
		int capter = g.GET_CAPTER(actorName);
		int scriptNum = g.GET_SCRIPT_NUMBER(actorName);
		_SenarioPlayer.Instance.initSenarioNumber(actorName, capter, scriptNum);
	}

	void Start() {
		_Global.Instance._firstPlay = false;

		StartCoroutine(loadFace());
		loadTopActor();
		updateButton2();

		// レビュー促しポップアップ ＆ 広告（ゲーム開始時点で広告が出ていないか）
		bool aFlg = chkOpenReviewUI();
		bool bFlg = (PotalScript.Instance.getParam().IndexOf("NO_AD")!=-1);
		
		if(aFlg || bFlg) {
		} else {
			_AdCount++;
			if( (_AdCount % 3) == 0 ) {
				_AdSelectManager.Instance.openAdPattern2();
			}
		}
		
		AdWallTapjoy.checkTapjoyBalance();
	}
	
	void Update() {
		// SNS投稿エラーはブラックパネル消す＆ポップアップ
		if(7 == _checkSwResult) {
			_SwTimer += Time.deltaTime;
			if( 2.0f <= _SwTimer) {
				_blackPanel.SetActive(false);
				_checkSwResult = 0;
				if(SWorker.SocialWorkerResult.Success == _SwResult) {
				} else
				if(SWorker.SocialWorkerResult.Cancel == _SwResult) {
					openPopupErrorMessage(_SwServiceType, 1);
				} else {
					openPopupErrorMessage(_SwServiceType, 0);
				}
			}
		}
	}
	
	public void reviewShare(string serviceType) {
		closeReviewUI();
		
		string[] L = Utility.LOAD_LINE(localizeText.FILENAME_xlsx_clear_share, 0);
		string text = Utility.LIST_ITEM(L, 1);
		
		// The panel stays up until Update handles the stored share result.
		_blackPanel.SetActive(true);
		
		PotalScript.Instance.shareWithScreenShot(serviceType, text, _ADspotID.storeURL, string.Empty, 
			delegate(SWorker.SocialWorkerResult result) {
				_checkSwResult = 7;
				_SwTimer = 0.0f;
				_SwServiceType = serviceType;
				_SwResult = result;
			}
		);
	}

	public void reviewOpenURL() {
		closeReviewUI();
		PotalScript.Instance.openStoreURL();
	}
	
	/// <summary>
	/// Reads rows, deletes "[R]" markers outright, and keeps rows whose second column is the
	/// current actor, or KOTONE_NAME when no actor is set. With no match it returns a default
	/// flowData, which loadTopActor ignores.
	/// </summary>
	public IEnumerator setTopActor(string filename, UnityEngine.Events.UnityAction<flowData> resultCallback) {
		string script = Utility.LOAD(filename);
		string actorName = _Global.Instance.CURRENT_ACTOR_NAME;
		
		// データ取得
		string[] data = script.Replace("[R]", string.Empty).Split(new char[]{'\n'});
		List<string> list = new List<string>();
		foreach(string unitNow in data) {
			string[] dataUnit  = unitNow.Split(new char[]{','});
			if( dataUnit.Length < 2 ) continue;

			string name        = dataUnit[1];
			if(name.Equals(actorName)) {
				list.Add(unitNow);
			} else if(actorName.Equals(string.Empty) && name.Equals(localizeText.KOTONE_NAME)) {
				// ゲーム開始時はコトネ
				list.Add(unitNow);
			}
		}
		if( 0 >= list.Count ) {
			resultCallback(new flowData());
			yield break;
		}
		// Random pick, e.g. a value of 0.5 gives 49999 % 3 = 1 for three rows.
		int idx = (int)(UnityEngine.Random.value * 99999.0f) % list.Count;
		string[] unit = list[idx].Split(new char[]{','});
		
		flowData F = new flowData();
		F.isResult = true;
		// "-*-COMMA-*-" restores commas that would otherwise have split the row.
		F.actorName = unit[1].Replace("-*-COMMA-*-", ",");
		F.bodyText  = unit[2].Replace("-*-COMMA-*-", ",");
		F.image1    = unit[3];
		F.image2    = unit[4];
		F.faceIcon  = unit[5];

		_MyCache.Instance.registTextureFromResourceBytesAsync(F.image1);
		_MyCache.Instance.registTextureFromResourceBytesAsync(F.image2);
		_MyCache.Instance.registTextureFromResourceBytesAsync(F.faceIcon);
		// The callback fires only after all three textures are cached, so setImageRange finds
		// them.
		while(_MyCache.Instance.checkFinishAllRoutine() == false) {
			yield return new WaitForEndOfFrame();
		}
		resultCallback(F);
		yield return null;
	}
	
	/// <summary>
	/// Type 1 shows the cancel text; any other type shows the error text with "[N]" replaced by the
	/// service type.
	/// </summary>
	public void openPopupErrorMessage(string serviceType, int type) {
		if(1 == type) {
			openPopupMessage(localizeText.SNS_CANCEL); return;
		}
		string str = localizeText.ERROR_SHARE;
		str = str.Replace("[N]", serviceType);
		openPopupMessage(str);
	}
	
	public void openPopupMessage(string str) {
		_popupMessageText.text = str;
		UI(_popupMessage, true);
	}
	
	public void closePopupMessage() {
		UI(_popupMessage, false);
	}
}
