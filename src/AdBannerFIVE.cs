/*
 * Wraps a Five 320x180 ad in the same flag-driven interface, with update advancing one step per
 * call. The ad is created only once the Five SDK reports it is initialized, and gets a private
 * listener that records any error. Whenever that listener is missing or has flagged an error,
 * update destroys the ad so a later call can build a new one. After creation a load is sent on the
 * next call. While showing is wanted, the ad is placed at screen center once its state is LOADED
 * or SHOWING, with sound on only when BGM volume is nonzero.
 */
using UnityEngine;
using CTMOBFIVEInterface;

public class AdBannerFIVE : _Ad_Interface {
	

	
	FiveAdW320H180 FIVEbanner;
	



	/// <summary>
	/// Every callback only logs except OnFiveAdError, which latches _error; nothing clears it, so
	/// recovery works by discarding the whole ad and its listener.
	/// </summary>
	private class AdBannerFIVElistener : FiveAdListener{

		
		bool _error = false;
		
		
		
		public bool isError(){
			
			return _error;
		}
		
		
		
		public void OnFiveAdLoad(FiveAdInterface f) {
			Utility.LOG("AdBannerFIVElistener:OnFiveAdLoad");
		}
		
		public void OnFiveAdError(FiveAdInterface f, FiveAdErrorCode errorCode) {
			
			if(errorCode == FiveAdErrorCode.BAD_APP_ID)Utility.LOG("FiveAdErrorCode.BAD_APP_ID");
			if(errorCode == FiveAdErrorCode.BAD_SLOT_ID)Utility.LOG("FiveAdErrorCode.BAD_SLOT_ID");
			if(errorCode == FiveAdErrorCode.INTERNAL_ERROR)Utility.LOG("FiveAdErrorCode.INTERNAL_ERROR");
			if(errorCode == FiveAdErrorCode.INVALID_STATE)Utility.LOG("FiveAdErrorCode.INVALID_STATE");
			if(errorCode == FiveAdErrorCode.NETWORK_ERROR)Utility.LOG("FiveAdErrorCode.NETWORK_ERROR");
			if(errorCode == FiveAdErrorCode.NO_CACHED_AD)Utility.LOG("FiveAdErrorCode.NO_CACHED_AD");
			if(errorCode == FiveAdErrorCode.NO_FILL)Utility.LOG("FiveAdErrorCode.NO_FILL");
			if(errorCode == FiveAdErrorCode.STORAGE_ERROR)Utility.LOG("FiveAdErrorCode.STORAGE_ERROR");
			if(errorCode == FiveAdErrorCode.SUPPRESSED)Utility.LOG("FiveAdErrorCode.SUPPRESSED");
			if(errorCode == FiveAdErrorCode.UNSUPPORTED_OS_VERSION)Utility.LOG("FiveAdErrorCode.UNSUPPORTED_OS_VERSION");
			
			
			
			
			_error = true;
		}
		
		public void OnFiveAdClick(FiveAdInterface f) {
			Utility.LOG("AdBannerFIVElistener:OnFiveAdClick");
		}
		

		
		public void OnFiveAdClose(FiveAdInterface f) {
			Utility.LOG("AdBannerFIVElistener:OnFiveAdClose");
		}
		

		
		public void OnFiveAdStart(FiveAdInterface f) {
			Utility.LOG("AdBannerFIVElistener:OnFiveAdStart");
		
		}
		
		public void OnFiveAdPause(FiveAdInterface f) {
			Utility.LOG("AdBannerFIVElistener:OnFiveAdPause");
		}
		
		
		
		public void OnFiveAdResume(FiveAdInterface f) {
			Utility.LOG("AdBannerFIVElistener:OnFiveAdResume");
		}
		
		
		
		
		
		public void OnFiveAdViewThrough(FiveAdInterface f) {
			Utility.LOG("AdBannerFIVElistener:OnFiveAdViewThrough");
			
		}
		
		public void OnFiveAdReplay(FiveAdInterface f) {
			Utility.LOG("AdBannerFIVElistener:OnFiveAdReplay");
			
		}
	}
	
	
	
	
	
	void createFIVE(){
		
		// Set to -1 before the guards, so a call that creates nothing still reports failure.
		_successState = -1;
		
		
		//初期化前には生成ｐしゃだめ
		if(!FiveAdObject._isInitialize)return;
		
		
		
		if(FIVEbanner != null)return;
		
		
		
		
		// Passing the shorter screen side keeps the width the same in portrait and landscape.
		FIVEbanner = new FiveAdW320H180(_ADspotID.FIVEAdUnitId, Mathf.Min(Screen.width,Screen.height));
		FIVEbanner.SetListener(new AdBannerFIVElistener());
		
	}
	
	
	void destoryFIVE(){
		
		_successState = -1;
		
		
		
		
		if(FIVEbanner == null)return;
		
		// Remove takes the ad off screen and Dispose releases it; the reference is then cleared so
		// the creation branch in update runs again.
		FIVEbanner.Remove();
		FIVEbanner.Dispose();
		
		
		FIVEbanner = null;
		
		
		
		
		// Pending load and show requests are dropped, so a caller must call openAd again after a
		// rebuild.
		_callLoad = false;
		_callShow = false;
	}
	

	public override void Start (GameObject parent){

	}
	public override void Destroy (){

		destoryFIVE();
	}
	public override void OnApplicationPause (bool isPause){

	}
	public override void OnApplicationQuit (){

	}


	



	
	
	public override void openAd(Vector3 mpos){
		
		
		
		_successState = 0;
		
		_callShow = true;
	}
	
	
	
	public override void closeAd(){
		
		
		_successState = 1;
		
		_callShow = false;
		
		_callReset = true;
	}




	public override void update (){
		
		
		
		
		//@Reset
		if(_callReset && FIVEbanner != null){
			
			
			_callReset = false;
			_callLoad = true;
			FIVEbanner.Remove();
			return;
		}
		
		
		
		//●エラーの場合はリセット
		if(FIVEbanner != null){
			
			// state turns false when the listener is absent or reports an error, and the ad is
			// then torn down.
			bool state = true;
			AdBannerFIVElistener listener = 
				FIVEbanner.GetListener() as AdBannerFIVElistener;
			

			if(listener == null)state = false;
			
			
			if(listener != null){
			if(listener.isError())state = false;
			}


			
			if(!state){
				
				destoryFIVE();
				
				return;
			}
			
			
		}	
		
		
		
		
		
		//not exsit
		if(FIVEbanner == null){
			
			
			// Before SDK initialization this returns without an object, so this branch repeats on
			// each call until initialization.
			createFIVE();
			_callLoad = true;
			
			
			
			// A show request made before the ad existed is discarded here, so openAd has to be
			// called after creation.
			_callShow = false;
			
			return;
		}
		
		
		
		
		//@load again
		if(_callLoad){
			
			
			FIVEbanner.LoadAd();
			
			
			
			_callLoad = false;
			return;
		}
		
		
		
		
		
		
		
		//show ok
		if(_callShow){
			
			
			
			
			AdBannerFIVElistener listener = 
				FIVEbanner.GetListener() as AdBannerFIVElistener;
			
			if(listener == null){
				_successState = -1;
				return;
			}
			if(listener.isError()){
				_successState = -1;	
				return;
			}

			
			// In any other state _callShow stays set and placement is retried on the next call.
			FiveAdState state = FIVEbanner.GetState();
			
			
			
			//state ok
			if( state == FiveAdState.LOADED
			|| state == FiveAdState.SHOWING){
				
				
				
				
				
				
				//★showは変だからAddを代用
				//●とりあえず画面真ん中
				int width	= FIVEbanner.GetWidth();
				int height	= FIVEbanner.GetHeight();
				// Example: on a 1920x1080 screen a 640x360 ad gets x 640, y 360.
				int centerX	= Screen.width/2  - width/2;
				int centerY	= Screen.height/2 - height/2;
				FIVEbanner.Add(centerX, centerY);
				
				
				
				
				//★sound汎用化処理
				FIVEbanner.EnableSound(_Global.Instance.getBgmVolume() != 0);
				
				
				
				
				// Clearing the flag places the ad once per openAd rather than on every call.
				_callShow = false;
				return;
			}
			
			
		}
		return;
	}
	
	
	
	
	
	
	public override int getWidth(){
		
		
		// Reports 0 while no ad object exists.
		if(FIVEbanner == null)return 0;
		return FIVEbanner.GetWidth();
	}
	public override int getHeight(){
		
		
		if(FIVEbanner == null)return 0;
		return FIVEbanner.GetHeight();
	}
}
