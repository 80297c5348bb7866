/*
 * Drives the adventure message screen. Initialize looks up the message window, text and button
 * components under this object. It wires the click area and the window collider to advance or
 * reopen text, then restores or starts the current message depending on which StatusManager scene
 * flag is set. UpdateScene is meant to run every frame: it applies a pending auto or skip request,
 * then polls mouse, Enter, Ctrl, wheel, Backspace and Escape and routes each to the message text,
 * the window or the backlog. It returns early while fading, during script waits or during choice
 * dialogs. State is shared through static StatusManager flags and a few private toggle fields.
 */
using CaltaDex.AdvSystem;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.System;
using CaltaDex.UI;
using UserConfig = CaltaDex.System.UserConfigData;

namespace CaltaDex.UI
{
	/// <summary>
	/// アドベンチャー制御クラス
	/// </summary>
	public class AdventureController : UIBaseObjectController
	{

        protected override void OnDestroy()
        {
            // Clears the user-action wait and message-showing flags, so a later screen does not
            // inherit a pending wait from this one.
            StatusManager.UserActionWait = CaltaDex.System.WaitScriptController.UserActionWaitType.None;
            StatusManager.isMessageShowing = false;

            GameObject.Destroy(this.gameObject);
            // Releases assets that nothing references any more once the screen is torn down.
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// Searches the whole canvas hierarchy for the first MessageWindowController and returns
        /// null if there is none; being static, callers need no instance.
        /// </summary>
        public static MessageWindowController GetMessageWindow()
        {
            GameObject canvas = GameManager.Instance.CanvasManager.GetCanvasObject();

            var messageWindow = canvas.GetComponentInChildren<MessageWindowController>();
            if (messageWindow != null)
            {
                return messageWindow;
            }
            return null;
        }

        /// <summary>
        /// Same lookup as GetMessageWindow, for the first MessageTextController under the canvas,
        /// or null.
        /// </summary>
        public static MessageTextController GetMessageText()
        {
            GameObject canvas = GameManager.Instance.CanvasManager.GetCanvasObject();

            var messageText = canvas.GetComponentInChildren<MessageTextController>();
            if (messageText != null)
            {
                return messageText;
            }
            return null;
        }

        /// <summary>
        /// Returns null when no active GameObject named UIObject exists; otherwise it expects that
        /// object to have a child named MessageWindowButton carrying the component.
        /// </summary>
        public static MessageWindowButton GetMessageWindowButton()
        {
            var ui = GetUIObject();
            //UIがない場合は処理しない
            if (ui == null)
            {
                return null;
            }
            var messageWindowButton = ui.transform.Find("MessageWindowButton").GetComponent<MessageWindowButton>();

            return messageWindowButton;
        }

        public static GameObject GetUIObject()
        {
            // GameObject.Find only sees active objects, so this returns null while the object
            // named UIObject is inactive.
            var ui = GameObject.Find("UIObject");
            return ui;
        }

        private void SetColider()
        {
            var colider = base.transform.Find("MessageWindowObject").Find("Colider");
            var rt = colider.Find("Colider").GetComponent<RectTransform>();
            var db = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            var uigis = db.GetUigis("adv_text_frame");
            rt.anchoredPosition3D = new Vector3(uigis.uigisdispX, uigis.uigisdispY);
            rt.sizeDelta = new Vector2(uigis.uigisareawidth, uigis.uigisareaheight);
        }



		/// <summary>
		/// 初期化
		/// </summary>
		protected override void Start()
		{
			
		}

        /// <summary>
        /// UIなどの初期化
        /// </summary>
		public void Initialize()
        {
            // ゲーム画面の表示フラグをfalseにする
            StatusManager.isGameDisplay = false;
            GameManager.Instance.AdvSystemCore.mainCamera.gameObject.SetActive(true);

            var uiObject = this.transform.Find("MessageWindowObject").Find("UIObject");
            uiObject.gameObject.SetActive(true);

            // Caches the three controllers. UpdateScene and every shortcut method use these fields
            // without null checks, so Initialize must run before them, except for messageWindow,
            // which UpdateScene can re-fetch.
            messageText = uiObject.Find("MessageTextController").GetComponent<MessageTextController>();
            messageWindow = uiObject.Find("MessageWindowController").GetComponent<MessageWindowController>();
            messageButton = uiObject.Find("MessageWindowButton").GetComponent<MessageWindowButton>();

            // 再設定時に画像指定が0で再設定
            messageWindow.SetupComponent(string.Empty);
            messageButton.SetupComponent(string.Empty);
            messageText.Initialize();
            
            // A press on the click area runs ShowText, which advances text when the window is
            // shown or reopens it when hidden. Presses are ignored while a scene fade runs or
            // while clicking is blocked.
            clickArea = this.transform.Find("ClickArea").GetComponent<ButtonController>();
            clickArea.onDown.AddListener(() =>
            {
                if (SingletonMonoBehaviour<SceneManager>.Instance.IsFading)
                {
                    return;
                }
                if (StatusManager.isCanNotClick)
                {
                    return;
                }

                ShowText();
            });

            // The window's own collider only advances text and never reopens the window; it uses
            // the same fade and click guards.
            colider = messageWindow.GetCollider();
            colider.onDown.AddListener(() =>
            {
                if (SingletonMonoBehaviour<SceneManager>.Instance.IsFading)
                {
                    return;
                }
                if (StatusManager.isCanNotClick)
                {
                    return;
                }

                messageText.ClickShowMessageText();
            });

            //セレクトオブジェクトがあれば、Canvas最下層に移動させる処理
            var selectObject = GameObject.Find("Canvas/SelectObject");
            if (selectObject != null)
            {
                // Moving SelectObject to the last sibling makes it render above the other canvas
                // children, so the adventure screen does not cover it.
                selectObject.transform.SetAsLastSibling();
            }


            //ポップアップメニューを終了してシーンに戻ってきた場合
            if (StatusManager.isSceneGotoPopupMenu)
            {
                // Returning from the popup menu needs no restore step; the flag is just cleared.
                StatusManager.isSceneGotoPopupMenu = false;
            }

			// When entering from a save load, the message text and face panel are rebuilt from the
			// saved data instead of starting a new message.
			if (StatusManager.isSceneFromLoad)
			{
                // セーブ・ロード時のメッセージ初期化
                GameManager.Instance.AdvSystemCore.ScriptParser.SetLoadScreen();

				// ユーザセーブデータから最終セーブ時のメッセージ情報を読み込む
                messageText.SetLoadMessageText();

                // セーブ・ロード時の顔パネル
                messageWindow.SetFacePanel(false);
                // The face panel is hidden first and then set from the saved state.
                messageWindow.SetLoadFacePanel();

                messageWindow.OpenAlphaMessageWindow();

				// フラグをさげる
				StatusManager.isSceneFromLoad = false;
			}
			else if(StatusManager.isSceneFromTitle || StatusManager.isSceneFromGame)
			{
				//ゲーム画面、タイトル画面からの遷移の場合
				StatusManager.isSceneFromTitle = false;
				// Both source flags are cleared together. If none of the load, title or game flags
				// is set, Initialize shows no message at all.
				StatusManager.isSceneFromGame = false;

                // 最初のメッセージを表示
                messageText.ShowMessageText();
			}
		}

		/// <summary>
		/// テキストの表示・非表示操作
		/// </summary>
		private void ShowText()
		{
			// isShowMessageWindow picks between advancing and reopening. BacklogController sets it
			// false while the backlog is open, so a click then reopens the window instead of
			// advancing.
			if (StatusManager.isShowMessageWindow)
			{
				messageText.ClickShowMessageText();
			}
			else
			{
				messageWindow.OpenMessageWindow();
			}
		}

		/// <summary>
		/// 現在のシーンを更新
		/// </summary>
		public void UpdateScene()
        {

			#region フレームのオープン操作

			if (!flag)
            {
                flag = true;
            }

            // シーン遷移中の場合
            if (SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.IsFading)
            {
                // Nothing is processed while a scene transition is fading, not even the lazy
                // wiring below.
                return;
            }

            // esc is set true by RightMouseClickAndEscapeCheck when it consumed Escape, and later
            // tells Shortcutkey_FrameDelete not to act on the same press.
            bool esc = false;
            bool rightclick = false;
            // Opacity is reapplied from the user config every frame, so a change made on the
            // config screen shows on the next update.
            messageWindow.SetMessageWindowOpacity(UserSaveData.UserConfig.Text.OpacityValue);

            // Wires the click area here if Initialize has not. The listener is only added while
            // the field is null, so each button gets a single listener.
            if (clickArea == null)
            {
                clickArea = this.transform.Find("ClickArea").GetComponent<ButtonController>();
                clickArea.onDown.AddListener(() =>
                {
                    if (SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.IsFading)
                    {
                        return;
                    }
                    if (StatusManager.isCanNotClick)
                    {
                        return;
                    }

                    ShowText();
                });
            }

            if (colider == null)
            {
                // Re-fetches messageWindow from the same path Initialize uses before taking its
                // collider.
                var uiObject = this.transform.Find("MessageWindowObject").Find("UIObject");
                messageWindow = uiObject.Find("MessageWindowController").GetComponent<MessageWindowController>();

                colider = messageWindow.GetCollider();
                colider.onDown.AddListener(() =>
                {
                    if (SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.Instance.IsFading)
                    {
                        return;
                    }
                    if (StatusManager.isCanNotClick)
                    {
                        return;
                    }

                    messageText.ClickShowMessageText();
                });
            }


            // Runs before the wait check below, so releasing Ctrl stops a Ctrl skip even during a
            // script wait.
            CtrlSkipCansel();
            //シナリオ内のウェイト中には処理しない。
            if (StatusManager.isScriptWait && StatusManager.UserActionWait == WaitScriptController.UserActionWaitType.None)
            {
                // A script wait stops all input handling, unless the script is waiting for a user
                // action; in that case processing continues.
                return;
            }

			// ダイアログ中、クイックセーブ中でないなら
			if (!StatusManager.isShowDialog && !StatusManager.isQuickSaveDelay)
			{
				// 継続機能を開始
				if (StatusManager.messageContinuation == StatusManager.MessageTextMode.Auto)
				{
					// AUTOが押されていた場合に
					messageButton.SetAutoButtonIsOn(true);

					// messageContinuation is a one-shot request. It is applied only when no dialog
					// is open and no quick-save delay runs, then reset to Normal. A request made
					// during a dialog therefore stays pending until the dialog ends.
					messageText.AutoStart();

					// リセット
					StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal;

                    
				}
				else if (StatusManager.messageContinuation == StatusManager.MessageTextMode.Skip)
				{
					// SKIPが押されていた場合に
					messageButton.SetSkipButtonIsOn(true);

					// The same one-shot handling for a pending skip request, which also turns the
					// skip button on.
					messageText.SkipStart();

					// リセット
					StatusManager.messageContinuation = StatusManager.MessageTextMode.Normal; 
				}
			}

            //マウス使用時
            if (Input.GetMouseButtonDown(1) && StatusManager.isShowMessageWindow)
            {
                Vector3 pos = Input.mousePosition;

                // The popup position is the mouse position with Y negated; for example, a click at
                // (400, 300) is passed as (400, -300).
                pos.y = pos.y * -1;

                //クイック機能からの移行
                messageButton.SkipAutoStop();

                // The right-click action comes from the user config. This block needs the message
                // window shown, and it runs before the choice-dialog and script-wait returns
                // further down, so right-click is still handled while a choice dialog is up.
                switch (UserSaveData.UserConfig.System.EscRightAction)
                {
                    case (int)UserConfig.EscRightActionType.Popup:
                        //マウス実装でポップアップメニューを表示するフラグと判定
                        if(!StatusManager.isShowPopupmenu && !GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode())
                        {
                            // No popup opens if one is already shown or if replay mode is active.
                            AdvSystemUtility.GetInstance().CreatePopupmenu(pos);
                        }
                        break;

                    case (int)UserConfig.EscRightActionType.Log:
                        if (StatusManager.isShowBacklog)
                        {
                            AdvSystemUtility.GetInstance().CloseBacklog();
                        }
                        else
                        {
                            AdvSystemUtility.GetInstance().CreateBacklog();
                        }
                        break;

                    case (int)UserConfig.EscRightActionType.Skip:
                        //スキップ機能のオンオフ
                        if (!skipFlag)
                        {
                            // skipFlag records only right-click toggles. If skip is stopped
                            // another way, the flag stays true and the next right-click calls
                            // SkipStop rather than SkipStart.
                            skipFlag = true;
                            messageText.SkipStart();
                        }
                        else
                        {
                            skipFlag = false;
                            messageText.SkipStop();
                        }
                        break;

                    case (int)UserConfig.EscRightActionType.Auto:
                        //オートモード機能のオンオフ
                        if (!autoFlag)
                        {
                            // autoFlag tracks auto mode the same way, for right-click toggles
                            // only.
                            autoFlag = true;
                            messageText.AutoStart();
                        }
                        else
                        {
                            autoFlag = false;
                            messageText.StopAutoMessage();
                        }
                        break;

                    case (int)UserConfig.EscRightActionType.UI:
                        //UI表示のオンオフ
                        if (messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Open)
                        {
                            // Only the Open and Close states toggle; any other window state is
                            // left as it is.
                            messageWindow.CloseMessageWindow();
                        }
                        else if(messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Close)
                        {
                            messageWindow.OpenMessageWindow();
                        }
                        break;

                    case (int)UserConfig.EscRightActionType.None:
                        if (!StatusManager.isShowPopupmenu && !GameManager.Instance.WrapperManager.ReplayModeWrapper.GetReplayMode())
                        {
                            //ポップアップメニューを表示
                            var db = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                            // Unlike the Popup action, this opens the menu at a fixed position
                            // read from the adv_area_popupmenu UI record, not at the cursor.
                            var uigis = db.GetUigis("adv_area_popupmenu");
                            Vector3 pos2 = new Vector3(uigis.uigisdispX, uigis.uigisdispY);
                            AdvSystemUtility.GetInstance().CreatePopupmenu(pos2);
                        }
                        break;
                }
            }


            // 選択肢の表示中は停止
            if (StatusManager.isShowDialog && StatusManager.isScriptShowDialog)
            {
                // While a choice dialog opened by the script is shown, all keyboard and wheel
                // shortcuts below are skipped.
                return;
            }

            // スクリプトウェイト中なら
            if (StatusManager.isScriptWait)
            {
                // Any script wait, even one that awaits user action, blocks the shortcuts below;
                // the right-click handling above has already run by this point.
                return;
            }

            //RButtonもしくはEscキーの判定
            RightMouseClickAndEscapeCheck(ref esc, ref rightclick);

            //Enterキーが押されたときの動作
            if (Input.GetKeyDown(KeyCode.Return))
            {
                if (!StatusManager.isCanNotClick)
                {
                    ShowText();
                }
                // Return ends this frame's processing whether or not the click was allowed. Ctrl
                // skip, wheel, Backspace and Space are therefore ignored on that frame.
                return;
            }


			#region メッセージスキップ・メッセージ記録読み込み

			//スキップ開始
			Shortcutkey_MessageSkip();

			//メッセージ読み込み開始
			Shortcutkey_AddMessage();

			#endregion メッセージスキップ・メッセージ記録読み込み


			#region バックログ関係の操作

			//バックログ開始
			Shortcutkey_Backlog();

			#endregion バックログ関係の操作


			#region キーアクションによるフレーム操作

			// Passing esc keeps an Escape press already used by RightMouseClickAndEscapeCheck from
			// also toggling the window.
			Shortcutkey_FrameDelete(esc);

			#endregion キーアクションによるフレーム操作

			#endregion フレームのオープン操作


			#region バックログ内のメッセージ重複防止処理

            // While the backlog is open, isShowMessageWindow is false, so the right-click block
            // above does not run; this check closes the backlog on right-click instead.
            if (StatusManager.isShowBacklog && Input.GetMouseButtonDown(1))
            {
                CaltaDex.AdvSystem.AdvSystemUtility.GetInstance().CloseBacklog();
            }

			#endregion バックログ内のメッセージ重複防止処理
        }

		/// <summary>
		/// キーアクションによるフレーム操作
		/// </summary>
		private void Shortcutkey_FrameDelete(bool esc)
		{
			//キャンセルとフレーム操作
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Escape))
			{
				// An Escape already handled by RightMouseClickAndEscapeCheck is not processed
				// again, while Space still toggles the window.
				if (esc && Input.GetKeyDown(KeyCode.Escape))
				{
					//2重処理しないようにする
					return;
				}

				// An Open window closes and a Closed one opens; any other state is ignored.
				if (messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Open)
				{
					messageWindow.CloseMessageWindow();
				}
				else if (messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Close)
				{
					messageWindow.OpenMessageWindow();
				}
			}
		}

		/// <summary>
		/// メッセージ読み込み開始
		/// </summary>
		private void Shortcutkey_AddMessage()
		{
			// KeypadEnter is separate from Return, which UpdateScene handles before this method
			// and then returns on.
			if (Input.GetKeyDown(KeyCode.KeypadEnter))
			{
				if (messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Open)
				{
					// With the window open, this calls ShowMessageText directly rather than
					// ClickShowMessageText.
					messageText.ShowMessageText();
				}
				else if (messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Close)
				{
					messageWindow.OpenMessageWindow();
				}
			}
		}

		/// <summary>
		/// メッセージスキップ開始
		/// </summary>
		private void Shortcutkey_MessageSkip()
		{
			//スキップの開始制御
			if (Input.GetKey(KeyCode.LeftControl) || Input.GetKey(KeyCode.RightControl))
			{
				// GetKey is true on every frame Ctrl is held, so isCtrlSkip makes the start logic
				// run only once per hold.
				if (messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Open)
				{
					//MessageText最中にスキップが始まらないようにする
					if (StatusManager.messageTextMode != StatusManager.MessageTextMode.Skip)
					{
						//スキップ開始処理
						if (!isCtrlSkip)
						{
							//オートモードだったなら
							if (StatusManager.messageTextMode == StatusManager.MessageTextMode.Auto)
							{
								//オートを停止させる
								messageText.StopAutoMessage();

								//オートを再開させるためのフラグを立てる
								skipResetAuto = true;
							}

							//メッセージ表示中制御を外してスキップを開始
							if (!StatusManager.isMessageShowing)
							{
								// If a message is still being shown, skip is not started.
								// isCtrlSkip is still set below, so there is no retry until Ctrl
								// is released and pressed again.
								messageText.SkipStart();
							}
						}
						// When skip is already running from another source, this line is not
						// reached, so releasing Ctrl leaves that skip running.
						isCtrlSkip = true;
					}
				}
			}
			//メッセージ送りでスキップ開始処理（ctrlを押下中に切り替わらないように、上記の処理と分ける）
			else
			{
				//メッセージ送りの入れ替えで触れるのはスキップかオートの時のみ。通常だった場合はそのまま制御を行う
				if (Input.mouseScrollDelta.y < 0)
				{
					// Wheel down (a negative Y delta) advances text like a click unless auto mode
					// is on; in auto mode it only reopens a closed window.
					if (StatusManager.messageTextMode != StatusManager.MessageTextMode.Auto)
					{
						if (messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Open)
						{
							ShowText();
						}
					}
					else
					{
						if (messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Close)
						{
							messageWindow.OpenMessageWindow();
						}
					}
				}
			}
		}

		/// <summary>
		/// 「Control」キー解除を判定して、停止処理
		/// </summary>
		private void CtrlSkipCansel()
		{
			// Runs every frame, but the stop path fires only on the first frame Ctrl is up after a
			// Ctrl-started skip.
			if (!Input.GetKey(KeyCode.LeftControl) && !Input.GetKey(KeyCode.RightControl))
			{
				if (isCtrlSkip)
				{
					isCtrlSkip = false;

					//スキップ自体の停止
					messageText.SkipStop();

					//通常メッセージ速度になる
					StatusManager.messageTextMode = StatusManager.MessageTextMode.Normal;

					//オートモードにしていたら再開させる
					if (skipResetAuto)
					{
						// Auto mode paused by a Ctrl skip is resumed once; the flag is cleared
						// before restarting.
						skipResetAuto = false;
						messageText.AutoStart();
					}
				}
			}
		}

		/// <summary>
		/// 右クリック・Escキーの判定と機能
		/// </summary>
		private void Shortcutkey_Cancel()
		{
			if (Input.GetKeyDown(KeyCode.Escape) || Input.GetMouseButtonDown(1))
			{
				//メッセージウィンドウが閉じていれば開く
				if (messageWindow.GetMessageWindowState() == MessageWindowController.DispValue.Close)
				{
					messageWindow.OpenMessageWindow();
					return;
				}

				//バックログ制御
				if (StatusManager.isShowBacklog)
				{
					//バックログ機能の終了
					AdvSystemUtility.GetInstance().CloseBacklog();
				}
			}
		
		}

		/// <summary>
		/// バックログ操作
		/// </summary>
		private void Shortcutkey_Backlog()
		{
			// Backspace and wheel up both toggle the backlog. Before opening it, SkipAutoStop ends
			// any running skip or auto mode.
			if (Input.GetKeyDown(KeyCode.Backspace))
			{
				if (StatusManager.isShowBacklog)
				{
					AdvSystemUtility.GetInstance().CloseBacklog();
				}
				else
				{
					//クイック機能からの移行
					messageButton.SkipAutoStop();

					AdvSystemUtility.GetInstance().CreateBacklog();
				}
			}
			else if (Input.GetAxis("Mouse ScrollWheel") > 0f)
			{
				//マウスホイールプラス方向
				if (StatusManager.isShowBacklog)
				{
					// Mouse ScrollWheel above 0 is wheel up. Backspace takes priority when both
					// happen in the same frame.
					AdvSystemUtility.GetInstance().CloseBacklog();
				}
                else
                {
                    //クイック機能からの移行
                    messageButton.SkipAutoStop();

                    AdvSystemUtility.GetInstance().CreateBacklog();
                }
			}
		}

        /// <summary>
        /// 右クリック・Escキー押下判定
        /// </summary>
        /// <param name="esc"></param>
        /// <param name="rightclick"></param>
        private void RightMouseClickAndEscapeCheck(ref bool esc, ref bool rightclick)
        {
            //右クリック、もしくはESCがおされた時
            if (Input.GetKeyDown(KeyCode.Escape))
            {
                // esc stays true for the actions handled in the switch, which tells
                // Shortcutkey_FrameDelete to ignore this Escape.
                esc = true;
                // By the code, the config value Popup makes Escape toggle the backlog, Log toggles
                // auto mode, and Skip opens the config scene. UI and None hand Escape to the
                // window toggle. Auto has no case and is handled by the hold check below.
                switch (UserSaveData.UserConfig.System.EscRightAction)
                {
                    case (int)UserConfig.EscRightActionType.Popup:
                        if (StatusManager.isShowBacklog)
                        {
                            AdvSystemUtility.GetInstance().CloseBacklog();
                        }
                        else
                        {
                            //クイック機能からの移行
                            messageButton.SkipAutoStop();

                            AdvSystemUtility.GetInstance().CreateBacklog();
                        }
                        return;
                    case (int)UserConfig.EscRightActionType.Log:
                        //オートモードの切り替え
                        messageButton.AutoButton_Click();

                        // After AutoButton_Click, the auto toggle's isOn is flipped by hand, from
                        // on to off or from off to on.
                        if (messageButton.GetAutoToggleButton().ToggleComponent.isOn)
                        {
                            messageButton.GetAutoToggleButton().ToggleComponent.isOn = false;
                        }
                        else
                        {
                            messageButton.GetAutoToggleButton().ToggleComponent.isOn = true;
                        }
                        return;

                    case (int)UserConfig.EscRightActionType.Skip:
                        //コンフィグ画面を開く

                        //クイック機能からの移行
                        messageButton.SkipAutoStop();

                        SingletonMonoBehaviour<SceneManager>.Instance.AddScene(new ConfigSceneController(), true,false);
                        return;

                    case (int)UserConfig.EscRightActionType.UI:
                    case (int)UserConfig.EscRightActionType.None:
                        // Clearing esc lets Shortcutkey_FrameDelete toggle the window for this
                        // same press.
                        esc = false;
                        break;
                }
            }

            if (Input.GetKey(KeyCode.Escape))
            {
                // With the Auto value, holding Escape skips, and SkipStart is called on every
                // frame the key is down.
                if (UserSaveData.UserConfig.System.EscRightAction == (int)UserConfig.EscRightActionType.Auto)
                {
                    //押し込んでいる間のスキップ設定
                    isEscSkip = true;

                    messageText.SkipStart();
                }
            }
            else
            {
                // isEscSkip makes SkipStop run once, on the first frame after Escape is released.
                if(isEscSkip)
                {
                    isEscSkip = false;

                    messageText.SkipStop();
                }
            }
        }

        #region フィールド

        /// <summary>
        /// 「Control」キーを押し込んだ時のスキップ処理
        /// </summary>
        bool isCtrlSkip = false;

        /// <summary>
        /// Ctrl押下中に「オートモード」になっていたことを判定する
        /// </summary>
        private bool skipResetAuto = false;

        /// <summary>
        /// 右クリックかEscを押し込んだ時のスキップ処理
        /// </summary>
        bool isEscSkip = false;

        private bool skipFlag = false; //クリックでスキップを有効にするかのフラグ
        private bool autoFlag = false; //クリックでオートモードを有効にするかのフラグ

        private bool flag = false;
        #endregion

        #region プロパティ
        //テキストウインドウ、テキスト表示クラス
        private MessageWindowController messageWindow = null;
        /// <summary>
        /// Set by Initialize. The shortcut methods dereference these fields without null checks, so
        /// Initialize must run first.
        /// </summary>
        private MessageTextController messageText = null;
        private MessageWindowButton messageButton = null;
        /// <summary>
        /// UpdateScene recreates clickArea and colider only when they are null; a non-null value
        /// means the listener is already attached.
        /// </summary>
        private ButtonController clickArea = null;
        private ButtonController colider = null;
        #endregion
    }
}
