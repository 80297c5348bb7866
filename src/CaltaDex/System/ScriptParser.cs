/*
 * Loads a scenario script, either from a packed index and bin pair in streaming assets or from a
 * plain UTF-8 file under the data path. It splits the script into lines and preprocesses them into
 * activescriptLine: comments are blanked, labels and macro names are collected, and define
 * substitutions are applied. readstart and ReadScript rebuild the per-file read flags from user
 * save data and then call ReadFile. ReadFile parses through SplitScript, registers the file in the
 * reading-count and read-text registries, and picks the start line from a label, a saved resume
 * point, or zero. SetLoadScreen restores the thumbnail, ambient sound, fade, filter, face panel,
 * message, font color, BGM and SE after a load.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using System.Linq;
using DG.Tweening;

namespace CaltaDex.System
{
	public partial class ScriptParser : MonoBehaviour
	{
		/// <summary>
		/// Holds the whole text of a plain script file; when reading fails, the default text is
		/// appended here and scriptLine is left unchanged.
		/// </summary>
		private string guiTxt = string.Empty;
		/// <summary>
		/// Only the first character of these separator strings is used, passed as a char to Split.
		/// </summary>
		private string splitLinefeedn = "\n";
		private string splitLinefeedr = "\r";
		private string splitHalfSpace = " ";
		private string splitPreParenthesis = "[";
		private string splitSlash = "/";
		private string returnURL = string.Empty;
		private string returnMacroURL = string.Empty;
		/// <summary>
		/// Maps a macro name (the line text before the first "(", with "\MACRO " removed) to its
		/// line index; it is filled only while macroFastenCheck is true.
		/// </summary>
		private Dictionary<string, int> checkMacroNameDictionary = new Dictionary<string, int>();
		private string macroOrderName = string.Empty;
		private List<int> checkMacroNumLineList = new List<int>();

		private string oldReadLine = string.Empty;
		/// <summary>
		/// One entry per ScriptFileName entry at the same index: 1 once the file has been read or
		/// is present in the save data, otherwise 0.
		/// </summary>
		private List<int> ReadFileFlag = new List<int>();
		private string oldReadFileName = string.Empty;
		[SerializeField]
		private int nowViewLine;

		public List<string> facePanelBodyList = new List<string>();
		public List<string> facePanelFaceList = new List<string>();
		public string faceCharaName = string.Empty;

		public string facePanelBodyRootPath = string.Empty;
		public string facePanelFaceRootPath = string.Empty;

		public List<string> facePanelBodyFileName = new List<string>();
		public List<string> facePanelFaceFileName = new List<string>();
		/// <summary>
		/// Sequence is set to Sequencer[1] whenever a read starts, in both readstart and
		/// ReadScript.
		/// </summary>
		public string[] Sequencer = { "scr_ready", "scr_read", string.Empty, string.Empty };
		public string nowReadFileName = string.Empty;

		/// <summary>
		/// シナリオ管理
		/// </summary>
		public List<string> activescriptLine = new List<string>();
		public List<string> ifscriptLine = new List<string>();
		private BaseScriptStatus baseSCRstatus;
		public string restarturl = string.Empty;

		private ScriptErrorManager SCRerrormn;

		private string messageViewText = string.Empty;
		/// <summary>
		/// Label name to line index, filled by createLocalLabel while SplitScript runs; ReadFile
		/// looks a requested label up here before falling back to transNum.
		/// </summary>
		private Dictionary<string, int> Label = new Dictionary<string, int>();
		private Dictionary<string, string> GlobalLabel = new Dictionary<string, string>();


		/// <summary>
		/// Index into activescriptLine where play stands; ReadFile sets it after each parse.
		/// </summary>
		public int NowViewLine
		{
			get
			{
				return nowViewLine;
			}

			set
			{
				nowViewLine = value;
			}
		}

		/// <summary>
		/// Text of the current message; PushMessage sets it and a new game clears it.
		/// </summary>
		public string MessageViewText
		{
			get
			{
				return messageViewText;
			}

			set
			{
				messageViewText = value;
			}
		}

		Dictionary<string, string> definescriptLine = new Dictionary<string, string>();

		Dictionary<string, int> VariableLocal = new Dictionary<string, int>();
		Dictionary<string, string> VariableLocalreplace = new Dictionary<string, string>();
		Dictionary<string, int> VariableGlobal = new Dictionary<string, int>();
		Dictionary<string, string> VariableGlobalreplace = new Dictionary<string, string>();
		Dictionary<string, int> VariableIFLocal = new Dictionary<string, int>();
		Dictionary<string, string> VariableIFLocalreplace = new Dictionary<string, string>();
		Dictionary<string, int> MacroDictionary = new Dictionary<string, int>();

		public Dictionary<string,Dictionary<string,string>>  AssociateNameKey = new Dictionary<string, Dictionary<string,string>>();
		public Dictionary<string, string> AssociateNameNum = new Dictionary<string, string>();
		private bool isCommentOut = false, isEndtext = false, isTexts = false, runingIfscript = false, checkIfEndProcess = false, IfStartCheck = false,
					 elStopSE = false, GosubruningIfscript = false, GosubcheckIfEndProcess = false, GosubIfStartCheck = false, GosubelStopSE = false, endDialog = false;

		private bool changedefine = false;

		private bool RunGosub = false, IfGosub = false;
		private int returnNum = 0, returnMacroNum = 0;

		private bool textParserFlag = false, macroFastenCheck = false;

		private int doubleFastenCount = 0;

		/// <summary>
		/// On load, SetLoadScreen sets currentLine to the saved MessageNo and nowCurrentNum to one
		/// less.
		/// </summary>
		public int currentLine = 0, nowCurrentNum = 0;
		private int ReturnCurrentLine = 0;

		private bool checkLabelMovementFlag = false;

		private string[] ScriptFileName;
		public int elementNum = 0;
		/// <summary>
		/// Counts the lines starting with "\endtext" seen so far in SplitScript; ReadFile uses it
		/// as the number of reading lines to register for a newly read file.
		/// </summary>
		private int nowCount = 0;
		private bool returnFlag = false;

		/// <summary>
		/// 1 while a save is being restored; ReadScript copies it from BaseScriptStatus and
		/// SetLoadScreen clears it to 0.
		/// </summary>
		public int onLoadFlag = 0;
		/// <summary>
		/// Line index just after the \endtext whose count equals the saved MessageNo; 0 means no
		/// such line was found.
		/// </summary>
		private int jumpSavePoint = 0;
		private bool onceFlag = false;
		public bool scriptDelayFlag = false;
		public float delayTime = 0;
		public bool dispDelayFlag = false;
		public bool actPlayDelayFlag = false;
		public bool quakeDelayFlag = false;
		public bool clearDelayFlag = false;
		public bool debugModeFlag = false;

		const int Maxline = 3;
		private Coroutine waitDispAnimation = null;
		private bool menuSkipFlag = false;
		private bool menuAutoFlag = false;

		public string[] scriptLine;
		public string[] labelLine;
		public string[] variableLine;
		public string[] VariableLocalLine;
		public string[] defineLine;
		public string[] VariableGlobalLine;
		public string[] intoMacro;
		public string[] intoMacroDefine;
		public string[] intoMacroDefineSet;
		public int tetetestLalabel;
		public string Sequence;
		public Button messageViewController;
		public TMPro.TextMeshProUGUI messageViewArea;
		public GameObject nameViewArea;
		public GameObject nowViewLineShowArea;
		public Dropdown dropdown;

		public bool startMacro;
		private Dictionary<string, string> Permans;
		private Dictionary<string, string> Ingames;


		// コールバック内部処理
		void Update()
		{
			// Polled once per frame, so a raised callBackFlag is handled on the next Update.
			if (callBackFlag)
			{
				CallbackEnd();
			}
		}

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			// Must run before readstart, which reads baseSCRstatus.FileName without a null check;
			// ReadScript recovers a missing component itself.
			AddSCRerrorManaeger();
			AddSCRbaseManager();
		}

		/// <summary>
		/// エラー表示スクリプトをコンポーネントに追加
		/// Viwerメソッドで読み取りデータ表示
		/// </summary>
		private void AddSCRerrorManaeger()
		{
			SCRerrormn = base.gameObject.AddComponent<ScriptErrorManager>();
		}
		/// <summary>
		/// 基本プロパティスクリプトをコンポーネントに追加
		/// </summary>
		private void AddSCRbaseManager()
		{
			baseSCRstatus = base.gameObject.AddComponent<BaseScriptStatus>();
		}

		/// <summary>
		/// 初期スクリプトを読み込み
		/// </summary>
		public void readstart()
		{
			/// <summary>
			/// 読み込むためのフラグを立てる
			/// </summary>
			Sequence = Sequencer[1];

			/// <summary>
			///  行数の初期化
			/// </summary>
			nowViewLine = 0;
			// An empty label makes ReadFile choose between the saved resume point and line zero.
			string label = string.Empty;

			// A restarturl that is already set is reused; only an empty one falls back to the
			// status file name.
			if (restarturl == string.Empty)
			{
				restarturl = baseSCRstatus.FileName;

			}

			ScriptFileName = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllScriptFile();

			SetReadingLines readstflag = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;

			// Each non-null saved entry counts as read; for example, a saved array [null, x, null]
			// gives flags [0, 1, 0].
			if (UserSaveData.ReadingLines.ReadingCountFile != null)
			{
				readstflag.SetUserSaveData(UserSaveData.ReadingLines.ReadingCountFile);

				ReadFileFlag = new List<int>();
				foreach (var value in UserSaveData.ReadingLines.ReadingCountFile)
				{
					ReadFileFlag.Add(value != null ? 1 : 0);
				}
			}
			else
            {
				// The zero list and registry are built only when no flags exist yet, so a second
				// call keeps flags gathered earlier.
				if (!ReadFileFlag.Any())
				{
					for (int i = 0; i < ScriptFileName.Length; i++)
					{
						ReadFileFlag.Add(0);
					}
					readstflag.FormReadingCountFile(ScriptFileName.Length);
				}
			}

			currentLine = 0;

			ReadFile(restarturl, label);

			// These dictionaries are fetched after the file has been parsed and the start line
			// chosen.
			Permans = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllPermans();
			Ingames = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();
			MacroDictionary = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllMacro();

		}

		/// <summary>
		/// その他スクリプトを読み込み
		/// </summary>
		/// <param name="URL"></param>
		/// <param name="label"></param>
		public void ReadScript(string URL, string label)
		{
			/// <summary>
			/// 読み込むためのフラグを立てる
			/// </summary>
			Sequence = Sequencer[1];
			nowViewLine = 0;

			ScriptFileName = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllScriptFile();

			SetReadingLines readstflag = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;
			// With no saved array the flags are built as in readstart; an empty saved array
			// rebuilds the registry and adds a zero per script file; otherwise flags follow the
			// non-null saved entries.
			if(UserSaveData.ReadingLines.ReadingCountFile == null)
            {
				if (!ReadFileFlag.Any())
				{
					for (int i = 0; i < ScriptFileName.Length; i++)
					{
						ReadFileFlag.Add(0);
					}
					readstflag.FormReadingCountFile(ScriptFileName.Length);
				}
				
			}
			else if(UserSaveData.ReadingLines.ReadingCountFile.Length == 0)
            {
				for (int i = 0; i < ScriptFileName.Length; i++)
				{
					ReadFileFlag.Add(0);
				}
				readstflag.FormReadingCountFile(ScriptFileName.Length);

			}
            else
            {
				readstflag.SetUserSaveData(UserSaveData.ReadingLines.ReadingCountFile);

				ReadFileFlag = new List<int>();
				foreach (var value in UserSaveData.ReadingLines.ReadingCountFile)
				{
					if (value != null)
					{
						ReadFileFlag.Add(1);
					}
					else
					{
						ReadFileFlag.Add(0);
					}
				}
			}

			// Reuses an existing BaseScriptStatus on the object before adding one, so this path
			// works even when Init was not called.
			if (baseSCRstatus == null)
			{
				baseSCRstatus = base.gameObject.GetComponent<BaseScriptStatus>();
				if (baseSCRstatus == null)
				{
					baseSCRstatus = base.gameObject.AddComponent<BaseScriptStatus>();

				}
			}

			// Copied before ReadFile because SplitScript and ReadFile both branch on onLoadFlag to
			// find and use the resume point.
			onLoadFlag = baseSCRstatus.OnLoadFlag;

			ReadFile(URL, label);

			// A fresh start (flag 0) refetches the permanent and in-game tables and clears the
			// message text and the backlog; a load keeps them.
			if (onLoadFlag == 0)
			{
				Permans = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllPermans();
				Ingames = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllIngames();

				SetBackLogData backLog = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.BackLogData;
				MessageViewText = string.Empty;
				onceFlag = false; // a new game counts its messages from the top again, as a load does
				if (backLog != null)
				{
					backLog.GetBackLogData().Clear();
				}
			}
			else
			{
				onceFlag = false;
			}

			MacroDictionary = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllMacro();
		}

		/// <summary>
		/// セーブデータの形式に変換、シナリオの管理
		/// </summary>
		private void GetScriptFile(string fileName)
        {
			// Reads the pack index, takes the first entry whose file name contains the given name,
			// decrypts that slice of the bin by index and size, and splits it on '\n'.
			DataEncrypt dataEncrypt = new DataEncrypt();
			nowReadFileName = fileName;

			List<PackInfo> lst = new List<PackInfo>();
			string idxfilePath = Application.streamingAssetsPath + "/scripts.idx";

			if (File.Exists(idxfilePath))
            {
				dataEncrypt.DecryptPackInfo(idxfilePath, out lst);
			}

			// Matching is by substring, so the first index entry whose name merely contains
			// fileName is used.
			PackInfo info = lst.Find(x=>x.fileName.Contains(fileName));

			// When the index is missing or has no match, scriptLine keeps its previous contents
			// and SplitScript does not run.
			if (info == null)
            {
				return;
            }

			string binfilePath = Application.streamingAssetsPath + "/scripts.bin";

			string text;
			dataEncrypt.DecryptBinFile(binfilePath, info.index, info.size, out text);
			// Splitting on '\n' alone leaves any '\r' at the end of each line.
			scriptLine = text.Split(splitLinefeedn[0]);

			SplitScript();
		}

		// .binというファイル名で保存されているかチェック
		private bool CheckScriptBinFile()
		{
			string filePath = Application.streamingAssetsPath + "/scripts.bin";
			return File.Exists(filePath);
		}

		/// <summary>
		/// スクリプトの読み込み
		/// 読み込み結果をマクロ管理
		/// 読み込んだスクリプトをViwerメソッドで表示
		/// </summary>
		/// <param name="_URL"></param>
		private void ReadFile(string _URL, string _Label)
		{
			// The presence of scripts.bin alone decides whether the packed source or the plain
			// file under the data path is used.
			if (CheckScriptBinFile())
			{
				GetScriptFile(_URL);
			}
			else
            {
				nowReadFileName = _URL;

				// Path is the data path, then PathToScriptURL, then the requested name, joined
				// without separators.
				FileInfo fi = new FileInfo(Application.dataPath + baseSCRstatus.PathToScriptURL + _URL);

				try
				{
					using (StreamReader reader = new StreamReader(fi.OpenRead(), Encoding.UTF8))
					{
						// ReadToEnd consumes everything, so the body runs at most once, and an
						// empty file never reaches SplitScript.
						while (reader.Peek() > -1)
						{

							guiTxt = reader.ReadToEnd();
							scriptLine = guiTxt.Split(splitLinefeedn[0]);

							SplitScript(); //構文解析開始
						}
					}
				}
				catch (Exception)
				{
					guiTxt += SetDefaultText();
				}
			}
			// While macroFastenCheck is set, parsing only collects macro names, and no reading or
			// read-text registration happens.
			if (!macroFastenCheck)
			{
				// This local starts at 1 and hides the field of the same name; it becomes the
				// number given to a newly registered read-text file.
				int returnNum = 1;
				string[] vDir = nowReadFileName.Split(splitSlash[0]);

				SetReadingLines readstflag = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;
				SetReadTextFile textFile = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadTextFile;

				//既存SetReadTextFileData.csではValueListを共にできないため統合
				List<ReadTextFile> readTextList = textFile.ReadTextFileList;

				//各シナリオファイル処理　通常場面と変わらない
				for (int i = 0; i < ScriptFileName.Length; i++)
				{
					string[] sprDir = ScriptFileName[i].Split(splitSlash[0]);

					// Files are matched by their last path segment, so "a/b/c.txt" matches a read
					// of "c.txt".
					if (sprDir[sprDir.Length - 1] == vDir[vDir.Length - 1])
					{
						if (ReadFileFlag[i] == 0)
						{
							ReadFileFlag[i] = 1;
						}

						// A file with no reading-count entry yet gets one zero entry per \endtext
						// counted by SplitScript.
						if(readstflag.ReadingCountFile[i] == null)
						{
							elementNum = i;

							for(int j = 0;j < nowCount;j++)
							{
								readstflag.RegisterReadingLine(elementNum, j,0);
							}
						}

						//VaridListには、シナリオのidが格納されるが、スクリプトにraed Velidを記入する事
						//ファイル名が存在する事をコード上で完結できない事は可視性が落ちてしまう。よって、ファイルs管理クラスを新たに作る
						//ValidListの初回起動時に現状のファイルを書き込み、二回目以降Velidチェックしていく
						if (!readTextList.Any())
						{
							textFile.RegisterReadTextFile(returnNum, nowReadFileName);
						}
						else
						{
							int ListNum = readTextList.Count - 1;
							for (int j = 0; j <= ListNum; j++)
							{
								if (readTextList[j].ReadingFile == nowReadFileName)
								{

									break;
								}

								if(j == ListNum)
								{
									returnNum = readTextList[ListNum].ReadingNo + 1;
									textFile.RegisterReadTextFile(returnNum, nowReadFileName);
								}
							}
						}
						// Only the first script file with a matching name is processed.
						break;
					}
				}
			}

			//jumpタグ「ラベル選択して、そこから始める」
			if (_Label != string.Empty)
			{
				// A known label gives its line index; any other text goes to transNum instead.
				if (Label.ContainsKey(_Label))
				{
					int labelNum = Label[_Label];

					// Play starts on the label line, which the dispatch passes over (or advances
					// past after a jump), as a jump within the file does.
					nowViewLine = labelNum;
				}
				else
				{
					nowViewLine = transNum(_Label);
				}
			}
			// 強制中断セーブ
			else if (onLoadFlag == 1)
			{
				nowViewLine = jumpSavePoint;
			}
			else
			{
				nowViewLine = 0;
			}
		}

		/// <summary>
		/// ロード時のスクリーン位置調整
		/// </summary>
		public void SetLoadScreen()
		{
			// Rebuilds display state after a load from the saved CG, text, sound and filter values
			// held by the command manager.
			SetCgCurrentValue setCgValue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.CgCurrentValue;
			List<CgCurrentValue> cgValueList = setCgValue.CgCurrentValueList;

			for (int i = 0; i < cgValueList.Count; i++)
			{
				// Every CG marked as displayed is reset to 0 before the screen is rebuilt.
				if (cgValueList[i].IsDispFlag == 1)
				{
					cgValueList[i].IsDispFlag = 0;
				}

			}

			// The background CG at "PosBg" drives the thumbnail and the ambient sound; without
			// one, only the thumbnail is cleared.
			CgCurrentValue cgValue = cgValueList.Find(x => x.CgPosition == "PosBg");

			if (cgValue != null)
			{
				if(GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.cgModeTable.ContainsKey(cgValue.CgName))
                {
					CgMode downSampleImageName = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.cgModeTable[cgValue.CgName];

					GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ThumbFile.SetThumbFileName(downSampleImageName.thumbnail_image);
				}
                else
                {
					GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ThumbFile.SetThumbFileName(string.Empty);
				}

				//アンビエントSE隠蔽
				if (SingletonMonoBehaviour<UI.AudioManager>.Instance.AmbSePlayFlag)
				{
					SingletonMonoBehaviour<UI.AudioManager>.Instance.StopAmbSE();
				}

				if(GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.EnvAutoValue.EnvAutoValue != null)
                {
					var envautoValue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.EnvAutoValue.EnvAutoValue.AutoPlayFlag;
					
					if(envautoValue == "ON")
                    {
						if (GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.backGroundTable.ContainsKey(cgValue.CgName))
						{
							BackGround backGroundInfo = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.backGroundTable[cgValue.CgName];

							if (backGroundInfo.envsound_name != string.Empty)
							{
								if (backGroundInfo.envsound_name != SingletonMonoBehaviour<UI.AudioManager>.Instance.SoundNameAmbSE)
								{
									if (SingletonMonoBehaviour<UI.AudioManager>.Instance.AmbSePlayFlag)
									{
										SingletonMonoBehaviour<UI.AudioManager>.Instance.StopAmbSE();
									}

									SingletonMonoBehaviour<UI.AudioManager>.Instance.AmbSeSetUp_ForGame(backGroundInfo.envsound_name);
									SingletonMonoBehaviour<UI.AudioManager>.Instance.PlayAmbSE();
								}
							}
							else
							{
								if (SingletonMonoBehaviour<UI.AudioManager>.Instance.AmbSePlayFlag)
								{
									SingletonMonoBehaviour<UI.AudioManager>.Instance.StopAmbSE();
								}
							}
					}
					}
					else
                    {
						if (SingletonMonoBehaviour<UI.AudioManager>.Instance.AmbSePlayFlag)
						{
							SingletonMonoBehaviour<UI.AudioManager>.Instance.StopAmbSE();
						}
					}
			}
            }
			else
			{
				GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ThumbFile.SetThumbFileName(string.Empty);
			}

			// フェードの初期化
			GameManager.Instance.WrapperManager.GraphicWrapper.SetDisplay("NORMAL", 0, "LINEAR");

			// フィルターの状態を代入
			SetFilterDisp();

			RootPathManager rootPathManger = GameManager.Instance.RootPathManager;
			//顔パネル

			SetTextCurrentValue textCurrentValue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue;

			string userSaveDataBodyName = string.Empty;
			string userSaveDataFaceName = string.Empty;
			string userSaveDataCharaName = textCurrentValue.GetTextCurrentValue().CharaName;
			string BodyFaceKeyName = string.Empty;
			string userSaveSearch = string.Empty;

			bool f_charaName = false;

			int i_panel = 1, saveDataCount = 0, avgDataCount = 0;

			List<int> body_Num = new List<int>();
			List<int> panel_Num = new List<int>();

			facePanelBodyFileName.Clear();
			facePanelFaceFileName.Clear();

			faceCharaName = string.Empty;

			// With a saved body and face, the key is the character name plus the stand name; if no
			// CharaData matches by the last entry, body and face are cleared.
			if (textCurrentValue.GetTextCurrentValue().CharaBody != string.Empty && textCurrentValue.GetTextCurrentValue().CharaFace != string.Empty)
			{
				userSaveDataCharaName = textCurrentValue.GetTextCurrentValue().CharaName;

				userSaveDataFaceName = textCurrentValue.GetTextCurrentValue().CharaFace;

				userSaveDataBodyName = textCurrentValue.GetTextCurrentValue().CharaBody;

				CharaData[] dataCharaBase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadCharaData;

				foreach (CharaData data in dataCharaBase)
				{
					if (data.stand_name == userSaveDataBodyName)
					{
						BodyFaceKeyName = data.name + userSaveDataBodyName;
						break;
					}
					else
					{
						if (saveDataCount == dataCharaBase.Length - 1)
						{
							userSaveDataBodyName = string.Empty;
							userSaveDataFaceName = string.Empty;
						}
					}

					saveDataCount++;
				}

				// Probes panel keys numbered 1 to 15; for example, key "AB" checks "AB1" to "AB15"
				// and records each found bodyFaceValue with its panel number.
				for (i_panel = 1; i_panel <= 15; i_panel++)
				{
					if (rootPathManger.BodySetRootPath.ContainsKey(BodyFaceKeyName + i_panel.ToString()))
					{
						body_Num.Add(rootPathManger.BodySetRootPath[BodyFaceKeyName + i_panel.ToString()].bodyFaceValue);
						panel_Num.Add(i_panel);
					}
				}
			}
			else if (userSaveDataBodyName == string.Empty)
			{

				List<CgCurrentValue> charaCgValueList = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.CgCurrentValue.CgCurrentValueList;

				CharaData[] dataCharaBase = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadCharaData;
				Avgchar[] saveDataCharaAVG = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.LoadAvgchar;

				//エイリアスを考慮した表情パネル処理 立ち絵立ち絵の時に使われる表情画像の差分をファイルの存在を確かめようとするとバグる
				//オリジナルのコマンドでファイル名バグらせる
				//デフォはエディット上で処理、例めぐみ
				foreach (var avgData in saveDataCharaAVG)
				{
					if (userSaveDataCharaName == avgData.name)
					{
						userSaveSearch = userSaveDataCharaName;

						if (avgData.stand_path == 0)
						{
							userSaveDataBodyName = string.Empty;
							userSaveDataFaceName = string.Empty;
							break;
						}

						foreach (var cg in charaCgValueList)
						{
							foreach (var data in dataCharaBase)
							{
								if ((userSaveDataCharaName == data.name) && (cg.CgName == data.stand_name))
								{
									userSaveDataBodyName = cg.CgName;
									userSaveDataFaceName = cg.FaceName;

									f_charaName = true;
								}
							}
						}
					}
					else if ((avgDataCount == saveDataCharaAVG.Length - 1) && !f_charaName)
					{
						userSaveDataBodyName = string.Empty;
						userSaveDataFaceName = string.Empty;
					}

					avgDataCount++;
				}

				// A key that finds no panels clears body and face.
				if (f_charaName)
				{
					BodyFaceKeyName = userSaveDataCharaName + userSaveDataBodyName;

					for (i_panel = 1; i_panel <= 15; i_panel++)
					{
						if (rootPathManger.BodySetRootPath.ContainsKey(BodyFaceKeyName + i_panel.ToString()))
						{
							body_Num.Add(rootPathManger.BodySetRootPath[BodyFaceKeyName + i_panel.ToString()].bodyFaceValue);
							panel_Num.Add(i_panel);
						}
					}
					if (body_Num.Count == 0)
					{
						userSaveDataBodyName = string.Empty;
						userSaveDataFaceName = string.Empty;
					}
				}

				// With no CG on screen, name, body and face are all cleared.
				if (!charaCgValueList.Any())
				{
					userSaveDataBodyName = string.Empty;
					userSaveDataFaceName = string.Empty;
					userSaveDataCharaName = string.Empty;
				}
				else
				{
					// Falls back to any on-screen CG tagged with the speaker's name and probes its
					// panels the same way.
					if (!f_charaName)
					{
						foreach (var charaCgValue in charaCgValueList)
						{
							if (userSaveDataCharaName == charaCgValue.CharaName)
							{
								userSaveDataBodyName = charaCgValue.CgName;
								userSaveDataFaceName = charaCgValue.FaceName;
								userSaveDataCharaName = charaCgValue.CharaName;
								BodyFaceKeyName = userSaveDataCharaName + userSaveDataBodyName;

								for (i_panel = 1; i_panel <= 15; i_panel++)
								{
									if (rootPathManger.BodySetRootPath.ContainsKey(BodyFaceKeyName + i_panel.ToString()))
									{
										body_Num.Add(rootPathManger.BodySetRootPath[BodyFaceKeyName + i_panel.ToString()].bodyFaceValue);
										panel_Num.Add(i_panel);
									}
								}

								if (body_Num.Count == 0)
								{
									userSaveDataBodyName = string.Empty;
									userSaveDataFaceName = string.Empty;
									userSaveDataCharaName = string.Empty;
								}
							}
							else if (saveDataCount == charaCgValueList.Count - 1 && userSaveDataBodyName == string.Empty)
							{
								userSaveDataBodyName = string.Empty;
								userSaveDataFaceName = string.Empty;
								userSaveDataCharaName = string.Empty;
							}

							saveDataCount++;
						}
					}
				}
			}

			// The panel lists are always passed: a body named without a face (the two-field
			// header, or a picture shown with no face) needs them as well.
			SetFacePanel(userSaveDataBodyName, userSaveDataFaceName, userSaveDataCharaName, BodyFaceKeyName, body_Num, panel_Num);

			//名前、テキスト復元
			PushMessage(textCurrentValue.GetTextCurrentValue().SendMessage, textCurrentValue.GetTextCurrentValue().CharaName);

			// ScriptFileName is null when no read has run yet, so it is fetched here.
			if (ScriptFileName == null)
			{
				ScriptFileName = SingletonMonoBehaviour<GlobalManager>.Instance.GetAllScriptFile();
			}
			int j = 0;
			foreach (var value in ScriptFileName)
			{
				// elementNum becomes the index of the first script file whose name contains
				// nowReadFileName.
				if (value.Contains(nowReadFileName))
				{
					elementNum = j;
					break;
				}
				j++;
			}


			// For example, a saved MessageNo of 5 gives nowCurrentNum 4 and currentLine 5;
			// clearing onLoadFlag keeps later reads from being treated as loads.
			if (onLoadFlag == 1)
			{
				oldReadFileName = textCurrentValue.GetTextCurrentValue().ReadTextFile;

				//文字送り改行
				nowCurrentNum = textCurrentValue.GetTextCurrentValue().MessageNo - 1;
				currentLine = textCurrentValue.GetTextCurrentValue().MessageNo;

				onLoadFlag = 0;
				returnFlag = false;
			}

			UI.MessageTextController mtx = UI.AdventureController.GetMessageText();

			//MessageTextControllerで処理移行
			if (!UserSaveData.UserConfig.Text.isFontColor)
			{
				if (mtx != null)
				{
					DataBaseHolder fs = GameManager.Instance.AdvSystemCore.DatabaseHolder;
					FontSetting setting = fs.GetFontSetting("adv_area_textview");

					if (setting.fontcolor_on != string.Empty)
					{
						mtx.SetTextColor(SystemUtility.GetInstance().GetColorData(setting.fontcolor_on));
					}
					else
					{
						mtx.SetTextColor(SystemUtility.GetInstance().GetColorData(setting.fontcolor));
					}

				}
			}

			//BGM、SE再生処理
			BgmValue bgm = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetBgmValue.BgmValue;

			List<SeValue> se = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.SetSeValue.SeValueList;

			// BGM restarts with zero fade from its saved start time; only SE entries with
			// RepeatFlag 0 are replayed.
			if (bgm != null)
			{
				GameManager.Instance.WrapperManager.SoundDataWrapper.PlayBgm(bgm.SoundName, 0, bgm.VolumeValue, bgm.StartTime, bgm.RegFileName, bgm.RegVolumeValue, bgm.LoopFlag, bgm.LoopStartTime);
			}

			foreach (SeValue seValue in se)
			{
				if (seValue.RepeatFlag == 0)
				{
					GameManager.Instance.WrapperManager.SoundDataWrapper.PlaySe(seValue.PlayChannel, seValue.SoundName, seValue.RepeatFlag, seValue.VolumeValue, 0, seValue.StartTime, seValue.RegFileName, seValue.RegVolumeValue);
				}
			}
		}

		/// <summary>
		/// スクリプト未読み込み
		/// </summary>
		/// <returns></returns>
		private string SetDefaultText()
		{
			// Returns "no script" followed by a newline, which ReadFile appends to guiTxt on a
			// read failure.
			return "no script" + "\n";

		}

		/// <summary>
		/// スクリプト通常のテキスト場面反映関数
		/// </summary>
		private void PushMessage(string _message, string _charaname = "", string _charaBody = "", string _charaFace = "", string _voiceFile = "")
		{
			// Sets MessageViewText, passes the name to the window if one exists, and fades the
			// text in at once if it is fully transparent.
			UI.MessageWindowController mwc = UI.AdventureController.GetMessageWindow();
			UI.MessageTextController mtx = UI.AdventureController.GetMessageText();

			//テキスト反映

			MessageViewText = _message;

			if (mwc != null)
			{
				mwc.nameFramText = _charaname;
				mwc.SetMessageWindowData();
			}

			if (mtx != null && mtx.MessageAlpha() == 0.0f)
			{
				mtx.FadeInMessage(0);
			}
		}

		/// <summary>
		/// 構文解析
		/// </summary>
		private void SplitScript()
		{
			// activescriptLine gets exactly one entry per scriptLine entry, so line indices for
			// labels, jumps and jumpSavePoint match the source file.
			activescriptLine.Clear();

			ClearLocal();
			jumpSavePoint = 0;
			nowCount = 0;

			for (int i = 0; i < scriptLine.Length; i++)
			{
				var value = scriptLine[i];

				if (value == string.Empty)
				{
					activescriptLine.Add(string.Empty);
				}
				else if (value.StartsWith("\n"))
				{
					activescriptLine.Add(string.Empty);
				}
				else if (value.StartsWith("\r"))
				{
					// A blank CRLF line arrives as "\r" and is blanked here.
					activescriptLine.Add(string.Empty);
				}
				else if (value.StartsWith("//"))
				{
					activescriptLine.Add(string.Empty);
				}
				else if (value.StartsWith("/*"))
				{
					isCommentOut = value.IndexOf("*/", 2) < 0;
					activescriptLine.Add(string.Empty);
				}
				else if (value.Contains("*/"))
				{
					isCommentOut = false;
					activescriptLine.Add(string.Empty);
				}
				else if (isCommentOut)
				{
					activescriptLine.Add(string.Empty);
				}
				else
				{
					activescriptLine.Add(value.ToString());

					string splitLocalMacro = "(";
					// sldSplit[0] is the text before the first "(", or the whole line if there is
					// none.
					string[] sldSplit = activescriptLine[activescriptLine.Count - 1].Split(splitLocalMacro[0]);

					if (macroFastenCheck)
					{
						string halfFastenMacro = "\\MACRO ";
						sldSplit[0] = sldSplit[0].Replace(halfFastenMacro, string.Empty);
						checkMacroNameDictionary[sldSplit[0]] = i;
					}

					// Each \endtext line advances the message count used for the resume point and
					// for reading registration.
					if (value.ToString().StartsWith("\\endtext"))
					{
						nowCount++;
					}

					// 強制中断セーブ
					// テキストセーブ時に、どこから始めるのかを決める
					if (onLoadFlag == 1)
					{
						TextCurrentValue textCurrentValue = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.TextCurrentValue.GetTextCurrentValue();

						//なぜかtextで発生しているのでtextまでの数までカウントされて2倍になる
						//現在読み込みが終了するtextCountを記録
						if (nowCount == textCurrentValue.MessageNo && jumpSavePoint == 0)
						{
							jumpSavePoint = i + 1;
						}

					}

					//変数やラベル検知
					if (activescriptLine[activescriptLine.Count - 1].StartsWith(":@"))
					{
						//LocalLabel内容を格納
						createLocalLabel(activescriptLine.Count - 1);
					}
					else if (activescriptLine[activescriptLine.Count - 1].StartsWith(":"))
					{
						//GlobalLabel内容を格納
						createLocalLabel(activescriptLine.Count - 1);
					}

					// A define line turns substitution on; from it to the end of the file, every
					// line has each definescriptLine key replaced by plain substring replacement.
					if (activescriptLine[activescriptLine.Count - 1].StartsWith("define"))
					{
						changedefine = true;
						SetDefine(activescriptLine.Count - 1);

						
					}
					if (changedefine)
					{
						// definescriptLine です
						foreach (var defineValueKey in definescriptLine.Keys)
						{
							if (activescriptLine[activescriptLine.Count - 1].Contains(defineValueKey))
							{
								string variableDefine = definescriptLine[defineValueKey];

								// For example, a key "A" with value "B" turns "CAT" into "CBT".
								activescriptLine[activescriptLine.Count - 1] = activescriptLine[activescriptLine.Count - 1].Replace(defineValueKey, variableDefine);
								
							}
						}
					}
				}
			}

			// Reset so the next file substitutes only after it meets its own define line.
			changedefine = false;
		}

		//ローカル変数初期化
		private void ClearLocal()
		{
			// Called at the start of each SplitScript, so local variables do not carry over
			// between files.
			VariableLocal.Clear();
			VariableLocalreplace.Clear();
		}

		//ローカル変数(if)内初期化
		private void ClearIFLocal()
		{
			// Empties the variable tables used inside if blocks.
			VariableIFLocal.Clear();
			VariableIFLocalreplace.Clear();
		}
	}
}
