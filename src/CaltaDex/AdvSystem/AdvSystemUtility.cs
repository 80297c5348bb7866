using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex.AdvSystem
{
	/// <summary>
	/// アドベンチャーユーティリティ
	/// The actions of the game screen's buttons, popup menu and shortcuts: the screens it opens
	/// over the game (save, load, config, help, backlog, popup menu), quick save and quick load,
	/// the voice replay, and the ways out to the title and out of the game.
	/// </summary>
	public class AdvSystemUtility
	{
		#region field
		/// <summary>
		/// シングルトンのインスタンス
		/// </summary>
		private static AdvSystemUtility utilityInstance = new AdvSystemUtility();

		/// <summary>
		/// クイックセーブのファイル名の頭 (QuickSave001.dat …)
		/// </summary>
		private const string QuickSaveType = "QuickSave";
		#endregion

		#region method
		/// <summary>
		/// インスタンスを取得
		/// </summary>
		/// <returns>The instance.</returns>
		public static AdvSystemUtility GetInstance()
		{
			return utilityInstance;
		}

		#region 画面呼び出し
		/// <summary>
		/// セーブボタン
		/// Takes the screenshot for the save thumbnail (with the message window hidden) and opens
		/// the save screen over the game.
		/// </summary>
		public void SaveButton_Click()
		{
			HideMessageWindow();
			ScreenshotCapture.Instance.Capture();

			SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Save;
			SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new SaveLoadSceneController());
		}

		/// <summary>
		/// ロードボタン
		/// Opens the load screen over the game; the message window comes back when it closes.
		/// </summary>
		public void LoadButton_Click()
		{
			HideMessageWindow();

			SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Load;
			SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new SaveLoadSceneController());
		}

		/// <summary>
		/// コンフィグボタン
		/// </summary>
		public void ConfigButton_Click()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new ConfigSceneController());
		}

		/// <summary>
		/// ヘルプボタン
		/// </summary>
		public void HelpButton_Click()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new HelpSceneController());
		}

		/// <summary>
		/// ログボタン
		/// </summary>
		public void LogButton_Click()
		{
			CreateBacklog();
		}

		/// <summary>
		/// バックログの表示
		/// The backlog fades in over the game; a right click or its back button closes it.
		/// </summary>
		public void CreateBacklog()
		{
			SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Backlog;
			SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new BacklogSceneController());
		}

		/// <summary>
		/// バックログを閉じる
		/// </summary>
		public void CloseBacklog()
		{
			StatusManager.isShowBacklog = false;
			SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.None);
		}

		/// <summary>
		/// ポップアップメニューの表示
		/// Opens the popup menu over the game at once, with its own opening animation. The menu
		/// takes its place from the "adv_area_popupmenu" row (PopupMenuController.Initialize), so
		/// pos does not move it.
		/// </summary>
		/// <param name="pos">呼び出し位置</param>
		public void CreatePopupmenu(Vector3 pos)
		{
			StatusManager.isShowPopupmenu = true;

			SingletonMonoBehaviour<SceneManager>.Instance.SceneType = SceneManager.TabType.Popupmenu;
			SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new PopupmenuSceneController(), false);
		}

		/// <summary>
		/// ポップアップメニューの戻るボタン
		/// Marks the menu closed; the menu removes itself right after this.
		/// </summary>
		public void BackButton_Click()
		{
			StatusManager.isShowPopupmenu = false;
		}
		#endregion

		#region タイトル・終了
		/// <summary>
		/// タイトルに戻るボタン
		/// </summary>
		public void TitleButton_Click()
		{
			SystemUtility.GetInstance().TitleButton_Click();
		}

		/// <summary>
		/// 終了ボタン
		/// </summary>
		public void EndButton_Click()
		{
			GameManager.Instance.SystemCore.Check_Exit();
		}
		#endregion

		#region クイックセーブ・ロード
		/// <summary>
		/// クイックセーブボタン
		/// Takes the screenshot and writes the next quick save once it is ready.
		/// </summary>
		public void QuickSaveButton_Click()
		{
			CoroutineHandler.StartStaticCoroutine(QuickSave_Coroutine());
		}

		/// <summary>
		/// クイックセーブのコルーチン
		/// The screenshot is taken at the end of a frame, so the save waits for it. The quick-save
		/// delay that the message window's button set ends with the save.
		/// </summary>
		private IEnumerator QuickSave_Coroutine()
		{
			ScreenshotCapture.Instance.Capture();
			yield return new WaitUntil(() => ScreenshotCapture.Instance.GetScreenShotData() != null);

			SaveUtility.QuickSave();
			StatusManager.isQuickSaveDelay = false;
		}

		/// <summary>
		/// クイックロードボタン
		/// Loads the newest quick save the way the load screen loads a slot. Nothing happens when
		/// there is no quick save.
		/// </summary>
		public void QuickLoadButton_Click()
		{
			if (!Directory.Exists(SaveUtility.SaveDataPath))
			{
				return;
			}

			// The newest quick save file, by its write time.
			string latestName = string.Empty;
			global::System.DateTime latestDateTime = global::System.DateTime.MinValue;
			foreach (string fileName in Directory.GetFiles(SaveUtility.SaveDataPath, QuickSaveType + "*.dat"))
			{
				global::System.DateTime writeTime = File.GetLastWriteTime(fileName);
				if (writeTime > latestDateTime)
				{
					latestDateTime = writeTime;
					latestName = fileName;
				}
			}
			if (latestName == string.Empty)
			{
				return;
			}

			// "…\QuickSave003.dat" gives 3; the save folder path may use either separator.
			string saveName = latestName.Substring(latestName.LastIndexOfAny(new char[] { '/', '\\' }) + 1);
			int id = int.Parse(Path.GetFileNameWithoutExtension(saveName).Substring(QuickSaveType.Length));

			PackSaveData saveData = null;
			DataEncrypt dataEncrypt = new DataEncrypt();
			if (!dataEncrypt.ReadAndDecript(SaveUtility.RenameSaveFileName(QuickSaveType, id.ToString()), out saveData))
			{
				return;
			}

			StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal;
			SingletonMonoBehaviour<AudioManager>.Instance.ChangeTitleBGMFlag = false;
			SingletonMonoBehaviour<AudioManager>.Instance.AllStopSound(false);

			SingletonMonoBehaviour<GlobalManager>.Instance.ResetAllVariable(saveData.saveVariableData.saveIngames,
			                                                                saveData.saveVariableData.savePermans,
			                                                                saveData.saveVariableData.saveLocalVariable);
			GameManager.Instance.AdvSystemCore.ResetCommndClassList(saveData);

			if (saveData.saveListManager.loadSceneType == (int)AdvSaveSceneManager.SceneLoadType.TYPE_NOVELSECENE)
			{
				StatusManager.isSceneFromLoad = true;
				StatusManager.isShowMessageWindow = true;
				SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
				GameManager.Instance.AdvSystemCore.LoadScenarioFile(string.Empty, string.Empty, QuickSaveType, id, false);
				StatusManager.isSceneFromTitle = false;
				StatusManager.isSceneFromGame = false;
				StatusManager.isGameDisplay = false;
			}
			else
			{
				StatusManager.isGameDisplay = true;
			}
		}

		/// <summary>
		/// バックログのシーンジャンプ
		/// Goes back to the message of a backlog entry: once the confirm dialog has gone, the state
		/// packed at that message (variables, pictures, music, text) is restored and the game
		/// resumes its file there, as a load does with a save. The later entries are dropped, as
		/// their text has not been read in the new run.
		/// </summary>
		public void SceneJump(BackLogData logData)
		{
			CoroutineHandler.StartStaticCoroutine(SceneJump_Coroutine(logData));
		}

		private IEnumerator SceneJump_Coroutine(BackLogData logData)
		{
			while (GameManager.Instance.DialogManager.IsCreateDialog())
			{
				yield return null;
			}

			SetCommandManager commandManager = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager;
			SetBackLogData log = commandManager.BackLogData;
			List<BackLogData> backLog = log.GetBackLogData();
			backLog.RemoveRange(backLog.IndexOf(logData) + 1, backLog.Count - backLog.IndexOf(logData) - 1);
			PackSaveData saveData = new DataEncrypt().Unpack<PackSaveData>(logData.SaveData);
			SingletonMonoBehaviour<GlobalManager>.Instance.ResetAllVariable(saveData.saveVariableData.saveIngames,
			                                                                saveData.saveVariableData.savePermans,
			                                                                saveData.saveVariableData.saveLocalVariable);
			GameManager.Instance.AdvSystemCore.ResetCommndClassList(saveData);
			commandManager.BackLogData = log;

			GameManager.Instance.WrapperManager.WaitWrapper.StopUserActionWait();
			GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();
			if (!GameManager.Instance.WrapperManager.DialogWrapper.GetDialogClose())
			{
				GameManager.Instance.WrapperManager.DialogWrapper.DialogClose();
			}
			StatusManager.isShowBacklog = false;
			StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal;
			SingletonMonoBehaviour<AudioManager>.Instance.ChangeTitleBGMFlag = false;
			SingletonMonoBehaviour<AudioManager>.Instance.AllStopSound(false);

			StatusManager.isSceneFromLoad = true;
			StatusManager.isShowMessageWindow = true;
			SingletonMonoBehaviour<SceneManager>.Instance.SetScene(new AdventureSceneController(), SceneManager.FadeType.Black);
			BaseScriptStatus status = GameManager.Instance.AdvSystemCore.ScriptParser.GetComponent<BaseScriptStatus>();
			status.SetJumpStatus();
			GameManager.Instance.AdvSystemCore.ScriptParser.ReadScript(status.FileName, string.Empty);
			StatusManager.isSceneFromTitle = false;
			StatusManager.isSceneFromGame = false;
			StatusManager.isGameDisplay = false;
		}
		#endregion

		#region その他
		/// <summary>
		/// ボイス再生ボタン
		/// Plays again the voice of the last line shown (the newest backlog entry).
		/// </summary>
		public void PlayVoiceButton_Click()
		{
			List<BackLogData> backLog = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.BackLogData.GetBackLogData();
			if (backLog.Count == 0)
			{
				return;
			}
			string voiceFile = backLog[backLog.Count - 1].VoiceFile;
			if (voiceFile == string.Empty)
			{
				return;
			}
			SingletonMonoBehaviour<AudioManager>.Instance.VoiceSetUp_NonChannel(voiceFile);
			SingletonMonoBehaviour<AudioManager>.Instance.PlayVoice_NonChannel();
		}

		/// <summary>
		/// 当たり判定の追加
		/// Lays a clear button over an area of the parent, drawn last so that it takes the pointer
		/// (config rows use it to show their help text).
		/// </summary>
		/// <param name="parent">親オブジェクト</param>
		/// <param name="size">当たり判定のサイズ</param>
		/// <param name="position">当たり判定の位置 (anchored)</param>
		/// <returns>当たり判定のボタン</returns>
		public ButtonController AddCollider(GameObject parent, Vector2 size, Vector3 position)
		{
			ButtonController collider = UIManager.Create<ButtonController>(parent, "Collider", string.Empty);
			RectTransform rectTransform = collider.GetComponent<RectTransform>();
			rectTransform.sizeDelta = size;
			rectTransform.anchoredPosition3D = position;
			collider.GetComponent<Image>().color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
			collider.transform.SetAsLastSibling();
			return collider;
		}

		/// <summary>
		/// メッセージウィンドウを隠す
		/// The save and load screens show the message window again when they close.
		/// </summary>
		private void HideMessageWindow()
		{
			GameObject adventure = GameObject.Find("AdventureSceneController");
			adventure.transform.Find("MessageWindowObject/UIObject").gameObject.SetActive(false);
			StatusManager.isShowMessageWindow = false;
		}
		#endregion
		#endregion
	}
}
