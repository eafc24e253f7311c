/*
 * Caches audio clips by key and plays them through one sound-effect source and one looping music
 * source on a persistent object. Clips are requested asynchronously when registered, and the clip
 * is taken out of the finished request only on the first play attempt. A play before loading
 * completes therefore returns false. Effect keys live in a table that the remove and clear calls
 * manage. A second table holds entries registered once at creation and is checked last, so it wins
 * when a key is in both.
 */
using UnityEngine;
using System.Collections.Generic;

public class CommonSoundPlayer : MonoBehaviour {
	
	//	シングルトン
	static CommonSoundPlayer _instance = null;
	class SeClipInfo
	{
		public AsyncOperation _req;
		public AudioClip clip;
		public string resourceName = string.Empty;
		
		public SeClipInfo(string resourceName)
		{
			this.resourceName = resourceName;
		}
		
		//	破棄
		public void destroy()
		{
			clip = null;	//	あんまり派手に削除しないでおこう
		}
	}
	
	//=========================
	
	AudioSource _seSource;
	AudioSource _bgmSource;
	float _lastPlaying = 0f;
	string _currentSeTAG = string.Empty;
	/// <summary>
	/// Entries removable through removeSe, clearSe and removeNotHaveList; _clipsCommon is never
	/// emptied by this class.
	/// </summary>
	Dictionary<string,SeClipInfo> _clips = new Dictionary<string, SeClipInfo>();
	Dictionary<string,SeClipInfo> _clipsCommon = new Dictionary<string, SeClipInfo>();
	
	public
	CommonSoundPlayer()
	{
	}
	
	/// <summary>
	/// シングルトン(唯一の)インスタンス取得
	/// </summary>
	public static CommonSoundPlayer Instance
	{
		get{
			// Adding the component runs Awake right away, so both audio sources exist before the
			// common entry is registered.
			if( null == _instance ){
				var O = new GameObject("CommonSoundPlayer");
				CommonSoundPlayer com = O.AddComponent<CommonSoundPlayer>();
				_instance = com;
				DontDestroyOnLoad(O);
				_instance.addSoundCommon("button");	// 全部に登録しておくもの
			}
			return _instance;
		}
	}
	void Awake()
	{
		gameObject.AddComponent<AudioListener>();
		_seSource  = gameObject.AddComponent<AudioSource>();
		_bgmSource = gameObject.AddComponent<AudioSource>();
	}
	
	private
	void addSoundCommon( string path )
	{
		// Dictionary.Add throws on a repeated path, so each common key can be registered once. The
		// request loads from Resources under the _COMMON folder, with any .mp3 suffix removed.
		_clipsCommon.Add( path, new SeClipInfo(path) );
		var com = _clipsCommon[path];
		if( null == com.clip && null == com._req ){
			var path2 = "_COMMON/"+path;
			path2 = path2.Replace(".mp3",string.Empty);
			 com._req = Resources.LoadAsync<AudioClip> (path2);
			Utility.LOG("load:"+path);
		}
	}
	
	public
	void addSound(string path)
	{
		_clips.Add( path, new SeClipInfo(path) );
		var com = _clips[path];
		if( null == com.clip && null == com._req ){
			var path2 = localizeText.DEF_PATH + path;
			path2 = path2.Replace(".mp3",string.Empty);
			// Loads from the asset bundle, which keys only by the last path segment, so
			// "se/hit.mp3" becomes asset name "hit". A path ending in a slash yields a null
			// request, leaving an entry that never plays. A repeated path throws from
			// Dictionary.Add.
			com._req = ResourceUtility.Instance.LoadResourceAsync<AudioClip>(path2);
			Utility.LOG("load:"+path);
		}
	}
	
	public
	void removeSe(string name)
	{
		// The indexer throws for an unregistered name. When the clip matches the music clip by
		// name, the method returns early and the entry stays registered.
		var com = _clips[name];
		
		var clip = com.clip;
		if( null != clip ){
			if( null != _bgmSource ){
				var clip2 = _bgmSource.clip;
				if( null != clip2 && clip2.name.Equals(clip.name) ){
					//	BGMで使われてたら消してはいけない
					return;
				}
			}
			if( null != _seSource ){
				var clip2 = _seSource.clip;
				if( null != clip2 && clip2.name.Equals(clip.name) ){
					//	SEで使われていたら止めてしまう
					_seSource.Stop();
				}
			}
		}
		
		com.destroy();
		_clips.Remove(name);
	}
	
	public
	void clearSe()
	{
		foreach( var pair in _clips ){ pair.Value.destroy(); }
		_clips.Clear();
	}
	
	public
	bool containsKey( string key )
	{
		return _clips.ContainsKey( key );
	}
	
	public
	void removeNotHaveList( HashSet<string> soundList )
	{
		if( null == soundList ){
			// Keys are copied first because removeSe removes from _clips while the loop runs. A
			// null list removes every entry whose clip the music source is not holding.
			var list = new List<string>(_clips.Keys);
			foreach( var key in list ){
				removeSe(key);
			}
		}else{
			var list = new List<string>(_clips.Keys);
			var hash = new HashSet<string>(soundList);
			
			foreach( var key in list ){
				if( hash.Contains(key) ){ continue; }
				removeSe(key);
			}
		}
	}
	
	public
	int Count{
		get{ return _clips.Count; }
	}
	
	public
	bool playSE( string name, string TAG = "" )
	{
		SeClipInfo com = null;
		if( _clips.ContainsKey(name) ){ com = _clips[name]; }
		// A key present in both tables resolves to the common entry because it is checked second.
		if( _clipsCommon.ContainsKey(name) ){ com = _clipsCommon[name]; }
		//	キャッシュに存在しない
		if( null == com ){ return false; }
		if( null == _seSource ){ return false; }
		//	リクエストが完了しているなら、クリップを取り出してリクエストは破棄
		if( null == com.clip && null != com._req && com._req.isDone ){
			 com.clip = ResourceUtility.Instance.getAssets<AudioClip>(com._req);
			 com._req = null;
		}
		//	クリップがないならエラー
		if( null == com.clip ){
			return false;
		}
		
		_seSource.volume = _Global.Instance.getSeVolume();
		
		//鳴っていて、直前に鳴らしたばかりなら鳴らさない。
		if( _seSource.isPlaying ){
			 // Suppression applies only while the source is still playing. Example: last effect at
			 // 12.00 s and a new request at 12.03 s gives diff 0.03, so the call returns true
			 // without playing.
			 var diff = Time.time - _lastPlaying;
			if( 0f <= diff && diff <= 0.05f ){
				return true;	//鳴らさなくても、成功してることにする
			}
		};
		
		_seSource.loop = false;
		_seSource.clip = com.clip;	//	removeSeが鳴っている物を判別できるように
		_seSource.PlayOneShot( com.clip );
		//	今鳴ってるやつのTAG
		_currentSeTAG = TAG;
		//	直近鳴いたやつの時間更新
		_lastPlaying = Time.time;
		return true;
	}
	
	public
	bool stopSE(string TAG)
	{
		//今鳴ってるやつと同じタグなら止める。
		if( _currentSeTAG.Equals(TAG) ){
			_seSource.Stop();
		}
		return true;
	}
	
	public
	bool playBGM( string name )
	{
		SeClipInfo com = null;
		if( _clips.ContainsKey(name) ){ com = _clips[name]; }
		if( _clipsCommon.ContainsKey(name) ){ com = _clipsCommon[name]; }
		if( null == com || null == _bgmSource ){ return false; }
		//	キャッシュがロードされてなくて、リクエストされていて、完了したなら保存、リクエストは破棄
		if( null == com.clip && null != com._req && com._req.isDone ){
			 com.clip = ResourceUtility.Instance.getAssets<AudioClip>(com._req);
			 com._req = null;
		}
		//	キャッシュの中身がない
		if( null == com.clip ){
			return false;
		}
		
		_bgmSource.volume = _Global.Instance.getBgmVolume();
		// Stopping before swapping the clip and calling Play(0) restarts the music from the
		// beginning, even when the same clip is requested again.
		_bgmSource.Stop();
		_bgmSource.loop = true;
		_bgmSource.clip = com.clip;
		_bgmSource.Play(0);
		return true;
	}
	
	public
	bool stopBGM()
	{
		if( null == _bgmSource ){ return false; }
		_bgmSource.volume = _Global.Instance.getBgmVolume();
		_bgmSource.Stop();
		return true;
	}
}
