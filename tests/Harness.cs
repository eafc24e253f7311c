using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

// Starts the game as the example does, from a fresh save folder (optionally seeded), with the
// engine, the game's statics and the stand-ins' host inputs back at their defaults.
public static class Harness {
	static bool _registered;

	public static string Save { get; private set; }

	// seed: PlayerPrefs lines "type:key=value" (type i, f or s).
	public static void Boot(string scene, params string[] seed) {
		EngineHost.Reset();
		Save = Path.Combine(Path.GetTempPath(), "game_test_" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(Save);
		if (seed.Length > 0) File.WriteAllLines(Path.Combine(Save, "PlayerPrefs.txt"), seed);
		EngineHost.PersistentDataPath = Save;
		Application.bundleIdentifier = localizeText.BUNDLE_ID;
		rootTop._AdCount = 0;
		rootMainGameStep2.USE_NORMAL_DIAMOND = rootMainGameStep2.USE_PURCHASE_DIAMOND = 0;
		rootTopDiamond.TAPJOY_ERROR = false;
		rootTopDiamond.DIAMOND_ADD_MESSAGE = 0;
		TapjoyUnity.Tapjoy.HostEarnedPoints = 0;
		SWorker.SocialWorker.HostCancel = false;
		AdfurikunMovieRewardUtility.HostNoAd = AdfurikunMovieInterstitialUtility.HostNoAd = false;
		GoogleMobileAds.Api.BannerView.HostNoAd = GoogleMobileAds.Api.InterstitialAd.HostNoAd = false;
		five.unity.FiveAdBridge.HostNoAd = false;
		UnityEngine.Purchasing.StandardPurchasingModule.HostFailureReason = UnityEngine.Purchasing.PurchaseFailureReason.UserCancelled;
		UnityEngine.Purchasing.StandardPurchasingModule.HostPaid = false;
		if (!_registered) {
			Scenes.RegisterAll();
			_registered = true;
		}
		EngineHost.Boot(scene);
	}

	// A save with an actor chosen: "s:CURRENT_ACTOR_NAME=蓮" plus the given lines.
	public static string[] Actor(params string[] more) {
		var l = new List<string> { "i:firstPlay=0", "s:CURRENT_ACTOR_NAME=" + ActorName };
		l.AddRange(more);
		return l.ToArray();
	}

	public const string ActorName = "蓮";

	public static string Scene => SceneManager.GetActiveScene().name;

	public static void Tap(string name) {
		Assert.True(Program.Tap(name), "tap " + name);
		EngineHost.Run(0.2f);
	}

	// Runs frames until the scene is the given one (at most the given seconds).
	public static void RunUntilScene(string scene, float seconds = 5f) {
		for (int i = 0; i < seconds * 60 && Scene != scene; i++) EngineHost.Tick();
		Assert.Equal(scene, Scene);
	}

	public static GameObject Find(string name) {
		foreach (GameObject o in EngineHost.AllObjects()) if (o.name == name) return o;
		return null;
	}

	public static T Get<T>(string name) where T : Component => Find(name).GetComponent<T>();

	public static bool IsOpen(string popup) => Find(popup).GetComponent<Animator>().GetBool("open");

	public static void NoErrors() => Assert.Empty(EngineHost.Errors);
}
