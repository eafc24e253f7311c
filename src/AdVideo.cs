/*
 * Runs Adfurikun reward videos from a lazily created singleton component and shares the ADreciver
 * receiver with the interstitial. A priority flag and a reset flag decide which side initializes:
 * with video priority, the next Update links the receiver to this object and initializes the
 * reward spot; without it, Update does nothing. callShow starts a step counter that Update
 * advances. Step 1 starts a 5-second wait, step 2 plays the movie once it is prepared, step 3
 * waits, and step 4 returns to 0, the idle value reported by isVideoEnd.
 */
using UnityEngine;

//video
public class AdVideo : MonoBehaviour {
    static AdVideo _instance = null;
    AdfurikunMovieRewardUtility _script = null;
    public bool _error = false;
	public bool _comp = false;
	/// <summary>
	/// Step values as used here: 0 idle or finished, 1 requested, 2 waiting for preparation, 3
	/// playing, 4 done; Update never moves on from 3 by itself.
	/// </summary>
	public int _playVideoStep = 0;
    public float _playVideoTimer;

	bool _callVideoShow = false;

	bool _priorityVideoReward = false;
	bool _resetState = false;

	/// <summary>
	/// The first access creates a GameObject named _AdVideo holding the component, and later
	/// accesses return that same component.
	/// </summary>
	public static AdVideo Instance {
		get {
			if ( null == _instance ) {
				GameObject go = new GameObject ("_AdVideo");
				AdVideo obj = go.AddComponent< AdVideo >();
				_instance = obj;
			}
			return _instance;
		}
	}

	void Start(){
	}


	void OnDestroy(){
		if (null != _script) {
			_script.disposeResource ();
			_script = null;
		}
	}

	/// <summary>
	/// Also flags a reset, which the side holding priority acts on in its next update.
	/// </summary>
	public void resetPriorityVideoReward(bool videoPriority){
		_priorityVideoReward = videoPriority;
		_resetState = true;
	}
	public bool getResetState(){
		return _resetState;
	}

	public void resetResetState(){
		_resetState = false;
	}

	public bool getPriorityVideoReward(){
		return _priorityVideoReward;
	}
	
	void Update () {

        if ( _instance == null ) {
            return ;
        }

		if(!_priorityVideoReward){
			return;
		}

		if(_resetState){
			_error = false;
			if (null == _script) {
				Utility.LOG ("Movie:_script=AdfurikunMovieRewardUtility");
				_script = Utility.getChildComponent<AdfurikunMovieRewardUtility> (null, "AdfurikunMovieRewardUtility");
			}
			if (null != _script) {
				Utility.LOG ("Movie:_script=ADreciver");
				GameObject obj = GameObject.Find ("ADreciver");
				AdAdfurikunReciver chk = obj.GetComponent<AdAdfurikunReciver>();
				if (null == chk) {
					chk = obj.AddComponent<AdAdfurikunReciver> ();
				}
				chk._adVideo = this;
				chk._interstitial = null;
				_script.setMovieRewardSrcObject (obj, _ADspotID.AdfurikunMovieRewardUtilitySpotId);
				_script.initializeMovieReward (_ADspotID.AdfurikunMovieRewardUtilitySpotId);
			}
			_resetState = false;
			return;
		}

        if (false == _callVideoShow) {
            return ;
        }
        
        if (_error) {
            _playVideoStep = 0;    //エラーは素通し
        }

        if (_playVideoStep == 1) {
            _playVideoTimer = Time.time;
            _playVideoStep = 2;
			_comp = false;
        }

        if (_playVideoStep == 2) {
            // Example: entering step 2 at 20.0 s with no prepared movie by just after 25.0 s marks
            // an error.
            if ( 5f < Time.time - _playVideoTimer) {
                _error = true;
                _playVideoStep = 0;    //エラーは素通し
                return ;                    //タイマーカウントアップ
            }
            
            if (_script != null && _script.isPreparedMovieReward(_ADspotID.AdfurikunMovieRewardUtilitySpotId)) {
				
                Resources.UnloadUnusedAssets();
                System.GC.Collect ();
                
                _playVideoStep = 3;
                _script.playMovieReward(_ADspotID.AdfurikunMovieRewardUtilitySpotId);
            }
        }

        if (_playVideoStep == 4){
            _playVideoStep = 0;
        }
        
    }


    public bool callShow() {

		// Without a reward utility, or after an error, priority returns to video and the next
		// Update reinitializes before playing.
		if ( null == _script || _error ) {
			resetPriorityVideoReward (true);
		}

		_callVideoShow = true;
		_comp = false;
		_playVideoStep = 1;
        
        return true;                          // 再生可能
    }

	public bool isCallShow(){
		return _callVideoShow;
	}
	
	public bool isVideoEnd() {
		return 0 == _playVideoStep;
	}
    
    /// <summary>
    /// Does not change _playVideoStep or _error.
    /// </summary>
    public void resetCallShow() {
		_comp = false;
        _callVideoShow = false;
    }
    
    public bool isVideoComp() {
        return _comp;
    }

    public bool isVideoError() {
        return _error;
    }

}
