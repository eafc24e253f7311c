/*
 * Plays one scenario script at a time, driven by text playlists. initSenarioNumber or
 * initForceSenarioNumber set the actor, capterNumber and scriptNumber in _currentStepInfo.
 * senarioStart resolves those through the playlist files and parses the script into ScriptUnit
 * objects. The caller then alternates runningScript and senarioStep until isEnd, and senarioEnd
 * writes progress back to _Global. As playback moves, image and sound names in a window around the
 * current step are handed to _MyCache for preloading.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class _SenarioPlayer : MonoBehaviour {
	private static _SenarioPlayer _instance;
	/// <summary>
	/// Result of the playlist lookup in getScriptResouceFileName: the script file to parse, plus
	/// the capter flag and per-script flag that senarioStart inspects.
	/// </summary>
	private class CapterData {
		public string resourceFileName;
		public string scriptFileName;
		public string capterFlg;
		public string scriptFlg;
	}

	/// <summary>
	/// Lazily creates a GameObject carrying this component the first time it is read, and keeps
	/// that GameObject alive across scene loads.
	/// </summary>
	public static _SenarioPlayer Instance {
		get {
			if (null == _instance) {
				GameObject go = new GameObject("SenarioLoader");
				_SenarioPlayer sl = go.AddComponent<_SenarioPlayer>();
				DontDestroyOnLoad(go);
				_instance = sl;
			}
			return _instance;
		}
	}
	void Awake() {
		DontDestroyOnLoad (this);
	}

	int _currentScriptStep;
	int _currentScriptKoukando;
	bool senarioEndFlg;
	ScriptUnit _currentUnit = null;
	ScriptUnit _lastUnit = null;
	ScriptUnit [] _script = null;
	bool _isLoading;
	/// <summary>
	/// runningScript only advances while this differs from _currentScriptStep, so -1 makes the
	/// first call process step 0.
	/// </summary>
	int	_lastStep =-1;
	SenarioStepInfo _currentStepInfo = new SenarioStepInfo();

	/// <summary>
	/// Per-actor state handed to the current unit's update on every runningScript call;
	/// senarioStart clears it.
	/// </summary>
	Dictionary<string, ActorData> _actorBuf = new Dictionary<string, ActorData>();
	
	public int KOUKANDO() {
		return _currentScriptKoukando;
	}
	public SenarioStepInfo SENARIO_STEP_INFO() {
		return _currentStepInfo;
	}
	public void DEBUG_SET(string actor, int koukando) {
	}

	/// <summary>
	/// Moves the step past any script shorter than 1000 units, so the next runningScript clears
	/// _script and isEnd reports true.
	/// </summary>
	public void DebugEndScript() {
		_currentScriptStep = 999;
	}
	
	public ScriptUnit[] getScript() {
		return _script;
	}


	/// <summary>
	/// Falls back in two stages when the requested entry has no playlist row. First it tries script
	/// 0 of the next capter, then it resets to the prologue state (empty actor, 0, 0). Example:
	/// capter 2, script 7, where capter 2 lists only seven scripts, moves to capter 3, script 0 if
	/// capter 3 exists.
	/// </summary>
	public void initSenarioNumber(string actorName, int capterNumber, int scriptNumber) {
		_currentStepInfo.actorName = actorName;
		_currentStepInfo.capterNumber = capterNumber;
		_currentStepInfo.scriptNumber = scriptNumber;
		if (getScriptResouceFileName()!=null) {
			return;
		}

		_currentStepInfo.scriptNumber = 0;
		_currentStepInfo.capterNumber ++;

		if (getScriptResouceFileName()!=null) {
			return;
		}

		_currentStepInfo.actorName = string.Empty;
		_currentStepInfo.scriptNumber = 0;
		_currentStepInfo.capterNumber = 0;
	}
	
	/// <summary>
	/// Reads one key=value string such as forceSenario=Name,3,1. When the key is forceSenario and
	/// there are at least three comma fields, it sets actor Name, capterNumber 3, scriptNumber 1
	/// and resets the KOUKANDO value to 0. Numbers that fail to parse become 0, and a string
	/// without '=' changes nothing.
	/// </summary>
	public void initForceSenarioNumber(string forceSenario) {
		
		if(forceSenario.Length<=0){
			return;
		}
		
		// Every path through the body ends in break, so this acts as a single guarded check.
		while(forceSenario.IndexOf('=')!=-1){
			
			string [] eqSpritArray = forceSenario.Split('=');
			if(eqSpritArray.Length<2){
				break;
			}
			if(eqSpritArray[0].Equals("forceSenario")){
				string [] commaSpritArray = eqSpritArray[1].Split(',');
				if(commaSpritArray.Length<3){
					break;
				}
				string actorName = commaSpritArray[0];
				int capterNumber, scriptNumber;
				int.TryParse(commaSpritArray[1], out capterNumber);
				int.TryParse(commaSpritArray[2], out scriptNumber);
				
				_currentStepInfo.actorName = actorName;
				_currentStepInfo.capterNumber = capterNumber;
				_currentStepInfo.scriptNumber = scriptNumber;

				_currentScriptKoukando = 0;
			}


			break;
		}										

	}
	
	
	public SenarioStepInfo getSenarioStepInfo() {
		return _currentStepInfo;
	}
	
	
	/// <summary>
	/// Builds the title for the current step from localizeText templates, showing scriptNumber + 1.
	/// An empty actor name or a capterNumber of 0 gives the prologue label.
	/// </summary>
	public string getSenarioInfo() {
		SenarioStepInfo senarioStepInfo = _currentStepInfo;
		
		if(senarioStepInfo.actorName.Length<=0 || ((senarioStepInfo.capterNumber==0 && senarioStepInfo.capterNumber==0))){
			return  localizeText.PROLOGUE_TEXT;
		}
		
		// From capterNumber 10 upward the final-capter template is used, which has no capter slot:
		// actor X at capter 12, script 2 shows X and 3.
		if(10<=senarioStepInfo.capterNumber){
			string getBackString = localizeText.LASTCAPTER_TEXT;
			getBackString = getBackString.Replace("[N1]", senarioStepInfo.actorName);
			getBackString = getBackString.Replace("[N2]", (senarioStepInfo.scriptNumber+1).ToString() );
			getBackString = getBackString.Replace("[サブタイトル]", getSubtitle());
			return  getBackString;
		}
		
		// Example: actor X, capter 3, script 0 fills [N1]=X, [N2]=3, [N3]=1, and the subtitle slot
		// from getSubtitle.
		string str = localizeText.CAPTER_TEXT;
		str = str.Replace("[N1]", senarioStepInfo.actorName);
		str = str.Replace("[N2]", senarioStepInfo.capterNumber.ToString() );
		str = str.Replace("[N3]", (senarioStepInfo.scriptNumber+1).ToString() );
		str = str.Replace("[サブタイトル]", getSubtitle());
		return str;
	}
	
	
	/// <summary>
	/// Scans the subtitle file and returns column 2 of the first row whose column 0 contains the
	/// actor name and whose column 1 equals capterNumber as text. It returns empty when nothing
	/// matches, or at capter 0, script 0.
	/// </summary>
	public string getSubtitle() {
		
		SenarioStepInfo senarioStepInfo = _currentStepInfo;
		
		if(senarioStepInfo.actorName.Length<=0 || ((senarioStepInfo.capterNumber==0 && senarioStepInfo.scriptNumber==0))){
			return string.Empty;
		}
		
		
		string str =Utility.LOAD(localizeText.FILENAME_xlsx_subtitle);
		string [] lineArrays = str.Split('\n');
		
		
		foreach(string oneLine in lineArrays){
			// [R] is turned into a newline before the comma split, so subtitle text can carry line
			// breaks.
			string[] columnArray = oneLine.Replace("[R]", "\n").Split(',');
			
			string getActorName = Utility.LIST_ITEM(columnArray, 0);
			string getCaptarNumber = Utility.LIST_ITEM(columnArray, 1);
			string getSubtitle = Utility.LIST_ITEM(columnArray, 2);
			
			// Column 0 only has to contain the actor name, not equal it, so row order decides
			// between overlapping names.
			if(getActorName.IndexOf(senarioStepInfo.actorName)==-1){
				continue;
			}
			
			
			if(!getCaptarNumber.Equals(senarioStepInfo.capterNumber.ToString()) ){
				continue;
			}
			return getSubtitle;
		}
		
		return string.Empty;
	}


	/// <summary>
	/// Gives capterFlg:scriptFlg for the current step, the same string senarioStart checks for
	/// ending markers, or empty when the lookup fails.
	/// </summary>
	public string getSenarioFlg() {
		CapterData d = this.getScriptResouceFileName();
		if (d == null) return string.Empty;
		return d.capterFlg + ":" + d.scriptFlg;
	}

	/// <summary>
	/// Resets playback state and loads the current step's script. If the playlist lookup fails it
	/// returns with _script null, so isEnd is true at once.
	/// </summary>
	public void senarioStart() {
		_currentScriptStep = 0;
		_lastStep = -1;
		_actorBuf.Clear();
		_lastUnit = null;
		_currentUnit = null;

		_script = null;

		SenarioStepInfo step = _currentStepInfo;
		// The running KOUKANDO value starts from the stored one for this actor; jumps add to it
		// and senarioEnd saves it.
		_currentScriptKoukando = _Global.Instance.GET_KOUKANDO(step.actorName);

		CapterData capterResouceData = this.getScriptResouceFileName();
		if (capterResouceData == null) {
			return;
		}

		this.senarioEndFlg = false;
		string tmpFlg = capterResouceData.capterFlg + ":" + capterResouceData.scriptFlg;
		// A combined flag holding finalScene together with happyEnd or normalEnd sets
		// senarioEndFlg, which makes senarioEnd skip saving progress.
		if (tmpFlg.IndexOf("finalScene") != -1) {
			if (tmpFlg.IndexOf ("happyEnd") != -1 ||
				tmpFlg.IndexOf ("normalEnd") != -1) {
				senarioEndFlg = true;
			}
		}

		// StartCoroutine runs loadScript up to its first yield right away, so _script is filled
		// and _isLoading cleared before this call returns. The preload pass waits for the end of
		// the frame.
		_isLoading = true;
		StartCoroutine( loadScript(capterResouceData.resourceFileName, capterResouceData.scriptFileName) );

	}

	public bool isLoading() {
		return _isLoading;
	}

	string _lastBackgournd = string.Empty;

	/// <summary>
	/// Handed to each ScriptUnit as its jump handler. It moves to the first unit whose _lineNumber
	/// equals jumpTo and adds koukandoPlus to the running KOUKANDO value. If no unit has that line
	/// number, the step stays put but the addition still happens.
	/// </summary>
	void jumpCallback(int jumpTo, int koukandoPlus) {
		for (int n = 0; n < _script.Length; ++n) {
			if (_script[n]._lineNumber == jumpTo) {
				_currentScriptStep = n;
				break;
			}
		}
		_currentScriptKoukando += koukandoPlus;
	}

	/// <summary>
	/// Collects the units for the current step, following jumps, and applies them to the scene.
	/// Repeated calls without senarioStep in between collect nothing new, since the loop needs
	/// _lastStep to differ from _currentScriptStep.
	/// </summary>
	public List<ScriptUnit>	runningScript(ref GameObject canvasSelect, GameObject bodyTextGameObject) {
		List<ScriptUnit> unitList = new List<ScriptUnit>();
		ScriptUnit candidate = null;

		while (this._lastStep != this._currentScriptStep) {
			_lastStep = _currentScriptStep;
			// Running past the last unit marks the end by clearing _script, and returns before any
			// collected unit is applied to the scene.
			if (_script.Length <= _currentScriptStep) {
				_script = null;
				return unitList;
			}
			
			candidate = _script[_currentScriptStep];
			
			unitList.Add (candidate);
			if (candidate.jumpTo != 0) {
				jumpCallback(candidate.jumpTo, 0);
			} else {
				break;
			}
		}
		
		// Remembers the last non-empty background among the collected units, so checkTexture keeps
		// it in the preload set.
		foreach (ScriptUnit tmp in unitList) {
			if (0 < tmp._bg.Length) {
				_lastBackgournd = tmp._bg;
			}
		}

		
		// candidate stays null when nothing new was collected, so the unit history, sound stop and
		// preload only run on a real step change.
		if (candidate != null) {
			_lastUnit = _currentUnit;
			_currentUnit = candidate;

			string tag = "scriptSE";
			CommonSoundPlayer.Instance.stopSE(tag);


			// Preloads from five units back to fifteen ahead. At step 3 the start of -2 is clamped
			// to 0, so units 0 to 17 are covered.
			checkTexture(_currentScriptStep - 5, _currentScriptStep + 15);
		}

		// Each collected unit gets jumpCallback, so its choices can move the step and change the
		// KOUKANDO value; _lastUnit is the unit shown before this step.
		foreach (ScriptUnit tmp in unitList) {
			tmp.setCurrentScene(canvasSelect, bodyTextGameObject, this.jumpCallback, _lastUnit);
		}
		if (_currentUnit != null) {
			_currentUnit.update(_actorBuf);
		}
		return unitList;
	}



	public void senarioStep() {
		++_currentScriptStep;
	}

	/// <summary>
	/// True both before a script is loaded and after playback has run past its last unit.
	/// </summary>
	public bool isEnd() {
		return (_script == null);
	}
	/// <summary>
	/// Stores the capter, the next script number (scriptNumber + 1) and the running KOUKANDO value
	/// for the actor in _Global, unless senarioStart marked this script as an ending.
	/// </summary>
	public void senarioEnd() {
		if (senarioEndFlg) {
			return ;
		}
		_Global glb = _Global.Instance;
		SenarioStepInfo step = _currentStepInfo;
		glb.SET_CAPTER(step.actorName, step.capterNumber);
		glb.SET_SCRIPT_NUMBER(step.actorName, step.scriptNumber + 1);
		glb.SET_KOUKANDO(step.actorName, _currentScriptKoukando);

	}
	
	/// <summary>
	/// Resolves the current step through three text files. The actor's row in playlist/topLevel
	/// names a capter list under playlist/. The row there whose column 0 parses to capterNumber
	/// gives the script list file and capter flag. Line scriptNumber of that file then gives the
	/// resource file, script file and script flag. A missing file, row or column returns null, and
	/// an empty actor name is looked up as prologue at 0, 0.
	/// </summary>
	private CapterData getScriptResouceFileName() {
		
		SenarioStepInfo senarioStepInfo = _currentStepInfo;
		if (senarioStepInfo.actorName.Length<=0) {
			senarioStepInfo.actorName = "prologue";
			senarioStepInfo.capterNumber = 0;
			senarioStepInfo.scriptNumber = 0;
		}
		
		string [] topStepInfo =  Utility.LOAD_LINE_WITH_KEY("playlist/topLevel", 0,senarioStepInfo.actorName);
		
		string listText = Utility.LIST_ITEM(topStepInfo, 1);
		if(listText.Length<=0){
			return null;
		}

		string capterList = Utility.LOAD("playlist/"+listText);
		if(capterList.Length<=0){
			return null;
		}


		
		string [] lineArrays = capterList.Split('\n');
		string scriptFileName = string.Empty;
		string capterFlg = string.Empty;
		
		// Rows with fewer than three columns are skipped and the first match wins; a column 0 that
		// fails to parse counts as capter 0.
		foreach(string lineText in lineArrays){
			string[] columnArray = lineText.Split(',');
			if(columnArray.Length<3){
				continue;
			}
			
			int capterNumber = 0;
			int.TryParse(columnArray[0], out capterNumber);
			if(capterNumber ==  senarioStepInfo.capterNumber){
				scriptFileName = columnArray[1];
				capterFlg = columnArray[2];
				break;
			}
		}

		if(scriptFileName.Length<=0){
			return null;
		}


		string scriptContent = Utility.LOAD(scriptFileName);
		string [] scriptLineArrays = scriptContent.Split('\n');
		
		// scriptNumber indexes lines of the script list directly, so it must lie between 0 and the
		// line count minus one.
		if(senarioStepInfo.scriptNumber<0){
			return null;
		}else if(scriptLineArrays.Length <= senarioStepInfo.scriptNumber){
			return null;
		}
		
		string scriptFileInfo = scriptLineArrays[senarioStepInfo.scriptNumber];
		string [] scriptInfoColumnArray = scriptFileInfo.Split(',');
		if(scriptInfoColumnArray.Length<3){
			return null;
		}
		
		
		CapterData d = new CapterData();
		d.resourceFileName = scriptInfoColumnArray[0];
		d.scriptFileName = scriptInfoColumnArray[1];
		d.capterFlg = capterFlg;
		d.scriptFlg = scriptInfoColumnArray[2];		
		return d;

	}
	
	
	/// <summary>
	/// Parses each line of the trimmed script file into a ScriptUnit; the trim keeps a trailing
	/// newline from adding an empty last unit. After the frame ends it resets the remembered
	/// background and preloads units 0 to 14.
	/// </summary>
	private IEnumerator loadScript( string resourceName, string scriptName){
		{
			string scriptContent = Utility.LOAD(scriptName).Trim();
			string[] scriptLineArrays = scriptContent.Split('\n');
			ScriptUnit [] loadScript = new ScriptUnit[scriptLineArrays.Length];
			for (int n = 0; n < scriptLineArrays.Length; ++n) {
				loadScript[n] = new ScriptUnit( scriptLineArrays[n] );
			}

			_script = loadScript;

		}
		


		_isLoading = false;

		yield return new WaitForEndOfFrame();

		_lastBackgournd = string.Empty;

		imgList.Clear();
		soundList.Clear();
		this.checkTexture(0, 15);

		yield return new WaitForEndOfFrame();
	}
			

	HashSet<string> imgList = new HashSet<string>();
	HashSet<string> soundList = new HashSet<string>();

	/// <summary>
	/// Rebuilds the preload sets from startStep up to endStep - 1, capped at the script length, and
	/// always keeps the last background. It then passes both sets to _MyCache.done, registers each
	/// sound and queues each image for asynchronous loading. HashSet drops names that several units
	/// share.
	/// </summary>
	void checkTexture(int startStep, int endStep) {
		if (startStep < 0) startStep = 0;
		imgList.Clear();
		imgList.Add(_lastBackgournd);
		soundList.Clear();
		for (int n = startStep; ; ++n) {
			if (_script.Length <= n) {
				break;
			}
			if (endStep <= n) {
				break;
			}

			ScriptUnit u = _script[n];
			imgList.Add(u._bg);
			imgList.Add(u.facePlate);
			imgList.Add(u.clothe1);
			imgList.Add(u.clothe2);
			imgList.Add(u.face1);
			imgList.Add(u.face2);
			soundList.Add(u.bgmSe);
		}

		_MyCache.Instance.done(imgList, soundList);
		
		foreach(string tmp in soundList) {
			_MyCache.Instance.registSound(tmp);
		}
		foreach(string tmp in imgList) {
			_MyCache.Instance.registTextureFromResourceBytesAsync(tmp);
		}
	}

	
	/// <summary>
	/// Parses name=value lines into a dictionary, throwing on a line with no '=' or on a repeated
	/// name.
	/// </summary>
	private Dictionary<string, string> loadSwapRuleFromFile(string filePath) {
		string content = Utility.LOAD(filePath);
		
		string [] arrays = content.Split('\n');
		Dictionary<string, string> dic  = new Dictionary<string, string>();
		foreach(string txt in arrays){
			string [] keyValue = txt.Split('=');
			if(keyValue.Length<2){
				throw new System.Exception("error [1]");
			}
			
			if(dic.ContainsKey(keyValue[0])){
				throw new System.Exception("error [2]");
			}
			dic.Add(keyValue[0], keyValue[1]);
		}				

		return dic;
	}

	/// <summary>
	/// Answer ids 1, 2 and 3 map to bits 1, 2 and 4, and any other id to 0. The bit is OR-ed into
	/// the mask stored for this actor, capter, script and line, so earlier choices are kept.
	/// Example: a stored mask of 1 plus answer 3 stores 5.
	/// </summary>
	public void selectItem(int lineNumber, int answerId) {
		int item = 0;
		item = answerId == 1 ? 1 : item;
		item = answerId == 2 ? 2 : item;
		item = answerId == 3 ? 4 : item;

		SenarioStepInfo step = _currentStepInfo;
		string actorName = step.actorName;
		int capterNumber = step.capterNumber;
		int scriptNumber = step.scriptNumber;
		int orgItem = _Global.Instance.GET_SELECTED_ITEM(actorName, capterNumber, scriptNumber, lineNumber);
		_Global.Instance.SET_SELECTED_ITEM(actorName, capterNumber, scriptNumber, lineNumber, orgItem | item);
	}

	/// <summary>
	/// Tests the bit that selectItem sets; an answer id outside 1 to 3 maps to 0 and always returns
	/// false.
	/// </summary>
	public bool isSelectedItem(int lineNumber, int answerId) {
		int item = 0;
		item = answerId == 1 ? 1 : item;
		item = answerId == 2 ? 2 : item;
		item = answerId == 3 ? 4 : item;
		
		SenarioStepInfo step = _currentStepInfo;
		string actorName = step.actorName;
		int capterNumber = step.capterNumber;
		int scriptNumber = step.scriptNumber;
		int orgItem = _Global.Instance.GET_SELECTED_ITEM(actorName, capterNumber, scriptNumber, lineNumber);
		return (0 != (orgItem & item));
	}
}
