// Stand-in for the Adfurikun movie reward utility: results go to the source object's MovieRewardCallback(ArrayList { status, spotId }).
public class AdfurikunMovieRewardUtility : AdfurikunMovieUtilityBase
{
	public enum ADF_MovieStatus { NotPrepared, PrepareSuccess, StartPlaying, FinishedPlaying, FailedPlaying, AdClose }

	// Host input: the network has no reward movie to serve.
	public static bool HostNoAd;

	protected override string CallbackName { get { return "MovieRewardCallback"; } }
	protected override bool NoAd { get { return HostNoAd; } }
	protected override object Status(int code) { return (ADF_MovieStatus)code; }

	public void setMovieRewardSrcObject(UnityEngine.GameObject obj, string spotId) { SetSource(obj, spotId); }
	public void initializeMovieReward(string spotId) { Initialize(spotId); }
	public bool isPreparedMovieReward(string spotId) { return IsPrepared(spotId); }
	public void playMovieReward(string spotId) { Play(spotId); }
}
