/*
 * Calling running() hands sceneFlow to PotalScript.Instance.changeScene.
 */
using UnityEngine;

public class gotoNextScene : MonoBehaviour {
	public string sceneFlow = "title";
	
	
	public void running() {
		PotalScript.Instance.changeScene(sceneFlow);
	}
	
	
	
}
