/*
 * Loads the scene image list file once, on first use, and looks up background and foreground
 * images by actor and scene text. When no row matches, it falls back to rows for the no-selection
 * actor.
 */
using UnityEngine;
using System.Collections.Generic;


public class viewImageList {

	static viewImageList instance;
	List<viewImageListUnit> _list = new List<viewImageListUnit>();
	
	
	viewImageList() {
		
		string content = Utility.LOAD(localizeText.FILENAME_image_list);
		string [] lineArray = content.Split('\n');
		foreach (string oneLine in lineArray) {
			string[] columnArray = oneLine.Split(',');
			// Rows need at least six columns; shorter rows are skipped.
			if(columnArray.Length<=5){
				continue;
			}
			viewImageListUnit unit = new viewImageListUnit();
			unit.actor = columnArray[0];
			unit.scene = columnArray[1];
			// Column 3 may hold two names joined by [R]: bg01[R]img02 gives back bg01 and front
			// img02. Without [R], the whole column becomes the back image.
			string[] bf_split = columnArray[3].Replace("[R]", "\n").Split('\n');
			if (2 <= bf_split.Length) {
				unit.backImage = bf_split[0];
				unit.frontImage = bf_split[1];
			} else {
				unit.backImage = columnArray[3];
				unit.frontImage = string.Empty;
			}
			_list.Add(unit);
		}
		
	}
	
	public static viewImageList Instance {
		get {

			if (instance == null) {
				instance = new viewImageList();
			}
			return instance;
		}
	}

	/// <summary>
	/// Scene text matches by substring and the first matching row wins; if neither actor matches,
	/// an empty unit is returned.
	/// </summary>
	public viewImageListUnit getSceneImage(string actor, string scene) {
		
		foreach(viewImageListUnit tmp in _list){
			if(!tmp.actor.Equals(actor)){
				continue;
			}
			if(tmp.scene.IndexOf(scene)==-1){
				continue;
			}
			return tmp;
		}

		// 該当ナシなら、未選択を探しに行く
		{
			actor = localizeText.VIEWIMAGELIST_NO_SELECT;
			foreach(viewImageListUnit tmp in _list){
				if(!tmp.actor.Equals(actor)){
					continue;
				}
				if(tmp.scene.IndexOf(scene)==-1){
					continue;
				}
				return tmp;
			}
		}

		return new viewImageListUnit();
	}
}
