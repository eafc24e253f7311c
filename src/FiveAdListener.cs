namespace CTMOBFIVEInterface {
	/// <summary>
	/// Receives one FIVE ad's events. FiveAdObject calls these on the main thread when the Java
	/// side reports them.
	/// </summary>
	public interface FiveAdListener {
		void OnFiveAdLoad(FiveAdInterface f);
		void OnFiveAdError(FiveAdInterface f, FiveAdErrorCode errorCode);
		void OnFiveAdClick(FiveAdInterface f);
		void OnFiveAdClose(FiveAdInterface f);
		void OnFiveAdStart(FiveAdInterface f);
		void OnFiveAdPause(FiveAdInterface f);
		void OnFiveAdResume(FiveAdInterface f);
		void OnFiveAdViewThrough(FiveAdInterface f);
		void OnFiveAdReplay(FiveAdInterface f);
	}
}
