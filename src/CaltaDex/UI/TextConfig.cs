/*
 * Builds the text settings page of the config screen and keeps it in step with
 * UserSaveData.UserConfig.Text. Initialize finds the sample window, the palette, the slider rows
 * and the ON/OFF rows by child name and sets each one up from the UI database. It then wires their
 * listeners and ends by calling ChangeParameter to show the stored values. The slider and radio
 * handlers write straight into the text config and refresh the sample window. ResetParameter
 * copies the defaults of a fresh UserConfigData into the config and redraws the page. Initialize
 * must run before any other member, because it creates the lists they index.
 */
using System.Collections.Generic;
using UnityEngine;
using CaltaDex.System;

namespace CaltaDex.UI
{
    /// <summary>
    /// テキスト設定のクラス
    /// </summary>
    /// <remarks>
    /// Sliders (SliderItem0 to 2) for the text speed, the auto speed and the window opacity, shown
    /// on the sample text window; ON/OFF radio buttons (Item0 to 3) for auto and skip after a
    /// choice, skipping unread text and the read-text colour, whose colour the palette picks.
    /// Row names follow their key: slider "config_{key}", radio "config_btn_{key}_on" / "_off",
    /// label "config_bg_{key}"; the page images are "config_text_image1" to 10.
    /// </remarks>
    public class TextConfig : ConfigBase
    {
        /// <summary>
        /// スライダーの項目 (SliderItem の番号順)
        /// </summary>
        private enum SliderType
        {
            /// <summary>
            /// Loop indices are cast to this enum and back to int to index sliderList and
            /// valueTextList, so its order must match SliderKey and the SliderItem numbering.
            /// </summary>
            TextSpeed,
            AutoSpeed,
            Opacity,
        }

        /// <summary>
        /// ON/OFF の項目 (Item の番号順)
        /// </summary>
        private enum PanelType
        {
            /// <summary>
            /// Cast to and from the loop index in the same way, so its order must match PanelKey,
            /// the Item numbering and radioList.
            /// </summary>
            AutoContinue,
            SkipContinue,
            UnreadSkip,
            FontColor,
        }

        /// <summary>
        /// Holds one key per SliderType in the same order, and its length sets how many SliderItem
        /// children are looked up.
        /// </summary>
        private static readonly string[] SliderKey = new string[] { "msgspeed", "autospeed", "windowopacity" };

        private static readonly string[] PanelKey = new string[] { "autoselect", "skipselect", "unread", "fontcolor" };

        /// <summary>
        /// Filled in SliderKey order by Initialize and stays null until then.
        /// </summary>
        private List<SliderController> sliderList;

        /// <summary>
        /// Holds the number label beside each slider, at the same index as its slider in
        /// sliderList.
        /// </summary>
        private List<TMPro.TextMeshProUGUI> valueTextList;

        private List<RadioButtonController> radioList;

        /// <summary>
        /// サンプルテキスト
        /// </summary>
        private SampleTextWindow sampleTextWindow;

        /// <summary>
        /// テキスト設定の初期化
        /// </summary>
        public override void Initialize()
        {
            sliderList = new List<SliderController>();
            valueTextList = new List<TMPro.TextMeshProUGUI>();
            radioList = new List<RadioButtonController>();

            SystemCommonUI systemCommon = gameObject.transform.Find("SystemCommonUI").GetComponent<SystemCommonUI>();
            systemCommon.Initialize(LastDirectryName, "config");
            systemCommon.HelpWindow.ExitText = string.Empty;

            sampleTextWindow = transform.Find("SampleTextWindow").GetComponent<SampleTextWindow>();
            sampleTextWindow.Initialize();
            // The palette is handed the sample window, so a colour chosen there can be shown in
            // the sample text.
            transform.Find("ColorPalette").GetComponent<ColorPalette>().Initialize(sampleTextWindow);

            for (int i = 0; i < SliderKey.Length; i++)
            {
                // The type and key are locals of each pass, so every lambda below captures its own
                // row rather than the last one.
                SliderType type = (SliderType)i;
                string key = SliderKey[i];
                Transform item = transform.Find("SliderItem" + i);

                ImageController bgImage = item.Find("bg").GetComponent<ImageController>();
                DBUtility.GetInstance().UISetupFromDB(bgImage, LastDirectryName, "config_bg_" + key);

                SliderController slider = item.Find("SliderObject").GetComponent<SliderController>();
                TMPro.TextMeshProUGUI valueText = item.Find("TextMesh/SliderValue").GetComponent<TMPro.TextMeshProUGUI>();
                TMPro.TextMeshProUGUI unitText = item.Find("TextMesh/%").GetComponent<TMPro.TextMeshProUGUI>();
                string sliderName = "config_" + key;
                DBUtility.GetInstance().UISetupFromDB(slider, LastDirectryName, sliderName, valueText, unitText);
                DBUtility.GetInstance().SetHelpTextFromDB(systemCommon.HelpWindow, slider, "config_bg_" + key);
                // Every slider runs from 0 to 100, whatever the database setup just applied.
                slider.SetMinMaxValue(0, 100);
                slider.SliderComponent.onValueChanged.AddListener((value) => { Slider_ValueChange(value, type); });
                // The hover sound is looked up under the slider name plus "_controlbar", such as
                // "config_msgspeed_controlbar".
                slider.onEnter.AddListener(() => { ButtonSelect(sliderName + "_controlbar"); });
                sliderList.Add(slider);
                valueTextList.Add(valueText);
            }

            for (int i = 0; i < PanelKey.Length; i++)
            {
                PanelType type = (PanelType)i;
                string key = PanelKey[i];
                Transform item = transform.Find("Item" + i);

                ImageController bgImage = item.Find("bg").GetComponent<ImageController>();
                DBUtility.GetInstance().UISetupFromDB(bgImage, LastDirectryName, "config_bg_" + key);

                // Index 0 holds the ON button name and index 1 the OFF name, and the loop below
                // pairs each name with GetToggleButton(index).
                string[] buttonName = new string[] { "config_btn_" + key + "_on", "config_btn_" + key + "_off" };
                RadioButtonController radio = item.Find("ToggleButton").GetComponent<RadioButtonController>();
                DBUtility.GetInstance().UISetupFromDB(radio, LastDirectryName, buttonName);
                DBUtility.GetInstance().SetHelpTextFromDB(systemCommon.HelpWindow, radio, "config_bg_" + key);
                radio.SetAddListener((value) => { Radio_ValueChange(value, type); });
                for (int index = 0; index < buttonName.Length; index++)
                {
                    // The name and toggle are copied per pass, so each button's lambdas play that
                    // button's own sounds.
                    string name = buttonName[index];
                    ToggleButtonController toggle = radio.GetToggleButton(index);
                    // Passing isOn keeps the hover sound silent while the cursor is over the
                    // toggle that is already selected.
                    toggle.onEnter.AddListener(() => { ButtonSelect(name, toggle.ToggleComponent.isOn); });
                    toggle.onUp.AddListener(() => { ButtonClick(name); });
                }
                radioList.Add(radio);
            }

            // ページの画像
            for (int i = 1; i < ConfigImageMax + 1; i++)
            {
                // Runs for i from 1 to ConfigImageMax inclusive, pairing TextImage1 with
                // config_text_image1, and so on.
                DBUtility.GetInstance().UISetupFromDB(transform.Find("TextImage" + i).GetComponent<ImageController>(), LastDirectryName, "config_text_image" + i);
            }

            // UserConfig設定値反映
            ChangeParameter();
        }

        /// <summary>
        /// UIにユーザー設定を反映する
        /// </summary>
        public override void ChangeParameter()
        {
            for (int i = 0; i < sliderList.Count; i++)
            {
                sliderList[i].SetValue(GetValue((SliderType)i));
                valueTextList[i].text = GetValue((SliderType)i).ToString();
            }
            for (int i = 0; i < radioList.Count; i++)
            {
                // The stored flag picks the ON or OFF toggle by the int of the DefaultTxt value,
                // and only that toggle is set on here.
                DefaultTxt button = GetFlag((PanelType)i) ? DefaultTxt.ON : DefaultTxt.OFF;
                radioList[i].GetToggleButton((int)button).ToggleComponent.isOn = true;
            }
            // The opacity is applied to the sample window directly, whatever the slider events do.
            sampleTextWindow.SetMessageWindowAlpha(UserSaveData.UserConfig.Text.OpacityValue);
        }

        /// <summary>
        /// テキスト設定を初期値に戻す (UserConfigData.Initialize と同じ値)
        /// </summary>
        public override void ResetParameter()
        {
            // A freshly initialized UserConfigData supplies the defaults without reading the saved
            // config, and only the text fields below are copied from it.
            UserConfigData defaultConfig = new UserConfigData();
            defaultConfig.Initialize();
            UserConfigData.TextConfig text = UserSaveData.UserConfig.Text;
            text.isOpacity = defaultConfig.Text.isOpacity;
            text.OpacityValue = defaultConfig.Text.OpacityValue;
            text.MsgSpeedValue = defaultConfig.Text.MsgSpeedValue;
            text.AutoSpeedValue = defaultConfig.Text.AutoSpeedValue;
            text.isAutoContinue = defaultConfig.Text.isAutoContinue;
            text.isSkipContinue = defaultConfig.Text.isSkipContinue;
            text.isUnreadSkip = defaultConfig.Text.isUnreadSkip;
            text.isFontColor = defaultConfig.Text.isFontColor;
            text.FontColorValue = defaultConfig.Text.FontColorValue;

            // Redraws the sliders, labels, toggles and window alpha from the values just reset.
            ChangeParameter();
            // Called separately because ChangeParameter does not touch the text colour, and
            // isFontColor or FontColorValue may have changed.
            sampleTextWindow.ChangeTextColor();
        }

        /// <summary>
        /// スライダーの変更: the sample text shows the new speed or opacity
        /// </summary>
        private void Slider_ValueChange(float value, SliderType type)
        {
            // The cast truncates, so 42.7 becomes 42; the label is updated before the check so it
            // always shows the slider's position.
            int intValue = (int)value;
            valueTextList[(int)type].text = intValue.ToString();
            // When the stored value already matches, nothing is written and no preview replays;
            // for example, the slider being set to 50 while 50 is stored.
            if (intValue == GetValue(type))
            {
                return;
            }

            UserConfigData.TextConfig text = UserSaveData.UserConfig.Text;
            switch (type)
            {
                case SliderType.TextSpeed:
                    text.MsgSpeedValue = intValue;
                    // Replays the sample text so the new message speed can be seen.
                    sampleTextWindow.ShowPreview();
                    break;
                case SliderType.AutoSpeed:
                    text.AutoSpeedValue = intValue;
                    // Replays the sample in auto mode so the new auto speed can be seen.
                    sampleTextWindow.ShowAutoPreview();
                    break;
                case SliderType.Opacity:
                    text.OpacityValue = intValue;
                    sampleTextWindow.SetMessageWindowAlpha(intValue);
                    break;
            }
        }

        /// <summary>
        /// ON/OFF の切り替え
        /// </summary>
        private void Radio_ValueChange(bool value, PanelType type)
        {
            // Only the toggle turning on is handled.
            if (!value)
            {
                return;
            }
            // The setting is read from whichever toggle is now active, because value here is
            // always true.
            bool flag = radioList[(int)type].GetActiveToggleIndex() == (int)DefaultTxt.ON;
            UserConfigData.TextConfig text = UserSaveData.UserConfig.Text;
            switch (type)
            {
                case PanelType.AutoContinue:
                    text.isAutoContinue = flag;
                    break;
                case PanelType.SkipContinue:
                    text.isSkipContinue = flag;
                    break;
                case PanelType.UnreadSkip:
                    text.isUnreadSkip = flag;
                    break;
                case PanelType.FontColor:
                    text.isFontColor = flag;
                    // Only the font colour row changes the sample window at once; the other flags
                    // are just stored.
                    sampleTextWindow.ChangeTextColor();
                    break;
            }
        }

        private int GetValue(SliderType type)
        {
            UserConfigData.TextConfig text = UserSaveData.UserConfig.Text;
            switch (type)
            {
                case SliderType.TextSpeed:
                    return text.MsgSpeedValue;
                case SliderType.AutoSpeed:
                    return text.AutoSpeedValue;
                // Opacity falls to this default branch, as does any value outside the enum.
                default:
                    return text.OpacityValue;
            }
        }

        private bool GetFlag(PanelType type)
        {
            UserConfigData.TextConfig text = UserSaveData.UserConfig.Text;
            switch (type)
            {
                case PanelType.AutoContinue:
                    return text.isAutoContinue;
                case PanelType.SkipContinue:
                    return text.isSkipContinue;
                case PanelType.UnreadSkip:
                    return text.isUnreadSkip;
                // FontColor falls to this default branch, as does any value outside the enum.
                default:
                    return text.isFontColor;
            }
        }

        /// <summary>
        /// カーソルが乗った時の音 (ON になっているボタンでは鳴らさない)
        /// </summary>
        private void ButtonSelect(string buttonUigisStr, bool flag = false)
        {
            // A true flag means the hovered toggle is already on, so no sound plays.
            if (flag) { return; }
            // The sound file name comes from the uigis row of the given name and is set up and
            // played on the system SE channel.
            UiDataSourse uigis = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(buttonUigisStr);
            AudioManager.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename);
            AudioManager.Instance.PlaySysSE();
        }

        /// <summary>
        /// クリックした時の音
        /// </summary>
        private void ButtonClick(string buttonUigisStr)
        {
            // Works like ButtonSelect but plays the row's click sound, and it has no flag to
            // silence it.
            UiDataSourse uigis = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(buttonUigisStr);
            AudioManager.Instance.TestSysSeSetUp(uigis.uigissndclickfileName);
            AudioManager.Instance.PlaySysSE();
        }
    }
}
