/*
 * Scans script files and builds lookup tables from them: labels mapped to the file they appear in,
 * variables declared by EXTERN PERMAN, EXTERN INGAME and LOCAL lines, array sizes, and macro names
 * mapped to line indexes. The scripts come either from a packed pair, scripts.idx and scripts.bin
 * in streaming assets, or from loose *.snr files under streamingAssets/scripts/. Each reader sets
 * scriptLine and nowReadFileName for one file and then calls getGlobalLabel, which dispatches
 * every line by its prefix. Start allocates the tables and reads once, while ClearAllVariable and
 * ClearGlobal reset parts of the state and scan again. The getters hand out the live dictionaries,
 * and the private save helpers write and read them as key=value lines.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.IO;
using System.Text;

/// <summary>
/// グローバル変数やマクロを管理する。
/// Label管理、スクリプトファイルのリスト管理も行う。
/// </summary>
public class GlobalManager:SingletonMonoBehaviour<GlobalManager>{
	#region  Non Serialize variable
	// KEY = ラベル名, ( file name ). 
	private Dictionary<string, string> GlobalLabel;

	// KEY = ラベル名, ( file name ).
	private Dictionary <string , string> LocalLabel;

	// スクリプトの一行一行を保管
	public string[] scriptLine;


	// スクリプトの # ~ : 間の文字列を、半角スペースで分割したもの。
	public string[] variableLine;

	// スクリプトの :~ "改行" \r間の文字列を、半角スペースで分割したもの。
	public string[] labelLine;

	/// <summary>
	/// Pack reads store only the last '/' segment of each entry's name here, while loose reads
	/// store the full paths from Directory.GetFiles, and label values follow the same form.
	/// </summary>
	public string[] scrFiles;


	/// <summary>
	/// Holds LOCAL values as strings. ClearAllVariable reallocates it and ResetAllVariable replaces
	/// it with the caller's dictionary.
	/// </summary>
	[SerializeField]
	private Dictionary <string, string> saveLocalVariable;

	/// <summary>
	/// Declared values are kept as strings, and array declarations are stored as "[" plus the size,
	/// e.g. "[100".
	/// </summary>
	private Dictionary <string, string> savePermans;

	/// <summary>
	/// Same format as savePermans, but filled from EXTERN INGAME lines.
	/// </summary>
	private Dictionary <string, string> saveIngames;

	// Permanに保存する値
	private Dictionary <string, int> VariableGlobal = new Dictionary<string , int>();
	//検索ようの置き換えしたローカル変数
	private Dictionary <string ,string > VariableGlobalreplace = new Dictionary<string, string>();

	// Ingameに保存する値
	private Dictionary<string, int> VariableAssociative = new Dictionary <string, int>();

	//ファイル毎に初期化する
	private Dictionary <string , string > VariableALLLocal = new Dictionary<string, string>();


	// マクロ名とマクロ名の定義がある行数を保存する用の変数
	private Dictionary<string, int> MacroDictionary = new Dictionary<string, int>();


	// 現在 読み込んでいるファイル名
	public string nowReadFileName = string.Empty;

	// スプリットの文字列
	private string splitLinefeedn = "\n";
	/// <summary>
	/// Only the first character of each separator string is used by the Split calls.
	/// </summary>
	private string splitLinefeedr = "\r";
	private string splitPreParenthesis = "[";
	private string splitHalfSpace = " ";

	// セーブファイルの名前
	[SerializeField]
	private string SaveFileNamePe = "PermanVal";
	[SerializeField]
	private string SaveFileNameIn = "IngameVal";
	// セーブファイルの拡張子
	[SerializeField]
	private string SaveFileExtension = "sav";
	// セーブファイルのパス
	[SerializeField]
	private string SaveFilePath = "/scripts/";

	/// <summary>
	/// Maps an array name to the shared AssociateNameNum dictionary, so every key leads to the same
	/// size table.
	/// </summary>
	public Dictionary <string , Dictionary <string , string >> AssociateNameKey = new Dictionary<string, Dictionary <string, string>>();

	/// <summary>
	/// Array name to declared size as a string, e.g. "model" to "100".
	/// </summary>
	public Dictionary <string,string > AssociateNameNum = new Dictionary<string, string>();
	#endregion

	#region  Variable Dictionary works
	/// <summary>
	/// If saveIngames already holds a dictionary, for example one passed to ResetAllVariable before
	/// Start ran, nothing is allocated or read and DontDestroyOnLoad is not reached.
	/// </summary>
	private void Start () {
		// 既に変数領域が割り当てられているならば再度読まない
		if(saveIngames != null){
			return;
		}
		// These must exist before any scan, because createLabel and the Update methods write into
		// them and would hit null otherwise.
		savePermans = new Dictionary<string , string>();
		saveIngames = new Dictionary <string , string>();

		GlobalLabel = new Dictionary<string, string>();
		LocalLabel = new Dictionary<string, string>();
		saveLocalVariable = new Dictionary<string, string>();

		// The pack is chosen whenever scripts.bin exists; otherwise the loose .snr files are
		// scanned.
		if(CheckScriptBinFile()){
			// 再度ファイルを読む
			GetScriptFile();
		}else{
			ReadFile();
		}
		// Keeps this object alive across scene loads so the tables survive.
		DontDestroyOnLoad(gameObject);
	}

	/// <summary>
	/// 変数情報のみ初期化する
	/// </summary>
	public void ClearAllVariable(){
		// Fresh save dictionaries followed by a rescan return every declared variable to its
		// script default. Labels and macros are not cleared, and references handed out earlier by
		// the getters still point at the discarded dictionaries.
		savePermans = new Dictionary<string , string>();
		saveIngames = new Dictionary <string , string>();
		saveLocalVariable = new Dictionary<string, string>();
		if(CheckScriptBinFile()){
			// 再度ファイルを読む
			GetScriptFile();
		}else{
			ReadFile();
		}

	}

	/// <summary>
	/// ゲーム開始時の状態まで
	/// グローバルラベルを初期化する
	/// </summary>
	public void ClearGlobal(){
		// Clearing in place lets the rescan record each global label's first file again. The
		// rescan also re-runs the declarations, so declared keys in the save dictionaries are
		// overwritten with their initial values, while undeclared keys stay.
		GlobalLabel.Clear();
		if(CheckScriptBinFile()){
			// 再度ファイルを読む
			GetScriptFile();
		}else{
			ReadFile();
		}
	}

	/// <summary>
	/// scripts.idx と scripts.bin からスクリプトを読み込みます。
	/// </summary>
	private void GetScriptFile(){
		// DecryptPackInfo fills PackList from the index file, and each entry's index, size and
		// fileName then drive one DecryptBinFile call.
		var dec = new DataEncrypt();
		var PackList = new List<PackInfo> ();
        string idxPath = Application.streamingAssetsPath + "/scripts.idx";

        // Without scripts.idx the list stays empty, so no script is scanned and scrFiles ends up
        // as an empty array.
        if (File.Exists (idxPath)) {
            dec.DecryptPackInfo (idxPath, out PackList);
        }
        string binPath = Application.streamingAssetsPath + "/scripts.bin";
        string substring = "/";

		var filenamelist = new List<String>();

		foreach (var packInfo in PackList) {
			string fileName;
            // The out value named fileName holds the script text, which is then split into lines.
            dec.DecryptBinFile (binPath, packInfo.index, packInfo.size, out fileName);
            scriptLine = fileName.Split(splitLinefeedn.ToCharArray() [0]);
            // Keeps the last '/' segment, e.g. "scripts/a.snr" becomes "a.snr".
            string[] packFileName = packInfo.fileName.Split(substring.ToCharArray()[0]);
            nowReadFileName = packFileName[packFileName.Length - 1];
			filenamelist.Add(nowReadFileName);
			// getGlobalLabel reads scriptLine and nowReadFileName, so both must be set before this
			// call.
			getGlobalLabel();
		}
		scrFiles = filenamelist.ToArray();
	}

	private bool CheckScriptBinFile(){
		// Only scripts.bin decides the source; scripts.idx is checked separately inside
		// GetScriptFile.
		string idxPath = Application.streamingAssetsPath + "/scripts.bin";
        return File.Exists(idxPath);
	}

	/// <summary>
	/// スクリプトファイルを読み込む。
	/// </summary>
	private void ReadFile(){
		
		Debug.Log("----ReadFile----");

		// This call sits outside the try, so a missing folder throws out of ReadFile instead of
		// being caught.
		scrFiles = Directory.GetFiles (Application.streamingAssetsPath + "/scripts/" , "*.snr");

		string scriptText = string.Empty;

		// それぞれのファイルから情報を取得する
		foreach(string item in scrFiles){
			FileInfo fi = new FileInfo(item);
			try {
				using (StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
					// ReadToEnd consumes the whole stream, so the body runs once for a non-empty
					// file. An empty file is never scanned but stays in scrFiles.
					while (sr.Peek() > -1) {
						scriptText = sr.ReadToEnd();

						// スクリプトを1行ずつ分割
						scriptLine = scriptText.Split (splitLinefeedn.ToCharArray()[0]);

						// 現在読み込んでるファイルの名前
						nowReadFileName = item;
						getGlobalLabel();
					}
				}
			} catch (Exception ) {
				// スクリプトが無ければデフォルトスクリプトを指定
				scriptText += SetDefaultText();
			}
		}
	}


	/// <summary>
	/// デフォルトのテキストを返す
	/// </summary>
	private string SetDefaultText(){
		return "no script\n";
	}

	/// <summary>
	/// グローバル変数の作成
	/// </summary>
	/// <param name="_word">_word.</param>
	private void CreateGlobalVariable(string _word, int _setExtern) {
		// Tokens are split on single spaces, e.g. "EXTERN PERMAN score = 5" gives the name at
		// index 2 and the value at index 4. Doubled spaces create empty tokens that shift these
		// positions, and fewer than three tokens makes variableLine[2] throw.
		labelLine = _word.Split(splitLinefeedr.ToCharArray()[0]);
		variableLine = labelLine[0].Split(splitHalfSpace.ToCharArray());
		
		string VariableAdd = variableLine[2].ToString();
		Debug.Log("VariableAdd" + VariableAdd);
		// The array form is tested first, so any line whose last token ends with ']' becomes an
		// array whatever its length.
		if (variableLine[variableLine.Length - 1].EndsWith("]")) {
			CreateGlobalArray(_word , _setExtern);
		} else if (variableLine.Length > 4) {
			string strNumber = variableLine [4].ToString();
			int parsedNumber = 0;
			// "= 5" stores 5 in VariableGlobal and "5" in the save table, while "= on" goes to
			// VariableGlobalreplace and is stored as "on".
			if (int.TryParse(strNumber, out parsedNumber)) {
				VariableGlobal[VariableAdd] = parsedNumber;

				if(_setExtern == 0){
					UpdatePerman(VariableAdd , string.Empty+VariableGlobal[VariableAdd]);
				}

				if(_setExtern == 1){
					UpdateIngame(VariableAdd , string.Empty + VariableGlobal [VariableAdd]);
				}

				} else {
				VariableGlobalreplace[VariableAdd] = strNumber.ToString();

				if(_setExtern == 0){
					UpdatePerman(VariableAdd , string.Empty + VariableGlobalreplace[VariableAdd] );
				}

				if(_setExtern == 1){
					UpdateIngame(VariableAdd , string.Empty + VariableGlobalreplace[VariableAdd]);
				}

			}
		} else {
			// A bare declaration such as "EXTERN INGAME flag" starts at 0.
			VariableGlobal[VariableAdd] = 0;

			if(_setExtern == 0){
				UpdatePerman(VariableAdd , string.Empty + VariableGlobal[VariableAdd]);
			}

			if(_setExtern == 1){
				UpdateIngame(VariableAdd , string.Empty + VariableGlobal[VariableAdd]);
			}

		}
	}

	/// <summary>
	/// 変数情報のみ対象としたローカル変数の作成
	/// </summary>
	/// <param name="_word">_word.</param>
	private void CreateALLLocalVariable(string _word) {
		// 改行で分割する
		labelLine = _word.Split(splitLinefeedr.ToCharArray()[0]);
		//半角スペースで分割する
		variableLine = labelLine[0].Split(splitHalfSpace.ToCharArray());

		// The name is token 1 and the value token 3, e.g. "LOCAL a = 7". A last token ending with
		// ']' records nothing.
		string VariableAdd = variableLine[1].ToString();
		Debug.Log("CreateALLLocalVariableAdd" + VariableAdd);
		if (variableLine[variableLine.Length - 1].EndsWith("]")) {

		}else if (variableLine.Length > 3) {
			//localの時には、扱い方が異なる
			//local a 1と直接値を代入していたとしても、変数として扱う
			//ローカルで代入する内容として、数値、文字列の大きく分類して代入する。
			string strNumber = variableLine [3].ToString();
			int parsedNumber = 0;

			//local a 1
			if (int.TryParse(strNumber, out parsedNumber)) {	
				// Numbers are stored in parsed form, so "007" is saved as "7".
				VariableALLLocal[VariableAdd] = parsedNumber.ToString();
				Debug.Log(" VariableALLLocal[VariableAdd]" + VariableALLLocal[VariableAdd]);
				UpdateLocalV(VariableAdd  , string.Empty + VariableALLLocal[VariableAdd]);
			}else{//local a grand
				VariableALLLocal[VariableAdd] = strNumber.ToString();
				Debug.Log(" VariableALLLocal[VariableAdd]" + VariableALLLocal[VariableAdd]);
				UpdateLocalV(VariableAdd  , string.Empty + VariableALLLocal[VariableAdd]);
			}
		} else {
			VariableALLLocal[VariableAdd] = "0";
			Debug.Log(" VariableALLLocal[VariableAdd]" + VariableALLLocal[VariableAdd]);
			UpdateLocalV(VariableAdd  , string.Empty + VariableALLLocal[VariableAdd]);
			}
	}


	/// <summary>
	/// グローバル配列の作成
	/// </summary>
	/// <param name="_word">_word.</param>
	private void CreateGlobalArray(string _word, int _setExtern) {
		// 改行で分割する
		string assgnmtn = _word;
		// For "EXTERN PERMAN model[100]", the last token is "model[100]", the last '[' is at 5,
		// the loop copies indexes 6 to 8, giving "100", and the name is "model".
		labelLine = assgnmtn.Split(splitLinefeedr.ToCharArray()[0]);

		//半角スペースで分割する
		variableLine = labelLine[0].Split(splitHalfSpace.ToCharArray());
		//[を含む文字列で分割する
		string[] assocArrLine;
		assocArrLine = variableLine[variableLine.Length - 1].Split(splitPreParenthesis.ToCharArray()[0]);
		int index = variableLine[variableLine.Length - 1].LastIndexOf('[');
		char[] charIndex = variableLine[variableLine.Length - 1].ToCharArray();
		string strAssocSize = string.Empty;
		// The last character is skipped on the expectation that it is ']'. If the copied text is
		// not an integer, nothing is recorded.
		for (int i = index + 1; ((variableLine[variableLine.Length - 1].Length) - 1) > i ; i++) {
			strAssocSize += charIndex[i];
		}

		int parsedSize = 0;
		// '[' より前の文字
		string assocName = assocArrLine[0];

		// model [100] のような形.
		if (int.TryParse(strAssocSize, out parsedSize)) {
			string GlobalName = string.Empty + assocName;
			AssociateNameNum[GlobalName] = parsedSize.ToString();
			if (_setExtern == 0) {
				// The stored value keeps the opening bracket and has no closing one, e.g. "[100".
				UpdatePerman (GlobalName , "[" + parsedSize.ToString ());
			}
			if (_setExtern == 1) {
				UpdateIngame (GlobalName , "[" + parsedSize.ToString ());
			}

			// Every entry stores the same shared AssociateNameNum instance, and a name already
			// present is overwritten when the scripts are read again.
			AssociateNameKey[assocName] = AssociateNameNum;
		} else {
		}
	}

	/// <summary>
	/// スクリプトファイルからラベルを取得する。
	/// </summary>
	private void getGlobalLabel(){

		// Prefixes are matched case-sensitively and lines matching none of them are ignored. A
		// trailing '\r' does not affect StartsWith.
		Debug.Log("----getGlobalLabel----");
		// スクリプトファイルの行数に合わせてループ
		for (int num = 0; num < scriptLine.Length; num++) {
			// 該当 行 
			string _word = scriptLine [num];

			// ":@ で始まるならば、ローカルラベルの作成.
			if (_word.StartsWith (":@")) {
				createLabel(_word);
			}

			// ":で始まるならば、グローバルラベルの作成.
			else if (_word.StartsWith (":")) {
				createLabel(_word);
			}

			// "Extern Permanで始まるならば、セーブデータに残す変数の作成
			else if (_word.StartsWith ("EXTERN PERMAN")) {
				// グローバル変数
				CreateGlobalVariable (_word , 0);
			}

			// "Extern Ingameで始まるならば、一時的に残す変数の作成
			else if (_word.StartsWith ("EXTERN INGAME")) {
				CreateGlobalVariable (_word , 1);
			}

			// "Localでから始まるならば、ファイル毎に初期化する変数の作成
			else if (_word.StartsWith ("LOCAL")) {
				CreateALLLocalVariable (_word);
			}

			// "\MACROで始まるならば、
			// マクロ名とマクロ名の定義がある行数を記録する
			else if (_word.StartsWith ("\\MACRO")) {
				Debug.Log("set_MACRO");
				// num is a zero-based index into the current file. Because the key is only the
				// macro name, a later file defining the same name replaces the earlier line and
				// does not record which file it came from.
				SetMacro (_word, num);
			}
		}
	}

	/// <summary>
	/// マクロ名とマクロ名の定義がある行数を記録する
	/// </summary>
	/// <param name="_word">_word.</param>
	private void SetMacro(string _word , int _nowViewLine){
		Debug.Log(_word + "_word 行数" + _nowViewLine);
		int ViewLine = _nowViewLine;
		// カッコで分割
		string charParenthesis = "(";
		// "\MACRO foo (x)" splits to "\MACRO foo " and then into tokens "\MACRO", "foo" and "", so
		// the name is "foo".
		variableLine = _word.Split(charParenthesis.ToCharArray()[0]);
		// 半角スペースで分割
		variableLine = variableLine[0].Split(splitHalfSpace.ToCharArray());
		Debug.Log(variableLine[1]);
		string macroName = string.Empty;
		macroName = variableLine[1];
		MacroDictionary[macroName] = ViewLine;
		Debug.Log (MacroDictionary [macroName]);
	}
	#endregion

	#region  geter setter
	/// <summary>
	/// ラベルのキーから、書かれているファイル名を返す。
	/// </summary>
	/// <returns>The global label.</returns>
	/// <param name="_key">_key.</param>
	public string returnGlobalLabel (string _key) {
		// Returns null for an unknown label.
		if (GlobalLabel.ContainsKey(_key)){
			return GlobalLabel[_key];
		}
		return null;
	}


	/// <summary>
	/// ファイル内のLabelキー文字列が一致するか確認。
	/// 登録済みならばtrueを返す。
	/// </summary>
	/// <returns><c>true</c> if this instance check existing label the specified _key; otherwise, <c>false</c>.</returns>
	/// <param name="_key">_key.</param>
	public bool CheckExistingLabel (string _key) {

		// Gives the same answer as ContainsKey, but scans the keys with ordinal string equality.
		foreach (string key in GlobalLabel.Keys){
			if (key == _key) { 
				return true; 
			}
		}

		return false;
	}

	/// <summary>
	/// グローバルラベルの作成
	/// </summary>
	/// <param name="_word">_word.</param>
	private void createGlobalLabel(string _word) {
		// Every ':' in the line is removed, so ":start" becomes "start" and ":@sub" becomes
		// "@sub". The first file to register a name keeps it.
		string[] label = _word.Split(splitLinefeedr.ToCharArray()[0]);
		string labelRepr = string.Empty;
		if (label [0].StartsWith (":@")) {
			labelRepr = label [0].Replace (":", string.Empty);
		} else {
			labelRepr = label [0].Replace (":", string.Empty);
		}
		if (GlobalLabel.ContainsKey(labelRepr)){
			Debug.Log("登録済み");
		} else {
			GlobalLabel [labelRepr] = nowReadFileName;
		}
	}

	/// <summary>
	/// ローカルラベルの作成
	/// </summary>
	/// <param name="_word">_word.</param>
	private void createLocalLabel(string _word) {
		// 改行で分割
		string[] label = _word.Split(splitLinefeedr.ToCharArray()[0]);
		string labelRepr = string.Empty;
		if (label [0].StartsWith (":@")) {
			labelRepr = label [0].Replace (":", string.Empty);
		} else {
			labelRepr = label [0].Replace (":", string.Empty);
		}
		// A later file with the same label overwrites the earlier one.
		LocalLabel [labelRepr] = nowReadFileName;
	}

	/// <summary>
	/// ラベルの作成（ローカル、グローバル）
	/// </summary>
	/// <param name="_word">_word(問い合わせ).</param>
	private void createLabel(string _word) {
		// 改行で分割
		string[] label = _word.Split(splitLinefeedr.ToCharArray()[0]);
		string labelRepr = string.Empty;
		// For ":@loop" present in a.snr and then b.snr, LocalLabel["@loop"] ends as "b.snr". For
		// ":start" present in both files, GlobalLabel["start"] stays "a.snr".
		labelRepr = label [0].Replace (":", string.Empty);
		if (labelRepr.StartsWith ("@")) {
			LocalLabel [labelRepr] = nowReadFileName;
		} else {
			if (!GlobalLabel.ContainsKey(labelRepr)){
				GlobalLabel [labelRepr] = nowReadFileName;
			}
		}
	}


	/// <summary>
	/// Permanで登録したすべての変数を返す。
	/// </summary>
	/// <returns>The all permans.</returns>
	public Dictionary < string, string > GetAllPermans (  ){
        // Callers receive the dictionary itself, so their edits change this manager's state.
        return savePermans;
    }

	/// <summary>
	/// IngameTempで登録したすべての変数を返す。
	/// </summary>
	/// <returns>The all ingames.</returns>
	public Dictionary < string, string > GetAllIngames () {
        return saveIngames;
    }

	/// <summary>
	/// 登録されたグローバルラベルを返す。
	/// </summary>
	/// <returns>The all global label.</returns>
	public Dictionary < string, string > GetAllGlobalLabel (){
        // ClearGlobal empties this dictionary in place, so a reference returned earlier stays
        // current.
        return GlobalLabel;
    }

	/// <summary>
	/// ローカルラベルを返す。
	/// </summary>
	/// <returns>The all local label.</returns>
	public Dictionary < string, string > GetAllLocalLabel (){
        return LocalLabel;
    }

	/// <summary>
	/// 登録されたローカル変数を返す
	/// </summary>
	/// <returns>The all localVariable.</returns>
	public Dictionary < string, string > GetAllLocalVariable (){
		return saveLocalVariable;
	}

	/// <summary>
	/// すべてのスクリプトファイル
	/// </summary>
	/// <returns>The all script file.</returns>
	public string[] GetAllScriptFile(){
		return scrFiles;
	}

	/// <summary>
	/// マクロをまとめたDictionaryを返します
	/// </summary>
	/// <returns>The all macro.</returns>
	public Dictionary < string, int > GetAllMacro (){
		// Values are zero-based line indexes inside whichever file defined the macro last.
		return MacroDictionary;
	}

	/// <summary>
	/// Exter　Permanで定義された指定した変数名の内容を返す。
	/// </summary>
	/// <returns>The perman value.</returns>
	/// <param name="_key">_key.</param>
	public string GetPermanVal (string _key){
		// Returns null for an unknown key. Array entries come back in the "[size" form.
		if(savePermans.ContainsKey(_key)){
			return savePermans [_key];
		}
		return null;
	}

	/// <summary>
	/// Extern Ingameで定義された指定した変数名の内容を返す。
	/// </summary>
	/// <returns>The ingame value.</returns>
	/// <param name="_key">_key.</param>
	public string GetIngameVal (string _key){
		if(saveIngames.ContainsKey(_key)){
			return saveIngames [_key];
		}
		return null;
	}

	/// <summary>
	/// 登録された変数状態を最新のものに更新する
	/// </summary>
	/// <param name="IngamesDic">Ingames dic.</param>
	/// <param name="PermansDic">Permans dic.</param>
	/// <param name="LocalVariableDic">Local variable dic.</param>
	public void ResetAllVariable(Dictionary <string , string> IngamesDic , Dictionary <string, string > PermansDic , Dictionary <string, string > LocalVariableDic){
		// The passed references are stored as they are, so the caller keeps sharing them. Called
		// before Start, this makes Start skip its own setup.
		saveIngames = IngamesDic;
		savePermans = PermansDic;
		saveLocalVariable = LocalVariableDic;
	}

	/// <summary>
	/// Exter　Permanで定義された指定した変数名の内容を更新する。
	/// </summary>
	/// <param name="_key">_key.</param>
	/// <param name="_value">_value.</param>
	public void UpdatePerman (string _key , string _value){
		// Inserts or overwrites, so the last write for a key wins.
		if(savePermans.ContainsKey(_key)){
			savePermans [_key] = _value;
		}else{
			savePermans.Add(_key,_value);
		}
	}

	/// <summary>
	/// Extern Ingameで定義された指定した変数名の内容を更新する。
	/// </summary>
	/// <param name="_key">_key.</param>
	/// <param name="_value">_value.</param>
	public void UpdateIngame (string _key , string _value){
		if(saveIngames.ContainsKey(_key)){
			saveIngames [_key] = _value;
		}else{
			saveIngames.Add(_key,_value);
		}
	}

	/// <summary>
	/// ローカル変数の内容を更新する
	/// </summary>
	/// <param name="_key">_key.</param>
	/// <param name="_value">_value.</param>
	public void UpdateLocalV(string _key , string _value){
		// Same insert-or-overwrite rule as UpdatePerman.
		if(saveLocalVariable.ContainsKey(_key)){
			saveLocalVariable [_key] = _value;
		}else{
			saveLocalVariable.Add(_key,_value);
		}
	}

	/// <summary>
	/// PermanファイルにKeyが存在するかチェック
	/// 存在すればtrueを返す
	/// </summary>
	/// <returns><c>true</c> if this instance check existing label the specified _key; otherwise, <c>false</c>.</returns>
	/// <param name="_key">_key.</param>
	public bool CheckExistingPerman (string _key) {

		// Same answer as ContainsKey on savePermans.
		foreach (string key in savePermans.Keys){
			if (key == _key) { 
				return true; 
			}
		}

		return false;
	}

	/// <summary>
	/// IngameファイルにKeyが存在するかチェック
	/// </summary>
	/// <returns><c>true</c> if this instance check existing ingame the specified _key; otherwise, <c>false</c>.</returns>
	/// <param name="_key">_key.</param>
	public bool CheckExistingIngame (string _key) {

		foreach (string key in saveIngames.Keys){
			if (key == _key) { 
				return true; 
			}
		}

		return false;
	}
	#endregion

	#region  file
	/// <summary>
	/// PermanをFileに書き込む
	/// </summary>
	private void WriteSavePermansFile () {
		// セーブファイルのパスを格納。
		string path = Application.streamingAssetsPath + SaveFilePath + SaveFileNamePe + "." + SaveFileExtension;
		// ファイルがなければ作る。
		if(!File.Exists(path)){
			// The target is streamingAssets/scripts/PermanVal.sav with the default field values,
			// and FileMode.Create below truncates it before writing.
			CreateSavePermansFile();
		}
		FileInfo fi = new FileInfo(path);
		try {
			// The file is truncated before the new content is written.
			using (StreamWriter sw = new StreamWriter(fi.Open(FileMode.Create), Encoding.UTF8)) {
				// One "key=value" line per entry, e.g. "score=5" or "model=[100".
				foreach(KeyValuePair<string, string> kvp in savePermans){
					sw.WriteLine(kvp.Key + "=" + kvp.Value);
				}
			}
		} catch (Exception ) {
			// Failures are only logged, and the dictionary is left unchanged.
			Debug.LogError("failed: File Write");
		}
	}

	/// <summary>
	/// IngameをFileに書き込む
	/// </summary>
	private void WriteSaveIngamesFile () {
		// セーブファイルのパスを格納。
		string path = Application.streamingAssetsPath + SaveFilePath + SaveFileNameIn + "." + SaveFileExtension;
		// ファイルがなければ作る。
		if(!File.Exists(path)){
			CreateSaveIngameFile();
		}
		FileInfo fi = new FileInfo(path);
		try {
			// Same format and truncation as the Permans writer, using IngameVal.sav.
			using (StreamWriter sw = new StreamWriter(fi.Open(FileMode.Create), Encoding.UTF8)) {
				foreach(KeyValuePair<string, string> kvp in saveIngames){
					sw.WriteLine(kvp.Key + "=" + kvp.Value);
				}
			}
		} catch (Exception ) {
			Debug.LogError("failed: File Write");
		}
	}

	/// <summary>
	/// PermansファイルをDictionaryに読み込む。
	/// </summary>
	private void ReadSavePermansFile () {
		// セーブファイル名。
		string path = Application.streamingAssetsPath + SaveFilePath + SaveFileNamePe + "." + SaveFileExtension;
		// ファイルがなければ作る。
		if(!File.Exists(path)){
			CreateSavePermansFile();
		}
		FileInfo fi = new FileInfo(path);
		try {
			// Each line is cut at its first '='. For "note=a=b", sp is 4, so the arguments select
			// 4 characters for the key and 8-(4+1)=3 for the value "a=b". Lines without '=' are
			// skipped.
			using (StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
				while (sr.Peek() > -1) {
					// 1行ずつ読み込み
					string line = sr.ReadLine();

					// 行に=が含まれているかチェック
					if (line.Contains("=")){
							// 含まれれば、=の位置を取得
							int sp = line.IndexOf('=');
							// Keyを取得
							string strKey = VBStrings.Left(line, sp);
							// Valueを取得
							string strValue = VBStrings.Right(line, line.Length - (sp + 1));
							// Dictionaryに格納
							savePermans[strKey] = strValue; 
					}
				}
			}
		} catch (Exception ) {
			Debug.LogError("failed: File Read");
		}
	}

	/// <summary>
	/// IngameファイルをDictionaryに読み込む
	/// </summary>
	private void ReadSaveIngameFile () {
		// セーブファイル名。
		string path = Application.streamingAssetsPath + SaveFilePath + SaveFileNameIn + "." + SaveFileExtension;
		// ファイルがなければ作る。
		if(!File.Exists(path)){
			// A missing file is created empty first, so the first load reads nothing.
			CreateSaveIngameFile();
		}
		FileInfo fi = new FileInfo(path);
		try {
			using (StreamReader sr = new StreamReader(fi.OpenRead(), Encoding.UTF8)) {
				while (sr.Peek() > -1) {
					// 1行ずつ読み込み
					string line = sr.ReadLine();
					// 行に=が含まれているかチェック
					if (line.Contains("=")){
						// 含まれれば、=の位置を取得
						int sp = line.IndexOf('=');
						// Keyを取得
						string strKey = VBStrings.Left(line, sp);
						// Valueを取得
						string strValue = VBStrings.Right(line, line.Length - (sp + 1));
						// Dictionaryに格納
						saveIngames[strKey] = strValue; 
					}
				}
			}
		} catch (Exception ) {
			// A read error stops loading at that point, and any entries already read stay in
			// saveIngames.
			Debug.LogError("failed: File Read");
		}
	}

	/// <summary>
	/// Permansのファイルがなければ作る
	/// </summary>
	private void CreateSavePermansFile(){
		string path = Application.streamingAssetsPath + SaveFilePath + SaveFileNamePe + "." + SaveFileExtension;
		// File.Create makes the file or truncates an existing one to empty. The folder named by
		// SaveFilePath must already exist.
		using (FileStream fs = File.Create(string.Empty+path)) {
			if (fs != null) {
				fs.Close();
			}
		}
	}

	/// <summary>
	/// Ingameのファイルがなければ作る。
	/// </summary>
	private void CreateSaveIngameFile(){
		string path = Application.streamingAssetsPath + SaveFilePath + SaveFileNameIn + "." + SaveFileExtension;
		// Same as the Permans creator, with the Ingame file name.
		using (FileStream fs = File.Create(string.Empty + path)) {
			if (fs != null) {
				fs.Close();
			}
		}
	}
	#endregion
}
