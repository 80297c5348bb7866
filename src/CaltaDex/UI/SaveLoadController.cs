/*
 * Runs the combined save and load screen. Initialize finds the CommonSystem children and wires up
 * the Save/Load tab, the per-panel icons and the page buttons, taking their help text and sounds
 * from the UIGIS database. It then shows the save side or the load side, depending on the scene's
 * tab type. The two SaveLoadBase children sit in saveloadController, with the SaveController at
 * index 0 and the LoadController at index 1, and pageView follows the same order; pageType is cast
 * to int to index both lists, so the enum order and the list order must stay aligned. UpdateScene
 * handles right-click after Initialize has run, and the radio-button callbacks PageTab_ValueChange
 * and PageView_Change switch sides and pages, passing the other side's controller along when the
 * side changes.
 */
using Cinemachine;
using DG.Tweening;
using TMPro;
using UniRx;
using UniRx.Triggers;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using CaltaDex.System;
using CaltaDex.AdvSystem;
using CaltaDex.Graphic;
using CaltaDex.Voice;
using CaltaDex.Data;
using CaltaDex.UI;
using CaltaDex.Adv;
using XmlTrans;

namespace CaltaDex.UI
{
    /// <summary>
    /// セーブ・ロードシステムコントローラー
    /// </summary>
	public class SaveLoadController : UIBaseObjectController
	{
		/// <summary>
		/// ページタイプ
		/// </summary>
		public enum PageType
		{
			/// <summary>
			/// セーブ
			/// </summary>
			Save,

			/// <summary>
			/// ロード
			/// </summary>
			Load,
		}

        /// <summary>
        /// セーブ・ロードのページタイプ
        /// </summary>
        private PageType pageType;

		/// <summary>
		/// ページ最大数
		/// </summary>
		public int PageMax;

        /// <summary>
        /// コモンシステム
        /// </summary>
        private Transform commonSystem;

        /// <summary>
        /// ページ切り替えタブボタン
        /// </summary>
        private RadioButtonController pageTab;

        /// <summary>
        /// ページ切り替えボタン
        /// </summary>
        private List<RadioButtonController> pageView;

        /// <summary>
        /// Saveオブジェクト
        /// </summary>
        private Transform saveImage;

        /// <summary>
        /// Loadオブジェクト
        /// </summary>
        private Transform loadImage;

        /// <summary>
        /// Saveページタグ
        /// </summary>
        private ImageController saveTabImage;

        /// <summary>
        /// Loadページタグ
        /// </summary>
        private ImageController loadTabImage;

        /// <summary>
        /// 共通システム制御クラス
        /// </summary>
        private SystemCommonUI systemCommonUI;

        /// <summary>
        /// 最終更新ディレクトリ名 
        /// </summary>
        private const string LastDirectryName = "file/";

        /// <summary>
        /// セーブ・ロードシステム制御クラス
        /// </summary>
        private List<SaveLoadBase> saveloadController = new List<SaveLoadBase>();

		/// <summary>
		/// 破棄時の処理
		/// </summary>
		protected override void OnDestroy()
		{
            // StatusManager members are reached through the type name, so this flag outlives the
            // screen and is reset here so later scenes start with it off.
            StatusManager.isNotAdvSceneBack = false;

            pageTab = null;

            // Both lists are emptied and released so the save/load controllers and page radio
            // groups are no longer referenced from this object.
            pageView.Clear();
            pageView = null;

            saveloadController.Clear();
            saveloadController = null;

            systemCommonUI = null;

            commonSystem = null;
        }

		/// <summary>
		/// 初期化処理
		/// </summary>
        public void Initialize()
        {
            // コモンシステムのTransform取得
            commonSystem = transform.Find("CommonSystem").transform;

            // システムコモンUIの取得
            systemCommonUI = commonSystem.Find("SystemCommonUI").GetComponent<SystemCommonUI>();

            // 共通システムUIの初期化処理
            systemCommonUI.Initialize(LastDirectryName, "sl");

            // ゲーム中以外
            if(!StatusManager.isGameDisplay)
            {
                // 戻るボタンのコールバック
                systemCommonUI.BackButton.onUp.AddListener(() =>
                {
                    // ユーザー操作不能状態であるか
                    if (!StatusManager.isNotUserAction)
                    {
                        // The message window belongs to a separate scene object found by name; if
                        // that object is absent, the back click returns without doing anything.
                        GameObject scenectr = GameObject.Find("AdventureSceneController");
                        if (scenectr == null) return;

                        // Reactivating the message window UI and raising isShowMessageWindow
                        // brings the adventure text view back; nothing in this handler deactivates
                        // the save/load screen itself.
                        Transform messageWindow = scenectr.transform.Find("MessageWindowObject").Find("UIObject");
                        messageWindow.gameObject.SetActive(true);

                        StatusManager.isShowMessageWindow = true;
                    }
                });
            }

			// シーンタイプからタブの切り替え状態を取得します
			int index = -1;
			// The scene's tab type picks the starting side: Save maps to slot 0 and Load to slot
			// 1, the same numbers as the PageType values, so index and pageType agree.
			if(SceneManager.Instance.GetSceneType() == CaltaDex.AdvSystem.SceneManager.TabType.Save)
			{
				index = 0;
				pageType = PageType.Save;
			}
			else if(SceneManager.Instance.GetSceneType() == CaltaDex.AdvSystem.SceneManager.TabType.Load)
			{
				index = 1;
				pageType = PageType.Load;
			}

			// The order of these two Add calls fixes the list slots that every later index relies
			// on: 0 is the SaveController and 1 is the LoadController.
			saveloadController = new List<SaveLoadBase>();
			saveloadController.Add(GetComponentInChildren<SaveController>());
			saveloadController.Add(GetComponentInChildren<LoadController>());
			foreach(SaveLoadBase saveload in saveloadController)
			{
				// セーブ・ロードシステムの初期化処理
				saveload.Initialize();
			}

			// Toggle names are set up from "sl_btn_save" and then "sl_btn_load", so toggle 0 is
			// the Save tab and toggle 1 is the Load tab, which matches the switch in
			// PageTab_ValueChange.
			pageTab = commonSystem.Find("PageTab").GetComponent<RadioButtonController>();
			DBUtility.GetInstance().UISetupFromDB(pageTab, LastDirectryName, new string[] { "sl_btn_save", "sl_btn_load" });

			pageTab.SetAddListener(PageTab_ValueChange);
            // ボタンのコールバック登録
            pageTab.ToggleButtonList[0].onEnter.AddListener(() =>
            {
                // No help is shown while hovering the tab that is already selected; only the other
                // tab explains itself.
                if (pageTab.ToggleButtonList[0].ToggleComponent.isOn) return;

                // UIGISデータベースより情報取得
                DataBaseHolder DbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                UiDataSourse uigis = DbHolder.GetUigis("sl_btn_save");

                // ヘルプ表示
                systemCommonUI.HelpWindow.helpWindowText.SetText(uigis.uigishelptext);
            });
            // Same as the Save tab above, but reads the help text of the "sl_btn_load" entry.
            pageTab.ToggleButtonList[1].onEnter.AddListener(() =>
            {
                if (pageTab.ToggleButtonList[1].ToggleComponent.isOn) return;

                // UIGISデータベースより情報取得
                DataBaseHolder DbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                UiDataSourse uigis = DbHolder.GetUigis("sl_btn_load");

                // ヘルプ表示
                systemCommonUI.HelpWindow.helpWindowText.SetText(uigis.uigishelptext);
            });

            // ボタンのコールバック登録
            pageTab.ToggleButtonList[0].onExit.AddListener(() =>
            {
                // Leaving either tab clears the shared help window, so stale help text does not
                // stay on screen.
                systemCommonUI.HelpWindow.helpWindowText.SetText(string.Empty);
            });
            pageTab.ToggleButtonList[1].onExit.AddListener(() =>
            {
                systemCommonUI.HelpWindow.helpWindowText.SetText(string.Empty);
            });

            // タイトルから遷移しているか
            if (StatusManager.isSceneFromTitle)
            {
                // セーブボタンを押して貰わないとロードを行わせない
                pageTab.GetToggleButton(0).SetInteractive(false);
            }

			// The file panels on both sides are wired up, not only the visible side, because the
			// user can switch tabs later without Initialize running again.
			Init_FilePanel(0);
			Init_FilePanel(1);

			// Only the starting side gets its new-file icon refreshed here.
			saveloadController[index].UpdateNewIcon();

			// 各データパネルでのボタン、カーソル動作イベント登録
			pageView = new List<RadioButtonController>(new RadioButtonController[]{ new RadioButtonController(), new RadioButtonController() });

			// Init_PageButton stores each radio group in pageView, so it must run before
			// Init_PageView, which reads pageView[index].
			Init_PageButton(0);
			Init_PageButton(1);

			Init_PageView(0);
			Init_PageView(1);
			
			// パレット切り替え用画像郡の取得
			saveImage = commonSystem.Find("SaveImage");
			loadImage = commonSystem.Find("LoadImage");

			// ラジオボタンリストを作成
			int nCount1 = saveImage.GetComponentsInChildren<ImageController>().Length;
			// The number of ImageControllers under SaveImage sets how many UIGIS names are looked
			// up, numbered from 1. For example, three images load sl_bg_save_image1 through
			// sl_bg_save_image3, and each one needs a child with exactly that name.
			for (int i = 0; i < nCount1; i++)
			{
				int num = i + 1;
                // UIGIS名
                string name = $"sl_bg_save_image{num}";

				ImageController imageSort = saveImage.Find(name).GetComponent<ImageController>();
                DBUtility.GetInstance().UISetupFromDB(imageSort, LastDirectryName, name);
            }

			// Same as the loop above, applied to LoadImage with the sl_bg_load_imageN names.
			int nCount2 = loadImage.GetComponentsInChildren<ImageController>().Length;
			for (int i = 0; i < nCount2; i++)
			{
				int num = i + 1;
                // UIGIS名
                string name = $"sl_bg_load_image{num}";

				ImageController imageSort = loadImage.Find(name).GetComponent<ImageController>();
                DBUtility.GetInstance().UISetupFromDB(imageSort, LastDirectryName, name);
            }
			
			// 見出し部分の画像
			saveTabImage = commonSystem.Find("PageTabSaveName").GetComponent<ImageController>();
            DBUtility.GetInstance().UISetupFromDB(saveTabImage, LastDirectryName, "tab_bg_save");

            loadTabImage = commonSystem.Find("PageTabLoadName").GetComponent<ImageController>();
            DBUtility.GetInstance().UISetupFromDB(loadTabImage, LastDirectryName, "tab_bg_load");

			// ページ切り替えスプライトの作成
			ImageController background = commonSystem.Find("BackGround").GetComponent<ImageController>();
			// The tab type is read again to set the starting look: the background sprite, the
			// deactivated controller of the unused side, the selected tab toggle, which
			// page-button strip is shown, and which headline and palette images are hidden.
			switch(SceneManager.Instance.GetSceneType())
			{
				case SceneManager.TabType.Save:

                    DBUtility.GetInstance().UISetupFromDB(background, LastDirectryName, "sl_main_bg_save");
                    saveloadController[1].gameObject.SetActive(false);
					saveloadController[1].gameObject.SetActive(false);

					pageType = PageType.Save;

                    // If setting isOn raises PageTab_ValueChange, pageType already equals Save at
                    // this point, so that handler returns at its early check.
                    pageTab.GetToggleButton(0).ToggleComponent.isOn = true;
					commonSystem.Find("PageViewSave").gameObject.SetActive(true);
					commonSystem.Find("PageViewLoad").gameObject.SetActive(false);
					saveTabImage.gameObject.SetActive(true);
					loadTabImage.gameObject.SetActive(false);
					loadImage.gameObject.SetActive(false);
					break;
				case SceneManager.TabType.Load:
                    DBUtility.GetInstance().UISetupFromDB(background, LastDirectryName, "sl_main_bg_load");
                    saveloadController[0].gameObject.SetActive(false);
					saveloadController[0].gameObject.SetActive(false);

					pageType = PageType.Load;

                    // As in the Save case, pageType was set to Load just before, so a resulting
                    // PageTab_ValueChange call returns straight away.
                    pageTab.GetToggleButton(1).ToggleComponent.isOn = true;
					commonSystem.Find("PageViewSave").gameObject.SetActive(false);
					commonSystem.Find("PageViewLoad").gameObject.SetActive(true);
					saveTabImage.gameObject.SetActive(false);
					loadTabImage.gameObject.SetActive(true);
					saveImage.gameObject.SetActive(false);
					break;
			}

			// The global click lock is released only after all setup has finished.
			StatusManager.isCanNotClick = false;
		}

		/// <summary>
		/// ファイルパネルの初期設定
		/// </summary>
		/// <param name="index">インデックス番号</param>
		private void Init_FilePanel(int index)
		{
			// ページ内のデータ数分繰り返し
			for(int i = 0; i < saveloadController[index].GetFilePanelViewList().Count; i++)
			{
				// On the chosen side, every file panel of every page view gets hover and exit
				// callbacks. Its delete, swap and lock icons, found under the child "ForePanel",
				// get fixed help strings written in code rather than read from UIGIS.
				for(int j = 0; j < saveloadController[index].GetFilePanelViewList()[i].FilePanelList.Count; j++)
				{
					// コールバック登録
					saveloadController[index].GetFilePanelViewList()[i].FilePanelList[j].onPanelCursor.AddListener(PanelSelect);
					saveloadController[index].GetFilePanelViewList()[i].FilePanelList[j].onPanelExit.AddListener(PanelExit);

                    // ボタンのヘルプ設定
                    RepeatButtonController deleteButton = saveloadController[index].GetFilePanelViewList()[i].FilePanelList[j].transform.Find("ForePanel").Find("DeleteIcon").GetComponent<RepeatButtonController>();
					systemCommonUI.HelpWindow.SetEnterShowText("データを削除します。", deleteButton);

                    RepeatButtonController swapButton = saveloadController[index].GetFilePanelViewList()[i].FilePanelList[j].transform.Find("ForePanel").Find("DataChangeIcon").GetComponent<RepeatButtonController>();
					systemCommonUI.HelpWindow.SetEnterShowText("データを交換します", swapButton);

                    ToggleButtonController lockButton = saveloadController[index].GetFilePanelViewList()[i].FilePanelList[j].transform.Find("ForePanel").Find("DataLockIcon").GetComponent<ToggleButtonController>();
					systemCommonUI.HelpWindow.SetEnterShowText("データをロック、またはロック解除をします（ロック中はデータの上書き、交換、削除ができません）。", lockButton);
				}
			}
		}

		/// <summary>
		/// ページパレットボタン初期設定
		/// </summary>
		private void Init_PageButton(int index)
		{
			// Index 0 selects "Save" and index 1 selects "Load", which decides whether the
			// PageViewSave or the PageViewLoad object supplies the radio group.
			string text = string.Empty;

			// 現在選択されているセーブロード機構
			if(index == 0)
			{
				text = "Save";
			}
			else if(index == 1)
			{
				text = "Load";
			}

			// ページスイッチ用UI取得
			RadioButtonController controller = commonSystem.Find("PageView" + text).GetComponent<RadioButtonController>();

			// Each call overwrites PageMax, so after Initialize it holds the Load side's page
			// count, because Init_PageButton(1) runs last.
			PageMax = saveloadController[index].PageNum;

            // ページ枚数ループ
            List<string> tempPageViews = new List<string>();
            for(int i = 0; i < PageMax; i++)
			{
				ToggleButtonController toggle = null;
				int num = i + 1;
				// The last button is always the quick panel and the others are numbered. For
				// example, with PageNum 4 the code creates Panel1 to Panel3 (sl_btn_pageno1 to
				// sl_btn_pageno3) and then QuickPanel (sl_btn_quick).
				if(num == PageMax)
				{
					// ラジオボタン作成
					toggle = UIManager.Create<ToggleButtonController>(controller.gameObject, "QuickPanel", string.Empty, false);

                    // UIGIS名
                    tempPageViews.Add("sl_btn_quick");

					// ページ切り替えボタンのカーソル時の処理
					toggle.onEnter.AddListener(() => { ButtonSelect("sl_btn_quick"); });
				}
				else
				{
					// ラジオボタン作成
					toggle = UIManager.Create<ToggleButtonController>(controller.gameObject, "Panel" + num, string.Empty, false);

					int temp = num;

					// ページ切り替えボタンのカーソル時の処理
					toggle.onEnter.AddListener(() => { ButtonSelect("sl_btn_pageno" + temp); });

					// UIGIS名
					tempPageViews.Add("sl_btn_pageno" + num);
				}
			}
            // UIGIS names are collected in the same order the toggles were created, so each
            // database entry is applied to the button at the matching position.
            DBUtility.GetInstance().UISetupFromDB(controller, LastDirectryName, tempPageViews.ToArray());
            controller.SetAddListener(PageView_Change);

			pageView[index] = controller;
		}

		/// <summary>
		/// ページビューの初期設定
		/// </summary>
		/// <param name="index">Index.</param>
		private void Init_PageView(int index)
		{
			// 現在のページを取得
			int nPage = saveloadController[index].GetCurrentPage();
			// Button order equals page order, so the controller's current page number is also the
			// index of its toggle.
			FilePanelViewController filePanelViewController = saveloadController[index].GetFilePanelViewList()[nPage];

			RadioButtonController radioButtonController = pageView[index];

			ToggleButtonController toggleActive = radioButtonController.GetActiveToggleComponent();

			// The toggle that is active now is switched off and the toggle for the stored page is
			// switched on, so the button strip starts on the page the controller remembers.
			pageView[index].GetActiveToggleComponent().SetIsOn(false);
			pageView[index].ToggleButtonList[nPage].SetIsOn(true);
		}

		/// <summary>
		/// 更新処理
		/// </summary>
		public void UpdateScene()
		{
			// ゲーム中以外で、ユーザー操作可能な状態で右クリックされた場合
			if(!StatusManager.isGameDisplay && !StatusManager.isNotUserAction && Input.GetMouseButtonDown(1))
			{
				// 一旦データ交換処理が加えられていない場合
				if(!StatusManager.isSaveDataSwapFlag)
				{
                    // ゲーム中のユーザーアクション以外
                    if (!StatusManager.isGameDisplay)
                    {
                        // Right-click with no swap in progress behaves like the back button: it
                        // looks for the adventure scene controller by name and gives up if it is
                        // missing.
                        GameObject scenectr = GameObject.Find("AdventureSceneController");
                        if (scenectr == null) return;

                        // Shows the message window again and records that it is visible, the same
                        // as the back-button handler in Initialize.
                        Transform messageWindow = scenectr.transform.Find("MessageWindowObject").Find("UIObject");
                        messageWindow.gameObject.SetActive(true);

                        StatusManager.isShowMessageWindow = true;
                    }
                    // ゲーム中のシステム呼出であれば
                    else
                    {
                        // Returns through the shared back-button routine with a black fade.
                        SystemUtility.GetInstance().BackButton_Click(SceneManager.FadeType.Black);
                    }
				}
				else
				{
                    // During a swap, right-click cancels it by returning the current side's panels
                    // to Normal status instead of leaving the screen.
                    saveloadController[(int)pageType].SetPanelNormalMode(FilePanelController.FilePanelStatus.Normal);
				}
			}
		}

		/// <summary>
		/// パネルカーソル合わせ通知
		/// </summary>
		private void PanelSelect()
		{
			// セーブの時
			if(pageType == PageType.Save)
			{
                // UIGISデータベースより情報取得
                DataBaseHolder DbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                // Hovering a panel shows help from the "plate" entry of the side currently shown:
                // "sl_btn_saveplate" on the save side, "sl_btn_loadplate" on the load side.
                UiDataSourse DbUiData = DbHolder.GetUigis("sl_btn_saveplate");

                // ヘルプ表示
                systemCommonUI.HelpWindow.helpWindowText.SetText(DbUiData.uigishelptext);
            }
			else if(pageType == PageType.Load)
			{
                // UIGISデータベースより情報取得
                DataBaseHolder DbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                UiDataSourse DbUiData = DbHolder.GetUigis("sl_btn_loadplate");

                // ヘルプ表示
                systemCommonUI.HelpWindow.helpWindowText.SetText(DbUiData.uigishelptext);
			}
		}

		/// <summary>
		/// パネルカーソル脱退通知
		/// </summary>
		private void PanelExit()
		{

            // ヘルプ表示
            systemCommonUI.HelpWindow.helpWindowText.SetText(string.Empty);
		}

        /// <summary>
        /// ボタンのカーソル合せ通知
        /// </summary>
        /// <param name="buttonUigisStr">Uigis name.</param>
        private void ButtonSelect(string buttonUigisStr)
		{
            // UIGISデータベースより情報取得
            DataBaseHolder DbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // Hovering a page button fetches its UIGIS entry once and uses it for both the help
            // text and the cursor sound.
            UiDataSourse DbUiData = DbHolder.GetUigis(buttonUigisStr);

            // Unlike the tab hover handlers, this one shows help even on the button that is
            // already selected.
            systemCommonUI.HelpWindow.helpWindowText.SetText(DbUiData.uigishelptext);

            // サウンドファイルのセットアップ関連：今はStreaming再生を作ってないのでTestを利用
            SingletonMonoBehaviour <AudioManager>.Instance.TestSysSeSetUp(DbUiData.uigissndcursorfilename);
            SingletonMonoBehaviour <AudioManager>.Instance.PlaySysSE();
        }

        /// <summary>
        /// ボタンのクリック通知
        /// </summary>
        /// <param name="buttonUigisStr">Uigis name.</param>
        private void ButtonClick(string buttonUigisStr)
		{
            // UIGISデータベースより情報取得
            DataBaseHolder DbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // Reads the entry's click sound file name, as opposed to the cursor sound used on
            // hover.
            UiDataSourse DbUiData = DbHolder.GetUigis(buttonUigisStr);

            // サウンドファイルのセットアップ関連：今はStreaming再生を作ってないのでTestを利用
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(DbUiData.uigissndclickfileName);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
        }

        /// <summary>
        /// ページビュー切り替え通知
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void PageView_Change(bool value)
		{
			// The radio group also reports toggles turning off with false; only the true event
			// continues, so each page change is handled once.
			if(!value)
			{
				return;
			}
            // The active toggle index is used directly as the page index, because buttons are
            // created in page order.
            int current_page = pageView[(int)pageType].GetActiveToggleIndex();

			// ページ切り替えボタン数
			int buttonCount = pageView[(int)pageType].ToggleButtonList.Count;
			
			// ボタンインデックス番号
			int buttonIndex = current_page + 1;

			// ページ切り替えボタンが最後のページ以外の場合
			if(buttonCount != buttonIndex)
			{
                // UIGISデータベースより情報取得
                DataBaseHolder DbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                UiDataSourse DbUiData = DbHolder.GetUigis("sl_btn_pageno" + buttonIndex);

                // フェード中
                if (SceneManager.Instance.IsFading)
                {
                    // Returning during a fade skips both the click sound and the ChangePage call
                    // below, so the controller's page stays unchanged even though the toggle has
                    // moved.
                    return;
                }

                // サウンドファイルのセットアップ関連：今はStreaming再生を作ってないのでTestを利用
                SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(DbUiData.uigissndclickfileName);
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
            }
            // ページ切り替えボタンが最後のページだった場合
            else
            {
                // UIGISデータベースより情報取得
                DataBaseHolder DbHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                UiDataSourse DbUiData = DbHolder.GetUigis("sl_btn_quick");

                // フェード中
                if (SceneManager.Instance.IsFading)
                {
                    // The fade check works the same on the quick panel branch, so the quick page
                    // is not shown mid-fade either.
                    return;
                }

                // サウンドファイルのセットアップ関連：今はStreaming再生を作ってないのでTestを利用
                SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(DbUiData.uigissndclickfileName);
                SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE();
            }

            // Saveであれば
            if (pageType == PageType.Save)
			{
				// The save side changes page using only the page index.
				saveloadController[(int)pageType].ChangePage(current_page);
			}
			
			// The load-side ChangePage call also receives the save controller from slot 0.
			if(pageType == PageType.Load)
			{
                // ロード側を切り替える
                saveloadController[(int)pageType].ChangePage(current_page, saveloadController[0]);
            }
		}

		/// <summary>
		/// ページ切り替えタブ切り替え通知
		/// </summary>
		/// <param name="value">If set to <c>true</c> value.</param>
		private void PageTab_ValueChange(bool value)
		{
			// The same false filter as PageView_Change: the toggle that turns off reports as well.
			if(!value)
			{
				return;
			}

			// Toggle 0 is the Save tab and toggle 1 is the Load tab, matching the order in which
			// the names were set up in Initialize.
			int pageIndex = pageTab.GetActiveToggleIndex();
			switch(pageIndex)
			{
				case 0:

					if(pageType == PageType.Save)
					{
						// Selecting the side that is already shown changes nothing.
						return;
					}

					pageType = PageType.Save;
					commonSystem.Find("PageViewSave").gameObject.SetActive(true);
					commonSystem.Find("PageViewLoad").gameObject.SetActive(false);
                    // Help text is cleared because it was describing the side being left.
                    systemCommonUI.HelpWindow.SetShowText(string.Empty);


                    // 切り替え前のページを引き継ぐ
                    saveloadController[0].ChangeViewPage(saveloadController[1]);
					
					// Every page toggle of the save strip is switched off before one is switched
					// on, so only one page stays highlighted.
					foreach(ToggleButtonController toggleBtn in pageView[0].ToggleButtonList)
					{
						toggleBtn.SetIsOn(false);
					}
					saveTabImage.gameObject.SetActive(true);
					loadTabImage.gameObject.SetActive(false);
					saveImage.gameObject.SetActive(true);
					loadImage.gameObject.SetActive(false);
					

					// The highlighted page comes from the load controller, the side just left. For
					// example, if the load side was on page 2, the save strip's toggle 2 is
					// switched on.
					pageView[0].ToggleButtonList[saveloadController[1].GetCurrentPage()].SetIsOn(true);
					break;
				case 1:
					if(pageType == PageType.Load)
					{
						return;
					}
					// The Load branch mirrors the Save branch with the slots swapped: the save
					// controller's page is carried over to the load side.
					pageType = PageType.Load;
					commonSystem.Find("PageViewSave").gameObject.SetActive(false);
					commonSystem.Find("PageViewLoad").gameObject.SetActive(true);
                    systemCommonUI.HelpWindow.SetShowText(string.Empty);

                    // 切り替え前のページを引き継ぐ
                    saveloadController[1].ChangeViewPage(saveloadController[0]);
					
					foreach(ToggleButtonController toggleBtn in pageView[1].ToggleButtonList)
					{
						toggleBtn.SetIsOn(false);
					}
					
					saveTabImage.gameObject.SetActive(false);
					loadTabImage.gameObject.SetActive(true);
					saveImage.gameObject.SetActive(false);
					loadImage.gameObject.SetActive(true);
					
					// Highlights the load strip toggle at the page index the save side was showing
					// before the switch.
					pageView[1].ToggleButtonList[saveloadController[0].GetCurrentPage()].SetIsOn(true);
					break;
			}
		}
	}
}
