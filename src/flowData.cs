/*
 * Carries scene transition values as public fields; the strings default to null and isResult to
 * false.
 */
using UnityEngine;

// 遷移時に渡すシーンのデータ
public class flowData {
	public bool isResult;	// 成果を表示するか
	public string image1;	// 背景
	public string image2;	// 表示する画像
	public string actorName;
	public string bodyText;
	public string faceIcon;
}
