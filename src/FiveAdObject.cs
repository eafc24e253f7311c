using System;
using System.Collections.Generic;
using UnityEngine;
using CTMOBFIVEInterface;

/// <summary>
/// Starts FIVE once after the first scene loads and receives the Java side's events on its own
/// persistent GameObject. An event is the string "objId,Event[,ERROR_CODE]"; it goes to the
/// listener of the ad registered under that objId.
/// </summary>
public class FiveAdObject : MonoBehaviour {

	public const string OBJECT_NAME = "FiveAdObject";
	public const string CALLBACK_METHOD = "OnFiveAdMessage";

	//	FIVE の初期化が済んだか（済むまで広告は作らない）
	public static bool _isInitialize = false;

	static FiveAdObject _instance = null;
	static Dictionary<int, FiveAdBase> _ads = new Dictionary<int, FiveAdBase>();

	[RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.AfterSceneLoad)]
	static void bootCheck()
	{
		if( null != _instance ){
			return;
		}
		var O = new GameObject(OBJECT_NAME);
		_instance = O.AddComponent<FiveAdObject>();
		DontDestroyOnLoad(O);

		var config = new FiveAdConfig(_ADspotID.FIVEappId);
		config.isTest = _ADspotID.FIVEtest;
		foreach( FiveAdFormat f in Enum.GetValues(typeof(FiveAdFormat)) ){
			config.formats.Add(f);
		}
		_instance.init(config);
	}

	void init(FiveAdConfig config)
	{
		var formats = new List<string>();
		foreach( var f in config.formats ){
			formats.Add(f.ToString());
		}
		_ads.Clear();
		_isInitialize = new AndroidJavaClass(FiveAdBase.JAVA_CLASS).CallStatic<bool>("init",
			config.appId, config.isTest, string.Join(",", formats), OBJECT_NAME, CALLBACK_METHOD);
		Utility.LOG("FiveAdObject:init:" + _isInitialize);
	}

	void OnDestroy()
	{
		if( this == _instance ){
			_instance = null;
			_isInitialize = false;
		}
	}

	public static void Register(int objId, FiveAdBase ad)
	{
		_ads[objId] = ad;
	}

	public static void Unregister(int objId)
	{
		_ads.Remove(objId);
	}

	/// <summary>
	/// Called by the Java side through SendMessage.
	/// </summary>
	public void OnFiveAdMessage(string message)
	{
		string[] part = message.Split(',');
		FiveAdBase ad;
		if( !_ads.TryGetValue(int.Parse(part[0]), out ad) ){
			return;
		}
		FiveAdListener l = ad.GetListener();
		if( null == l ){
			return;
		}
		switch( part[1] ){
		case "Load":		l.OnFiveAdLoad(ad);			break;
		case "Error":		l.OnFiveAdError(ad, (FiveAdErrorCode)Enum.Parse(typeof(FiveAdErrorCode), part[2]));	break;
		case "Click":		l.OnFiveAdClick(ad);		break;
		case "Close":		l.OnFiveAdClose(ad);		break;
		case "Start":		l.OnFiveAdStart(ad);		break;
		case "Pause":		l.OnFiveAdPause(ad);		break;
		case "Resume":		l.OnFiveAdResume(ad);		break;
		case "ViewThrough":	l.OnFiveAdViewThrough(ad);	break;
		case "Replay":		l.OnFiveAdReplay(ad);		break;
		}
	}
}
