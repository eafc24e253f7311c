/*
 * Wraps text to a Text object's width by inserting newlines, estimating each character's width
 * from the font size. A character in NOT_HEAD is never moved to a new line, so it overhangs the
 * edge instead.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 禁則処理つきの改行。Text の幅と文字サイズから行を折り、行頭に来てはいけない文字は前の行の末尾にぶら下げる。
/// </summary>
public static class KINSOKU {

	//	行頭禁止 (閉じ括弧・句読点・小書きかな)
	const string NOT_HEAD = "。、」）！？』】〉》…ー，．!?,.ぁぃぅぇぉっゃゅょァィゥェォッャュョ";

	public static string chk(string text, GameObject textObject)
	{
		if( string.IsNullOrEmpty(text) ){ return string.Empty; }
		int fontSize = textObject.GetComponent<Text>().fontSize;
		float width = (textObject.transform as RectTransform).sizeDelta.x;
		//	幅が決まらないなら折らない
		if( fontSize <= 0 || width <= 0 ){ return text; }

		var sb = new StringBuilder();
		float lineWidth = 0;
		foreach( char c in text ){
			if( '\n' == c ){
				sb.Append(c);
				lineWidth = 0;
				continue;
			}
			//	半角は全角の半分の幅
			float w = (c < 0x80 || ('\uFF61' <= c && c <= '\uFF9F')) ? fontSize * 0.5f : fontSize;
			// Example with fontSize 30 and width 100: three full-width characters reach 90, and a
			// fourth would make 120, so a newline goes before it unless it is 。.
			if( 0 < lineWidth && width < lineWidth + w && NOT_HEAD.IndexOf(c) < 0 ){
				sb.Append('\n');
				lineWidth = 0;
			}
			sb.Append(c);
			lineWidth += w;
		}
		return sb.ToString();
	}
}
