/*
 * Drives the settings screen: Initialize gathers five page components (text, system, sound, voice,
 * shortcut keys) into configBase, skins the shared panel, tab strip and reset button from database
 * entries, and wires hover, exit and release handlers that play system sounds and write help text.
 * A value change on the tab strip sets pageType and shows only the matching page, and pageType
 * then picks which page's help window the handlers write to. The reset button either asks through
 * a dialog or resets every page at once. Initialize must run before any handler fires, since they
 * all index configBase.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;
using CaltaDex.System;

namespace CaltaDex.UI
{
    /// <summary>
    /// 設定画面の制御クラス
    /// </summary>
    /// <remarks>
    /// 設定画面の制御を行うクラス。VolumeControllerの制御なども行っている。
    /// </remarks>
    public class ConfigController : UIBaseObjectController
    {
        /// <summary>列挙値</summary>
        private enum PageTabNumber
        {
            /// <summary>
            /// Values are the toggle indices of pageTab, 0 to 4; each must equal the PageType value
            /// of the same page, because PageTab_ValueChange casts the index straight to PageType.
            /// </summary>
            Text=0,
            System=1, 
            Sound=2,
            Voice=3, 
            ShortcutKey=4,
        }
        private enum PageType
        {
            /// <summary>
            /// Values double as indices into configBase, so they must follow the order in which
            /// Initialize adds the pages.
            /// </summary>
            TextConfig=0,
            SystemConfig=1,
            SoundConfig=2,
            VoiceConfig=3,
            ShortcutkeyConfig=4,
        }
        /// <summary>コンフィグのメイン内容</summary>
        private List<ConfigBase> configBase;
        /// <summary>ラジオボタン(タブ)</summary>
        private RadioButtonController pageTab;
        /// <summary>ダイアログオブジェクト</summary>
        private DialogObjectController dialog;	//!<ダイアログ
        //
        private DataBaseHolder database;
        /// <summary>現在選択されているコンフィグ</summary>
        private PageType pageType;
		/// <summary>画像格納ディレクトリ</summary>
		private const string LastDirectryName = "config/";

        /// <summary>
        /// デフォルトコンストラクタ
        /// </summary>
        public ConfigController()
        {
        }

        /// <summary>
        /// 破棄時に呼ばれる関数
        /// </summary>
        protected override void OnDestroy()
        {
            // クリックできないフラグを戻しておく
            StatusManager.isCanNotClick = false;
            Destroy(this.gameObject);
        }

		/// <summary>
		/// シーン初期化関数
		/// </summary>
		public void Initialize()
		{
            database = GameManager.Instance.AdvSystemCore.DatabaseHolder;

            // クリックできないフラグを戻しておく
            StatusManager.isCanNotClick = false;

            //System的な奴
			Transform systemPanel = this.transform.Find("CommonSystemPanel").gameObject.transform;


			ImageController commonSystemPanel = systemPanel.Find("BackGround").GetComponent<ImageController>();
			commonSystemPanel = DBUtility.GetInstance().UISetupFromDB(commonSystemPanel, LastDirectryName, "config_main_bg");

            // シーンの各機能オブジェクトを取得する
			configBase = new List<ConfigBase>();
            // それぞれのオブジェクトを取得する
            configBase.Add(GameObject.Find("ConfigScene").transform.Find("TextConfig").GetComponent<TextConfig>());
            // The order of these adds fixes each page's index: Text 0, System 1, Sound 2, Voice 3,
            // shortcut keys 4, which PageType and the tab indices must match. GameObject.Find only
            // locates ConfigScene while that object is active.
            configBase.Add(GameObject.Find("ConfigScene").transform.Find("SystemConfig").GetComponent<SystemConfig>());
            configBase.Add(GameObject.Find("ConfigScene").transform.Find("SoundConfig").GetComponent<SoundConfig>());
            configBase.Add(GameObject.Find("ConfigScene").transform.Find("VoiceConfig").GetComponent<VoiceConfig>());
            configBase.Add(GameObject.Find("ConfigScene").transform.Find("ShortcutkeyConfig").GetComponent<ShortcutkeyConfig>());

            // リセットボタン
            ButtonController resetButton = systemPanel.Find("ResetButton").GetComponent<ButtonController>();
            // The reset button is skinned from the "config_btn_reset" entry, and the same key
            // supplies its cursor sound and help text below.
            DBUtility.GetInstance().UISetupFromDB(resetButton, LastDirectryName, "config_btn_reset");

			// ボタンからされた時の処理
            resetButton.onUp.AddListener(ShowResetDialog);
            // Hovering the reset button calls ButtonSelect with the default -1 indices, so the
            // selected-tab check is skipped and the cursor sound plays. The reset entry's help
            // text then goes into the help window of the page chosen by pageType.
            resetButton.onEnter.AddListener(() => {

                ButtonSelect("config_btn_reset");
                
                //ヘルプテキストを表示
                UiDataSourse dataOrigin = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetUigis("config_btn_reset");
                SystemCommonUI systemCommon = configBase[(int)pageType].transform.Find("SystemCommonUI").GetComponent<SystemCommonUI>();

                systemCommon.HelpWindow.helpWindowText.text = dataOrigin.uigishelptext;

            });
            resetButton.onExit.AddListener(() =>
            {
                ResetHelpText();
            });


            // ラジオボタンの取得
            pageTab  = systemPanel.Find("PageTab").GetComponent<RadioButtonController>();
            // The five keys are applied in toggle order, so key n skins toggle n; the same list is
            // repeated in toggleName below and in PageTab_ValueChange.
            pageTab = DBUtility.GetInstance().UISetupFromDB(pageTab, LastDirectryName, new string[] { "config_btn_text", "config_btn_system", "config_btn_sound", "config_btn_voice", "config_btn_help"});

            // PageTab_ValueChange receives every toggle value change and ignores changes to off.
            pageTab.SetAddListener(PageTab_ValueChange);
			
            var toggleButton1 = pageTab.GetToggleButton(0);
            var toggleButton2 = pageTab.GetToggleButton(1);
            var toggleButton3 = pageTab.GetToggleButton(2);
            var toggleButton4 = pageTab.GetToggleButton(3);
            var toggleButton5 = pageTab.GetToggleButton(4);
            if (!pageTab.IsActive())
            {
                pageTab.SetActive(true);
            }

            //ダサすぎレベル地獄を見たぜ
            string[] toggleName = new string[] { "config_btn_text", "config_btn_system", "config_btn_sound", "config_btn_voice", "config_btn_help"};

            // Each toggle gets three handlers: release plays the click sound, hover plays the
            // cursor sound and shows help, and exit clears help. Example: hovering toggle 2 while
            // tab 0 is selected calls NormalButtonSelect("config_btn_sound", 2), which plays that
            // entry's cursor sound, and SetHelpText(2) writes the "config_btn_sound" help into the
            // Text page's window, since pageType is still TextConfig.
            toggleButton1.onUp.AddListener(() =>{
                ButtonClick(toggleName[0], 0);
            });
            toggleButton1.onEnter.AddListener(() => {
                NormalButtonSelect(toggleName[0],0);
            });
            toggleButton1.onExit.AddListener(() => {
                ResetHelpText();
            });

            toggleButton2.onUp.AddListener(() =>{
                ButtonClick(toggleName[1], 1);
            });
            toggleButton2.onEnter.AddListener(() => {
                NormalButtonSelect(toggleName[1],1);
            });
            toggleButton2.onExit.AddListener(() => {
                ResetHelpText();
            });

            toggleButton3.onUp.AddListener(() =>{
                ButtonClick(toggleName[2], 2);
            });
            toggleButton3.onEnter.AddListener(() => {
                NormalButtonSelect(toggleName[2],2);
            });
            toggleButton3.onExit.AddListener(() => {
                ResetHelpText();
            });

            toggleButton4.onUp.AddListener(() =>{
                ButtonClick(toggleName[3], 3);
            });
            toggleButton4.onEnter.AddListener(() => {
                NormalButtonSelect(toggleName[3],3);
            });
            toggleButton4.onExit.AddListener(() => {
                ResetHelpText();
            });

            toggleButton5.onUp.AddListener(() =>{
                ButtonClick(toggleName[4], 4);
            });
            toggleButton5.onEnter.AddListener(() => {
                NormalButtonSelect(toggleName[4],4);
            });
            toggleButton5.onExit.AddListener(() => {
                ResetHelpText();
            });


			// VolumeController is set up first. Then each page is switched on just for its
			// Initialize call and off again, and finally only configBase[0], the Text page, is
			// shown, matching pageType's default value TextConfig.
			VolumeController.Instance.Setup();
            // 各種設定オブジェクトのセットアップ処理
            foreach (var item in configBase)
            {
                // Arrayで取得できたオブジェクトはOFFだからONにしておく
                item.gameObject.SetActive(true);
                // 各ユニットの初期化処理
                item.Initialize();
                // 最初だけONにしとく
                item.gameObject.SetActive(false);
			}

            // 初期表示にするためアクテイブにしておく
            configBase[0].gameObject.SetActive(true);

        }

        /// <summary>
        /// ボタンが選択された時呼ばれるメソッド
        /// </summary>
        /// <param name="buttonUigisStr">呼びたいuigisデータ名</param>
        /// <param name="num">ラジオボタン番号</param>
        private void NormalButtonSelect(string buttonUigisStr, int num)
        {
            //ちょっと命名がへたっぴ、まぁ動けばいいのよ
            //カーソル用uigisデータ名
            if(pageTab.ToggleButtonList[num].ToggleComponent.isOn)
            {
                // An already-selected tab stays silent and shows no help on hover.
                return;
            }
            string cursorUigis = buttonUigisStr;
            //スプライト格納クラス
            DataBaseHolder database = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            //uigis格納クラス
            UiDataSourse uigisOrigin = database.GetUigis(cursorUigis);

            //ヘルプテキストを表示
            SetHelpText(num);

            // The cursor sound is loaded into system SE slot 0 and played from that slot;
            // ButtonSelect and ButtonClick use the same slot, so each call replaces the sound
            // loaded before it.
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigisOrigin.uigissndcursorfilename, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// Plays the cursor sound for any button. The selected-tab check applies only when both
        /// radioNum and toggleNum are given; with the defaults of -1, as the reset button uses, the
        /// sound always plays.
        /// </summary>
        private void ButtonSelect(string buttonUigisStr, int radioNum = -1, int toggleNum = -1)
        {
            //ちょっと命名がへたっぴ、まぁ動けばいいのよ
            //カーソル用uigisデータ名
            if (radioNum != -1 && toggleNum != -1 && pageTab.ToggleButtonList[toggleNum].ToggleComponent.isOn)
            {
                return;
            }
            string cursorUigis = buttonUigisStr;
            //スプライト格納クラス
            DataBaseHolder database = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            //uigis格納クラス
            UiDataSourse uigisOrigin = database.GetUigis(cursorUigis);

            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigisOrigin.uigissndcursorfilename, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        /// <summary>
        /// Plays the click sound for tab radioNum unless that toggle reads as on when the release
        /// handler runs.
        /// </summary>
        private void ButtonClick(string buttonUigisStr, int radioNum)
        {
            //ちょっと命名がへたっぴ、まぁ動けばいいのよ
            //クリック用uigisデータ名
            if(pageTab.ToggleButtonList[radioNum].ToggleComponent.isOn)
            {
                return;
            }
            string clickUigis = buttonUigisStr;
            //スプライト格納クラス
            DataBaseHolder database = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            //uigis格納クラス
            UiDataSourse uigisOrigin = database.GetUigis(clickUigis);



            // Uses the entry's click sound file rather than its cursor sound.
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigisOrigin.uigissndclickfileName, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
            
        }

        //数字ボタンに割り当てるならいい感じなメソッドしか呼べないっぽ
        private void SetHelpText(int num)
        {
            // Builds the database key from the tab index: 0 to 3 append text, system, sound or
            // voice, so index 1 gives "config_btn_system". The result goes to the help window of
            // the page chosen by pageType, which need not be the tab hovered.
            string text = "config_btn_";
            //ダサめの条件分岐
            if(num == (int)PageTabNumber.Text)
            {
                text += "text";
            }
            if(num == (int)PageTabNumber.System)
            {
                text += "system";
            }
            if(num == (int)PageTabNumber.Sound)
            {
                text += "sound";
            }
            if(num == (int)PageTabNumber.Voice)
            {
                text += "voice";
            }
            //ヘルプテキストを表示
            UiDataSourse uigisOrigin = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetUigis(text);
            SystemCommonUI systemCommon = configBase[(int)pageType].transform.Find("SystemCommonUI").GetComponent<SystemCommonUI>();
            systemCommon.HelpWindow.helpWindowText.text = uigisOrigin.uigishelptext;
        }

        //ボタンから離れたらいつでも呼べるメソッドを作る
        private void ResetHelpText()
        {
            // Clears the help window of the current page; called when the pointer leaves any tab
            // or the reset button.
            SystemCommonUI systemCommon = configBase[(int)pageType].transform.Find("SystemCommonUI").GetComponent<SystemCommonUI>();
            systemCommon.HelpWindow.helpWindowText.text = string.Empty;
        }

        /// <summary>
        /// ボイスのテストが終わったらフラグを戻しておく処理
        /// </summary>
        public void UpdateScene()
        {
            //全てのキャラクターのボイステスト中フラグをOFFにしておく
			if (UserSaveData.UserConfig.Sound.isMasterVol == false)
			{
				// Only while the master volume flag is off, the voice-test flag is cleared on
				// VoiceChara entries 0 to 12.
				for (int i = 0; i < 13; i++)
				{
					UserSaveData.UserConfig.Voice.VoiceChara[i].isVoiceTest = false;
				}
			}
        }

		/// <summary>
		/// ラジオボタン変更イベント
		/// </summary>
		/// <param name="value">該当ラジオボタンON/OFFフラグ</param>
        private void PageTab_ValueChange(bool value)
        {
            // ONじゃないときは実行しない
            if (!value)
            {
                // Changes to off return here, so only a toggle turning on updates the page.
                return;
            }

			// The new page comes from the toggle group's active index rather than from the toggle
			// that fired. Example: index 2 sets pageType to SoundConfig and shows configBase[2].
			int index = pageTab.GetActiveToggleIndex();  // アクティブしている番号取得
			PageTabNumber tabNum = (PageTabNumber)index;

            string[] toggleName = new string[] { "config_btn_text", "config_btn_system", "config_btn_sound", "config_btn_voice", "config_btn_help"};

            //フラグの有効化
            switch (tabNum)
			{
				case PageTabNumber.Text:
                    pageType = PageType.TextConfig;
					break;
				case PageTabNumber.System:
                    pageType = PageType.SystemConfig;
                    break;
				case PageTabNumber.Sound:
                    pageType = PageType.SoundConfig;
					break;
				case PageTabNumber.Voice:
                    pageType = PageType.VoiceConfig;
					break;
                case PageTabNumber.ShortcutKey:
                    pageType = PageType.ShortcutkeyConfig;
                    break;
            }

			// 指定されたコンフィグのみ表示する。
            ActiceChange((PageType)index);
        }


        /// <summary>
        /// 選択された設定のみアクティブにする
        /// </summary>
        /// <param name="activePage">表示するコンフィグ</param>
        private void ActiceChange(PageType activePage)
        {
			// Every page is turned off first, so exactly one page is left visible after the call.
			foreach (var item in configBase)
			{
                // 単純にOffにしているだけ
                item.gameObject.SetActive(false);
			}

            // 指定されたコンフィグだけを更新
            configBase[(int)activePage].gameObject.SetActive(true);

		}

		/// <summary>
		/// リセットボタンが押された時に呼ばれるメソッド
		/// </summary>
		private void ShowResetDialog()
		{
			// With the confirm-dialog setting on, the reset waits for the dialog's Yes button;
			// otherwise it runs at once.
			if (UserSaveData.UserConfig.System.isShowDialog)
			{
				// ダイアログの生成
				GameManager.Instance.DialogManager.Create("ResetButton_Click", null, null);
				GameManager.Instance.DialogManager.SetYesButtonEvent(ConfigParamReset);
			}
			else
			{
				ConfigParamReset();
			}
		}

        /// <summary>
        /// コンフィグのパラメーターをリセットするメソッド
        /// </summary>
        private void ConfigParamReset()
		{
            // Each page is switched on just for its ResetParameter call and then off again;
            // afterwards only the page for pageType is shown, so the visible tab does not change.
            foreach(var item in configBase)
            {
                // Arrayで取得できたオブジェクトはOFFだからONにしておく
                item.gameObject.SetActive(true);

                // コンフィグのパラメーターをリセットする		
				item.ResetParameter();

                // Offに戻しておく
                item.gameObject.SetActive(false);
            }

            // 選択中のコンフィグだけ表示に戻す
            configBase[(int)pageType].gameObject.SetActive(true);
        }
        
    }

}
