/*
 * Caches Sprites built from image bytes stored as Resources TextAssets. Callers register names,
 * which start one coroutine per name; they poll checkFinishAllRoutine until no load is in flight,
 * then assign sprites with setImage or setImageRange. done drops every sprite not named in a
 * keep-list and passes the sound keep-list to CommonSoundPlayer. The singleton lives on a
 * persistent GameObject created on first access.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// 画像 (Resources のバイト列から作った Sprite) のキャッシュ。サウンドは CommonSoundPlayer に任せる。
/// </summary>
public class _MyCache : MonoBehaviour {

	//	シングルトン
	static _MyCache _instance = null;

	public static _MyCache Instance
	{
		get{
			if( null == _instance ){
				var O = new GameObject("_MyCache");
				_instance = O.AddComponent<_MyCache>();
				DontDestroyOnLoad(O);
			}
			return _instance;
		}
	}

	Dictionary<string,Sprite> _sprites = new Dictionary<string, Sprite>();
	/// <summary>
	/// Names whose load coroutine is still running; together with _sprites it prevents a second
	/// load of the same name.
	/// </summary>
	HashSet<string> _loading = new HashSet<string>();

	public void registTextureFromResourceBytesAsync(string name)
	{
		if( string.IsNullOrEmpty(name) ){ return; }
		if( _sprites.ContainsKey(name) || _loading.Contains(name) ){ return; }
		_loading.Add(name);
		StartCoroutine(loadTexture(name));
	}

	IEnumerator loadTexture(string name)
	{
		ResourceRequest req = Resources.LoadAsync<TextAsset>(name);
		// Polls once a frame until the asynchronous load finishes.
		while( !req.isDone ){ yield return null; }

		TextAsset asset = req.asset as TextAsset;
		if( null != asset ){
			Texture2D tex = new Texture2D(2, 2);
			// The 2x2 size is only a start; LoadImage resizes the texture to the decoded image.
			// The sprite covers the whole texture with a centred pivot.
			tex.LoadImage(asset.bytes);
			Sprite sprite = Sprite.Create(tex, new Rect(0, 0, tex.width, tex.height), new Vector2(0.5f, 0.5f));
			sprite.name = name;
			_sprites[name] = sprite;
		}else{
			Utility.LOG("no image:" + name);
		}
		// The name is removed even when the asset is missing, so checkFinishAllRoutine can still
		// become true; a missing image is never cached, so setImage later gives it no sprite.
		_loading.Remove(name);
	}

	//	読み込み中のものが無ければ true
	public bool checkFinishAllRoutine()
	{
		return _loading.Count <= 0;
	}

	Sprite getSprite(string name)
	{
		Sprite sprite;
		if( null != name && _sprites.TryGetValue(name, out sprite) ){ return sprite; }
		return null;
	}

	//	キャッシュに無い名前なら画像は外れる
	public void setImage(GameObject obj, string name)
	{
		// A name that is not cached gives a null sprite, which clears the Image.
		Utility.setComponentImage(obj, getSprite(name));
	}

	//	w x h に収まるよう縦横比を保って大きさを合わせる
	public void setImageRange(GameObject obj, string name, float w, float h)
	{
		setImage(obj, name);
		Sprite sprite = getSprite(name);
		if( null == sprite ){ return; }
		float sw = sprite.rect.width;
		float sh = sprite.rect.height;
		if( sw <= 0 || sh <= 0 ){ return; }
		// Takes the smaller ratio so both sides fit: a 200x100 sprite in a 100x100 box scales by
		// min(0.5, 1) = 0.5 and becomes 100x50.
		float scale = Mathf.Min(w / sw, h / sh);
		RectTransform rt = obj.transform as RectTransform;
		rt.sizeDelta = new Vector2(sw * scale, sh * scale);
	}

	//	一覧に無いものを捨てる
	public void done(HashSet<string> imgList, HashSet<string> soundList)
	{
		// The keys are copied because removing from a Dictionary while enumerating it throws. A
		// null imgList removes every sprite.
		var keys = new List<string>(_sprites.Keys);
		foreach( var key in keys ){
			if( null != imgList && imgList.Contains(key) ){ continue; }
			_sprites.Remove(key);
		}
		CommonSoundPlayer.Instance.removeNotHaveList(soundList);
	}

	public void registSound(string name)
	{
		if( string.IsNullOrEmpty(name) ){ return; }
		// Adds a sound only when CommonSoundPlayer does not already hold that name.
		if( !CommonSoundPlayer.Instance.containsKey(name) ){
			CommonSoundPlayer.Instance.addSound(name);
		}
	}
}
