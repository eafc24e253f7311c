// Stand-in for the Adfurikun movie ad plugin (shared part of its reward and interstitial utilities): no network; a blank movie is prepared at once, plays through and closes at once.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// Status codes follow the order of each utility's ADF_MovieStatus.
public abstract class AdfurikunMovieUtilityBase : MonoBehaviour
{
	protected const int NotPrepared = 0, PrepareSuccess = 1, StartPlaying = 2, FinishedPlaying = 3, AdClose = 5;

	readonly Dictionary<string, GameObject> _source = new Dictionary<string, GameObject>();
	readonly HashSet<string> _initialized = new HashSet<string>();

	protected abstract string CallbackName { get; }
	protected abstract bool NoAd { get; }
	protected abstract object Status(int code);

	protected void SetSource(GameObject obj, string spotId)
	{
		_source[spotId] = obj;
	}

	// Prepares the spot and reports whether a movie could be prepared.
	protected void Initialize(string spotId)
	{
		_initialized.Add(spotId);
		Send(spotId, NoAd ? NotPrepared : PrepareSuccess);
	}

	protected bool IsPrepared(string spotId)
	{
		return _initialized.Contains(spotId) && !NoAd;
	}

	// The blank movie starts, plays to the end and is closed by the user at once; the next one is prepared at once.
	protected void Play(string spotId)
	{
		if (!IsPrepared(spotId)) {
			Send(spotId, NotPrepared);
			return;
		}
		Debug.Log("[Adfurikun] movie played: " + spotId);
		Send(spotId, StartPlaying);
		Send(spotId, FinishedPlaying);
		Send(spotId, AdClose);
	}

	public void disposeResource()
	{
		_source.Clear();
		_initialized.Clear();
	}

	void Send(string spotId, int code)
	{
		GameObject obj;
		if (_source.TryGetValue(spotId, out obj) && obj != null) {
			obj.SendMessage(CallbackName, new ArrayList { Status(code), spotId });
		}
	}
}
