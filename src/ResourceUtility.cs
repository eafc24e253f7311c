/*
 * Loads assets from one asset bundle in the streaming assets folder, opened on first use and
 * cached for the life of a persistent singleton object. Callers pass slash-separated paths, but
 * only the final segment is used as the asset name. getAssets pulls the result from either a
 * Resources request or an asset bundle request.
 */
using UnityEngine;

/// <summary>
/// リソースだけロードしたいとき専用クラス
/// </summary>
public class ResourceUtility : MonoBehaviour {
	
	private static ResourceUtility _instance;
	private AssetBundle _assetBundle;
	
	public
	ResourceUtility()
	{
	}
	
	/// <summary>
	/// シングルトン(唯一の)インスタンス取得
	/// </summary>
	public static ResourceUtility Instance
	{
		get{
			if( null == _instance ){
				var O = new GameObject("ResourceUtility");
				ResourceUtility com = O.AddComponent<ResourceUtility>();
				DontDestroyOnLoad(O);
				_instance = com;
			}
			return _instance;
		}
	}
	
	void Awake ()
	{
		DontDestroyOnLoad(this);
	}
	
	/// <summary>
	/// Gets the loaded asset from a finished request.
	/// </summary>
	/// <returns>The loaded asset, or null.</returns>
	/// <param name="operation">Resource or asset bundle request.</param>
	public T getAssets<T>( AsyncOperation operation ) where T : UnityEngine.Object
	{
		// Other operation types or null give null, and so does an asset that is not of type T.
		var R = operation as ResourceRequest;
		if( null != R ){
			return R.asset as T;
		}
		var A = operation as AssetBundleRequest;
		if( null != A ){
			return A.asset as T;
		}
		return null;
	}
	
	private
 	AssetBundle assetBundleInstance()
	{
		if( null == _assetBundle ){
			Utility.LOG(Application.streamingAssetsPath+"/"+localizeText.assetBundleName); 
			_assetBundle = AssetBundle.LoadFromFile(Application.streamingAssetsPath+"/"+localizeText.assetBundleName);
		}
		return _assetBundle;
	}
	
	public
	Object LoadResource( string path )
	{
		Utility.LOG("LoadResource:"+path);
		var pathSplit = path.Split(new []{ '/'});
		// Example: "sound/se/hit" gives "hit", while "sound/" leaves an empty name and returns
		// null without touching the bundle.
		var tmpStr = pathSplit[pathSplit.Length-1];
		if( tmpStr.Length <= 0 ){ return null; }
		return assetBundleInstance().LoadAsset(tmpStr);
	}
	
	public
	AssetBundleRequest LoadResourceAsync<T>(string path) where T : UnityEngine.Object
	{
		Utility.LOG("LoadResourceAsync:"+path);
		var pathSplit = path.Split(new []{ '/'});
		var tmpStr = pathSplit[pathSplit.Length-1];
		if( tmpStr.Length <= 0 ){ return null; }
		
		return assetBundleInstance().LoadAssetAsync<T>(tmpStr);
	}
}
