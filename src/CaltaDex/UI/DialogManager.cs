/*
 * Creates and tracks the confirmation dialog and notice window, keeping at most one of each in its
 * fields. Create looks up the message for a task name, blocks user action and builds the dialog
 * under the canvas or a given parent. It moves the cursor to the dialog if configured, shows a
 * control panel just below it and wires Yes and No to Destory, which closes it and lifts the
 * block. A Yes on a title-back dialog also starts a coroutine that waits for the close and then
 * runs TitleBack. The remaining members act on the current dialog or notice and need them to
 * exist.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

namespace CaltaDex.UI
{
	public class DialogManager
	{
        /// <summary>
        /// ダイアログウィンドウの変数
        /// </summary>
        private DialogObjectController dialog;

        /// <summary>
        /// 通知ウィンドウの変数
        /// </summary>
        private NoticeWindowController notice;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        public DialogManager()
        {
            //do nothing
        }

        /// <summary>
        /// ダイアログ作成
        /// </summary>
        /// <returns></returns>
        public DialogObjectController Create(string taskname, GameObject parent = null, ControlPanel panel = null)
        {
            // While a dialog is held, Create returns null instead of opening a second one.
            if( dialog != null )
            {
                return null;
            }

            // User action is blocked before anything is built; Destory lifts it, apart from the
            // unknown-task case below.
            StatusManager.isNotUserAction = true;
            LoadSprites loadSprite = new LoadSprites();
            loadSprite.DialogSprites();

            //ダイアログオブジェクト生成
            Dialog_msg dialogMsg = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetDialogMsg(taskname);
            // An unknown task name yields no dialog, and the user-action block set above is lifted.
            if (dialogMsg == null)
            {
                StatusManager.isNotUserAction = false;
                return null;
            }

            if (parent == null)
            {
                // Without a parent the dialog goes on the main canvas, and the control panel is
                // reset there.
                dialog = UIManager.Create<DialogObjectController>(GameManager.Instance.CanvasManager.GetCanvasObject(), taskname, string.Empty, false);
                SystemUtility.GetInstance().ResettingControlPanel(GameManager.Instance.CanvasManager.GetCanvasObject(), true);
            }
            else
            {
                dialog = UIManager.Create<DialogObjectController>(parent, taskname, string.Empty, false);
                // Under a FadeCanvas parent the control panel on the object named Canvas is reset
                // instead of the parent's.
                if(parent.name != "FadeCanvas")
                {
                    SystemUtility.GetInstance().ResettingControlPanel(parent, false);
                }
                else
                {
                    GameObject canvas = GameObject.Find("Canvas");
                    SystemUtility.GetInstance().ResettingControlPanel(canvas, false);
                }
            }
            // The dialog takes the background's position before Show, and the background is set to
            // zero only after Show.
            dialog.SetPosition(dialog.background.GetPosition());

            dialog.Show(dialogMsg.message , dialogMsg.button_type, null, null);
            dialog.background.SetPosition(Vector3.zero);

			// マウスカーソル設定
			if (System.UserSaveData.UserConfig.System.isCursorTracking)
			{
				// With cursor tracking on, the mouse is moved to the dialog's position.
				GameManager.Instance.MouseCursorManager.SetMouseCursorPos(dialog.GetPosition().x, dialog.GetPosition().y);
			}

            if (parent != null)
            {
                if(parent.name != "FadeCanvas")
                {
                    int dialogIndex = dialog.transform.GetSiblingIndex();
                    // The index one below the dialog's sibling index is passed, e.g. a dialog at 5
                    // gives 4.
                    SystemUtility.GetInstance().ShowControlPanel(dialogIndex - 1, panel, 0.6f);
                }
                else
                {
                    GameObject canvas = GameObject.Find("Canvas");
                    // Under FadeCanvas the panel is shown by LastShowControlPanel, with no index.
                    SystemUtility.GetInstance().LastShowControlPanel(panel, 0.6f);
                }
            }
            else
            {
                int dialogIndex = dialog.transform.GetSiblingIndex();
				SystemUtility.GetInstance().ShowControlPanel(dialogIndex - 1, panel, 0.6f);
            }

            //はいいいえボタン登録
            dialog.GetNoButton().onUp.AddListener(Destory);
            // Listeners run in the order added, so on Yes, Destory runs before any title-back or
            // SetYesButtonEvent handler.
            dialog.GetYesButton().onUp.AddListener(Destory);

            //タイトルに戻るダイアログ用
            if(StatusManager.isTitleBackDialog)
            {
                // For a title-back dialog, Yes also starts a coroutine that waits for the close
                // before going to the title.
                dialog.GetYesButton().onUp.AddListener( () => 
                    {
                        CoroutineHandler.StartStaticCoroutine(Coroutine_TitleBack("Title"));
                    } );
                // The flag is cleared at once, so only this one dialog gets the title-back
                // handler.
                StatusManager.isTitleBackDialog = false;
            }

            return dialog;
        }

        /// <summary>
        /// タイトルに戻るコルーチン
        /// </summary>
        /// <returns></returns>
        private IEnumerator Coroutine_TitleBack(string name)
        {
            while (true)
            {
                // Polls once per frame until the current dialog reports closed, then stops; only
                // the name Title triggers TitleBack.
                if (GameManager.Instance.DialogManager.IsClose())
                {
                    if (name == "Title")
                    {
                        TitleBack();
                    }
                    yield break;
                }
                yield return null;
            }            
        }

        /// <summary>
        /// タイトルに戻る (after the confirm dialog's Yes, or at once with confirm dialogs off)
        /// </summary>
        public void TitleBack()
        {
            //BGMストップ処理
            SingletonMonoBehaviour<AudioManager>.Instance.AllStopSound(true);

            //タイトルに戻るシーン
            SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.SetScene(new CaltaDex.AdvSystem.TitleSceneController(), CaltaDex.AdvSystem.SceneManager.FadeType.Cross);

            //スクリプトの待ちを解除（選択肢・ダイアログ・時間待ち）
            GameManager.Instance.WrapperManager.WaitWrapper.StopUserActionWait();
            // User-action waits are stopped and the pending wait cancelled before the adventure
            // core is reset.
            GameManager.Instance.WrapperManager.WaitWrapper.WaitCancel();
            GameManager.Instance.AdvSystemCore.ResetAdvSystemCore();
            //メニューをクリア
            GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();

            //オブジェクト生成データを削除
            GameManager.Instance.WrapperManager.GraphicWrapper.Destroy();

            //文章表示基準枠
            if (!GameManager.Instance.WrapperManager.DialogWrapper.GetDialogClose())
            {
                GameManager.Instance.WrapperManager.DialogWrapper.DialogClose();
            }

            //顔グラ
            if(AdventureController.GetMessageWindow() != null)
            {
                AdventureController.GetMessageWindow().FacePanelRemove();
            }
        }

        /// <summary>
        /// ダイアログを作成したかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsCreateDialog()
        {
            if( dialog == null )
            {
                return false;
            }
            return true;
        }

		public bool IsClose()
		{
			// Reads the current dialog directly, so a dialog must have been created.
			return dialog.isClose;
		}

        public void Destory()
        {
		    // Closes the dialog and lifts the user-action block set by Create; the dialog field
		    // keeps its value.
		    dialog.Close();
            StatusManager.isNotUserAction = false;
        }

        public void ChangeMessageText( string beforeText, string afterText)
		{
            // ChangeMessageText and the button accessors below all act on the current dialog and
            // need one to exist.
            dialog.ChangeMessageText(beforeText, afterText);
		}

		public void SetYesButtonEvent(UnityAction method)
		{
			// Adds the listener after Create's own, so it runs after Destory.
			dialog.GetYesButton().onUp.AddListener(method);
		}

		public ButtonController GetYesButtonEvent()
		{
			return dialog.GetYesButton();
		}

		public void SetNoButtonEvent(UnityAction method)
		{
			dialog.GetNoButton().onUp.AddListener(method);
		}

		public ButtonController GetNoButtonEvent()
		{
			return dialog.GetNoButton();
		}

		public void SetOkButtonEvent(UnityAction method)
		{
			dialog.GetOkButton().onUp.AddListener(method);
		}

		public ButtonController GetOkButtonEvent()
		{
			return dialog.GetOkButton();
		}

        #region 通知ウィンドウ作成

        /// <summary>
        /// 通知ウィンドウ作成
        /// </summary>
        /// <returns></returns>
        public NoticeWindowController NoticeCreate(string taskname, GameObject parent = null)
        {
            // Like Create, returns null while a notice is held.
            if (notice != null)
            {
                return null;
            }
            LoadSprites loadSprite = new LoadSprites();
            loadSprite.DialogSprites();
            // With report messages off, no window is made and the still-null notice field is
            // returned.
            if (System.UserSaveData.UserConfig.System.isShowReportMsg == true)
            {

                if (parent == null)
                {
                    notice = UIManager.Create<NoticeWindowController>(GameManager.Instance.CanvasManager.GetCanvasObject(), "NoticeWindowController", string.Empty, false);
                }
                else
                {
                    notice = UIManager.Create<NoticeWindowController>(parent, "NoticeWindowController", string.Empty, false);
                }

                UiDataSourse uiGis = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("common_notice_bg");

                // メッセージ取得
                Dialog_msg dialogMsg = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetDialogMsg(taskname);

                int index = notice.transform.GetSiblingIndex();
                // The control panel found at Canvas/ControlPanel is placed one index below the
                // notice, with 0f where Create passes 0.6f.
                SystemUtility.GetInstance().ShowControlPanel(index - 1, GameObject.Find("Canvas/ControlPanel").GetComponent<ControlPanel>(), 0f);
                notice.SetParam(dialogMsg.message, string.Empty, NoticeWindowController.PositionType.IconLeft, "#FFFFFF");
                // The notice fades in using the initial value of the common_notice_bg UI data.
                notice.Show(NoticeWindowController.AnimationType.FadeInNormal, uiGis.uigisinitialvalue, true);
            }

            return notice;
        }

        /// <summary>
        /// 通知ウィンドウを作成したかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsCreateNotice()
        {
            if (notice == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 通知が閉じたかどうか
        /// </summary>
        /// <returns></returns>
        public bool IsNoticeCloce()
        {
            // Needs a notice to exist; with report messages off, NoticeCreate leaves it null.
            return notice.isClose;
        }
        #endregion
    }
}
