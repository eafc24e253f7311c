/*
 * Shared helpers for reading Resources text as comma-separated rows, finding descendants by name
 * including inactive ones, setting UI Text, Image and Button contents, and reading the current
 * Unix time. Text loading normalises line endings once in LOAD, and both row readers build on it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

/// <summary>
/// データ読み込み・UI 設定・時刻の共通処理。
/// </summary>
public static class Utility {

	/// <summary>
	/// 86400 seconds.
	/// </summary>
	public const long DAYSEC	= 24 * 60 * 60;
	//	動画で宝石を回復できる間隔 (3時間)
	public const long CURE_SEC	= 3 * 60 * 60;
	//	ラッキーダイヤが次に出るまでの間隔。回復と同じ 3時間にしている
	public const long LUCKY_SEC	= 3 * 60 * 60;

	static readonly string[] EMPTY = new string[0];

	public static void LOG(object message)
	{
		Debug.Log(message);
	}

	/// <summary>
	/// Resources のテキスト。無ければ空文字。改行は "\n" にそろえ、末尾の改行は落とす。
	/// </summary>
	public static string LOAD(string name)
	{
		TextAsset asset = Resources.Load<TextAsset>(name);
		if( null == asset || null == asset.text ){ return string.Empty; }
		// Removes a leading BOM, turns CRLF into LF and drops trailing newlines, so splitting
		// never yields an empty last row; "a\r\nb\r\n" becomes "a\nb".
		return asset.text.TrimStart('\uFEFF').Replace("\r\n", "\n").TrimEnd('\n');
	}

	//	line 行目を ',' で分けたもの。無ければ空配列
	public static string[] LOAD_LINE(string name, int line)
	{
		string text = LOAD(name);
		// EMPTY is a single shared zero-length array.
		if( text.Length <= 0 ){ return EMPTY; }
		string[] lines = text.Split('\n');
		// line is 0-based; a negative index or one past the end gives EMPTY.
		if( line < 0 || lines.Length <= line ){ return EMPTY; }
		return lines[line].Split(',');
	}

	//	column 列目が key と一致する最初の行
	public static string[] LOAD_LINE_WITH_KEY(string name, int column, string key)
	{
		// Returns the first matching row. An empty file still splits into one row "", which only a
		// search of column 0 for "" matches.
		foreach( string line in LOAD(name).Split('\n') ){
			string[] cols = line.Split(',');
			if( column < cols.Length && cols[column] == key ){ return cols; }
		}
		return EMPTY;
	}

	public static string LIST_ITEM(string[] list, int i)
	{
		// A null list, an out-of-range index or a null element all give "".
		if( null == list || i < 0 || list.Length <= i ){ return string.Empty; }
		return list[i] ?? string.Empty;
	}

	public static void setComponentText(GameObject obj, string text)
	{
		obj.GetComponent<Text>().text = text;
	}

	public static void setComponentImage(GameObject obj, Sprite sprite)
	{
		obj.GetComponent<Image>().sprite = sprite;
	}

	public static void setChildComponentText(GameObject parent, string name, string text)
	{
		getChildComponent<Text>(parent, name).text = text;
	}

	public static void setChildComponentImage(GameObject parent, string name, Sprite sprite)
	{
		getChildComponent<Image>(parent, name).sprite = sprite;
	}

	/// <summary>
	/// 名前で探した子孫 (非アクティブも含む) のコンポーネント。parent が null ならシーン全体から探す。
	/// </summary>
	public static T getChildComponent<T>(GameObject parent, string name)
	{
		// Matches by GameObject name and takes the first hit of a depth-first search; it returns
		// default(T), which is null for components, when no object is found or the object lacks T.
		Transform found = null;
		if( null != parent ){
			found = findChild(parent.transform, name);
		}else{
			//	アクティブなルート (DontDestroyOnLoad のものも) から、非アクティブな子孫まで探す
			foreach( GameObject O in GameObject.FindObjectsOfType<GameObject>() ){
				Transform root = O.transform;
				if( null != root.parent ){ continue; }
				found = (O.name == name) ? root : findChild(root, name);
				if( null != found ){ break; }
			}
		}
		if( null == found ){ return default(T); }
		return found.gameObject.GetComponent<T>();
	}

	/// <summary>
	/// Pre-order: a child's whole subtree is searched before its next sibling, so a deep match
	/// under the first child wins over a direct second child.
	/// </summary>
	static Transform findChild(Transform t, string name)
	{
		for( int i = 0; i < t.childCount; i++ ){
			Transform C = t.GetChild(i);
			if( C.gameObject.name == name ){ return C; }
			Transform D = findChild(C, name);
			if( null != D ){ return D; }
		}
		return null;
	}

	//	ボタンの処理を差し替える
	public static void setComponentButtonListener(GameObject obj, UnityAction call)
	{
		Button button = obj.GetComponent<Button>();
		// RemoveAllListeners clears only listeners added from code; persistent ones set in the
		// Inspector still fire.
		button.onClick.RemoveAllListeners();
		button.onClick.AddListener(call);
	}

	public static long currentTimeSeconds()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
	}

	public static long currentTimeMilliseconds()
	{
		return DateTimeOffset.UtcNow.ToUnixTimeMilliseconds();
	}
}
