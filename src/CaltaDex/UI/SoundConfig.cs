/*
 * Builds the sound page of the config screen and keeps it in step with
 * UserSaveData.UserConfig.Sound. Initialize walks the seven PanelKey entries. For each one it
 * wires the matching Item row's ON/OFF radio button and, on every row but click-stop, a volume
 * slider. It stores these controls in three lists indexed by PanelType, so (PanelType)i,
 * PanelKey[i] and "Item" + i name the same setting. ChangeParameter copies the stored settings
 * into those controls, and the radio and slider handlers write user changes back through SetFlag
 * and SetVolume. Only the playing BGM is updated at once, through ApplyBgm.
 */
using System.Collections.Generic;
using UnityEngine;
using CaltaDex.System;

namespace CaltaDex.UI
{
    /// <summary>
    /// サウンド設定のクラス
    /// </summary>
    /// <remarks>
    /// One row (Item0 to Item6) per setting of UserConfigData.SoundConfig: an ON/OFF radio button
    /// and, for the volumes, a 0-100 slider with its value. Row n uses the uigis rows named after
    /// its key: "config_btn_{key}_on" / "_off", "config_bg_{key}" and the slider rows of
    /// "config_{key}"; the page images are "config_sound_image1" to 10.
    /// </remarks>
    public class SoundConfig : ConfigBase
    {
        /// <summary>
        /// 項目 (Item の番号順)
        /// </summary>
        private enum PanelType
        {
            /// <summary>
            /// The member order is the row order: member n is Item n, PanelKey[n] and index n of
            /// every list, so a new setting must go at the same position here and in PanelKey.
            /// </summary>
            Master,
            Bgm,
            SoundEffect,
            Voice,
            SystemSe,
            Ambient,
            ClickStop,
        }

        /// <summary>
        /// 項目ごとの uigis 名のキー (PanelType 順)
        /// </summary>
        private static readonly string[] PanelKey = new string[] { "master", "bgm", "se", "voicevol", "sysse", "ambient", "clickstop" };

        /// <summary>
        /// ON/OFF のラジオボタン (PanelType 順)
        /// </summary>
        private List<RadioButtonController> radioList;

        /// <summary>
        /// 音量のスライダー (PanelType 順、クリック停止は null)
        /// </summary>
        private List<SliderController> sliderList;

        /// <summary>
        /// スライダーの数値表示 (PanelType 順、クリック停止は null)
        /// </summary>
        private List<TMPro.TextMeshProUGUI> valueTextList;

        /// <summary>
        /// サウンド設定の初期化
        /// </summary>
        public override void Initialize()
        {
            radioList = new List<RadioButtonController>();
            sliderList = new List<SliderController>();
            valueTextList = new List<TMPro.TextMeshProUGUI>();

            // The help texts of all radios and sliders below are registered on this HelpWindow, so
            // it is initialized before the loop.
            SystemCommonUI systemCommon = gameObject.transform.Find("SystemCommonUI").GetComponent<SystemCommonUI>();
            systemCommon.Initialize(LastDirectryName, "config");
            systemCommon.HelpWindow.ExitText = string.Empty;

            for (int i = 0; i < PanelKey.Length; i++)
            {
                // Copied on each pass because the lambdas below capture it, giving each row's
                // handlers their own PanelType.
                PanelType type = (PanelType)i;
                string key = PanelKey[i];
                Transform item = transform.Find("Item" + i);

                // 項目名
                ImageController bgImage = item.Find("bg").GetComponent<ImageController>();
                DBUtility.GetInstance().UISetupFromDB(bgImage, LastDirectryName, "config_bg_" + key);

                // ON/OFF
                string[] buttonName = new string[] { "config_btn_" + key + "_on", "config_btn_" + key + "_off" };
                RadioButtonController radio = item.Find("ToggleButton").GetComponent<RadioButtonController>();
                DBUtility.GetInstance().UISetupFromDB(radio, LastDirectryName, buttonName);
                DBUtility.GetInstance().SetHelpTextFromDB(systemCommon.HelpWindow, radio, "config_bg_" + key);
                radio.SetAddListener((value) => { Radio_ValueChange(value, type); });
                for (int index = 0; index < buttonName.Length; index++)
                {
                    // The name and toggle are locals of each pass, so each button's hover and
                    // click handlers use its own uigis row, e.g. "config_btn_bgm_off" for the
                    // second button of Item1.
                    string name = buttonName[index];
                    ToggleButtonController toggle = radio.GetToggleButton(index);
                    // Passing isOn lets ButtonSelect skip the cursor sound when the pointer enters
                    // the choice that is already selected.
                    toggle.onEnter.AddListener(() => { ButtonSelect(name, toggle.ToggleComponent.isOn); });
                    toggle.onUp.AddListener(() => { ButtonClick(name); });
                }
                radioList.Add(radio);

                // 音量
                SliderController slider = null;
                TMPro.TextMeshProUGUI valueText = null;
                // The click-stop row has only the ON/OFF choice, yet null is still added to both
                // lists below so their indices stay aligned with PanelType.
                if (type != PanelType.ClickStop)
                {
                    slider = item.Find("SliderObject").GetComponent<SliderController>();
                    valueText = item.Find("TextMesh/SliderValue").GetComponent<TMPro.TextMeshProUGUI>();
                    TMPro.TextMeshProUGUI unitText = item.Find("TextMesh/%").GetComponent<TMPro.TextMeshProUGUI>();
                    string sliderName = "config_" + key;
                    DBUtility.GetInstance().UISetupFromDB(slider, LastDirectryName, sliderName, valueText, unitText);
                    DBUtility.GetInstance().SetHelpTextFromDB(systemCommon.HelpWindow, slider, "config_bg_" + key);
                    // The range is whole percentages, stored as ints by Slider_ValueChange.
                    slider.SetMinMaxValue(0, 100);
                    slider.SliderComponent.onValueChanged.AddListener((value) => { Slider_ValueChange(value, type); });
                    // Hovering the slider plays the cursor sound of the "config_{key}_controlbar"
                    // row, e.g. "config_bgm_controlbar"; no flag is passed, so it always sounds.
                    slider.onEnter.AddListener(() => { ButtonSelect(sliderName + "_controlbar"); });
                }
                sliderList.Add(slider);
                valueTextList.Add(valueText);
            }

            // ページの画像
            for (int i = 1; i < ConfigImageMax + 1; i++)
            {
                // Each SoundImage child takes its picture from the uigis row with the same number,
                // from 1 up to ConfigImageMax.
                DBUtility.GetInstance().UISetupFromDB(transform.Find("SoundImage" + i).GetComponent<ImageController>(), LastDirectryName, "config_sound_image" + i);
            }

            // UserConfig設定値反映
            ChangeParameter();
        }

        /// <summary>
        /// UIにユーザー設定を反映する
        /// </summary>
        public override void ChangeParameter()
        {
            for (int i = 0; i < radioList.Count; i++)
            {
                PanelType type = (PanelType)i;
                DefaultTxt button = GetFlag(type) ? DefaultTxt.ON : DefaultTxt.OFF;
                // The cast gives 0 for ON and 1 for OFF, so a stored isBgm of false turns on the
                // second toggle of Item1.
                radioList[i].GetToggleButton((int)button).ToggleComponent.isOn = true;
                // Null only on the click-stop row, so GetVolume is never called for ClickStop and
                // its default branch is reached only by Ambient.
                if (sliderList[i] != null)
                {
                    sliderList[i].SetValue(GetVolume(type));
                    valueTextList[i].text = GetVolume(type).ToString();
                }
            }
        }

        /// <summary>
        /// サウンド設定を初期値に戻す (UserConfigData.Initialize と同じ値)
        /// </summary>
        public override void ResetParameter()
        {
            // A fresh UserConfigData after Initialize supplies the default values, which are then
            // written into the user's sound settings one field at a time.
            UserConfigData defaultConfig = new UserConfigData();
            defaultConfig.Initialize();
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            sound.isMasterVol = defaultConfig.Sound.isMasterVol;
            sound.MasterVolValue = defaultConfig.Sound.MasterVolValue;
            sound.isBgm = defaultConfig.Sound.isBgm;
            sound.BgmValue = defaultConfig.Sound.BgmValue;
            sound.isSoundEffect = defaultConfig.Sound.isSoundEffect;
            sound.SoundEffectValue = defaultConfig.Sound.SoundEffectValue;
            sound.isVoiceVol = defaultConfig.Sound.isVoiceVol;
            sound.VoiceVolValue = defaultConfig.Sound.VoiceVolValue;
            sound.isSystemSe = defaultConfig.Sound.isSystemSe;
            sound.SystemSeValue = defaultConfig.Sound.SystemSeValue;
            sound.isAmbient = defaultConfig.Sound.isAmbient;
            sound.AmbientValue = defaultConfig.Sound.AmbientValue;
            // Click-stop has a flag only, with no volume to reset.
            sound.isClickStop = defaultConfig.Sound.isClickStop;

            // The controls are refreshed first; ApplyBgm(true) then recomputes both mute and
            // volume, since the master and BGM flags may both have changed.
            ChangeParameter();
            ApplyBgm(true);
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
            bool flag = radioList[(int)type].GetActiveToggleIndex() == (int)DefaultTxt.ON;
            // When the chosen button already matches the stored flag, as when ChangeParameter
            // selects the stored value, nothing is written and the BGM is left alone.
            if (flag == GetFlag(type))
            {
                return;
            }
            SetFlag(type, flag);
            // Only the master and BGM flags affect the BGM mute; turning voice OFF, for example,
            // just stores isVoiceVol as false.
            ApplyBgm(type == PanelType.Master || type == PanelType.Bgm);
        }

        /// <summary>
        /// 音量の変更
        /// </summary>
        private void Slider_ValueChange(float value, PanelType type)
        {
            // The slider's float is truncated, so 57.8 becomes 57, and that same int is shown in
            // the value text.
            SetVolume(type, (int)value);
            valueTextList[(int)type].text = ((int)value).ToString();
            // Volume changes on the other rows are only stored.
            if (type == PanelType.Master || type == PanelType.Bgm)
            {
                ApplyBgm(false);
            }
        }

        /// <summary>
        /// 再生中のBGMに音量を反映する。Other sounds take the settings when they start.
        /// </summary>
        /// <param name="isMuteChange">ON/OFF が変わったか</param>
        private void ApplyBgm(bool isMuteChange)
        {
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            if (isMuteChange)
            {
                // BGM stays audible only when both master and BGM are ON; master ON with BGM OFF
                // gives ChangeMuteBGM(true).
                AudioManager.Instance.ChangeMuteBGM(!(sound.isMasterVol && sound.isBgm));
            }
            // Only BgmValue is passed here; MasterVolValue is not combined with it in this method.
            AudioManager.Instance.ChangeVolumeBGM(sound.BgmValue);
        }

        /// <summary>
        /// Maps each PanelType to its ON/OFF field, with ClickStop taking the default branch.
        /// </summary>
        private bool GetFlag(PanelType type)
        {
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            switch (type)
            {
                case PanelType.Master:
                    return sound.isMasterVol;
                case PanelType.Bgm:
                    return sound.isBgm;
                case PanelType.SoundEffect:
                    return sound.isSoundEffect;
                case PanelType.Voice:
                    return sound.isVoiceVol;
                case PanelType.SystemSe:
                    return sound.isSystemSe;
                case PanelType.Ambient:
                    return sound.isAmbient;
                default:
                    return sound.isClickStop;
            }
        }

        private void SetFlag(PanelType type, bool flag)
        {
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            switch (type)
            {
                case PanelType.Master:
                    sound.isMasterVol = flag;
                    break;
                case PanelType.Bgm:
                    sound.isBgm = flag;
                    break;
                case PanelType.SoundEffect:
                    sound.isSoundEffect = flag;
                    break;
                case PanelType.Voice:
                    sound.isVoiceVol = flag;
                    break;
                case PanelType.SystemSe:
                    sound.isSystemSe = flag;
                    break;
                case PanelType.Ambient:
                    sound.isAmbient = flag;
                    break;
                case PanelType.ClickStop:
                    sound.isClickStop = flag;
                    break;
            }
        }

        private int GetVolume(PanelType type)
        {
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            switch (type)
            {
                case PanelType.Master:
                    return sound.MasterVolValue;
                case PanelType.Bgm:
                    return sound.BgmValue;
                case PanelType.SoundEffect:
                    return sound.SoundEffectValue;
                case PanelType.Voice:
                    return sound.VoiceVolValue;
                case PanelType.SystemSe:
                    return sound.SystemSeValue;
                default:
                    return sound.AmbientValue;
            }
        }

        /// <summary>
        /// ClickStop has no case here, so a call for it leaves the settings unchanged.
        /// </summary>
        private void SetVolume(PanelType type, int value)
        {
            UserConfigData.SoundConfig sound = UserSaveData.UserConfig.Sound;
            switch (type)
            {
                case PanelType.Master:
                    sound.MasterVolValue = value;
                    break;
                case PanelType.Bgm:
                    sound.BgmValue = value;
                    break;
                case PanelType.SoundEffect:
                    sound.SoundEffectValue = value;
                    break;
                case PanelType.Voice:
                    sound.VoiceVolValue = value;
                    break;
                case PanelType.SystemSe:
                    sound.SystemSeValue = value;
                    break;
                case PanelType.Ambient:
                    sound.AmbientValue = value;
                    break;
            }
        }

        /// <summary>
        /// カーソルが乗った時の音 (ON になっているボタンでは鳴らさない)
        /// </summary>
        private void ButtonSelect(string buttonUigisStr, bool flag = false)
        {
            // For a toggle the flag is its isOn state, so hovering the selected choice is silent.
            if (flag) { return; }
            // The cursor sound's file name comes from the hovered control's uigis row and is
            // handed to TestSysSeSetUp before PlaySysSE is called.
            UiDataSourse uigis = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(buttonUigisStr);
            AudioManager.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename);
            AudioManager.Instance.PlaySysSE();
        }

        /// <summary>
        /// クリックした時の音
        /// </summary>
        private void ButtonClick(string buttonUigisStr)
        {
            // Unlike ButtonSelect there is no state check, so every click on an ON/OFF button
            // plays the row's click sound, whether or not it was already selected.
            UiDataSourse uigis = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis(buttonUigisStr);
            AudioManager.Instance.TestSysSeSetUp(uigis.uigissndclickfileName);
            AudioManager.Instance.PlaySysSE();
        }
    }
}
