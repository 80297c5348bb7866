/*
 * Builds and runs the system section of a config screen: seven radio-button groups, each tied to
 * one setting in UserConfig.System. Initialize finds the scene objects and fills panelList in
 * PanelType order. It loads each item's label, button images and help text from the database, then
 * wires change handlers and hover/click sound hooks, and finally shows the stored settings through
 * ChangeParameter. Every other method indexes panelList by PanelType, so Initialize must run
 * first. Each *_Click handler writes the newly active toggle back into UserConfig, and
 * ResetParameter restores both the settings and the toggles from the database's initial settings.
 */
namespace CaltaDex.UI
{
    using CaltaDex.System;
    using global::System.Collections.Generic;
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using CaltaDex.AdvSystem;
    using UnityEngine.Events;
    using static CaltaDex.System.UserSaveData;

    /// <summary>
    /// System config.
    /// </summary>
    public class SystemConfig : ConfigBase
    {
        /// <summary>
        /// Panel type.
        /// </summary>
        private enum PanelType
        {
            /// <summary>
            /// Windows the size.
            /// </summary>
            WindowSize,

            /// <summary>
            /// Checks the dialog.
            /// </summary>
            CheckDialog,

            /// <summary>
            /// Reports the message.
            /// </summary>
            ReportMessage,

            /// <summary>
            /// Saves the after.
            /// </summary>
            SaveAfter,

            /// <summary>
            /// Rights the esc setting.
            /// </summary>
            RightEscSetting,

            /// <summary>
            /// Cursors the auto tracking.
            /// </summary>
            CursorAutoTracking,

            /// <summary>
            /// Cursors the auto delete.
            /// </summary>
            CursorAutoDelete,
        }

        /// <summary>
        /// 表示させているパネルたち
        /// </summary>
        private List<RadioButtonController> panelList;  

        /// <summary>
        /// Initializes a new instance of the <see cref="CaltaDex.UI.SystemConfig"/> class.
        /// </summary>
        public SystemConfig()
        {

        }

        /// <summary>
        /// Initialize this instance.
        /// </summary>
        public override void Initialize()
        {
            // GameObject.Find returns null when no active object has this name, and Transform.Find
            // returns null for a missing child, so a missing ConfigScene or SystemConfig fails
            // here with a NullReferenceException before panelList exists.
            GameObject systemConfig = GameObject.Find("ConfigScene");

            // オブジェクトを表示
            GameObject systemConfigPanel = systemConfig.transform.Find("SystemConfig").gameObject;

            // 予めオブジェクトを取得しておいて表示にかかる時間を早くする
            this.panelList = new List<RadioButtonController>();

            // The common UI is searched under this component's own object, not under ConfigScene.
            // Its HelpWindow is passed to every SetHelpTextFromDB call in the loop, so it must be
            // initialized before the loop starts.
            SystemCommonUI systemCommon = this.gameObject.transform.Find("SystemCommonUI").GetComponent<SystemCommonUI>();
            systemCommon.Initialize(LastDirectryName, "config");
            systemCommon.HelpWindow.ExitText = string.Empty;

            // The bound of 7 matches the seven PanelType members, and each pass adds exactly one
            // entry. So panelList[i] holds the group for PanelType value i, and scene children
            // Item0 to Item6 must all exist with a ToggleButton child.
            for (var i = 0; i < 7; i++)
            {
                var index = i.ToString();

                // ラジオボタンと子オブジェクトのコンポーネント取得
                this.panelList.Add(systemConfigPanel.transform.Find("Item" + index).Find("ToggleButton").GetComponent<RadioButtonController>());

                // テキスト、ボタン画像
                string text = string.Empty;
                // Each of the seven cases below assigns both text and buttonName, so these initial
                // values are replaced for every i from 0 to 6.
                string[] buttonName = new[] { string.Empty };

                // The order of the keys sets the order of the toggles. For the two-choice items,
                // key 0 is the "on" choice, which the *_Click handlers read as true.
                // RightEscSetting gets five keys whose index is stored directly as EscRightAction.
                switch (i)
                {
                    case (int)PanelType.WindowSize:
                        text = "config_bg_screensize";
                        buttonName = new[] { "config_btn_screensize_on", "config_btn_screensize_off" };
                        break;
                    case (int)PanelType.CheckDialog:
                        text = "config_bg_dialog";
                        buttonName = new[] { "config_btn_dialog_on", "config_btn_dialog_off" };
                        break;
                    case (int)PanelType.ReportMessage:
                        text = "config_bg_reportmsg";
                        buttonName = new[] { "config_btn_reportmsg_on", "config_btn_reportmsg_off" };
                        break;
                    case (int)PanelType.SaveAfter:
                        text = "config_bg_saveend";
                        buttonName = new[] { "config_btn_saveend_on", "config_btn_saveend_off" };
                        break;
                    case (int)PanelType.RightEscSetting:
                        text = "config_bg_action";
                        var EscActionparam1 = "config_btn_action_";
                        // Example: the second key is "config_btn_action_backlog". Selecting it
                        // makes GetActiveToggleIndex return 1, and RightEscSetting_Click stores
                        // EscRightAction = 1.
                        buttonName = new[] { EscActionparam1 + "config", EscActionparam1 + "backlog", EscActionparam1 + "skip", EscActionparam1 + "auto", EscActionparam1 + "msghide" };
                        break;
                    case (int)PanelType.CursorAutoTracking:
                        text = "config_bg_tracking";
                        buttonName = new[] { "config_btn_tracking_on", "config_btn_tracking_off" };
                        break;
                    case (int)PanelType.CursorAutoDelete:
                        text = "config_bg_cursorhide";
                        buttonName = new[] { "config_btn_cursorhide_on", "config_btn_cursorhide_off" };
                        break;
                }

                // パネルの中の部品も探す
                GameObject panel = systemConfigPanel.transform.Find("Item" + i).gameObject;
                // The label image is the first ImageController GetComponentInChildren finds on the
                // item or its children. Its RectTransform is reused below to size and place the
                // click collider, so another ImageController placed earlier in the hierarchy would
                // change both.
                ImageController textImage = panel.GetComponentInChildren<ImageController>();

                // 表示する項目を設定
                DBUtility.GetInstance().UISetupFromDB(this.panelList[i], LastDirectryName, buttonName);
                DBUtility.GetInstance().UISetupFromDB(textImage, LastDirectryName, text);

                // 設定ヘルプを持ってくる
                DBUtility.GetInstance().SetHelpTextFromDB(systemCommon.HelpWindow, this.panelList[i], text);

                // この上になければクリックできないので
                ButtonController addCollider = AdvSystemUtility.GetInstance().AddCollider(panel, textImage.GetComponent<RectTransform>().sizeDelta, textImage.GetComponent<RectTransform>().anchoredPosition3D);
                DBUtility.GetInstance().SetHelpTextFromDB(systemCommon.HelpWindow, addCollider, text);
            }

            // ここから例の画像  
            for (var i = 1; i < 11; i++)
            {
                DBUtility.GetInstance().UISetupFromDB(systemConfigPanel.transform.Find("SystemImage" + i).GetComponent<ImageController>(), LastDirectryName, "config_system_image" + i);
            }

            // イベントを追加
            this.panelList[(int)PanelType.WindowSize].SetAddListener(this.WindowSize_Click);
            this.panelList[(int)PanelType.CheckDialog].SetAddListener(this.CheckDialog_Click);
            this.panelList[(int)PanelType.ReportMessage].SetAddListener(this.ReportMessage_Click);
            this.panelList[(int)PanelType.SaveAfter].SetAddListener(this.SaveAfter_Click);
            this.panelList[(int)PanelType.RightEscSetting].SetAddListener(this.RightEscSetting_Click);
            this.panelList[(int)PanelType.CursorAutoTracking].SetAddListener(this.CursorAutoTracking_Click);
            this.panelList[(int)PanelType.CursorAutoDelete].SetAddListener(this.CursorAutoDelete_Click);

            // Order matters here. ButtonSeSetUp indexes panelList, which only the loop above
            // fills. ChangeParameter runs last, so the toggles show the saved UserConfig values
            // after all listeners are attached.
            ButtonSeSetUp();
            ChangeParameter();
        }

        /// <summary>
        /// カーソルとSEの操作
        /// </summary>
        private void ButtonSeSetUp()
        {
            // These arrays repeat the keys Initialize gives each group, and they must stay in step
            // with them. The sound lookup in ButtonSelect and ButtonClick uses the same keys as
            // the button images.
            string[] buttonName0 = new[] { "config_btn_screensize_on", "config_btn_screensize_off" };
            string[] buttonName1 = new[] { "config_btn_dialog_on", "config_btn_dialog_off" };
            string[] buttonName2 = new[] { "config_btn_reportmsg_on", "config_btn_reportmsg_off" };
            string[] buttonName3 = new[] { "config_btn_saveend_on", "config_btn_saveend_off" };
            var escActionparam = "config_btn_action_";
            string[] buttonName4 = new[] { escActionparam + "config", escActionparam + "backlog", escActionparam + "skip", escActionparam + "auto", escActionparam + "msghide" };
            string[] buttonName5 = new[] { "config_btn_tracking_on", "config_btn_tracking_off" };
            string[] buttonName6 = new[] { "config_btn_cursorhide_on", "config_btn_cursorhide_off" };

            // Only indices 0 to 6 have a branch. Each branch assumes its group has as many
            // ToggleButtonList entries as its key array: two entries, or five for index 4.
            for (var i = 0; i < this.panelList.Count; i++)
            {
                // In every branch, onEnter plays the hover sound through ButtonSelect and onUp
                // plays the click sound through ButtonClick. The two ints are the group index and
                // the toggle index, which the sound methods use to stay silent when that toggle is
                // already on.
                if (i == 0)
                {
                    string buttonName = buttonName0[0];

                    this.panelList[i].ToggleButtonList[0].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName0[0], 0, 0);
                    });

                    this.panelList[i].ToggleButtonList[0].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName0[0], 0, 0);
                    });

                    // The lambdas capture the local variable buttonName itself and read it only
                    // when they run. The toggle 0 lambdas therefore index buttonName0 directly,
                    // and toggle 1 gets buttonName0[1] because that is the variable's last
                    // assigned value. Assigning buttonName again later in this branch would change
                    // the key toggle 1 looks up.
                    buttonName = buttonName0[1];

                    this.panelList[i].ToggleButtonList[1].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName, 0, 1);
                    });

                    this.panelList[i].ToggleButtonList[1].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName, 0, 1);
                    });
                }

                // Same pattern as group 0, with group index 1 passed so the isOn check reads the
                // CheckDialog toggles.
                if (i == 1)
                {
                    string buttonName = buttonName1[0];

                    this.panelList[i].ToggleButtonList[0].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName1[0], 1, 0);
                    });

                    this.panelList[i].ToggleButtonList[0].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName1[0], 1, 0);
                    });

                    buttonName = buttonName1[1];

                    this.panelList[i].ToggleButtonList[1].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName, 1, 1);
                    });

                    this.panelList[i].ToggleButtonList[1].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName, 1, 1);
                    });
                }

                // Same pattern for group 2, the ReportMessage toggles.
                if (i == 2)
                {
                    string buttonName = buttonName2[0];

                    this.panelList[i].ToggleButtonList[0].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName2[0], 2, 0);
                    });

                    this.panelList[i].ToggleButtonList[0].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName2[0], 2, 0);
                    });

                    buttonName = buttonName2[1];

                    this.panelList[i].ToggleButtonList[1].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName, 2, 1);
                    });

                    this.panelList[i].ToggleButtonList[1].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName, 2, 1);
                    });
                }

                // Same pattern for group 3, the SaveAfter toggles.
                if (i == 3)
                {
                    string buttonName = buttonName3[0];

                    this.panelList[i].ToggleButtonList[0].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName3[0], 3, 0);
                    });

                    this.panelList[i].ToggleButtonList[0].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName3[0], 3, 0);
                    });

                    buttonName = buttonName3[1];

                    this.panelList[i].ToggleButtonList[1].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName, 3, 1);
                    });

                    this.panelList[i].ToggleButtonList[1].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName, 3, 1);
                    });
                }

                if (i == 4)
                {
                    string buttonName = buttonName4[0];

                    this.panelList[i].ToggleButtonList[0].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName4[0], 4, 0);
                    });

                    this.panelList[i].ToggleButtonList[0].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName4[0], 4, 0);
                    });

                    // In this branch, toggles 1 to 3 index buttonName4 directly, so the
                    // intermediate assignments to buttonName do not affect them.
                    buttonName = buttonName4[1];

                    this.panelList[i].ToggleButtonList[1].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName4[1], 4, 1);
                    });

                    this.panelList[i].ToggleButtonList[1].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName4[1], 4, 1);
                    });

                    buttonName = buttonName4[2];

                    this.panelList[i].ToggleButtonList[2].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName4[2], 4, 2);
                    });

                    this.panelList[i].ToggleButtonList[2].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName4[2], 4, 2);
                    });

                    buttonName = buttonName4[3];

                    this.panelList[i].ToggleButtonList[3].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName4[3], 4, 3);
                    });

                    this.panelList[i].ToggleButtonList[3].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName4[3], 4, 3);
                    });

                    buttonName = buttonName4[4];

                    // Toggle 4 alone reads the captured variable. Its last assignment is
                    // buttonName4[4], so it looks up the msghide key.
                    this.panelList[i].ToggleButtonList[4].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName, 4, 4);
                    });

                    this.panelList[i].ToggleButtonList[4].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName, 4, 4);
                    });
                }

                // Same two-toggle pattern, with group index 5 passed so the checks look at the
                // CursorAutoTracking toggles.
                if (i == 5)
                {
                    string buttonName = buttonName5[0];

                    this.panelList[i].ToggleButtonList[0].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName5[0], 5, 0);
                    });

                    this.panelList[i].ToggleButtonList[0].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName5[0], 5, 0);
                    });

                    buttonName = buttonName5[1];

                    this.panelList[i].ToggleButtonList[1].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName, 5, 1);
                    });

                    this.panelList[i].ToggleButtonList[1].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName, 5, 1);
                    });
                }

                // Same two-toggle pattern for group 6, the CursorAutoDelete toggles.
                if (i == 6)
                {
                    string buttonName = buttonName6[0];

                    this.panelList[i].ToggleButtonList[0].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName6[0], 6, 0);
                    });

                    this.panelList[i].ToggleButtonList[0].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName6[0], 6, 0);
                    });

                    buttonName = buttonName6[1];

                    this.panelList[i].ToggleButtonList[1].onEnter.AddListener(() =>
                    {
                        ButtonSelect(buttonName, 6, 1);
                    });

                    this.panelList[i].ToggleButtonList[1].onUp.AddListener(() =>
                    {
                        ButtonClick(buttonName, 6, 1);
                    });
                }
            }
        }

        /// <summary>
        /// ボタンマウスオーバーでカーソルとSEの設定をする
        /// </summary>
        /// <param name="buttonUigisStr">Button uigis string.</param>
        private void ButtonSelect(string buttonUigisStr, int radioNum = -1, int toggleNum = -1)
        {
            // オンになっている時はSEもつけない
            if (radioNum != -1 && toggleNum != -1 && this.panelList[radioNum].ToggleButtonList[toggleNum].ToggleComponent.isOn)
            {
                // The isOn check runs only when both indices are given. With the default -1 values
                // it is skipped and the sound plays, so hovering over the already selected toggle
                // is silent only when the indices are passed.
                return;
            }

            // カーソルオーバー
            string UIKey = buttonUigisStr;
            // The key selects a row of the UI table held by the database holder. That row's
            // cursor-sound file is loaded into the SYSTEM sound slot and then played, so the setup
            // call must come before PlaySysSE.
            DataBaseHolder dbh = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse ud = dbh.GetUigis(UIKey);

            // SE変更
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(ud.uigissndcursorfilename, (int)SystemSeCategory.SYSTEM);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE((int)SystemSeCategory.SYSTEM);
        }

        /// <summary>
        /// ボタンクリックでカーソルとSEの設定をする
        /// </summary>
        /// <param name="buttonUigisStr">Button uigis string.</param>
        private void ButtonClick(string buttonUigisStr, int radioNum, int toggleNum)
        {
            // オンになっている時はクリックしてもSEもつけない
            if (this.panelList[radioNum].ToggleButtonList[toggleNum].ToggleComponent.isOn)
            {
                // This returns silently when the toggle is already on at the moment onUp fires, so
                // clicking the choice that is already selected makes no sound. Unlike
                // ButtonSelect, both indices are required here.
                return;
            }

            string UIKey = buttonUigisStr;
            DataBaseHolder dbh = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            // Same row lookup as ButtonSelect, but the click-sound file field is loaded instead of
            // the cursor-sound one.
            UiDataSourse ud = dbh.GetUigis(UIKey);

            // SE変更
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(ud.uigissndclickfileName, (int)SystemSeCategory.SYSTEM);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE((int)SystemSeCategory.SYSTEM);
        }

        /// <summary>
        /// Changes the parameter.
        /// </summary>
        public override void ChangeParameter()
        {
            // Copies UserConfig.System into the toggles, one group at a time in PanelType order.
            // For each flag, exactly one toggle is set on: the one at the DefaultTxt.ON index or
            // the one at the DefaultTxt.OFF index.
            if (UserConfig.System.isFullScreen)
            {
                this.panelList[(int)PanelType.WindowSize].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.WindowSize].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            if (UserConfig.System.isShowDialog)
            {
                this.panelList[(int)PanelType.CheckDialog].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.CheckDialog].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            if (UserConfig.System.isShowReportMsg)
            {
                this.panelList[(int)PanelType.ReportMessage].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.ReportMessage].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            if (UserConfig.System.isSaveEndReturn)
            {
                this.panelList[(int)PanelType.SaveAfter].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.SaveAfter].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            // Only values 0 to 4 match a toggle. An EscRightAction of, say, 7 matches no i and
            // leaves all five toggles unchanged.
            for (var i = 0; i < 5; i++)
            {
                if (UserConfig.System.EscRightAction == i)
                {
                    this.panelList[(int)PanelType.RightEscSetting].GetToggleButton(i).ToggleComponent.isOn = true;
                }
            }

            if (UserConfig.System.isCursorTracking)
            {
                this.panelList[(int)PanelType.CursorAutoTracking].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.CursorAutoTracking].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            if (UserConfig.System.isCursorHide)
            {
                this.panelList[(int)PanelType.CursorAutoDelete].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.CursorAutoDelete].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }
        }

        /// <summary>
        /// Resets the parameter.
        /// </summary>
        public override void ResetParameter()
        {
            // This works in two passes. First the initial settings are copied into
            // UserConfig.System, then the toggles are set from the same database entries, so the
            // settings and the display agree after a reset.
            LoadDatabase loaddb = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;

            UserConfig.System.isFullScreen = loaddb.GetIniSetting("sys_screensize").inisetflag;
            UserConfig.System.isShowDialog = loaddb.GetIniSetting("sys_dialgbox").inisetflag;
            UserConfig.System.isShowReportMsg = loaddb.GetIniSetting("sys_reportmsg").inisetflag;
            UserConfig.System.isSaveEndReturn = loaddb.GetIniSetting("sys_saveend").inisetflag;
            // int.Parse throws when the stored value is null, is not an integer string, or is out
            // of int range. In that case the four flags above are already written, but
            // EscRightAction and the two flags after it are not, and no toggle is updated.
            UserConfig.System.EscRightAction = int.Parse(loaddb.GetIniSetting("sys_rightclick").inisetvalue);
            UserConfig.System.isCursorTracking = loaddb.GetIniSetting("sys_tracking").inisetflag;
            UserConfig.System.isCursorHide = loaddb.GetIniSetting("sys_cursorhide").inisetflag;

            if (loaddb.GetIniSetting("sys_screensize").inisetflag)
            {
                this.panelList[(int)PanelType.WindowSize].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.WindowSize].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            if (loaddb.GetIniSetting("sys_dialgbox").inisetflag)
            {
                this.panelList[(int)PanelType.CheckDialog].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.CheckDialog].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            if (loaddb.GetIniSetting("sys_reportmsg").inisetflag)
            {
                this.panelList[(int)PanelType.ReportMessage].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.ReportMessage].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            if (loaddb.GetIniSetting("sys_saveend").inisetflag)
            {
                this.panelList[(int)PanelType.SaveAfter].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.SaveAfter].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            for (var i = 0; i < 5; i++)
            {
                // The value is parsed again on each of the five passes. For example, a stored "2"
                // turns on the third toggle, the skip key.
                if (int.Parse(loaddb.GetIniSetting("sys_rightclick").inisetvalue) == i)
                {
                    this.panelList[(int)PanelType.RightEscSetting].GetToggleButton(i).ToggleComponent.isOn = true;
                }
            }

            // The remaining two groups follow the same ON/OFF rule as in ChangeParameter.
            if (loaddb.GetIniSetting("sys_tracking").inisetflag)
            {
                this.panelList[(int)PanelType.CursorAutoTracking].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.CursorAutoTracking].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }

            if (loaddb.GetIniSetting("sys_cursorhide").inisetflag)
            {
                this.panelList[(int)PanelType.CursorAutoDelete].GetToggleButton((int)DefaultTxt.ON).ToggleComponent.isOn = true;
            }
            else
            {
                this.panelList[(int)PanelType.CursorAutoDelete].GetToggleButton((int)DefaultTxt.OFF).ToggleComponent.isOn = true;
            }
        }

        /// <summary>
        /// Changes the size of the window.
        /// </summary>
        /// <param name="width">Width.</param>
        /// <param name="height">Height.</param>
        public void ChangeWindowSize(float width, float height)
        {
            // Packs the two floats into a Vector2 and hands it to the canvas manager. Nothing here
            // checks for zero or negative sizes.
            Vector2 size = new Vector2(width, height);
            GameManager.Instance.CanvasManager.SetCanvasSize(size);
        }

        /// <summary>
        /// ウィンドウの大きさを変える
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void WindowSize_Click(bool value)
        {
            // Handlers ignore calls whose argument is false, so they act only on a toggle being
            // turned on. The choice is then read from the group's active index, not from the
            // argument.
            if (value != true)
            {
                return;
            }

            int index = this.panelList[(int)PanelType.WindowSize].GetActiveToggleIndex();

            // Index 0 selects full screen, and any other index falls to windowed. Besides storing
            // the flag, this handler applies the mode at once through SystemUtility.
            switch (index)
            {
                case 0:
                    UserConfig.System.isFullScreen = true;
                    SystemUtility.GetInstance().ChangeScreenMode(true);
                    break;
                default:
                    UserConfig.System.isFullScreen = false;
                    SystemUtility.GetInstance().ChangeScreenMode(false);
                    break;
            }
        }

        /// <summary>
        /// ダイアログを出すか
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void CheckDialog_Click(bool value)
        {
            if (value != true)
            {
                return;
            }

            int index = this.panelList[(int)PanelType.CheckDialog].GetActiveToggleIndex();

            // Only the flag is stored here. Unlike WindowSize, nothing is applied immediately; the
            // choice matters only where isShowDialog is read.
            switch (index)
            {
                case 0:
                    UserConfig.System.isShowDialog = true;
                    break;
                default:
                    UserConfig.System.isShowDialog = false;
                    break;
            }
        }

        /// <summary>
        /// 報告メッセージを出すか
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void ReportMessage_Click(bool value)
        {
            if (value != true)
            {
                return;
            }

            int index = this.panelList[(int)PanelType.ReportMessage].GetActiveToggleIndex();

            // Example: picking the second toggle gives index 1, which falls to default and stores
            // false.
            switch (index)
            {
                case 0:
                    UserConfig.System.isShowReportMsg = true;
                    break;
                default:
                    UserConfig.System.isShowReportMsg = false;
                    break;
            }
        }

        /// <summary>
        /// セーブ後の戻り先
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void SaveAfter_Click(bool value)
        {
            if (value != true)
            {
                return;
            }

            int index = this.panelList[(int)PanelType.SaveAfter].GetActiveToggleIndex();

            // Index 0 stores true and every other index stores false, the same rule as the other
            // two-choice handlers.
            switch (index)
            {
                case 0:
                    UserConfig.System.isSaveEndReturn = true;
                    break;
                default:
                    UserConfig.System.isSaveEndReturn = false;
                    break;
            }
        }

        /// <summary>
        /// Rights the esc setting.
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void RightEscSetting_Click(bool value)
        {
            if (value != true)
            {
                return;
            }

            // The index is stored without a range check, so the key order from Initialize (0
            // config, 1 backlog, 2 skip, 3 auto, 4 msghide) defines each EscRightAction value.
            // ChangeParameter maps the value back to a toggle using the same order.
            int index = this.panelList[(int)PanelType.RightEscSetting].GetActiveToggleIndex();
            UserConfig.System.EscRightAction = index;
        }

        /// <summary>
        /// マウスの自動追尾を行うか？
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void CursorAutoTracking_Click(bool value)
        {
            if (value != true)
            {
                return;
            }

            int index = this.panelList[(int)PanelType.CursorAutoTracking].GetActiveToggleIndex();

            // Only the flag is stored, with index 0 as true and any other index as false.
            switch (index)
            {
                case 0:
                    UserConfig.System.isCursorTracking = true;
                    break;
                default:
                    UserConfig.System.isCursorTracking = false;
                    break;
            }
        }

        /// <summary>
        /// マウスの自動削除を行うか？
        /// </summary>
        /// <param name="value">If set to <c>true</c> value.</param>
        public void CursorAutoDelete_Click(bool value)
        {
            if (value != true)
            {
                return;
            }

            int index = this.panelList[(int)PanelType.CursorAutoDelete].GetActiveToggleIndex();

            // Same rule as above: index 0 stores true for isCursorHide, and any other index stores
            // false.
            switch (index)
            {
                case 0:
                    UserConfig.System.isCursorHide = true;
                    break;
                default:
                    UserConfig.System.isCursorHide = false;
                    break;
            }
        }
    }
}
