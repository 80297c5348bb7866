/*
 * Cycles through child ButtonControllers so that one is shown at a time. SetupComponent collects
 * them, gives each a sprite name, shows only the first, records each one's normal sprite and
 * SpriteState, and hooks each onUp to Toggle_ValueChanged. A release on the visible button hides
 * it, advances currentButtonIndex with wrap-around, shows and selects the next button, and then
 * raises onValueChanged, unless SetIsChange(true) blocks switching. SetReflectionSprite redraws a
 * button from the recorded sprites. The index-based members and the event helpers need
 * SetupComponent to have run.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

namespace CaltaDex.UI
{
    public class MultiToggleButtonController : UIBaseObjectController
    {
        /// <summary> ボタンアレイの番号 (ボタンの並び順) </summary>
        public enum MultiToggleButtonType { Objectone, Objecttwo }

        private string[] MultiToggleUIName = new string[] { "noRepeat", "allRepeat", "choiceRepeat" };
        private string menuUIName = "multiToggle";

        /// <summary> オブジェクトが持っているボタンアレイ </summary>
        private ButtonController[] multiToggleButtons;

        /// <summary> 現在表示しているオブジェクトのインデックス </summary>
        private int currentButtonIndex;

        /// <summary>
        /// While true, Toggle_ValueChanged returns early, so releases neither switch buttons nor
        /// raise onValueChanged. Set through SetIsChange.
        /// </summary>
        private bool isChange = false;

        /// <summary> セットアップ時の各ボタンの通常スプライト </summary>
        private Sprite[] originalSprites;

        /// <summary> セットアップ時の各ボタンのスプライトステート </summary>
        private SpriteState[] originalSpriteStates;

        /// <summary> ボタンが切り替わったときに呼び出すメソッドリスト </summary>
        public UnityEngine.Events.UnityEvent onValueChanged = new UnityEngine.Events.UnityEvent();

        public ButtonController[] MultiToggleButtons
        {
            get
            {
                return multiToggleButtons;
            }
        }

        public int ButtonNum
        {
            get
            {
                // Throws before SetupComponent has assigned multiToggleButtons.
                return multiToggleButtons.Length;
            }
        }

        protected override void Start()
        {
        }

        private void Update()
        {
        }

        /// <summary>
        /// コンポジットのセットアップ
        /// 内包しているオブジェクトのスプライトを割り当て
        /// </summary>
        /// <param name="imageUINames"></param>
        public override void SetupComponent(string[] imageUINames)
        {
            base.SetupComponent(imageUINames);
            // The order follows the hierarchy. By default GetComponentsInChildren skips inactive
            // objects, so the buttons must be active when this runs.
            multiToggleButtons = this.gameObject.GetComponentsInChildren<ButtonController>();
            originalSprites = new Sprite[multiToggleButtons.Length];
            originalSpriteStates = new SpriteState[multiToggleButtons.Length];
            currentButtonIndex = 0;
            for (int i = 0; i < multiToggleButtons.Length; i++)
            {
                // Each button is hidden, then only index 0 is shown again, matching
                // currentButtonIndex = 0.
                multiToggleButtons[i].SetActive(false);
                if (i == 0)
                {
                    multiToggleButtons[i].SetActive(true);
                }
                string imageUIName = string.Empty;
                // Buttons beyond the supplied names get an empty name. For example, three buttons
                // with two names give the third string.Empty.
                if (i < imageUINames.Length) { imageUIName = imageUINames[i]; };
                multiToggleButtons[i].SetupComponent(imageUIName);
                // The sprite and SpriteState as they stand after each button's setup are what
                // SetReflectionSprite restores later.
                originalSprites[i] = multiToggleButtons[i].ButtonComponent.image.sprite;
                originalSpriteStates[i] = multiToggleButtons[i].ButtonComponent.spriteState;
                // Toggle_ValueChanged is added here first, so it runs before any onUp listeners
                // added later through SetButtonEvent or SetButtonDownEvent.
                multiToggleButtons[i].onUp.AddListener(Toggle_ValueChanged);
            }
        }

        /// <summary>
        /// コンポジットが内包しているオブジェクトがクリックされたら
        /// ボタンを切り替え
        /// </summary>
        public void Toggle_ValueChanged()
        {
            if(isChange)
            {
                return;
            }
            ChangeToggleButton();
            onValueChanged.Invoke();
        }

        /// <summary>
        /// ボタンを切り替え
        /// </summary>
        public void ChangeToggleButton()
        {
            // With three buttons and the index at 2, the index wraps to 0, so button 2 is hidden
            // and button 0 is shown and selected.
            GetActiveButton().SetActive(false);
            currentButtonIndex++;
            if (currentButtonIndex >= ButtonNum)
            {
                currentButtonIndex = 0;
            }
            GetActiveButton().SetActive(true);
            // Selecting through the EventSystem sends OnSelect to the ButtonController on that
            // object, which raises its onSelect.
            GetActiveButton().GetComponent<Button>().Select();
        }

        /// <summary>
        /// アクティブになっているボタンのインデックスを取得
        /// </summary>
        /// <returns></returns>
        public int GetActiveButtonIndex()
        {
            return currentButtonIndex;
        }

        /// <summary>
        /// アクティブになっているボタンを取得
        /// </summary>
        /// <returns></returns>
        public ButtonController GetActiveButton()
        {
            return multiToggleButtons[currentButtonIndex];
        }

        /// <summary>
        /// ボタンにメソッドをイベント登録
        /// </summary>
        /// <param name="actions"></param>
        public void SetButtonEvent(params UnityEngine.Events.UnityAction[] actions)
        {
            // Needs at least three entries, in the order down, enter, exit, and fewer entries
            // throw. Null entries are skipped. The first action goes on onUp rather than onDown,
            // so it runs on release after the toggle listener.
            UnityEngine.Events.UnityAction onDownAction = actions[0];
            UnityEngine.Events.UnityAction OnEnterAction = actions[1];
            UnityEngine.Events.UnityAction OnExitAction = actions[2];
            for (int i = 0; i < multiToggleButtons.Length; i++)
            {
                if (onDownAction != null)
                {
                    multiToggleButtons[i].onUp.AddListener(onDownAction);
                }
                if (OnEnterAction != null)
                {
                    multiToggleButtons[i].onEnter.AddListener(OnEnterAction);
                }
                if (OnExitAction != null)
                {
                    multiToggleButtons[i].onExit.AddListener(OnExitAction);
                }
            }
        }

        /// <summary>
        /// ボタンにメソッドをイベント登録
        /// ボタンを押したとき
        /// </summary>
        /// <param name="action"></param>
        public void SetButtonDownEvent(UnityEngine.Events.UnityAction action)
        {
            for (int i = 0; i < multiToggleButtons.Length; i++)
            {
                // Also attached to onUp, so it runs after Toggle_ValueChanged has already switched
                // the visible button.
                multiToggleButtons[i].onUp.AddListener(action);
            }
        }

        /// <summary>
        /// ボタンにメソッドをイベント登録
        /// ボタンにカーソルを合わせたら
        /// </summary>
        /// <param name="action"></param>
        public void SetButtonEnterEvent(UnityEngine.Events.UnityAction action)
        {
            for (int i = 0; i < multiToggleButtons.Length; i++)
            {
                multiToggleButtons[i].onEnter.AddListener(action);
            }
        }

        /// <summary>
        /// ボタンにメソッドをイベント登録
        /// ボタンからカーソルが離れたら
        /// </summary>
        /// <param name="action"></param>
        public void SetButtonExitEvent(UnityEngine.Events.UnityAction action)
        {
            for (int i = 0; i < multiToggleButtons.Length; i++)
            {
                multiToggleButtons[i].onExit.AddListener(action);
            }
        }

        /// <summary>
        /// ボタンにメソッドをイベント登録
        /// ボタンから指定ボタンにカーソルを合わせたら
        /// </summary>
        /// <param name="method"></param>
        /// <param name="buttonObject"></param>
        public void SetOnEnterAddListener(UnityEngine.Events.UnityAction method, ButtonController buttonObject)
        {
            buttonObject.onEnter.AddListener(method);
        }

        /// <summary>
        /// ボタンにメソッドをイベント登録
        /// カーソルが合わさっているボタンを押したとき
        /// </summary>
        /// <param name="method"></param>
        /// <param name="buttonObject"></param>
        public void SetOnDownAddListenr(UnityEngine.Events.UnityAction method, ButtonController buttonObject)
        {
            // Unlike SetButtonDownEvent, this uses onDown, so the method fires on press.
            buttonObject.onDown.AddListener(method);
        }

        /// <summary>
        /// ボタンにメソッドをイベント登録
        /// カーソルが合わさっているボタンからカーソルが離れたら
        /// </summary>
        /// <param name="method"></param>
        /// <param name="buttonObject"></param>
        public void SetOnExitAddListenr(UnityEngine.Events.UnityAction method, ButtonController buttonObject)
        {
            buttonObject.onExit.AddListener(method);
            // A second listener clears the EventSystem selection after the given method on exit.
            // Each call adds another one.
            buttonObject.onExit.AddListener(() =>
            {
                EventSystem.current.SetSelectedGameObject(null);
            });
        }

        /// <summary>
        /// ボタンの表示、非表示を切り替え
        /// </summary>
        /// <param name="index"></param>
        /// <param name="isActive"></param>
        public void SetActive(int index, bool isActive)
        {
            // Changes visibility only. currentButtonIndex is not moved, so GetActiveButton can
            // return a hidden button.
            multiToggleButtons[index].gameObject.SetActive(isActive);
        }

        /// <summary>
        /// Off uses the recorded normal sprite, On the recorded pressed sprite and Over the
        /// recorded highlighted sprite; any other state leaves the sprite null. The chosen sprite
        /// is also written into a new SpriteState's pressed and highlighted slots, so pressing or
        /// hovering no longer swaps the image. The other slots stay empty.
        /// </summary>
        public void SetReflectionSprite(int index, UIImageState state)
        {
            Sprite sprite = null;
            SpriteState ss = new SpriteState();
            switch (state)
            {
                case UIImageState.Off:
                    sprite = originalSprites[index];
                    break;
                case UIImageState.On:
                    sprite = originalSpriteStates[index].pressedSprite;
                    break;
                case UIImageState.Over:
                    sprite = sprite = originalSpriteStates[index].highlightedSprite;
                    break;
            }
            multiToggleButtons[index].ButtonComponent.image.sprite = sprite;
            ss.pressedSprite = sprite;
            ss.highlightedSprite = sprite;
            ss.highlightedSprite = sprite;
            multiToggleButtons[index].ButtonComponent.spriteState = ss;
        }

        public void SetIsChange(bool value)
        {
            isChange = value;
        }
    }
}
