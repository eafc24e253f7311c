/*
 * Drives an Adfurikun movie interstitial through a per-frame update that shares state with the
 * AdVideo singleton. openAd hands control to the interstitial by clearing the video priority and
 * raising AdVideo's reset flag. The next update then finds the Adfurikun utility object, points
 * the ADreciver's AdAdfurikunReciver at this instance and initializes the spot. Later updates play
 * the movie once it is prepared, and while AdVideo holds priority, update does nothing.
 */
using System;
using UnityEngine;

using UnityEngine.UI;

public class AdInterstitalAdfurikun : _Ad_Interface{

	AdfurikunMovieInterstitialUtility _adfurikun = null;
	GameObject _go;

	/// <summary>
	/// Time.time recorded by openAd; update gives up on showing 2 seconds after it.
	/// </summary>
	float _showWait;

	public AdInterstitalAdfurikun(){
	}

	public override void Start(GameObject parent)
    {
    }

	public override void Destroy(){
		if (null != _adfurikun) {
			_adfurikun.disposeResource ();
			_adfurikun = null;
		}
	}

	public override void OnApplicationPause(bool isPause)
    {
    }

	public override void OnApplicationQuit()
    {
    }

	public override void openAd(Vector3 mpos) {
		_successState = 0;
		_callShow = true;

		_showWait = Time.time;

		// Passing false also sets AdVideo's reset flag, so the next update reinitializes the
		// interstitial instead of the reward video.
		AdVideo.Instance.resetPriorityVideoReward (false);
	}

    public override void closeAd() {
        _successState = -1;
        _callShow = false;
    }

	public override void update(){
		if(AdVideo.Instance.getPriorityVideoReward()){
			//video側を優先してinterstitialは素通りさせる
			return;
		}

		if(AdVideo.Instance.getResetState()){
			if (null == _go) {
				Utility.LOG ("Movie:_go = GameObject.Find(\"AdfurikunMovieInterstitialUtility\");");
				_go = GameObject.Find ("AdfurikunMovieInterstitialUtility");
			}

			if (null != _go) {
				if (null == _adfurikun) {
					Utility.LOG ("Movie:_adfurikun = _go.GetComponent<AdfurikunMovieInterstitialUtility>();");
					_adfurikun = _go.GetComponent<AdfurikunMovieInterstitialUtility>();
				}
			}

			// Both links on the receiver are reassigned so callbacks reach this interstitial and
			// not AdVideo, which sets them the other way round.
			if (null != _adfurikun) {
				Utility.LOG ("Movie:_adfurikun = ADreciver");
				GameObject obj = GameObject.Find ("ADreciver");
				AdAdfurikunReciver chk = obj.GetComponent<AdAdfurikunReciver>();
				if (null == chk) {
					chk = obj.AddComponent<AdAdfurikunReciver> ();
				}
				chk._interstitial = this;
				chk._adVideo = null;
				_adfurikun.setMovieInterstitialSrcObject (obj, _ADspotID.AdfurikunInterstitialSpotID);
				_adfurikun.initializeMovieInterstitial (_ADspotID.AdfurikunInterstitialSpotID);
			}
			// Cleared even when neither object was found, so initialization is tried once per
			// openAd.
			AdVideo.Instance.resetResetState ();
			return;
		}

		if(_callShow){
			if(_adfurikun.isPreparedMovieInterstitial(_ADspotID.AdfurikunInterstitialSpotID)){

                Resources.UnloadUnusedAssets();
                System.GC.Collect ();

				_adfurikun.playMovieInterstitial(_ADspotID.AdfurikunInterstitialSpotID);
				_callShow = false;
			}else{
				// Example: openAd at 10.0 s with the movie still unprepared at 12.0 s stops the
				// attempt, and _successState stays 0.
				if(2f <= Time.time - _showWait){
					_callShow = false;
				}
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
