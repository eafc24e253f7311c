/*
 * One parsed row of the scene image list; every field starts empty.
 */
using UnityEngine;


public class viewImageListUnit {
	public string actor = string.Empty;
	public string scene = string.Empty;
	public string backImage = string.Empty;
	public string frontImage = string.Empty;

}
