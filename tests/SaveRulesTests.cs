using UnityEngine;
using Xunit;

public class SaveRulesTests {
	const string A = Harness.ActorName, B = "B";

	// Boots again on the same save folder, as a restarted app would.
	static void Reboot() {
		EngineHost.Reset();
		EngineHost.Boot(Scenes.First);
	}

	// A new save is a first play; per-actor values stay apart and survive SAVE(true) and a restart.
	[Fact]
	public void SaveKeptPerActorAcrossReload() {
		Harness.Boot(Scenes.First);
		_Global g = _Global.Instance;
		Assert.True(g._firstPlay);
		g.SET_CAPTER(A, 3); g.SET_CAPTER(B, 7);
		g.SET_KOUKANDO(A, 11);
		g.SET_SELECTED_ITEM(A, 1, 2, 5, 3);
		g.SET_NORMAL_DIAMOND(4);
		g._firstPlay = false;
		g.CURRENT_ACTOR_NAME = A;
		g.SAVE(true);
		Reboot();
		g = _Global.Instance;
		Assert.False(g._firstPlay);
		Assert.Equal(A, g.CURRENT_ACTOR_NAME);
		Assert.Equal(3, g.GET_CAPTER(A));
		Assert.Equal(7, g.GET_CAPTER(B));
		Assert.Equal(11, g.GET_KOUKANDO(A));
		Assert.Equal(0, g.GET_KOUKANDO(B));
		Assert.Equal(4, g.GET_NORMAL_DIAMOND());
		Assert.Equal(3, g.GET_SELECTED_ITEM(A, 1, 2, 5));
		Assert.Equal(0, g.GET_SELECTED_ITEM(A, 1, 2, 6));
		Assert.Equal(0, g.GET_SELECTED_ITEM(B, 1, 2, 5));
		Harness.NoErrors();
	}

	// Answers 1,2,3 are OR-ed as bits 1,2,4 per line; other answers are ignored.
	[Fact]
	public void AnswerMask() {
		Harness.Boot(Scenes.First, Harness.Actor());
		_SenarioPlayer p = _SenarioPlayer.Instance;
		p.initSenarioNumber(A, 1, 1);
		SenarioStepInfo s = p.SENARIO_STEP_INFO();
		p.selectItem(7, 1);
		p.selectItem(7, 3);
		p.selectItem(7, 5);
		p.selectItem(8, 2);
		Assert.Equal(5, _Global.Instance.GET_SELECTED_ITEM(s.actorName, s.capterNumber, s.scriptNumber, 7));
		Assert.Equal(2, _Global.Instance.GET_SELECTED_ITEM(s.actorName, s.capterNumber, s.scriptNumber, 8));
		Assert.True(p.isSelectedItem(7, 1));
		Assert.False(p.isSelectedItem(7, 2));
		Assert.True(p.isSelectedItem(7, 3));
		Assert.False(p.isSelectedItem(7, 5));
		Assert.False(p.isSelectedItem(9, 1));
	}

	const string List = "cafe_list.xlsx_scene.script";

	// First line whose column equals the key; no such line (or column) gives an empty array.
	[Theory]
	[InlineData(0, "蓮", "蓮,章開始時/最終章スタート時")]
	[InlineData(1, "HappyEND", "未選択,HappyEND")]
	[InlineData(1, "HappyEN", "")]
	[InlineData(9, "蓮", "")]
	public void LoadLineWithKey(int column, string key, string want) {
		string[] l = Utility.LOAD_LINE_WITH_KEY(List, column, key);
		Assert.Equal(want, l.Length == 0 ? "" : l[0] + "," + l[1]);
	}

	[Fact]
	public void ListItemAndLoadMissing() {
		string[] l = { "a", "b" };
		Assert.Equal("b", Utility.LIST_ITEM(l, 1));
		Assert.Equal("", Utility.LIST_ITEM(l, 2));
		Assert.Equal("", Utility.LIST_ITEM(l, -1));
		Assert.Equal("", Utility.LOAD("no_such_file"));
		Assert.Empty(Utility.LOAD_LINE("no_such_file", 0));
	}

	// Width 100 at size 20: five full-width or ten half-width characters a line.
	[Theory]
	[InlineData("あいうえおかきくけこさ", "あいうえお\nかきくけこ\nさ")]
	[InlineData("abcdefghijk", "abcdefghij\nk")]
	[InlineData("あいうえお。、かき", "あいうえお。、\nかき")]
	[InlineData("あいうえお」！？か", "あいうえお」！？\nか")]
	[InlineData("あいう\nえおかきくけ", "あいう\nえおかきく\nけ")]
	public void Kinsoku(string text, string want) {
		Assert.Equal(want, KINSOKU.chk(text, Ui.Txt("T", null, "", 100, 20).gameObject));
	}

	// J17: actor row by scene substring, else the unselected row, else an empty unit; "back[R]front".
	[Theory]
	[InlineData("最終章スタート時", "image/bg_cafe", "image/ren_body")]
	[InlineData("章終了時", "image/bg_room", "image/ren_body")]
	[InlineData("プロローグ開始時", "image/bg_cafe", "image/kotone_body")]
	[InlineData("HappyEND", "image/still_ren", "")]
	[InlineData("なし", "", "")]
	public void SceneImage(string scene, string back, string front) {
		viewImageListUnit u = viewImageList.Instance.getSceneImage(A, scene);
		Assert.Equal(back, u.backImage);
		Assert.Equal(front, u.frontImage);
	}
}
