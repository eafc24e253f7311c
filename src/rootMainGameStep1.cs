/*
 * On the first Update, changes to MainGameStep2 through loading with a black transition, appending
 * ":loadSenario" to PotalScript's parameter; _flg makes this happen once.
 */
using UnityEngine;

public class rootMainGameStep1 : MonoBehaviour {
    private bool _flg = true;

    // Update is called once per frame
    void Update () {
        PotalScript potalScript = PotalScript.Instance;
        string param = potalScript.getParam();
        if (_flg) {
            _flg = false;
            potalScript.setViaLoading(true);
            potalScript.changeScene("MainGameStep2", Color.black, param + ":loadSenario", false);
        }
    }


}
