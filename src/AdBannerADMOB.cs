/*
 * Drives an AdMob medium-rectangle banner through a polled flag machine: openAd and closeAd only
 * set flags inherited from _Ad_Interface, and update acts on one of them per call. A call first
 * tears the banner down if a reset is pending, otherwise creates it, then sends a load request,
 * then re-shows it at most once a second while showing is wanted and a load has succeeded. SDK
 * events write back into the same flags: a failed load asks for another load, and a load that
 * finishes with no show request hides the view.
 */
using UnityEngine;
using GoogleMobileAds.Api;

public class AdBannerADMOB : _Ad_Interface {


	BannerView bannerViewAdmob;

	bool _isReady;
	/// <summary>
	/// Time.time of the last Show call, or 0 right after a load, used for the one-second throttle
	/// in update.
	/// </summary>
	float _readyTimer;


	AdSize AS 	= AdSize.MediumRectangle;


	public override void Start (GameObject parent){

	}
	public override void Destroy (){

		destroyAD();
	}
	public override void OnApplicationPause (bool isPause){

	}
	public override void OnApplicationQuit (){

	}









	void createAD(){
	
		// The view is centered on screen; update sets _callLoad right after this, so the first
		// load goes out on the following call.
		bannerViewAdmob = new BannerView(_ADspotID.ADMOBunitID , AS , AdPosition.Center);
		
		bannerViewAdmob.OnAdLoaded +=
			(object o , System.EventArgs e)=>{
			
			_isReady = true;
			_readyTimer = 0f;
			
			Utility.LOG("bannerViewAdmob.OnAdLoaded");



			if(!_callShow){

				// Show was already called at creation, so this hides a banner that loaded while no
				// openAd is pending.
				bannerViewAdmob.Hide();
			}
			
		};
		
		
		
		bannerViewAdmob.OnAdFailedToLoad += (object sender, AdFailedToLoadEventArgs args) =>
		{
			
			
			Utility.LOG("bannerViewAdmob.OnAdFailedToLoad");
			
			//unload → load　→　show
			
			_callLoad = true;
			
		};
		
		
		bannerViewAdmob.Show();
	}

	void destroyAD(){


		if(bannerViewAdmob != null){
		
			bannerViewAdmob.Hide();

			bannerViewAdmob.Destroy();
			// Clearing the reference makes the next update build a fresh view and load it again.
			bannerViewAdmob = null;


			
		}
	}








	public override void openAd(Vector3 mpos){
		
		
		_callShow = true;

		_successState = 0;
	}
	
	
	
	public override void closeAd(){
		
		
		_successState = 1;
		
		_callShow = false;
		
		// The next update destroys the view; the update after that recreates and reloads it.
		_callReset = true;
	}
	
	
	
	
	public override void update (){
		
		
		
		
		
		
		if(_callReset){
			
			
			_callReset = false;
			destroyAD();
			return;
		}
		
		
		
		
		
		
		
		//not exsit
		if(bannerViewAdmob == null){
		
			createAD();
			
			
			_callLoad = true;
			return;
		}

		
		
		
		//@load again
		if(_callLoad){
			
			
			_callLoad = false;
			
			
			
			
			if(_ADspotID.ADMOBtest){
				AdRequest request = new AdRequest.Builder()
					.AddTestDevice(AdRequest.TestDeviceSimulator)
						.AddTestDevice(_ADspotID.NORRETRA_TEST_DEVICE) 
				.Build();
	
				bannerViewAdmob.LoadAd(request);
			}else{

				
					AdRequest request = new AdRequest.Builder()
						.Build();	
				bannerViewAdmob.LoadAd(request);
				
				

			}
			
			return;
		}
		
		
		
		
		
		
		//if not showing
		if(_callShow && _isReady && 1f < Time.time-_readyTimer){
			
			
			_readyTimer = Time.time;
		
			bannerViewAdmob.Show();
			Utility.LOG("bannerViewAdmob.Show()");
		}
	}
	
	
	
	
	
	
	
	
	public override int getWidth(){
	
		float mag = _AdSupport.getScreenScale();
		// Example: the 300-wide rectangle at a screen scale of 2 reports 600.
		return (int)(AS.Width*mag);
	}
	public override int getHeight(){

		float mag = _AdSupport.getScreenScale();
		return (int)(AS.Height*mag);
	}
}
