/*
 * Runs the scenario-playing screen. Each Update pulls newly issued ScriptUnit entries from
 * _SenarioPlayer, starts the fades and effects named in their effect strings, appends name and
 * body text to a markup log, and types the body out through a coroutine. A frame steps the
 * scenario only when no fade runs and the selection canvas is hidden. That step comes from
 * wantStep, from auto or fast play, or from a batch with no body text. When the scenario ends,
 * gotoNextScene picks the next scene from the scenario flags and the chapter info, then stops
 * further updates.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

public class rootMainGame : 
    MonoBehaviour
{
	/// <summary>
	/// Alpha change per 60 fps frame; a full fade takes about 50 frames (1 / 0.02), scaled by frame
	/// time.
	/// </summary>
	private static float	FADE_SPEED = 0.02f;
    public GameObject    _CanvasFade;
    public GameObject    _CanvasSelect;
    public GameObject    _CanvasMenu;
    public GameObject    _CanvasRireki;
    //---------------------------------
    public GameObject    _bodyText;
    //---------------------------------
    public GameObject    _endPopup;
    public Text          _endPopupText;
    //---------------------------------
    public GameObject    _RirekiContent;
    public ScrollRect    _RirekiScrollRect;
    public Text          _RirekiText;
    public rirekiLayout  _rirekiLayout;
    public string        _rirekiString;
    //---------------------------------
    public GameObject    _testTextBox;
    //---------------------------------
    public GameObject    _nextIcon;
    //---------------------------------
    public GameObject	 _canvasEffect;
    public loveEffectScript _loveEffect;
    //---------------------------------
    public string listScene = "list";
    public string nextScene = "top";
    public string capterEndScene = "ToBeContinued";
    public string gameEndScene = "endRoll";

    /// <summary>
    /// Step request, consumed by Update only on frames where no fade or selection blocks it.
    /// </summary>
    private bool _wantStep = false;
    private bool _gotoNextScene = false;

    /// <summary>
    /// Set when a batch arrives and cleared by any unit with body text. While it stays set, each
    /// unblocked frame steps again, so units without text never wait for input.
    /// </summary>
    private bool _bodyEmpty = false;
    /// <summary>
    /// True while a fade coroutine runs, which blocks stepping; each fade clears it when it
    /// finishes.
    /// </summary>
    private bool _fade = false;
    //--------------
	private int _autoPlay = 0; // 0 : none 1: auto 2: fast
    /// <summary>
    /// Counts up at twice frame time while auto play waits after text finishes. Reaching 2.0 (about
    /// one second) requests a step, and each step resets it to 0.
    /// </summary>
    private float _autoPlayTimer;

    /// <summary>
    /// True while TextRunning types the body; a step request during it only sets _skipFlg.
    /// </summary>
    private bool _runningText = false;
    private bool _skipFlg = false;
    /// <summary>
    /// Seconds remaining during which the log scroll is pinned to the bottom each frame after the
    /// log opens.
    /// </summary>
    private float _rirekiTimer = 0;
    //---------------
	public Image _menuButton;
	public Sprite _menuSprite;
	public Sprite _closeSprite;

	/// <summary>
	/// Opens or closes a panel through its Animator's "open" bool; the object needs an Animator.
	/// </summary>
	void UI(GameObject obj, bool flg) {
		obj.GetComponent<Animator> ().SetBool ("open", flg);
	}

    public void gotoNextScene() {
        // Makes the scene change happen once; the flag also stops all later Update work.
        if (_gotoNextScene) {
            return;
        }
        _gotoNextScene = true;
            CommonSoundPlayer.Instance.stopBGM();
 
            //--------------------------------
            PotalScript potalScript = PotalScript.Instance;
            SenarioStepInfo info = _SenarioPlayer.Instance.getSenarioStepInfo();
            string lastScenarioFlg = _SenarioPlayer.Instance.getSenarioFlg();
            bool firstPlay = _Global.Instance._firstPlay;
            //--------------------------------
            bool finalScene = (-1 != lastScenarioFlg.IndexOf("finalScene"));
            bool subScene = (-1 != lastScenarioFlg.IndexOf("normalEnd") || -1 != lastScenarioFlg.IndexOf("happyEnd"));
            bool lastFinalScene = (finalScene && info.capterNumber == 1);
            bool lastNormalScene = (info.capterNumber == 1 && info.scriptNumber == 0);
            // Branches are tested in order, so first play overrides every flag check, and the
            // chapter-1 final branch is reached only when no normal or happy end is flagged.
            if (firstPlay) {
                potalScript.setViaLoading(true);
                potalScript.changeScene(listScene);
            } else if (finalScene && subScene) {
                potalScript.setViaLoading(false);
                potalScript.changeScene(gameEndScene, Color.white, string.Empty, false);
            } else if (lastFinalScene) {
                // Records the chapter-1 final clear for this actor before moving to the
                // chapter-end scene.
                _Global.Instance.SET_CLEAR1_LUCKY_STEP(info.actorName, 1);
                _Global.Instance._clear1ReviewStep = 1;
                potalScript.setViaLoading(false);
                potalScript.changeScene(capterEndScene);
            } else if (finalScene) {
                potalScript.setViaLoading(false);
                potalScript.changeScene(capterEndScene);
            } else if (lastNormalScene) {
                // Chapter 1, script 0 marks _clearFirst before returning to nextScene.
                _Global.Instance._clearFirst = 1;
                potalScript.setViaLoading(true);
                potalScript.changeScene(nextScene);
            } else {
                potalScript.setViaLoading(true);
                potalScript.changeScene(nextScene);
            }
    }

    public void gotoTop() {
            CommonSoundPlayer.Instance.stopBGM();
 
            //--------------------------------
            PotalScript potalScript = PotalScript.Instance;
            potalScript.setViaLoading(true);
            potalScript.changeScene(nextScene);
    }
    
    public void switchMenu() {
        _autoPlay = 0;
        // The open state is read back from the Animator, so the menu state lives in one place.
        bool opened = _CanvasMenu.GetComponent<Animator> ().GetBool ("open");
        if (opened) {
            closeMenu();
        } else {
            UI (_CanvasMenu, true);
            _menuButton.sprite = _closeSprite;
        }
    }
    private void closeMenu() {
            UI (_CanvasMenu, false);
            _menuButton.sprite = _menuSprite;
    }

    public void openRireki() {
        closeMenu();
        _autoPlay = 0;
        UI (_CanvasRireki, true);
        // The layout is rebuilt from the whole log on each open; the timer then pins the scroll to
        // the bottom for the next 0.5 s.
        _rirekiLayout.updateContentSize(_rirekiString);
        _rirekiTimer = 0.5f;
    }
     
    public void closeRireki() {
        UI (_CanvasRireki, false);
    }

    public void autoPlay() {
        closeMenu();
        // Pressing again turns the mode off, and pressing auto while fast is on switches modes.
        // int.MaxValue passes the 2.0 threshold on the first idle frame, so the first step is
        // immediate.
        if (_autoPlay != 1) {
            _autoPlay = 1;
            _autoPlayTimer = int.MaxValue;
        } else {
            _autoPlay = 0;
        }
    }
    public void fastForward() {
        closeMenu();
        if (_autoPlay != 2) {
            _autoPlay = 2;
            _autoPlayTimer = int.MaxValue;
        } else {
            _autoPlay = 0;
        }
    }
	/// <summary>
	/// Requests one step and cancels auto or fast play; the request waits in Update while a fade or
	/// selection blocks it.
	/// </summary>
	public void wantStep() {
		_wantStep = true;
        _autoPlay = 0;
        closeMenu();
	}
    public void openEndPopup() {
        closeMenu();
        _autoPlay = 0;
        UI (_endPopup, true);
        string[] lines = Utility.LOAD_LINE(localizeText.FILENAME_xlsx_story_end, 0);
        string endText = Utility.LIST_ITEM(lines, 1).Replace("、", "\n");
        Utility.setComponentText(_endPopupText.gameObject, endText);
    }
    public void closeEndPopup() {
        UI (_endPopup, false);
    }

    // Use this for initialization
    void Start()
    {
        //----------
        Text bodyText = _bodyText.GetComponent<Text> ();
        bodyText.fontSize = localizeText.mainGameMessageFontSize;
        //-----------
		if (_Global.Instance._firstPlay)
		{
			// The child named ButtonMenu4 is hidden on first play.
			Transform menu4 = _CanvasMenu.transform.FindChild("ButtonMenu4");
			menu4.gameObject.SetActive(false);
		}
		_canvasEffect.GetComponent<Animator>().SetBool("Start", true);

		MainGameIconScript iconScript = _nextIcon.GetComponent<MainGameIconScript>();
		if (null != iconScript) {
			// Queues the icon's fade-out animation for its first LateUpdate.
			iconScript.click();
		}


		_RirekiText.text = string.Empty;
		_rirekiString = string.Empty;
   }

	// Update is called once per frame
	void Update () {
        if (_gotoNextScene) {
            return;
        }
        if (0 < _rirekiTimer) {
            _rirekiTimer -= Time.deltaTime;
            _rirekiLayout.resetScrollPos();
        }
        // The end check runs before fetching units, so the scene changes on the frame the player
        // reports the end.
        if (_SenarioPlayer.Instance.isEnd()) {
            _SenarioPlayer.Instance.senarioEnd();
            this.gotoNextScene();
            return;
        }
        // _CanvasSelect is passed by ref, so the player may replace it; its active state later
        // blocks stepping.
        List<ScriptUnit> list = _SenarioPlayer.Instance.runningScript(ref _CanvasSelect, _testTextBox);
        if (0 < list.Count) {
            _bodyEmpty = true;
        }
        foreach (ScriptUnit su in list) {
            // Effects are colon-separated. For example, "★blackout:☆love" runs a black fade-out
            // and the love effect, and empty pieces from doubled colons are skipped.
            string[] arr = su._effect.Split(':');
            foreach (string eff in arr) {
                if (0 < eff.Length) {
                    if (eff.Equals("★blackin")) {
                        _fade = true;
                        StartCoroutine(FadeIn(Color.black));
                    }
                    if (eff.Equals("★blackout")) {
                        _fade = true;
                        StartCoroutine(FadeOut(Color.black));
                    }
                    if (eff.Equals("★still_start") || eff.Equals("★still_finish")) {
                        _fade = true;
                        StartCoroutine(FadeOut(Color.white));
                    }
                    if (eff.Equals("★still_start_in") || eff.Equals("★still_finish_in")) {
                        _fade = true;
                        StartCoroutine(FadeIn(Color.white));
                    }
                    if (eff.Equals("☆love")) {
                        int num = 0;
                        // _other holds the x position; text that is not a number leaves 0.
                        int.TryParse(su._other, out num);
                        _loveEffect.show(num);
                    }
                }
            }
            if (0 < su.bodyText.Length) {
                bool addEmpty = false;
                // A log entry is a colored name line if present, then the colored body with
                // newlines removed and passed through KINSOKU.chk, then a blank line and a [RET]
                // marker that rirekiLayout splits on.
                if (0 < su.actorName.Length) {
                    addEmpty = true;
                    _rirekiString += "<color=#F6D461FF>" + su.actorName + "</color>\n";
                }
                if (0 < su.bodyText.Length) {
                    addEmpty = true;
                    _rirekiString += "<color=#FFFFFFFF>" + KINSOKU.chk(su.bodyText.Replace("\n", string.Empty), _RirekiText.gameObject) + "</color>\n\n";
                }
                if (addEmpty) {
                    _rirekiString += "[RET]";
                }
                _runningText = true;
                StartCoroutine(TextRunning(su));
                _bodyEmpty = false;
            }
            // Stills and selections cancel auto and fast play, so the screen waits for input.
            if ((0 < _autoPlay) && (su.haveStill() | su.haveSelection())) {
                _autoPlay = 0;
            }
        }

        // Stepping is blocked while a fade runs or the selection canvas is shown.
        bool wait = true;
        wait &= !_fade;
        wait &= _CanvasSelect.activeSelf == false;
		if (wait) {

            // Auto modes act only after the text finishes typing; fast mode steps on the first
            // such frame.
            if (false == _runningText) {
                if (_autoPlay == 1) {
                    _autoPlayTimer += Time.deltaTime * 2.0f;
                    if (2.0f <= _autoPlayTimer) {
                        _wantStep = true;
                    }
                }
                if (_autoPlay == 2) {
                    _wantStep = true;
                }
            }
            if (_bodyEmpty) {
                _wantStep = true;
            }
		    if (_wantStep) {
		        _wantStep = false;
                // A request during typing completes the text instead of advancing; the next
                // request advances.
                if (_runningText) {
                    _skipFlg = true;
                } else {
                    _autoPlayTimer = 0;
                    _SenarioPlayer.Instance.senarioStep();
                }
                // Each step or skip queues the icon's fade-out, and TextRunning shows it again
                // when the text is complete.
                MainGameIconScript iconScript = _nextIcon.GetComponent<MainGameIconScript>();
                if (null != iconScript) {
                    iconScript.click();
                }
            }
        }
	}
	
	IEnumerator TextRunning(ScriptUnit current) {
        if (false == _runningText) {
            yield break;
        }
        double startCheckTimer = Utility.currentTimeMilliseconds();
        float textSpeed = localizeText.mainGameMessageSpeed;
        // Fast mode types ten times faster.
        if (_autoPlay == 2) {
            textSpeed *= 10.0f;
        }
        while (true) {
            double now = Utility.currentTimeMilliseconds();
            double step = now - startCheckTimer;
            // Characters shown equal elapsed milliseconds times speed; for example, speed 0.05
            // after 200 ms shows 10 characters, truncated to an int for Substring.
            double characterCount = step * textSpeed;
            // Reaching full length or a skip writes the whole text and shows the next icon again.
            if (current.bodyText.Length <= characterCount || _skipFlg) {
                _skipFlg = false;
                Utility.setComponentText(_bodyText, current.bodyText);
				MainGameIconScript iconScript = _nextIcon.GetComponent<MainGameIconScript>();
				if (null != iconScript) {
					iconScript.show();
				}
                break;
            }
            string rangeText = current.bodyText.Substring(0, (int)characterCount);
            Utility.setComponentText(_bodyText, rangeText);
            yield return new WaitForEndOfFrame();
        }
        _runningText = false;
        yield break;

	}
    IEnumerator FadeIn(Color color) {
        Image fadePanel = Utility.getChildComponent<Image>(_CanvasFade, "fadePanel");
        color.a = 1;
        fadePanel.color = color;
        _CanvasFade.SetActive(true);
        while (true) {
            // delta is 1 at 60 fps and 2 at 30 fps, so fade duration does not depend on frame
            // rate.
            float delta = (Time.deltaTime / 0.016666668f);
            color.a -= FADE_SPEED * delta;
            if (color.a <= 0.0f) {
                color.a = 0.0f;
                fadePanel.color = color;
                // Fade-in hides the canvas at the end, while fade-out leaves it opaque, covering
                // the screen until a later fade-in.
                _CanvasFade.SetActive(false);
                break;
            }
            fadePanel.color = color;
            yield return new WaitForEndOfFrame();
        }
        _fade = false;
        yield break;
    }
    IEnumerator FadeOut(Color color) {
        Image fadePanel = Utility.getChildComponent<Image>(_CanvasFade, "fadePanel");
        color.a = 0;
        fadePanel.color = color;
        _CanvasFade.SetActive(true);
        while (true) {
            float delta = (Time.deltaTime / 0.016666668f);
            color.a += FADE_SPEED * delta;
            if (1.0f <= color.a) {
                color.a = 1.0f;
                fadePanel.color = color;
                break;
            }
            fadePanel.color = color;
            yield return new WaitForEndOfFrame();
        }
        _fade = false;
        yield break;
    }

}
