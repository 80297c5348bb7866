/*
 * Wraps a Unity Button as a UI element. SetupComponent runs the base setup, finds the Button and
 * its child TextMeshProUGUI (clearing that text), hands the Button to SetupUIImage, and passes the
 * Off-state sprite from GetUIImage to ObjectSizeToSprite. Pointer and select callbacks from the
 * EventSystem are forwarded to the public UnityEvents, and down and up are forwarded only for the
 * left mouse button. The position and interactivity overrides act on the Button's own
 * RectTransform and Image, and they fetch the Button from this GameObject when the serialized
 * field is empty.
 */
using CaltaDex.System;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    /// <summary>
    /// ボタンを制御するクラス
    /// </summary>
    public class ButtonController : UIBaseObjectController, IPointerDownHandler, IPointerEnterHandler, IPointerExitHandler, IPointerUpHandler, ISelectHandler
    {
        /// <summary>
        /// Can be assigned in the Inspector. When it is left empty, SetupComponent and both
        /// SetPosition overloads fill it from the Button on this GameObject.
        /// </summary>
        [SerializeField]
        protected Button button;

        /// <summary> ボタンに表示するTMPテキスト </summary>
        protected TextMeshProUGUI buttonText;

        /// <summary> クリックしたとき呼び出すメソッドリスト </summary>
        public UnityEngine.Events.UnityEvent onDown = new UnityEngine.Events.UnityEvent();

        /// <summary> ポインタがオブジェクトに入ったとき呼び出すメソッドリスト </summary>
        public UnityEngine.Events.UnityEvent onEnter = new UnityEngine.Events.UnityEvent();

        /// <summary> ポインタがオブジェクトから離れたときに呼び出すメソッドリスト </summary>
        public UnityEngine.Events.UnityEvent onExit = new UnityEngine.Events.UnityEvent();

        /// <summary> マウスのボタンを離したときに呼び出すメソッドリスト </summary>
        public UnityEngine.Events.UnityEvent onUp = new UnityEngine.Events.UnityEvent();

        /// <summary> 選択肢が選ばれたときに呼び出すメソッドリスト </summary>
        public UnityEngine.Events.UnityEvent onSelect = new UnityEngine.Events.UnityEvent();

        /// <summary> ボタンコンポーネントのプロパティ </summary>
        public Button ButtonComponent
        {
            get { return button; }
            private set { button = value; }
        }

        /// <summary> TMP_テキストのプロパティ </summary>
        public TextMeshProUGUI ButtonText
        {
            get { return buttonText; }
            private set { buttonText = value; }
        }

        /// <summary>
        /// コンポーネントのセットアップ
        /// </summary>
        public override void SetupComponent(string imageUIName)
        {
            base.SetupComponent(imageUIName);
            if (!button)
            {
                button = this.GetComponent<Button>();
            }
            // The label is captured and blanked only when the Button has a child TextMeshProUGUI.
            // Otherwise buttonText stays unset, and SetText would then throw.
            if (button.GetComponentInChildren<TextMeshProUGUI>())
            {
                buttonText = button.GetComponentInChildren<TextMeshProUGUI>();
                if (buttonText)
                {
                    buttonText.text = string.Empty;
                }
            }
            SetupUIImage(button);
            // The size step runs only when GetUIImage returns an Off-state sprite. With no sprite,
            // the object keeps its current size.
            Sprite sprite = GetUIImage(UIImageState.Off);
            if (sprite != null)
            {
                SystemUtility.GetInstance().ObjectSizeToSprite(ButtonComponent.gameObject, sprite);
            }
        }

        /// <summary>
        /// 位置の設定
        /// </summary>
        /// <param name="pos"></param>
        public override void SetPosition(Vector3 pos)
        {
            // The base call runs first. The same position is then written to the Button's
            // RectTransform, which may sit on another object than this controller.
            base.SetPosition(pos);
            if (button == null)
            {
                button = GetComponent<Button>();
            }
            button.GetComponent<RectTransform>().anchoredPosition3D = pos;
        }

        public override void SetPosition(double _x, double _y)
        {
            base.SetPosition(_x, _y);
            if (button == null)
            {
                button = this.GetComponent<Button>();
            }
            // z is always 0 here because the two-argument Vector3 constructor is used. For
            // example, (120.5, -40) becomes (120.5f, -40f, 0).
            button.GetComponent<RectTransform>().anchoredPosition3D = new Vector3((float)_x, (float)_y);
        }

        /// <summary>
        /// テキスト文章を設定
        /// </summary>
        /// <param name="viewText"></param>
        public void SetText(string viewText)
        {
            // Needs SetupComponent to have found a child text first, since buttonText is null
            // until then.
            buttonText.text = viewText;
        }

        public void SetActive(bool flag)
        {
            this.gameObject.SetActive(flag);
        }

        /// <summary>
        /// 画像サイズ調整
        /// </summary>
        /// <param name="enalargementValue"></param>
        public void AdjustmentSizeImage(float enalargementValue)
        {
            // The size is the sprite's bounds multiplied by the factor. A sprite 2 by 1 units
            // scaled by 100 gives a sizeDelta of 200 by 100. The Button's Image must hold a
            // sprite.
            float posX = ButtonComponent.image.sprite.bounds.size.x * enalargementValue;
            float posY = ButtonComponent.image.sprite.bounds.size.y * enalargementValue;
            RectTransform rectTrans = this.gameObject.GetComponent<RectTransform>();
            rectTrans.sizeDelta = new Vector2(posX, posY);
        }

        /// <summary>
        /// タッチしたら呼ばれる
        /// </summary>
        /// <param name="eventData"></param>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Right and middle clicks are ignored, so onDown listeners see only left-button
            // presses. OnPointerUp uses the same filter.
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                onDown.Invoke();
            }
        }

        /// <summary>
        /// ポインタがオブジェクトに入った場合に呼ばれる
        /// </summary>
        /// <param name="eventData"></param>
        public virtual void OnPointerEnter(PointerEventData eventData)
        {
            // Unlike down and up, enter, exit and select carry no button filter and always invoke
            // their event.
            onEnter.Invoke();
        }

        /// <summary>
        /// タッチした指が離れたら呼ばれる
        /// </summary>
        /// <param name="eventData"></param>
        public virtual void OnPointerUp(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left)
            {
                onUp.Invoke();
            }
        }

        /// <summary>
        /// 選択肢が選ばれたら呼ばれる
        /// </summary>
        /// <param name="eventData"></param>
        public virtual void OnSelect(BaseEventData eventData)
        {
            onSelect.Invoke();
        }

        /// <summary>
        /// ポインタがオブジェクトから離れた場合に呼ばれる
        /// </summary>
        /// <param name="eventData"></param>
        public virtual void OnPointerExit(PointerEventData eventData)
        {
            onExit.Invoke();
        }

        /// <summary>
        /// Turning raycastTarget off together with interactable stops the Image on this GameObject
        /// from catching raycasts for pointer events.
        /// </summary>
        public override void SetInteractive(bool flag)
        {
            ButtonComponent.interactable = flag;
            if (flag)
            {
                GetComponent<Image>().raycastTarget = true;
            }
            else
            {
                GetComponent<Image>().raycastTarget = false;
            }
        }

        public struct PathData
        {
            public string path;
            public string pathDown;
            public string pathOver;
            public string pathEnabel;
        }
    }
}
