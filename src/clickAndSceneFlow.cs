using UnityEngine;

/// <summary>
/// Any left click or tap switches to the scene named by sceneFlow.
/// </summary>
public class clickAndSceneFlow : MonoBehaviour {
	public string sceneFlow = "title";	
	// Update is called once per frame
	void Update () {
		
		if(Input.GetMouseButtonDown(0)){
			PotalScript.Instance.changeScene(sceneFlow);
		}
	}
}
