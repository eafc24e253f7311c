using System;
using UnityEngine;
using CTMOBFIVEInterface;

/// <summary>
/// One FIVE ad. The constructor gives it a new objId and registers it with FiveAdObject, which
/// hands the Java side's events for that objId to the listener. The subclass then creates the
/// ad on the Java side (put...).
/// </summary>
public abstract class FiveAdBase : FiveAdInterface {

	public const string JAVA_CLASS = "five.unity.FiveAdBridge";

	static int _lastObjId = 0;

	protected AndroidJavaClass java;
	protected int objId;
	readonly string slotId;
	FiveAdListener listener;

	protected FiveAdBase(string slotId) {
		this.slotId = slotId;
		java = new AndroidJavaClass(JAVA_CLASS);
		objId = ++_lastObjId;
		FiveAdObject.Register(objId, this);
	}

	public string GetSlotId() {
		return slotId;
	}

	public void LoadAd() {
		java.CallStatic("loadAd", objId);
	}

	public FiveAdState GetState() {
		return (FiveAdState)Enum.Parse(typeof(FiveAdState), java.CallStatic<string>("getState", objId));
	}

	public void EnableSound(bool enabled) {
		java.CallStatic("enableSound", objId, enabled);
	}

	public void SetListener(FiveAdListener listener) {
		this.listener = listener;
	}

	public FiveAdListener GetListener() {
		return listener;
	}

	/// <summary>
	/// Frees the Java side's ad; its later events are no longer delivered.
	/// </summary>
	public void Dispose() {
		java.CallStatic("dispose", objId);
		FiveAdObject.Unregister(objId);
	}
}
