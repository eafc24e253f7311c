/*
 * Checks the shop scene's product list, its purchase results and its limit on bought diamonds.
 * Each test boots the shop with PURCHASE_DIAMOND seeded, then sets static host fields on
 * StandardPurchasingModule to choose how the store answers before tapping a product button.
 * Results are read from the popup text, the _Global count, the saved PlayerPrefs.txt, the
 * analytics records and the diamond counter.
 */
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;
using Xunit;

public class ShopTests {
	/// <summary>
	/// Id(50) gives BUNDLE_ID + ".diamond50". The same string names the product's button, and with
	/// a "frame_" prefix it names the product's frame.
	/// </summary>
	static string Id(int n) => localizeText.BUNDLE_ID + ".diamond" + n;
	static bool On(int n) => Harness.Get<Button>(Id(n)).interactable;
	/// <summary>
	/// Msg is null whenever the popup is closed, so a test can assert "no popup" by expecting null.
	/// </summary>
	static string Msg => Harness.IsOpen("Popup") ? Harness.Get<Text>("PopupText").text : null;
	static string Child(GameObject o, string name) => Utility.getChildComponent<Text>(o, name).text;

	static void Shop(int bought) {
		Harness.Boot("shop", Harness.Actor("i:PURCHASE_DIAMOND=" + bought));
		EngineHost.Run(0.2f);
	}

	[Fact] // J5: five products with title, price, extra text, enabled; legal notice opens and closes; gotoTop
	public void ShopListsProducts() {
		Shop(0);
		int[] n = { 10, 25, 50, 120, 270 };
		string[] price = { "¥120", "¥240", "¥480", "¥960", "¥1,960" };
		string[] extra = { "", "20%おトク！", "20%おトク！", "33%おトク！", "39%おトク！\nいちばん人気" };
		for (int i = 0; i < 5; i++) {
			GameObject f = Harness.Find("frame_" + Id(n[i]));
			Assert.Equal("ダイヤ" + n[i] + "個", Child(f, "title"));
			Assert.Equal(price[i], Child(f, "price"));
			// Every product except the first shows the otoku badge, which matches its empty extra
			// text.
			Assert.Equal(i > 0, f.transform.FindChild("otoku").gameObject.activeSelf);
			Assert.Equal(extra[i], Child(f, "desc"));
			Assert.True(On(n[i]));
		}
		Harness.Tap("openTOKUSYO");
		Assert.True(Harness.IsOpen("PopupTOKUSYO"));
		Assert.StartsWith("特定商取引法に基づく表記", Harness.Get<Text>("TextTOKUSYO").text);
		Harness.Tap("closeTOKUSYO");
		Assert.False(Harness.IsOpen("PopupTOKUSYO"));
		Harness.Tap("gotoTop");
		Harness.RunUntilScene("top");
		Harness.NoErrors();
	}

	[Theory] // J5 unpaid purchase: cancel or error popup, no diamonds
	[InlineData(PurchaseFailureReason.UserCancelled, "ダイヤの購入をキャンセルしました。")]
	[InlineData(PurchaseFailureReason.PaymentDeclined, "ダイヤの購入に失敗しました。")]
	public void UnpaidPurchase(PurchaseFailureReason reason, string message) {
		Shop(5);
		StandardPurchasingModule.HostFailureReason = reason;
		Harness.Tap(Id(10));
		Assert.Equal(message, Msg);
		Assert.Equal(5, _Global.Instance.GET_PURCHASE_DIAMOND());
		// After a failed purchase, the black panel is hidden again and the bought count stays at
		// the seeded 5.
		Assert.False(Harness.Find("BlackPanel").activeSelf);
	}

	[Theory] // J5 paid purchase: receipt checked, diamonds added and saved, popup, analytics; another app's receipt adds nothing
	[InlineData(null, 50)]
	[InlineData("com.example.other", 0)]
	public void PaidPurchase(string receiptBundle, int added) {
		Shop(5);
		// Both records are cleared so that the asserts below see only this purchase.
		UnityEngine.Analytics.Analytics.LastTransaction = Facebook.Unity.FB.LastPurchase = null;
		StandardPurchasingModule.HostPaid = true;
		StandardPurchasingModule.HostReceiptBundleId = receiptBundle;
		// The receipt bundle is a static, so the finally block resets it for later tests even if
		// the tap throws.
		try { Harness.Tap(Id(50)); } finally { StandardPurchasingModule.HostReceiptBundleId = null; }
		Assert.Equal(5 + added, _Global.Instance.GET_PURCHASE_DIAMOND());
		// A good receipt saves 5 + 50 = 55. A receipt from another bundle leaves the count at 5,
		// writes nothing, opens no popup and records no transaction.
		Assert.Equal(added > 0, File.ReadAllText(Path.Combine(Harness.Save, "PlayerPrefs.txt")).Contains("PURCHASE_DIAMOND=55"));
		Assert.Equal(added > 0 ? "有償ダイヤが50個増えました。" : null, Msg);
		Assert.Equal(added > 0 ? Id(50) + " 480 JPY" : null, UnityEngine.Analytics.Analytics.LastTransaction);
		Assert.Equal(added > 0 ? "480 JPY" : null, Facebook.Unity.FB.LastPurchase);
		Assert.Equal(added > 0 ? "×55" : "×5", Harness.Get<Text>("DiamondCount").text);
	}

	[Fact] // J5 limit: a button is disabled when bought diamonds + its count exceed 1000
	public void LimitDisablesButtons() {
		// With 990 bought, 990 + 10 = 1000 does not exceed 1000, so that button stays on. 990 + 25
		// = 1015 does exceed it, so that button is off.
		Shop(990);
		Assert.True(On(10));
		Assert.False(On(25));
		Assert.False(On(270));
	}
}
