// Stand-in for the Java side of the FIVE ad SDK (reached by AndroidJavaClass("five.unity.FiveAdBridge")): no network; a blank ad loads at once, and once added it plays through and closes at once.
// Events go back as UnitySendMessage would: GameObject.Find(receiver).SendMessage(method, "objId,Event[,ERROR_CODE]").
using System;
using System.Collections.Generic;
using UnityEngine;

namespace five.unity
{
	public static class FiveAdBridge
	{
		// Host input: the network has no ad to serve (loads end in NO_FILL).
		public static bool HostNoAd;

		class Ad
		{
			public string slotId, format, state = "NOT_LOADED";
			public int width, height;
			public bool sound = true;
		}

		static readonly Dictionary<int, Ad> _ads = new Dictionary<int, Ad>();
		static readonly HashSet<string> _formats = new HashSet<string>();
		static string _appId, _receiver, _method;

		// formats: the enabled ad formats, comma separated. Returns whether the SDK started.
		public static bool init(string appId, bool isTest, string formats, string receiver, string method)
		{
			_ads.Clear();
			_formats.Clear();
			_formats.UnionWith(formats.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries));
			_appId = appId;
			_receiver = receiver;
			_method = method;
			Debug.Log("[FIVE] init app " + appId + (isTest ? " (test)" : ""));
			return !string.IsNullOrEmpty(appId);
		}

		static void Put(int objId, string slotId, string format, int width, int height)
		{
			_ads[objId] = new Ad { slotId = slotId, format = format, width = width, height = height };
		}

		public static void putInterstitial(int objId, string slotId) { Put(objId, slotId, "INTERSTITIAL", Screen.width, Screen.height); }
		public static void putInFeed(int objId, string slotId, int width) { Put(objId, slotId, "IN_FEED", width, (width * 9 + 8) / 16); }
		public static void putW320H180(int objId, string slotId, int width) { Put(objId, slotId, "W320_H180", width, (width * 180 + 160) / 320); }
		public static void putCustomLayout(int objId, string slotId, int width) { Put(objId, slotId, "CUSTOM_LAYOUT", width, (width * 9 + 8) / 16); }

		public static void loadAd(int objId)
		{
			Ad ad;
			if (!_ads.TryGetValue(objId, out ad)) return;
			string error = null;
			if (string.IsNullOrEmpty(_appId)) error = "BAD_APP_ID";
			else if (string.IsNullOrEmpty(ad.slotId)) error = "BAD_SLOT_ID";
			else if (!_formats.Contains(ad.format) || ad.state == "SHOWING") error = "INVALID_STATE";
			else if (HostNoAd) error = "NO_FILL";
			if (error != null) {
				ad.state = "ERROR";
				Send(objId, "Error," + error);
				return;
			}
			ad.state = "LOADED";
			Send(objId, "Load");
		}

		public static bool showInterstitial(int objId) { return Show(objId); }
		public static void addInFeed(int objId, int x, int y) { Show(objId); }
		public static void addW320H180(int objId, int x, int y) { Show(objId); }
		public static void addCustomLayout(int objId, int x, int y) { Show(objId); }

		static bool Show(int objId)
		{
			Ad ad;
			if (!_ads.TryGetValue(objId, out ad) || ad.state != "LOADED") return false;
			Debug.Log("[FIVE] " + ad.format + " shown and closed: " + ad.slotId + (ad.sound ? "" : " (muted)"));
			ad.state = "SHOWING";
			Send(objId, "Start");
			Send(objId, "ViewThrough");
			ad.state = "CLOSED";
			Send(objId, "Close");
			return true;
		}

		public static void removeInFeed(int objId) { Remove(objId); }
		public static void removeW320H180(int objId) { Remove(objId); }
		public static void removeCustomLayout(int objId) { Remove(objId); }

		static void Remove(int objId)
		{
			Ad ad;
			if (_ads.TryGetValue(objId, out ad) && ad.state == "SHOWING") ad.state = "CLOSED";
		}

		public static int getWidth(int objId) { Ad ad; return _ads.TryGetValue(objId, out ad) ? ad.width : 0; }
		public static int getHeight(int objId) { Ad ad; return _ads.TryGetValue(objId, out ad) ? ad.height : 0; }
		public static string getState(int objId) { Ad ad; return _ads.TryGetValue(objId, out ad) ? ad.state : "NOT_LOADED"; }

		public static void enableSound(int objId, bool enabled)
		{
			Ad ad;
			if (_ads.TryGetValue(objId, out ad)) ad.sound = enabled;
		}

		public static void dispose(int objId)
		{
			_ads.Remove(objId);
		}

		static void Send(int objId, string evt)
		{
			GameObject receiver = _receiver == null ? null : GameObject.Find(_receiver);
			if (receiver != null) receiver.SendMessage(_method, objId + "," + evt);
		}
	}
}
