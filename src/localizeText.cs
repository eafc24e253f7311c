/*
 * Holds the game's display strings, layout numbers and data file names as public static fields
 * that other classes read directly. These include the capter title templates filled by
 * _SenarioPlayer and the file names passed to Utility.LOAD. None are readonly, so any of them can
 * be reassigned at runtime.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Security.Cryptography;

public class localizeText {

	
	
	// システムメッセージ系
	
	public static string GameName = "Otome";
	/// <summary>
	/// Read by localizeMainGame, which enlarges its text box for any value other than 0, and by
	/// localizeTop, which moves the diamond button only for 1.
	/// </summary>
	public static int langID = 0;

	/// <summary>
	/// _ADspotID.storeURL appends this once during its own static initialization, so later changes
	/// here do not reach that URL.
	/// </summary>
	public static string BUNDLE_ID = "com.qualerex.cafe";
	public static int KOUKANDO_Threshold = 15;
    public static string TOP_POPUP_UI_READ_TEXT = "から読むことができます。";
    public static string TOP_POPUP_UI_TYPE1_TEXT4 = "毎日ダイヤを１つ消費しますが、よろしいですか？";
    public static string TOP_POPUP_UI_TYPE2_TEXT4 = "有償ダイヤを１つ消費しますが、よろしいですか？";
    public static string TOP_POPUP_UI_TYPE4_TEXT3 = "よろしいですか？(ダイヤは消費しません)";
    public static string VIEWIMAGELIST_NO_SELECT = "未選択";

    public static string VIEWIMAGELIST_SCENE_START = "章開始時";
    public static string VIEWIMAGELIST_SCENE_END = "章終了時";
    public static string VIEWIMAGELIST_PROLOGUE_START = "プロローグ開始時";
    public static string VIEWIMAGELIST_HAPPYEND = "HappyEND";
    public static string VIEWIMAGELIST_DIAMOND_CURE = "ダイヤ回復";
    public static string VIEWIMAGELIST_LAST_SCENE = "最終章スタート時";

    public static string BGM_ON_OFF = "BGMのON・OFF設定をします。";

    public static string NAME_DEICDE = "名前を決定しました！";

    public static string SETTING_NAME_TITLE = "ゲーム中で呼ばれるあなたの名前です。";


    public static string[] error = {
		"苗字が入力されていません。",
		"名前が入力されていません。",
		"姓・名は合わせて10文字までです。",
		"名前に記号を含むことはできません。"
	};
	/// <summary>
	/// Composite format string that pads three numbers to two digits each, so 1, 5 and 9 give
	/// 01:05:09 after the leading text.
	/// </summary>
	public static string[] text = {
		"あと{0:D2}:{1:D2}:{2:D2}",
	};
	
	/// <summary>
	/// Loaded by the viewImageList constructor.
	/// </summary>
	public static string FILENAME_image_list = "cafe_list.xlsx_scene.script";
    public static string FILENAME_xlsx_chara = "cafe_textlist.xlsx_chara.script";
    public static string FILENAME_xlsx_clear_share = "cafe_textlist.xlsx_clear_share.script";
    public static string FILENAME_xlsx_heroine_name = "cafe_textlist.xlsx_heroine_name.script";
    public static string FILENAME_xlsx_lucky_share = "cafe_textlist.xlsx_lucky_share.script";
    public static string FILENAME_xlsx_push = "cafe_textlist.xlsx_push.script";
    /// <summary>
    /// Loaded by _SenarioPlayer.getSubtitle; each line holds the actor, capter number and subtitle,
    /// separated by commas.
    /// </summary>
    public static string FILENAME_xlsx_subtitle = "cafe_textlist.xlsx_subtitle.script";
    public static string FILENAME_xlsx_top = "cafe_textlist.xlsx_top.script";
    public static string FILENAME_xlsx_review = "textlist.xlsx_review.script";
    public static string FILENAME_xlsx_shop = "textlist.xlsx_shop.script";
    public static string FILENAME_xlsx_story_end = "textlist.xlsx_story_end.script";

    

	public static string DEF_PATH = "JAPANESE/"; 
	public static string KOTONE_NAME = "琴音";
	public static string DIAMOND = "ダイヤ";
	public static string MONEY = "￥";
	
	public static string RECOMMEND = "オススメ";
	
	public static string KOI_START = "彼との恋をはじめます。よろしいですか？";

	public static string DL_CHECK = "アプリダウンロード中にエラーが発生しました。\n再度ダウンロードを行ってください。";
	public static string DL_BUTTON_TEXT = "ダウンロード";
	public static string STORAGE_ERROR = "空き容量が不足しています。";
	public static string DOWNLOAD_ERROR = "ダウンロードに失敗しました。\n通信環境の良いところで再度お試しください。";
	
	
	public static string MAILFORM_TITLE = "メールにてお問い合わせ";
	public static string OTOIAWASE = "【イケメンカフェ】お問い合わせ";
	public static string TANMATUJOHO = "端末情報";
	
	public static string PURCAHSE_MESSAGE = "有償ダイヤが[N]個増えました。";
	public static string PURCAHSE_ERROR_MESSAGE = "ダイヤの購入に失敗しました。";
	public static string PURCAHSE_CANCEL_MESSAGE = "ダイヤの購入をキャンセルしました。";
	public static string INSENTIVE_MESSAGE = "毎日ダイヤが[N]個増えました。";
	public static string INSENTIVE_ERROR = "動画の読込が正しく完了できませんでした。";

	public static string SNS_CANCEL = "送信をキャンセルしました。";
	public static string ERROR_SHARE = "[N]が見つかりませんでした。";

	public static string MAIL_SEND_SUCCESS = "お問い合わせ内容の確認はメールボックスより行ってください。";
	public static string MAIL_SEND_FAILED = "送信に失敗しました。";

	public static string INPUT_NAME_FIRST = "名を入力";
	public static string INPUT_NAME_LAST = "姓を入力";
	
	
	public static string lang = "JAPANESE";
	public static string assetBundleName = "japanese";
	
	public static int mainGameMessageFontSize = 34;
	public static float mainGameMessageSpeed = 30.0f;
	public static int nameLimit = 10;
	
	
	
	public static string PROLOGUE_TEXT = "プロローグ";
	/// <summary>
	/// Static field initializers run in textual order, so SUBTITLE must stay above CAPTER_TEXT. If
	/// moved below, it would still be null when CAPTER_TEXT is built and the subtitle marker would
	/// be missing.
	/// </summary>
	public static string SUBTITLE = "「[サブタイトル]」";
	/// <summary>
	/// Used from capterNumber 10 upward; getSenarioInfo puts the actor in [N1] and scriptNumber + 1
	/// in [N2].
	/// </summary>
	public static string LASTCAPTER_TEXT = "[N1]編\u3000最終章\n\n第[N2]話";
	/// <summary>
	/// getSenarioInfo puts the actor in [N1], capterNumber in [N2] and scriptNumber + 1 in [N3],
	/// and replaces the marker taken from SUBTITLE with getSubtitle's result.
	/// </summary>
	public static string CAPTER_TEXT = "[N1]編\u3000第[N2]章 \n\n" + SUBTITLE + "\u3000第[N3]話";
	public static string END_MESSAGE = "アプリを終了します";


}
