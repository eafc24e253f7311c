/*
 * Opens a Tapjoy offer wall and turns the currency earned there into a diamond reward. Each update
 * clears the static ready flag, handles a dismiss request and waits for Tapjoy to connect. On the
 * first connected frame it creates the placement and subscribes all callbacks. It then re-requests
 * content at most every 2 seconds until the content is cached, marks it ready and shows it if
 * openAd asked. When the wall is dismissed or a request fails, the balance is fetched and spent in
 * full, the spent amount is added to rootTopDiamond.DIAMOND_ADD_MESSAGE, and failures set
 * _successState to -1 and raise rootTopDiamond.TAPJOY_ERROR.
 */
using UnityEngine;
using TapjoyUnity;

public class AdWallTapjoy : _Ad_Interface{
    public AdWallTapjoy()
    {
    }

    /// <summary>
    /// Static and recomputed every update, so isContentReady reflects the last update call of
    /// whichever instance ran.
    /// </summary>
    static bool _contentReady = false;
    TJPlacement _p = null;
    /// <summary>
    /// Balance recorded when spending starts, so the spend response can work out how much was
    /// taken.
    /// </summary>
    int _spendCount;
    
    /// <summary>
    /// Starts at 0, so the first content request waits until Time.time passes 2 seconds.
    /// </summary>
    float _reqTimer = 0;

    public override void Start(GameObject parent)
    {
    }

    /// <summary>
    /// Removes the handlers that update adds when it creates the placement.
    /// </summary>
    public override void Destroy(){
        Tapjoy.OnConnectSuccess -= HandleOnConnectSuccess;
        Tapjoy.OnConnectFailure -= HandleOnConnectFailure;
        Tapjoy.OnEarnedCurrency -= HandleOnEarnedCurrency;
        Tapjoy.OnGetCurrencyBalanceResponse -= HandleOnGetCurrencyBalanceResponse;
        Tapjoy.OnGetCurrencyBalanceResponseFailure -= HandleOnGetCurrencyBalanceResponseFailure;
        Tapjoy.OnSpendCurrencyResponse -= HandleOnSpendCurrencyResponse;
        Tapjoy.OnSpendCurrencyResponseFailure -= HandleOnSpendCurrencyResponseFailure;
        TJPlacement.OnContentDismiss -= HandleOnContentDismiss;
        TJPlacement.OnRequestFailure -= HandleOnRequestFailure;
    }

    public override void OnApplicationPause(bool isPause)
    {
    }

    public override void OnApplicationQuit()
    {
    }

    public override void openAd(Vector3 mpos) {
        _callShow = true;
        _successState = 0;
    }

    public override void closeAd() {
        _successState = -1;
        _callShow = false;
    }

    public override void update()
    {
        // Stays false on every early return below; only a cached placement sets it true.
        _contentReady = false;

        if (_callReset) {
            _callReset = false;
            TJPlacement.DismissContent();
            return ;
        }

        if (!Tapjoy.IsConnected) {
            return ;
        }

        if(_p == null){
            Tapjoy.OnConnectSuccess += HandleOnConnectSuccess;
            Tapjoy.OnConnectFailure += HandleOnConnectFailure;
            Tapjoy.OnEarnedCurrency += HandleOnEarnedCurrency;
            Tapjoy.OnGetCurrencyBalanceResponse += HandleOnGetCurrencyBalanceResponse;
            Tapjoy.OnGetCurrencyBalanceResponseFailure += HandleOnGetCurrencyBalanceResponseFailure;
            Tapjoy.OnSpendCurrencyResponse += HandleOnSpendCurrencyResponse;
            Tapjoy.OnSpendCurrencyResponseFailure += HandleOnSpendCurrencyResponseFailure;
            Tapjoy.SetDebugEnabled (_ADspotID.TAPJOY_DEBUG);
            TJPlacement.OnContentDismiss += HandleOnContentDismiss;
            TJPlacement.OnRequestFailure += HandleOnRequestFailure;
            _p = TJPlacement.CreatePlacement(_ADspotID.TAPJOY_WALLNAME);
            


            _callShow = false;
            return ;
        }

        // Show requests made while content is not cached are dropped.
        if (!_p.IsContentReady()) { // content not cached
            // タイマーをチェックしてから行う
            if (2f < Time.time - _reqTimer) {
                _reqTimer = Time.time;
                _p.RequestContent();
            }
            _callShow = false;
            return ;
        }

        _contentReady = true; 

        if(_callShow){
            _p.ShowContent();
            _callShow = false;
        }
    }

	public static bool isContentReady(){
		return _contentReady;
	}

    void HandleOnConnectSuccess () {
    }

    void HandleOnConnectFailure () {
        _successState = -1;
        rootTopDiamond.TAPJOY_ERROR = true;
    }

    /// <summary>
    /// The balance check runs whether or not the user earned anything on the wall.
    /// </summary>
    public void HandleOnContentDismiss (TJPlacement placement) {
        checkTapjoyBalance ();
    }

    public void HandleOnRequestFailure (TJPlacement placement, string error) {
        checkTapjoyBalance ();
    }

    public override int getWidth(){
        return Screen.width;
    }

    public override int getHeight(){
        return Screen.height;
    }

    public static void checkTapjoyBalance () {
        Utility.LOG ("AdWallTapjoy:checkTapjoyBalance");
        Tapjoy.GetCurrencyBalance();
    }
    /// <summary>
    /// A positive balance is spent in full; a balance of zero or less counts as a failure.
    /// </summary>
    void HandleOnGetCurrencyBalanceResponse (string currencyName, int balance) {
        Utility.LOG ("AdWallTapjoy:HandleOnGetCurrencyBalanceResponse:" + currencyName + ":" + balance);

        if (0 < balance) {
            _spendCount = balance;
            Tapjoy.SpendCurrency (balance);
        }else{
            _successState = -1;
            rootTopDiamond.TAPJOY_ERROR = true;
        }
    }
    void HandleOnGetCurrencyBalanceResponseFailure (string errorMessage) {
        _successState = -1;
        Utility.LOG ("AdWallTapjoy:HandleOnGetCurrencyBalanceResponseFailure:" + errorMessage);
        rootTopDiamond.TAPJOY_ERROR = true;
    }
    void HandleOnEarnedCurrency (string currencyName, int amount) {
        Utility.LOG ("AdWallTapjoy:HandleOnEarnedCurrency:" + currencyName + ":" + amount);
    }
    public void HandleOnSpendCurrencyResponse (string currencyName, int balance) {
        Utility.LOG ("AdWallTapjoy:HandleOnSpendCurrencyResponse:" + currencyName + ":" + balance);
        
        // Example: a balance of 5 recorded before spending and 0 left afterward gives a reward of
        // 5.
        int iSpend = _spendCount - balance;
        _spendCount = 0;            // countリセット

        reward (iSpend);
    }

    public void HandleOnSpendCurrencyResponseFailure (string error) {
        _successState = -1;
        Utility.LOG ("AdWallTapjoy:HandleOnSpendCurrencyResponseFailure:" + error);
        rootTopDiamond.TAPJOY_ERROR = true;
    }
    void reward (int balance) {
        _successState = 1;
        Utility.LOG ("AdWallTapjoy:reward:" + balance);
        rootTopDiamond.DIAMOND_ADD_MESSAGE += balance;
    }

}
