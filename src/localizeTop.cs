/*
 * Applies localizeText strings to the top screen's popup texts when the scene starts, and resizes
 * three popup images to their sprites' native pixel size.
 */
using UnityEngine;

using UnityEngine.UI;

public class localizeTop : MonoBehaviour {
    public GameObject _diamond_button;
    public Text _PopupUIType1Text3;
    public Text _PopupUIType1Text4;
    public Text _PopupUIType2Text3;
    public Text _PopupUIType2Text4;
    public Text _PopupUIType4Text2;
    public Text _PopupUIType4Text3;
    public Image _PopupDiamodRecoverText;
    public Image _PopupDiamodRecoverSuccessText;
    public Image _PopupHowToPlayText;

    // Use this for initialization
    void Start() {
        // Only langID 1 shifts the diamond button; other values keep its position from the scene.
        if (localizeText.langID == 1) {
            _diamond_button.transform.localPosition = new Vector2(178f, 0);
        }

        _PopupUIType1Text3.text = localizeText.TOP_POPUP_UI_READ_TEXT;
        _PopupUIType1Text4.text = localizeText.TOP_POPUP_UI_TYPE1_TEXT4;

        _PopupUIType2Text3.text = localizeText.TOP_POPUP_UI_READ_TEXT;
        _PopupUIType2Text4.text = localizeText.TOP_POPUP_UI_TYPE2_TEXT4;

        _PopupUIType4Text2.text = localizeText.TOP_POPUP_UI_READ_TEXT;
        _PopupUIType4Text3.text = localizeText.TOP_POPUP_UI_TYPE4_TEXT3;

        // SetNativeSize fits each Image's RectTransform to its current sprite, so a different
        // sprite shows at its own size.
        _PopupDiamodRecoverText.SetNativeSize();
        _PopupDiamodRecoverSuccessText.SetNativeSize();
        _PopupHowToPlayText.SetNativeSize();

    }
}
