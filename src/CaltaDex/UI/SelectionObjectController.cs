/*
 * Builds and runs a menu of choice buttons. SetMenu or AddExtensionButton create a
 * ButtonController under this object and store it in buttonList with its menu index, permit, shown
 * text, jump label and help text. ShowMenu registers handlers, activates the buttons, optionally
 * shuffles texts and labels, and applies image, text layout and permit from DB data. Releasing a
 * permitted button plays the click sound, jumps the script to that button's label through
 * GetSelectLable, and destroys the whole menu. Entering one plays the cursor sound.
 */
using CaltaDex;
using CaltaDex.System;
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    /// <summary>
    /// 選択肢のオブジェクトを管理するクラス
    /// </summary>
    public class SelectionObjectController : UIBaseObjectController
    {
        /// <summary>
        /// Directory prefix passed to UISetupFromDB for each choice button's image.
        /// </summary>
        private const string LastDirectryName = "select/";
        private const int MaxCreateNum = 9;
        /// <summary>
        /// Holds the coroutine returned by WaitNextMessage once a choice has been made.
        /// </summary>
        private Coroutine coroutine;

        /// <summary>
        /// Handler type for SetOnUpRegisterButton and SetOnEnterRegisterButton. It receives the
        /// button's list index, and its returned string is discarded there.
        /// </summary>
        public delegate string Function(int index);

        /// <summary>
        /// テキスト表示を行う数
        /// </summary>
        private int selectionButtonNum = 5;

        /// <summary>
        /// 選択肢のオブジェクトを格納するリスト
        /// </summary>
        private List<ExtensionButton> buttonList = new List<ExtensionButton>();

        /// <summary>
        /// Label of the last choice made, or the value given to SetLabel. Read back by GetLabel.
        /// </summary>
        private string resultLabel = string.Empty;

        /// <summary>
        /// 選択肢オブジェクトリストのプロパティ
        /// </summary>
        public List<ExtensionButton> ButtonList
        {
            get
            {
                return buttonList;
            }
        }

        /// <summary>
        /// オブジェクト生成時の呼び出し関数
        /// </summary>
        protected override void Awake()
        {
        }

        /// <summary>
        /// 第一フレーム開始時処理
        /// </summary>
        protected override void Start()
        {
        }

        /// <summary>
        /// Updateメソッドの呼び出し関数
        /// </summary>
        private void Update()
        {
        }

        /// <summary>
        /// ボタンオブジェクトの初期設定
        /// </summary>
        public void SettingSelection()
        {
        }

        /// <summary>
        /// オブジェクトの初期設定
        /// </summary>
        public override void SetupComponent(string imageUIName)
        {
            // The passed name is not used; the frame always gets the fixed select/menu_frame
            // image.
            base.SetupComponent("select/menu_frame");
        }

        /// <summary>
        /// オブジェクトの削除
        /// </summary>
        public void DeleteObject()
        {
            GameObject.Destroy(this.gameObject);
        }

        /// <summary>
        /// オブジェクトのジャンプアクション
        /// </summary>
        /// <param name="buttonObject">アニメーションインスタンス</param>
        /// <param name="endPos">移動終了位置</param>
        /// <param name="jumpPower">跳ね上がる高さ</param>
        /// <param name="numJump">ジャンプ回数</param>
        /// <param name="time">跳ねるまでの時間</param>
        public Sequence SetJumpAnimButton(ButtonController buttonObject, Vector3 endPos, float jumpPower, int numJump, float time)
        {
            // The jump target is relative to the current world position. A button at (0,100,0)
            // with endPos (0,20,0) lands at (0,120,0).
            Sequence sequence = buttonObject.transform.DOJump(buttonObject.transform.position + endPos, jumpPower, numJump, time);
            // Shows the pressed sprite at once and copies it into the highlighted slot, so
            // hovering keeps the pressed look. Disabling the Button then stops it reacting to
            // clicks.
            buttonObject.ButtonComponent.image.sprite = buttonObject.ButtonComponent.spriteState.pressedSprite;
            // SpriteState is a struct, so the copy is edited and assigned back. Changing the copy
            // alone would not reach the Button.
            SpriteState ss = buttonObject.ButtonComponent.spriteState;
            ss.highlightedSprite = buttonObject.ButtonComponent.spriteState.pressedSprite;
            buttonObject.ButtonComponent.spriteState = ss;
            buttonObject.ButtonComponent.enabled = false;
            return sequence;
        }

        /// <summary>
        /// ボタンのフェードアウトの設定
        /// </summary>
        /// <param name="buttonObject">選択されたボタンのオブジェクト</param>
        public void SetFadeOutButton(ButtonController buttonObject)
        {
            if (buttonObject == null)
            {
                return;
            }
            // Both tweens start now and run for one second, fading the image and the label from
            // full alpha to zero. The Button needs a child TextMeshProUGUI.
            AlphaFader alphaFader = new AlphaFader();
            Image image = buttonObject.ButtonComponent.GetComponent<Image>();
            TextMeshProUGUI text = buttonObject.ButtonComponent.GetComponentInChildren<TextMeshProUGUI>();
            alphaFader.FadeOutImage(image, 1.0f);
            alphaFader.FadeOutText(text, 1.0f);
            buttonObject.ButtonComponent.enabled = false;
        }

        /// <summary>
        ///フェードアウトした際の連結アニメーションの設定
        /// </summary>
        /// <param name="buttonObject">登録するオブジェクト</param>
        /// <param name="sequence">連結アニメーションオブジェクト</param>
        public void SetClickedFadeOutButton(ButtonController buttonObject, Sequence sequence)
        {
            if (buttonObject == null)
            {
                return;
            }
            AlphaFader alphaFader = new AlphaFader();
            Image image = buttonObject.ButtonComponent.GetComponent<Image>();
            TextMeshProUGUI text = buttonObject.ButtonComponent.GetComponentInChildren<TextMeshProUGUI>();
            var myImage = alphaFader.SequenceFadeOutImage(image, 1.0f);
            // Append places the image fade after anything already in the sequence. Join runs the
            // text fade alongside it, so both finish one second after that point.
            sequence.Append(myImage);
            var myText = alphaFader.SequenceFadeOutText(text, 1.0f);
            sequence.Join(myText);
        }

        /// <summary>
        /// リスト内にある選択肢のボタンをクリア
        /// </summary>
        public void ClearSelectionButton()
        {
            // Removes listeners only. onSelect is untouched, and the buttons and their list
            // entries remain.
            for (int i = 0; i < buttonList.Count; i++)
            {
                buttonList[i].button.onDown.RemoveAllListeners();
                buttonList[i].button.onEnter.RemoveAllListeners();
                buttonList[i].button.onUp.RemoveAllListeners();
                buttonList[i].button.onExit.RemoveAllListeners();
            }
        }

        /// <summary>
        /// イベント登録したメソッドのクリア
        /// </summary>
        /// <param name="buttonObject"></param>
        /// <param name="method"></param>
        public void ClearButtonEvent(ButtonController buttonObject, UnityEngine.Events.UnityAction method)
        {
            // Removes the method from both onDown and onUp, so callers need not know which event
            // it was added to.
            buttonObject.onDown.RemoveListener(method);
            buttonObject.onUp.RemoveListener(method);
        }

        /// <summary>
        /// ボタンオブジェクトにテキストを表示
        /// </summary>
        /// <param name="texts"></param>
        public void SetSelectionText(params string[] texts)
        {
            // More texts than buttons logs and sets nothing. Fewer texts fill the first buttons
            // and leave the rest unchanged.
            if (texts.Length > buttonList.Count)
            {
                Debug.Log("ボタン登録数に対してテキスト配列数が多すぎます");
                return;
            }
            for (int i = 0; i < texts.Length; i++)
            {
                buttonList[i].button.SetText(texts[i]);
            }
        }

        /// <summary>
        /// メニューの設定と必要なら選択肢ボタンを追加
        /// </summary>
        /// <param name="menuIndex"></param>
        /// <param name="showText"></param>
        /// <param name="selectLabel"></param>
        /// <param name="selectPerimt"></param>
        public void SetMenu(int menuIndex, string showText, string selectLabel, int selectPerimt = 1, string helpText = "")
        {
            // IsSelectionObjectIndex is true when no entry has this menuIndex, so a new index
            // simply adds a button. An existing index has its entry removed from the list, and
            // then a fresh button is added.
            if (IsSelectionObjectIndex(menuIndex))
            {
                AddExtensionButton(menuIndex, showText, selectLabel, selectPerimt, helpText);
            }
            else
            {
                ExtensionButton button = buttonList.Find(x => x.menuIndex == menuIndex);
                int i = buttonList.IndexOf(button);
                buttonList.RemoveAt(i);

                AddExtensionButton(menuIndex, showText, selectLabel, selectPerimt, helpText);
            }

            // The found entry is the one just added. It stays hidden until ShowMenu, and its
            // parameters are written again.
            ExtensionButton moveButton = GetExtensionButton(menuIndex);
            moveButton.button.SetActive(false);
            moveButton.SetMenuParameter(menuIndex, selectPerimt, showText, selectLabel, helpText);
        }

        /// <summary>
        /// リストに選択肢を追加
        /// </summary>
        /// <param name="showText"></param>
        /// <param name="selectLabel"></param>
        /// <param name="selectPerimt">対象オブジェクトの表示をtrueにするか</param>
        /// <param name="helpText"> カーソルを合わせた際に表示するテキスト</param>
        public void AddExtensionButton(int menuIndex, string showText, string selectLabel, int selectPerimt = 1, string helpText = "")
        {
            // The new button uses the inherited imageUIName and is parented to this object.
            var button = UIManager.Create<ButtonController>(this.gameObject, "selection", imageUIName);
            buttonList.Add(new ExtensionButton(menuIndex, selectPerimt, showText, selectLabel, helpText, button));
        }

        /// <summary>
        /// リストの選択肢を削除
        /// </summary>
        public void DeleteExtensionButton(int index)
        {
            // Destroys the child at the same position as the list index, so child order must match
            // buttonList order; index 1 destroys the second child. Unity's Destroy takes effect at
            // frame end.
            int i = 0;
            foreach (Transform child in this.gameObject.transform)
            {
                if (i == index)
                {
                    Destroy(child.gameObject);
                }
                i++;
            }
            buttonList.Remove(buttonList[index]);
        }

        public void ClearExtensionButton()
        {
            // Destroys every child of this object and empties the list.
            foreach (Transform child in this.gameObject.transform)
            {
                Destroy(child.gameObject);
            }
            buttonList.Clear();
        }

        /// <summary>
        /// メニューを表示する
        /// </summary>
        /// <param name="isRandom">選択肢の並びをシャッフルするか</param>
        public void ShowMenu(bool isRandom = false)
        {
            // Handlers are added before the shuffle. They capture only the list index, so each
            // button later reads whatever label the shuffle placed at its index.
            RegisterEventButton();

            for (int i = 0; i < buttonList.Count; i++)
            {
                buttonList[i].button.SetActive(true);
            }
            if (isRandom)
            {
                // Ordering by new GUIDs gives a random order. Only showText and selectLabel are
                // written back in that order, while each entry keeps its own selectPermit,
                // helpText and menuIndex. For example, entries A, B, C shuffled to C, A, B give
                // button 0 the text and label of C.
                List<ExtensionButton> outList = buttonList.OrderBy(x => Guid.NewGuid()).ToList();

                List<string> firstStrList = new List<string>();
                List<string> secondStrList = new List<string>();

                for (int i = 0; i < outList.Count; i++)
                {
                    string firstStr = outList[i].showText;
                    string secondStr = outList[i].selectLabel;
                    firstStrList.Add(firstStr);
                    secondStrList.Add(secondStr);
                }
                for (int i = 0; i < firstStrList.Count; i++)
                {
                    buttonList[i].showText = firstStrList[i];
                    buttonList[i].selectLabel = secondStrList[i];
                }
            }
            // Permit is applied after image and text, so a button hidden by permit 0 still
            // receives its setup.
            for (int i = 0; i < buttonList.Count; i++)
            {
                SetButtonImage(i);
                SetButtonText(i);
                SetObjectPermit(i);
            }
        }

        /// <summary>
        /// 選択肢ボタンイメージのセットアップと位置調整
        /// </summary>
        /// <param name="index"></param>
        public void SetButtonImage(int index)
        {
            DBUtility.GetInstance().UISetupFromDB(buttonList[index].button, LastDirectryName, "adv_bg_select");
        }

        /// <summary>
        /// 選択肢テキストのセットアップとフォント位置調整
        /// </summary>
        /// <param name="index"></param>
        public void SetButtonText(int index)
        {
            string label = buttonList[index].showText;
            // The text area is inset by uigisdispX on both sides and by uigisdispY from the top
            // only. With dispX 20 and dispY 10, offsetMin is (20,0) and offsetMax is (-20,-10).
            DBUtility.GetInstance().UISetupFromDB(buttonList[index].button.ButtonText, "adv_area_select_text");
            DataBaseHolder databaseHolder = GameManager.Instance.AdvSystemCore.DatabaseHolder;
            UiDataSourse uiDataSourse = databaseHolder.GetUigis("adv_area_select_text");
            RectTransform rectObject = buttonList[index].button.ButtonText.GetComponent<RectTransform>();
            rectObject.offsetMax = new Vector2(-uiDataSourse.uigisdispX, -uiDataSourse.uigisdispY);
            rectObject.offsetMin = new Vector2(uiDataSourse.uigisdispX, 0);
            buttonList[index].button.SetText(label);
        }

        /// <summary>
        /// ボタンの無効化を明示
        /// </summary>
        /// <param name="idex"></param>
        public void SetObjectPermit(int idex)
        {
            // Permit 0 hides the button and permit 2 shows it non-interactable. Only permit 1
            // receives handlers in the register methods below.
            if (buttonList[idex].selectPermit == 0)
            {
                GameObject obj = buttonList[idex].button.transform.gameObject;
                obj.SetActive(false);
            }
            if (buttonList[idex].selectPermit == 2)
            {
                buttonList[idex].button.ButtonComponent.interactable = false;
            }
        }

        /// <summary>
        /// ボタンオブジェクトにクリックリスナー登録(アップ)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="function"></param>
        public void SetOnUpRegisterButton(int index, Function function)
        {
            // Buttons whose permit is not 1 get no release handler.
            if (buttonList[index].selectPermit != 1)
            {
                return;
            }
            // The handler goes on onUp, so the choice fires on release of the left mouse button.
            buttonList[index].button.onUp.AddListener(() =>
            {
                UiDataSourse uiDataSource = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_bg_select");
                AudioManager.Instance.TestSysSeSetUp(uiDataSource.uigissndclickfileName);
                AudioManager.Instance.PlaySysSE();
                function(index);
                // Destroying this object removes the whole menu, including every choice button,
                // after the choice has been handled.
                GameObject.Destroy(this.gameObject);
            });
        }

        /// <summary>
        /// ボタンオブジェクトにクリックリスナー登録(エンター)
        /// </summary>
        /// <param name="index"></param>
        /// <param name="function"></param>
        public void SetOnEnterRegisterButton(int index, Function function)
        {
            if (buttonList[index].selectPermit != 1)
            {
                return;
            }
            buttonList[index].button.onEnter.AddListener(() =>
            {
                UiDataSourse uiDataSource = GameManager.Instance.AdvSystemCore.DatabaseHolder.GetUigis("adv_bg_select");
                AudioManager.Instance.TestSysSeSetUp(uiDataSource.uigissndcursorfilename);
                AudioManager.Instance.PlaySysSE();
                function(index);
            });
        }

        /// <summary>
        /// ラベルを取得してスクリプトをジャンプ
        /// </summary>
        /// <returns></returns>
        public string GetSelectLable(int index)
        {
            // The jump targets the label within the file the parser is currently reading, taken
            // from nowReadFileName. The status flags are set before ScriptJump. The wait type and
            // message text are reset after it, before the script is advanced.
            resultLabel = buttonList[index].selectLabel;
            StatusManager.isNextOrder = true;
            StatusManager.isClickNextOrder = true;
            StatusManager.isScriptWait = false;
            var tempLable = GameManager.Instance.AdvSystemCore.ScriptParser.nowReadFileName;
            GameManager.Instance.AdvSystemCore.ScriptJump(tempLable, resultLabel);
            StatusManager.UserActionWait = WaitScriptController.UserActionWaitType.None;
            GameManager.Instance.AdvSystemCore.ScriptParser.MessageViewText = string.Empty;
            GameManager.Instance.AdvSystemCore.ScriptProgress();
            MessageTextController messageTextController = AdventureController.GetMessageText();
            coroutine = messageTextController.WaitNextMessage();
            return buttonList[index].selectLabel;
        }

        /// <summary>
        /// ラベルをセット
        /// </summary>
        /// <param name="value"></param>
        public void SetLabel(string value)
        {
            resultLabel = value;
        }

        /// <summary>
        /// ラベルを取得
        /// </summary>
        /// <returns></returns>
        public string GetLabel()
        {
            return resultLabel;
        }

        /// <summary>
        /// マウスがオーバーした際にヘルプテキストを返す
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public string GetHelpText(int index)
        {
            string label = buttonList[index].helpText;
            return label;
        }

        /// <summary>
        /// オブジェクトの機能を登録
        /// </summary>
        public void RegisterEventButton()
        {
            // Visits every entry. Entries whose permit is not 1 are skipped inside the two
            // register methods.
            for (int i = 0; i < buttonList.Count; i++)
            {
                SetOnUpRegisterButton(i, GetSelectLable);
                SetOnEnterRegisterButton(i, GetHelpText);
            }
        }

        /// <summary>
        /// 範囲外のインデックスかを判定
        /// </summary>
        /// <param name="index"></param>
        /// <returns></returns>
        public bool IsSelectionObjectIndex(int index)
        {
            // Returns true when no entry has this menuIndex, meaning the index is still free.
            ExtensionButton button = buttonList.Find(x => x.menuIndex == index);
            if (button == null)
            {
                return true;
            }
            return false;
        }

        public ExtensionButton GetExtensionButton(int index)
        {
            // Returns null when no entry matches the menuIndex. The argument is a menuIndex, not a
            // list position.
            ExtensionButton button = buttonList.Find(x => x.menuIndex == index);
            return button;
        }

        /// <summary>
        /// 下位階層オブジェクトの一括表示切り替え
        /// </summary>
        /// <param name="isActive"></param>
        public void SetActiveButtonObjects(bool isActive = false)
        {
            for (int i = 0; i < buttonList.Count; i++)
            {
                // The default hides every choice button.
                buttonList[i].button.SetActive(isActive);
            }
        }
    }
}
