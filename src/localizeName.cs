/*
 * Fills the name entry screen's confirmation label and its two input placeholders with
 * localizeText strings when the scene starts.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Security.Cryptography;

public class localizeName : MonoBehaviour {
    public Text _DecideMessage;
    public Text _placeHolderLast;
    public Text _placeHolderFirst;
    

	// Use this for initialization
	void Start () {
      
        _DecideMessage.text = localizeText.NAME_DEICDE;
       
        _placeHolderLast.text = localizeText.INPUT_NAME_LAST;
        _placeHolderFirst.text = localizeText.INPUT_NAME_FIRST;
      
    }
}
