/*
 * Base for ad providers polled by the manager. Subclasses drive _successState, where negative
 * reports failure, positive reports success and zero means still pending, and they supply width
 * and height. The other hooks default to doing nothing.
 */
using UnityEngine;

public abstract class _Ad_Interface
{
	public bool _callLoad;
	public bool _callShow;
	public bool _callReset;
	
	protected _Ad_Interface()
	{		
		
	}
	
	//	オープン成功状態(成功してから3秒くらいしかこの状態にはならないだろう)
	public int _successState = -1;
	
	public
	virtual
	void Start( GameObject parent )
	{}
	public
	virtual
	void Destroy()
	{
	}
	
	public
	virtual
	void OnApplicationPause(bool isPause)
	{
	}
	
	public
	virtual
	void OnApplicationQuit()
	{
	}
	
	//	失敗したのか
	public
	virtual
	bool isFailed(){
		return _successState < 0;
	}
	//	成功したのか
	public
	virtual
	bool isSuccess(){
		return 0 < _successState;
	}
	//	オープン
	public
	virtual
	void openAd( Vector3 mpos )
	{}
	public
	virtual
	void closeAd()
	{
	}
	public
	virtual
	void update()
	{
	}
	public
	abstract
	int getWidth();
	public
	abstract
	int getHeight();
}
