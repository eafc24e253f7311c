using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// The host's part: loads the first scene, ticks frames and turns standard-input commands into
/// touches, the back key and waits. Usage: dotnet run --project example [--save DIR] [--log]
/// </summary>
public static class Program {
	const string HELP = "commands: tap NAME | click | back | wait SECONDS | screen | quit"
		+ " | set wallPoints N | set shareCancel 0/1 | set noAd 0/1 | set storeFailure REASON";

	public static int Main(string[] args) {
		string save = Environment.GetEnvironmentVariable("GAME_SAVE_DIR");
		for (int i = 0; i + 1 < args.Length; i++) {
			if (args[i] == "--save") save = args[i + 1];
		}
		// --log: the game's log lines to standard error as well (errors always go there).
		EngineHost.EchoLog = Array.IndexOf(args, "--log") >= 0;
		if (!string.IsNullOrEmpty(save)) EngineHost.PersistentDataPath = Path.GetFullPath(save);
		// The player settings' bundle id, which the store's receipt check compares with.
		Application.bundleIdentifier = localizeText.BUNDLE_ID;
		Scenes.RegisterAll();
		EngineHost.SceneLoaded += name => Console.WriteLine("scene: " + name);
		EngineHost.Boot(Scenes.First);

		string line;
		while (!EngineHost.QuitRequested && (line = Console.ReadLine()) != null) {
			string[] w = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			string arg = w.Length < 2 ? string.Empty : w[1].Trim();
			Console.WriteLine("> " + line.Trim());
			float seconds;
			switch (w[0]) {
			case "tap": Tap(arg); break;
			case "click": EngineHost.Click(); break;
			case "back": EngineHost.PressKey(KeyCode.Escape); break;
			case "wait":
				if (float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds)) EngineHost.Run(seconds);
				else Console.WriteLine("wait SECONDS");
				break;
			case "screen": PrintScreen(); continue;
			case "set": if (!Set(arg)) Console.WriteLine(HELP); continue;
			case "quit": Application.Quit(); return 0;
			default: Console.WriteLine(HELP); continue;
			}
			// A few frames, so the input takes effect before the next command.
			EngineHost.Run(0.2f);
		}
		if (EngineHost.QuitRequested) Console.WriteLine("quit");
		// The app is closed as a phone closes it: OnApplicationQuit runs and PlayerPrefs are written.
		else Application.Quit();
		return 0;
	}

	// The host's inputs for the stand-ins: what the user does outside the game (earns points on the
	// offer wall, cancels the share sheet), whether the ad networks have ads, how the store fails.
	public static bool Set(string arg) {
		string[] w = arg.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		int n;
		if (w.Length != 2 || !int.TryParse(w[1], out n) && w[0] != "storeFailure") return false;
		switch (w[0]) {
		case "wallPoints": TapjoyUnity.Tapjoy.HostEarnedPoints = n; return true;
		case "shareCancel": SWorker.SocialWorker.HostCancel = n != 0; return true;
		case "noAd":
			AdfurikunMovieRewardUtility.HostNoAd = AdfurikunMovieInterstitialUtility.HostNoAd = n != 0;
			GoogleMobileAds.Api.BannerView.HostNoAd = GoogleMobileAds.Api.InterstitialAd.HostNoAd = n != 0;
			five.unity.FiveAdBridge.HostNoAd = n != 0;
			return true;
		case "storeFailure":
			UnityEngine.Purchasing.PurchaseFailureReason r;
			if (!Enum.TryParse(w[1], out r)) return false;
			UnityEngine.Purchasing.StandardPurchasingModule.HostFailureReason = r;
			return true;
		}
		return false;
	}

	// Presses the active, interactable button of that name that is in sight (not inside a closed
	// popup); of several, the latest made, which is drawn on top.
	public static bool Tap(string name) {
		Button best = null;
		string why = "no button " + name;
		foreach (GameObject o in EngineHost.AllObjects()) {
			Button b = o.GetComponent<Button>();
			if (o.name != name || b == null || !o.activeInHierarchy || Ui.IsPrefab(o)) continue;
			if (!Ui.Visible(o)) { if (why.StartsWith("no")) why = "button " + name + " is inside a closed popup"; }
			else if (!b.interactable || !b.enabled) why = "button " + name + " is not interactable";
			else best = b;
		}
		if (best == null) {
			Console.WriteLine(why);
			return false;
		}
		best.onClick.Invoke();
		return true;
	}

	// The scene's name, then what is in sight: texts, sprites, open popups and buttons.
	public static void PrintScreen() {
		Console.WriteLine("screen: " + SceneManager.GetActiveScene().name);
		foreach (GameObject o in EngineHost.AllObjects()) {
			if (!Ui.Visible(o)) continue;
			Animator a = o.GetComponent<Animator>();
			if (a != null && a.GetBool("open")) Console.WriteLine("  popup " + o.name);
			// Texts and pictures by "parent/name" (several share a name, as the actor slots' "Body").
			Transform p = o.transform.parent;
			string path = p == null || p.parent == null ? o.name : p.name + "/" + o.name;
			Text t = o.GetComponent<Text>();
			if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) {
				Console.WriteLine("  text " + path + ": " + t.text.Replace("\n", " | "));
			}
			Image i = o.GetComponent<Image>();
			if (i != null && i.enabled && i.sprite != null) Console.WriteLine("  image " + path + ": " + i.sprite.name);
			Button b = o.GetComponent<Button>();
			if (b != null) Console.WriteLine("  button " + o.name + (b.interactable ? string.Empty : " (not interactable)"));
		}
	}
}
