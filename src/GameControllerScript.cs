/*
 * Logs a memory warning, unloads unreferenced assets and forces a garbage collection.
 */
using UnityEngine;
using System;

public class GameControllerScript : MonoBehaviour {
	//<-- メモリ警告が来たら呼ばれる
	void MemoryWarning(string msg)
	{
		Utility.LOG("Unity:MemoryWarning;"+localizeText.GameName);

		//キャッシュを破棄
		 Resources.UnloadUnusedAssets();
		 GC.Collect();
	}
	//-->
}
