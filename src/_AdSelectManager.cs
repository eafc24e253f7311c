/*
 * Runs a queue of ad providers from one persistent object created automatically after the first
 * scene loads. Open calls clear the queue and fill it with provider keys, and close calls list
 * keys to shut. Update handles closes first, then takes the queue head when nothing is current,
 * opens it and waits for it to report failure or success. Failure moves on to the next queued
 * provider. Success empties the queue, so later providers in that request are not tried. Every
 * provider also gets its own update, pause, quit and destroy calls.
 */
using UnityEngine;
using System.Collections.Generic;

public class _AdSelectManager : MonoBehaviour
{
	//	シングルトン
	static _AdSelectManager _instance = null;
	
	Dictionary<string,_Ad_Interface> _list;

	List<string> openIdxList;
	List<string> closeIdxList;
	_Ad_Interface _current;
	/// <summary>
	/// 0 means openAd has not yet been called for _current; 1 means it is waiting for a result.
	/// </summary>
	int _currentAdStep = 0;
	
	public
	_AdSelectManager()
	{
		// Providers are built once here and keyed by the strings the pattern methods queue. A
		// queued key missing from this table is dropped without opening anything.
		_list = new Dictionary<string, _Ad_Interface>(){
			{"AdBannerADMOB"            , new			AdBannerADMOB()			},
			{"AdBannerFIVE"             , new			AdBannerFIVE()			},
			{"AdInterstitalAdfurikun"   , new			AdInterstitalAdfurikun()},
			{"AdInterstitialADMOB"      , new			AdInterstitialADMOB()   },
			{"AdInterstitialFIVE"       , new			AdInterstitialFIVE()    },
			{"AdWallTapjoy"             , new			AdWallTapjoy()          }
		};
		openIdxList = new List<string>();
		closeIdxList = new List<string>();
	}
	
	/// <summary>
	/// シングルトン(唯一の)インスタンス取得
	/// </summary>
	public static _AdSelectManager Instance
	{
		get{
			if( null == _instance ){
				var O = new GameObject("_AdSelectManager");
				_AdSelectManager com = O.AddComponent<_AdSelectManager>();
				_instance = com;
				DontDestroyOnLoad(O);
			}
			return _instance;
		}
	}
	
	/// <summary>
	/// Runs after the first scene loads and forces the singleton into existence, so Start and
	/// Update begin without any caller.
	/// </summary>
	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	static void bootCheck()
	{
		Instance.init();
	}
	
	public
	void init()
	{
	}
	
	void Start () {
		
		foreach( var pair in _list ){
			pair.Value.Start(gameObject);
		}
	}
	
	void Update () {
		
		
		//クローズアイテムをクローズして状態を初期化
		if( 0 < closeIdxList.Count ){
			foreach( var key in closeIdxList ){
				var item = _list[key];
				item.closeAd();
				if( openIdxList.Contains( key ) ){
					openIdxList.Remove( key );
				}
			}
			closeIdxList.Clear();
			// After any close batch the current reference is cleared, so the next queued key, if
			// any, is opened fresh.
			_current = null;
		}
		
		//オープン中のアイテムが無いなら、オープンリストの中から次のアイテムを取得
		if( null == _current && 0 < openIdxList.Count ){
			var key = openIdxList[0];
			if( _list.ContainsKey( key ) ){
				_current = _list[key];
				_currentAdStep = 0;
			}
			openIdxList.RemoveAt( 0 );
		}
		
		//	オープン中のアイテムがあるなら、オープン処理を行う
		if( null != _current ){
			if( _currentAdStep == 0 ){
				_currentAdStep = 1;
				_current.openAd(Vector3.zero);
			}
			//	オープン完了状態待ち
			if( _currentAdStep == 1 ){
				bool isNextState = false;
				//	オープン失敗
				if( _current.isFailed() ){
					isNextState = true;
				}
				//	オープン成功
				if( _current.isSuccess() ){
					//	オープンリストを全部削除してしまう
					openIdxList.Clear();
					isNextState = true;
				}
				if( isNextState ){
					_current.closeAd();
					_current = null;
				}
			}
		}
		foreach( var pair in _list ){
			pair.Value.update();
		}
	}
	
	void OnDestroy () {
		foreach( var pair in _list ){
			pair.Value.Destroy();
		}
	}
	
	void OnApplicationPause( bool isPause )
	{
		foreach( var pair in _list ){
			pair.Value.OnApplicationPause(isPause);
		}
	}
	
	void OnApplicationQuit()
	{
		foreach( var pair in _list ){
			pair.Value.OnApplicationQuit();
		}
	}
	
	void closeCurrentAd()
	{
		if( null != _current )
		{
			_current.closeAd();
			_current = null;
		}
	}
	
	public
	bool isCurrent()
	{
		return !(null == _current);
	}
	
	public
	int getCurrentWidth()
	{
		if( null == _current ){
			return 0;
		}
		return _current.getWidth();
	}
	
	public
	int getCurrentHeight()
	{
		if( null == _current ){
			return 0;
		}
		return _current.getHeight();
	}
	
	public void openAdPattern1()
	{
		//	現在オープンしてる広告を閉じる
		closeCurrentAd();
	
		openIdxList.Clear();
		var key = new string[]{"AdBannerFIVE","AdBannerADMOB"};
		// Random.value lies in [0,1], so each order is picked about half the time. The second key
		// is the fallback if the first fails.
		if( UnityEngine.Random.value <= 0.5f ){
			openIdxList.Add(key[0]);
			openIdxList.Add(key[1]);
		}else{
			openIdxList.Add(key[1]);
			openIdxList.Add(key[0]);
		}
	}
	
	public void closeAdPattern1()
	{
		// Closes take effect on the next Update, before any queued open is started.
		closeIdxList.Add("AdBannerFIVE");
		closeIdxList.Add("AdBannerADMOB");
	}
	
	public void openAdPattern2()
	{
		//	現在オープンしてる広告を閉じる
		closeCurrentAd();

		openIdxList.Clear();
		var key = new string[]{"AdInterstitalAdfurikun","AdInterstitialADMOB"};
		if( UnityEngine.Random.value <= 0.5f ){
			openIdxList.Add(key[0]);
			openIdxList.Add(key[1]);
		}else{
			openIdxList.Add(key[1]);
			openIdxList.Add(key[0]);
		}
	}
	
	public void closeAdPattern2()
	{
		closeIdxList.Add("AdInterstitalAdfurikun");
		closeIdxList.Add("AdInterstitialADMOB");
	}
	
	public void openAdPatternWall()
	{
		//	現在オープンしてる広告を閉じる
		closeCurrentAd();
		openIdxList.Clear();
		openIdxList.Add("AdWallTapjoy");
	}
	
	public void closeAdPatternWall()
	{
		closeIdxList.Add("AdWallTapjoy");
	}
}
