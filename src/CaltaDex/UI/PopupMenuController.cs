/*
 * Builds and runs the in-game pop-up menu. Initialize loads the background and buttons from the UI
 * database, attaches actions and sounds to each button, plays the open animation, and sizes a
 * black panel behind the menu. Buttons are looked up by MenuType index, so the child order under
 * "UI" must match the enum. Save, Load and Help set shared StatusManager flags before handing off
 * to AdvSystemUtility. Close clears those flags, and it runs on right-click in UpdateScene and
 * again on destroy.
 */
using System.Collections.Generic;
using CaltaDex.AdvSystem;
using CaltaDex.Draw;
using CaltaDex.Logic;
using CaltaDex.System;
using CaltaDex.UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    /// <summary>
    /// Owns the pop-up's background, black panel and button list, and keeps the StatusManager flags
    /// that mark the menu as open.
    /// </summary>
    public class PopupMenuController : UIBaseObjectController
    {
        private ImageController blackpanel;
        /// <summary>
        /// Filled by Initialize in hierarchy order and indexed by casting MenuType values, so it
        /// must hold at least nine buttons before any index is read.
        /// </summary>
        private List<ButtonController> menuButton;
        /// アニメーション開始のポジション
        private const float START_MOVINGPOS = 250f;
        /// 検索ディレクトリ
        private const string LastDirectoryName = "popupmenu/";

        /// <summary>
        /// Each value is a position in menuButton, for example Help = 8 is the ninth
        /// ButtonController found under "UI".
        /// </summary>
        private enum MenuType
        {
            Save,
            Load,
            QSave,
            QLoad,
            Config,
            Title,
            End,
            Back,
            Help
        }

        public PopupMenuController()
        {

        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
        {
            // The UI database setup places bg, and the root then takes over bg's position.
            ImageController bg = null;
            // Initialize
            bg = FindChild(gameObject, "UI/bg").GetComponent<ImageController>();
            // DB設定
            DBUtility.GetInstance().UISetupFromDB(bg, LastDirectoryName, "adv_area_popupmenu");
            // The root takes bg's database position, and bg is reset to the origin, so the whole
            // menu moves as one object and bg sits at the root's origin.
            SetPosition(new Vector3(bg.GetPosition().x, bg.GetPosition().y));
            bg.SetPosition(new Vector3(0, 0));

            // ButtonControllerの取得
            menuButton = new List<ButtonController>();
            // GetComponentsInChildren returns buttons in hierarchy order, and that order is what
            // ties each child to a MenuType slot.
            ButtonController[] buttonController = this.transform.Find("UI").GetComponentsInChildren<ButtonController>();
            int buttonCount = 0;
            foreach (ButtonController bc in buttonController)
            {
                // Both branches append the button and advance the counter, so every found button
                // is kept and the list index equals its hierarchy position.
                if (buttonCount == (int)MenuType.Title || buttonCount == (int)MenuType.End)
                {
                    menuButton.Add(bc);
                    buttonCount = buttonCount + 1;
                }
                else
                {
                    menuButton.Add(bc);
                    buttonCount = buttonCount + 1;
                }
            }

            // 上書きボタン
            DBUtility.GetInstance().UISetupFromDB(menuButton[(int)MenuType.Save], LastDirectoryName, "adv_btn_popupmenu_save");
            // The save action is added before the click-sound listener on the same onUp event. It
            // sets the flags, hides the menu, and then opens the save screen.
            menuButton[(int)MenuType.Save].onUp.AddListener(() =>
            {
                // 処理
                // メニュー呼び出し中かのフラグ - SaveSystemView, LoadSystemViewで使用
                StatusManager.isCanNotClick = true;
                StatusManager.isSceneGotoPopupMenu = true;
                SetActive(false);
                AdvSystemUtility.GetInstance().SaveButton_Click();

            });
            // Hovering plays the cursor sound named in this button's database record.
            menuButton[(int)MenuType.Save].onEnter.AddListener(() =>
            {
                NormalButtonSelect("adv_btn_popupmenu_save");
            });
            menuButton[(int)MenuType.Save].onUp.AddListener(() =>
            {
                ButtonClick("adv_btn_popupmenu_save");
            });

            // 再開ボタン
            DBUtility.GetInstance().UISetupFromDB(menuButton[(int)MenuType.Load], LastDirectoryName, "adv_btn_popupmenu_load");
            // Mirrors Save: the flags are set and the menu is hidden before the load screen opens.
            menuButton[(int)MenuType.Load].onUp.AddListener(() =>
            {
                // 処理
                // メニュー呼び出し中かのフラグ - SaveSystemView, LoadSystemViewで使用
                StatusManager.isCanNotClick = true;
                StatusManager.isSceneGotoPopupMenu = true;
                SetActive(false);
                AdvSystemUtility.GetInstance().LoadButton_Click();

            });
            menuButton[(int)MenuType.Load].onEnter.AddListener(() =>
            {
                NormalButtonSelect("adv_btn_popupmenu_load");
            });
            menuButton[(int)MenuType.Load].onUp.AddListener(() =>
            {
                ButtonClick("adv_btn_popupmenu_load");
            });

            // Qセーブボタン
            DBUtility.GetInstance().UISetupFromDB(menuButton[(int)MenuType.QSave], LastDirectoryName, "adv_btn_popupmenu_qsave");
            // Quick save leaves the menu visible and sets no StatusManager flags.
            menuButton[(int)MenuType.QSave].onUp.AddListener(() =>
            {
                // 処理
                AdvSystemUtility.GetInstance().QuickSaveButton_Click();

            });
            menuButton[(int)MenuType.QSave].onEnter.AddListener(() =>
            {
                NormalButtonSelect("adv_btn_popupmenu_qsave");
            });
            menuButton[(int)MenuType.QSave].onUp.AddListener(() =>
            {
                ButtonClick("adv_btn_popupmenu_qsave");
            });

            // Qロードボタン
            DBUtility.GetInstance().UISetupFromDB(menuButton[(int)MenuType.QLoad], LastDirectoryName, "adv_btn_popupmenu_qload");
            // Before the quick load begins, any user-action wait is stopped, the choice menu is
            // removed, and an open dialog is closed, so the load starts with none of them pending.
            menuButton[(int)MenuType.QLoad].onUp.AddListener(() =>
            {
                // ウェイトを止める
                GameManager.Instance.WrapperManager.WaitWrapper.StopUserActionWait();
                // メニュー消す
                GameManager.Instance.WrapperManager.SelectWrapper.DeleteMenu();
                // ダイアログを閉じる
                if (!GameManager.Instance.WrapperManager.DialogWrapper.GetDialogClose())
                {
                    GameManager.Instance.WrapperManager.DialogWrapper.DialogClose();
                }

                // 処理
                AdvSystemUtility.GetInstance().QuickLoadButton_Click();

            });
            menuButton[(int)MenuType.QLoad].onEnter.AddListener(() =>
            {
                NormalButtonSelect("adv_btn_popupmenu_qload");
            });
            menuButton[(int)MenuType.QLoad].onUp.AddListener(() =>
            {
                ButtonClick("adv_btn_popupmenu_qload");
            });

            // コンフィグボタン
            DBUtility.GetInstance().UISetupFromDB(menuButton[(int)MenuType.Config], LastDirectoryName, "adv_btn_popupmenu_config");
            // Passing a method group evaluates AdvSystemUtility.GetInstance() now, during
            // Initialize, so the click is bound to the instance that exists at this moment.
            menuButton[(int)MenuType.Config].onUp.AddListener(AdvSystemUtility.GetInstance().ConfigButton_Click);
            menuButton[(int)MenuType.Config].onEnter.AddListener(() =>
            {
                NormalButtonSelect("adv_btn_popupmenu_config");
            });
            menuButton[(int)MenuType.Config].onUp.AddListener(() =>
            {
                ButtonClick("adv_btn_popupmenu_config");
            });

            // タイトルに戻るボタン
            DBUtility.GetInstance().UISetupFromDB(menuButton[(int)MenuType.Title], LastDirectoryName, "adv_btn_popupmenu_title");
            // Bound the same way as Config, to the instance that exists when Initialize runs.
            menuButton[(int)MenuType.Title].onUp.AddListener(AdvSystemUtility.GetInstance().TitleButton_Click);
            menuButton[(int)MenuType.Title].onEnter.AddListener(() =>
            {
                NormalButtonSelect("adv_btn_popupmenu_title");
            });
            menuButton[(int)MenuType.Title].onUp.AddListener(() =>
            {
                ButtonClick("adv_btn_popupmenu_title");
            });

            // 終了ボタン
            DBUtility.GetInstance().UISetupFromDB(menuButton[(int)MenuType.End], LastDirectoryName, "adv_btn_popupmenu_exit");
            // Bound the same way as Config, to the instance that exists when Initialize runs.
            menuButton[(int)MenuType.End].onUp.AddListener(AdvSystemUtility.GetInstance().EndButton_Click);
            menuButton[(int)MenuType.End].onEnter.AddListener(() =>
            {
                NormalButtonSelect("adv_btn_popupmenu_exit");
            });
            menuButton[(int)MenuType.End].onUp.AddListener(() =>
            {
                ButtonClick("adv_btn_popupmenu_exit");
            });

            // 戻るボタン
            DBUtility.GetInstance().UISetupFromDB(menuButton[(int)MenuType.Back], LastDirectoryName, "adv_btn_popupmenu_back");
            // Back has three onUp listeners: the back action, the click sound, and a sub-scene
            // delete.
            menuButton[(int)MenuType.Back].onUp.AddListener(AdvSystemUtility.GetInstance().BackButton_Click);
            menuButton[(int)MenuType.Back].onEnter.AddListener(() =>
            {
                NormalButtonSelect("adv_btn_popupmenu_back");
            });
            menuButton[(int)MenuType.Back].onUp.AddListener(() =>
            {
                ButtonClick("adv_btn_popupmenu_back");
            });
            // Deletes the sub scene with no fade and an empty completion callback.
            menuButton[(int)MenuType.Back].onUp.AddListener(() =>
            {
                // Deleteを行う
                SingletonMonoBehaviour<CaltaDex.AdvSystem.SceneManager>.
                    Instance.SubSceneDelete(() =>
                {
                }, SceneManager.FadeType.None);
            });

            // ヘルプボタン
            DBUtility.GetInstance().UISetupFromDB(menuButton[(int)MenuType.Help], LastDirectoryName, "adv_btn_popupmenu_help");
            // Sets the same flags as Save and Load but does not call SetActive(false) before
            // showing help.
            menuButton[(int)MenuType.Help].onUp.AddListener(() =>
            {
                // 処理
                // メニュー呼び出し中かのフラグ - SaveSystemView, LoadSystemViewで使用
                StatusManager.isCanNotClick = true;
                StatusManager.isSceneGotoPopupMenu = true;
                AdvSystemUtility.GetInstance().HelpButton_Click();

            });
            menuButton[(int)MenuType.Help].onEnter.AddListener(() =>
            {
                NormalButtonSelect("adv_btn_popupmenu_help");
            });
            menuButton[(int)MenuType.Help].onUp.AddListener(() =>
            {
                ButtonClick("adv_btn_popupmenu_help");
            });

            // オープンメニュー
            OpenMenuEvent(bg);

            // 黒背景を作る
            blackpanel = FindChild(this.gameObject, "blackpanel").GetComponent<ImageController>();
            // Negating the root's position cancels the offset the root took from bg, which puts
            // the panel back at the parent's origin.
            blackpanel.SetPosition(new Vector3(-GetPosition().x, -GetPosition().y));
            // The black panel is sized to 1280 by 720.
            blackpanel.SetSize(new Vector2(1280.0f, 720.0f));
        }

        /// <summary>
        /// Does nothing while SceneManager is fading. Otherwise a right-click (mouse button 1)
        /// closes the menu and runs the system back action with no fade.
        /// </summary>
        public void UpdateScene()
        {
            // フェード中なら何もしない
            if (SingletonMonoBehaviour<SceneManager>.Instance.IsFading) { return; }


            // A right-click acts only when no dialog is showing, or when the dialog is
            // script-driven, and only while the pop-up is flagged as shown.
            if (Input.GetMouseButtonDown(1))
            {
                // ダイアログ出てる時かダイアログの途中から誘導されてきた時はできないように
                if ((!StatusManager.isShowDialog || StatusManager.isScriptShowDialog))
                {
                    // ポップアップメニューを出している時はできないように
                    if (StatusManager.isShowPopupmenu)
                    {
                        // The flags are cleared before the back action runs.
                        Close();
                        SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.None);
                    }
                }

            }
        }

        /// <summary>
        /// ボタン選択SE再生
        /// </summary>
        /// <param name="buttonUigisStr"></param>
        private void NormalButtonSelect(string buttonUigisStr)
        {
            // The cursor sound's file name comes from the uigis record whose key matches the
            // button's DB name.
            string targetStr = buttonUigisStr;
            // UIgisテーブルの取得
            DataBaseHolder dbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse selectUi = dbHolder.GetUigis(targetStr);
            // SE再生
            SingletonMonoBehaviour<AudioManager>.Instance.
                TestSysSeSetUp(selectUi.uigissndcursorfilename, 0);
            // The cursor and click sounds both use system SE slot 0, so each setup replaces the
            // previous one before it is played.
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// ボタンクリックSE再生
        /// </summary>
        /// <param name="buttonUigisStr"></param>
        private void ButtonClick(string buttonUigisStr)
        {
            string targetStr = buttonUigisStr;
            // UIgisテーブルの取得
            DataBaseHolder dbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // Same lookup as NormalButtonSelect, but it reads the click sound field.
            UiDataSourse selectUi = dbHolder.GetUigis(targetStr);
            // SE再生
            SingletonMonoBehaviour<AudioManager>.Instance.
                TestSysSeSetUp(selectUi.uigissndclickfileName, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// 終了要求
        /// </summary>
        public void Close()
        {
            // Clears the three flags that the button handlers and the menu's opening set, so
            // clicks and user actions work again after the menu goes away.
            StatusManager.isCanNotClick = false;
            StatusManager.isNotUserAction = false;
            StatusManager.isShowPopupmenu = false;
        }

        /// <summary>
        /// メニューを出すイベント
        /// </summary>
        /// <param name="bg"></param>
        public void OpenMenuEvent(ImageController bg)
        {
            // 背景アニメーション
            bg.ImageComponent.color = new Color(1.0f, 1.0f, 1.0f, 0.0f); ;
            // bg's alpha is set to 0 just before this call, so the fade starts from fully
            // transparent.
            DoTweenOperator.Instance.SetFadeAlpha(bg.ImageComponent, 0.5f, 1.0f);
            // ボタンアニメーション
            foreach (ButtonController button in menuButton)
            {
                // アクティブなボタンのみアニメーションさせる
                if(button.IsActive())
                {
                    // Only active buttons are reset to alpha 0 and faded, so hidden buttons stay
                    // untouched.
                    button.ButtonComponent.image.color = new Color(1.0f, 1.0f, 1.0f, 0.0f);
                    DoTweenOperator.Instance.SetFadeAlpha(button.ButtonComponent.image, 0.5f, 1.0f);

                    // Each button is first raised by START_MOVINGPOS and then tweened by (0, -250)
                    // over 0.5 seconds with OutQuart easing. A button at y = 100 starts at y =
                    // 350.
                    Vector3 buttonPos = button.GetPosition();
                    var y = buttonPos.y + START_MOVINGPOS;
                    button.SetPosition(buttonPos.x, y);
                    var movePosition = new Vector3(0, -START_MOVINGPOS);
                    DoTweenOperator.Instance.Move(button, movePosition, 0.5f, "OutQuart");
                }
            }
        }

        /// <summary>
        /// Calls Close so the StatusManager flags are cleared even if the menu is destroyed without
        /// being closed first.
        /// </summary>
        protected override void OnDestroy()
        {
            // 念の為終了を投げておく
            Close();
            Destroy(gameObject);
            // Releases loaded assets that are no longer referenced after the menu is gone.
            Resources.UnloadUnusedAssets();
        }
    }
}
