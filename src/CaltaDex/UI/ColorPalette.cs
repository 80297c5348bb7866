/*
 * Font colour palette for the config screen. Initialize reads each colour tip's image, colour and
 * sound settings from the UI database, lays the tips out as a radio button grid, hooks up click
 * and hover handlers, and switches on the tip that matches the saved font colour. A click saves
 * that colour to the user config, applies it to a message window on screen when font colour is
 * enabled, refreshes the sample text and plays the tip's click sound. ResetColorPalette selects
 * the tip for a given colour.
 */
using CaltaDex.System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CaltaDex.UI {

    public class ColorPalette : UIBaseObjectController
    {
        //*****************************************************************
        /// <summary>
        /// カラーパレットクラス
        /// </summary>
        //*****************************************************************

        private DataBaseHolder database;

        List<TipData> tipData;

        SampleTextWindow mainText;

        const int tipMax = 20;

        private List<Vector3> bgPosList;
        private List<string> colorList;
        private List<string> colorNameList;

        public ColorPalette()
        {
        }

        public void Initialize(SampleTextWindow maintext)
        {
            database = GameManager.Instance.AdvSystemCore.DatabaseHolder;

            mainText = maintext;

            tipData = new List<TipData>();

            //Imageの設定
            bgPosList = new List<Vector3>();

            colorList = new List<string>();

            colorNameList = new List<string>();

            // Every ImageController under the Image child is one tip; they are numbered from 1 in
            // the order found, giving the keys config_btn_colortip1, config_btn_colortip2 and so
            // on.
            ImageController[] tipBases = FindChild(gameObject, "Image")
                .GetComponentsInChildren<ImageController>();

           

            RadioButtonController colortips =

               FindChild(gameObject, "PaletteRadioButton").GetComponent<RadioButtonController>();

            int count = 1;
            foreach (ImageController tipBase in tipBases)
            {
                tipBase.SetupComponent("config/" + database.GetUigis("config_btn_colortip" + count).uigismodulename );

                DBUtility.GetInstance().UISetupFromDB(tipBase, "config/", "config_btn_colortip" + count);

                //ディフォルトのイメージ位置を入れて
                bgPosList.Add(tipBase.GetComponent<RectTransform>().anchoredPosition3D);

                //カラーを取得して
                var tempColor = database.GetUigis("config_btn_colortip" + count).uigishpaddress;
                // A tip with no colour in the database falls back to white.
                if (tempColor == string.Empty) tempColor = "0xffffff";

                colorList.Add(tempColor);

                colorNameList.Add("config_btn_colortip" + count);

                //Imageのところカウントアップしちゃいます
                count++;
            }

            List<string> tipList = new List<string>();
            // The radio button layout is set up from twenty copies of the shared select entry, one
            // per toggle.
            for (int i = 0; i < tipMax; ++i)
            {
                tipList.Add("config_btn_fontcolor_select");
            }

            //カラーパレットの配置を変更する
            DBUtility.GetInstance().UISetupFromDB(colortips, "config/", tipList.ToArray());

            //ラジオボタンの座標をセットする
            colortips.SetPosition(GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("config_btn_colortip1")
                   .uigisdispX,
                   GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("config_btn_colortip1")
                   .uigisdispY);

            //カラーパレットの初期値を設定する
            Uigis uigis = GameManager.Instance.AdvSystemCore.DatabaseHolder
                .LoadDataBase.GetUigisData("config_btn_fontcolor_select");

            //このイメージのサイズを借りて
            colortips.GetComponent<GridLayoutGroup>().cellSize
                = tipBases[0].GetSize();

            // The grid takes its cell size from the first tip and its spacing and column count
            // from the select entry.
            colortips.GetComponent<GridLayoutGroup>().spacing
                = new Vector2(uigis.areawidth, uigis.areaheight);

            //hpvalue = カウント数
            colortips.GetComponent<GridLayoutGroup>().constraintCount = uigis.initial_value;

            // select stays 0 when no visible tip matches the saved colour, so the first toggle is
            // switched on.
            int select = 0;

            //ラジオボタンを１回ループしてデータを設定
            for (int i = 0; i < tipMax; i++)
            {
                //表示が不可能だったら表示設定をして次行こう
                if (!GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis
                        ("config_btn_colortip" + (i + 1)).uigisvisible)
                {                   
                    // A hidden tip has its toggle deactivated and gets no handlers.
                    colortips.GetToggleButton(i).SetActive(false);
                    continue;
                }

                colortips.GetToggleButton(i).SetInteractive
                    (GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis
                        ("config_btn_colortip" + (i + 1)).uigisvisible);

                // The lists are indexed by i, so they need an entry for each visible tip up to
                // tipMax; they hold one entry per ImageController found above.
                string color = colorList[i];

                // Values are copied into locals so each listener keeps its own tip's colour and
                // key rather than the loop variable shared by all iterations.
                string colorName = colorNameList[i];

                int no = i;

                //押された時の処理をする
                colortips.GetToggleButton(i).onUp.AddListener(() =>
                {
                    ColorPaletteButton_Click(color);

                    ButtonClick(colorName);
                });

                //マウスが乗っかった時にSEを入れてます
                colortips.GetToggleButton(i).onEnter.AddListener(() =>
                {
                    ButtonSelect(colorName);
                });

                Uigis imageUigis = GameManager.Instance.AdvSystemCore.DatabaseHolder
                                                            .LoadDataBase.GetUigisData("config_btn_colortip" + (i + 1));

                //使っていいかをチェックして最初のポインターの位置を決めている
                if (imageUigis.hpaddress == UserSaveData.UserConfig.Text.FontColorValue)
                {
                    // If several visible tips share the saved colour, the last one wins.
                    select = i;
                }
            }

            //一旦全部オフにして
            colortips.GetActiveToggleComponent().SetIsOn(false);

            //最初にセットしたところのトローをオンにします 
            colortips.ToggleButtonList[select].SetIsOn(true);
        }

        private void ButtonSelect(string buttonUigisStr)
        {
            var uigis_str = buttonUigisStr;
            DataBaseHolder dataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse uigis = dataBase.GetUigis(uigis_str);

            // The tip's cursor sound is loaded into system SE slot 0 and played at once, so each
            // hover replaces what slot 0 held.
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigis.uigissndcursorfilename, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);
        }

        private void ButtonClick(string buttonUigisStr)
        {
            var uigis_str = buttonUigisStr;
            DataBaseHolder dataBase = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse uigis = dataBase.GetUigis(uigis_str);

            // Same as ButtonSelect, but with the click sound file.
            SingletonMonoBehaviour<AudioManager>.Instance.TestSysSeSetUp(uigis.uigissndclickfileName, 0);
            SingletonMonoBehaviour<AudioManager>.Instance.PlaySysSE(0);

        }

        private void ColorPaletteButton_Click(string data)
        {

            // The new colour is saved first, so the message window and the sample text read the
            // updated value.
            UserSaveData.UserConfig.Text.FontColorValue = data;

            // 現在表示しているメッセージがあればそちらに適用
            MessageTextController messageTextController = AdventureController.GetMessageText();
            if (messageTextController != null
                && UserSaveData.UserConfig.Text.isFontColor == true)
            {
                Color tempColor = SystemUtility.GetInstance().GetColorData
                    (UserSaveData.UserConfig.Text.FontColorValue);

                // The message text changes only when its colour differs; nothing is applied when
                // no message window exists or font colour is turned off.
                if (tempColor != messageTextController.GetTextColor())
                {
                    messageTextController.SetTextColor(tempColor);
                }
            }

             
            // The sample text is refreshed in every case.
            mainText.ChangeTextColor();
        }

        public void ResetColorPalette(string data)
        {
            // The radio button is looked up again by name, since Initialize keeps it only in a
            // local.
            RadioButtonController colortips =
                          FindChild(gameObject, "PaletteRadioButton").GetComponent<RadioButtonController>();

            //全部OFFして
            colortips.GetActiveToggleComponent().SetIsOn(false);

            int select = 0;
            // Hidden tips are skipped without being deactivated; as in Initialize, the last match
            // wins and no match selects the first toggle.
            for (int i = 0; i < tipMax; i++)
            {
                //表示切替
                if (!GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis
                        ("config_btn_colortip" + (i + 1)).uigisvisible)
                {
                    continue;
                }

                Uigis imageUigis = GameManager.Instance.AdvSystemCore.DatabaseHolder
                                                            .LoadDataBase.GetUigisData("config_btn_colortip" + (i + 1));

                //これはhpaddressを参照してOKです
                if (imageUigis.hpaddress == data)
                {
                    select = i;
                }
            }

            //選んだトグルボタンをオンにしてポインターを合わせます
            colortips.ToggleButtonList[select].SetIsOn(true);
        }

        // カラーパレットの情報を纏める構造体
        private class TipData
        {
            /// <summary>
            /// Colour value of the entry, kept together with its tip image and toggle.
            /// </summary>
            public string colordata;
            public ImageController colortip;
            public ToggleButtonController colortipCollide;

            public TipData(string _colordata, ImageController _colortip, ToggleButtonController _colortipCollide)
            {
                colordata = _colordata;

                colortip = _colortip;

                colortipCollide = _colortipCollide;

            }
        }
    }
}
