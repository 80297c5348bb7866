/*
 * Applies per-task UI settings from the DataBaseHolder to UI controllers: visibility, sprite
 * module names, positions, sizes, font styling and help text. One shared instance is created when
 * the class is first used, and its constructor captures the holder from
 * GameManager.Instance.AdvSystemCore at that moment. Each UISetupFromDB overload looks up one or
 * more task records with GetUigis and pushes their fields into its controller type. For every
 * controller except TextMeshProUGUI, sprite names are built by joining the caller's directory
 * prefix with the record's uigismodulename. The SetHelpTextFromDB overloads attach a task's help
 * text to a control's enter event, but only when that task is visible.
 */
using CaltaDex.UI;
using CaltaDex;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

namespace CaltaDex.System
{
    /// <summary>
    /// データベースから値を取り出し、UiObjectに反映させる
    /// </summary>
    public class DBUtility
    {
        /// <summary>
        /// Set once, in the constructor, and never reassigned, so every method works on the holder
        /// that existed when the instance was created.
        /// </summary>
        private DataBaseHolder database;

        /// <summary>
        /// テテテーブルやDBから情報を起こすために使用する
        /// </summary>
        /// <returns>The instance.</returns>
        private static DBUtility utilityInstance = new DBUtility();

        /// <summary>
        /// コンストラクタが呼ばれる度にDBを取得する
        /// </summary>
        public DBUtility()
        {
            // GameManager.Instance.AdvSystemCore must already exist when this runs. For the static
            // instance, that is the moment the class is first used.
            database = GameManager.Instance.AdvSystemCore.DatabaseHolder;
        }

        /// <summary>
        ///　テーブル処理を行うときはこちらでSetupする
        /// </summary>
        /// <returns>The instance.</returns>
        public static DBUtility GetInstance()
        {
            // Always returns the single static instance, not a new one.
            return utilityInstance;
        }

        /// <summary>
        /// 必要な情報をインスタンスから持ってくる
        /// </summary>
        /// <returns>The holder.</returns>
        public DataBaseHolder DataBaseHolder()
        {
            return database;
        }

        /// <summary>
        /// UI設置の前に
        /// </summary>
        /// <returns>An N.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="taskname">Taskname.</param>
        public UIBaseObjectController UISetupFromDB(UIBaseObjectController obj, string UIDirectoryName, string taskname)
        {
            
            // An empty taskname leaves the controller untouched. Otherwise the record sets
            // visibility, then the sprite from directory plus module name, then the position.
            if (taskname != string.Empty)
            {
                UiDataSourse dhuigis = database.GetUigis(taskname);
                obj.gameObject.SetActive(dhuigis.uigisvisible);
                obj.SetupComponent(UIDirectoryName + dhuigis.uigismodulename);
                obj.SetPosition(dhuigis.uigisdispX, dhuigis.uigisdispY);
            }
            return obj;
        }

        /// <summary>
        /// TextMeshProUGUI用のもの
        /// </summary>
        /// <returns>The from DE.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="taskname">Taskname.</param>
        public TextMeshProUGUI UISetupFromDB(TextMeshProUGUI obj, string taskname)
        {
            // An empty taskname leaves the text untouched. With a font record, size, font,
            // material, font size, color, spacing and alignment come from the font record. Without
            // one, the Uigis record supplies position, area size and font size.
            if (taskname != string.Empty)
            {
                UiDataSourse dhuigis = database.GetUigis(taskname);
                FontSetting fontSetting = database.GetFontSetting(taskname);
                if (fontSetting != null)
                {
                    obj.GetComponent<RectTransform>().sizeDelta = new Vector2(dhuigis.uigisareawidth, dhuigis.uigisareaheight);
                    // Fonts and materials are loaded from Resources under FontAssets/. A material
                    // that fails to load leaves the current one in place.
                    TMP_FontAsset myDedicatedFont = Resources.Load("FontAssets/" + fontSetting.fontaset, typeof(TMP_FontAsset)) as TMP_FontAsset;
                    obj.font = myDedicatedFont;
                    Material fontMaterial = Resources.Load<Material>("FontAssets/" + fontSetting.materialpreset);
                    if (fontMaterial != null)
                    {
                        obj.fontMaterial = fontMaterial;
                    }
                    obj.fontSize = fontSetting.fontsize;

                    Color color;
                    // If fontcolor does not parse as an HTML color, both the color and the
                    // position change below are skipped.
                    if (ColorUtility.TryParseHtmlString(fontSetting.fontcolor, out color))
                    {
                        // Position is only applied in this branch when one or more of the off, on
                        // and over colors are empty strings. Otherwise the text keeps its current
                        // anchored position.
                        if (fontSetting.fontcolor_off == string.Empty || fontSetting.fontcolor_on == string.Empty || fontSetting.fontcolor_over == string.Empty)
                        {
                            obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(dhuigis.uigisdispX, dhuigis.uigisdispY);
                        }

                        obj.color = color;
                    }

                    obj.characterSpacing = fontSetting.space_char;
                    obj.paragraphSpacing = fontSetting.space_par;
                    // The two alignment fields are parsed as hexadecimal and combined with OR into
                    // one TextMeshPro alignment value. For example, "1" and "100" give 0x101,
                    // which is TextAlignmentOptions.TopLeft. A string that is not valid
                    // hexadecimal throws FormatException.
                    int sideNum = global::System.Convert.ToInt32(fontSetting.alignment_side, 16);
                    int lengthNum = global::System.Convert.ToInt32(fontSetting.alignment_length, 16);
                    int alignmentNum = sideNum | lengthNum;

                    obj.alignment = (TextAlignmentOptions)alignmentNum;
                }
                else
                {
                    obj.GetComponent<RectTransform>().anchoredPosition3D = new Vector3(dhuigis.uigisdispX, dhuigis.uigisdispY);
                    obj.GetComponent<RectTransform>().sizeDelta = new Vector2(dhuigis.uigisareawidth, dhuigis.uigisareaheight);
                    obj.fontSize = dhuigis.uigismaxvalue;
                }
                // Visibility is applied last, in both branches.
                obj.gameObject.SetActive(dhuigis.uigisvisible);
            }
            return obj;
        }

        /// <summary>
        /// ImageController用のもの
        /// </summary>
        /// <returns>The from DB.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="taskname">Taskname.</param>
        public ImageController UISetupFromDB(ImageController obj, string UIDirectoryName, string taskname)
        {
            if (taskname != string.Empty)
            {
                UiDataSourse dhuigis = database.GetUigis(taskname);

                // A hidden image is deactivated and returned at once, so its sprite and position
                // are not applied.
                if (dhuigis.uigisvisible == true)
                {
                    obj.gameObject.SetActive(true);
                }
                else
                {
                    obj.gameObject.SetActive(false);
                    return obj;
                }

                ((UIBaseObjectController)obj).SetupComponent(UIDirectoryName + dhuigis.uigismodulename);
                // Position is set only after the sprite has been applied through the base-class
                // SetupComponent.
                obj.SetPosition(dhuigis.uigisdispX, dhuigis.uigisdispY);
            }
            return obj;
        }

        /// <summary>
        /// ButtonController用のもの
        /// </summary>
        /// <returns>The from DB.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="taskname">Taskname.</param>
        public void UISetupFromDB(ButtonController obj, string UIDirectoryName, string taskname)
        {
            // An empty taskname leaves the button untouched. Otherwise the order is visibility,
            // sprite, then position, as for the base controller.
            if (taskname != string.Empty)
            {
                UiDataSourse dhuigis = database.GetUigis(taskname);
                obj.gameObject.SetActive(dhuigis.uigisvisible);
                obj.SetupComponent(UIDirectoryName + dhuigis.uigismodulename);
                obj.SetPosition(dhuigis.uigisdispX, dhuigis.uigisdispY);
            }
        }

        /// <summary>
        /// RadioButtonController用のもの
        /// </summary>
        /// <returns>The from DB.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="taskname">Taskname.</param>
        public RadioButtonController UISetupFromDB(RadioButtonController obj, string UIDirectoryName, string[] taskname)
        {
            // Task names map one-to-one and in order to ToggleButtonList. All sprite names are
            // collected first so SetupComponent can build the toggles before they are positioned.
            string[] nameList = new string[taskname.Length];
            for (int index = 0; index < taskname.Length; index++)
            {
                nameList[index] = UIDirectoryName + database.GetUigis(taskname[index]).uigismodulename;
            }

            obj.SetupComponent(nameList);

            for (int index = 0; index < taskname.Length; index++)
            {
                UiDataSourse dhuigis = database.GetUigis(taskname[index]);
                // This runs for every toggle, so after the loop the group's visibility matches the
                // last task's record.
                obj.SetActive(dhuigis.uigisvisible);
                obj.ToggleButtonList[index].SetPosition(dhuigis.uigisdispX, dhuigis.uigisdispY);
                obj.ToggleButtonList[index].gameObject.SetActive(dhuigis.uigisvisible);
            }

            return obj;
        }

        /// <summary>
        /// SliderController用のもの
        /// </summary>
        /// <returns>The from DB.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="taskname">Taskname.</param>
        public void UISetupFromDB(SliderController obj, string UIDirectoryName, string basename, TextMeshProUGUI percent = null, TextMeshProUGUI percentText = null)
        {

            // Each part's record is found by adding a fixed suffix to basename: _arow, _controlbar
            // or _controlknob.
            string arowTaskName = UIDirectoryName + database.GetUigis(basename + "_arow").uigismodulename; //矢印のヘッドの表示物
            string barTaskName = UIDirectoryName + database.GetUigis(basename + "_controlbar").uigismodulename; //バーの表示物

            // The up/down button name inserts _btn before the first underscore, so "bgm_volume"
            // becomes "bgm_btn_volume". basename must contain an underscore, because IndexOf
            // returning -1 makes Insert throw ArgumentOutOfRangeException.
            int noUpDownButton = basename.IndexOf("_");
            string upDownButtonName = basename.Insert(noUpDownButton, "_btn");
            string upTaskName = string.Empty;
            string downTaskName = string.Empty;

            string knobTaskName = UIDirectoryName + database.GetUigis(basename + "_controlknob").uigismodulename; //つまみの表示物

            UiDataSourse upDateSource = database.GetUigis(upDownButtonName + "_up");
            // The up/down buttons are optional. When the _up record lookup returns null, both task
            // names stay empty and the button setup below is skipped.
            if (upDateSource != null)
            {
                obj.SetupUpDownButtonActive(upDateSource.uigisvisible);
                upTaskName = UIDirectoryName + database.GetUigis(upDownButtonName + "_up").uigismodulename; //上ボタンの表示物
                downTaskName = UIDirectoryName + database.GetUigis(upDownButtonName + "_down").uigismodulename; //下ボタンの表示物
            }

            obj.gameObject.SetActive(database.GetUigis(basename + "_controlbar").uigisvisible);
            obj.SetupComponent(UIDirectoryName + database.GetUigis(basename + "_arow").uigismodulename); //矢印のヘッドの表示位置
            obj.SetAllSprite(barTaskName, knobTaskName, arowTaskName, upTaskName, downTaskName); //スライダーに表示物を当てる
            // The whole slider is moved to the _controlbar record's position.
            obj.SetPosition(
                database.GetUigis(basename + "_controlbar").uigisdispX,
                database.GetUigis(basename + "_controlbar").uigisdispY
            ); //スライダーの全体を丸ごと移動させる

            if (upDateSource != null)
            {
                //上下ボタンをセットアップ
                obj.GetUpButton().SetupComponent(upTaskName);
                obj.GetDownButton().SetupComponent(downTaskName);
                //一応相対位置で
                Vector3 parentPos = obj.GetComponent<RectTransform>().anchoredPosition3D;
                obj.GetUpButton().SetPosition(
                    database.GetUigis(upDownButtonName + "_up").uigisdispX - parentPos.x,
                    -1.0f * parentPos.y + database.GetUigis(upDownButtonName + "_up").uigisdispY
                ); //上ボタンのトランスフォーム位置はスライダーの中心に設定する。


                obj.GetDownButton().SetPosition(
                    database.GetUigis(upDownButtonName + "_down").uigisdispX - parentPos.x,
                    -1.0f * parentPos.y + database.GetUigis(upDownButtonName + "_down").uigisdispY
                ); //下ボタンのトランスフォーム位置はスライダーの中心に設定する。
            }
            // The handle slide area is set to width 0 and height 20, and the handle itself takes
            // its width from the _arow record's area width.
            obj.FindChild(obj.gameObject, "Slider/Handle Slide Area").GetComponent<RectTransform>().sizeDelta =
                new Vector2(0, 20);
            obj.FindChild(obj.gameObject, "Slider/Handle Slide Area/Handle").GetComponent<RectTransform>().sizeDelta =
                new Vector2(
                    database.GetUigis(basename + "_arow").uigisareawidth,
                    0
                );
            GameObject bar = obj.transform.GetComponentInChildren<Slider>().gameObject;
            // The Slider's GameObject is resized to match the bar sprite named by the _controlbar
            // record.
            SystemUtility.GetInstance().ObjectSizeToSprite(bar, ResourceManager.Instance.GetSprite(barTaskName));

            // Only percentText is checked for null, but both texts are set up here. Their task
            // names insert _area before the first underscore, so "bgm_volume" gives
            // "bgm_area_volume_percent" and "bgm_area_volume_percent_text".
            if (percentText != null)
            {
                int noKeyWord = basename.IndexOf("_");
                string AreaModuleId = basename.Insert(noKeyWord, "_area");

                UISetupFromDB(percent, AreaModuleId + "_percent");
                UISetupFromDB(percentText, AreaModuleId + "_percent_text");
            }
        }

        /// <summary>
        /// MultiToggleButtonController用のもの
        /// </summary>
        /// <returns>The from DB.</returns>
        /// <param name="obj">Object.</param>
        /// <param name="taskname">Taskname.</param>
        public MultiToggleButtonController UISetupFromDB(MultiToggleButtonController obj, string UIDirectoryName, string[] taskname)
        {
            // Task names map one-to-one and in order to MultiToggleButtons, whose sprites are all
            // set up before positions are applied.
            string[] nameList = new string[taskname.Length];
            for (int index = 0; index < taskname.Length; index++)
            {
                nameList[index] = UIDirectoryName + database.GetUigis(taskname[index]).uigismodulename;
            }

            obj.SetupComponent(nameList);

            for (int index = 0; index < taskname.Length; index++)
            {
                UiDataSourse dhuigis = database.GetUigis(taskname[index]);
                obj.MultiToggleButtons[index].SetPosition(dhuigis.uigisdispX, dhuigis.uigisdispY);
                // Called on every pass, so the controller's active state ends up matching the last
                // task's visibility.
                obj.gameObject.SetActive(dhuigis.uigisvisible);
            }

            return obj;
        }

        /// <summary>
        /// HelpWindowのセットアップ
        /// </summary>
        /// <returns>The help text from DB.</returns>
        /// <param name="helpWindowText">Help window text.</param>
        /// <param name="btnObj">Button object.</param>
        /// <param name="taskName">Task name.</param>
        public string SetHelpTextFromDB(HelpWindowText helpWindowText, ButtonController btnObj, string taskName)
        {
            // The visibility lookup comes before the empty-name check, so taskName is always
            // passed to GetUigis. A hidden task returns an empty string and attaches no help text.
            if (!database.GetUigis(taskName).uigisvisible)
            {
                return string.Empty;
            }

            string helpText = string.Empty;
            if (taskName != string.Empty)
            {
                helpText = database.GetUigis(taskName).uigishelptext;
            }

            // The text is attached to the button's enter event and also returned to the caller.
            helpWindowText.SetEnterShowText(helpText, btnObj);

            return helpText;
        }

        /// <summary>
        /// HelpWindowのセットアップ
        /// </summary>
        /// <returns>The help text from DB.</returns>
        /// <param name="helpWindowText">Help window text.</param>
        /// <param name="btnObj">Button object.</param>
        /// <param name="taskName">Task name.</param>
        public string SetHelpTextFromDB(HelpWindowText helpWindowText, ToggleButtonController btnObj, string taskName)
        {
            // Same flow as the ButtonController overload: a hidden task returns empty and nothing
            // is attached.
            if (!database.GetUigis(taskName).uigisvisible)
            {
                return string.Empty;
            }

            string helpText = string.Empty;
            if (taskName != string.Empty)
            {
                helpText = database.GetUigis(taskName).uigishelptext;
            }

            helpWindowText.SetEnterShowText(helpText, btnObj);

            return helpText;
        }

        /// <summary>
        /// HelpWindowのセットアップ
        /// </summary>
        /// <returns>The help text from DB.</returns>
        /// <param name="helpWindowText">Help window text.</param>
        /// <param name="btnObj">Button object.</param>
        /// <param name="taskName">Task name.</param>
        public string SetHelpTextFromDB(HelpWindowText helpWindowText, RadioButtonController btnObj, string taskName)
        {
            // A hidden task returns empty, and none of the group's toggles get help text.
            if (!database.GetUigis(taskName).uigisvisible)
            {
                return string.Empty;
            }

            string helpText = string.Empty;
            if (taskName != string.Empty)
            {
                helpText = database.GetUigis(taskName).uigishelptext;
            }

            // Every toggle in the group gets the same help text, so hovering any of them shows it.
            foreach (ToggleButtonController tgl in btnObj.ToggleButtonList)
            {
                helpWindowText.SetEnterShowText(helpText, tgl);
            }


            return helpText;
        }

        /// <summary>
        /// HelpWindowのセットアップ
        /// </summary>
        /// <returns>The help text from DB.</returns>
        /// <param name="helpWindowText">Help window text.</param>
        /// <param name="btnObj">Button object.</param>
        /// <param name="taskName">Task name.</param>
        public string SetHelpTextFromDB(HelpWindowText helpWindowText, SliderController obj, string taskName)
        {
            // Same flow as the button overload: a hidden task returns empty. Otherwise the text is
            // attached to the slider as a whole.
            if (!database.GetUigis(taskName).uigisvisible)
            {
                return string.Empty;
            }

            string helpText = string.Empty;
            if (taskName != string.Empty)
            {
                helpText = database.GetUigis(taskName).uigishelptext;
            }

            helpWindowText.SetEnterShowText(helpText, obj);

            return helpText;
        }
    }
}
