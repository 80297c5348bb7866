/*
 * Shows a message dialog with either a single OK button or a Yes/No pair, all skinned from
 * database records. SetupComponent must run first: it finds the parts, wires each button's sound
 * and result listeners, and hides the dialog at a Y scale of 0. Show opens it with a vertical
 * scale tween and allows button clicks only once the tween time has passed. A press stores a
 * result code and a target label that callers read back. Close plays the reverse tween, then sets
 * isClose and destroys the object. While open, the dialog holds the StatusManager flags
 * isShowDialog, isStopSceneUpdate and isWaiting; they are cleared again on destroy.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.System;

namespace CaltaDex.UI
{
    /// <summary>
    /// <para>ダイアログ表示</para>
    /// </summary>
    public class DialogObjectController : UIBaseObjectController
    {
        private ButtonController yesButton;
        private ButtonController noButton;
        private ButtonController okButton;
        private TextMeshProUGUI windowText;

        /// <summary>
        /// Result of the last press: -1 before any press, 1 for Yes or OK, 0 for No.
        /// GetDialogResult returns it.
        /// </summary>
        private int lastPushButton = -1;
        /// <summary>
        /// Holds the okTarget or noTarget argument of Show, set when the matching button is
        /// pressed.
        /// </summary>
        private string targetLabel = string.Empty;

        /// <summary>
        /// Directory used for the database skin lookups of the background and the buttons.
        /// </summary>
        private string LastDirectoryName = "common/";

        public ImageController background { get; private set; }

        /// <summary>
        /// False from Show until the close tween has finished.
        /// </summary>
        public bool isClose { get; private set; }

        /// <summary>
        /// When true, right-click does not close the dialog.
        /// </summary>
        public bool isScript { get; set; }

        /// <summary>
        /// The names match the type strings that Show accepts, though Show takes the type as a
        /// string rather than as this enum.
        /// </summary>
        public enum ButtonType
        {
            DialogOk,
            DialogOkCan,
            DialogYesNo
        }

        private void Update()
        {
            if (Input.GetMouseButtonDown(1))
            {
                if (StatusManager.isShowDialog)
                {
                    if (!isScript)
                    {
                        Close();
                    }
                }
            }

            // Re-sets isShowDialog every frame until the close tween ends, so the flag stays true
            // while this dialog is up even if other code clears it.
            if (!isClose)
            {
                StatusManager.isShowDialog = true;
            }
        }

        /// <summary>
        /// Clears the flags the dialog sets, and also isNotUserAction, however the object ends up
        /// destroyed.
        /// </summary>
        protected override void OnDestroy()
        {
            StatusManager.isWaiting = false;
            StatusManager.isShowDialog = false;
            StatusManager.isNotUserAction = false;
            StatusManager.isStopSceneUpdate = false;
        }

        public override void SetupComponent(string imageUIName)
        {     
            base.SetupComponent(imageUIName);

            background = transform.Find("BackGround").GetComponent<ImageController>();
            DBUtility.GetInstance().UISetupFromDB(background, LastDirectoryName, "common_dialog_bg");
            
            windowText = transform.Find("Text").GetComponent<TextMeshProUGUI>();
            DBUtility.GetInstance().UISetupFromDB(windowText, "common_dialog_area_text");

            yesButton = FindChild(gameObject, "YesButton").GetComponent<ButtonController>();
            noButton = FindChild(gameObject, "NoButton").GetComponent<ButtonController>();
            okButton = FindChild(gameObject, "OkButton").GetComponent<ButtonController>();
           
            DBUtility.GetInstance().UISetupFromDB(yesButton, LastDirectoryName, "common_btn_yes");
            DBUtility.GetInstance().UISetupFromDB(noButton, LastDirectoryName, "common_btn_no");
            DBUtility.GetInstance().UISetupFromDB(okButton, LastDirectoryName, "common_btn_ok");
            
            // onUp listeners run in the order they were added. The result code is stored before
            // the click sound plays, and Show later adds the target-label listener after these.
            yesButton.onUp.AddListener(() => { lastPushButton = 1; });
            yesButton.onEnter.AddListener(() => {NormalButtonSelect("common_btn_yes"); });
            yesButton.onUp.AddListener(() => { ButtonClick("common_btn_yes"); });
            noButton.onUp.AddListener(() => { lastPushButton = 0; });
            noButton.onEnter.AddListener(() => {NormalButtonSelect("common_btn_no"); });
            noButton.onUp.AddListener(() => { ButtonClick("common_btn_no"); });
           
            okButton.onUp.AddListener(() => { lastPushButton = 1; });
            okButton.onEnter.AddListener(() => {NormalButtonSelect("common_btn_ok");});
            okButton.onUp.AddListener(() => { ButtonClick("common_btn_ok"); });

            // Starts hidden at Y scale 0; Show's DOScaleY to 1 grows it from there, so the dialog
            // opens vertically.
            gameObject.SetActive(false);
            gameObject.GetComponent<RectTransform>().localScale = new Vector3(1.0f, 0.0f, 1.0f);

            // isShowDialog is already raised at setup, before Show is called.
            StatusManager.isShowDialog = true;
        }

        /// <summary>
        /// Normal_PopUp_Buttonにカーソルを合わせたときのSEを鳴らします
        /// </summary>
        /// <param name="buttonUigisStr">再生するuigisID</param>
        private void NormalButtonSelect(string buttonUigisStr)
        {
            string targetUigisId = buttonUigisStr;
            DataBaseHolder DatabaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // Looks up the uigis record by id and plays its cursor sound through system SE slot 0.
            UiDataSourse UigisData = DatabaseHolder.GetUigis(targetUigisId);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(UigisData.uigissndcursorfilename, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// Normal_PopUp_Buttonをクリックしたときのクリック音を鳴らします
        /// </summary>
        /// <param name="buttonUigisStr">UIのUigisID</param>
        private void ButtonClick(string buttonUigisStr)
        {
            // isWaiting stays true from the first press until the dialog is destroyed.
            StatusManager.isWaiting = true;

            string targetUigisId = buttonUigisStr;
            DataBaseHolder DatabaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse UigisData = DatabaseHolder.GetUigis(targetUigisId);
            // Same lookup as NormalButtonSelect, but plays the record's click sound.
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(UigisData.uigissndclickfileName, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// type defaults to "DialogOK"; text replaces the whole message.
        /// </summary>
        public void Show(string text = "", string type = "DialogOK", string okTarget = null, string noTarget = null)
        {
            StatusManager.isStopSceneUpdate = true;

            isClose = false;

            // Clicks are blocked during the opening tween. The DelayedCalls below enable them
            // again after DIALOG_ANIMATION_SPEED seconds, the same time the tween takes.
            yesButton.GetComponent<Image>().raycastTarget = false;
            noButton.GetComponent<Image>().raycastTarget = false;
            okButton.GetComponent<Image>().raycastTarget = false;

            // These listeners are added, not replaced. After several Show calls all of them run,
            // and the one added last sets targetLabel last.
            okButton.onUp.AddListener(() => { targetLabel = okTarget; });
            yesButton.onUp.AddListener(() => { targetLabel = okTarget; });
            noButton.onUp.AddListener(() => { targetLabel = noTarget; });

            gameObject.SetActive(true);
            gameObject.GetComponent<RectTransform>().DOScaleY(1.0f, Sysconf.Instance.DIALOG_ANIMATION_SPEED);

            windowText.text = text;

            // Any other type string matches no case, so button visibility stays as it was and
            // clicks stay blocked.
            switch (type)
            {
                case "DialogOk":
                // Both spellings select the single OK button.
                case "DialogOK":
                    DOVirtual.DelayedCall(Sysconf.Instance.DIALOG_ANIMATION_SPEED, () => { okButton.GetComponent<Image>().raycastTarget = true; });
                    okButton.SetActive(true);
                    yesButton.SetActive(false);
                    noButton.SetActive(false);
                    break;
                case "DialogYesNo":
                // Both names use the Yes/No pair; there is no separate OK-Cancel layout.
                case "DialogOkCan":
                    DOVirtual.DelayedCall(Sysconf.Instance.DIALOG_ANIMATION_SPEED, () => { yesButton.GetComponent<Image>().raycastTarget = true; });
                    DOVirtual.DelayedCall(Sysconf.Instance.DIALOG_ANIMATION_SPEED, () => { noButton.GetComponent<Image>().raycastTarget = true; });
                    okButton.SetActive(false);
                    yesButton.SetActive(true);
                    noButton.SetActive(true);
                    break;
            }
        }
        public void Close()
        {
            // Clicks are blocked at once so that no press lands during the closing tween.
            yesButton.GetComponent<Image>().raycastTarget = false;
            noButton.GetComponent<Image>().raycastTarget = false;
            okButton.GetComponent<Image>().raycastTarget = false;

            gameObject.GetComponent<RectTransform>().pivot.Set(0.5f, 0.5f);
            SystemUtility.GetInstance().CloseControlPanel(Sysconf.Instance.DIALOG_ANIMATION_SPEED);
            gameObject.GetComponent<RectTransform>().DOScaleY(0, Sysconf.Instance.DIALOG_ANIMATION_SPEED);
            // Both calls wait the tween time, so isClose turns true and the object is destroyed
            // right after the dialog has shrunk to 0.
            DOVirtual.DelayedCall(Sysconf.Instance.DIALOG_ANIMATION_SPEED, () => { isClose = true; });
            // Destroy here is the private parameterless method below, passed as the callback.
            DOVirtual.DelayedCall(Sysconf.Instance.DIALOG_ANIMATION_SPEED, Destroy);
        }
        /// <summary>
        /// <para>表示中の文字列の一部を置き換える</para>
        /// </summary>
        /// <param name="beforeText">置き換え前の文字列</param>
        /// <param name="afterText">置き換え後の文字列</param>
        public void ChangeMessageText(string beforeText, string afterText)
        {
            // Replaces every occurrence. For example, beforeText "{0}" and afterText "3" turn "Use
            // {0} items?" into "Use 3 items?". With no match the text is unchanged, and an empty
            // beforeText makes string.Replace throw.
            string text = windowText.text.Replace(beforeText, afterText);
            windowText.text = text;
        }

        public ButtonController GetYesButton()
        {
            return yesButton;
        }

        public ButtonController GetNoButton()
        {
            return noButton;
        }

        public ButtonController GetOkButton()
        {
            return okButton;
        }

        public string GetTargetLabel()
        {
            return targetLabel;
        }

        public int GetDialogResult()
        {
            return lastPushButton;
        }

        private void Destroy()
        {
            // Clears the wait and scene-stop flags before destroying; OnDestroy then clears them
            // again along with the rest.
            StatusManager.isWaiting = false;
            StatusManager.isStopSceneUpdate = false;
            UnityEngine.Object.Destroy(gameObject);
        }
    }
}
