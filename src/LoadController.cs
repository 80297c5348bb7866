/*
 * Drives the load screen. Initialize wires each file panel's click events and shows the screen. A
 * panel click either swaps two slots (in change mode) or, when save data exists, asks for
 * confirmation and starts a coroutine. The coroutine waits until no dialog is open, stops audio
 * and wrapper activity, and decrypts the slot's file. It then restores the saved variables and
 * command list and, for a novel-scene save, switches to the adventure scene and reloads the
 * scenario. It shares the current file mode and selection fields with the base class.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using CaltaDex;
using CaltaDex.System;
using CaltaDex.AdvSystem;
using CaltaDex.UI;

/// <summary>
/// An order of -2 runs this component's Unity callbacks before scripts left at the default order of
/// 0.
/// </summary>
[DefaultExecutionOrder(-2)]
public class LoadController : SaveLoadBase
{
	private const float AnimationTime = 0.5f;

	public override void Initialize()
	{
		List<FilePanelViewController> filePanelViewList = CommonInitialize();

		foreach (FilePanelViewController pageView in filePanelViewList) {
			for (int i = 0; i < pageView.FilePanelList.Count; i++) {
				// The index is copied into a variable scoped to each iteration because a C#
				// for-loop variable is shared between iterations. Lambdas capturing i directly
				// would all see the final count.
				int value = i;
				FilePanelController filePanel = pageView.GetFilePanel(i);

				filePanel.onPanelClick.AddListener(() => Panel_Click(value, filePanel));
				filePanel.onChangeClick.AddListener(() => Change_Click(value, filePanel));
				filePanel.onDeleteClick.AddListener(() => Delete_Click(value, filePanel));
				filePanel.onLockClick.AddListener(() => Lock_Click(value, filePanel));
			}
		}

		Show();
	}

	private void Panel_Click(int value, FilePanelController filePanel)
	{
		// Locked panels go straight to the load dialog, ahead of the user-action guard and the
		// save-data checks below.
		if (filePanel.filePanelStatus == FilePanelController.FilePanelStatus.Lock) {
			ShowLoadDialog(this.gameObject, filePanel, new Vector3(0, 0, 0));
			return;
		}

		// While user actions are blocked, clicks on unlocked panels are ignored.
		if (StatusManager.isNotUserAction) {
			return;
		}

		if (fileMode == FilePanelMode.Change) {

			// In change mode, the clicked panel is the second slot of a swap whose first slot was
			// stored in currentSelectFile. After the swap, the panels and new-icon markers are
			// redrawn and the mode returns to Normal.
			StatusManager.isSaveDataSwapFlag = false;
			//ChangeModeを終了する
			currentSelectFile.SetFilePanelStatus(FilePanelController.FilePanelStatus.Normal);

			//データの差し替え
			SwapFilePanelData(currentSelectFile, filePanel);

			currentSelectFile = null;

			UpdateFilePanel(true);
			UpdateNewIcon();
			//モードをもとに戻す
			fileMode = FilePanelMode.Normal;
		} else {
			//セーブデータの存在チェック
			if (filePanel.filePanelType == FilePanelController.FilePanelType.NormalSave) {
				// An empty normal or quick slot ends the click here. Other panel types, such as
				// auto saves, skip this existence check.
				if (!filePanel.IsExistSaveData()) {
					return;
				}
			} else if (filePanel.filePanelType == FilePanelController.FilePanelType.QuickSave) {
				if (!filePanel.IsExistQuickSaveData()) {
					return;
				}
			}

			if (fileMode == FilePanelMode.Normal) {
				//ロード確認ダイアログメッセージを表示
				ShowLoadDialog(this.gameObject, filePanel, new Vector3(0, 0, 0));
			}
		}
	}

	private void ShowLoadDialog(GameObject parent, FilePanelController panel, Vector3 pos)
	{
		// When the dialog setting is on, loading starts only from the Yes button. When it is off,
		// loading starts at once.
		if (CaltaDex.System.UserSaveData.UserConfig.System.isShowDialog) {
			GameManager.Instance.DialogManager.Create("LoadButton_Click");

			GameManager.Instance.DialogManager.SetYesButtonEvent(() => {
				StartCoroutine(LoadFileData(panel));
			});
		} else {
			StartCoroutine(LoadFileData(panel));
		}
	}

	private IEnumerator LoadFileData(FilePanelController panel)
	{
		while (true) {

			// The coroutine checks once per frame until no dialog exists, so it does not continue
			// while the confirmation dialog is still closing.
			if (!GameManager.Instance.DialogManager.IsCreateDialog()) {

				StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal;

				SingletonMonoBehaviour<AudioManager>.Instance.ChangeTitleBGMFlag = false;
				SingletonMonoBehaviour<AudioManager>.Instance.AllStopSound(false);
				GameManager.Instance.WrapperManager.WaitWrapper.StopUserActionWait();
				GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();

				if (!GameManager.Instance.WrapperManager.DialogWrapper.GetDialogClose()) {
					GameManager.Instance.WrapperManager.DialogWrapper.DialogClose();
				}

				string type = string.Empty;
				// The panel type's name picks the file prefix, for example NormalSave becomes
				// Save. That prefix and the panel id are passed on to build the save file name.
				SetSaveType(panel.filePanelType.ToString(), out type);

				PackSaveData decodeData = null;
				string ext = SaveUtility.RenameSaveFileName(type, panel.id.ToString());

				DataEncrypt dataEncrypt = new DataEncrypt();
				// If reading or decrypting fails, loading ends without retrying.
				if (dataEncrypt.ReadAndDecript<PackSaveData>(ext, out decodeData) == true) {

					// Restoring the in-game, permanent and local variables and the command list
					// happens before the scene switch, so the new scene starts from the loaded
					// state.
					SingletonMonoBehaviour<GlobalManager>.Instance.ResetAllVariable(decodeData.saveVariableData.saveIngames,
					                                                                decodeData.saveVariableData.savePermans,
					                                                                decodeData.saveVariableData.saveLocalVariable);

					GameManager.Instance.AdvSystemCore.ResetCommndClassList(decodeData);

					//シーンによって処理を変えてみる
					if (decodeData.saveListManager.loadSceneType == (int)AdvSaveSceneManager.SceneLoadType.TYPE_NOVELSECENE) {

						// Only saves recorded as the novel scene switch to the adventure scene
						// with a black fade and reload the scenario from this panel's slot. Any
						// other scene type just sets the game-display flag.
						StatusManager.isSceneFromLoad = true;
						StatusManager.isShowMessageWindow = true;
						SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.SetScene(new AdventureSceneController(), CaltaDex.AdvSystem.SceneManager.FadeType.Black);
						GameManager.Instance.AdvSystemCore.LoadScenarioFile(string.Empty, string.Empty, panel.filePanelType.ToString(), panel.id, false);
						StatusManager.isSceneFromTitle = false;
						StatusManager.isSceneFromGame = false;
						StatusManager.isGameDisplay = false;
					} else {
						StatusManager.isGameDisplay = true;
					}

					yield break;//while抜ける
				}

				yield break;
			}

			yield return new WaitForEndOfFrame();
		}
	}

	/// <summary>
	/// Unknown type names fall back to the Save prefix, the same as NormalSave.
	/// </summary>
	void SetSaveType(string saveType, out string type)
	{
		switch (saveType) {
		case "NormalSave":
			type = "Save";
			break;
		case "QuickSave":
			type = "QuickSave";
			break;
		case "AutoSave":
			type = "AutoSave";
			break;
		default:
			type = "Save";
			break;
		}
	}
}
