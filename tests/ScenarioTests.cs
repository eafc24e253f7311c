/*
 * Runs the scenario player through booted scenes and checks reading position, saved progress, text
 * typing, choices, menus and the routes taken when a script ends. Each test boots a scene with
 * seeded save lines through Harness and usually forces a position with initForceSenarioNumber. It
 * then advances with taps and engine ticks and reads results from UI texts, the _Global getters or
 * the written PlayerPrefs.txt. The message speed is a static shared by every test, so each
 * instance saves it on construction and Dispose writes it back after that test.
 */
using System.IO;
using System.Threading;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ScenarioTests : System.IDisposable {
	const string A = Harness.ActorName;
	/// <summary>
	/// xUnit builds a new instance for every test, so this field holds the speed as it was before
	/// that test changed it.
	/// </summary>
	readonly float _speed = localizeText.mainGameMessageSpeed;
	public void Dispose() => localizeText.mainGameMessageSpeed = _speed;

	static _SenarioPlayer P => _SenarioPlayer.Instance;
	static _Global G => _Global.Instance;
	static string Body => Harness.Get<Text>("BodyText").text;
	/// <summary>
	/// The prologue has an empty actor, so its position prints as ",0,0".
	/// </summary>
	static string Pos(SenarioStepInfo i) => i.actorName + "," + i.capterNumber + "," + i.scriptNumber;

	// MainGame at that position, its script loaded as the loading scene would.
	static void Play(string pos, params string[] seed) {
		Harness.Boot("MainGame", seed);
		// The argument must be "forceSenario=actor,chapter,script";
		// ForceSenarioSetsPositionAndResetsAffection shows that a shorter or differently keyed
		// argument leaves the position as it was.
		P.initForceSenarioNumber("forceSenario=" + pos);
		P.senarioStart();
	}

	// Frames with a little wall time, which the typing runs on.
	static void Frames(float s, string scene = null) {
		// At 60 ticks a second, Frames(0.5f) runs at most 30 ticks and sleeps on ticks 0, 6, 12,
		// 18 and 24. With a target scene, the loop stops as soon as Harness.Scene matches it.
		for (int i = 0; i < s * 60 && Harness.Scene != scene; i++) {
			EngineHost.Tick();
			if (i % 6 == 0) Thread.Sleep(1);
		}
		// If the ticks run out before the target scene is reached, the test fails here.
		if (scene != null) Assert.Equal(scene, Harness.Scene);
	}

	[Fact]
	public void ChapterStartFromTopSavesProgressAndSpendsDiamond() {
		// With the refill timer set to now, the three daily diamonds are kept as seeded, so the
		// drop to 2 below shows that starting the chapter spent exactly one.
		Harness.Boot("top", Harness.Actor("i:CAPTER_蓮=1", "i:SCRIPT_NUMBER_蓮=1", "i:REACH_CAPTER_蓮=1",
			"i:NORMAL_DIAMOND=3", "s:normalDiamodTimer=" + Utility.currentTimeSeconds()));
		EngineHost.Run(0.5f);
		Harness.Tap("openPopupUI");
		Harness.Tap("gotoGame");
		Harness.RunUntilScene("MainGameStep2");
		Assert.Equal(":loadSenario", PotalScript.Instance.getParam());
		Assert.Equal("今日は何にする？", P.getScript()[0].bodyText);
		Harness.RunUntilScene("MainGame", 3);
		// Reading the file checks that the spend and reach were written to the save, not only held
		// in memory.
		string save = File.ReadAllText(Path.Combine(Harness.Save, "PlayerPrefs.txt"));
		Assert.Contains("i:NORMAL_DIAMOND=2\n", save);
		Assert.Contains("i:REACH_SCRIPT_NUMBER_蓮=1\n", save);
		Harness.NoErrors();
	}

	[Theory]
	[InlineData("蓮,3,1", 2, 5, 3, 1, "MainGame")] // a new chapter restarts the episode count
	[InlineData("蓮,2,1", 3, 4, 3, 4, "MainGame")] // never backwards
	[InlineData("蓮,2,5", 3, 1, 3, 1, "MainGame")] // replaying an earlier chapter leaves the furthest alone
	[InlineData(",0,0", 0, 0, 0, 0, "story")] // prologue: firstScene
	public void Step2KeepsReachForwardOnly(string pos, int rc, int rs, int c, int s, string scene) {
		Harness.Boot("MainGameStep1", Harness.Actor("i:REACH_CAPTER_蓮=" + rc, "i:REACH_SCRIPT_NUMBER_蓮=" + rs));
		P.initForceSenarioNumber("forceSenario=" + pos);
		Harness.RunUntilScene(scene, 3);
		// The actor is read back from the step info because the prologue row has no actor.
		string a = P.getSenarioStepInfo().actorName;
		Assert.Equal(c + "," + s, G.GET_REACH_CAPTER(a) + "," + G.GET_REACH_SCRIPT_NUMBER(a));
	}

	[Fact]
	public void LinesTypeOutWithNamePlateHistoryAndAutoPlay() {
		localizeText.mainGameMessageSpeed = 0.01f; // 10 characters a second
		Play("蓮,1,0", Harness.Actor());
		EngineHost.Tick();
		// Two ticks 300 ms apart leave the line part-typed, which is why the length falls between
		// 1 and 9.
		Thread.Sleep(300);
		EngineHost.Tick();
		Assert.InRange(Body.Length, 1, 9);
		Harness.Tap("wantStep");
		EngineHost.Run(1); // the fade-in holds the step until it ends
		Assert.Equal("（昼下がりのカフェ。）", Body);
		Assert.False(Harness.Find("NamePlate").activeSelf);
		// The speed is restored in the middle of the test so that the following lines type at the
		// normal rate; Dispose restores it again anyway.
		localizeText.mainGameMessageSpeed = _speed;
		Harness.Tap("wantStep");
		Frames(0.2f);
		Assert.Equal("蓮", Harness.Get<Text>("NameText").text);
		Assert.True(Harness.Find("NamePlate").activeSelf);
		Assert.Equal("いらっしゃい。,……初めて見る顔だね。", Body);
		Harness.Tap("switchMenu");
		Harness.Tap("openRireki");
		Assert.True(Harness.IsOpen("CanvasRireki"));
		string log = Harness.Get<Text>("RirekiText (0)").text;
		Assert.Contains("（昼下がりのカフェ。）", log);
		Assert.Contains(">蓮<", log);
		Assert.Contains("初めて見る顔だね。", log);
		Harness.Tap("closeRireki");
		Harness.Tap("switchMenu");
		// With auto play on and no further taps, the next line shows within 0.5 s and the one
		// after it within another 1.5 s.
		Harness.Tap("autoPlay");
		Frames(0.5f);
		Assert.Equal("蓮さん、新しいお客様ですよ。", Body);
		Frames(1.5f);
		Assert.Equal("ゆっくりしていって。", Body);
		Harness.NoErrors();
	}

	[Fact]
	public void ChoiceRecordsAnswerJumpsAndAddsAffection() {
		Play("蓮,1,1", Harness.Actor("i:KOUKANDO_蓮=5", "i:SELECTED_蓮_1_1_1=2"));
		Frames(0.3f);
		GameObject sel = Harness.Find("CanvasSelect");
		Assert.True(sel.activeSelf);
		Assert.Equal("False,True", Marked(1) + "," + Marked(2)); // answered before
		Assert.Equal("紅茶", Utility.getChildComponent<Text>(Harness.Find("Select2"), "Text").text);
		Harness.Tap("Select1");
		Assert.False(sel.activeSelf);
		Assert.True(P.isSelectedItem(1, 1));
		Assert.True(P.isSelectedItem(1, 2));
		Assert.False(P.isSelectedItem(1, 3));
		Frames(0.2f);
		Assert.Equal("いい選択だね。", Body);
		Assert.Equal(7, P.KOUKANDO());
		Harness.Tap("switchMenu");
		Harness.Tap("fastForward");
		// Fast forward runs to the end of the script. Back on top, the save holds the next episode
		// (1,2) and the affection of 7.
		Frames(5, "top");
		Assert.Equal("1,2,7", G.GET_CAPTER(A) + "," + G.GET_SCRIPT_NUMBER(A) + "," + G.GET_KOUKANDO(A));
		Harness.NoErrors();
	}

	/// <summary>
	/// A choice button's "Selected" child is shown for answers that are already in the saved mask.
	/// </summary>
	static bool Marked(int n) => Harness.Find("Select" + n).transform.Find("Selected").gameObject.activeSelf;

	[Fact]
	public void FastForwardStopsAtStill() {
		Play("蓮,1,2", Harness.Actor());
		EngineHost.Tick();
		Harness.Tap("switchMenu");
		Harness.Tap("fastForward");
		Frames(4);
		Assert.Equal("……これ、君に。", Body);
		Assert.True(Harness.Find("Still").activeSelf);
		Harness.NoErrors();
	}

	[Fact]
	public void MenuEndPopupAndGotoTop() {
		Play("蓮,1,1", Harness.Actor());
		EngineHost.Tick();
		Harness.Tap("switchMenu");
		Assert.True(Harness.IsOpen("CanvasMenu"));
		// Assert.Same checks that opening the menu swaps in the exact close sprite held by
		// rootMainGame.
		Assert.Same(Harness.Get<rootMainGame>("rootMainGame")._closeSprite, Harness.Get<Image>("switchMenu").sprite);
		Harness.Tap("ButtonMenu4");
		Assert.False(Harness.IsOpen("CanvasMenu"));
		Assert.True(Harness.IsOpen("EndPopup"));
		Assert.Equal("ここまで読んでいただき\nありがとうございました！\n続きはトップ画面から読めます。", Harness.Get<Text>("EndPopupText").text);
		Harness.Tap("gotoTop");
		Harness.RunUntilScene("top");
		Harness.NoErrors();
	}

	[Theory]
	[InlineData("蓮,1,2", true, "list", 1, 3, 0, 0)] // first play wins over the rest
	[InlineData("蓮,10,1", false, "endRoll", 0, 0, 0, 0)] // ending: no progress saved
	[InlineData("蓮,1,2", false, "ToBeContinued", 1, 3, 1, 0)]
	[InlineData("蓮,2,1", false, "ToBeContinued", 2, 2, 0, 0)]
	[InlineData("蓮,1,0", false, "top", 1, 1, 0, 1)]
	[InlineData("蓮,2,0", false, "top", 2, 1, 0, 0)]
	public void EndRoutes(string pos, bool first, string scene, int c, int s, int review, int clearFirst) {
		// Without seed lines, the boot is a first play; on a first play the end-popup menu button
		// is hidden.
		Play(pos, first ? new string[0] : Harness.Actor());
		EngineHost.Tick();
		Assert.Equal(!first, Harness.Find("ButtonMenu4").activeSelf);
		P.DebugEndScript();
		Harness.RunUntilScene(scene);
		Assert.Equal(c + "," + s, G.GET_CAPTER(A) + "," + G.GET_SCRIPT_NUMBER(A));
		// Both review steps are expected to hold the same value. For example, "蓮,1,2" on a later
		// play ends on ToBeContinued with progress 1,3 and both steps at 1.
		Assert.Equal(review + "," + review + "," + clearFirst, G._clear1ReviewStep + "," + G.GET_CLEAR1_LUCKY_STEP(A) + "," + G._clearFirst);
		Harness.NoErrors();
	}

	[Theory]
	[InlineData(1, 2, "蓮,1,2")]
	[InlineData(1, 3, "蓮,2,0")] // no such episode: next chapter
	[InlineData(10, 3, ",0,0")] // no next chapter: prologue
	public void InitSenarioNumberFallsBack(int c, int s, string pos) {
		Harness.Boot(Scenes.First);
		// Example: chapter 1 has no episode 3, so (1,3) falls back to chapter 2 episode 0. Chapter
		// 10 has no next chapter, so (10,3) goes to the prologue.
		P.initSenarioNumber(A, c, s);
		Assert.Equal(pos, Pos(P.getSenarioStepInfo()));
	}

	[Theory]
	[InlineData("", false)]
	[InlineData("forceSenario", false)]
	[InlineData("forceSenario=蓮,10", false)]
	[InlineData("other=蓮,10,1", false)]
	[InlineData("forceSenario=蓮,10,1", true)]
	public void ForceSenarioSetsPositionAndResetsAffection(string arg, bool ok) {
		Harness.Boot(Scenes.First, Harness.Actor("i:KOUKANDO_蓮=4"));
		P.initSenarioNumber(A, 1, 0);
		P.senarioStart();
		P.initForceSenarioNumber(arg);
		// A valid argument moves the position to 蓮,10,1 and sets the affection to 0. Any rejected
		// argument keeps 蓮,1,0 and the seeded affection of 4.
		Assert.Equal(ok ? "蓮,10,1,0" : "蓮,1,0,4", Pos(P.getSenarioStepInfo()) + "," + P.KOUKANDO());
	}

	[Theory]
	[InlineData(",0,0", "プロローグ", "", "prologue:firstScene")]
	[InlineData("蓮,2,0", "蓮編　第2章 \n\n「雨の日の約束」　第1話", "雨の日の約束", "capter:normal")]
	[InlineData("蓮,10,1", "蓮編　最終章\n\n第2話", "いつまでも\nあなたと", "lastCapter:finalScene:happyEnd")]
	[InlineData("蓮,11,0", "蓮編　最終章\n\n第1話", "", "")]
	public void SenarioInfoSubtitleAndFlag(string pos, string info, string subtitle, string flg) {
		// Chapters 10 and 11 both read as 最終章. In the info line, script 1 shows as 第2話 and script
		// 0 as 第1話.
		Harness.Boot(Scenes.First);
		P.initForceSenarioNumber("forceSenario=" + pos);
		Assert.Equal(info, P.getSenarioInfo());
		Assert.Equal(subtitle, P.getSubtitle());
		Assert.Equal(flg, P.getSenarioFlg());
	}
}
