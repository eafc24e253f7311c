using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TopTests {
	static long Now => Utility.currentTimeSeconds();
	static _Global G => _Global.Instance;
	static rootTop T => Harness.Get<rootTop>("rootTop");
	static string Spr(string name) => Harness.Get<Image>(name).sprite?.name;
	static string Msg => Harness.IsOpen("PopupMessage") ? Harness.Get<Text>("PopupMessageText").text : null;
	static bool Black => Harness.Find("BlackPanel").activeSelf;

	// 蓮 chosen, today's daily diamonds given; later lines override.
	static string[] Seed(string[] more) => Harness.Actor(new[] { "s:normalDiamodTimer=" + Now }.Concat(more).ToArray());

	static void Top(params string[] more) {
		Harness.Boot("top", Seed(more));
		EngineHost.Run(0.3f);
	}

	// Top reached from the first scene through the title, with the SDK objects made there.
	static void ViaTitle(params string[] more) {
		Harness.Boot(Scenes.First, Seed(more));
		Harness.RunUntilScene("title", 3);
		Harness.Tap("normalStart");
		Harness.RunUntilScene("top");
		EngineHost.Run(0.3f);
	}

	[Theory] // J3: the actor's line, face panels, prologue/continue by progress, then gotoShop
	[InlineData("", 2, "button_prologue", "image/kotone_icon", "いらっしゃいませ！気になる彼を選んでくださいね。", "今日のおすすめは,カフェラテです。")]
	[InlineData("蓮", 0, "button_prologue", "image/ren_icon", "おかえり。待ってたよ。", "今日も来てくれたんだ。,うれしいな。")]
	[InlineData("蓮", 2, "button_continue", "image/ren_icon", "おかえり。待ってたよ。", "今日も来てくれたんだ。,うれしいな。")]
	public void TopShowsActorAndButton(string actor, int capter, string button, string face, params string[] lines) {
		Harness.Boot("top", Seed(new[] { "s:CURRENT_ACTOR_NAME=" + actor, "i:CAPTER_" + actor + "=" + capter }));
		GameObject box = Harness.Find("MesBoxText");
		((RectTransform)box.transform).sizeDelta = new Vector2(200, 64);
		EngineHost.Run(0.3f);
		string text = box.GetComponent<Text>().text;
		Assert.Contains(text.Replace("\n", ""), lines);
		Assert.Contains("\n", text);
		Assert.Equal(KINSOKU.chk(text.Replace("\n", ""), box), text);
		Assert.Equal(actor == "" ? "image/kotone_body" : "image/ren_body", Spr("ActorBody"));
		Assert.All(EngineHost.AllObjects().Where(o => o.name == "FacePanel"), o => Assert.Equal(face, o.GetComponent<Image>().sprite?.name));
		Assert.Equal(button, Spr("openPopupUI"));
		Harness.Tap("gotoShop");
		Harness.RunUntilScene("shop");
		Harness.NoErrors();
	}

	[Theory] // J3 chkOpenReviewUI: all-clear > chapter-1 review > how-to, the shown flag set to -1; no popup counts an ad visit
	[InlineData(1, 1, 1, "PopupReviewAll")]
	[InlineData(0, 1, 1, "PopupReviewOne")]
	[InlineData(0, 0, 1, "PopupHowToPlay")]
	[InlineData(0, 0, 0, null)]
	public void ReviewPopups(int all, int one, int first, string popup) {
		Top("i:clearAllReviewStep=" + all, "i:clear1ReviewStep=" + one, "i:clearFirst=" + first);
		int[] want = { all, one, first };
		int k = Array.IndexOf(new[] { "PopupReviewAll", "PopupReviewOne", "PopupHowToPlay" }, popup);
		if (k >= 0) want[k] = -1;
		Assert.Equal(want, new[] { G._clearAllReviewStep, G._clear1ReviewStep, G._clearFirst });
		if (k == 0) Assert.True(Harness.Find(popup).activeSelf);
		else if (k > 0) Assert.True(Harness.IsOpen(popup));
		Assert.Equal(k < 0 ? 1 : 0, rootTop._AdCount);
	}

	[Theory] // J3 reviewShare: black panel for 2 s, then nothing / SNS_CANCEL / ERROR_SHARE with the service
	[InlineData("Twitter", false, null)]
	[InlineData("Twitter", true, "送信をキャンセルしました。")]
	[InlineData("Foo", false, "Fooが見つかりませんでした。")]
	public void ReviewShare(string service, bool cancel, string message) {
		Top("i:clear1ReviewStep=1");
		SWorker.SocialWorker.HostCancel = cancel;
		if (service == "Twitter") Harness.Tap("reviewShare");
		else { T.reviewShare(service); EngineHost.Run(0.2f); }
		Assert.False(Harness.IsOpen("PopupReviewOne"));
		EngineHost.Run(1.6f);
		Assert.True(Black);
		EngineHost.Run(0.5f);
		Assert.False(Black);
		Assert.Equal(message, Msg);
		string posts = Path.Combine(Harness.Save, "social_posts.txt");
		Assert.Equal(message == null, File.Exists(posts) && File.ReadAllText(posts).Contains("第1章をクリアしました！"));
	}

	[Fact] // J3 reviewOpenURL opens the store page
	public void ReviewOpensStore() {
		Top("i:clear1ReviewStep=1");
		Harness.Tap("reviewOpenURL");
		Assert.Equal(_ADspotID.storeURL, EngineHost.LastOpenedURL);
		Assert.False(Harness.IsOpen("PopupReviewOne"));
	}

	[Theory] // J4 daily refill (movie and lucky counts too) only for an earlier day; icons, frame2Text, movie count
	[InlineData(true)]
	[InlineData(false)]
	public void DailyRefill(bool earlierDay) {
		Top("s:normalDiamodTimer=" + (earlierDay ? Now - Utility.DAYSEC : Now), "i:NORMAL_DIAMOND=2",
			"i:PURCHASE_DIAMOND=7", "i:moviePlayCountInDay=3", "i:luckyCount=2");
		int n = earlierDay ? 5 : 2;
		Assert.Equal(new[] { n, earlierDay ? 0 : 3, earlierDay ? 0 : 2 }, new[] { G.GET_NORMAL_DIAMOND(), G._moviePlayCountInDay, G._luckyCount });
		for (int i = 1; i <= 5; i++) Assert.Equal(i <= n ? "diamond_on" : "diamond_off", Spr("frame1Icon" + i));
		Assert.Equal("7", Harness.Get<Text>("frame2Text").text);
		Assert.Equal(earlierDay, Harness.Find("MovieCountUI").activeSelf);
	}

	[Theory] // J4 recover button: full / 3 movies today -> gray, recent movie -> countdown, else the button
	[InlineData(5, 0, 99999, "gray")]
	[InlineData(2, 3, 99999, "gray")]
	[InlineData(2, 1, 60, "text")]
	[InlineData(2, 0, 99999, "normal")]
	public void RecoverButton(int normal, int movies, int ago, string state) {
		Top("i:NORMAL_DIAMOND=" + normal, "i:moviePlayCountInDay=" + movies, "s:lastMovieTimer=" + (Now - ago));
		Assert.Equal(state != "text", Harness.Find("frame1Button").activeSelf);
		if (state == "text") Assert.StartsWith("あと02:5", Harness.Get<Text>("frame1Text").text);
		else Assert.Equal(state == "gray" ? "recover_button_gray" : "recover_button", Spr("frame1Button"));
		Assert.Equal(state == "normal", Harness.Get<rootTopDiamond>("rootTopDiamond")._PopupUIType3VideoButton.GetComponent<Button>().interactable);
	}

	[Theory] // J4 openPopupUI type 4 (free) / 1 (daily) / 2 (bought) / 3 (none); gotoGame sets the pending spend
	[InlineData(4, "i:NORMAL_DIAMOND=5")]
	[InlineData(1, "i:CAPTER_蓮=1", "i:NORMAL_DIAMOND=2", "i:PURCHASE_DIAMOND=3")]
	[InlineData(2, "i:CAPTER_蓮=1", "i:NORMAL_DIAMOND=0", "i:PURCHASE_DIAMOND=3")]
	[InlineData(3, "i:CAPTER_蓮=1", "i:NORMAL_DIAMOND=0")]
	public void ChapterPopup(int type, params string[] seed) {
		Top(seed);
		int n = G.GET_NORMAL_DIAMOND(), p = G.GET_PURCHASE_DIAMOND();
		Harness.Tap("openPopupUI");
		Assert.True(Harness.IsOpen("PopupUIType" + type));
		if (type == 3) {
			T.gotoGame();
			EngineHost.Run(1);
			Assert.Equal("top", Harness.Scene);
			return;
		}
		Assert.Equal(_SenarioPlayer.Instance.getSenarioInfo(), Harness.Find("PopupUIType" + type).transform.FindChild("UIroot/Window/Text1").GetComponent<Text>().text);
		Harness.Tap("gotoGame");
		Assert.Equal(type == 1 ? 1 : 0, rootMainGameStep2.USE_NORMAL_DIAMOND);
		Assert.Equal(type == 2 ? 1 : 0, rootMainGameStep2.USE_PURCHASE_DIAMOND);
		Assert.Equal(new[] { n, p }, new[] { G.GET_NORMAL_DIAMOND(), G.GET_PURCHASE_DIAMOND() });
		Harness.RunUntilScene("MainGameStep1");
	}

	[Fact] // J3 gotoGame before any diamond choice stays on top
	public void GotoGameNeedsChoice() {
		Top();
		T.gotoGame();
		EngineHost.Run(1);
		Assert.Equal("top", Harness.Scene);
	}

	[Theory] // J4 reward video: +1 diamond, one more movie, success popup; no ad -> INSENTIVE_ERROR
	[InlineData(false)]
	[InlineData(true)]
	public void RewardVideo(bool noAd) {
		ViaTitle("i:NORMAL_DIAMOND=2");
		AdfurikunMovieRewardUtility.HostNoAd = noAd;
		Harness.Tap("frame1Button");
		Assert.True(Harness.IsOpen("PopupDiamondRecover"));
		Harness.Tap("callPlayVideo");
		EngineHost.Run(1);
		Assert.False(Black);
		Assert.Equal(new[] { noAd ? 2 : 3, noAd ? 0 : 1 }, new[] { G.GET_NORMAL_DIAMOND(), G._moviePlayCountInDay });
		Assert.Equal(!noAd, Harness.IsOpen("PopupDiamondRecoverSuccess"));
		Assert.Equal(noAd ? localizeText.INSENTIVE_ERROR : null, Msg);
		Harness.NoErrors();
	}

	[Theory] // J4 lucky item: shown when due, at most 2 a day, diamonds <= 2, no recover button; chapter-1 step consumed
	[InlineData(2, 0, 3, 0, true)]
	[InlineData(2, 2, 3, 0, false)]
	[InlineData(3, 0, 3, 0, false)]
	[InlineData(2, 0, 0, 0, false)]
	[InlineData(4, 0, 3, 1, false)]
	public void LuckyItem(int normal, int lucky, int movies, int step, bool shown) {
		Top("i:NORMAL_DIAMOND=" + normal, "i:luckyCount=" + lucky, "i:moviePlayCountInDay=" + movies, "i:CLEAR1_LUCKY_STEP_蓮=" + step);
		Assert.Equal(shown, Harness.Find("openShaerUI").activeSelf);
		Assert.Equal(step == 1 ? -1 : step, G.GET_CLEAR1_LUCKY_STEP(Harness.ActorName));
	}

	[Fact] // J4 lucky share: +1 diamond, lucky count +1, success popup, item gone until due
	public void LuckyShare() {
		Top("i:NORMAL_DIAMOND=2", "i:moviePlayCountInDay=3");
		Harness.Tap("openShaerUI");
		Harness.Tap("luckyShare");
		EngineHost.Run(2.5f);
		Assert.Equal(new[] { 3, 1 }, new[] { G.GET_NORMAL_DIAMOND(), G._luckyCount });
		Assert.True(Harness.IsOpen("PopupDiamondRecoverSuccess"));
		Assert.False(Harness.Find("openShaerUI").activeSelf);
	}

	[Theory] // J4 offer wall: earned points -> INSENTIVE_MESSAGE and diamonds; none -> black panel cleared
	[InlineData(3)]
	[InlineData(0)]
	public void OfferWall(int points) {
		ViaTitle("i:NORMAL_DIAMOND=0");
		EngineHost.Run(2.5f);
		TapjoyUnity.Tapjoy.HostEarnedPoints = points;
		Harness.Tap("callTapjoy");
		EngineHost.Run(0.3f);
		Assert.False(Black);
		Assert.Equal(points, G.GET_NORMAL_DIAMOND());
		Assert.Equal(points > 0 ? "毎日ダイヤが3個増えました。" : null, Msg);
		Harness.NoErrors();
	}

	[Fact] // J16 TapjoyUnityInit.Awake in the first scene connects; GetFyberUserId is ""
	public void TapjoyStarts() {
		typeof(TapjoyUnity.Tapjoy).GetProperty("IsConnected").SetValue(null, false);
		Harness.Boot(Scenes.First);
		Assert.True(TapjoyUnity.Tapjoy.IsConnected);
		Assert.Contains("Log: [Tapjoy] user id: \"\"", EngineHost.Log);
	}
}
