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
	const string HELP = "commands: tap NAME | click | back | wait SECONDS | screen | quit";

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
			case "quit": return 0;
			default: Console.WriteLine(HELP); continue;
			}
			// A few frames, so the input takes effect before the next command.
			EngineHost.Run(0.2f);
		}
		if (EngineHost.QuitRequested) Console.WriteLine("quit");
		return 0;
	}

	// Presses the active, interactable button of that name; one in sight wins over one inside a
	// closed popup, and the latest made (drawn on top) over earlier ones.
	public static bool Tap(string name) {
		Button best = null;
		bool bestSeen = false, found = false;
		foreach (GameObject o in EngineHost.AllObjects()) {
			if (o.name != name || !o.activeInHierarchy || Ui.IsPrefab(o)) continue;
			Button b = o.GetComponent<Button>();
			if (b == null) continue;
			found = true;
			if (!b.interactable || !b.enabled) continue;
			bool seen = Ui.Visible(o);
			if (best == null || seen || !bestSeen) {
				best = b;
				bestSeen = seen;
			}
		}
		if (best == null) {
			Console.WriteLine(found ? "button " + name + " is not interactable" : "no button " + name);
			return false;
		}
		if (!bestSeen) Console.WriteLine("(" + name + " is inside a closed popup)");
		best.onClick.Invoke();
		return true;
	}

	// The scene's name, then what is in sight: texts, sprites, open popups and buttons.
	public static void PrintScreen() {
		Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
		foreach (GameObject o in EngineHost.AllObjects()) {
			if (!Ui.Visible(o)) continue;
			Animator a = o.GetComponent<Animator>();
			if (a != null && a.GetBool("open")) Console.WriteLine("  popup " + o.name);
			Text t = o.GetComponent<Text>();
			if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) {
				Console.WriteLine("  text " + o.name + ": " + t.text.Replace("\n", " | "));
			}
			Image i = o.GetComponent<Image>();
			if (i != null && i.enabled && i.sprite != null) Console.WriteLine("  image " + o.name + ": " + i.sprite.name);
			Button b = o.GetComponent<Button>();
			if (b != null) Console.WriteLine("  button " + o.name + (b.interactable ? string.Empty : " (not interactable)"));
		}
	}
}
