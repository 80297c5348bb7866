/*
 * Builds and runs the backlog screen. Initialize lays out the background, numbered images, scroll
 * view, scrollbar, four scroll buttons and back button from UI records in the game database. It
 * then adds one LogPanelController per stored backlog entry and scrolls to the bottom. The static
 * StatusManager flags isShowBacklog and isShowMessageWindow are switched on entry and restored in
 * OnDestroy, which also clears the panel list. Leaving goes through SystemUtility's back-button
 * path, from the back button or a right-click, and each control's hover and click sounds come from
 * the same record used for its layout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CaltaDex.AdvSystem;
using CaltaDex.System;
using CaltaDex.UI;

namespace CaltaDex.UI
{
	/// <summary>
	/// バックログシーンを管理するクラス
	/// </summary>
	public class BacklogController : UIBaseObjectController
	{
		/// <summary>
		/// Resource folder prefix for backlog sprites; for a module name "bar", the sprite path
		/// becomes "backlog/bar".
		/// </summary>
		private const string LastDirectoryName = "backlog/";

		private List<ImageController> generalImageList = new List<ImageController>();

		protected override void OnDestroy()
		{
			// Restores the flags Initialize changed, so the adventure screen again treats the
			// message window as shown.
			LogPanel_Clear();

		    StatusManager.isShowMessageWindow = true;
		    StatusManager.isShowBacklog = false;
		}

		/// <summary>
		/// 構成要素の取得と画像情報のセット
		/// </summary>
		/// <param name="imageUIName"></param>
		public override void SetupComponent(string imageUIName)
		{
			base.SetupComponent(imageUIName);
		}

        private void Update()
        {
            //右クリックで終了する
            if (Input.GetMouseButtonDown(1) && StatusManager.isShowBacklog)
            {
                // Right-click leaves the backlog through the same path as the back button, with no
                // fade.
                SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.None);
            }
        }

        /// <summary>
        /// 初期化
        /// </summary>
        public void Initialize()
		{
            // バックログ表示中は処理をしない。
            if(StatusManager.isShowBacklog)
            {
                // Guards against building the screen twice. isShowBacklog is only set true at the
                // end of a complete Initialize.
                return;
            }
			// With this flag false, AdventureController's right-click block is skipped and its
			// ShowText reopens the window instead of advancing.
			StatusManager.isShowMessageWindow = false;

			var bg = FindChild(gameObject, "bg").GetComponent<ImageController>();
            DBUtility.GetInstance().UISetupFromDB(bg, LastDirectoryName, "adv_backlog_bg");

            //汎用画像のアイコンを表示する
            Transform arrayParent = FindChild(gameObject, "GeneralPurposeImage");
            // Each child of GeneralPurposeImage is paired with a record numbered from 1: the first
            // child uses adv_backlog_image1, the third uses adv_backlog_image3. Every child must
            // be named exactly like its record.
            for (var i = 0; i < arrayParent.childCount; i++)
            {
                int v = i + 1;
                string imgae = "adv_backlog_image" + v;
                ImageController General = FindChild(arrayParent.gameObject, imgae).GetComponent<ImageController>();
                DBUtility.GetInstance().UISetupFromDB(General, LastDirectoryName, imgae);
            }

            //スクロールビュー周りの作成
            logPanelView = FindChild(gameObject, "LogPanelView").gameObject;

            // DBにあるデータを呼び出す
            DataBaseHolder data = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse uigis = data.GetUigis("adv_area_backlog_view");
            logPanelView.GetComponent<RectTransform>().anchoredPosition = new Vector2(uigis.uigisdispX, uigis.uigisdispY);
            logPanelView.GetComponent<RectTransform>().sizeDelta = new Vector2(uigis.uigisareawidth, uigis.uigisareaheight);

            // The ScrollRect is fetched only once and reused if Initialize runs again.
            if (!scrollRect)
            {
                scrollRect = logPanelView.GetComponent<ScrollRect>();
            }

            // A fresh list is created on every Initialize, dropping any earlier panel references.
            logPanelList = new List<LogPanelController>();

            //スクロールバー周りの作成
            scrollbar = FindChild(gameObject, "Scrollbar").GetComponent<Scrollbar>();
            //スクロールバー
            UiDataSourse value = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_backlog_bar");
            string imgUIName = value.uigismodulename;
            scrollbar.GetComponent<Image>().sprite = ResourceManager.Instance.GetSprite(LastDirectoryName + imgUIName);
            scrollbar.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(value.uigisdispX, value.uigisdispY);
            scrollbar.GetComponent<RectTransform>().sizeDelta = new Vector2(value.uigisareawidth, value.uigisareaheight);

            // つまみ
            string img2UIName;
            UiDataSourse uigisknob = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_backlog_bar_knob");
            img2UIName = uigisknob.uigismodulename;
            // The handle starts with the knob sprite name plus the _off suffix.
            FindChild(scrollbar.gameObject, "Sliding Area/Handle").GetComponent<Image>().sprite = ResourceManager.Instance.GetSprite(LastDirectoryName + img2UIName + "_off");
            scrollbarController = FindChild(gameObject, "Scrollbar").GetComponent<ScrollbarController>();
            scrollbarController.SetupComponent(scrollbar);
            // The knob hover sound plays once per hover. ScrollButtonSelect sets scrollFlag, and
            // onExit clears it only when no drag is in progress, so dragging off the bar does not
            // replay the sound.
            scrollbarController.onEnter.AddListener(() => { ScrollButtonSelect("adv_backlog_bar_knob"); });
            scrollbarController.onDrag.AddListener(() => { dragFlag = true; });
            scrollbarController.onExit.AddListener(() =>
            {
                if (!dragFlag)
                {
                    scrollFlag = false;
                }
            });
            // onEndDrag clears only dragFlag, so after a drag scrollFlag stays set until the
            // pointer next exits without dragging.
            scrollbarController.onEndDrag.AddListener(() => { dragFlag = false; });

            //リピートボタンそれぞれのスクロール機能
            RepeatButtonController topButton = FindChild(gameObject, "ScrollUPButton/TopButton").GetComponent<RepeatButtonController>();
            RepeatButtonController upButton = FindChild(gameObject, "ScrollUPButton/UPButton").GetComponent<RepeatButtonController>();
            RepeatButtonController underButton = FindChild(gameObject, "ScrollDownButton/UnderButton").GetComponent<RepeatButtonController>();
            RepeatButtonController downButton = FindChild(gameObject, "ScrollDownButton/DownButton").GetComponent<RepeatButtonController>();

            //スクロールボタンの各ボタンのセット
            DBUtility.GetInstance().UISetupFromDB(topButton, LastDirectoryName, "adv_backlog_top");
            DBUtility.GetInstance().UISetupFromDB(upButton, LastDirectoryName, "adv_backlog_up");
            DBUtility.GetInstance().UISetupFromDB(underButton, LastDirectoryName, "adv_backlog_bottom");
            DBUtility.GetInstance().UISetupFromDB(downButton, LastDirectoryName, "adv_backlog_down");

            //上へ
            topButton.onUp.AddListener(ScrollTopButton_Click);
            // Each scroll button's onUp runs both the scroll action and the click sound, while
            // onEnter plays the hover sound from the same record.
            topButton.onEnter.AddListener(() => { NormalButtonSelect("adv_backlog_top"); });
            topButton.onUp.AddListener(() => { ButtonClick("adv_backlog_top"); });

            // The up and down buttons also repeat on long press, moving by the same step as a
            // click.
            upButton.onUp.AddListener(ScrollUpButton_Click);
            upButton.onEnter.AddListener(() => { NormalButtonSelect("adv_backlog_up"); });
            upButton.onUp.AddListener(() => { ButtonClick("adv_backlog_up"); });
            //リピートボタンのため、上方向へのスクロールを実装
            upButton.onLongPress.AddListener(ScrollUpButton_LongPress);

            downButton.onUp.AddListener(ScrollDownButton_Click);
            downButton.onEnter.AddListener(() => { NormalButtonSelect("adv_backlog_down"); });
            downButton.onUp.AddListener(() => { ButtonClick("adv_backlog_down"); });
            //リピートボタンのため、下方向へのスクロールを実装
            downButton.onLongPress.AddListener(ScrollDownButton_LongPress);

            underButton.onUp.AddListener(ScrollUnderButton_Click);
            underButton.onEnter.AddListener(() => { NormalButtonSelect("adv_backlog_bottom"); });
            underButton.onUp.AddListener(() => { ButtonClick("adv_backlog_bottom"); });

            //戻るボタンのセット
            backButton = gameObject.transform.Find("BackButton").GetComponent<ButtonController>();
            DBUtility.GetInstance().UISetupFromDB(backButton, LastDirectoryName, "adv_backlog_btn_back");
            // The back button follows the same pattern: its onUp leaves the screen and plays the
            // click sound.
            backButton.onUp.AddListener(BackButton_Click);
            backButton.onEnter.AddListener(() => { NormalButtonSelect("adv_backlog_btn_back"); });
            backButton.onUp.AddListener(() => { ButtonClick("adv_backlog_btn_back");});

            //ログの一つ一つを作成して並べる
            List<BackLogData> dataList = GameManager.Instance.WrapperManager.SetCommandWrapper.CommandManager.BackLogData.GetBackLogData();
            // Panels are added in the order GetBackLogData returns them.
            foreach (BackLogData data_1 in dataList)
            {
                AddLogPanel(data_1);
            }
            // A vertical normalized position of 0 is the bottom of a ScrollRect, so the view opens
            // on the last panels added.
            SetNormalizePosition(0f);

            // Set last, so the guard at the top only trips once setup has completed.
            StatusManager.isShowBacklog = true;
        }

        /// <summary>
        /// パネルの生成
        /// </summary>
        /// <param name="data"></param>
        private void AddLogPanel(BackLogData data)
        {
            GameObject content = FindChild(logPanelView, "Content").gameObject;

            // Panel names are this object's name plus the current count; for example, the third
            // panel gets the suffix 2.
            var logPanel = UIManager.Create<LogPanelController>(content, name + logPanelList.Count);

            //パネルのサイズを大枠のサイズにあわせるようにする
            int areawidth = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_area_backlog_plate").uigisareawidth;
            int areaheight = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_area_backlog_plate").uigisareaheight;
            logPanel.GetComponent<RectTransform>().sizeDelta = new Vector2(areawidth, areaheight);

            logPanel.SetLogData(data);
            logPanelList.Add(logPanel);
        }

        /// <summary>
        /// パネルを作成した分のクリア
        /// </summary>
        public void LogPanel_Clear()
        {
            // Only drops the list's references; the panel GameObjects under Content are not
            // destroyed here.
            logPanelList.Clear();
        }

        /// <summary>
        /// スクロールバーの値を与えます。
        /// </summary>
        /// <param name="value"></param>
        private void SetNormalizePosition(float value)
        {
            // 0 is the bottom and 1 the top of the scrollable content.
            scrollRect.verticalNormalizedPosition = value;
        }

        /// <summary>
        /// ボタンにカーソルを乗せた際のサウンド
        /// </summary>
        /// <param name="buttonUigisStr"></param>
        private void NormalButtonSelect(string buttonUigisStr)
        {
            //カーソルサウンドの操作
            //停止する必要はない
            string name = buttonUigisStr;
            DataBaseHolder data = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse value = data.GetUigis(name);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(value.uigissndcursorfilename);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
        }

        /// <summary>
        /// スクロールボタン限定でボタンにカーソルを載せた際のサウンド
        /// </summary>
        /// <param name="buttonUigisStr"></param>
        private void ScrollButtonSelect(string buttonUigisStr)
        {
            // Returns without sound while scrollFlag is set, so the knob sound cannot repeat until
            // onExit clears the flag.
            if(scrollFlag)
            {
                return;
            }
            
            scrollFlag = true;
            //カーソルサウンドの操作
            //停止する必要はない
            string name = buttonUigisStr;
            DataBaseHolder data = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse value = data.GetUigis(name);
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(value.uigissndcursorfilename);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
        }

        /// <summary>
        /// ボタンを押した際のサウンド
        /// </summary>
        /// <param name="buttonUigisStr"></param>
        private void ButtonClick(string buttonUigisStr)
        {
            string name = buttonUigisStr;

            DataBaseHolder data = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse value = data.GetUigis(name);
            // Plays the record's click sound, unlike the hover methods, which use the cursor
            // sound.
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(value.uigissndclickfileName);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
        }

        /// <summary>
        /// 戻るボタン押下時
        /// </summary>
        private void BackButton_Click()
        {
			// isNotUserAction is cleared even when the backlog is not shown and nothing else
			// happens.
			StatusManager.isNotUserAction = false;

            // バックログが呼び出されていない場合は処理をしない
            if (StatusManager.isShowBacklog)
            {
                SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.None);
            }
        }

        /// <summary>
        /// スクロールの上部分の操作
        /// </summary>
        private void ScrollTopButton_Click()
        {
            // A Scrollbar value of 1 is the top.
            scrollbar.value = 1.0f;
        }

        /// <summary>
        /// スクロールの上へ１つ移動
        /// </summary>
        private void ScrollUpButton_Click()
        {
            // Adds Sysconf's BACKLOG_VIEW_SCROLL_VALUE step. Unity clamps the value to 0..1, so
            // 0.95 plus a step of 0.1 stops at 1.
            scrollbar.value += Sysconf.Instance.BACKLOG_VIEW_SCROLL_VALUE;
        }

        /// <summary>
        /// スクロールの上へ１つ移動(長押し登録)
        /// </summary>
        private void ScrollUpButton_LongPress()
        {
            scrollbar.value += Sysconf.Instance.BACKLOG_VIEW_SCROLL_VALUE;
        }

        /// <summary>
        /// スクロールの下へ1つ移動
        /// </summary>
        private void ScrollDownButton_Click()
        {
            // Subtracts the same step, clamped at 0.
            scrollbar.value -= Sysconf.Instance.BACKLOG_VIEW_SCROLL_VALUE;
        }

        /// <summary>
        /// スクロールの下へ1つ移動(長押し登録)
        /// </summary>
        private void ScrollDownButton_LongPress()
        {
            scrollbar.value -= Sysconf.Instance.BACKLOG_VIEW_SCROLL_VALUE;
        }

        /// <summary>
        /// スクロールの下部分の操作
        /// </summary>
        private void ScrollUnderButton_Click()
        {
            // 0 is the bottom, the same place SetNormalizePosition(0f) shows when the screen
            // opens.
            scrollbar.value = 0.0f;
        }

        #region プロパティ

        //ログを作成する機能
        private LogPanelViewController backlog;
        //戻るボタン
        private ButtonController backButton;

        //バックログを書き込む領域
        private GameObject logPanelView;

        //スクロールバーに使用する変数群
        private ScrollRect scrollRect;
        private Scrollbar scrollbar;
        //バックログ内で表示する会話の履歴(リスト形式で保存を行う)
        private List<LogPanelController> logPanelList;

        //スクロールビューの感知用
        private ScrollbarController scrollbarController;
        /// <summary>
        /// scrollFlag blocks repeated knob hover sounds, and dragFlag records a drag in progress on
        /// the scrollbar.
        /// </summary>
        private bool scrollFlag = false;
        private bool dragFlag = false;

        #endregion
    }
}
