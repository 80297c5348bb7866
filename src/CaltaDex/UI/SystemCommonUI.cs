/*
 * Sets up the shared system buttons (title, back, exit) and the help window found under this
 * object. Initialize finds the children by fixed names. It loads each one's look from the database
 * using keys built from the scene name, and attaches click handlers from SystemUtility. It adds
 * hover and click sound handlers that look up the same keys, and gives the help window a text for
 * each button. The two Initialize overloads differ only in how keys are built and in which back
 * handler is attached. Each call adds a new set of listeners to the buttons.
 */
namespace CaltaDex.UI
{
    using UnityEngine;
    using UnityEngine.Events;
    using CaltaDex.AdvSystem;
    using CaltaDex.System;

    /// <summary>
    /// システムUI共通クラス
    /// </summary>
    public class SystemCommonUI : MonoBehaviour
    {
        /// <summary>
        /// Assigned only by Initialize, so all four stay null until it runs.
        /// </summary>
        public HelpWindowText HelpWindow { get; private set; }
        public ButtonController TitleButton { get; private set; }
        public ButtonController ExitButton { get; private set; }
        public ButtonController BackButton { get; private set; }

        /// <summary>
        /// Keys are the scene name plus a fixed suffix. For example, sceneName "config" gives
        /// "config_btn_title", "config_btn_back" and "config_btn_exit". The same strings are reused
        /// later by ButtonSelect and ButtonClick to find the sound records.
        /// </summary>
        public void Initialize(string UIDirectoryName, string sceneName)
        {
            //ボタンオブジェクト初期化
            Transform buttonGrid = transform.Find("SystemButtonGrid").transform;
            // Find and GetComponent are used without null checks, so the prefab must contain
            // SystemButtonGrid with these three exact child names.
            TitleButton = buttonGrid.Find("TitleButton").GetComponent<ButtonController>();
            BackButton = buttonGrid.Find("BackButton").GetComponent<ButtonController>();
            ExitButton = buttonGrid.Find("ExitButton").GetComponent<ButtonController>();

            //リソースセット
            DBUtility.GetInstance().UISetupFromDB(TitleButton, UIDirectoryName, sceneName + "_btn_title");
            DBUtility.GetInstance().UISetupFromDB(BackButton, UIDirectoryName, sceneName + "_btn_back");
            DBUtility.GetInstance().UISetupFromDB(ExitButton, UIDirectoryName, sceneName + "_btn_exit");

            //ボタン押下時処理を設定
            TitleButton.onUp.AddListener(SystemUtility.GetInstance().TitleButton_Click);
            // BackButton_Click takes a fade type, so a lambda wraps it to pass Black.
            BackButton.onUp.AddListener(() => {SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.Black);});
            ExitButton.onUp.AddListener(SystemUtility.GetInstance().ExitButton_Click);

            //ボタン選択時ヘルプ処理
            TitleButton.onEnter.AddListener(() => { this.ButtonSelect(sceneName + "_btn_title"); });
            BackButton.onEnter.AddListener(() => { this.ButtonSelect(sceneName + "_btn_back"); });
            ExitButton.onEnter.AddListener(() => { this.ButtonSelect(sceneName + "_btn_exit"); });

            //ボタン押下時SE出力
            TitleButton.onUp.AddListener(() => { this.ButtonClick(sceneName + "_btn_title"); });
            BackButton.onUp.AddListener(() => { this.ButtonClick(sceneName + "_btn_back"); });
            ExitButton.onUp.AddListener(() => { this.ButtonClick(sceneName + "_btn_exit"); });

            //ヘルプオブジェクト初期化
            HelpWindow = transform.Find("HelpWindow").GetComponent<HelpWindowText>();
            HelpWindow.SetupComponent(string.Empty);
            DBUtility.GetInstance().UISetupFromDB(HelpWindow.GetComponentInChildren<ImageController>(), UIDirectoryName, sceneName + "_bg_help");
            DBUtility.GetInstance().UISetupFromDB(HelpWindow.helpWindowText, sceneName + "_area_helptext");
            HelpWindow.SetShowText(string.Empty);
            HelpWindow.ExitText = string.Empty; //ヘルプウィンドウでの終了文字はなし
            HelpWindow.SetEnterShowText("タイトル画面に戻ります。", TitleButton);
            HelpWindow.SetEnterShowText("ゲームを終了します。", ExitButton);
            HelpWindow.SetEnterShowText("前の画面に戻ります。", BackButton);
        }

        /// <summary>
        /// ギャラリー用初期化
        /// </summary>
        public void Initialize(string UIDirectoryName,string sceneName, string galleryName)
        {
            //ボタンオブジェクト初期化
            Transform buttonGrid = transform.Find("SystemButtonGrid").transform;
            TitleButton = buttonGrid.Find("TitleButton").GetComponent<ButtonController>();
            BackButton = buttonGrid.Find("BackButton").GetComponent<ButtonController>();
            ExitButton = buttonGrid.Find("ExitButton").GetComponent<ButtonController>();

            //リソースセット
            DBUtility.GetInstance().UISetupFromDB(TitleButton, UIDirectoryName, sceneName + "_btn_" + galleryName + "title");
            DBUtility.GetInstance().UISetupFromDB(BackButton,  UIDirectoryName, sceneName + "_btn_" + galleryName + "back");
            DBUtility.GetInstance().UISetupFromDB(ExitButton,  UIDirectoryName, sceneName + "_btn_" + galleryName + "exit");

            //ボタン押下時処理を設定
            TitleButton.onUp.AddListener(SystemUtility.GetInstance().TitleButton_Click);
            // Unlike the other overload, Back calls CGBackButton_Click.
            BackButton.onUp.AddListener(() => { SystemUtility.GetInstance().CGBackButton_Click(SceneManager.FadeType.Black); });
            ExitButton.onUp.AddListener(SystemUtility.GetInstance().ExitButton_Click);

            //ボタン選択時ヘルプ処理
            TitleButton.onEnter.AddListener(() => { this.ButtonSelect(sceneName + "_btn_" + galleryName + "title"); });
            BackButton.onEnter.AddListener(() => { this.ButtonSelect(sceneName + "_btn_" + galleryName + "back"); });
            ExitButton.onEnter.AddListener(() => { this.ButtonSelect(sceneName + "_btn_" + galleryName + "exit"); });

            //ボタン押下時SE出力
            TitleButton.onUp.AddListener(() => { this.ButtonClick(sceneName + "_btn_" + galleryName + "title"); });
            BackButton.onUp.AddListener(() => { this.ButtonClick(sceneName + "_btn_" + galleryName + "back"); });
            ExitButton.onUp.AddListener(() => { this.ButtonClick(sceneName + "_btn_" + galleryName + "exit"); });

            //ヘルプオブジェクト初期化
            HelpWindow = transform.Find("HelpWindow").GetComponent<HelpWindowText>();
            HelpWindow.SetupComponent(string.Empty);
            DBUtility.GetInstance().UISetupFromDB(HelpWindow.GetComponentInChildren<ImageController>(), UIDirectoryName, sceneName + "_bg_"  + galleryName + "help");
            DBUtility.GetInstance().UISetupFromDB(HelpWindow.helpWindowText, sceneName + "_area_" + galleryName + "helptext");
            HelpWindow.SetShowText(string.Empty);
            HelpWindow.ExitText = string.Empty; //ヘルプウィンドウでの終了文字はなし
            HelpWindow.SetEnterShowText("タイトル画面に戻ります。", TitleButton);
            HelpWindow.SetEnterShowText("ゲームを終了します。", ExitButton);
            HelpWindow.SetEnterShowText("前の画面に戻ります。", BackButton);
        }

        /// <summary>
        /// ボタン選択時処理
        /// </summary>
        private void ButtonSelect(string buttonUigisStr)
        {
            string uiName = buttonUigisStr;
            DataBaseHolder dbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse sourCin = dbHolder.GetUigis(uiName);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(sourCin.uigissndcursorfilename, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// ボタン押下時処理
        /// </summary>
        private void ButtonClick(string buttonUigisStr)
        {
            string uiName = buttonUigisStr;
            DataBaseHolder dbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse sourCin = dbHolder.GetUigis(uiName);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(sourCin.uigissndclickfileName, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }
    }
}
