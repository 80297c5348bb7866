/*
 * Drives the save screen. Initialize gets the file panel views from CommonInitialize and binds
 * each panel's click, change, delete and lock events, passing the panel's position in its view. It
 * force-locks every panel of a view whose first panel is a quick or auto save, then shows the
 * screen. A panel click either finishes a swap started in Change mode or, in Normal mode, saves to
 * that panel, with a confirmation dialog when the config asks for one. After saving, a coroutine
 * waits for the dialog and the save notice to close. Then, when configured and shown as a
 * subscene, it restores the message window and goes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using CaltaDex.UI;
using CaltaDex.System;
using CaltaDex.AdvSystem;

namespace CaltaDex.UI
{
    /// <summary>
    /// Runs this component's Unity callbacks before those of components at the default order 0.
    /// </summary>
    [DefaultExecutionOrder(-1)]
    public class SaveController : SaveLoadBase
    {

        #region Constructor

        public SaveController()
        {
        }

        #endregion

        #region Public Method

        public override void Initialize()
        {
            var FilePanelControllerList = CommonInitialize();

            foreach (var FilePanelView in FilePanelControllerList)
            {
                for (int i = 0; i < FilePanelView.FilePanelList.Count; i++)
                {
                    // A for-loop variable is shared across iterations, so this copy gives each
                    // lambda its own index; capturing i would hand every listener the final value.
                    int value = i;
                    FilePanelController filePanel = FilePanelView.GetFilePanel(i);

                    filePanel.onPanelClick.AddListener(() =>
                    {
                        this.Panel_Click(value, filePanel);
                    });

                    filePanel.onChangeClick.AddListener(() =>
                    {
                        this.Change_Click(value, filePanel);
                    });

                    filePanel.onDeleteClick.AddListener(() =>
                    {
                        this.Delete_Click(value, filePanel);
                    });

                    filePanel.onLockClick.AddListener(() =>
                    {
                        this.Lock_Click(value, filePanel);
                    });
                }
                //オートセーブ、クイックセーブをロックにする
                if (FilePanelView.FilePanelList[0].filePanelType == FilePanelController.FilePanelType.QuickSave
                || FilePanelView.FilePanelList[0].filePanelType == FilePanelController.FilePanelType.AutoSave)
                {
                    foreach (var item in FilePanelView.FilePanelList)
                    {
                        item.ForcePanelLock();
                    }
                }
            }

            Show();
        }
        #endregion

        #region Private Method

        private void Panel_Click(int value, FilePanelController filePanel)
        {
            // Locked panels, and any click made while user actions are blocked, are ignored.
            if (filePanel.filePanelStatus == FilePanelController.FilePanelStatus.Lock)
            {
                return;
            }

            if (StatusManager.isNotUserAction)
            {
                return;
            }

            // In Change mode, currentSelectFile holds the panel picked first and this click is the
            // target. The two panels' data are swapped, the selection is cleared, the panels and
            // new icon are refreshed, and the mode returns to Normal. Other modes do nothing.
            if (fileMode == FilePanelMode.Change)
            {
                StatusManager.isSaveDataSwapFlag = false;

                currentSelectFile.SetFilePanelStatus(FilePanelController.FilePanelStatus.Normal);

                SwapFilePanelData(currentSelectFile, filePanel);
                currentSelectFile = null;

                UpdateFilePanel(true);
                UpdateNewIcon();
                fileMode = FilePanelMode.Normal;
            }
            else if (fileMode == FilePanelMode.Normal)
            {
                ShowSaveDialog(filePanel);
            }
        }

        private void ShowSaveDialog(FilePanelController panel)
        {
            string dialogKey = string.Empty;

            if (panel.IsExistSaveData())
                dialogKey = "OverwriteSaveButton_Click";
            else
                dialogKey = "SaveButton_Click";

            // When dialogs are enabled, the save runs only after Yes is pressed; otherwise it runs
            // at once. Either way, the current page is stored in StatusManager first.
            if (CaltaDex.System.UserSaveData.UserConfig.System.isShowDialog)
            {
                GameManager.Instance.DialogManager.Create(dialogKey, null, null);
                GameManager.Instance.DialogManager.SetYesButtonEvent(() =>
                {
                    StatusManager.isSaveLoadCurrentPageNum = currentPage;
                    SaveAfter_Action(panel);
                });
            }
            else
            {
                StatusManager.isSaveLoadCurrentPageNum = currentPage;
                SaveAfter_Action(panel);
            }
        }

        private void SaveAfter_Action(FilePanelController filePanel)
        {
            // Data is written before the coroutine starts, so the waits below only delay the
            // notice and the return.
            SaveFileData(filePanel);
            StartCoroutine(Coroutine_Wait());
        }

        /// <summary>
        /// セーブ後の待機処理
        /// </summary>
        private IEnumerator Coroutine_Wait()
        {

            // Waits for a still-open confirmation dialog to close before showing the save notice,
            // then waits for that notice to close.
            if (GameManager.Instance.DialogManager.IsCreateDialog())
            {
                yield return new WaitUntil(() =>
                      GameManager.Instance.DialogManager.IsClose());
            }

            GameManager.Instance.DialogManager.NoticeCreate("SaveNotice", null);

            if (GameManager.Instance.DialogManager.IsCreateNotice())
            {
                yield return new WaitUntil(() =>
                    GameManager.Instance.DialogManager.IsNoticeCloce());
            }

            // Goes back only when the save-end-return option is on and the save screen is open as
            // a subscene.
            if (CaltaDex.System.UserSaveData.UserConfig.System.isSaveEndReturn && SingletonMonoBehaviour<SceneManager>.Instance.isSubScene)
            {
                // When the game screen isn't shown, the adventure message window's UI object is
                // re-enabled before going back. The name lookup is retried once after a frame and
                // skipped if still not found.
                if (!StatusManager.isGameDisplay)
                {
                    GameObject obj = GameObject.Find("AdventureSceneController");
                    if (obj == null)
                    {
                        // Waits one frame, then looks for the controller again.
                        yield return null;
                        obj = GameObject.Find("AdventureSceneController");
                    }

                    if (obj != null)
                    {
                        var UIObject = obj.transform.Find("MessageWindowObject").Find("UIObject");

                        UIObject.gameObject.SetActive(true);
                        StatusManager.isShowMessageWindow = true;
                    }
                }

                SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.Black);
            }

            yield break;
        }

        /// <summary>
        /// Create save data from param.
        /// </summary>
        /// <param name="panel">Fileパネル</param>
        private void SaveFileData(FilePanelController panel)
        {
            panel.SaveToData();
            UpdateNewIcon();

            Save_UserSaveDataLock();
        }
        #endregion
    }
}
