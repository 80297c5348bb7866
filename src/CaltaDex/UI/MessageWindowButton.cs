/*
 * Drives the message window's menu bar. It wires the lock, auto and skip toggles and every child
 * ButtonController to database-driven visuals, cursor and click sounds, and actions.
 * SetupComponent must run first, because it fills the controller references, the button list and
 * the voice button index that Update, the click handlers and SkipAutoStop use. Auto and skip are
 * kept mutually exclusive, and the choice is mirrored in the shared StatusManager.messageTextMode.
 * Save, load, quick save and quick load clicks run as coroutines: in skip mode they wait until a
 * message is showing, then stop auto or skip before calling AdvSystemUtility.
 */
#define ARK_LOG_ENABLE
#define ARK_WARNING_ENABLE

using CaltaDex.AdvSystem;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    /// <summary>
    /// メッセージウィンドウのボタンコントローラ
    /// </summary>
    public class MessageWindowButton : UIBaseObjectController
    {
        /// <summary>
        /// Directory prefix passed to UISetupFromDB together with each button's key, so every
        /// button on this bar resolves its assets under the same folder.
        /// </summary>
        private const string LastDirectoryName = "menu/";

        /// <summary>
        /// SetupComponent finds this by scene path, and Update finds it again whenever the
        /// reference reads as null.
        /// </summary>
        MessageWindowController messageWindow;
        MessageTextController messageText;
        /// <summary>
        /// Filled in child order by SetupComponent; voiceNum indexes into it, so entries must stay
        /// in the order they were found.
        /// </summary>
        List<ButtonController> buttonList;
        ToggleButtonController lockButton;
        ToggleButtonController autoButton;
        ToggleButtonController skipButton;
        SceneManager sceneManager;

        /// <summary>
        /// ロックボタンのステータス値
        /// </summary>
        public bool isLock = false;

        CanvasGroup canvasGroup = null;

        enum ButtonName
        {
            Close,
            QuickSave,
            QuickLoad,
            Title,
            Save,
            Load,
            Log,
            Config,
            PlayVoice,
            LockButton,
            Auto,       //toggle
            Skip        //toggle
        }

        /// <summary>
        /// Index of the PlayVoiceButton in buttonList; it stays 0 when no child has that name.
        /// </summary>
        int voiceNum = 0;

        /// <summary>
        /// Stops auto or skip on quit, which also records the current mode in
        /// StatusManager.messageContinuation.
        /// </summary>
        void OnApplicationQuit()
        {
            SkipAutoStop();
        }

        /// <summary>
        /// その他コンポーネントをセットアップ
        /// </summary>
        public override void SetupComponent(string imageUIName)
        {

            sceneManager = SceneManager.Instance;

            // Both lookups use fixed hierarchy paths; if a path finds nothing, GameObject.Find
            // returns null and the GetComponent call throws.
            messageWindow = GameObject.Find("MessageWindowObject/UIObject/MessageWindowController").GetComponent<MessageWindowController>();
            messageText = GameObject.Find("MessageWindowObject/UIObject/MessageTextController").GetComponent<MessageTextController>();

            //ロックボタン
            lockButton = transform.Find("LockButton").GetComponent<ToggleButtonController>();
            CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(lockButton, LastDirectoryName, "adv_btn_menu_lock");
            // For each toggle, the action listener is added before the sound listener. The sound
            // plays only when isOn reads false at the moment that listener runs, because the flag
            // overloads return early on true.
            lockButton.onUp.AddListener(LockButton_Click);
            lockButton.onEnter.AddListener(delegate { ButtonSelect("adv_btn_menu_lock", lockButton.ToggleComponent.isOn); });
            lockButton.onUp.AddListener(delegate { ButtonClick("adv_btn_menu_lock", lockButton.ToggleComponent.isOn); });


            autoButton = transform.Find("RadioButton/AutoButton").GetComponent<ToggleButtonController>();
            CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(autoButton, LastDirectoryName, "adv_btn_menu_auto");
            autoButton.onUp.AddListener(AutoButton_Click);
            // Hovering either mode toggle also sets messageWindow.isMouseOver, as hovering any
            // list button does further down.
            autoButton.onEnter.AddListener(delegate { ButtonSelect("adv_btn_menu_auto", autoButton.ToggleComponent.isOn); messageWindow.isMouseOver = true; });
            autoButton.onUp.AddListener(delegate { ButtonClick("adv_btn_menu_auto", autoButton.ToggleComponent.isOn); });
            // Both mode toggles start off at setup whatever the current StatusManager mode is;
            // Update switches them off again only in Normal mode.
            autoButton.ToggleComponent.isOn = false;

            skipButton = transform.Find("RadioButton/SkipButton").GetComponent<ToggleButtonController>();
            CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(skipButton, LastDirectoryName, "adv_btn_menu_skip");
            skipButton.onUp.AddListener(SkipButton_Click);
            skipButton.onEnter.AddListener(delegate { ButtonSelect("adv_btn_menu_skip", skipButton.ToggleComponent.isOn); messageWindow.isMouseOver = true; });
            skipButton.onUp.AddListener(delegate { ButtonClick("adv_btn_menu_skip", skipButton.ToggleComponent.isOn); });
            skipButton.ToggleComponent.isOn = false;

            buttonList = new List<ButtonController>();
            // Passing true includes inactive children, so buttons on a hidden bar are still wired.
            ButtonController[] childNum = GetComponentsInChildren<ButtonController>(true); // the bar is already hidden by the window's setup

            int j = 0;
            // Declared outside the loop, so a child whose name matches no case keeps the previous
            // child's key, or the empty string if it is the first child.
            string taskName = string.Empty;
            foreach (var name in childNum)
            {
                switch (name.name)
                {
                    case "CloseButton":
                        taskName = "adv_btn_menu_windowclose";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        break;
                    case "QuickSaveButton":
                        taskName = "adv_btn_menu_qsave";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        // In replay mode the quick save, quick load, save, load and popup menu
                        // buttons are made non-interactive; the other buttons stay usable.
                        if (GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode())
                        {
                            name.SetInteractive(false);
                        }
                        break;
                    case "QuickLoadButton":
                        taskName = "adv_btn_menu_qload";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        if (GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode())
                        {
                            name.SetInteractive(false);
                        }
                        break;
                    case "TitleButton":
                        taskName = "adv_btn_menu_title";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        break;
                    case "SaveButton":
                        taskName = "adv_btn_menu_save";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        if (GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode())
                        {
                            name.SetInteractive(false);
                        }
                        break;
                    case "LoadButton":
                        taskName = "adv_btn_menu_load";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        if (GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode())
                        {
                            name.SetInteractive(false);
                        }
                        break;
                    case "LogButton":
                        taskName = "adv_btn_menu_log";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        break;
                    case "ConfigButton":
                        taskName = "adv_btn_menu_config";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        break;
                    case "PopUpMenuButton":
                        taskName = "adv_btn_menu_popup";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        if (GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode())
                        {
                            name.SetInteractive(false);
                        }
                        break;
                    case "PlayVoiceButton":
                        taskName = "adv_btn_menu_voice";
                        CaltaDex.System.DBUtility.GetInstance().UISetupFromDB(name, LastDirectoryName, taskName);
                        // j is this child's position in buttonList, because the child is added at
                        // index j further down in the same iteration.
                        voiceNum = j;
                        break;
                }

                // Copied on each iteration so every lambda captures this child's key. Lambdas that
                // captured taskName itself would all read its last value once the loop had
                // finished.
                string buttonTaskName = taskName;

                // Each child routes its release to Button_Click by its GameObject name, so
                // renaming a child in the hierarchy removes its action without any error.
                name.onUp.AddListener(delegate { Button_Click(name.name); });

                if (name.name == "PlayVoiceButton")
                {
                    // For the voice button, the cursor sound plays only while its Button component
                    // is active, because ButtonSelect returns when the flag is true.
                    name.onEnter.AddListener(delegate { ButtonSelect(buttonTaskName, !name.ButtonComponent.IsActive()); });
                }
                else
                {
                    name.onEnter.AddListener(delegate { NormalButtonSelect(buttonTaskName); });
                }
                // The voice button gets no click-sound listener here. Every other button plays its
                // click sound in a listener added after the Button_Click listener.
                if (name.name != "PlayVoiceButton")
                {
                    name.onUp.AddListener(delegate { ButtonClick(buttonTaskName); });
                }
                buttonList.Add(name);
                // buttonList[j] is the same object as name at this point, so the hover flag is
                // attached to this child.
                buttonList[j].onEnter.AddListener(delegate { messageWindow.isMouseOver = true; });
                Debug.Log(j.ToString() + ":" + name.name);
                j++;
                // Reads this object's CanvasGroup; the result is the same on every iteration.
                canvasGroup = gameObject.GetComponent<CanvasGroup>();
            }
        }

        /// <summary>
        /// 通常ボタンの選択音
        /// </summary>
        /// <param name="buttonUigisStr">Buttonの画像</param>
        void NormalButtonSelect(string buttonUigisStr)
        {
            // Looks up the UI data row for the key, loads the row's cursor sound into system SE
            // slot 0 and plays it. Every sound method here uses slot 0, so each new sound replaces
            // the setup of the one before.
            string buttonUigisName = buttonUigisStr;
            DataBaseHolder databaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse fileName = databaseHolder.GetUigis(buttonUigisName);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(fileName.uigissndcursorfilename, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// トグルボタンの選択音
        /// </summary>
        /// <param name="buttonUigisStr">Buttonの画像</param>
        /// <param name="flag">トグルのflagに対応</param>
        void ButtonSelect(string buttonUigisStr, bool flag)
        {
            // When flag is true, as for a toggle that is already on, the method returns and no
            // cursor sound plays.
            if (flag)
            {
                return;
            }
            string buttonUigisName = buttonUigisStr;
            DataBaseHolder databaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse fileName = databaseHolder.GetUigis(buttonUigisName);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(fileName.uigissndcursorfilename, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// 通常ボタンのクリック音
        /// </summary>
        /// <param name="buttonUigisStr">Buttonの画像</param>
        void ButtonClick(string buttonUigisStr)
        {
            string buttonUigisName = buttonUigisStr;
            DataBaseHolder databaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse fileName = databaseHolder.GetUigis(buttonUigisName);
            // Works like the cursor variant but takes the row's click sound file and plays it
            // without any condition.
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(fileName.uigissndclickfileName, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// トグルボタンのクリック音
        /// </summary>
        /// <param name="buttonUigisStr">Buttonの画像</param>
        /// <param name="flag">トグルのflagに対応</param>
        void ButtonClick(string buttonUigisStr, bool flag)
        {
            // Returns silently when flag is true, so a toggle that reads on when it is released
            // plays no click sound.
            if (flag)
            {
                return;
            }
            string buttonUigisName = buttonUigisStr;
            DataBaseHolder databaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse fileName = databaseHolder.GetUigis(buttonUigisName);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(fileName.uigissndclickfileName, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }
        /// <summary>
        /// Runs every frame. It restores lost window references, sets the voice button's
        /// interactivity from the backlog and brings the mode toggles in line with the shared text
        /// mode.
        /// </summary>
        void Update()
        {
            ButtonAnimation();
            if (messageWindow == null)
            {
                messageWindow = GameObject.Find("MessageWindowObject/UIObject/MessageWindowController").GetComponent<MessageWindowController>();
            }
            if (messageText == null)
            {
                messageText = GameObject.Find("MessageWindowObject/UIObject/MessageTextController").GetComponent<MessageTextController>();
            }
            // Only the newest backlog entry decides. A non-empty VoiceFile enables the voice
            // button and an empty one disables it, so a last line without voice greys the button
            // out. With an empty backlog the button keeps its last state.
            List<BackLogData> backLog = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.BackLogData.GetBackLogData();
            // BACKLOGにVOIDファイルが存在しない場合はVOICEボタンを押不可に切り替え
            if (backLog.Count > 0)
            {
                string p = backLog[backLog.Count - 1].VoiceFile;
                if (p != string.Empty)
                {
                    // buttonList is null until SetupComponent has run, so these checks keep Update
                    // from indexing it before setup.
                    if (buttonList != null) buttonList[voiceNum].SetInteractive(true);
                }
                else
                {
                    if (buttonList != null)
                    {
                        buttonList[voiceNum].SetInteractive(false);
                    }
                }
            }
            switch (StatusManager.messageTextMode)
            {
                // Whenever the shared mode is Normal, whatever set it, both toggles are switched
                // off so the bar shows no active mode.
                case StatusManager.MessageTextMode.Normal:
                    if (skipButton.ToggleComponent.isOn)
                    {
                        skipButton.ToggleComponent.isOn = false;
                    }
                    if (autoButton.ToggleComponent.isOn)
                    {
                        autoButton.ToggleComponent.isOn = false;
                    }
                    break;
                case StatusManager.MessageTextMode.Auto:
                    if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto &&
                        autoButton.ToggleComponent.isOn == false)
                    {
                        StatusManager.messageTextMode = StatusManager.MessageTextMode.Auto;
                    }
                    break;
                case StatusManager.MessageTextMode.Skip:
                    if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip &&
                        skipButton.ToggleComponent.isOn == false)
                    {
                        StatusManager.messageTextMode = StatusManager.MessageTextMode.Skip;
                    }
                    break;
            }
        }
        void ButtonAnimation()
        {
        }

        /// <summary> Buttonがクリックされた時の処理 </summary>
        void Button_Click(string objName)
        {
            // Dispatches on the child's GameObject name; a name that matches no case does nothing.
            switch (objName)
            {
                case "CloseButton":
                    // Auto or skip is stopped first, so the continuation mode is recorded before
                    // the window closes.
                    SkipAutoStop();
                    CloseButton_Click();
                    break;
                case "AutoButton":
                    break;
                case "SkipButton":
                    break;
                case "QuickSaveButton":
                    // Set before the coroutine starts, so the flag is already raised during any
                    // wait for a message in skip mode.
                    StatusManager.isQuickSaveDelay = true;
                    StartCoroutine(QuickSaveWaitTextEnd());
                    break;
                case "QuickLoadButton":
                    StartCoroutine(QuickLoadWaitTextEnd());
                    break;
                case "TitleButton":
                    SkipAutoStop();
                    AdvSystemUtility.GetInstance().TitleButton_Click();
                    break;
                case "SaveButton":
                    // Save, load and config all raise isCanNotClick at once, before any wait;
                    // nothing in this file clears it.
                    StatusManager.isCanNotClick = true;
                    StartCoroutine(SaveWaitTextEnd());
                    break;
                case "LoadButton":
                    StatusManager.isCanNotClick = true;
                    StartCoroutine(LoadWaitTextEnd());
                    break;
                case "LogButton":
                    SkipAutoStop();
                    AdvSystemUtility.GetInstance().LogButton_Click();
                    break;
                case "ConfigButton":
                    StatusManager.isCanNotClick = true;
                    SkipAutoStop();
                    AdvSystemUtility.GetInstance().ConfigButton_Click();
                    break;
                case "PopUpMenuButton":
                    SkipAutoStop();
                    // Auto or skip is stopped first, then the popup menu is created at
                    // Vector3.zero.
                    AdvSystemUtility.GetInstance().CreatePopupmenu(Vector3.zero);
                    break;
                case "PlayVoiceButton":
                    // Voice replay is the only action here that neither stops auto or skip nor
                    // waits.
                    AdvSystemUtility.GetInstance().PlayVoiceButton_Click();
                    break;
            }
        }

        /// <summary>
        /// CloseButtonが押された時の処理
        /// </summary>
        void CloseButton_Click()
        {
            messageWindow.CloseMessageWindow();
        }

        /// <summary>
        /// In skip mode this waits until StatusManager.isMessageShowing is true; otherwise it acts
        /// in the frame it starts. Auto or skip is stopped right before the save screen opens, so
        /// messageContinuation records the mode at that moment.
        /// </summary>
        private global::System.Collections.IEnumerator SaveWaitTextEnd()
        {
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                yield return new WaitUntil(() => StatusManager.isMessageShowing);
            }
            SkipAutoStop();
            AdvSystemUtility.GetInstance().SaveButton_Click();
            yield return null;
        }

        /// <summary>
        /// Same sequence as SaveWaitTextEnd, ending with the load screen instead.
        /// </summary>
        private global::System.Collections.IEnumerator LoadWaitTextEnd()
        {
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                yield return new WaitUntil(() => StatusManager.isMessageShowing);
            }
            SkipAutoStop();
            AdvSystemUtility.GetInstance().LoadButton_Click();
            yield return null;
        }

        /// <summary>
        /// Same sequence as SaveWaitTextEnd, ending with a quick save.
        /// </summary>
        private global::System.Collections.IEnumerator QuickSaveWaitTextEnd()
        {
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                yield return new WaitUntil(() => StatusManager.isMessageShowing);
            }
            SkipAutoStop();
            AdvSystemUtility.GetInstance().QuickSaveButton_Click();
            yield return null;
        }

        /// <summary>
        /// Uses the same skip-mode wait, then clears pending interaction before the quick load.
        /// </summary>
        private global::System.Collections.IEnumerator QuickLoadWaitTextEnd()
        {
            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                yield return new WaitUntil(() => StatusManager.isMessageShowing);
            }
            //ユーザーアクション時の待ちを解除
            GameManager.Instance.WrapperManager.WaitWrapper.StopUserActionWait();
            // The select menu is deleted and any open dialog is closed, so neither is still on
            // screen when the quick load runs.
            GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();
            if (!GameManager.Instance.WrapperManager.DialogWrapper.GetDialogClose())
            {
                GameManager.Instance.WrapperManager.DialogWrapper.DialogClose();
            }
            // Auto or skip is stopped as the last step before QuickLoadButton_Click.
            SkipAutoStop();
            AdvSystemUtility.GetInstance().QuickLoadButton_Click();
            yield return null;
        }

        /// <summary>
        /// AutoButtonが押された時の処理
        /// </summary>
        public void AutoButton_Click()
        {
            // Skip is switched off first, so auto and skip are never on together.
            if (skipButton.ToggleComponent.isOn)
            {
                messageText.SkipStop();
                skipButton.ToggleComponent.isOn = false;
            }

            // isOn is read as it stands when this handler runs. True stops auto and sets Normal
            // mode; false starts auto and sets Auto mode.
            if (autoButton.ToggleComponent.isOn)
            {
                //Autoを切る
                messageText.StopAutoMessage();
                StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
            }
            else
            {
                //Autoを開始
                messageText.AutoStart();
                StatusManager.messageTextMode = StatusManager.MessageTextMode.Auto;
            }
        }

        /// <summary>
        /// SkipButtonが押されたときの処理
        /// </summary>
        public void SkipButton_Click()
        {
            // Auto is switched off first, the mirror of AutoButton_Click, keeping the two modes
            // exclusive.
            if (autoButton.ToggleComponent.isOn)
            {
                //Autoを切る
                messageText.StopAutoMessage();
                autoButton.ToggleComponent.isOn = false;
            }

            // True stops skip and sets Normal mode; false starts skip and sets Skip mode.
            if (skipButton.ToggleComponent.isOn)
            {
                //スキップを切る
                messageText.SkipStop();
                StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
            }
            else
            {
                //スキップ開始
                messageText.SkipStart();
                StatusManager.messageTextMode = StatusManager.MessageTextMode.Skip;
            }
        }

        /// <summary>
        /// 外部からオート送り実行時に使用
        /// </summary>
        /// <param name="flag"></param>
        public void SetAutoButtonIsOn(bool flag)
        {
            // Sets only the toggle's state; neither messageText nor StatusManager.messageTextMode
            // changes here.
            autoButton.ToggleComponent.isOn = flag;
        }

        /// <summary>
        /// スキップ送りを実行時に使用
        /// </summary>
        /// <param name="flag"></param>
        public void SetSkipButtonIsOn(bool flag)
        {
            // As with SetAutoButtonIsOn, this changes the skip toggle alone.
            skipButton.ToggleComponent.isOn = flag;
        }

        /// <summary>
        /// オート送りとスキップ送り停止
        /// </summary>
        public void SkipAutoStop()
        {
            //復帰時にオート送りかスキップの記録を行う
            StatusManager.messageContinuation = StatusManager.messageTextMode;

            // Skip is checked before auto, so at most one stop call runs. Either the toggle or the
            // shared mode triggers it: with mode Skip and the toggle already off, SkipStop is
            // still called.
            if (skipButton.ToggleComponent.isOn || StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
            {
                messageText.SkipStop();
                // The toggle is cleared only if it was on, so a stop triggered by the mode alone
                // leaves the toggle untouched.
                if (skipButton.ToggleComponent.isOn)
                {
                    skipButton.ToggleComponent.isOn = false;
                }
            }
            else if (autoButton.ToggleComponent.isOn || StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
            {
                // Reached only when skip is neither toggled nor active, so auto is stopped only in
                // that case.
                messageText.StopAutoMessage();
                if (autoButton.ToggleComponent.isOn)
                {
                    autoButton.ToggleComponent.isOn = false;
                }
            }
        }

        /// <summary>
        /// ロックボタンが押された時の処理
        /// </summary>
        void LockButton_Click()
        {
            // Flips isLock on each click; nothing else in this file reads it.
            if (isLock == false)
            {
                isLock = true;
            }
            else
            {
                isLock = false;
            }
        }

        /// <summary>
        /// Returns the auto toggle itself, so callers can read or change its state directly.
        /// </summary>
        public ToggleButtonController GetAutoToggleButton()
        {
            return autoButton;
        }
    }//END class
}//END namespace
