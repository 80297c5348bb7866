/*
 * Right-click context menu. SetupComponent stretches the first child over the parent rect, brings
 * the menu to the front and skins every child ButtonController. CheckClick then opens the menu on
 * a right mouse press, placing the second child beside the cursor and starting a DOTween sequence
 * that pauses itself near its end. A click on the panel, wired by SetPanelOnClickAddListener,
 * plays the sequence backwards, and its rewind callback hides the menu. Callers attach and clear
 * button actions through the onUp helpers.
 */
using UnityEngine;
using DG.Tweening;
using TweenExtensions = DG.Tweening.TweenExtensions;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    /// <summary>
    /// 汎用コンテキストメニュー
    /// </summary>

    public class ContextMenuController : UIBaseObjectController
    {
        /// <summary>
        /// Size of the array Start allocates, used only when SetupComponent has not already filled
        /// menuButtons.
        /// </summary>
        [SerializeField]
        private int MenuButtonNum = 5;

        private string[] TestMenuTexs = { "メニュー1","メニュー2","メニュー3","メニュー4","メニュー5","メニュー6"};

        private ButtonController[] menuButtons;
        /// <summary>
        /// Seconds per button; the pause point in CheckClick is this value times the button count,
        /// minus 0.02.
        /// </summary>
        private const float menuAlphaTime = 0.05f;
        public ButtonController[] MenuButtons
        {
            get { return menuButtons; }
        }

        private string menuUIName = "menuButton";

        /// <summary>
        /// Set by a panel click and cleared on rewind; while it is set, the pause callback lets the
        /// sequence keep running.
        /// </summary>
        private bool buttonAnimFlag;

        private Sequence mainSequence;

        // Use this for initialization
        protected override void Start()
        {
            if (menuButtons == null)
            {
                menuButtons = new ButtonController[MenuButtonNum];
            }
        }

        /// <summary>
        /// Debug overlay that prints the current mouse position in a label at the top left of the
        /// screen on every GUI pass.
        /// </summary>
        void OnGUI()
        {
            Vector2 mousepos = (Vector2)Input.mousePosition;


            GUI.Label(new Rect(10, 10, 200, 100), "mousepos:(" + mousepos.x.ToString() + "," + mousepos.y.ToString() + ")");

        }

        public override void SetupComponent(string imageUIName)
        {
            base.SetupComponent(imageUIName);
            var child = this.transform.GetChild(0).gameObject;

            // The child takes the size and position of the nearest RectTransform found from this
            // object upward, which can be this object's own.
            var parentSizeDelta = this.gameObject.GetComponentInParent<RectTransform>().sizeDelta;
            child.GetComponent<RectTransform>().sizeDelta = parentSizeDelta;

            // 位置を合わせる
            child.GetComponent<RectTransform>().position = this.gameObject.GetComponentInParent<RectTransform>().position;

            // 深度を最前面に設置してアクティブ管理しないと触れない
            this.gameObject.transform.SetAsLastSibling();

            // Replaces any array Start created with the ButtonControllers actually present under
            // this object, so the button count follows the hierarchy.
            menuButtons = this.gameObject.GetComponentsInChildren<ButtonController>();

            for (int i = 0; i < menuButtons.Length;i++)
            {
                menuButtons[i].SetupComponent(menuUIName);            
            }
        }

        public void SetMenuText(params string[] texts)
        {
            // More texts than buttons leaves every label unchanged; fewer texts update only the
            // first buttons.
            if (texts.Length > menuButtons.Length)
            {
                return;
            }

            for (int i = 0; i < texts.Length; i++)
            {
                menuButtons[i].SetText(texts[i]);
            }
        }

        public void CheckClick()
        {
            if (Input.GetMouseButtonDown(1))
            {
                // アクティブにしておく
                this.gameObject.SetActive(true);

                // 被せるパネルの縦横サイズ
                float sizeX = this.gameObject.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.x;
                float sizeY = this.gameObject.transform.GetChild(1).GetComponent<RectTransform>().sizeDelta.y;

                var result = new Vector3(Input.mousePosition.x, Input.mousePosition.y, Input.mousePosition.z);

                // Shifts the panel right by half its width and down by half its height, which puts
                // its top-left corner at the cursor when its pivot is centred. Example: a 200 by
                // 100 panel and a click at (400, 300) land at (500, 250).
                result.x += sizeX / 2.0f;
                result.y -= sizeY / 2.0f;

                this.gameObject.transform.GetChild(1).transform.position = result;

                // A new sequence is built on each right click, so the callbacks below act on the
                // latest one.
                mainSequence = DOTween.Sequence();

                TweenExtensions.Restart(mainSequence);

                for (int i = 0;i<menuButtons.Length;i++)
                {
                    SetFadeInMenu(menuButtons[i], mainSequence);
                }

                mainSequence.OnStart(() =>
                {
                    Debug.Log("Start!");
                });
                mainSequence.OnUpdate(() =>
                {
                    Debug.Log("Update!");
                });
                // With five buttons the callback sits at 0.05 × 5 − 0.02 = 0.23 seconds. Unless a
                // panel click has set buttonAnimFlag, the sequence pauses there and the menu stays
                // open.
                mainSequence.InsertCallback(menuAlphaTime * menuButtons.Length - 0.02f, () =>
                {
                    if (!buttonAnimFlag)
                    {
                        TweenExtensions.Pause(mainSequence);
                        Debug.Log("Pause!");
                    }
                });
                mainSequence.OnRewind(() =>
                {
                    Debug.Log("Rewind!");
                    buttonAnimFlag = false;
                    // フェードアウト終わり鳥を非アクティブに戻しておく
                    this.gameObject.SetActive(false);
                });
                mainSequence.OnComplete(() =>
                {
                    Debug.Log("Complete!");
                });
            }
        }

        public void SetFadeInMenu(ButtonController buttonObject, Sequence sequence)
        {
        }

        public void SetPanelOnClickAddListener()
        {
            var eventTrigger = this.gameObject.GetComponentInChildren<EventTrigger>();
            var triggerEntry = new EventTrigger.Entry();
            triggerEntry.eventID = EventTriggerType.PointerClick;       // クリックされた場合に対応するイベントなのでPointerClickを指定
            triggerEntry.callback.AddListener(ClickPanel);   // 呼び出したいメソッドを追加
            eventTrigger.triggers.Add(triggerEntry);
        }

        private void ClickPanel(BaseEventData eventData)
        {
            buttonAnimFlag = true;
            Debug.Log("PanelClicked!");
            // Playing backwards reaches the rewind callback, which clears the flag and deactivates
            // the menu.
            TweenExtensions.PlayBackwards(mainSequence);
        }

        public void SetOnDownAddListener(UnityAction method, ButtonController buttonObject)
        {
            // Attaches the action to the button's release (onUp) event; ClearOnDownEventMenu
            // removes these listeners.
            buttonObject.onUp.AddListener(method);
        }

        public void ClearOnDownEventMenu()
        {
            for (int i = 0; i < menuButtons.Length; i++)
            {
                menuButtons[i].onUp.RemoveAllListeners();
            }
        }

    }
}
