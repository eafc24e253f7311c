/*
 * Wraps FIVE ad formats for Unity. Each class passes its slot ID to FiveAdBase and forwards its
 * calls as static calls on the base class's java object, identified by objId. Constructors
 * register the ad through their format's put method, and the Add, GetWidth, GetHeight and Remove
 * methods act on that registered ad. FiveAdConfig only holds settings: an app ID fixed at
 * construction, a set of formats and a test flag.
 */
using System.Collections.Generic;
using UnityEngine;

public class FiveAdConfig {
    public readonly string appId;
    public HashSet<FiveAdFormat> formats = new HashSet<FiveAdFormat>();
    /// <summary>
    /// Stays in test mode until set otherwise.
    /// </summary>
    public bool isTest = true;

	public FiveAdConfig(string appId) {
        this.appId = appId;
    }
}

public class FiveAdInterstitial : FiveAdBase {
    
    public FiveAdInterstitial(string slotId) :  base(slotId){
        java.CallStatic("putInterstitial", objId, slotId);
    }
	
    public bool Show() {
        return java.CallStatic<bool>("showInterstitial", objId);
    }
}


public class FiveAdInFeed : FiveAdBase {
    
    /// <summary>
    /// width sets the ad's width; AdInterstitialFIVE passes the shorter screen side.
    /// </summary>
    public FiveAdInFeed(string slotId, int width) : base (slotId) {
        java.CallStatic("putInFeed", objId, slotId, width);
    }

    /// <summary>
    /// x and y give the position the ad is placed at; AdInterstitialFIVE passes values that center
    /// it on the screen.
    /// </summary>
    public void Add(int x, int y) {
        java.CallStatic("addInFeed", objId, x, y);
    }

    public int GetWidth() {
        return java.CallStatic<int>("getWidth", objId);
    }

    public int GetHeight() {
        return java.CallStatic<int>("getHeight", objId);
    }

    public void Remove() {
        java.CallStatic("removeInFeed", objId);
    }
}

public class FiveAdW320H180 : FiveAdBase {

    public FiveAdW320H180(string slotId, int width) : base ( slotId){
        java.CallStatic("putW320H180", objId, slotId, width);
    }

    public void Add(int x, int y) {
        java.CallStatic("addW320H180", objId, x, y);
    }

    public int GetWidth() {
        return java.CallStatic<int>("getWidth", objId);
    }

    public int GetHeight() {
        return java.CallStatic<int>("getHeight", objId);
    }

    public void Remove() {
        java.CallStatic("removeW320H180", objId);
    }
}

public class FiveAdCustomLayout : FiveAdBase {

    
    public FiveAdCustomLayout(string slotId, int width) : base ( slotId){
        java.CallStatic("putCustomLayout", objId, slotId, width);
    }

    public void Add(int x, int y) {
        java.CallStatic("addCustomLayout", objId, x, y);
    }

    public int GetWidth() {
        return java.CallStatic<int>("getWidth", objId);
    }

    public int GetHeight() {
        return java.CallStatic<int>("getHeight", objId);
    }

    public void Remove() {
        java.CallStatic("removeCustomLayout", objId);
    }
}
