using UnityEngine;
using CaltaDex.System;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// アドベンチャー統合のシステムコア: owns the database holder, the script parser and the main
	/// camera, and is the way in to the scenario for the screens: loading a script (from a file and
	/// label, or from a save slot), advancing it, jumping in it, and resetting it.
	/// </summary>
	/// <remarks>
	/// The parser is a MonoBehaviour, so it lives on its own object "ScriptParser", made on the
	/// first Init and kept across scene loads like the other managers; its Init adds the error
	/// manager and the script status beside it. Later Init calls (after a scene reload) keep it
	/// and only take the holder and camera again.
	/// </remarks>
	public class AdvSystemCore
	{
		#region getter/setter
		/// <summary>
		/// データベース (the DataBaseHolder on the "DataBaseHolder" object)
		/// </summary>
		public DataBaseHolder DatabaseHolder { get; private set; }

		/// <summary>
		/// スクリプトパーサー
		/// </summary>
		public ScriptParser ScriptParser { get; private set; }

		/// <summary>
		/// メインカメラ, kept so that a screen can switch it back on after it was switched off.
		/// </summary>
		public Camera mainCamera { get; private set; }
		#endregion

		/// <summary>
		/// 初期化
		/// </summary>
		public void Init()
		{
			DatabaseHolder = GameObject.Find("DataBaseHolder").GetComponent<DataBaseHolder>();

			if (ScriptParser == null)
			{
				GameObject parserObject = new GameObject("ScriptParser");
				Object.DontDestroyOnLoad(parserObject);
				ScriptParser = parserObject.AddComponent<ScriptParser>();
				ScriptParser.Init();
			}

			GetMainCamera();
		}

		/// <summary>
		/// メインカメラを取得する
		/// </summary>
		public Camera GetMainCamera()
		{
			mainCamera = Camera.main;
			return mainCamera;
		}

		/// <summary>
		/// シナリオを読み込む. With a save type and slot id the command state and the resume point
		/// come from that save and an empty file name means the saved file; with id -1 the file is
		/// read from the label (or from its top when the label is empty).
		/// </summary>
		/// <param name="fileName">スクリプトファイル名</param>
		/// <param name="labelName">開始ラベル</param>
		/// <param name="saveType">セーブの種類 (NormalSave/Save, QuickSave, AutoSave)</param>
		/// <param name="saveId">セーブ番号 (-1 for none)</param>
		/// <param name="isDebug">デバッグ画面からの開始</param>
		public void LoadScenarioFile(string fileName, string labelName, string saveType, int saveId, bool isDebug)
		{
			BaseScriptStatus status = ScriptParser.GetComponent<BaseScriptStatus>();
			status.SetStatus(saveType, saveId);

			ScriptParser.debugModeFlag = isDebug;

			string scriptName = fileName;
			if (scriptName == string.Empty)
			{
				scriptName = status.FileName;
			}
			ScriptParser.ReadScript(scriptName, labelName);
		}

		/// <summary>
		/// シナリオを次へ進める: runs the script up to the next thing to show or wait for.
		/// </summary>
		public void ScriptProgress()
		{
			ScriptParser.DispatchScript();
		}

		/// <summary>
		/// 指定のスクリプトファイルのラベルへ移動する (the target of a menu choice or a dialog button).
		/// </summary>
		public void ScriptJump(string fileName, string labelName)
		{
			ScriptParser.GoAnotherSCR(fileName, labelName);
		}

		/// <summary>
		/// Clears the wait state that a scenario step left behind, so that the next step runs on
		/// input again.
		/// </summary>
		public void ResetAdvSystemCore()
		{
			StatusManager.isScriptWait = false;
			StatusManager.isNextOrder = true;
			StatusManager.isClickNextOrder = true;
			StatusManager.UserActionWait = WaitScriptController.UserActionWaitType.None;
			StatusManager.WaitCancelType = WaitScriptController.CancelType.None;
			ScriptParser.scriptDelayFlag = false;
			ScriptParser.delayTime = 0;
		}

		/// <summary>
		/// セーブデータからコマンドの状態を復元する
		/// </summary>
		public void ResetCommndClassList(PackSaveData data)
		{
			GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ResetSaveData(data);
		}
	}
}
