/*
 * Receives status callbacks from the Adfurikun movie SDK and turns them into flags on two ad
 * objects that read them later. Each callback takes a status enum from the first slot of the
 * argument list and a spot ID string from the second, and logs the status. It then drops the event
 * if its target object is unassigned or the spot ID belongs to another placement. Interstitial
 * events write _successState on the assigned AdInterstitalAdfurikun, and reward events write
 * _comp, _error or _playVideoStep on the assigned AdVideo. Statuses that end or abort playback
 * also force the screen back to landscape-left.
 */
using UnityEngine;
using System.Collections;

public class AdAdfurikunReciver : MonoBehaviour {


	public AdInterstitalAdfurikun _interstitial = null;

	public AdVideo _adVideo = null;



	/// <summary>
	/// Expects args[0] to cast to the interstitial status enum and args[1] to cast to a string; a
	/// shorter list or other types throw on the casts.
	/// </summary>
	public void MovieInterstitialCallback(System.Collections.ArrayList args){
		
		
		
		
		
		
		AdfurikunMovieInterstitialUtility.ADF_MovieStatus status
		= (AdfurikunMovieInterstitialUtility.ADF_MovieStatus)args[0];
		// The status is logged before the target and spot checks, so events for other spots or an
		// unassigned target still appear in the log.
		Utility.LOG("MovieInterstitialCallback:"+status);
		





		if(_interstitial == null)return;

		
		
		

		string spotID = (string)args[1];
		// Equals is called on the received ID, so a null args[1] throws here rather than being
		// ignored.
		if(!spotID.Equals(_ADspotID.AdfurikunInterstitialSpotID))return;








		if (status == AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FinishedPlaying) {



			// FinishedPlaying only restores orientation; it does not touch _successState, so
			// success is reported on the close that follows.
			Screen.orientation = ScreenOrientation.LandscapeLeft; 
			Utility.LOG("MovieInterstitialCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying");


		//閉じた -> 報酬付与
		} else if (status == AdfurikunMovieInterstitialUtility.ADF_MovieStatus.AdClose) {
			
			
			Screen.orientation = ScreenOrientation.LandscapeLeft; 
			Utility.LOG("MovieInterstitialCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose");



			// 1 marks success on close; NotPrepared and FailedPlaying set -1 instead.
			_interstitial._successState = 1;


		} else if (status == AdfurikunMovieInterstitialUtility.ADF_MovieStatus.NotPrepared) {
			
			
			// NotPrepared arrives without playback, so orientation is left as it is.
			_interstitial._successState = -1;
			
			Utility.LOG("MovieInterstitialCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared");
			
		} else if (status == AdfurikunMovieInterstitialUtility.ADF_MovieStatus.FailedPlaying) {
			
			
			
			_interstitial._successState = -1;
			//再生失敗
			

			Screen.orientation = ScreenOrientation.LandscapeLeft; 
			Utility.LOG("MovieInterstitialCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying");
			
			
			
		} else if (status == AdfurikunMovieInterstitialUtility.ADF_MovieStatus.PrepareSuccess) {

			// PrepareSuccess and StartPlaying only log and change no state.
			Utility.LOG("MovieInterstitialCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess");
			
		} else if (status == AdfurikunMovieInterstitialUtility.ADF_MovieStatus.StartPlaying) {
			Utility.LOG("MovieInterstitialCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying");
			
		} else {

			Utility.LOG("MovieInterstitialCallback::::");
		}
	}





	// <summary>
	// Movie reward callback.
	// </summary>
	// <param name="args">
	// ADF_MovieStatus
	// Android:string   adnetworkKey
	// </param>
	public void MovieRewardCallback(System.Collections.ArrayList args){




	
		AdfurikunMovieRewardUtility.ADF_MovieStatus status 
		= (AdfurikunMovieRewardUtility.ADF_MovieStatus)args[0];
		Utility.LOG("MovieRewardCallback:start:"+status);
		
		
		
		
		
		
		if(null == _adVideo)return;
		
		
		
		
		string spotID = (string)args[1];
		// Events for any spot other than the reward spot are ignored, as in the interstitial
		// callback.
		if (!spotID.Equals (_ADspotID.AdfurikunMovieRewardUtilitySpotId))
			return;
		






		if (status == AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying) {
		

			// Completion is recorded before the close event; closing does not touch _comp, so a
			// close with no earlier FinishedPlaying leaves it unset.
			_adVideo._comp = true;
			Screen.orientation = ScreenOrientation.LandscapeLeft; 
			
			Utility.LOG("MovieRewardCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.FinishedPlaying");
			
			
		} else if (status == AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose) {
			
			
			// Step 4 is written on every close, whether or not playback completed.
			_adVideo._playVideoStep = 4;
			Screen.orientation = ScreenOrientation.LandscapeLeft; 
			Utility.LOG("MovieRewardCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose");
			
			
			//報酬ない
		} else if (status == AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared) {
			
			
			
			// Both NotPrepared and FailedPlaying report through the same _error flag; only
			// FailedPlaying also resets orientation.
			_adVideo._error = true;
			
			
			Utility.LOG("MovieRewardCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.NotPrepared");
			
		} else if (status == AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying) {
			
			
			_adVideo._error = true;
			Screen.orientation = ScreenOrientation.LandscapeLeft; 
			Utility.LOG("MovieRewardCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.FailedPlaying");
			
			
			
		} else if (status == AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess) {
			
			Utility.LOG("MovieRewardCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.PrepareSuccess");
			
		} else if (status == AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying) {
			Utility.LOG("MovieRewardCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.StartPlaying");
			
		} else {

			Utility.LOG("MovieRewardCallback::::");
		}
	}



}
