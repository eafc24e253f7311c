/*
 * Runs the diamond panel of the top screen: each frame it redraws the free diamonds, the purchased
 * count and the daily movie allowance, and it chooses which popup to show before a scenario
 * starts. It also turns completed reward videos, social shares and Tapjoy offer-wall points into
 * extra free diamonds. Counters and timestamps live on _Global.Instance, and openPopupUI records
 * in _consumeFlg which kind of diamond comsumeDiamond later marks for use. Asynchronous results
 * come in by polling AdVideo, through a share callback that arms a timer read in Update, and
 * through two public static fields consumed by updateTapjoyButton. A black panel blocks input
 * while any of these waits is in progress.
 */
using UnityEngine;
using UnityEngine.UI;
using SWorker;

public class rootTopDiamond : MonoBehaviour
{
	/// <summary>
	/// callTapjoy clears this; when it is found true, updateTapjoyButton clears it again and lifts
	/// the black panel.
	/// </summary>
	public static bool TAPJOY_ERROR = false;


	public rootTop 	_rootTop;

	public GameObject _frame1;
	public GameObject _frame2;
	public GameObject _frame1Button;
	public GameObject _frame1Text;

	public Sprite _onDiamond;
	public Sprite _offDiamond;

	public Sprite _normalDiamondButton;
	public Sprite _grayDiamondButton;

	public GameObject	_PopupUIType1;
	public GameObject	_PopupUIType2;
	public GameObject	_PopupUIType3;
	public GameObject	_PopupUIType4;

	public GameObject _MovieCountUI;
	public Sprite[] _movieCount;

	/// <summary>
	/// Set by openPopupUI: 0 free play, 1 normal diamond, 2 purchased diamond, -1 none available.
	/// </summary>
	int _consumeFlg = -1;


	public GameObject 	_PopupDiamondRecover;
	public GameObject 	_PopupDiamondRecoverSuccess;

	public GameObject	_PopupLuckyDiamond;
	public GameObject	_luckyDiamondActorBody;
	public GameObject	_luckyDiamondActorFace;
	public GameObject	_luckyDiamondMesBoxText;
	public GameObject	_luckyDiamondMesBox;
	public GameObject	_luckyDiamondItem;
	/// <summary>
	/// 7 while a share result waits to be handled in Update, 0 otherwise.
	/// </summary>
	int 				_checkSwResult = 0;
	string				_SwServiceType;
	SocialWorkerResult	_SwResult;
	float				_SwTimer;

	public Button	_tapjoyButton;
	public GameObject	_videoButton;
	public GameObject	_PopupUIType3VideoButton;

	//UI open close

	void UI(GameObject obj, bool flg){

		// Each popup object must carry an Animator with an "open" bool; a missing Animator throws
		// here.
		obj.GetComponent<Animator>().SetBool("open",flg);
	}


	void closeUI(){

		UI(_PopupUIType1,false);
		UI(_PopupUIType2,false);
		UI(_PopupUIType3,false);
		UI(_PopupUIType4,false);
		UI(_PopupDiamondRecover,false);
		UI(_PopupDiamondRecoverSuccess,false);
		UI(_PopupLuckyDiamond,false);
	}



	public void closePopupUI(){

		closeUI();
	}

	public void closeDiamondRevocerUI(){

		closeUI();
	}

	/// <summary>
	/// Closes every popup, then opens exactly one chosen in priority order: free scenario, normal
	/// diamond, purchased diamond, then the video offer.
	/// </summary>
	public void openPopupUI(){

		closePopupUI();
		closeDiamondRevocerUI();

		CommonSoundPlayer.Instance.playSE("button");


		_Global global = _Global.Instance;

		//●新しいシナリオでは宝石は使わない
		string name = global.CURRENT_ACTOR_NAME;
		int nowCapter		= global.GET_CAPTER(name);
		int nowScriptNumber	= global.GET_SCRIPT_NUMBER(name);
		int reachCapter			= global.GET_REACH_CAPTER(name);
		int reachScriptNumber	= global.GET_REACH_SCRIPT_NUMBER(name);

		bool new1 = (nowCapter < reachCapter);
		bool new2 = (nowCapter == reachCapter) && (nowScriptNumber <= reachScriptNumber);
		bool new3 = (name.Length <= 0);
		// True when the current position is at or before the reached one, or no actor name is set.
		// Example: chapter 2 script 5 against reached chapter 2 script 7 gives new2 true, so no
		// diamond is needed; chapter 3 against reached chapter 2 gives all false and falls through
		// to the diamond checks.
		bool isNewScenario = new1 || new2 || new3;
		if(isNewScenario){

			UI(_PopupUIType4,true);
			GameObject winobj = _PopupUIType4.transform.FindChild("UIroot").FindChild("Window").gameObject;
			Utility.setChildComponentText(winobj,"Text1",_SenarioPlayer.Instance.getSenarioInfo());
			_consumeFlg = 0;
			return;
		}



		//●あるなら通常宝石
		int useDiamond1 = global.GET_NORMAL_DIAMOND();

		// Normal diamonds are preferred, so purchased ones are offered only when no normal ones
		// remain.
		if(1 <= useDiamond1){

			UI(_PopupUIType1,true);
			GameObject winobj = _PopupUIType1.transform.FindChild("UIroot").FindChild("Window").gameObject;
			Utility.setChildComponentText(winobj,"Text1",_SenarioPlayer.Instance.getSenarioInfo());
			_consumeFlg = 1;
			return;
		}

		//●あるなら購入した宝石
		int useDiamond2 = global.GET_PURCHASE_DIAMOND();

		if(1 <= useDiamond2){

			UI(_PopupUIType2,true);
			GameObject winobj = _PopupUIType2.transform.FindChild("UIroot").FindChild("Window").gameObject;
			Utility.setChildComponentText(winobj,"Text1",_SenarioPlayer.Instance.getSenarioInfo());
			_consumeFlg = 2;
			return;
		}

		//●通常宝石と購入した宝石がない場合
		AdVideo.Instance.resetPriorityVideoReward(true);
		UI(_PopupUIType3,true);
		_consumeFlg = -1;
	}





	public void openDiamondRecoverUI(){

		closePopupUI();

		UI(_PopupDiamondRecover,true);

		AdVideo.Instance.resetPriorityVideoReward(true);
	}

	public void openDiamondRecoverSuccessUI(){

		closePopupUI();

		UI(_PopupDiamondRecoverSuccess,true);

		_Global global = _Global.Instance;
		int normalDiamod = global.GET_NORMAL_DIAMOND();
		// Adds one with no cap here.
		global.SET_NORMAL_DIAMOND(normalDiamod+1);
	}


	public void openShaerUI(){

		closePopupUI();

		UI(_PopupLuckyDiamond,true);

		_luckyDiamondActorBody.SetActive(false);
		_luckyDiamondActorFace.SetActive(false);
		_luckyDiamondMesBoxText.SetActive(false);
		_luckyDiamondMesBox.SetActive(false);
	}

	public void luckyShare(string serviceType){

		closePopupUI();

		string[] lines = Utility.LOAD_LINE(localizeText.FILENAME_xlsx_lucky_share,0);
		// Takes the second line of the loaded text and turns each "[R]" marker into a line break.
		string text = Utility.LIST_ITEM(lines,1).Replace("[R]","\n");

		_rootTop._blackPanel.SetActive(true);
		// The callback only stores the result and starts a timer; Update acts on it two seconds
		// later.
		PotalScript.Instance.shareWithScreenShot(serviceType,text,_ADspotID.storeURL,string.Empty,
			(SocialWorkerResult result)=>{
				
				_checkSwResult 		= 7;
				_SwTimer 			= 0;
				_SwServiceType 		= serviceType;
				_SwResult 			= result;
		
			}
		);
	}
		
		
	

	/// <summary>
	/// Does not subtract anything: it checks the chosen stock again and sets a use flag on
	/// rootMainGameStep2. Case 0 succeeds without setting a flag, and -1 or an empty stock returns
	/// false.
	/// </summary>
	public bool comsumeDiamond(){
		
		_Global global = _Global.Instance;

		switch(_consumeFlg){
		case 0:
			return true;
		case 1:
			//通常
			int normalDiamod = global.GET_NORMAL_DIAMOND();
		
			if(1 <= normalDiamod){
				
				rootMainGameStep2.USE_NORMAL_DIAMOND = 1;
				return true;		
			}
			break;
		case 2:
			//購入した
			int purchaseDiamod = global.GET_PURCHASE_DIAMOND();
		
			if(1 <= purchaseDiamod){
				
				rootMainGameStep2.USE_PURCHASE_DIAMOND = 1;
				return true;
			}		
			break;

		}
		return false;
	}




	public void callPlayVideo(){
		
		_rootTop._blackPanel.SetActive(true);
		AdVideo.Instance.callShow();
	}






	void updateDiamod(){

		_Global global = _Global.Instance;



	
		//1日に貰える宝石のメインゲームにおける消費数を最大値に戻す
		long curTime1 = Utility.currentTimeSeconds();
		// Timestamps are reduced to whole-day indices, so any later day index triggers the refill,
		// however few seconds have passed.
		long curDay  = curTime1/Utility.DAYSEC;

		long svTime1 = global._normalDiamodTimer;
		long svDay   = svTime1/Utility.DAYSEC;



		if(svDay < curDay){

			//持ってる宝石を最大値に変更
			global.SET_NORMAL_DIAMOND(5);

			//動画で回復する為のカウンタを回復
			global._normalDiamodTimer = curTime1;
			global._moviePlayCountInDay = 0;

			//●ラッキーダイヤカウンタを回復
			global._luckyCount = 0;			

		}



		//貰える宝石のメインゲームにおける消費数
		int normalDiamod = global.GET_NORMAL_DIAMOND();

		for (int i = 1; i <= 5; i++) {

			string name		= "frame1Icon"+i;
			// Example: with 3 normal diamonds icons 1 to 3 show the lit sprite and 4 to 5 the
			// unlit one.
			Sprite sprite 	= (i<=normalDiamod)?_onDiamond:_offDiamond;
			Utility.setChildComponentImage(_frame1,name,sprite);
		}





		//購入可能な宝石のメインゲームにおける消費数
		int purchaseDiamod = global.GET_PURCHASE_DIAMOND();
		Utility.setChildComponentText(_frame2,"frame2Text",purchaseDiamod+"");


		//返却表示
		int playCount = _Global.Instance._moviePlayCountInDay;
		playCount = (playCount <= 0)?0:playCount;
		playCount = (3 <= playCount)?3:playCount;

		// Remaining plays after clamping the count to 0..3; example: 1 play used gives state 2 and
		// shows _movieCount[2], while 3 used gives 0 and hides the counter. The array needs at
		// least four entries.
		int state = (3-playCount);

		Sprite sprite2 	= _movieCount[state];
		Utility.setComponentImage(_MovieCountUI,sprite2);
		_MovieCountUI.SetActive((1<=state));
		


		recoverDiamondButtonUpdate();
	}






	/// <summary>
	/// Returns 1 when the stock is full or today's three videos are used (gray button, no action,
	/// video button disabled), 2 when recovery is open (button opens the recover popup, video
	/// enabled), and 3 during the cooldown (countdown text, video disabled).
	/// </summary>
	int recoverDiamondButtonUpdate(){

		_Global global = _Global.Instance;



		//●アイテム
		int normalDiamod = global.GET_NORMAL_DIAMOND();





		//回復系処理
		int state = 0;


		//現在時刻(秒)
		long curTime  = Utility.currentTimeSeconds();
	
		//前回見た時刻(秒)
		long svTime 	= global._lastMovieTimer;

		//3時間 - 前回、見た時から3時間以上空いたか or 終了時刻
		long left 		= Utility.CURE_SEC - (curTime-svTime);
		// left counts the remaining cooldown seconds since the last completed video; a positive
		// value means the cooldown is still running.
		bool isMovie 	= (0 < left);


		//1日に見る動画の制限
		bool isPlayLimit = (3 <= _Global.Instance._moviePlayCountInDay);


		//アイテムの数が満タン　土ボタン表示
		if(5 <= normalDiamod){

			state = 1;
		}else{

			//下限値にいるので制限がかかる
			if(isPlayLimit){

				state = 1;
			}else{

				if(isMovie){

					state = 3;
				}else{
					
					state = 2;
				}
			}
		}



		//土
		if(state == 1){

			_frame1Button.SetActive(true);
			_frame1Text.SetActive(false);
			Utility.setComponentImage(_frame1Button,_grayDiamondButton);
			// The empty listener replaces the previous one, so the gray button does nothing when
			// tapped.
			Utility.setComponentButtonListener(_frame1Button,()=>{
			});

			Utility.getChildComponent<Image>(_PopupUIType3VideoButton,"CureText1").enabled = false;
			Utility.getChildComponent<Image>(_PopupUIType3VideoButton,"CureText2").enabled = true;
			_PopupUIType3VideoButton.GetComponent<Button>().interactable = false;
		}


		//ボタン
		if(state == 2){

			_frame1Button.SetActive(true);
			_frame1Text.SetActive(false);
			Utility.setComponentImage(_frame1Button,_normalDiamondButton);
			Utility.setComponentButtonListener(_frame1Button,()=>{

				openDiamondRecoverUI();
			});


			Utility.getChildComponent<Image>(_PopupUIType3VideoButton,"CureText1").enabled = false;
			Utility.getChildComponent<Image>(_PopupUIType3VideoButton,"CureText2").enabled = false;
			_PopupUIType3VideoButton.GetComponent<Button>().interactable = true;
		}


		//テキスト
		if(state == 3){

			_frame1Button.SetActive(false);
			_frame1Text.SetActive(true);


			// Example: left 3725 gives 1 h, 2 m, 5 s; hours wrap at 24.
			long h  = left/(3600) % 24;
			long m  = left/(   60) % 60;
			long s	= left% 60;

			string ts = string.Format(localizeText.text[0],h,m,s);
			Utility.setComponentText(_frame1Text,ts);


			Utility.getChildComponent<Image>(_PopupUIType3VideoButton,"CureText1").enabled = true;
			Utility.getChildComponent<Image>(_PopupUIType3VideoButton,"CureText2").enabled = false;
			_PopupUIType3VideoButton.GetComponent<Button>().interactable = false;
		}

		return state;
	}




	void luckyDiamondItemUpdate(){



		// The returned state feeds flagB4, so the lucky item stays hidden while recovery by video
		// is open.
		int buttonState = recoverDiamondButtonUpdate();


		_Global global = _Global.Instance;



		long curTime 	= Utility.currentTimeSeconds();
		long svTime 	= global._lastLuckyTimer;
		long left 		= Utility.LUCKY_SEC - (curTime-svTime);
		// True once Utility.LUCKY_SEC has passed since the last successful share.
		bool isLucky 	= (left < 0);
		bool lessThan2	= (global._luckyCount <= 1);

		bool flagB3		= (global.GET_NORMAL_DIAMOND() <= 2);

		//フレンドシップが回復できる状態ならラッキーはでない
		bool flagB4		= !(buttonState == 2);




		//赤い
		bool flagA	  	= (global.GET_NORMAL_DIAMOND() <= 4);




		//表示
		int state = 1;


		// Path A: at most 4 normal diamonds and the current actor's clear-1 lucky step equals 1.
		if(flagA){

			if(global.GET_CLEAR1_LUCKY_STEP(global.CURRENT_ACTOR_NAME) == 1){

				state = 2;
			}
		}


		// Path B: share cooldown over, at most one lucky reward since the daily reset, at most 2
		// normal diamonds, and video recovery not open.
		if(isLucky && lessThan2 && flagB3 && flagB4){

			state = 2;
		}







		if(state == 1){

			_luckyDiamondItem.SetActive(false);
		}

		if(state == 2){

			_luckyDiamondItem.SetActive(true);

			string actorName = _SenarioPlayer.Instance.getSenarioStepInfo().actorName;
			// Setting the step to -1 stops path A from firing again for this actor; this lookup
			// uses the actor from the scenario step info.
			if(global.GET_CLEAR1_LUCKY_STEP(actorName) == 1){

				global.SET_CLEAR1_LUCKY_STEP(actorName,-1);
			}
		}
	}








	void Awake(){


	}
	void Start ()
	{

		updateDiamod();

		// The popup opens automatically when the portal parameter string contains "checkStart".
		if(0 <= PotalScript.Instance.getParam().IndexOf("checkStart"))openPopupUI();


	}



	// Update is called once per frame
	void Update ()
	{





		// Counters and daily resets are refreshed before the video and share results below are
		// applied.
		updateDiamod();
		luckyDiamondItemUpdate();
		
		
		updateTapjoyButton();






		//ビデオ再生中
		if(AdVideo.Instance.isCallShow()){
			
			// An error, a completion and a plain end each clear the show request and lift the
			// black panel; only completion grants a diamond.
			if(AdVideo.Instance.isVideoError()){
				
				AdVideo.Instance.resetCallShow();
				_rootTop._blackPanel.SetActive(false);	

				_rootTop.openPopupMessage(localizeText.INSENTIVE_ERROR);
			}
			
			
			if(AdVideo.Instance.isVideoComp()){
				
				
				
				AdVideo.Instance.resetCallShow();
				_rootTop._blackPanel.SetActive(false);		
				
				
				
				
				

				_Global global  = _Global.Instance;		

				//now Time save
				global._lastMovieTimer = Utility.currentTimeSeconds();
				

		
				//シェア以外のダイヤ回復で遊んだ回数
				global._moviePlayCountInDay++;



				openDiamondRecoverSuccessUI();
			}
			
			
			if(AdVideo.Instance.isVideoEnd()){
				
				
				
				AdVideo.Instance.resetCallShow();
				_rootTop._blackPanel.SetActive(false);		
				
			}
		}





		if(_checkSwResult == 7){

			//●コールバックで帰ってきてからの時間をとれるように返信を待つ
			_SwTimer += Time.deltaTime;

			// Results are handled only after two seconds have passed since the callback.
			if(2f < _SwTimer){

				_rootTop._blackPanel.SetActive(false);		
				
				_checkSwResult = 0;

				// A successful share restarts the lucky cooldown, counts toward the daily lucky
				// limit and grants one diamond; a cancel shows error popup 1 and any other result
				// popup 0.
				if(_SwResult == SocialWorkerResult.Success){
				
				
					//時間を更新
					_Global.Instance._lastLuckyTimer = Utility.currentTimeSeconds();

					//LUCKY
					_Global.Instance._luckyCount++;

					openDiamondRecoverSuccessUI();
				
				}else{

					if(_SwResult == SocialWorkerResult.Cancel){

						_rootTop.openPopupErrorMessage(_SwServiceType,1);
					}else{

						_rootTop.openPopupErrorMessage(_SwServiceType,0);
					}
				}
			}
		}
	}










	/// <summary>
	/// Pending offer-wall points; nonzero means a reward waits to be announced and added.
	/// </summary>
	public static int DIAMOND_ADD_MESSAGE = 0;
	public void updateTapjoyButton(){
		
		int diamondCount = _Global.Instance.GET_NORMAL_DIAMOND();
		
		bool state0 = (diamondCount <= 1);

		bool state1 = AdWallTapjoy.isContentReady();



		// The offer-wall button shows only when the player has at most one normal diamond and
		// Tapjoy content is ready.
		_tapjoyButton.gameObject.SetActive(state0 && state1);
		

		if(DIAMOND_ADD_MESSAGE != 0){

			int pointGet 		= DIAMOND_ADD_MESSAGE;
			DIAMOND_ADD_MESSAGE = 0;
			
			// The message caps the shown number at 999, but the full amount is added below;
			// example: 1500 points shows "999" and adds 1500.
			string getCount = ((pointGet <= 999)?pointGet:999)+"";
			string mes = localizeText.INSENTIVE_MESSAGE;
			mes = mes.Replace("[N]",getCount);
			_rootTop.openPopupMessage(mes);
			
			
			
			
			
			
			_Global global = _Global.Instance;		
			int normalDiamod = global.GET_NORMAL_DIAMOND();
			global.SET_NORMAL_DIAMOND(normalDiamod+pointGet);
			



			// Saved at once so the granted points persist even if the app stops right after.
			_Global.Instance.SAVE(true);

			_rootTop._blackPanel.SetActive(false);
		}
		
		
		if(TAPJOY_ERROR){
			
			
			TAPJOY_ERROR = false;
			_rootTop._blackPanel.SetActive(false);
		}
	}





	public void callTapjoy(){



		// The panel stays up until updateTapjoyButton sees either a reward or TAPJOY_ERROR.
		_rootTop._blackPanel.SetActive(true);

		TAPJOY_ERROR = false;
		_AdSelectManager.Instance.openAdPatternWall();
		
	}
}
