using System.IO;
using UnityEngine;
using UnityEngine.UI;
using SWorker;
using Xunit;

public class SceneFlowTests {
	// J2: first play goes to name input, a returning player to top with "NO_AD"; the button sound plays.
	[Theory]
	[InlineData(false, "nameInput")]
	[InlineData(true, "top")]
	public void TitleNormalStart(bool played, string next) {
		Harness.Boot("title", played ? new[] { "i:firstPlay=0" } : new string[0]);
		EngineHost.Run(0.1f);
		Harness.Tap("normalStart");
		Assert.Contains("button", EngineHost.PlayedClips);
		Harness.RunUntilScene(next);
		Assert.Equal(played, PotalScript.Instance.getParam().Contains("NO_AD"));
		Harness.NoErrors();
	}

	// J11: the back key opens the app-end popup; No closes it and play goes on, Yes quits.
	[Fact]
	public void BackKeyAppEndPopup() {
		Harness.Boot("title");
		EngineHost.Run(0.1f);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(0.1f);
		Assert.True(Harness.IsOpen("__AppEndPopup"));
		Assert.Equal(localizeText.END_MESSAGE, Harness.Find("__AppEndPopup").transform.Find("Text").GetComponent<Text>().text);
		Harness.Tap("ButtonNo");
		Assert.False(Harness.IsOpen("__AppEndPopup"));
		Assert.False(EngineHost.QuitRequested);
		Harness.Tap("normalStart");
		Harness.RunUntilScene("nameInput");
		EngineHost.Run(0.1f);
		EngineHost.PressKey(KeyCode.Escape);
		EngineHost.Run(0.1f);
		Harness.Tap("ButtonYes");
		Assert.True(EngineHost.QuitRequested);
		Harness.NoErrors();
	}

	// J12: the localize components fill their scene's texts (other language: box size, button place).
	[Fact]
	public void LocalizeTexts() {
		localizeText.langID = 1;
		try {
			Harness.Boot("nameInput");
			EngineHost.Run(0.1f);
			Assert.Equal(localizeText.NAME_DEICDE, Harness.Get<Text>("DecideMessage").text);
			Assert.Equal(localizeText.INPUT_NAME_LAST, Harness.Get<Text>("PlaceholderLast").text);
			Assert.Equal(localizeText.INPUT_NAME_FIRST, Harness.Get<Text>("PlaceholderFirst").text);
			Harness.Boot("top", Harness.Actor());
			EngineHost.Run(0.1f);
			localizeTop t = Object.FindObjectOfType<localizeTop>();
			Assert.Equal(localizeText.TOP_POPUP_UI_TYPE1_TEXT4, t._PopupUIType1Text4.text);
			Assert.Equal(localizeText.TOP_POPUP_UI_TYPE2_TEXT4, t._PopupUIType2Text4.text);
			Assert.Equal(localizeText.TOP_POPUP_UI_TYPE4_TEXT3, t._PopupUIType4Text3.text);
			Assert.Equal(localizeText.TOP_POPUP_UI_READ_TEXT, t._PopupUIType4Text2.text);
			Assert.Equal(new Vector3(178, 0, 0), t._diamond_button.transform.localPosition);
			localizeSetting s = Object.FindObjectOfType<localizeSetting>();
			if (s != null) {
				Assert.Equal(localizeText.BGM_ON_OFF, s._bgmText.text);
				Assert.Equal(localizeText.SETTING_NAME_TITLE, s._SettingNameTitle.text);
				Assert.Equal(localizeText.INPUT_NAME_LAST, s._placeHolderLast.text);
			}
			Harness.Boot("MainGame", Harness.Actor());
			EngineHost.Run(0.1f);
			Assert.Equal(new Vector2(950, 180), ((RectTransform)Harness.Find("TestTextBox").transform).sizeDelta);
		} finally {
			localizeText.langID = 0;
		}
		Harness.NoErrors();
	}

	// J13: a click leaves a picture scene; each scene's mark hands its panels to the portal.
	[Fact]
	public void ClickAndSceneFlow() {
		Harness.Boot("list", Harness.Actor());
		EngineHost.Run(0.5f);
		Assert.Equal("list", Harness.Scene);
		EngineHost.Click();
		Harness.RunUntilScene("top");
		EngineHost.Run(0.1f);
		POTAL_MARK_SCRIPT m = Object.FindObjectOfType<POTAL_MARK_SCRIPT>();
		Assert.NotNull(PotalScript.Instance._fadePanel);
		Assert.Same(m._fadePanel, PotalScript.Instance._fadePanel);
		Assert.Same(m._AppEndPopup, PotalScript.Instance._AppEndPopup);
		Harness.NoErrors();
	}

	// J13: name input's "running" goes to MainGameStep1, through loading to Step2 and the prologue.
	[Fact]
	public void GotoNextScene() {
		Harness.Boot("nameInput");
		EngineHost.Run(0.1f);
		Harness.Tap("running");
		Harness.RunUntilScene("MainGameStep1");
		Harness.RunUntilScene("MainGameStep2");
		Harness.RunUntilScene("story");
		Harness.NoErrors();
	}

	// J14: the native memory warning reaches the controller by SendMessage.
	[Fact]
	public void MemoryWarning() {
		Harness.Boot(Scenes.First);
		Harness.Find("GameController").SendMessage("MemoryWarning", "x");
		Assert.Contains(EngineHost.Log, l => l.Contains("Unity:MemoryWarning;"));
		Harness.NoErrors();
	}

	// J15: the flag is set by a rendered frame; the share waits for it, then shoots and posts.
	[Theory]
	[InlineData(false, SocialWorkerResult.Success)]
	[InlineData(true, SocialWorkerResult.Cancel)]
	public void ShareAfterPostRender(bool cancel, SocialWorkerResult want) {
		Harness.Boot("title");
		SocialWorker.HostCancel = cancel;
		chkOnPostRender chk = Object.FindObjectOfType<chkOnPostRender>();
		Assert.False(chk.getOnPostRenderFlg());
		EngineHost.Tick();
		Assert.True(chk.getOnPostRenderFlg());
		chk.resetOnPostRenderFlg();
		Assert.False(chk.getOnPostRenderFlg());
		SocialWorkerResult? got = null;
		PotalScript.Instance.shareWithScreenShot("Twitter", "share text", "", "", r => got = r);
		Assert.Null(got);
		Assert.False(File.Exists(Path.Combine(Harness.Save, "screenshot.png")));
		EngineHost.Run(0.2f);
		Assert.Equal(want, got);
		Assert.True(File.Exists(Path.Combine(Harness.Save, "screenshot.png")));
		string posts = Path.Combine(Harness.Save, "social_posts.txt");
		Assert.Equal(!cancel, File.Exists(posts) && File.ReadAllText(posts).Contains("share text"));
		Harness.NoErrors();
	}
}
