/*
 * Holds the save data in PlayerPrefs under fixed plain keys. The singleton is created on the first
 * Instance access, kept across scene loads and filled from PlayerPrefs before it is returned.
 * Global values live in fields and reach PlayerPrefs only when SAVE runs. Per-actor values, answer
 * masks and diamond counts go straight to PlayerPrefs on each SET_ call, and reach disk when
 * PlayerPrefs.Save runs or when Unity saves PlayerPrefs on quit.
 */
using UnityEngine;

/// <summary>
/// セーブデータ。PlayerPrefs に平文のキーで持つので、テスト用のセーブファイルも手で書ける。
/// 全体の値はフィールドに読み込み SAVE で書き戻す。キャラごとの値は SET_ のたびに PlayerPrefs へ入れる。
/// </summary>
public class _Global : MonoBehaviour {

	//	シングルトン
	static _Global _instance = null;

	/// <summary>
	/// Creates a persistent GameObject and calls LOAD before the first return, so callers always
	/// see loaded fields.
	/// </summary>
	public static _Global Instance
	{
		get{
			if( null == _instance ){
				var O = new GameObject("_Global");
				_instance = O.AddComponent<_Global>();
				DontDestroyOnLoad(O);
				_instance.LOAD();
			}
			return _instance;
		}
	}

	/// <summary>
	/// Defaults apply only until LOAD overwrites them with the stored values or the same defaults.
	/// </summary>
	public bool		_firstPlay = true;
	public int		_clear1ReviewStep = 0;
	public int		_clearAllReviewStep = 0;
	public int		_clearFirst = 0;
	public int		_luckyCount = 0;
	public int		_moviePlayCountInDay = 0;
	//	時刻は UNIX 秒。int に収まらないので文字列で保存する
	public long		_normalDiamodTimer = 0;
	public long		_lastMovieTimer = 0;
	public long		_lastLuckyTimer = 0;
	public string	CURRENT_ACTOR_NAME = string.Empty;

	/// <summary>
	/// Set by LOAD; because Instance always loads, any instance obtained through Instance reports
	/// true.
	/// </summary>
	bool _isLoad = false;
	/// <summary>
	/// Volumes are only read here, clamped to 0..1; SAVE does not write them.
	/// </summary>
	float _seVolume = 1f;
	float _bgmVolume = 1f;

	void LOAD()
	{
		//	キーが無い = 新しいセーブ
		_firstPlay				= (1 == PlayerPrefs.GetInt("firstPlay", 1));
		_clear1ReviewStep		= PlayerPrefs.GetInt("clear1ReviewStep", 0);
		_clearAllReviewStep		= PlayerPrefs.GetInt("clearAllReviewStep", 0);
		_clearFirst				= PlayerPrefs.GetInt("clearFirst", 0);
		_luckyCount				= PlayerPrefs.GetInt("luckyCount", 0);
		_moviePlayCountInDay	= PlayerPrefs.GetInt("moviePlayCountInDay", 0);
		_normalDiamodTimer		= getLong("normalDiamodTimer");
		_lastMovieTimer			= getLong("lastMovieTimer");
		_lastLuckyTimer			= getLong("lastLuckyTimer");
		CURRENT_ACTOR_NAME		= PlayerPrefs.GetString("CURRENT_ACTOR_NAME", string.Empty);
		// An out-of-range stored volume such as 1.5 loads as 1.
		_seVolume				= Mathf.Clamp(PlayerPrefs.GetFloat("seVolume", 1f), 0f, 1f);
		_bgmVolume				= Mathf.Clamp(PlayerPrefs.GetFloat("bgmVolume", 1f), 0f, 1f);
		_isLoad = true;
	}

	long getLong(string key)
	{
		long v;
		// A missing key reads as "0"; text that is not a number also gives 0, so "abc" loads as 0.
		return long.TryParse(PlayerPrefs.GetString(key, "0"), out v) ? v : 0;
	}

	/// <summary>
	/// フィールドを PlayerPrefs に入れる。writeFile が true ならファイルにも書き出す。
	/// </summary>
	public void SAVE(bool writeFile)
	{
		PlayerPrefs.SetInt("firstPlay", _firstPlay ? 1 : 0);
		PlayerPrefs.SetInt("clear1ReviewStep", _clear1ReviewStep);
		PlayerPrefs.SetInt("clearAllReviewStep", _clearAllReviewStep);
		PlayerPrefs.SetInt("clearFirst", _clearFirst);
		PlayerPrefs.SetInt("luckyCount", _luckyCount);
		PlayerPrefs.SetInt("moviePlayCountInDay", _moviePlayCountInDay);
		PlayerPrefs.SetString("normalDiamodTimer", _normalDiamodTimer.ToString());
		PlayerPrefs.SetString("lastMovieTimer", _lastMovieTimer.ToString());
		PlayerPrefs.SetString("lastLuckyTimer", _lastLuckyTimer.ToString());
		PlayerPrefs.SetString("CURRENT_ACTOR_NAME", CURRENT_ACTOR_NAME);
		if( writeFile ){
			// Without this call the values sit in PlayerPrefs memory until Unity saves them on
			// quit.
			PlayerPrefs.Save();
		}
	}

	public bool isLoad()		{ return _isLoad; }
	public float getSeVolume()	{ return _seVolume; }
	public float getBgmVolume()	{ return _bgmVolume; }

	//	キャラごとの値
	int getActorInt(string key, string actor)			{ return PlayerPrefs.GetInt(key + "_" + actor, 0); }
	/// <summary>
	/// Keys take the form key + "_" + actor; SET_CAPTER("actor1", 3) stores 3 under
	/// "CAPTER_actor1". A missing key reads as 0.
	/// </summary>
	void setActorInt(string key, string actor, int v)	{ PlayerPrefs.SetInt(key + "_" + actor, v); }

	public int GET_CAPTER(string actor)						{ return getActorInt("CAPTER", actor); }
	public void SET_CAPTER(string actor, int v)				{ setActorInt("CAPTER", actor, v); }
	public int GET_SCRIPT_NUMBER(string actor)				{ return getActorInt("SCRIPT_NUMBER", actor); }
	public void SET_SCRIPT_NUMBER(string actor, int v)		{ setActorInt("SCRIPT_NUMBER", actor, v); }
	public int GET_REACH_CAPTER(string actor)				{ return getActorInt("REACH_CAPTER", actor); }
	public void SET_REACH_CAPTER(string actor, int v)		{ setActorInt("REACH_CAPTER", actor, v); }
	public int GET_REACH_SCRIPT_NUMBER(string actor)		{ return getActorInt("REACH_SCRIPT_NUMBER", actor); }
	public void SET_REACH_SCRIPT_NUMBER(string actor, int v){ setActorInt("REACH_SCRIPT_NUMBER", actor, v); }
	public int GET_KOUKANDO(string actor)					{ return getActorInt("KOUKANDO", actor); }
	public void SET_KOUKANDO(string actor, int v)			{ setActorInt("KOUKANDO", actor, v); }
	public int GET_CLEAR1_LUCKY_STEP(string actor)			{ return getActorInt("CLEAR1_LUCKY_STEP", actor); }
	public void SET_CLEAR1_LUCKY_STEP(string actor, int v)	{ setActorInt("CLEAR1_LUCKY_STEP", actor, v); }

	//	選択肢の回答 (ビットマスク)
	string selectedKey(string actor, int capter, int script, int line)
	{
		return "SELECTED_" + actor + "_" + capter + "_" + script + "_" + line;
	}
	public int GET_SELECTED_ITEM(string actor, int capter, int script, int line)
	{
		return PlayerPrefs.GetInt(selectedKey(actor, capter, script, line), 0);
	}
	public void SET_SELECTED_ITEM(string actor, int capter, int script, int line, int mask)
	{
		PlayerPrefs.SetInt(selectedKey(actor, capter, script, line), mask);
	}

	//	宝石 (通常は rootTopDiamond が日付が変わると 5 に戻す)
	public int GET_NORMAL_DIAMOND()				{ return PlayerPrefs.GetInt("NORMAL_DIAMOND", 0); }
	/// <summary>
	/// Written straight to PlayerPrefs like the per-actor values, not through SAVE.
	/// </summary>
	public void SET_NORMAL_DIAMOND(int v)		{ PlayerPrefs.SetInt("NORMAL_DIAMOND", v); }
	public int GET_PURCHASE_DIAMOND()			{ return PlayerPrefs.GetInt("PURCHASE_DIAMOND", 0); }
	public void SET_PURCHASE_DIAMOND(int v)		{ PlayerPrefs.SetInt("PURCHASE_DIAMOND", v); }
}
