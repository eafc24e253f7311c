// Stand-in for the Adfurikun movie interstitial utility: results go to the source object's MovieInterstitialCallback(ArrayList { status, spotId }).
public class AdfurikunMovieInterstitialUtility : AdfurikunMovieUtilityBase
{
	public enum ADF_MovieStatus { NotPrepared, PrepareSuccess, StartPlaying, FinishedPlaying, FailedPlaying, AdClose }

	// Host input: the network has no interstitial movie to serve.
	public static bool HostNoAd;

	protected override string CallbackName { get { return "MovieInterstitialCallback"; } }
	protected override bool NoAd { get { return HostNoAd; } }
	protected override object Status(int code) { return (ADF_MovieStatus)code; }

	public void setMovieInterstitialSrcObject(UnityEngine.GameObject obj, string spotId) { SetSource(obj, spotId); }
	public void initializeMovieInterstitial(string spotId) { Initialize(spotId); }
	public bool isPreparedMovieInterstitial(string spotId) { return IsPrepared(spotId); }
	public void playMovieInterstitial(string spotId) { Play(spotId); }
}
