namespace CaltaDex.System
{
    using UnityEngine;
    using CaltaDex.UI;

    /// <summary>
    /// The dialog and notice windows that the script opens (\DIALOG, \NOTICE, \NOTICEACT). They
    /// are built as DialogManager builds its dialogs and notices; a script dialog takes its message
    /// from the dialog message table (none where the name has no row), its button type and jump
    /// labels from the script, and remembers which label the pressed button chose.
    /// </summary>
    public class DialogWrapper
    {
        private DialogObjectController dialog = null;
        private NoticeWindowController notice = null;
        private string targetLabel = string.Empty;

        /// <summary>
        /// ダイアログを表示する
        /// </summary>
        /// <param name="dialogName">ダイアログメッセージのタスク名</param>
        /// <param name="dialogType">DialogOk, DialogOkCan, DialogYesNo</param>
        /// <param name="okLabel">OK・はいで飛ぶラベル</param>
        /// <param name="cancelLabel">キャンセル・いいえで飛ぶラベル</param>
        public void ShowDialog(string dialogName, string dialogType, string okLabel, string cancelLabel)
        {
            GameObject canvas = GameManager.Instance.CanvasManager.GetCanvasObject();
            Dialog_msg dialogMsg = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetDialogMsg(dialogName);
            LoadSprites loadSprite = new LoadSprites();
            loadSprite.DialogSprites();

            // The label stays empty until a button is pressed; the user action wait waits for it.
            this.targetLabel = string.Empty;
            StatusManager.isScriptShowDialog = true;

            this.dialog = UIManager.Create<DialogObjectController>(canvas, dialogName, string.Empty, false);
            SystemUtility.GetInstance().ResettingControlPanel(canvas, true);
            this.dialog.isScript = true;
            this.dialog.SetPosition(this.dialog.background.GetPosition());
            this.dialog.Show(dialogMsg == null ? string.Empty : dialogMsg.message, dialogType, okLabel, cancelLabel);
            this.dialog.background.SetPosition(Vector3.zero);

            // The control panel behind the dialog keeps clicks off the screen below; closing the
            // dialog closes it.
            int dialogIndex = this.dialog.transform.GetSiblingIndex();
            SystemUtility.GetInstance().ShowControlPanel(dialogIndex - 1, null, 0.6f);

            this.dialog.GetOkButton().onUp.AddListener(() => { this.SelectLabel(okLabel); });
            this.dialog.GetYesButton().onUp.AddListener(() => { this.SelectLabel(okLabel); });
            this.dialog.GetNoButton().onUp.AddListener(() => { this.SelectLabel(cancelLabel); });
            return;
        }

        /// <summary>
        /// ダイアログを閉じる
        /// </summary>
        public void DialogClose()
        {
            this.dialog.Close();
            StatusManager.isScriptShowDialog = false;
            return;
        }

        /// <summary>
        /// True when no script dialog is open (none was made, or it has closed).
        /// </summary>
        public bool GetDialogClose()
        {
            if (this.dialog == null)
            {
                return true;
            }
            return this.dialog.isClose;
        }

        /// <summary>
        /// 押されたボタンの飛び先ラベル (empty until a button is pressed)
        /// </summary>
        public string GetDialogTargetLabel()
        {
            return this.targetLabel;
        }

        /// <summary>
        /// 通知ウィンドウを作成して内容をセットする; NoticeAct shows it.
        /// </summary>
        /// <param name="title">表示する文章</param>
        /// <param name="iconImage">アイコン画像名 (empty for none)</param>
        /// <param name="positionType">アイコンの位置</param>
        /// <param name="titleColor">文字色</param>
        public void NoticeSet(string title, string iconImage, NoticeWindowController.PositionType positionType, string titleColor)
        {
            GameObject canvas = GameManager.Instance.CanvasManager.GetCanvasObject();
            LoadSprites loadSprite = new LoadSprites();
            loadSprite.DialogSprites();

            this.notice = UIManager.Create<NoticeWindowController>(canvas, "NoticeWindowController");

            // As DialogManager.NoticeCreate: a clear control panel behind the notice, which the
            // notice closes with itself.
            int index = this.notice.transform.GetSiblingIndex();
            SystemUtility.GetInstance().ShowControlPanel(index - 1, canvas.transform.Find("ControlPanel").GetComponent<ControlPanel>(), 0f);
            this.notice.SetParam(title, iconImage, positionType, titleColor);
            return;
        }

        /// <summary>
        /// 通知ウィンドウを表示する; it closes by itself after viewTime milliseconds. Nothing happens
        /// once the last notice has closed.
        /// </summary>
        /// <param name="animationType">表示アニメーション</param>
        /// <param name="viewTime">表示時間（ミリ秒）</param>
        /// <param name="isCompel">通知を切る設定でも表示する</param>
        public void NoticeAct(NoticeWindowController.AnimationType animationType, int viewTime, bool isCompel)
        {
            if (this.notice == null)
            {
                return;
            }
            this.notice.SetEndEvent(() => { this.notice = null; });
            this.notice.Show(animationType, viewTime, isCompel);
            return;
        }

        /// <summary>
        /// Records the label of the pressed button and closes the dialog.
        /// </summary>
        private void SelectLabel(string label)
        {
            this.targetLabel = label;
            this.DialogClose();
        }
    }
}
