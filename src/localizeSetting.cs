/*
 * Fills the settings screen's BGM label, name title and two name input placeholders with
 * localizeText strings when the scene starts.
 */
using UnityEngine;
using UnityEngine.UI;

public class localizeSetting : MonoBehaviour {
    public Text _bgmText;
    public Text _SettingNameTitle;
    public Text _placeHolderLast;
    public Text _placeHolderFirst;

    // Use this for initialization
    void Start () {
        _bgmText.text = localizeText.BGM_ON_OFF;
        _SettingNameTitle.text = localizeText.SETTING_NAME_TITLE;

        _placeHolderLast.text = localizeText.INPUT_NAME_LAST;
        _placeHolderFirst.text = localizeText.INPUT_NAME_FIRST;

    }
}
