/*
 * Reveals a script message character by character in a TextMeshPro text area, and runs the normal,
 * auto and skip reading modes through shared StatusManager flags. Clicks go through
 * ClickShowMessageText or ShowMessageText into StartMessageText. StartMessageText either advances
 * the script through GameManager or, while a wait is running, cancels the tweens and starts
 * Coroutine_ShowMessage on the parser's current MessageViewText. MessageWaitCoroutine runs a wait
 * routine supplied by the static OnMessageWaitCoroutine event, then resets the text and starts the
 * reveal. EndShowMessage is the common finishing step: it shows everything and clears
 * isMessageShowing.
 */
using CaltaDex.System;
using DG.Tweening;
using System.Collections;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    /// <summary>
    /// Initialize or InitializeSampleText has to run before the other members, because most of them
    /// dereference messageText without a null check.
    /// </summary>
    public class MessageTextController : UIBaseObjectController
    {
        /// <summary>
        /// Supplies the routine that MessageWaitCoroutine starts on this component, given the wait
        /// time from WaitScriptController.
        /// </summary>
        public delegate IEnumerator OnMessageWaitCoroutineHandler(float waitTime);
        /// <summary>
        /// StartMessageText calls this to get the running tween it has to kill when a click cuts a
        /// wait short.
        /// </summary>
        public delegate Tween TweenHandler();

        /// <summary>
        /// If several handlers subscribe, invoking the event calls each of them, but only the
        /// IEnumerator returned by the last one is started.
        /// </summary>
        public static event OnMessageWaitCoroutineHandler OnMessageWaitCoroutine;
        /// <summary>
        /// StartMessageText stops its interrupt branch early when nothing subscribes, after only
        /// clearing isRunning.
        /// </summary>
        public static event TweenHandler TweenEvent;

        private string oldText = string.Empty;
        /// <summary>
        /// The coroutine handles are kept so OnDestroy and the Stop methods can end the matching
        /// routine. The coroutine field holds the MessageWaitCoroutine started from
        /// StartMessageText.
        /// </summary>
        private Coroutine showMessageRoutine;
        private Coroutine autoRoutine;
        private Coroutine skipRoutine;
        private Coroutine coroutine;
        /// <summary>
        /// A click sets this while a reveal is running. Coroutine_ShowMessage then breaks out
        /// before the next character, and EndShowMessage clears it again.
        /// </summary>
        private bool isStopMessage = false;
        private TextMeshProUGUI messageText;
        /// <summary>
        /// Cached TMP_TextInfo of messageText. Its characterCount is the upper bound of the reveal
        /// loop.
        /// </summary>
        private TMP_TextInfo messageTextInfo;
        /// <summary>
        /// When true, the controller drives the config preview text: colours come from the preview
        /// font setting, and StartMessageText shows a help text instead of moving the script
        /// forward.
        /// </summary>
        private bool isSampleText = false;
        private CanvasGroup canvasGroup;
        private const float SlowMessageSppedValue = 3.0f;
        private const float FastMessageSpeedValue = 0.5f;

        /// <summary>
        /// Together with oldFileNum, this is the last script position whose colour was chosen, so
        /// the colour is only worked out again when the position changes. Starting at -1 makes the
        /// first line always count as new.
        /// </summary>
        private int oldLineNum = -1;
        private int oldFileNum = 0;

        //! MessageWaitCorutineが処理中か
        Coroutine waitCoroutine;
        /// <summary>
        /// True from the start of MessageWaitCoroutine until its wait finishes. StartMessageText
        /// reads it to choose between cutting the wait short and advancing the script.
        /// </summary>
        private bool isRunning = false;

        /// <summary>
        /// The last fade tween from FadeInMessage or FadeOutMessage, which is killed when a click
        /// interrupts a wait.
        /// </summary>
        private Tween fadeTween;
        /// <summary>
        /// Records that auto mode was asked for. SkipStop uses it to go back to auto after a skip,
        /// and StopAutoMessage clears it.
        /// </summary>
        private bool autoFlag;

        /// <summary>
        /// Stops each of the four stored coroutine handles that is set. Unity would also stop them
        /// with the component, but the explicit calls keep the order clear.
        /// </summary>
        protected override void OnDestroy()
        {
            if (this.showMessageRoutine != null)
            {
                StopCoroutine(this.showMessageRoutine);
            }
            if (this.autoRoutine != null)
            {
                StopCoroutine(this.autoRoutine);
            }
            if (skipRoutine != null)
            {
                StopCoroutine(this.skipRoutine);
            }
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
        }

        public void Initialize()
        {
            this.isSampleText = false;
            StatusManager.isMessageShowing = false;
            // DOTween is initialised here, before FadeInMessage or FadeOutMessage can create
            // tweens.
            DOTween.Init();
            this.messageText = this.transform.GetComponentInChildren<TextMeshProUGUI>();
            // Applies the database layout for the text area. ForceMeshUpdate then regenerates the
            // mesh so that textInfo matches that setup before MessageInit caches it.
            DBUtility.GetInstance().UISetupFromDB(this.messageText, "adv_area_textview");
            this.messageText.ForceMeshUpdate();
            this.MessageInit();

            // FadeInMessage and FadeOutMessage return without doing anything while no CanvasGroup
            // is found here.
            canvasGroup = this.gameObject.GetComponent<CanvasGroup>();
        }

        /// <summary>
        /// Loads the parser's current text and hides every character and line. EndShowMessage at
        /// the end then sets maxVisibleCharacters to int.MaxValue and the lines to TEXT_MAXLINE, so
        /// the net result is fully shown text in Normal mode.
        /// </summary>
        private void MessageInit()
        {
            this.messageText.text = GameManager.Instance.AdvSystemCore.ScriptParser.MessageViewText;
            this.messageTextInfo = this.messageText.textInfo;
            this.messageText.maxVisibleCharacters = 0;
            this.messageText.maxVisibleLines = 0;
            this.messageText.useMaxVisibleDescender = true;
            //! サンプル文字用
            this.messageText.fontSize = 20.0f;  //! 内容文の初期文字サイズ指定
            StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
            this.EndShowMessage();
        }

        /// <summary>
        /// Points the controller at an outside preview text object. If user colours are off, the
        /// colour comes from the preview font setting; otherwise it is the user's chosen colour.
        /// </summary>
        public void InitializeSampleText(TextMeshProUGUI obj, string showtext)
        {
            this.isSampleText = true;
            StatusManager.isMessageShowing = false;
            this.messageText = obj;
            this.messageText.ForceMeshUpdate();

            if (!UserSaveData.UserConfig.Text.isFontColor)
            {
                DataBaseHolder DatabaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                FontSetting messageFontSetting = DatabaseHolder.GetFontSetting("config_area_opacitysample");
                this.SetTextColor(SystemUtility.GetInstance().GetColorData(messageFontSetting.fontcolor));
            }
            else
            {
                this.SetTextColor(SystemUtility.GetInstance().GetColorData(UserSaveData.UserConfig.Text.FontColorValue));
            }
            this.messageTextInfo = this.messageText.textInfo;
            this.messageText.useMaxVisibleDescender = true;
            this.messageText.text = showtext;
            this.EndShowMessage();
            StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
       
        }

        /// <summary>
        /// Unity stops coroutines when the object is disabled, so on enable the user colour is
        /// applied again and whichever mode StatusManager still records is restarted.
        /// </summary>
        protected override void OnEnable()
        {
            if (this.messageText != null)
            {
                if (UserSaveData.UserConfig.Text.isFontColor)
                {
                    SetTextColor(SystemUtility.GetInstance().GetColorData(UserSaveData.UserConfig.Text.FontColorValue));
                }
                //! 文章表示中
                if (StatusManager.isMessageShowing && StatusManager.messageTextMode == StatusManager.MessageTextMode.Normal)
                {
                    // The normal-mode reveal only resumes when a message was part-way through
                    // being shown.
                    this.StartMessageText();
                }
                if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
                {
                    this.SkipStart();
                }
                if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
                {
                    this.AutoStart();
                }
            }
        }

        public void SetTextColor(Color color)
        {
            messageText.color = color;
        }

        public Color GetTextColor()
        {
            return messageText.color;
        }

        /// <summary>
        /// A click during a reveal only sets the stop flag, so the current message is completed at
        /// once. A click after the reveal moves on only in Normal mode; in Auto or Skip this method
        /// does nothing once the text is fully shown.
        /// </summary>
        public void ClickShowMessageText()
        {

            if (StatusManager.isMessageShowing)
            {
                //! 文章表示中は、文章表示ストップフラグを立てる
                this.isStopMessage = true;
            }
            else
            {
                if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Normal)
                {
                    //! 文章が表示されていない時にタッチしたら、次の文章に備えて文章表示リセット

                    this.StartMessageText();
                }
            }
        }

        /// <summary>
        /// Used by the auto and skip loops. Unlike ClickShowMessageText it does not check the mode,
        /// only that no message is being shown.
        /// </summary>
        public void ShowMessageText()
        {
            if (!StatusManager.isMessageShowing)
            {
                //! 文章非表示の場合にマウスをあげて文章が表示されるなら、文章を表示する
                StartMessageText();
            }
        }

        /// <summary>
        /// Shows the whole message at once and then stops the reveal coroutine, so it cannot lower
        /// maxVisibleCharacters again.
        /// </summary>
        public void StopShowMessage()
        {
            this.EndShowMessage();
            if(showMessageRoutine != null)
            {
                StopCoroutine(showMessageRoutine);
            }
        }

        /// <summary>
        /// When a message is being shown, StartMessageText is called first to restart it, and then
        /// the auto loop starts.
        /// </summary>
        public void AutoStart()
        {

            StatusManager.messageTextMode = StatusManager.MessageTextMode.Auto;
            autoFlag = true;
            //! 現在文章を表示中であれば、文章をクリアして表示、
            if (StatusManager.isMessageShowing)
            {
                this.StartMessageText();
            }
            else
            {
                this.autoRoutine = null;
            }
            this.autoRoutine = StartCoroutine(this.Auto_Coroutine());
        }

        /// <summary>
        /// The WaitUntil objects are built once and reused on each pass of the loop, each checking
        /// its flag again when it is yielded.
        /// </summary>
        private IEnumerator Auto_Coroutine()
        {
            //! システムジャンプ中でないか＋演出命令がオフになるまで
            WaitUntil waitDelay = new WaitUntil(() => GameManager.Instance.AdvSystemCore.ScriptParser.scriptDelayFlag == false);
            //! 音声の再生待ち
            WaitUntil waitVoice = new WaitUntil(() => SingletonMonoBehaviour<AudioManager>.Instance.PlayNonChannelVoiceFlag == false);

            //! システムジャンプ待ち
            WaitUntil waitScript = new WaitUntil(() => StatusManager.isScriptWait == false);

            // x is the auto speed setting. The pause between messages is PercentageCalc2(-2.5, x)
            // + 3 seconds, and it is worked out again inside the loop whenever the setting
            // changes.
            int x = UserSaveData.UserConfig.Text.AutoSpeedValue;
            // For the preview text, the sample is shown once right away instead of after the first
            // pause.
            if (this.isSampleText)
            {
                this.ShowMessageText();
            }
            float speed = -2.50f;
            var seconds = SystemUtility.GetInstance().PercentageCalc2(speed, x);
            seconds += 3.0f;
            WaitForSeconds waitTime = new WaitForSeconds(seconds);

            // Each pass waits for any script wait, then for delay effects, then for voice
            // playback, and then for the auto pause. After that it shows the next message if none
            // is showing. The mode is checked only after these waits, so leaving Auto mode ends
            // the loop at the end of a pass.
            while (true)
            {
                //! WaitScriptタグなら一時停止
                bool scriptStop = StatusManager.isScriptWait;
                if (scriptStop)
                {
                    yield return waitScript;
                }

                bool checkDelay = GameManager.Instance.AdvSystemCore.ScriptParser.scriptDelayFlag;
                if (checkDelay)
                {
                    yield return waitDelay;
                }
                if (SingletonMonoBehaviour<AudioManager>.Instance.PlayNonChannelVoiceFlag)
                {
                    yield return waitVoice;
                }
                if (x != UserSaveData.UserConfig.Text.AutoSpeedValue)
                {
                    x = UserSaveData.UserConfig.Text.AutoSpeedValue;
                    speed = -2.50f;
                    seconds = SystemUtility.GetInstance().PercentageCalc2(speed, x);
                    seconds += 3.0f;
                    waitTime = new WaitForSeconds(seconds);
                }
                yield return waitTime;
                //! 文章が表示されていなければ表示して、スキップ処理へ移る
                if (!StatusManager.isMessageShowing)
                {
                    this.ShowMessageText();
                }

                if(StatusManager.messageTextMode != StatusManager.MessageTextMode.Auto)
                {
                    break;
                }

            }

            // Once the loop has ended, StopAutoMessage runs only when no user action wait is
            // pending and autoFlag has already been cleared.
            if(StatusManager.UserActionWait == WaitScriptController.UserActionWaitType.Off && !autoFlag)
            {
                this.StopAutoMessage();
            }

        }

        /// <summary>
        /// Returns to Normal mode, completes the current text and stops both the reveal and the
        /// auto loop.
        /// </summary>
        public void StopAutoMessage()
        {
            StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
            this.EndShowMessage();
            if (showMessageRoutine != null)
            {
                StopCoroutine(showMessageRoutine);
            }
            if(autoRoutine != null)
            {
                StopCoroutine(this.autoRoutine);
            }
            autoFlag = false;
        }

        /// <summary>
        /// Uses the same pattern as AutoStart: a message being shown is restarted first, and then
        /// the skip loop starts.
        /// </summary>
        public void SkipStart()
        {
            StatusManager.messageTextMode = StatusManager.MessageTextMode.Skip;
            //! 現在文章を表示中であれば、文章をクリアして表示、
            if (StatusManager.isMessageShowing)
            {
                StartMessageText();
            }
            else
            {
                this.skipRoutine = null;
            }

            this.skipRoutine = StartCoroutine(this.Skip_Coroutine());
        }

        /// <summary>
        /// eleNum and lineNum track the script position whose read state is checked. The very short
        /// WaitForSeconds makes the loop step about once per frame.
        /// </summary>
        private IEnumerator Skip_Coroutine()
        {
            int eleNum = GameManager.Instance.AdvSystemCore.ScriptParser.elementNum;
            int lineNum = GameManager.Instance.AdvSystemCore.ScriptParser.nowCurrentNum;
            WaitForSeconds waitTime = new WaitForSeconds(0.0000001f);
            while (true)
            {
                yield return waitTime;
                // When the parser moves to another script element, the tracked line is synced
                // again from nowCurrentNum.
                if(eleNum != GameManager.Instance.AdvSystemCore.ScriptParser.elementNum)
                {
                    eleNum = GameManager.Instance.AdvSystemCore.ScriptParser.elementNum;
                    lineNum = GameManager.Instance.AdvSystemCore.ScriptParser.nowCurrentNum;
                }
                SetReadingLines readingLines = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;

                // IsReading holds one entry per line. Coroutine_ShowMessage writes 2 for each line
                // it shows, so any non-zero value means the line has been read.
                ReadingLines readingCountFile = readingLines.ReadingCountFile[eleNum];

                // When unread skip is off, only read lines are shown quickly. Reaching an unread
                // line switches to Normal and calls NextOrder, and the mode check below then ends
                // the loop.
                if (!UserSaveData.UserConfig.Text.isUnreadSkip)
                {
                    if (readingCountFile != null)
                    {
                        if (readingCountFile.IsReading.Count > lineNum)
                        {
                            //! 既読スキップ
                            if (readingCountFile.IsReading[lineNum] != 0)
                            {

                                if (!StatusManager.isMessageShowing)
                                {
                                    this.ShowMessageText();
                                    // After a message is shown, the tracked line moves to the
                                    // parser's currentLine so the next read check looks at the new
                                    // position.
                                    lineNum = GameManager.Instance.AdvSystemCore.ScriptParser.currentLine;
                                }
                            }
                            else
                            {
                                StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
                                GameManager.Instance.NextOrder();
                            }
                        }
                        else
                        {
                            // A line past the end of the read record, or a missing record, makes
                            // the script advance without leaving skip mode.
                            GameManager.Instance.NextOrder();
                        }
                    }
                    else
                    {
                        GameManager.Instance.NextOrder();
                    }
                }
                else
                {
                    // When unread skip is on, every message is shown, whatever its read state.
                    if (!StatusManager.isMessageShowing)
                    {
                        this.ShowMessageText();
                        lineNum = GameManager.Instance.AdvSystemCore.ScriptParser.currentLine;
                    }
                }

                // Opening a menu ends skipping straight away.
                if (StatusManager.UserActionWait == WaitScriptController.UserActionWaitType.Menu)
                {
                    this.SkipStop();
                    break;
                }
                //! スキップモードでなくなった時、ループを抜ける
                if (StatusManager.messageTextMode != StatusManager.MessageTextMode.Skip)
                {
                    break;
                }
            }

            // After the loop, SkipStop runs only when no user action wait is pending. A menu exit
            // has already called SkipStop above.
            if(StatusManager.UserActionWait == WaitScriptController.UserActionWaitType.Off)
            {
                this.SkipStop();
            }

            yield return null;
        }

        /// <summary>
        /// Completes the current text and stops the skip loop. When auto was on before the skip,
        /// the mode is set back to Auto and a new auto loop starts.
        /// </summary>
        public void SkipStop()
        {
            StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;
            this.EndShowMessage();
            if (showMessageRoutine != null)
            {
                StopCoroutine(showMessageRoutine);
            }
            if (skipRoutine != null)
            {
                StopCoroutine(this.skipRoutine);
            }
            if (autoFlag)
            {
                StatusManager.messageTextMode = StatusManager.MessageTextMode.Auto;
                this.autoRoutine = StartCoroutine(this.Auto_Coroutine());
            }

        }

        /// <summary>
        /// There are three paths: the preview text is shown again, a running wait is cut short and
        /// the reveal begins at once, or the script is advanced and a new wait is started.
        /// </summary>
        private void StartMessageText()
        {

            if (this.isSampleText)
            {
                //! サンプル文字を表示する
                UiDataSourse uiData = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("config_area_opacitysample");
                messageText.text = uiData.uigishelptext;
                this.showMessageRoutine = StartCoroutine(Coroutine_ShowMessage());
            }
            else if (isRunning)
            {
                var cancelType = WaitScriptController.GetCancelType();

                // The fade tween and the tween supplied through TweenEvent are killed so their
                // effects do not keep running once the wait is skipped.
                DoTweenOperator.Instance.TweenKill(this.fadeTween);
                if (TweenEvent == null)
                {
                    isRunning = false;
                    return;
                }
                var tween = TweenEvent();
                DoTweenOperator.Instance.TweenKill(tween);
                // This repeats the reset steps at the end of MessageWaitCoroutine, so an
                // interrupted wait leaves the same state as one that finished normally.
                this.StopWaitCoroutine();
                GameManager.Instance.AdvSystemCore.ScriptParser.clearDelayFlag = false;
                GraphicActionHandler.GetInstance().InitializeAllWaitTime();
                isRunning = false;
                this.ClearCurrentMessage();
                messageText.text = GameManager.Instance.AdvSystemCore.ScriptParser.MessageViewText;
                this.showMessageRoutine = null;
                this.showMessageRoutine = StartCoroutine(Coroutine_ShowMessage());
            }
            else
            {
                //! 現クリックで、@P等による文章待ちであるなら次の文章へ
                GameManager.Instance.ClickNextOrder();

                // The wait coroutine is only started when the script is not paused and no user
                // action wait is pending.
                if (!(StatusManager.isScriptWait) && StatusManager.UserActionWait == WaitScriptController.UserActionWaitType.Off)
                {
                    this.coroutine = StartCoroutine(this.MessageWaitCoroutine());
                }
            }
        }

        /// <summary>
        /// Puts the parser's current text back after a load, without starting a reveal, and applies
        /// the user colour if it is enabled.
        /// </summary>
        public void SetLoadMessageText()
        {
            if (GameManager.Instance.AdvSystemCore.ScriptParser != null)
            {
                messageText.text = GameManager.Instance.AdvSystemCore.ScriptParser.MessageViewText;
                if (UserSaveData.UserConfig.Text.isFontColor)
                {
                    SetTextColor(SystemUtility.GetInstance().GetColorData(UserSaveData.UserConfig.Text.FontColorValue));
                }
            }
        }

        /// <summary>
        /// Returns the handle so a caller can yield on the wait. It is not stored in the coroutine
        /// field, so OnDestroy does not stop it.
        /// </summary>
        public Coroutine WaitNextMessage()
        {
            return StartCoroutine(this.MessageWaitCoroutine());
        }

        public static UnityEvent onMessageWait = new UnityEvent();

        /// <summary>
        /// When no handler is subscribed, waitCoroutine keeps its previous value; if that value is
        /// null, the yield below waits only one frame.
        /// </summary>
        public IEnumerator MessageWaitCoroutine()
        {

            isRunning = true;
            if (OnMessageWaitCoroutine != null)
            {
                var routine = OnMessageWaitCoroutine(WaitScriptController.GetCalckeWaitTime());
                waitCoroutine = StartCoroutine(routine);
            }
            yield return this.waitCoroutine;

            // The delay flag and the graphic wait times are reset before the next message, so
            // later script effects start without leftover waits.
            GameManager.Instance.AdvSystemCore.ScriptParser.clearDelayFlag = false;
            GraphicActionHandler.GetInstance().InitializeAllWaitTime();
            isRunning = false;
            this.ClearCurrentMessage();
            //! 次のクリック情報
            messageText.text = GameManager.Instance.AdvSystemCore.ScriptParser.MessageViewText;
            //! 次の文章表示
            if (!StatusManager.isMessageShowing)
            {
                ClearCurrentMessage();
                showMessageRoutine = null;
            }
            // The reveal starts from character 0, because ClearCurrentMessage has set
            // maxVisibleCharacters to 0.
            showMessageRoutine = StartCoroutine(Coroutine_ShowMessage());
        }

        /// <summary>
        /// The handle is not cleared after stopping, so it still refers to the stopped routine.
        /// </summary>
        public void StopWaitCoroutine()
        {
            if (this.waitCoroutine == null)
            {
                return;
            }

            StopCoroutine(this.waitCoroutine);
        }

        //! 文章を1文字ずつ、色々遅延しながら画面に表示するメソッドです。
        private IEnumerator Coroutine_ShowMessage()
        {
            // Sets up the text again if a reference is missing. After MessageInit,
            // maxVisibleCharacters is int.MaxValue, so the loop below reveals nothing and the
            // method goes straight to EndShowMessage.
            if ((this.messageText == null) || (this.messageTextInfo == null))
            {
                if (this.messageText == null)
                {
                    this.messageText = transform.GetComponentInChildren<TextMeshProUGUI>();
                }
                this.MessageInit();
            }
            // A count of 0 means the text info has no characters yet. Setting it to int.MaxValue
            // keeps the loop from ending at once, so it runs until it is stopped or TextMeshPro
            // updates the count.
            if (this.messageTextInfo.characterCount == 0)
            {
                this.messageTextInfo.characterCount = int.MaxValue;
            }

            float waitTime = 0f;
            // Script text takes its colour from the read state of the current line. The preview
            // text only takes the preview or user colour.
            if (!isSampleText)
            {
                int fileNum = GameManager.Instance.AdvSystemCore.ScriptParser.elementNum;
                int lineNum = GameManager.Instance.AdvSystemCore.ScriptParser.nowCurrentNum;
                SetReadingLines readingLines = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.ReadingLines;
                ReadingLines readingCountFile = readingLines.ReadingCountFile[fileNum];
                string nowText = GameManager.Instance.AdvSystemCore.ScriptParser.MessageViewText;


                if (readingCountFile != null)
                {
                    if (readingCountFile.IsReading.Count > lineNum)
                    {
                        // The database colours are used when the line is unread or user colours
                        // are off: fontcolor_on for read lines when it is set, otherwise
                        // fontcolor. For example, with user colours on and IsReading[lineNum] at
                        // 0, the code falls into this branch and uses fontcolor.
                        if (readingCountFile.IsReading[lineNum] == 0 || !UserSaveData.UserConfig.Text.isFontColor)
                        {
                            string textColor = UserSaveData.UserConfig.Text.FontColorValue;
                            DataBaseHolder database = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                            FontSetting data = database.GetFontSetting("adv_area_textview");
                            // The colour is only set when the line or file has changed since the
                            // last reveal; otherwise the routine waits one frame and keeps the
                            // current colour.
                            if (oldLineNum != lineNum)
                            {
                                if (data.fontcolor_on != string.Empty && readingCountFile.IsReading[lineNum] != 0)
                                {
                                    this.SetTextColor(SystemUtility.GetInstance().GetColorData(data.fontcolor_on));
                                }
                                else
                                {
                                    this.SetTextColor(SystemUtility.GetInstance().GetColorData(data.fontcolor));
                                }
                            }
                            else if (oldFileNum != fileNum)
                            {
                                if (data.fontcolor_on != string.Empty && readingCountFile.IsReading[lineNum] != 0)
                                {
                                    this.SetTextColor(SystemUtility.GetInstance().GetColorData(data.fontcolor_on));
                                }
                                else
                                {
                                    this.SetTextColor(SystemUtility.GetInstance().GetColorData(data.fontcolor));
                                }
                            }
                            else
                            {
                                yield return null;
                            }
                        }
                        else
                        {
                            // A read line with user colours on uses the user's colour, again only
                            // when the line has changed.
                            if (oldLineNum != lineNum)
                            {
                                this.SetTextColor(SystemUtility.GetInstance().GetColorData(UserSaveData.UserConfig.Text.FontColorValue));
                            }
                        }
                        // Marks the line as read, which Skip_Coroutine checks later, and records
                        // the position for the next colour comparison.
                        readingCountFile.IsReading[lineNum] = 2;
                        oldLineNum = lineNum;
                        oldFileNum = fileNum;
                    }
                    else
                    {
                        // A line past the end of the read record is neither coloured nor marked;
                        // the routine only waits one frame.
                        yield return null;
                    }
                }
            }
            else
            {
                if (!UserSaveData.UserConfig.Text.isFontColor)
                {
                    DataBaseHolder DatabaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                    FontSetting messageFontSetting = DatabaseHolder.GetFontSetting("config_area_opacitysample");
                    this.SetTextColor(SystemUtility.GetInstance().GetColorData(messageFontSetting.fontcolor));
                }
                else
                {
                    this.SetTextColor(SystemUtility.GetInstance().GetColorData(UserSaveData.UserConfig.Text.FontColorValue));
                }
                // Preview text always starts again from the first character.
                this.messageText.maxVisibleCharacters = 0;
            }

            //! 一文字ずつ読み込んでいき、停止フラグ、自動フラグ、スキップフラグによって表示速度をいじります。
            for (int i = this.messageText.maxVisibleCharacters; i < this.messageTextInfo.characterCount; i++)
            {
                if (this.isStopMessage)
                {
                    break;
                }
                StatusManager.isMessageShowing = true;
                if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Skip)
                {
                    // In skip mode i jumps by five on each step together with the loop increment.
                    // For example, i = 0 becomes 4 and shows 4 characters, then becomes 9, then
                    // 14.
                    i = i + 4;
                    waitTime = 0.00001f;
                }
                else
                {
                    int textSpeed = UserSaveData.UserConfig.Text.MsgSpeedValue;
                    // A speed setting of 100 ends the loop, and EndShowMessage then shows the
                    // whole text at once.
                    if (textSpeed == 100)
                    {
                        break;
                    }
                    else
                    {
                        // A higher setting gives a smaller factor: 0 gives 1.0, 9 gives 0.1 and 99
                        // gives 0.01. That factor is combined with MESSAGE_SHOWSPEED to get the
                        // delay per character.
                        float speed = 1f / (textSpeed + 1f);
                        waitTime = SystemUtility.GetInstance().PercentageCalc2(speed, Sysconf.Instance.MESSAGE_SHOWSPEED);
                    }
                }
                // Showing i characters before the wait means the first step, with i at 0, shows
                // nothing yet.
                this.messageText.maxVisibleCharacters = i;
                yield return new WaitForSeconds(waitTime);

            }
            // This is reached on a normal finish, on a stop click and on a speed of 100, so every
            // path ends with the full text shown and the flags cleared.
            EndShowMessage();
            yield return null;
        }

        /// <summary>
        /// Hides the text and marks a message as being shown but not complete, so the next click
        /// sets the stop flag instead of advancing.
        /// </summary>
        private void ClearCurrentMessage()
        {
            this.messageText.maxVisibleCharacters = 0;
            StatusManager.isMessageShowing = true;
            StatusManager.isMessageShowAll = false;
        }

        /// <summary>
        /// Used by every path that ends a message: it shows all characters, restores the line limit
        /// and clears the stop flag for the next reveal.
        /// </summary>
        public void EndShowMessage()
        {
            StatusManager.isMessageShowAll = true;
            StatusManager.isMessageShowing = false;
            this.messageText.maxVisibleCharacters = int.MaxValue;
            this.messageText.maxVisibleLines = Sysconf.Instance.TEXT_MAXLINE;
            this.isStopMessage = false;
        }

        public void FadeInMessage(int fadeTime)
        {
            // The time is converted with Calculator before the fade. The tween is kept so
            // StartMessageText can kill it.
            float ms = Calculator.GetCalcMillisecond(fadeTime);
            if (canvasGroup == null)
            {
                return;
            }
            fadeTween = DoTweenOperator.Instance.FadeIn(canvasGroup, ms, string.Empty, null);
        }

        public void FadeOutMessage(int fadeTime)
        {
            float ms = Calculator.GetCalcMillisecond(fadeTime);
            if(canvasGroup == null)
            {
                return;
            }
            // When the fade-out completes, the text is cleared as well as hidden.
            fadeTween = DoTweenOperator.Instance.FadeOut(canvasGroup, ms, string.Empty, () => this.messageText.text = string.Empty);
        }

        public float MessageAlpha()
        {
            return canvasGroup.alpha;
        }

        /// <summary>
        /// The offsets are added to the base position from the database rather than to the current
        /// position, so repeated calls do not add up. For example, a base of (100, 200) with
        /// offsets (10, -5) always gives (110, 195).
        /// </summary>
        public void SetPosition(int xPos, int yPos)
        {
            DataBaseHolder database = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            string uiOpType = "adv_area_textview";
            UiDataSourse uiData = database.GetUigis(uiOpType);

            //! 変更対象のUIに、位置情報を適用し、変更する
            float x = uiData.uigisdispX + xPos;
            float y = uiData.uigisdispY + yPos;
            if(this.messageText == null)
            {
                return;
            }
            this.messageText.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(x, y);
        }
    }

}
