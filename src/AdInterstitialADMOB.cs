/*
 * Shows an AdMob interstitial through a per-frame state machine that does at most one step per
 * update call. A reset request destroys the ad. An absent ad is created with its callbacks on one
 * frame, a load is requested on the next, and once it is loaded a pending show request displays
 * it. The event callbacks report the result through _successState and put the screen back to
 * landscape left.
 */
using UnityEngine;
using GoogleMobileAds.Api;


public class AdInterstitialADMOB : _Ad_Interface{
    InterstitialAd interstitialAdmob;
    public AdInterstitialADMOB()
    {
    }

    public override void Start(GameObject parent)
    {
    }

    public override void Destroy()
    {
        if(interstitialAdmob != null){
            interstitialAdmob.Destroy();
            interstitialAdmob = null;
        }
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
        // The ad is destroyed on the next update, and the frames after that create and load a
        // fresh one.
        _callReset = true;
    }

    public override void update()
    {
        // The reset flag is left set while no ad exists, so it applies to the next ad created.
        if(_callReset && interstitialAdmob != null){
            _callReset = false;
            interstitialAdmob.Destroy();
            interstitialAdmob = null;
            return;
        }

        if(interstitialAdmob == null){
            interstitialAdmob = new InterstitialAd(_ADspotID.ADMOBunitIDInterstitial);
            // Called when an ad request failed to load.
            interstitialAdmob.OnAdFailedToLoad += (sender, args) => {
                _successState = -1;
            };
            // Called when the ad is closed.
            interstitialAdmob.OnAdClosed += (sender, args) => {
                _successState = 1;
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            };

            // Leaving the app through the ad counts as a completed showing, the same as closing
            // it.
            interstitialAdmob.OnAdLeavingApplication += (sender, args) => {
                _successState = 1;
                Screen.orientation = ScreenOrientation.LandscapeLeft;
            };

            _callLoad = true;
            return;
        }

        if(_callLoad){
            // In test mode the request names the simulator and a device ID from _ADspotID as test
            // devices.
            if(_ADspotID.ADMOBtest){
                AdRequest request = new AdRequest.Builder()
                    .AddTestDevice(AdRequest.TestDeviceSimulator)
                    .AddTestDevice(_ADspotID.NORRETRA_TEST_DEVICE)                 // Xperia acro
                    .Build();
                interstitialAdmob.LoadAd(request);
            }else{
                AdRequest request = new AdRequest.Builder()
                    .Build();
                interstitialAdmob.LoadAd(request);
            }
            
            _callLoad = false;
            return;
        }

        if (_callShow){
            // The show request stays pending across frames until the ad reports loaded; a failed
            // load sets _successState to -1 but leaves the request pending.
            if(interstitialAdmob != null && interstitialAdmob.IsLoaded()){
                interstitialAdmob.Show();
                _callShow = false;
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
