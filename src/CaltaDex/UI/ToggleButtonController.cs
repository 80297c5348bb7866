/*
 * Wraps a Unity Toggle as a UI controller. SetupComponent gives the toggle sprites derived from
 * the base image name, sizes the object and its Background and Checkmark children to their
 * sprites, and hides the check image. From then on a value-change listener swaps the toggle's own
 * image for the check image when it turns on, and back when it turns off. Pointer and select
 * events are passed on as public UnityEvents. SetupComponent must run before SetInteractive,
 * IsInterctive or SetToggleGroup, because only it assigns checkImage and registers the listener;
 * SetIsOn fetches the toggle itself.
 */
namespace CaltaDex.UI
{
    using UnityEngine;
    using UnityEngine.EventSystems;
    using UnityEngine.UI;
    using UnityEngine.Events;

    public class ToggleButtonController : UIBaseObjectController ,IPointerDownHandler ,IPointerUpHandler ,IPointerEnterHandler ,IPointerExitHandler ,ISelectHandler ,IEventSystemHandler
    {
        [SerializeField]
        public int IndexValue { get; set; }

        public Toggle ToggleComponent { get { return toggle; } private set { toggle = value; } }

        public Image CheckImage { get { return checkImage; } }

        protected Toggle toggle = null;
        /// <summary>
        /// Set only when the toggle turns on, and read when it turns off to restore that toggle's
        /// images.
        /// </summary>
        protected Toggle currentToggle = null;
        protected Image checkImage = null;

        private Text m_label;
        /// <summary>
        /// Stays true after the first SetupComponent so that later calls do not register
        /// ValueChangeImageSprite again; a second registration would run it twice on every change.
        /// </summary>
        private bool m_listenerAdded = false;

        public UnityEvent onDown = new UnityEvent();
        public UnityEvent onUp = new UnityEvent();
        public UnityEvent onSelect = new UnityEvent();
        public UnityEvent onEnter = new UnityEvent();
        public UnityEvent onExit = new UnityEvent();

        protected override void Start()
        {
        }
        private void Update()
        {
        }

        public override void SetupComponent(string imageUIName)
        {
            base.SetupComponent(imageUIName);
            // With the pivot at the top-left, size changes made by ObjectSizeToSprite grow right
            // and down while the top-left corner stays in place.
            this.gameObject.GetComponent<RectTransform>().pivot = new Vector2(0.0f, 1.0f);

            if (!toggle)
            {
                toggle = GetComponent<Toggle>();
            }
            if (!m_listenerAdded)
            {
                toggle.onValueChanged.AddListener(ValueChangeImageSprite);
                m_listenerAdded = true;
            }

            // Any child Text label is cleared, so the toggle shows only images.
            m_label = GetComponentInChildren<Text>();
            if (m_label)
            {
                m_label.text = string.Empty;
            }

            // The check image is the first Image on the toggle's graphic or its children. It gets
            // the "On" sprite (base name plus "_on"), while SetupUIImage gives the toggle's own
            // image the off, over and pressed sprites.
            checkImage = toggle.graphic.GetComponentInChildren<Image>();
            checkImage.sprite = GetUIImage(UIImageState.On);
            SetupUIImage(toggle);
            // Starts hidden. ValueChangeImageSprite shows it only when the value changes to on.
            checkImage.enabled = false;

            // The object is sized to the check sprite only when one was found for the "_on" name.
            if (checkImage.sprite != null)
            {
                SystemUtility.GetInstance().ObjectSizeToSprite(this.gameObject, checkImage.sprite);
            }

            Transform bg = this.ToggleComponent.transform.Find("Background");
            if (bg != null)
            {
                SystemUtility.GetInstance().ObjectSizeToSprite(bg.gameObject, bg.GetComponent<Image>().sprite);
            }

            Transform check = this.ToggleComponent.transform.Find("Background/Checkmark");
            if (check != null)
            {
                SystemUtility.GetInstance().ObjectSizeToSprite(check.gameObject, bg.GetComponent<Image>().sprite);
            }
        }

        /// <summary>
        /// When the value is true, it hides the toggle's background image, shows the check image
        /// and remembers this toggle. When it is false, it restores both images through
        /// currentToggle. If the toggle was never on, currentToggle is null and nothing changes.
        /// </summary>
        protected virtual void ValueChangeImageSprite(bool value)
        {
            if (value)
            {
                toggle.image.enabled = false;
                checkImage.enabled = true;
                currentToggle = toggle;
            }
            else
            {
                if (currentToggle)
                {
                    Image currentCheckImage = currentToggle.graphic.GetComponentInChildren<Image>();
                    currentToggle.image.enabled = true;
                    currentCheckImage.enabled = false;
                }
            }
        }

        public override void SetInteractive(bool value)
        {
            toggle.interactable = value;
        }

        public bool IsInterctive()
        {
            return toggle.interactable;
        }

        /// <summary>
        /// Fetches the Toggle if needed, so it can run before SetupComponent. The image swap only
        /// happens once SetupComponent has registered the listener, because Unity raises
        /// onValueChanged only when isOn actually changes.
        /// </summary>
        public void SetIsOn(bool isOn)
        {
            if (!toggle)
            {
                toggle = GetComponent<Toggle>();
            }
            toggle.isOn = isOn;
        }

        public void SetToggleGroup(ToggleGroup group)
        {
            toggle.group = group;
        }

        /// <summary>
        /// UnityEngine.EventSystems.IPointerDownHandler.OnPointerDown
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerDown(PointerEventData eventData)
        {
            // Only the left button raises onDown; middle and right presses are ignored.
            // OnPointerUp follows the same rule.
            switch (eventData.button)
            {
                case PointerEventData.InputButton.Left:
                    onDown.Invoke();
                    break;
                case PointerEventData.InputButton.Middle:
                    break;
                case PointerEventData.InputButton.Right:
                    break;
            }
        }

        /// <summary>
        /// UnityEngine.EventSystems.IPointerUpHandler.OnPointerUp
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerUp(PointerEventData eventData)
        {
            switch (eventData.button)
            {
                case PointerEventData.InputButton.Left:
                    onUp.Invoke();
                    break;
                case PointerEventData.InputButton.Middle:
                    break;
                case PointerEventData.InputButton.Right:
                    break;
            }
        }
        /// <summary>
        /// UnityEngine.EventSystems.IPointerEnterHandler.OnPointerEnter
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerEnter(PointerEventData eventData)
        {
            // Enter and exit fire for any pointer, whatever the button.
            onEnter.Invoke();
        }

        /// <summary>
        /// UnityEngine.EventSystems.IPointerExitHandler.OnPointerExit
        /// </summary>
        /// <param name="eventData"></param>
        public void OnPointerExit(PointerEventData eventData)
        {
            onExit.Invoke();
        }

        /// <summary>
        /// UnityEngine.EventSystems.ISelectHandler.OnSelect
        /// </summary>
        /// <param name="eventData"></param>
        public void OnSelect(BaseEventData eventData)
        {
            // Forwards the select so the Toggle still gets its normal selected state, then forces
            // it on. Selecting through keyboard or pad navigation therefore checks the toggle, and
            // in a ToggleGroup this turns the other toggles off.
            ToggleComponent.OnSelect(eventData);
            ToggleComponent.isOn = true;

            onSelect.Invoke();
        }
    }
}
