/*
 * Builds each scene from code when the host loads it by name: RegisterAll pairs each scene name
 * with a builder, and each builder starts with Common for the camera, canvas and portal mark. It
 * then adds the scene's root script under the canvas and fills that script's fields with objects
 * made by Ui's helpers. Buttons get a listener bound to a root script's public method, so tapping
 * a button by name runs that method. Confirm, Actor and Review build repeated parts and return
 * what they made, so the caller can store it in the fields of rootTop, rootTopDiamond or
 * localizeTop.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Spine.Unity;
using static Ui;

/// <summary>
/// The scenes Unity would load: each builder makes the objects the scripts' fields and look-ups
/// name, and wires each button to the public method it stands for. Buttons are named after that
/// method, except where the game finds them by name.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The name Program boots with; RegisterAll registers the Start builder under it.
	/// </summary>
	public const string First = "start";

	/// <summary>
	/// Twelve names are registered. story, list, ToBeContinued and endRoll get no builder of their
	/// own, only a Flow screen that leads on to MainGame or top.
	/// </summary>
	public static void RegisterAll() {
		EngineHost.RegisterScene(First, Start);
		EngineHost.RegisterScene("title", Title);
		EngineHost.RegisterScene("nameInput", NameInput);
		EngineHost.RegisterScene("top", Top);
		EngineHost.RegisterScene("shop", Shop);
		// The two step scenes hold only the common parts and their root script, which is a child
		// of the canvas that Common returns.
		EngineHost.RegisterScene("MainGameStep1", () => Add<rootMainGameStep1>(Obj("rootMainGameStep1", Common())));
		EngineHost.RegisterScene("MainGameStep2", () => Add<rootMainGameStep2>(Obj("rootMainGameStep2", Common())));
		EngineHost.RegisterScene("MainGame", MainGame);
		EngineHost.RegisterScene("story", () => Flow("MainGame"));
		EngineHost.RegisterScene("list", () => Flow("top"));
		EngineHost.RegisterScene("ToBeContinued", () => Flow("top"));
		EngineHost.RegisterScene("endRoll", () => Flow("top"));
	}

	// In every scene: the camera, and the portal mark with the fade panel and the app-end popup
	// (a prefab that CommonMenuScript.openAppEndPopup copies). Returns the scene's canvas.
	public static GameObject Common() {
		// The camera carries chkOnPostRender, which PotalScript.shareRoutine finds so it can wait
		// for a rendered frame before its screenshot.
		GameObject cam = Obj("Main Camera");
		Add<Camera>(cam);
		Add<AudioListener>(cam);
		Add<chkOnPostRender>(cam);
		GameObject canvas = Obj("Canvas");
		POTAL_MARK_SCRIPT mark = Add<POTAL_MARK_SCRIPT>(Obj("POTAL_MARK_SCRIPT"));
		// The fade panel starts inactive and has no parent, so it sits outside the canvas.
		mark._fadePanel = Img("FadePanel", null, null, false).gameObject;
		// Registering the popup as a prefab hides it from Tap and PrintScreen. Its ButtonYes and
		// ButtonNo are hidden too, because Ui.IsPrefab checks every ancestor.
		GameObject end = Prefab(Popup("AppEndPopup"));
		// Txt sizes the RectTransform to the width by twice the font size, here 700 by 72.
		Txt("Text", end, "", 700, 36);
		Btn("ButtonYes", end);
		Btn("ButtonNo", end);
		mark._AppEndPopup = end;
		return canvas;
	}

	/// <summary>
	/// Makes a top-level object holding one component and keeps it across scene loads; Start is its
	/// only caller.
	/// </summary>
	static void Keep<T>(string name) where T : Component {
		GameObject o = Obj(name);
		o.AddComponent<T>();
		Object.DontDestroyOnLoad(o);
	}

	public static void Start() {
		GameObject c = Common();
		Add<rootStart>(Obj("rootStart", c));
		// What the SDK prefabs would give, kept for the whole run.
		Keep<AdfurikunMovieRewardUtility>("AdfurikunMovieRewardUtility");
		Keep<AdfurikunMovieInterstitialUtility>("AdfurikunMovieInterstitialUtility");
		Keep<TapjoyUnity.Internal.TapjoyUnityInit>("TapjoyUnity");
		// Receives the memory warning by SendMessage from the native side.
		Keep<GameControllerScript>("GameController");
	}

	public static void Title() {
		GameObject c = Common();
		rootTitleScript r = Add<rootTitleScript>(Obj("rootTitle", c));
		Btn("normalStart", c, r.normalStart);
	}

	public static void NameInput() {
		GameObject c = Common();
		localizeName l = Add<localizeName>(Obj("localizeName", c));
		GameObject last = Obj("InputLast", c);
		Add<InputField>(last);
		l._placeHolderLast = Txt("PlaceholderLast", last, "", 300);
		GameObject first = Obj("InputFirst", c);
		Add<InputField>(first);
		l._placeHolderFirst = Txt("PlaceholderFirst", first, "", 300);
		l._DecideMessage = Txt("DecideMessage", c, "", 700);
		gotoNextScene g = Add<gotoNextScene>(Obj("gotoNextScene", c));
		g.sceneFlow = "MainGameStep1";
		Btn("running", c, g.running);
	}

	// Confirm popup (types 1, 2, 4): UIroot/Window with Text1 (the chapter) and the given texts.
	static Text[] Confirm(GameObject popup, rootTop t, rootTopDiamond d, params string[] names) {
		// The texts sit under popup/UIroot/Window. Text1 is made but not returned, so for the
		// names Text3 and Text4 the result is {Text3, Text4}.
		GameObject w = Window(popup);
		Txt("Text1", w, "", 700);
		Text[] r = new Text[names.Length];
		for (int i = 0; i < names.Length; i++) r[i] = Txt(names[i], w, "", 700);
		// Each confirm window has gotoGame on rootTop and closePopupUI on rootTopDiamond.
		Btn("gotoGame", w, t.gotoGame);
		Btn("closePopupUI", w, d.closePopupUI);
		return r;
	}

	// Actor picture with a message box, as on the top screen and the lucky popup.
	static GameObject[] Actor(GameObject parent) {
		// The box is made first and the text goes inside it. The callers read the returned array
		// by index: 0 is the body, 1 the face, 2 the text and 3 the box.
		GameObject box = Img("MesBox", parent).gameObject;
		return new[] { Img("ActorBody", parent).gameObject, Img("ActorFace", parent).gameObject,
			Txt("MesBoxText", box, "", 900, 32).gameObject, box };
	}

	static GameObject Review(string name, GameObject c, rootTop t, bool popup) {
		// With popup, the object gets a UiPopup and is out of sight while its Animator's open is
		// false. Without it, the object has no UiPopup, starts inactive and is in sight only once
		// activated.
		GameObject o = popup ? Popup(name, c) : Obj(name, c, false);
		if (!popup) Add<Animator>(o);
		// reviewShare takes a service name, so the button binds it to Twitter through a lambda.
		Btn("reviewShare", o, () => t.reviewShare("Twitter"));
		Btn("reviewOpenURL", o, t.reviewOpenURL);
		Btn("closeReviewUI", o, t.closeReviewUI);
		return o;
	}

	public static void Top() {
		GameObject c = Common();
		rootTop t = Add<rootTop>(Obj("rootTop", c));
		rootTopDiamond d = Add<rootTopDiamond>(Obj("rootTopDiamond", c));
		localizeTop l = Add<localizeTop>(Obj("localizeTop", c));
		t._rootTopDiamond = d;
		d._rootTop = t;
		Obj("ADreciver", c);

		GameObject[] a = Actor(c);
		t._actorBody = a[0]; t._actorFace = a[1]; t._mesBoxText = a[2]; t._mesBox = a[3];
		t._prologue = Spr("button_prologue");
		t._continue = Spr("button_continue");
		// The openPopupUI button is kept in rootTop as _button2, while its click goes to
		// rootTopDiamond.
		t._button2 = Btn("openPopupUI", c, d.openPopupUI).gameObject;
		l._diamond_button = Btn("gotoShop", c, t.gotoShop).gameObject;

		d._onDiamond = Spr("diamond_on");
		d._offDiamond = Spr("diamond_off");
		d._normalDiamondButton = Spr("recover_button");
		d._grayDiamondButton = Spr("recover_button_gray");
		d._frame1 = Obj("frame1", c);
		for (int i = 1; i <= 5; i++) Img("frame1Icon" + i, d._frame1);
		d._frame1Button = Btn("frame1Button", d._frame1).gameObject;
		d._frame1Text = Txt("frame1Text", d._frame1, "", 300, 28).gameObject;
		d._frame2 = Obj("frame2", c);
		Txt("frame2Text", d._frame2, "", 200, 28);
		d._movieCount = new[] { Spr("movie_count0"), Spr("movie_count1"), Spr("movie_count2"), Spr("movie_count3") };
		d._MovieCountUI = Img("MovieCountUI", c).gameObject;
		d._luckyDiamondItem = Btn("openShaerUI", c, d.openShaerUI).gameObject;
		d._tapjoyButton = Btn("callTapjoy", c, d.callTapjoy);

		// The assignment inside the call both stores the popup in rootTopDiamond and hands it to
		// Confirm. Types 1 and 2 use Text3 and Text4; type 4 uses Text2 and Text3.
		Text[] x = Confirm(d._PopupUIType1 = Popup("PopupUIType1", c), t, d, "Text3", "Text4");
		l._PopupUIType1Text3 = x[0]; l._PopupUIType1Text4 = x[1];
		x = Confirm(d._PopupUIType2 = Popup("PopupUIType2", c), t, d, "Text3", "Text4");
		l._PopupUIType2Text3 = x[0]; l._PopupUIType2Text4 = x[1];
		x = Confirm(d._PopupUIType4 = Popup("PopupUIType4", c), t, d, "Text2", "Text3");
		l._PopupUIType4Text2 = x[0]; l._PopupUIType4Text3 = x[1];
		// Type 3 is built by hand: its video button holds the two CureText images, and it offers
		// gotoShop where the other types offer gotoGame.
		GameObject w = Window(d._PopupUIType3 = Popup("PopupUIType3", c));
		Txt("Text1", w, "", 700);
		GameObject v = d._PopupUIType3VideoButton = Btn("callPlayVideo", w, d.callPlayVideo).gameObject;
		Img("CureText1", v, Spr("cure_text_wait"));
		Img("CureText2", v, Spr("cure_text_limit"));
		Btn("gotoShop", w, t.gotoShop);
		Btn("closePopupUI", w, d.closePopupUI);

		// faces gets the FacePanel of PopupDiamondRecover first and then that of
		// PopupDiamondRecoverSuccess, so _facePanel[0] and [1] follow that order.
		List<GameObject> faces = new List<GameObject>();
		GameObject p = d._PopupDiamondRecover = Popup("PopupDiamondRecover", c);
		l._PopupDiamodRecoverText = Img("RecoverText", p, Spr("recover_text"));
		faces.Add(Img("FacePanel", p).gameObject);
		d._videoButton = Btn("callPlayVideo", p, d.callPlayVideo).gameObject;
		Btn("closeDiamondRevocerUI", p, d.closeDiamondRevocerUI);
		p = d._PopupDiamondRecoverSuccess = Popup("PopupDiamondRecoverSuccess", c);
		l._PopupDiamodRecoverSuccessText = Img("RecoverSuccessText", p, Spr("recover_success_text"));
		faces.Add(Img("FacePanel", p).gameObject);
		Btn("closePopupUI", p, d.closePopupUI);
		t._facePanel = faces.ToArray();

		p = d._PopupLuckyDiamond = Popup("PopupLuckyDiamond", c);
		// Actor is reused under the lucky popup, so its body, face and message box are out of
		// sight while that popup is closed.
		a = Actor(p);
		d._luckyDiamondActorBody = a[0]; d._luckyDiamondActorFace = a[1];
		d._luckyDiamondMesBoxText = a[2]; d._luckyDiamondMesBox = a[3];
		Btn("luckyShare", p, () => d.luckyShare("Twitter"));
		Btn("closePopupUI", p, d.closePopupUI);

		t._PopupReviewOne = Review("PopupReviewOne", c, t, true);
		// Shown by SetActive rather than by its Animator.
		t._PopupReviewAll = Review("PopupReviewAll", c, t, false);
		p = t._PopupHowToPlay = Popup("PopupHowToPlay", c);
		l._PopupHowToPlayText = Img("HowToPlayText", p, Spr("howtoplay_text"));
		// The how-to-play popup closes through closeReviewUI, as the review popups do.
		Btn("closeReviewUI", p, t.closeReviewUI);

		// BlackPanel starts inactive here, while the shop's BlackPanel starts active.
		t._blackPanel = Img("BlackPanel", c, null, false).gameObject;
		p = t._popupMessage = Popup("PopupMessage", c);
		t._popupMessageText = Txt("PopupMessageText", p, "", 700);
		Btn("closePopupMessage", p, t.closePopupMessage);

		// The settings panel's texts (BGM switch and the player's name).
		localizeSetting s = Add<localizeSetting>(p = Popup("SettingPopup", c));
		// These texts use Txt's defaults: width 800, font size 30 and empty text.
		s._bgmText = Txt("BgmText", p); s._SettingNameTitle = Txt("SettingNameTitle", p);
		s._placeHolderLast = Txt("PlaceholderLast", p); s._placeHolderFirst = Txt("PlaceholderFirst", p);
	}

	public static void Shop() {
		GameObject c = Common();
		rootShop s = Add<rootShop>(Obj("rootShop", c));
		GameObject view = Obj("ShopScroll", c);
		Add<ScrollRect>(view);
		s._content = Obj("Content", view);
		// One shop unit (a prefab): the game copies it for every catalog product.
		GameObject unit = s._shopUnit = Prefab(Img("frame", null).gameObject);
		Add<IAPButton>(Btn("Button", unit).gameObject);
		Txt("title", unit, "", 400);
		Txt("price", unit, "", 200);
		// desc is a child of the otoku image, not of the unit itself.
		Txt("desc", Img("otoku", unit).gameObject, "", 300);

		s._diamond = Txt("DiamondCount", c, "", 200).gameObject;
		s._tokusyoButton = Btn("openTOKUSYO", c, s.openTOKUSYO).gameObject;
		Btn("gotoTop", c, s.gotoTop);

		GameObject p = s._popupTOKUSYO = Popup("PopupTOKUSYO", c);
		s._scrollviewTOKUSYO = Obj("ScrollTOKUSYO", p);
		Add<ScrollRect>(s._scrollviewTOKUSYO);
		// TextTOKUSYO ends up under ScrollTOKUSYO/Viewport/GridTOKUSYO.
		GameObject grid = Obj("GridTOKUSYO", Obj("Viewport", s._scrollviewTOKUSYO));
		Add<GridLayoutGroup>(grid);
		s._textTOKUSYO = Txt("TextTOKUSYO", grid, "", 1000, 24).gameObject;
		Btn("closeTOKUSYO", p, s.closeTOKUSYO);

		p = s._popup = Popup("Popup", c);
		s._popupText = Txt("PopupText", p, "", 700);
		Btn("closePopup", p, s.closePopup);
		s._blackPanel = Img("BlackPanel", c).gameObject;
	}

	public static void MainGame() {
		GameObject c = Common();
		rootMainGame g = Add<rootMainGame>(Obj("rootMainGame", c));
		// What ScriptUnit finds by name: background, still, two actor slots, the name plate.
		Img("BackGround", c);
		Img("Still", c);
		// Actor1 and Actor2 each hold a Body and a Face; the repeated names are told apart by
		// their parent.
		for (int i = 1; i <= 2; i++) {
			GameObject slot = Obj("Actor" + i, c);
			Img("Body", slot);
			Img("Face", slot);
		}
		g._canvasEffect = Obj("CanvasEffect", c);
		Add<Animator>(g._canvasEffect);
		// LoveEffect, a child of CanvasEffect, gets the SkeletonGraphic and the loveEffectScript
		// that rootMainGame keeps.
		GameObject love = Obj("LoveEffect", g._canvasEffect);
		Add<SkeletonGraphic>(love);
		g._loveEffect = Add<loveEffectScript>(love);

		// The whole screen steps the story on a touch.
		Btn("wantStep", c, g.wantStep);
		GameObject win = Img("MessageWindow", c).gameObject;
		GameObject plate = Img("NamePlate", win).gameObject;
		Txt("NameText", plate, "", 300, 30);
		Img("FacePlate", plate);
		g._bodyText = Txt("BodyText", win, "", 1000, 34).gameObject;
		// TestTextBox matches BodyText in width 1000 and size 34 but starts inactive.
		// localizeMainGame gets the same object at the end.
		g._testTextBox = Txt("TestTextBox", win, "", 1000, 34, false).gameObject;
		g._nextIcon = Obj("NextIcon", win);
		Add<SkeletonGraphic>(g._nextIcon);
		Add<MainGameIconScript>(g._nextIcon);

		g._menuSprite = Spr("button_menu");
		g._closeSprite = Spr("button_menu_close");
		// The menu button's Image starts with _menuSprite; _closeSprite is the other sprite
		// rootMainGame holds.
		g._menuButton = Btn("switchMenu", c, g.switchMenu).GetComponent<Image>();
		g._menuButton.sprite = g._menuSprite;
		GameObject m = g._CanvasMenu = Popup("CanvasMenu", c);
		Btn("openRireki", m, g.openRireki);
		Btn("autoPlay", m, g.autoPlay);
		Btn("fastForward", m, g.fastForward);
		// This button is named ButtonMenu4, not after openEndPopup, which it calls.
		Btn("ButtonMenu4", m, g.openEndPopup);

		// CanvasSelect is not a UiPopup: it starts inactive and is in sight once activated,
		// whatever its Animator holds.
		GameObject sel = g._CanvasSelect = Obj("CanvasSelect", c, false);
		Add<Animator>(sel);
		for (int i = 1; i <= 3; i++) {
			GameObject b = Btn("Select" + i, sel).gameObject;
			Txt("Text", b, "", 700);
			Img("Selected", b, Spr("selected_mark"));
		}

		GameObject r = g._CanvasRireki = Popup("CanvasRireki", c);
		GameObject scroll = Obj("RirekiScroll", r);
		g._RirekiScrollRect = Add<ScrollRect>(scroll);
		g._RirekiContent = Obj("RirekiContent", scroll);
		// rirekiLayout sits on the content and is also given the log popup and the scroll object.
		rirekiLayout rl = g._rirekiLayout = Add<rirekiLayout>(g._RirekiContent);
		rl._rirekiRoot = r;
		rl._scrollView = scroll;
		// The log text the layout copies in groups of ten lines.
		g._RirekiText = Txt("RirekiText", r, "", 833, 30, false);
		rl._rirekiText = g._RirekiText.gameObject;
		Btn("closeRireki", r, g.closeRireki);

		GameObject e = g._endPopup = Popup("EndPopup", c);
		g._endPopupText = Txt("EndPopupText", e, "", 700);
		Btn("gotoTop", e, g.gotoTop);
		Btn("closeEndPopup", e, g.closeEndPopup);

		g._CanvasFade = Obj("CanvasFade", c, false);
		Add<Animator>(g._CanvasFade);
		Img("fadePanel", g._CanvasFade);
		Add<localizeMainGame>(Obj("localizeMainGame", c))._testTextBox = g._testTextBox;
	}

	// A picture scene that any touch leaves for the next scene.
	public static void Flow(string next) {
		// The screen's clickAndSceneFlow is told which scene to go to; nothing else is built
		// besides the common parts.
		Add<clickAndSceneFlow>(Obj("clickAndSceneFlow", Common())).sceneFlow = next;
	}
}
