/*
 * Parses one comma-separated scenario row into public fields, then applies that row to the scene:
 * name plate, still or background, wrapped body text, BGM or SE, choice buttons and the two actor
 * slots. The constructor must run first; setCurrentScene then reads the parsed fields and compares
 * its BGM with the unit passed as lastUnit, and update writes the actor slots into the caller's
 * dictionary. Scene objects are looked up by name through a static cache shared by all units, so
 * an object can still be reached after an earlier row has hidden it. Images are only assigned, not
 * loaded, so _MyCache must already hold them or the Image is left with no sprite.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One scenario line. Columns (comma separated; "-*-COMMA-*-" is a comma and "[R]" a newline in
/// every column):
///  0 line number, 1 jump to (0 = none), 2 actor name, 3 body text, 4 background (a file name
///  starting "still" is a still), 5 face plate, 6 clothe1, 7 face1, 8 clothe2, 9 face2,
///  10 BGM/SE ("bgm..." = BGM, "stop" = stop BGM, other = SE), 11 effects (':' separated),
///  12 other (x of "☆love"), then up to three answers of (text, jump line, affection plus).
/// Missing trailing columns are empty.
/// </summary>
public class ScriptUnit {
	/// <summary>
	/// Column 0; a value that is not a number becomes 0, because TryParse sets its out argument to
	/// 0 on failure. It is also the line id under which a chosen answer is recorded.
	/// </summary>
	public int _lineNumber;
	public int jumpTo;
	public string actorName;
	public string bodyText;
	public string _bg;
	public string facePlate;
	public string clothe1;
	public string face1;
	public string clothe2;
	public string face2;
	public string bgmSe;
	public string _effect;
	public string _other;
	// 選択肢（最大3つ）
	public int answerCount;
	/// <summary>
	/// Only the first answerCount slots are filled; the remaining text slots stay null and the jump
	/// and plus slots stay 0.
	/// </summary>
	public string[] answerText = new string[3];
	public int[] answerJump = new int[3];
	public int[] answerPlus = new int[3];

	/// <summary>
	/// Unwrapped column 3, kept so that wrapping can be redone from the original text; bodyText is
	/// overwritten with the wrapped result.
	/// </summary>
	string _rawBody;

	// シーン内のオブジェクト（非表示にした後も見つけられるよう覚えておく）
	static Dictionary<string, GameObject> _found = new Dictionary<string, GameObject>();

	public ScriptUnit(string line) {
		// The row is split before markers are replaced, so an escaped comma never splits a column;
		// for example "3,0,A,x-*-COMMA-*-y" gives a body of "x,y". TrimEnd drops the '\r' of a
		// CRLF row.
		string[] c = line.TrimEnd('\r').Split(',');
		int.TryParse(col(c, 0), out _lineNumber);
		int.TryParse(col(c, 1), out jumpTo);
		actorName = col(c, 2);
		_rawBody = col(c, 3);
		bodyText = _rawBody;
		_bg = col(c, 4);
		facePlate = col(c, 5);
		clothe1 = col(c, 6);
		face1 = col(c, 7);
		clothe2 = col(c, 8);
		face2 = col(c, 9);
		bgmSe = col(c, 10);
		_effect = col(c, 11);
		_other = col(c, 12);
		// Answers come in triples from column 13. The first empty answer text ends the loop, so
		// answers after a gap are dropped. Example: columns 13 to 15 hold "Yes", "20", "5" and
		// column 16 is empty, giving answerText[0] "Yes", answerJump[0] 20, answerPlus[0] 5 and
		// answerCount 1.
		for (int n = 0; n < 3; ++n) {
			string text = col(c, 13 + n * 3);
			if (text.Length <= 0) {
				break;
			}
			answerText[n] = text;
			int.TryParse(col(c, 14 + n * 3), out answerJump[n]);
			int.TryParse(col(c, 15 + n * 3), out answerPlus[n]);
			answerCount = n + 1;
		}
	}

	/// <summary>
	/// Missing columns give an empty string, and Split never yields null elements, so every string
	/// field is non-null and later .Length checks need no null test.
	/// </summary>
	static string col(string[] c, int i) {
		if (c.Length <= i) {
			return string.Empty;
		}
		return c[i].Replace("-*-COMMA-*-", ",").Replace("[R]", "\n");
	}

	public bool haveStill() {
		return isStill(_bg);
	}

	public bool haveSelection() {
		return 0 < answerCount;
	}

	static bool isStill(string image) {
		// With no '/', LastIndexOf returns -1 and the whole name is tested. Only the last path
		// part counts: "bg/still03" is a still, "still/park" is not, and "" is not.
		return image.Substring(image.LastIndexOf('/') + 1).StartsWith("still");
	}

	/// <summary>
	/// A cached object is reused while it still exists (Unity's == null is true for destroyed
	/// objects). GameObject.Find sees only active objects, so a name must first be looked up while
	/// its object is active; until then this returns null.
	/// </summary>
	static GameObject find(string name) {
		GameObject obj;
		if (_found.TryGetValue(name, out obj) && obj != null) {
			return obj;
		}
		obj = GameObject.Find(name);
		if (obj != null) {
			_found[name] = obj;
		}
		return obj;
	}

	// 子孫から名前で探す（非表示も含む）
	static GameObject child(GameObject parent, string name) {
		// Searches descendants, inactive ones included, through Utility.getChildComponent; a null
		// parent makes that search cover the whole scene.
		Transform t = Utility.getChildComponent<Transform>(parent, name);
		return (t == null) ? null : t.gameObject;
	}

	/// <summary>
	/// An empty image name hides the object and keeps its old sprite. A non-empty name shows the
	/// object and sets the sprite from _MyCache.
	/// </summary>
	static void show(GameObject obj, string image) {
		if (obj == null) {
			return;
		}
		obj.SetActive(0 < image.Length);
		if (0 < image.Length) {
			_MyCache.Instance.setImage(obj, image);
		}
	}

	/// <summary>
	/// Fields left empty in this row mostly keep the scene as it was: the background, the body text
	/// and the choice canvas are not reset. The name plate is the exception and is hidden when the
	/// actor name is empty. jumpCallback gets the jump line and the affection plus of the clicked
	/// answer. lastUnit may be null.
	/// </summary>
	public void setCurrentScene(GameObject canvasSelect, GameObject bodyTextObject, System.Action<int, int> jumpCallback, ScriptUnit lastUnit) {
		// 名前
		GameObject namePlate = find("NamePlate");
		if (namePlate != null) {
			namePlate.SetActive(0 < actorName.Length);
			Utility.setComponentText(child(namePlate, "NameText"), actorName);
			show(child(namePlate, "FacePlate"), facePlate);
		}

		// 背景・スチル
		if (0 < _bg.Length) {
			// Reached only when column 4 is set. A still goes to Still; a plain background first
			// hides Still, so a still from an earlier row stops showing, and then replaces the
			// BackGround sprite.
			GameObject still = find("Still");
			if (haveStill()) {
				show(still, _bg);
			} else {
				if (still != null) {
					still.SetActive(false);
				}
				show(find("BackGround"), _bg);
			}
		}

		// 本文（禁則処理で折り返す）
		if (0 < _rawBody.Length) {
			// Wrapping needs the text object, so it is done here and not in the constructor; an
			// empty body leaves bodyText empty.
			bodyText = KINSOKU.chk(_rawBody, bodyTextObject);
		}

		// BGM・SE
		if (bgmSe.Equals("stop")) {
			// The checks run in order: exact "stop", then a "bgm" prefix, then any other non-empty
			// name as an SE on the "scriptSE" channel. For example, "bgm_town" plays as BGM and
			// "door" plays as an SE.
			CommonSoundPlayer.Instance.stopBGM();
		} else if (bgmSe.StartsWith("bgm")) {
			// 直前の行と同じBGMは鳴らし直さない
			if (lastUnit == null || !lastUnit.bgmSe.Equals(bgmSe)) {
				// Compares with the previous row's column 10, so two rows in a row with "bgm01" do
				// not restart the track.
				CommonSoundPlayer.Instance.playBGM(bgmSe);
			}
		} else if (0 < bgmSe.Length) {
			CommonSoundPlayer.Instance.playSE(bgmSe, "scriptSE");
		}

		// 選択肢
		if (!haveSelection() || canvasSelect == null) {
			// With no answers the canvas is left as it is, not hidden; the click handler below is
			// what hides it.
			return;
		}
		canvasSelect.SetActive(true);
		for (int n = 0; n < 3; ++n) {
			GameObject button = child(canvasSelect, "Select" + (n + 1));
			if (button == null) {
				continue;
			}
			// Buttons past answerCount are hidden; with two answers, Select1 and Select2 show and
			// Select3 hides.
			button.SetActive(n < answerCount);
			if (answerCount <= n) {
				continue;
			}
			// Copies are taken because a C# for loop shares one n across iterations; a delegate
			// that captured n would see 3 on every click. answerId is 1-based.
			int answerId = n + 1;
			int jump = answerJump[n];
			int plus = answerPlus[n];
			int line = _lineNumber;
			Utility.setComponentText(child(button, "Text"), answerText[n]);
			GameObject selected = child(button, "Selected");
			if (selected != null) {
				selected.SetActive(_SenarioPlayer.Instance.isSelectedItem(line, answerId));
			}
			// The helper removes earlier listeners first, so a reused button does not also fire
			// the jump of an earlier row. A click records the choice, then jumps, then hides the
			// canvas.
			Utility.setComponentButtonListener(button, delegate {
				_SenarioPlayer.Instance.selectItem(line, answerId);
				jumpCallback(jump, plus);
				canvasSelect.SetActive(false);
			});
		}
	}

	// キャラ表示枠 "1" と "2"
	public void update(Dictionary<string, ActorData> actorBuf) {
		// Slot keys are "1" and "2", matching the scene objects Actor1 and Actor2.
		updateSlot(actorBuf, 1, clothe1, face1);
		updateSlot(actorBuf, 2, clothe2, face2);
	}

	/// <summary>
	/// The entry is created on first use with its buffer index, then always overwritten. alpha is 1
	/// when a body is set and 0 otherwise; an empty clothe column gives alpha 0 and hides the slot.
	/// actorBuf is updated even when the slot object is not found.
	/// </summary>
	static void updateSlot(Dictionary<string, ActorData> actorBuf, int idx, string body, string face) {
		string key = idx.ToString();
		ActorData d;
		if (!actorBuf.TryGetValue(key, out d)) {
			d = new ActorData();
			d.targetBufIdx = idx;
			actorBuf.Add(key, d);
		}
		d.bodyName = body;
		d.faceName = face;
		d.alpha = (0 < body.Length) ? 1.0f : 0.0f;

		GameObject slot = find("Actor" + key);
		if (slot == null) {
			return;
		}
		slot.SetActive(0 < body.Length);
		show(child(slot, "Body"), body);
		show(child(slot, "Face"), face);
	}
}
