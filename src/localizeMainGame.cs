using UnityEngine;

public class localizeMainGame : MonoBehaviour {
    public GameObject _testTextBox;
    // Start is called before the first frame update
    void Start() {
        // Any language other than ID 0 resizes the test text box to 950 by 180.
        if (localizeText.langID != 0) {
            RectTransform rect = _testTextBox.GetComponent<RectTransform>();
            rect.sizeDelta = new Vector2(950, 180);
        }
    }
}
