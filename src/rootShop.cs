/*
 * Runs the diamond store screen. Start reads the shop text rows, keyed by diamond amount, and
 * makes one button per product in the default IAP catalog. Update then refreshes every button's
 * title, localized price and enabled state each frame. A button press raises a flag that
 * LateUpdate copies to a black blocking panel, then starts the purchase. The success or failure
 * callback clears the flag. On success the receipt is validated, and each matching receipt entry
 * adds diamonds, saves, shows a popup and reports the purchase to analytics.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
using UnityEngine.Analytics;

using System.Collections.Generic;

using System;
using System.Text.RegularExpressions;

public class rootShop : MonoBehaviour {
	public GameObject _content;			// ストアボタンコンテンツ
	public GameObject _shopUnit;		// ストアボタンユニット
	public GameObject _popupTOKUSYO;	// 特商法
	public GameObject _textTOKUSYO;		// 特商法のテキスト
	public GameObject _diamond;			// ダイヤの数
	public GameObject _scrollviewTOKUSYO;	// 特商法スクロールビュー
	public GameObject _tokusyoButton;	// 特商法ボタン（JAPAN　ONLY）
	public GameObject _popup;			// ポップアップ
	public Text _popupText;				// ポップアップテキスト
	public GameObject _blackPanel;		// 購入時の黒パネル

	/// <summary>
	/// Counts seconds since the text popup was set up. While it is at or below 1.0, Update refits
	/// the scroll text every frame.
	/// </summary>
	private float _chkTimer = 0.0f;
	/// <summary>
	/// True from a store button press until onSuccess or onFailed runs; LateUpdate mirrors it onto
	/// _blackPanel.
	/// </summary>
	private bool _bBlackPanel = false;

	/// <summary>
	/// Maps product id (bundle id + ".diamond" + amount) to diamonds granted. Only ids in this map
	/// can be enabled or credited, and Start rejects shop rows whose amount is missing here.
	/// </summary>
	private Dictionary<string, int> dicDiamond  = new Dictionary<string, int>() {{localizeText.BUNDLE_ID + ".diamond10", 10}, {localizeText.BUNDLE_ID + ".diamond25", 25}, {localizeText.BUNDLE_ID + ".diamond50", 50}, {localizeText.BUNDLE_ID + ".diamond120", 120}, {localizeText.BUNDLE_ID + ".diamond270", 270}};
	/// <summary>
	/// Both maps are keyed by the same product id as dicDiamond. Start fills titles from the first
	/// column and otoku text from the third.
	/// </summary>
	private Dictionary<string, string> titleTextDic = new Dictionary<string, string>();
	private Dictionary<string, string> otokuTextDic = new Dictionary<string, string>();

	/// <summary>
	/// Popups open and close through the Animator bool "open", so every object passed here needs an
	/// Animator.
	/// </summary>
	private void UI(GameObject obj, bool flg) {
		obj.GetComponent<Animator>().SetBool("open", flg);
	}

	/// <summary>
	/// Sets the grid cell height to the text's preferredHeight so the whole text fits one 1000-wide
	/// cell, then scrolls to the top (1.0 is the top).
	/// </summary>
	private void fitScrollText(GameObject textbox, GameObject scrollView) {
		Text text = textbox.GetComponent<Text>();
		Transform parent = textbox.transform.parent;
		GridLayoutGroup glg = parent.GetComponent<GridLayoutGroup>();
		glg.cellSize = new Vector2(1000f, text.preferredHeight);
		ScrollRect sr = scrollView.GetComponent<ScrollRect>();
		sr.verticalNormalizedPosition = 1.0f;
	}

	void Start () {
		if (localizeText.langID == 0) {
			Utility.setComponentText(_textTOKUSYO, Utility.LOAD("textlist.xlsx_tokusyouhou.script").Replace(",",string.Empty));
			fitScrollText(_textTOKUSYO, _scrollviewTOKUSYO);
			_tokusyoButton.SetActive(true);
		} else {
			_tokusyoButton.SetActive(false);
		}
		
		// データ読み込み
		string script = Utility.LOAD(localizeText.FILENAME_xlsx_shop);
		// Carriage returns are removed so CRLF line endings split cleanly on '\n'.
		string[] data = script.Replace("\r", string.Empty).Split(new char[]{'\n'});
		foreach(string str in data) {
			// "[R]" marks a line break inside a cell and becomes a real newline before the row is
			// split on commas.
			string[] regData = str.Replace("[R]", "\n").Split(new char[]{','});
			// This is break, not continue: the first row with fewer than two columns (for example
			// a trailing blank line) ends reading, and later rows are ignored.
			if(regData.Length < 2) break;

			int value = 0;
			// The amount comes from the first column with every non-digit removed, e.g. "120 pcs"
			// gives 120 and key bundle + ".diamond120". With no digits, value stays 0 and the key
			// is rejected.
			Regex r = new Regex("[^0-9]");
			string chkData = r.Replace(regData[0],string.Empty);
			int.TryParse(chkData, out value);
			string KEY = localizeText.BUNDLE_ID + ".diamond" + value;
			if(dicDiamond.ContainsKey(KEY)==false) throw new System.Exception("rootShop:Exception: invalid value");
			// Add throws if the file lists the same amount twice.
			otokuTextDic.Add(KEY, regData[2]);
			titleTextDic.Add(KEY, regData[0]);
		}

		// initButton must run first, because updateButton finds the buttons by the object names it
		// assigns.
		initButton();
		updateButton();
	}

	/// <summary>
	/// Clones _shopUnit once per catalog product. The clone is named "frame_" + id and its child
	/// "Button" is renamed to the id itself; updateButton looks up both names with GameObject.Find.
	/// </summary>
	private void initButton() {
		ProductCatalog catalog = ProductCatalog.LoadDefaultCatalog();
		
		foreach (ProductCatalogItem item in catalog.allProducts) {
			GameObject buttonObject = Instantiate(_shopUnit);
			buttonObject.name = "frame_" + item.id;
			buttonObject.transform.SetParent(_content.transform);
			// SetParent keeps world scale by default, so local scale is reset to 1 to match the
			// content's scale.
			buttonObject.transform.localScale = new Vector3(1f,1f,1f);
			
			IAPButton iapButton = Utility.getChildComponent<IAPButton>(buttonObject, "Button");
			iapButton.productId = item.id;
			// Listeners added from script are cleared before adding, so each event gets this
			// handler once.
			iapButton.onPurchaseComplete.RemoveAllListeners();
			iapButton.onPurchaseComplete.AddListener(onSuccess);
			iapButton.onPurchaseFailed.RemoveAllListeners();
			iapButton.onPurchaseFailed.AddListener(onFailed);
			
			Button button = Utility.getChildComponent<Button>(buttonObject, "Button");
			button.gameObject.name = item.id;
			button.onClick.RemoveAllListeners();
			// The blocking flag is set before the purchase starts. The lambda captures this
			// iteration's iapButton.
			button.onClick.AddListener(() => {
				_bBlackPanel = true;
				iapButton.PurchaseProduct();
			});
		}
	}
	
	/// <summary>
	/// Runs every frame from Update. bFlg turns false if save data is not loaded, payments are not
	/// allowed, or there is no store controller, and then every button is disabled.
	/// </summary>
	void updateButton() {
		bool bFlg = true;
		if(_Global.Instance.isLoad()==false) bFlg = false;
		
		ConfigurationBuilder builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
		bool canMakePayments = builder.Configure<IAppleConfiguration>().canMakePayments;
		if(!canMakePayments) bFlg = false;
		
		IStoreController storeController = IAPButton.IAPButtonStoreManager.Instance.StoreController;
		if(storeController==null) bFlg = false;
		
		ProductCatalog catalog = ProductCatalog.LoadDefaultCatalog();
		foreach (ProductCatalogItem item in catalog.allProducts) {
			Product product = IAPButton.IAPButtonStoreManager.Instance.GetProduct(item.id);
			// Products the store manager cannot return are skipped here, so their frames keep the
			// prefab text.
			if(product==null) continue;
			
			// 購入画面UI更新
			GameObject obj = GameObject.Find("frame_" + item.id);
			if(null != obj) {
				string pStr = string.Empty;
				if(titleTextDic.ContainsKey(item.id)) pStr = titleTextDic[item.id];
				
				string oStr = string.Empty;
				if(otokuTextDic.ContainsKey(item.id)) oStr = otokuTextDic[item.id];
				
				Utility.setChildComponentText(obj, "title", pStr);
				string priceMetadataString = product.metadata.localizedPriceString;
				Utility.setChildComponentText(obj, "price", priceMetadataString);
				
				GameObject otoku = obj.transform.FindChild("otoku").gameObject;
				Utility.setChildComponentText(otoku, "desc", oStr);
				// The otoku panel shows only when the shop file gave this product non-empty
				// third-column text.
				otoku.SetActive(0 < oStr.Length);
			}
		}
		
		// ボタン更新
		foreach (ProductCatalogItem item in catalog.allProducts) {
			GameObject obj = GameObject.Find(item.id);
			if(null == obj)continue;
			
			Button btn = obj.GetComponent<Button>();
			if(null == btn)continue;
			
			// A button is disabled if its id is not in dicDiamond, if buying would push the total
			// over 1000, or if bFlg is false. Example: holding 900, diamond120 gives 1020 and is
			// disabled; diamond50 gives 950 and is enabled. Exactly 1000 is allowed.
			if(!dicDiamond.ContainsKey(item.id)) {btn.interactable = false; continue;}
			int P = _Global.Instance.GET_PURCHASE_DIAMOND();
			int N = 1000;				// ダイヤの上限値
			if(N < (P + dicDiamond[item.id])){btn.interactable = false; continue;}
			if(false == bFlg) {btn.interactable = false; continue;}
			
			btn.interactable = true;
		}
	}	
	
	/// <summary>
	/// Receipt entries are credited through __BUY only when their product id equals the purchased
	/// id. Analytics runs only when __BUY returns true. An IAPSecurityException from Validate
	/// credits nothing and only logs.
	/// </summary>
	private void onSuccess(Product P) {
		_bBlackPanel = false;

		try {
			var validator = new CrossPlatformValidator(GooglePlayTangle.Data(), AppleTangle.Data(),Application.bundleIdentifier);
			var result = validator.Validate(P.receipt);
			foreach (IPurchaseReceipt receipt in result) {
				GooglePlayReceipt google = receipt as GooglePlayReceipt;
				if (null != google) {
					if(google.productID.Equals(P.definition.id) == true && __BUY(google.productID)) __Analytics(P);
				}
				
				AppleInAppPurchaseReceipt apple = receipt as AppleInAppPurchaseReceipt;
				if (null != apple) {
					if(apple.productID.Equals(P.definition.id) == true && __BUY(apple.productID)) __Analytics(P);
				}
			}
		} catch (IAPSecurityException) {
			Utility.LOG("Invalid receipt, not unlocking content");
			return;
		}
	}

	/// <summary>
	/// Unknown ids return false and change nothing. Otherwise the amount is added, e.g. 30 held
	/// plus diamond50 saves 80, and the popup text gets "[R]" as newline and "[N]" as the amount.
	/// </summary>
	private bool __BUY(string PID) {
		if(dicDiamond.ContainsKey(PID) == false) return false;
		
		// ダイヤ加算
		int value = dicDiamond[PID];
		int diamond = _Global.Instance.GET_PURCHASE_DIAMOND() + value;

		_Global.Instance.SET_PURCHASE_DIAMOND(diamond);
		_Global.Instance.SAVE(true);

		// ポップアップ出す
		string str = localizeText.PURCAHSE_MESSAGE.Replace("[R]", "\n");
		str = str.Replace("[N]", value.ToString());
		openPopup(str);
		return true;
	}

	/// <summary>
	/// Reports the same price and ISO currency twice: as a decimal to Analytics.Transaction and
	/// cast to float for PotalScript.
	/// </summary>
	private void __Analytics(Product P) {
		decimal price = P.metadata.localizedPrice;
		string currency = P.metadata.isoCurrencyCode;
		Analytics.Transaction(P.definition.id, price, currency, null, null);

		float price2 = (float)P.metadata.localizedPrice;
		string currency2 = P.metadata.isoCurrencyCode;
		PotalScript.Instance.FBLogPurchase(price2, currency2, null);
	}

	private void onFailed(Product P, PurchaseFailureReason reason) {
		_bBlackPanel = false;

		// UserCancelled and PurchasingUnavailable show the cancel message; every other reason
		// shows the error message.
		if(reason == PurchaseFailureReason.UserCancelled || reason == PurchaseFailureReason.PurchasingUnavailable) {
			openPopup(localizeText.PURCAHSE_CANCEL_MESSAGE);
		} else {
			openPopup(localizeText.PURCAHSE_ERROR_MESSAGE);
		}
	}

	/// <summary>
	/// Refits the text only in its first second or so, but refreshes the diamond count and button
	/// states every frame, so enabling follows the count and store state.
	/// </summary>
	void Update () {
		if(_chkTimer <= 1.0f) {
			_chkTimer += Time.deltaTime;
			fitScrollText(_textTOKUSYO, _scrollviewTOKUSYO);
		}
		
		Utility.setComponentText(_diamond, "×" + _Global.Instance.GET_PURCHASE_DIAMOND());
		updateButton();
	}

	/// <summary>
	/// Runs after Update and the frame's purchase callbacks, so the panel shows the flag's latest
	/// value.
	/// </summary>
	void LateUpdate() {
		_blackPanel.SetActive(_bBlackPanel);
	}
	
	// 特商法
	public void openTOKUSYO() {
		UI(_popupTOKUSYO, true);
		// Starting at 0.8 gives about 0.2 seconds of refitting in Update after the popup opens.
		_chkTimer = 0.8f;
	}

	public void closeTOKUSYO() {
		UI(_popupTOKUSYO, false);
	}
	
	public void gotoTop() {
		PotalScript.Instance.changeScene("top");
	}
	
	public void openPopup(string message) {
		_popupText.text = message;
		UI(_popup, true);
	}
	
	public void closePopup() {
		UI(_popup, false);
	}
}
