/*
 * Runs script waits as coroutines, using the static StatusManager flags isNextOrder,
 * isClickNextOrder and isScriptWait to hold and release script progress. Wait starts a timed
 * pause; if it runs out without a cancel, it releases the flags and, outside Auto mode, runs the
 * next order. UserActionWait holds progress until a dialog or menu yields a label, then jumps the
 * script there. StopWait ends a pause early by releasing the flags itself. Coroutine handles are
 * kept in fields so later calls and OnDestroy can stop them, and the latest pause length is stored
 * statically in seconds.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System;

namespace CaltaDex.System {

    /// <summary>
    /// WaitEventのコントローラ
    /// </summary>
    public class WaitScriptController : MonoBehaviour {

        /// <summary>
        /// Handles for the timed wait and the dialog/menu wait, kept so each can be stopped by
        /// handle.
        /// </summary>
        public Coroutine myCoroutine;
        public Coroutine userActionCoroutine;
        /// <summary>
        /// Static, so every instance shares one value: the length in seconds of the most recent
        /// timed wait.
        /// </summary>
        private static float calckWaitTime = 0;

        /// <summary>
        /// 破棄時の後始末
        /// </summary>
        void OnDestroy() {
            // Stopping both coroutines keeps them from touching StatusManager or GameManager after
            // this object is gone. A stopped coroutine never resumes, so its action callback is
            // not called.
            if (myCoroutine != null) {
                StopCoroutine(myCoroutine);
            }
            if (userActionCoroutine != null) {
                StopCoroutine(userActionCoroutine);
            }
            onWait = null;
            onWaitComplete = null;
            myCoroutine = null;
            userActionCoroutine = null;
        }

        /// <summary>
        /// ::Wait処理開始
        /// </summary>
        /// <param name="waitTime">ミリ秒</param>
        /// <param name="cancelType">キャンセルタイプ</param>
        public void Wait(int waitTime, CancelType cancelType, global::System.Action action=null){
            float calckWait = Calculator.GetCalcMillisecond(waitTime);

            // The cancel type is published before the coroutine starts, so it is already set when
            // the coroutine body first runs.
            StatusManager.WaitCancelType = cancelType;
            // Only the latest handle is kept; an earlier wait that is still running is stopped
            // first.
            if (myCoroutine != null) {
                StopCoroutine(myCoroutine);
            }
            // The coroutine receives the raw milliseconds and converts them to seconds itself.
            myCoroutine = StartCoroutine(StartWait_Coroutine(waitTime,cancelType,action));

        }

        /// <summary>
        /// ::Wait処理キャンセル
        /// </summary>
        public void WaitCancel(){

            // Only the timed coroutine is stopped. Unlike StopWait, this leaves the StatusManager
            // flags and message handling as they are, and the action passed to Wait is not called.
            if(myCoroutine != null){
                StopCoroutine(myCoroutine);
                myCoroutine = null;
            }
            
        }

        /// <summary>
        /// ここから発動してるがどうかを返す
        /// </summary>
        /// <returns></returns>
        public bool IsTestFromWaitScript(){
            return true;
        }

        /// <summary>
        /// 実際のウェイト時間を取得
        /// </summary>
        /// <returns>実際のウェイト時間</returns>
        public static float GetCalckeWaitTime() {
            return calckWaitTime;
        }


        /// <summary>
        /// 実際のウェイト時間を設定
        /// </summary>
        /// <param name="waitTime">実際のウェイト時間</param>
        public static void SetCalckeWaitTime(float waitTime) {
            calckWaitTime = waitTime;
        }

        /// <summary>
        /// Private and never reassigned in this class, so GetCancelType always returns
        /// AllTypeCancel.
        /// </summary>
        private static CancelType keyCancelType = CancelType.AllTypeCancel;

        public static CancelType GetCancelType() {
            return keyCancelType;
        }

        /// <summary>
        /// キャンセルタイプ定義
        /// </summary>
        public enum CancelType {
            None,
            ClickCancel,
            SkipCancel,
            CtrlCancel,
            AllTypeCancel
        }

        /// <summary>
        /// ユーザ操作のWait処理開始
        /// </summary>
        public void UserActionWait(string nextURL) {
            // nextURL is passed unchanged to ScriptJump once the dialog or menu yields a label.
            userActionCoroutine = StartCoroutine(UserActionWait_Coroutine(nextURL));
        }

        /// <summary>
        /// ユーザ操作のWait処理キャンセル
        /// </summary>
        public void StopUsertActionWait() {

            if (userActionCoroutine != null) {
                StopCoroutine(userActionCoroutine);
                userActionCoroutine = null;
            }

        }

        /// <summary>
        /// WAIT処理強制終了
        /// </summary>
        public void StopWait() {
            // Stopping by name only reaches coroutines started by name, so the wait started by
            // Wait is also stopped through its stored handle.
            StopCoroutine("StartWait_Coroutine");
            if (myCoroutine != null) {
                StopCoroutine(myCoroutine);
                myCoroutine = null;
            }

            // The flags are set to their released state directly. Because isScriptWait is cleared
            // here, the check below always takes the else branch.
            StatusManager.isNextOrder = true;
            StatusManager.isClickNextOrder = true;
            StatusManager.isScriptWait = false;

            //WAIT処理解除に合わせて、メッセージ送りのコルーチン開始
            if (StatusManager.isScriptWait) {
            }
            else {
                CaltaDex.UI.MessageTextController mtc = CaltaDex.UI.AdventureController.GetMessageText();
                coroutine = mtc.WaitNextMessage();
            }
        }

        /// <summary>
        /// WAIT処理開始コルーチン
        /// </summary>
        /// <returns></returns>
        IEnumerator StartWait_Coroutine(int waitTime, CancelType cancelType, global::System.Action action = null) {

            // The loop body runs once: every path ends in a break, which leaves the loop to reach
            // the action call below.
            while (true) {
                //------------------------
                // 処理開始直後の準備
                //------------------------
                float cnv = waitTime / 1000f;

                StatusManager.isNextOrder = false;
                StatusManager.isClickNextOrder = false;
                // Progress is held and the length recorded before the first yield, so both take
                // effect as soon as Wait returns.
                StatusManager.isScriptWait = true;
                SetCalckeWaitTime(cnv);
                // DelayIsScriptWait runs as a nested coroutine that waits 0.1 s and sets
                // isScriptWait again. With 1500 ms, the check below happens about 1.6 s after the
                // start.
                yield return DelayIsScriptWait();

                // Any true set on these two flags during that 0.1 s is overwritten here, so the
                // check below only sees a cancel made during the main WaitForSeconds.
                StatusManager.isNextOrder = false;
                StatusManager.isClickNextOrder = false;

                yield return new WaitForSeconds(cnv);

                //------------------------
                // 時間経過、または
                // キャンセルのための中断条件が発生したとき
                //------------------------
                if ((StatusManager.isNextOrder == false) &&
                    (StatusManager.isClickNextOrder == false) &&
                    (StatusManager.isScriptWait == true)) {

                    //------------------------
                    // ユーザ操作待ちだったら何もせず抜ける
                    //------------------------
                    if ((StatusManager.UserActionWait != UserActionWaitType.None)){
                        // A pending dialog or menu wait leaves the flags held;
                        // UserActionWait_Coroutine releases them once the choice is made.
                        break;
                    }
                    else {
                        // The time ran out with no cancel, so the flags are released before moving
                        // on.
                        StatusManager.isNextOrder = true;
                        StatusManager.isClickNextOrder = true;
                        StatusManager.isScriptWait = false;

                        //------------------------
                        // 強制NEXTなら次の行に進む
                        //------------------------
                        if (StatusManager.messageTextMode != StatusManager.MessageTextMode.Auto) {
                            // Outside Auto mode, the delay flag is cleared and, in Normal mode
                            // only, NowViewLine is advanced by one before the next order runs.
                            GameManager.Instance.AdvSystemCore.ScriptParser.scriptDelayFlag = false;
                            if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Normal) {
                                GameManager.Instance.AdvSystemCore.ScriptParser.NowViewLine++;
                            }
                            // If isScriptWait is true again after this call, the next order has
                            // set up another hold, and the check below leaves without starting a
                            // message wait.
                            GameManager.Instance.NextOrder();
                        }
                        else {
                            //メッセージテキストモードがオートの場合は何もしない
                            GameManager.Instance.AdvSystemCore.ScriptParser.scriptDelayFlag = false;
                            // In Auto mode only the delay flag is cleared; no order is run and no
                            // message wait is started here.
                            break;
                        }
                        //------------------------
                        // 元々WAIT処理だったらまた止める
                        //------------------------
                        if (StatusManager.isScriptWait) {
                            //すでにキャンセルされ次の命令が実行された為、ここで止める。
                            break;
                        }

                        //-------------------------
                        // 次の改行を待つのに入る
                        //--------------------------
                        CaltaDex.UI.MessageTextController mtc = CaltaDex.UI.AdventureController.GetMessageText();
                        // Otherwise the next message wait starts, and its result goes into the
                        // private coroutine field.
                        coroutine = mtc.WaitNextMessage();
                    }
                }
                break;
            }
            // Reached on every path out of the loop, including the user-action break. It is not
            // reached if the coroutine is stopped first.
            if (action != null) {
                action();
            }
            yield return null;
        }

        /// <summary>
        /// ユーザ操作のWait処理開始コルーチン
        /// </summary>
        /// <returns></returns>
        IEnumerator UserActionWait_Coroutine(string nextURL) {
            // Unlike the timed wait, progress is held at once, with no 0.1 s delay.
            StatusManager.isNextOrder = false;
            StatusManager.isClickNextOrder = false;
            StatusManager.isScriptWait = true;
            // Only Dialog and Menu wait here; with None the coroutine releases the flags and
            // continues at once.
            if (StatusManager.UserActionWait == UserActionWaitType.Dialog) {
                // The wait ends once the dialog reports a non-empty target label, or closes on a
                // button that has none.
                yield return new WaitUntil(() => GameManager.Instance.WrapperManager.DialogWrapper.GetDialogTargetLabel() != string.Empty || GameManager.Instance.WrapperManager.DialogWrapper.GetDialogClose());
            } else if (StatusManager.UserActionWait == UserActionWaitType.Menu) {
                // The select label is cleared first so a label left over from an earlier menu does
                // not end this wait immediately.
                GameManager.Instance.WrapperManager.SelectWrapper.Select.SetLabel(string.Empty);
                yield return new WaitUntil(() => GameManager.Instance.WrapperManager.SelectWrapper.GetSelectLabel() != string.Empty);
            }

            StatusManager.isNextOrder = true;
            StatusManager.isClickNextOrder = true;
            StatusManager.isScriptWait = false;

            if (StatusManager.UserActionWait == UserActionWaitType.Dialog) {
                // The jump must happen while UserActionWait still names the wait type; it is reset
                // below. A button with no label goes on with the line after the dialog.
                if (GameManager.Instance.WrapperManager.DialogWrapper.GetDialogTargetLabel() != string.Empty)
                    GameManager.Instance.AdvSystemCore.ScriptJump(nextURL, GameManager.Instance.WrapperManager.DialogWrapper.GetDialogTargetLabel());
            } else if (StatusManager.UserActionWait == UserActionWaitType.Menu) {
                GameManager.Instance.AdvSystemCore.ScriptJump(nextURL, GameManager.Instance.WrapperManager.SelectWrapper.GetSelectLabel());
                // The menu objects are removed only after the jump has read the selected label.
                GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenuObject();
            }

            // The wait type is reset and the shown message text cleared before ScriptProgress runs
            // and the next message wait starts.
            StatusManager.UserActionWait = UserActionWaitType.None;
            GameManager.Instance.AdvSystemCore.ScriptParser.MessageViewText = string.Empty;
            GameManager.Instance.AdvSystemCore.ScriptProgress();
            

            CaltaDex.UI.MessageTextController mtc = CaltaDex.UI.AdventureController.GetMessageText();
            coroutine = mtc.WaitNextMessage();
            yield return null;
        }

        /// <summary>
        /// 少し待ってからスクリプト待機中フラグを立てる
        /// </summary>
        /// <returns></returns>
        IEnumerator DelayIsScriptWait() {
            yield return new WaitForSeconds(0.1f);
            StatusManager.isScriptWait = true;
        }


        /// <summary>
        /// Off is an alias with the same value as None, so a check against None also matches Off.
        /// </summary>
        public enum UserActionWaitType{
            None,
            Off = None,
            Dialog,
            Menu,
        }

        /// <summary>
        /// Nothing in this class invokes these events; OnDestroy sets them to null.
        /// </summary>
        public UnityEvent onWait = new UnityEvent ();	// 外部参照用のメッセージ送りイベント
		public UnityEvent onWaitComplete = new UnityEvent ();	// 外部参照用のメッセージ送りイベント

        /// <summary>
        /// Holds the latest WaitNextMessage result, from StopWait or either coroutine.
        /// </summary>
        private Coroutine coroutine;

    }

}
