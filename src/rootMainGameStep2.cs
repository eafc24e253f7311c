using UnityEngine;

public class rootMainGameStep2 : MonoBehaviour {
    private bool _flg = true;
    /// <summary>
    /// Pending gem spending, read here exactly once before the save.
    /// </summary>
    public static int USE_NORMAL_DIAMOND = 0;
    public static int USE_PURCHASE_DIAMOND = 0;
	private float _timer = 0.0f;

    // Update is called once per frame
    void Update () {
		_timer += Time.deltaTime;
		// Waits just over 1 s before doing anything.
		if (_timer <= 1.0f) {
			return;
		}
        if (_flg) {
            _flg = false;
            PotalScript potalScript = PotalScript.Instance;
            _Global gbl = _Global.Instance;
            _SenarioPlayer player = _SenarioPlayer.Instance;
            SenarioStepInfo info = player.getSenarioStepInfo();
			int saveCapter = gbl.GET_REACH_CAPTER(info.actorName);
            // Progress only moves forward. A new chapter resets the saved script number to 0, and
            // then the higher script number is kept. For example, a save at chapter 2 script 5
            // that enters chapter 3 script 1 becomes 3/1. Replaying an earlier chapter changes nothing.
            if (saveCapter < info.capterNumber) {
                _Global.Instance.SET_REACH_CAPTER(info.actorName, info.capterNumber);
                _Global.Instance.SET_REACH_SCRIPT_NUMBER(info.actorName, 0);
			}
            int saveNum = gbl.GET_REACH_SCRIPT_NUMBER(info.actorName);
            if (saveCapter <= info.capterNumber && saveNum < info.scriptNumber) {
                _Global.Instance.SET_REACH_SCRIPT_NUMBER(info.actorName, info.scriptNumber);
			}
 
			if (0 < USE_NORMAL_DIAMOND) {
				int useCount = USE_NORMAL_DIAMOND;
				// Cleared before the subtraction, so the spend is applied only once.
				USE_NORMAL_DIAMOND = 0;
				int normalDiamond = _Global.Instance.GET_NORMAL_DIAMOND();
				_Global.Instance.SET_NORMAL_DIAMOND(normalDiamond - useCount);
			}
			if (0 < USE_PURCHASE_DIAMOND) {
				int useCount2 = USE_PURCHASE_DIAMOND;
				USE_PURCHASE_DIAMOND = 0;
				int purchaseDiamond = _Global.Instance.GET_PURCHASE_DIAMOND();
				_Global.Instance.SET_PURCHASE_DIAMOND(purchaseDiamond - useCount2);
			}
			// Saves only after both progress and gem changes are set.
			_Global.Instance.SAVE(true);

			string lastScenarioFlg = _SenarioPlayer.Instance.getSenarioFlg();
			if (-1 != lastScenarioFlg.IndexOf("firstScene")) {
				potalScript.changeScene("story");
			} else {
				potalScript.changeScene("MainGame");
			}
        }
	}
}
