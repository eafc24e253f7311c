using System;
using GoogleMobileAds.Api;
using UnityEngine;
using Xunit;

public class AdTests {
	const string AdfClose = "MovieInterstitialCallback:AdfurikunMovieRewardUtility.ADF_MovieStatus.AdClose";
	const string FiveShown = "[FIVE] W320_H180 shown", AdMobBanner = "bannerViewAdmob.Show()";
	static _AdSelectManager M => _AdSelectManager.Instance;
	/// <summary>
	/// Matches substrings anywhere in a line. EngineHost.Write drops the oldest 5000 lines once
	/// 10000 are logged, so counts only hold for short runs.
	/// </summary>
	static bool Logged(string s) => EngineHost.Log.Exists(l => l.Contains(s));
	static int Count(string s) => EngineHost.Log.FindAll(l => l.Contains(s)).Count;

	// The top screen (no ad), with every network loaded.
	static void Top(Action hosts = null) {
		Harness.Boot(Scenes.First, Harness.Actor());
		// Runs after Boot because Harness.Boot resets every HostNoAd switch to false; a switch set
		// earlier would be lost.
		hosts?.Invoke();
		PotalScript.Instance.changeScene("top", Color.black, "NO_AD");
		Harness.RunUntilScene("top");
		// 1.2 s is 72 frames at the host's fixed 60 per second.
		EngineHost.Run(1.2f);
		// Zeroed so only interstitials shown after the top screen settles are counted.
		InterstitialAd.ShownCount = 0;
	}

	// seed 1: the first key goes first; seed 0: the second.
	static void Open(Action open, int seed) {
		UnityEngine.Random.InitState(seed);
		open();
		// Half a second, 30 frames, is enough for the chosen network to show before the asserts.
		EngineHost.Run(0.5f);
	}

	// Takes the next FIVE object id, so the ids below it are the game's ads.
	class Probe : FiveAdBase {
		public Probe() : base("probe") { }
		public int Id => objId;
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void Pattern1ShowsOneBannerUntilClosed(int seed, bool fiveFirst) {
		Top();
		Open(M.openAdPattern1, seed);
		Assert.Equal(fiveFirst, Logged(FiveShown));
		Assert.Equal(!fiveFirst, Logged(AdMobBanner));
		Assert.True(M.isCurrent());
		// Closing only takes effect on the next frame, so isCurrent stays true until the Tick
		// below.
		M.closeAdPattern1();
		Assert.True(M.isCurrent());
		EngineHost.Tick();
		Assert.False(M.isCurrent());
		// Two more seconds with only the first network logged show that closing does not move on
		// to the other one.
		EngineHost.Run(2f);
		Assert.Equal(fiveFirst, Logged(FiveShown));
		Assert.Equal(!fiveFirst, Logged(AdMobBanner));
		Harness.NoErrors();
	}

	[Fact]
	public void AdMobBannerIsScaledInTheFirstSecond() {
		Harness.Boot(Scenes.First, Harness.Actor());
		Open(M.openAdPattern1, 0);
		// Width in pixels is the ad size scaled by dpi/160; with the stub's dpi of 320 a width of
		// 300 becomes 600.
		Assert.Equal((int)(AdSize.MediumRectangle.Width * Screen.dpi / 160f), M.getCurrentWidth());
	}

	[Theory]
	[InlineData(1, true)]
	[InlineData(0, false)]
	public void Pattern2ShowsOneInterstitialAndDropsTheQueue(int seed, bool adfFirst) {
		Top();
		Open(M.openAdPattern2, seed);
		// An interstitial is no longer current after the half second, unlike the banner.
		Assert.False(M.isCurrent());
		EngineHost.Run(2f);
		// Exactly one network showed: the Adfurikun close callback or one AdMob interstitial,
		// never both.
		Assert.Equal(adfFirst ? 1 : 0, Count(AdfClose));
		Assert.Equal(adfFirst ? 0 : 1, InterstitialAd.ShownCount);
		Harness.NoErrors();
	}

	// Known behaviour: an AdMob interstitial that failed to load before openAd waits until closed.
	[Fact]
	public void Pattern2WaitingAdMobClosesNextUpdateAndAdfurikunNeverOpens() {
		Top(() => InterstitialAd.HostNoAd = true);
		Open(M.openAdPattern2, 0);
		Assert.True(M.isCurrent());
		M.closeAdPattern2();
		EngineHost.Tick();
		Assert.False(M.isCurrent());
		EngineHost.Run(1f);
		Assert.False(Logged(AdfClose));
		Assert.Equal(0, InterstitialAd.ShownCount);
	}

	// Known behaviour: the AdMob banner with no ad keeps reloading and FIVE is never tried.
	[Fact]
	public void AdMobBannerWithNoAdKeepsReloading() {
		Top(() => BannerView.HostNoAd = true);
		Open(M.openAdPattern1, 0);
		// Failures so far; more after 60 frames shows the banner retried loading.
		int n = Count("bannerViewAdmob.OnAdFailedToLoad");
		EngineHost.Run(1f);
		Assert.True(Count("bannerViewAdmob.OnAdFailedToLoad") > n);
		Assert.True(M.isCurrent());
		Assert.False(Logged(FiveShown));
	}

	[Fact]
	public void NoAdOnTheFirstNetworkFailsOverToAdMob() {
		// The chained assignment turns off both first-choice networks, so each pattern has to
		// reach AdMob.
		Top(() => AdfurikunMovieInterstitialUtility.HostNoAd = five.unity.FiveAdBridge.HostNoAd = true);
		Open(M.openAdPattern2, 1);
		Assert.True(Logged("MovieInterstitialCallback:NotPrepared"));
		Assert.Equal(1, InterstitialAd.ShownCount);
		Assert.False(M.isCurrent());
		Open(M.openAdPattern1, 1);
		Assert.True(Logged(AdMobBanner));
		Assert.False(Logged(FiveShown));
		Assert.True(M.isCurrent());
		Harness.NoErrors();
	}

	// No points: the balance check fails the wall; no diamonds, no message.
	[Theory]
	[InlineData(30)]
	[InlineData(0)]
	public void WallSpendsThePointsAsDiamonds(int points) {
		// The extra second lets the game settle before the diamond balance is read.
		Top();
		EngineHost.Run(1f);
		int before = _Global.Instance.GET_NORMAL_DIAMOND();
		TapjoyUnity.Tapjoy.HostEarnedPoints = points;
		Open(M.openAdPatternWall, 0);
		// Whatever points were earned are spent down to zero, including the zero case.
		Assert.Equal(0, TapjoyUnity.Tapjoy.HostEarnedPoints);
		Assert.Equal(before + points, _Global.Instance.GET_NORMAL_DIAMOND());
		Assert.Equal(points > 0, Harness.IsOpen("PopupMessage"));
		Assert.False(M.isCurrent());
		Harness.NoErrors();
	}

	[Fact]
	public void EveryThirdTopVisitOpensPattern2() {
		Harness.Boot(Scenes.First, Harness.Actor());
		Harness.RunUntilScene("title", 3f);
		Harness.Tap("normalStart");
		Harness.RunUntilScene("top");
		InterstitialAd.ShownCount = 0;
		for (int visit = 1; visit <= 3; visit++) {
			// Before each visit neither network has shown; only the third return to top should
			// trigger one.
			Assert.Equal(0, InterstitialAd.ShownCount + Count(AdfClose));
			Harness.Tap("gotoShop");
			Harness.RunUntilScene("shop");
			Harness.Tap("gotoTop");
			Harness.RunUntilScene("top");
			EngineHost.Run(0.5f);
		}
		Assert.Equal(3, rootTop._AdCount);
		// Sums both networks, since the seed is not fixed and either may be picked.
		Assert.Equal(1, InterstitialAd.ShownCount + Count(AdfClose));
		Assert.False(M.isCurrent());
		Harness.Tap("gotoShop");
		Harness.RunUntilScene("shop");
		Harness.NoErrors();
	}

	// Every network is updated each frame: FIVE's in-feed ad is made and loaded once FIVE is up.
	[Fact]
	public void FiveInFeedIsCreatedOnceFiveIsInitialized() {
		Harness.Boot(Scenes.First);
		// Cleared after Boot so the in-feed ads cannot start until the flag is set below.
		FiveAdObject._isInitialize = false;
		EngineHost.Run(0.2f);
		Func<int> loaded = () => {
			// The probe's id is the next one handed out, so ids 1 up to it belong to ads already
			// made.
			int n = 0, last = new Probe().Id;
			for (int i = 1; i < last; i++) if (five.unity.FiveAdBridge.getState(i) == "LOADED") n++;
			return n;
		};
		Assert.Equal(0, loaded());
		FiveAdObject._isInitialize = true;
		EngineHost.Run(0.2f);
		// Both in-feed ads reach LOADED within 12 frames of FIVE being marked initialized.
		Assert.Equal(2, loaded());
	}
}
