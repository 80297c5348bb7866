//----------------------------------------------------------------------
// VoiceConfig.cs
// 各ボイスの設定画面を制御
//----------------------------------------------------------------------
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using CaltaDex.System;
using CaltaDex.AdvSystem;

namespace CaltaDex.UI
{
    /// <summary>
    /// ボイス設定のクラス
    /// </summary>
    public class VoiceConfig : ConfigBase
    {
        /// <summary>
        /// Panelのリスト
        /// </summary>
        private List<Transform> panelList = null;

        /// <summary>
        /// ユーザー設定のファイルを格納しているクラス
        /// </summary>
        private UserConfigData userConfigData;

        /// <summary>
        /// ボタン情報のリスト
        /// </summary>
        private List<ButtonController> panelButtonList = null;

        /// <summary>
        /// RadioButton情報のリスト
        /// </summary>
        private List<RadioButtonController> panelRadioList = null;

        /// <summary>
        /// スライダー情報のリスト
        /// </summary>
        private List<SliderController> panelSliderList = null;

        /// <summary>
        /// 音量UIを制御するクラス
        /// </summary>
        private VolumeController volumeController = null;

        /// <summary>
        /// 登録できるキャラの最大数
        /// </summary>
        const int VoiceCharaMax = 20;

        /// <summary>
        /// 作成できるパネルの数
        /// </summary>
        const int ItemPanelMax = 13;

        /// <summary>
        /// キャラクター画像の数
        /// </summary>
        const int VoiceImagePanelMax = 10;

        /// <summary>
        /// 選択したことのあるボイスのスライダの番号
        /// </summary>
        private int selectTestVoice = 0;

        /// <summary>
        /// 今選択しているスライダの番号
        /// </summary>
        private int selectSliderNumber = 0;
        /// <summary>
        /// ボイス設定クラスの初期化
        /// </summary>
        public override void Initialize()
        {
            // Every lookup below searches under the object named "VoiceConfig". The list overload
            // of GetComponentsInChildren fills the radio and slider lists in hierarchy order and
            // skips inactive objects, so entry i is assumed to belong to panel "Item(i+1)".
            Transform TopPanel = GameObject.Find("VoiceConfig").transform;
            panelButtonList = new List<ButtonController>();
            panelRadioList = new List<RadioButtonController>();
            panelSliderList = new List<SliderController>();
            TopPanel.GetComponentsInChildren<RadioButtonController>(panelRadioList);
            TopPanel.GetComponentsInChildren<SliderController>(panelSliderList);

            // The shared HelpWindow from SystemCommonUI receives every SetHelpTextFromDB call in
            // the loop below, so it is initialized first and its exit text is cleared.
            SystemCommonUI sys = gameObject.transform.Find("SystemCommonUI").GetComponent<SystemCommonUI>();
            sys.Initialize(LastDirectryName, "config");
            sys.HelpWindow.ExitText = string.Empty;

            panelList = new List<Transform>();

            // The loop runs once per possible character, with number 1 to 20, and builds each
            // database key from number. For number 3 the keys are "config_voicechara3",
            // "config_voicechara3_test", "config_bg_voicechara3", "config_btn_voicechara3_on" and
            // "config_btn_voicechara3_off".
            for (int i = 0; i < VoiceCharaMax; i++)
            {
                int number = i + 1;
                //Chara? のオブジェクト取得
                Transform target = TopPanel.Find("Item" + number).gameObject.transform;
                if (target == null) { continue; }
                // Test buttons are appended in item order, so panelButtonList[number - 1] is the
                // test button of ItemN. OnVoiceButtonClick and SetTestButtonActive index the list
                // this way.
                panelButtonList.Add(TopPanel.Find("Item" + number + "/ButtonObject/TestButton").GetComponent<ButtonController>());
                //Chara? の各要素のファイル名
                string[] radioButtonUigisStr = new string[]
                {
                    "config_btn_voicechara"+ number +"_on",
                    "config_btn_voicechara"+ number +"_off"
                };
                string voiceTitleUigisStr = "config_voicechara" + number;
                string voiceTestUigisStr = voiceTitleUigisStr + "_test";
                string bgUigisStr = "config_bg_voicechara" + number;

                // タイトル
                // スライダの横にある数値、単位
                SliderController slider = target.Find("SliderObject").GetComponent<SliderController>();
                if (slider)
                {
                    Transform TextMesh = target.transform.Find("TextMesh").transform;
                    TMPro.TextMeshProUGUI SliderValue = TextMesh.Find("SliderValue").GetComponent<TMPro.TextMeshProUGUI>();
                    TMPro.TextMeshProUGUI SliderUnit = TextMesh.Find("%").GetComponent<TMPro.TextMeshProUGUI>();
                    // The slider's title, its numeric label and its "%" unit label are configured
                    // from the "config_voicechara" + number entry.
                    DBUtility.GetInstance().UISetupFromDB(slider, LastDirectryName, voiceTitleUigisStr, SliderValue, SliderUnit);
                    // ヘルプ説明テキスト設定
                    DBUtility.GetInstance().SetHelpTextFromDB(sys.HelpWindow, slider, bgUigisStr);

                    // This stamps save slot i with group number i + 1, but only when the saved
                    // array has that slot. These group values are handed to the volume manager
                    // below.
                    if(UserSaveData.UserConfig.Voice.VoiceChara.Length>i)
                    UserSaveData.UserConfig.Voice.VoiceChara[i].VoiceGroupValue = number;
                }
                //こえ　配置するかしないかを返さない
                if (voiceTestUigisStr != string.Empty)
                {
                    // The test button's look comes from the "_test" key, and its help text comes
                    // from the panel background key.
                    ButtonController testButton = target.Find("ButtonObject").GetComponentInChildren<ButtonController>();
                    DBUtility.GetInstance().UISetupFromDB(testButton, LastDirectryName, voiceTitleUigisStr + "_test");
                    DBUtility.GetInstance().SetHelpTextFromDB(sys.HelpWindow, testButton, bgUigisStr);
                }
                //クリック部分
                if (radioButtonUigisStr[0] != string.Empty)
                {
                    // The radio button is taken by index from the list filled at the top, not
                    // searched under target, so the list order must match the item order.
                    RadioButtonController radioBtn = panelRadioList[i];
                    DBUtility.GetInstance().UISetupFromDB(radioBtn, LastDirectryName, radioButtonUigisStr);
                    DBUtility.GetInstance().SetHelpTextFromDB(sys.HelpWindow, radioBtn, bgUigisStr);
                }
                //パネルの呼出
                if (bgUigisStr != string.Empty)
                {
                    ImageController bgImage = target.Find("bg").GetComponent<ImageController>();
                    DBUtility.GetInstance().UISetupFromDB(bgImage, LastDirectryName, bgUigisStr);
                    // 4.当たり判定作成
                    ButtonController buttonComp_hit = AdvSystemUtility.GetInstance().AddCollider(target.gameObject, bgImage.GetComponent<RectTransform>().sizeDelta, bgImage.GetComponent<RectTransform>().anchoredPosition3D);
                    DBUtility.GetInstance().SetHelpTextFromDB(sys.HelpWindow, buttonComp_hit, bgUigisStr);
                }
                // panelList index i corresponds to ItemN with N = i + 1. ChangeParameter and
                // ChengeSliderValue rely on this.
                panelList.Add(target);
            }
            // キャラクター音量設定
            UserConfigData.VoiceConfig.VoiceCharaData[] charVoiceArray = UserSaveData.UserConfig.Voice.VoiceChara;
            // One CharVoiceVolume is registered per saved entry. It carries that entry's group
            // number, its volume and its on/off flag.
            for (int i = 0; i < charVoiceArray.Length; i++)
            {
                VolumeController.Instance.CharVoiceVolumeManager.
                    AddCharVoice(new CharVoiceVolume(
                        charVoiceArray[i].VoiceGroupValue,
                        charVoiceArray[i].VoiceVolumeValue,
                        charVoiceArray[i].isVoiceOn));
            }
            //キャラクターの画像を設定する
            for (int i = 1; i < VoiceImagePanelMax + 1; i++)
            {
                ImageController VoiceImage = TopPanel.Find("VoiceImage" + i).GetComponentInChildren<ImageController>();
                DBUtility.GetInstance().UISetupFromDB(VoiceImage, LastDirectryName, "config_voicechara_image" + i);
            }

            //ボタンのリスナー
            for (int i = 0; i < panelButtonList.Count; i++)
            {
                //ボタン取得
                var button = panelButtonList[i];
                //ボタンの場所をわかりやすくする
                var number = i + 1;
                // number and btnName are declared inside the loop body, so each lambda captures
                // its own copy rather than a shared loop variable.
                var btnName = "config_voicechara" + number + "_test";
                //イベント登録
                button.onEnter.AddListener(() => { ButtonSelect(btnName, button.ButtonComponent.IsInteractable()); });
                // Releasing a test button records which character was tested.
                // OnValueChangedVoiceVolume then changes the live voice volume only while that
                // same character's slider is focused. The group_id of the "_test" entry chooses
                // the voice that is set up and played.
                button.onUp.AddListener(() =>
                {
                    var text = "config_voicechara" + number + "_test";
                    Uigis buttonUigisData = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase.GetUigisData(text);
                    selectTestVoice = number;
                    //ここだけ違う
                    if (AudioManager.Instance.VoiceMixerName == string.Empty ||
                    AudioManager.Instance.VoiceMixerName != "Voice")
                    {
                        // Voice playback is routed to the "Voice" mixer before the test plays,
                        // unless that mixer is already selected.
                        AudioManager.Instance.SetMixerAllVoice("Voice");
                    }
                    AudioManager.Instance.TestVoiceSetUp(buttonUigisData.group_id);
                    AudioManager.Instance.PlayVoice(0);
                });
            }

            //スライダーのリスナー
            for (int i = 0; i < panelSliderList.Count; i++)
            {
                var number = i + 1;
                SliderController slider = panelSliderList[i];
                var sliderName = "config_voicechara" + number + "_controlbar";
                // Every slider shares OnValueChangedVoiceVolume, which gets only the new value.
                // Hovering a slider or pressing its up or down button therefore stores
                // selectSliderNumber, so the handler can tell which character's slider is active.
                slider.SliderComponent.onValueChanged.AddListener(OnValueChangedVoiceVolume);
                slider.onEnter.AddListener(() => { ButtonSelect(sliderName); selectSliderNumber = number; });
                slider.GetUpButton().onDown.AddListener(() => { ButtonClick(sliderName); selectSliderNumber = number; });
                slider.GetDownButton().onDown.AddListener(() => { ButtonClick(sliderName); selectSliderNumber = number; });
            }

            for (int i = 0; i < panelRadioList.Count; i++)
            {
                RadioButtonController radio = panelRadioList[i];
                var number = i + 1;
                // Element 0 handles the On toggle and element 1 the Off toggle. This matches
                // ToggleButtonList[0]/[1] and the "_on"/"_off" keys.
                UnityAction<bool>[] panelResaAction = new UnityAction<bool>[]
                {
                    (b) => {OnVoiceButtonClick(b, number); },
                    (b) => {OffVoiceButtonClick(b, number); }
                };
                var btnOnName = "config_btn_voicechara" + number + "_on";
                var btnOffName = "config_btn_voicechara" + number + "_off";
                radio.SetAddListener(panelResaAction);
                // The cursor sound is skipped when the hovered toggle is already on, because
                // ButtonSelect returns early on a true flag.
                radio.ToggleButtonList[0].onEnter.AddListener(
                    () => { ButtonSelect(btnOnName, radio.ToggleButtonList[0].ToggleComponent.isOn); });
                radio.ToggleButtonList[1].onEnter.AddListener(
                    () => { ButtonSelect(btnOffName, radio.ToggleButtonList[1].ToggleComponent.isOn); });
            }
            //画面にV使用しないキャラを取り除く
            for (int i = 0; i < panelList.Count; i++)
            {
                // Panels whose background entry has uigisvisible false are deactivated. This
                // happens after all listeners are attached, so hidden panels keep their wiring.
                int permitNum = 0;
                permitNum = i + 1;
                string bgName = "config_bg_voicechara" + permitNum;
                LoadDatabase l_database = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
                UiDataSourse uigisData = l_database.GetUigis(bgName);
                if (!uigisData.uigisvisible)
                {
                    panelList[i].gameObject.SetActive(false);
                }
            }
            //UserConfig設定値反映
            ChangeParameter();

            IniSettingCharVolume();
        }
        /// <summary>
        /// ボタンが選択された時の音
        /// </summary>
        /// <param name="buttonUigisStr"></param>
        private void ButtonSelect(string buttonUigisStr, bool flag = false)
        {
            // The flag lets callers suppress the sound. Otherwise the cursor sound file named in
            // the key's UI data is loaded and played as a system SE.
            if (flag) { return; }
            var text = buttonUigisStr;
            DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse buttonUigisData = dataBaseHolder.GetUigis(text);
            AudioManager.Instance.TestSysSeSetUp(buttonUigisData.uigissndcursorfilename);
            AudioManager.Instance.PlaySysSE();
        }

        /// <summary>
        /// ボタンが選択された時の音
        /// </summary>
        /// <param name="buttonUigisStr"></param>
        private void ButtonClick(string buttonUigisStr, bool flag = false)
        {
            // This works like ButtonSelect but plays the entry's click sound file instead of its
            // cursor sound.
            if (flag) { return; }
            var text = buttonUigisStr;
            DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse buttonUigisData = dataBaseHolder.GetUigis(text);
            AudioManager.Instance.TestSysSeSetUp(buttonUigisData.uigissndclickfileName);
            AudioManager.Instance.PlaySysSE();
        }

        /// <summary>
        /// State is polled every frame rather than driven by events. Test-button availability and
        /// slider values are re-synced into the UI and the save data on each Update.
        /// </summary>
        private void Update()
        {
            SetTestButtonActive();
            ChengeSliderValue();
        }

        /// <summary>
        /// テスト再生ボタンをアクティブに変更するメソッド
        /// </summary>
        private void SetTestButtonActive()
        {
            // With master sound off, every test button is disabled and the method returns. With
            // master sound on, all are enabled first and then narrowed per character below.
            if (UserSaveData.UserConfig.Sound.isMasterVol)
            {
                for (var i = 0; i < panelButtonList.Count; i++)
                {
                    panelButtonList[i].SetInteractive(true);
                }
            }
            else
            {
                for (var i = 0; i < panelButtonList.Count; i++)
                {
                    panelButtonList[i].SetInteractive(false);
                }
                return;
            }
            if (UserSaveData.UserConfig.Sound.isMasterVol)
            {
                for (var i = 0; i < panelButtonList.Count; i++)
                {
                    panelButtonList[i].SetInteractive(true);
                }
            }
            else
            {
                for (var i = 0; i < panelButtonList.Count; i++)
                {
                    panelButtonList[i].SetInteractive(false);
                }
                return;
            }
            // Radio i controls test button i. An On toggle enables it and an Off toggle disables
            // it. If neither toggle is on, the button stays enabled from the master check.
            for (var i = 0; i < panelRadioList.Count; i++)
            {
                if (panelRadioList[i].GetToggleButton(0).ToggleComponent.isOn)
                {
                    panelButtonList[i].SetInteractive(true);
                }
                else if (panelRadioList[i].GetToggleButton(1).ToggleComponent.isOn)
                {
                    panelButtonList[i].SetInteractive(false);
                }
            }
        }

        /// <summary>
        /// UIの文字・画像・データ反映処理
        /// </summary>
        public override void ChangeParameter()
        {
            // A panel's save slot comes from the group_id of its "_test" entry, not from the panel
            // index. A group_id of -1 leaves the panel untouched. For example, panel index 1 whose
            // entry has group_id 5 shows VoiceChara[4].
            for (var i = 0; i < UserSaveData.UserConfig.Voice.VoiceChara.Length; i++)
            {
                var num = i + 1;
                var text = "config_voicechara" + num + "_test";
                DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                Uigis buttonUigisData = dataBaseHolder.LoadDataBase.GetUigisData(text);
                if (buttonUigisData.group_id == -1)
                {
                    continue;
                }
                panelList[i].Find("SliderObject").GetComponent<SliderController>().SetValue(
                    UserSaveData.UserConfig.Voice.VoiceChara[buttonUigisData.group_id - 1].VoiceVolumeValue);
                if (UserSaveData.UserConfig.Voice.VoiceChara[buttonUigisData.group_id - 1].isVoiceOn)
                {
                    // Turning on exactly one of the two toggles reflects the saved isVoiceOn flag.
                    // This also fires the OnVoiceButtonClick or OffVoiceButtonClick listeners.
                    panelRadioList[i].GetToggleButton(0).ToggleComponent.isOn = true;
                }
                else
                {
                    panelRadioList[i].GetToggleButton(1).ToggleComponent.isOn = true;
                }
            }
        }

        /// <summary>
        /// ボイス設定をリセットするメソッド
        /// </summary>
        public override void ResetParameter()
        {
            // Defaults are read per slot from the ini settings "voc_chara1", "voc_chara2" and so
            // on. inisetvalue must be an integer string, or int.Parse throws. The same inisetflag
            // feeds both isVoiceTest and isVoiceOn.
            LoadDatabase l_database = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
            for (int i = 0; i < UserSaveData.UserConfig.Voice.VoiceChara.Length; i++)
            {
                int num = i + 1;
                UserSaveData.UserConfig.Voice.VoiceChara[i].VoiceVolumeValue =
                    int.Parse(l_database.GetIniSetting("voc_chara" + num).inisetvalue);
                UserSaveData.UserConfig.Voice.VoiceChara[i].isVoiceTest =
                    l_database.GetIniSetting("voc_chara" + num).inisetflag;
                UserSaveData.UserConfig.Voice.VoiceChara[i].isVoiceOn =
                    l_database.GetIniSetting("voc_chara" + num).inisetflag;
            }
            // ChangeParameter pushes the reset values back into the sliders and toggles.
            ChangeParameter();
        }

        /// <summary>
        /// スライダーの値の取得・更新を行うメソッド
        /// </summary>
        private void ChengeSliderValue()
        {
            // Only the first 13 panels are synced, and panels whose slider reports inactive are
            // skipped. The slider value is written to the save slot group_id - 1 when the "_test"
            // entry exists and has a group.
            for (int i = 0; i < ItemPanelMax; i++)
            {
                Transform sliderParent = panelList[i].Find("SliderObject");
                if (!sliderParent.GetComponentInChildren<SliderController>().IsActive()) { continue; }
                var charNum = (i + 1).ToString();
                var text = "config_voicechara" + charNum + "_test";
                DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                Uigis buttonUigisData = dataBaseHolder.LoadDataBase.GetUigisData(text);
                if (buttonUigisData != null && buttonUigisData.group_id != -1)
                {
                    UserSaveData.UserConfig.Voice.VoiceChara[buttonUigisData.group_id - 1].VoiceVolumeValue =
                        panelList[i].GetComponentInChildren<SliderController>().GetValue();
                }

                // The numeric label shows the raw float slider value.
                panelList[i].Find("TextMesh/SliderValue").GetComponent<TMPro.TextMeshProUGUI>().text =
                    GetSliderValue(i).ToString();
            }
        }
        /// <summary>
        /// スライダーの値取得用処理
        /// </summary>
        /// <param name="index">ボイスパネルのインデックス</param>
        /// <returns></returns>
        public float GetSliderValue(int index)
        {
            // This reads the first UnityEngine.UI.Slider found under the panel, so each panel is
            // expected to hold one slider.
            UnityEngine.UI.Slider slider = panelList[index].GetComponentInChildren<UnityEngine.UI.Slider>();
            float val = slider.value;
            return val;
        }

        /// <summary>
        /// ボイスボリュームの値をセットする
        /// </summary>
        /// <param name="value"></param>
        public void OnValueChangedVoiceVolume(float value)
        {
            // The live voice volume changes only when the last tested character's slider is the
            // focused one. The result is scaled by the master volume, so master 80 with slider 50
            // gives 80 * 50 / 100 = 40.
            if (selectTestVoice != selectSliderNumber) { return; }
            int masterValue = UserSaveData.UserConfig.Sound.MasterVolValue;
            float vol = (float)(masterValue * value / 100f);
            AudioManager.Instance.ChangeVolumeVoice(vol);
        }

        /// <summary>
        /// OnVoiceボタンが選択された時の処理
        /// </summary>
        /// <param name="value"></param>
        /// <param name="number"></param>
        public void OnVoiceButtonClick(bool value, int number)
        {
            // A true value means the On toggle became selected. A false value means it was
            // deselected, which disables that character's test button.
            if (value)
            {
                panelButtonList[number - 1].SetInteractive(true);
                string text = "config_btn_voicechara" + number + "_on";
                // The click sound is skipped while StatusManager.isNotUserAction is set.
                if (!StatusManager.isNotUserAction) { ButtonClick(text); }
                DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                Uigis buttonUigisData = dataBaseHolder.LoadDataBase.GetUigisData(text);
                // isVoiceOn is written to the save slot group_id - 1 of the "_on" entry. An entry
                // with group -1 changes no save data.
                if (buttonUigisData.group_id != -1)
                {
                    UserSaveData.UserConfig.Voice.VoiceChara[
                            buttonUigisData.group_id - 1]
                        .isVoiceOn = true;
                }
            }
            else
            {
                panelButtonList[number - 1].SetInteractive(false);
            }
        }

        /// <summary>
        /// OFFVoiceボタンが選択された時の処理
        /// </summary>
        /// <param name="value"></param>
        /// <param name="number"></param>
        public void OffVoiceButtonClick(bool value, int number)
        {
            // Only selection of the Off toggle is handled here; deselection is ignored.
            if (value)
            {
                string text = "config_btn_voicechara" + number + "_off";
                if (!StatusManager.isNotUserAction) { ButtonClick(text); }
                DataBaseHolder dataBaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
                Uigis buttonUigisData = dataBaseHolder.LoadDataBase.GetUigisData(text);
                if (buttonUigisData.group_id != -1)
                {
                    UserSaveData.UserConfig.Voice.VoiceChara[
                            buttonUigisData.group_id - 1]
                        .isVoiceOn = false;
                }

                //ボタンが変更された時に効果音がなるのを防止する方法を探して対応しました。
                AudioManager.Instance.StopVoice();
            }
        }
        /// <summary>
        /// 各キャラの音量を一番最初に起動されたときに設定
        /// </summary>
        public static void IniSettingCharVolume()
        {
            // The method walks every ini setting and looks only at those whose task_group is
            // "voice". An inisetvalue that does not parse as a float is treated as 0.
            LoadDatabase l_database = GameManager.Instance.AdvSystemCore.DatabaseHolder.LoadDataBase;
            Dictionary<string, IniSetting> iniSettingDic = l_database.GetIniSettingDic();
            List<string> keyList = new List<string>(iniSettingDic.Keys);
            int g = 0;
            for (int i = 0; i < keyList.Count; i++)
            {
                IniSetting data = iniSettingDic[keyList[i]];
                if (data.task_group != "voice") { continue; }
                bool flag = !data.inisetflag;
                float value = 0;
                bool result = float.TryParse(data.inisetvalue, out value);
                if (!result) { value = 0; }
                g++;
            }
        }
    }
}
