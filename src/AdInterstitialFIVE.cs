/*
 * Shows a FIVE in-feed ad as a centered interstitial, advancing one step per update call. A
 * missing ad object is created once FiveAdObject reports initialization and is loaded on the next
 * frame. A pending show request checks the ad state and either reports the result or places the ad
 * in the center of the screen. closeAd marks success and has the next update dispose the ad, so a
 * new one is built and loaded.
 */
using UnityEngine;


public class AdInterstitialFIVE : _Ad_Interface{
    FiveAdInFeed FIVEinterstitial = null;
    /// <summary>
    /// Set after the ad is placed, so the following update checks once whether it is already closed
    /// and, if so, restores landscape-left orientation.
    /// </summary>
    bool _chkFlg = false;

    public AdInterstitialFIVE(){
    }

    void createFIVE(){
        if(!FiveAdObject._isInitialize){
            return;
        }
        if(FIVEinterstitial == null){
			// The ad width is the screen's shorter side, for example 1080 on a 1920x1080 screen.
			FIVEinterstitial = new FiveAdInFeed(_ADspotID.FIVEAdUnitId, Mathf.Min(Screen.width , Screen.height));
        }
    }

    void destoryFIVE(){
        if(FIVEinterstitial != null){
            FIVEinterstitial.Dispose();
            FIVEinterstitial = null;
        }
    }


    public override void Start(GameObject parent){
    }

    public override void Destroy(){
        destoryFIVE();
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
        _successState = 1;
        _callReset = true;
    }

    public override void update()
    {
        if(_chkFlg && FIVEinterstitial != null){
            _chkFlg = false;
			FiveAdState state = FIVEinterstitial.GetState();
			if (state == FiveAdState.CLOSED) {
				Screen.orientation = ScreenOrientation.LandscapeLeft;
			}
        }
        

        if(_callReset && FIVEinterstitial != null){
            _callReset = false;
            destoryFIVE();
            return;
        }
        
        // Runs every frame until createFIVE succeeds, and drops any show request made before the
        // ad exists.
        if(FIVEinterstitial == null) {
            createFIVE();
            _callLoad = true;
            _callShow = false;
            return;
        }

        if (_callLoad){
            FIVEinterstitial.LoadAd();
            _callLoad = false;
            return;
        }

        if (_callShow){
            FiveAdState state = FIVEinterstitial.GetState();

            if (state == FiveAdState.CLOSED) {
                _successState = 1;
            }else if(state == FiveAdState.ERROR || state == FiveAdState.NOT_LOADED){
                _successState = -1;
            }else if(state == FiveAdState.LOADED || state == FiveAdState.SHOWING){
                int width = FIVEinterstitial.GetWidth();
                int height = FIVEinterstitial.GetHeight();
				int oldwidth = Screen.width;
				int oldheight = Screen.height;
				
				// Centering example: on a 1920x1080 screen a 1080x608 ad gets x = 960 - 540 = 420
				// and y = 540 - 304 = 236.
				int x = (oldwidth / 2) - (width / 2);
				int y = (oldheight / 2) - (height / 2);

                FIVEinterstitial.Add(x, y);	//  横向
				_callShow = false;
                _chkFlg = true;
            }
        }
    }


    public override int getWidth(){
        return Screen.width;
    }

    public override int getHeight(){
        return Screen.height;
    }

}
