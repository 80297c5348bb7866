// Stand-in for UnityEngine.UI: graphics that keep their sprite, colour and text, and the
// selectables (Button, Toggle and ToggleGroup, Slider, Scrollbar, ScrollRect, Dropdown) with
// their events, driven by the EventSystems pointer interfaces. Layout components keep their
// settings; nothing is drawn.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        private Color colorValue = Color.white;
        private float crossFadeAlpha = 1f;

        public virtual Color color { get { return colorValue; } set { colorValue = value; } }
        public virtual Material material { get; set; }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return (RectTransform)transform; } }

        public virtual void SetNativeSize() { }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            // Unity fades the canvas renderer's alpha and honours ignoreTimeScale; this stub
            // tweens a private value that nothing reads, and ignores ignoreTimeScale.
            DG.Tweening.TweenSettingsExtensions.SetTarget(DG.Tweening.DOTween.To(() => crossFadeAlpha, x => crossFadeAlpha = x, alpha, duration), this);
        }
    }

    public class Image : Graphic
    {
        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get; set; }

        public override void SetNativeSize()
        {
            // Unity sizes from overrideSprite when one is set and divides by the sprite's pixels
            // per unit; here only sprite is used, at one pixel per unit.
            if (sprite != null) rectTransform.sizeDelta = new Vector2(sprite.rect.width, sprite.rect.height);
        }
    }

    public class RawImage : Graphic
    {
        public Texture texture { get; set; }
        public Rect uvRect { get; set; } = new Rect(0, 0, 1, 1);

        public override void SetNativeSize()
        {
            // Unity also multiplies the texture size by the width and height of uvRect; this stub
            // does not.
            if (texture != null) rectTransform.sizeDelta = new Vector2(texture.width, texture.height);
        }
    }

    public class Text : Graphic
    {
        private string value = string.Empty;

        public virtual string text { get { return value; } set { this.value = value ?? string.Empty; } }
    }

    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor { get; set; }
        public Color highlightedColor { get; set; }
        public Color pressedColor { get; set; }
        public Color disabledColor { get; set; }

        public static ColorBlock defaultColorBlock
        {
            get
            {
                return new ColorBlock
                {
                    normalColor = Color.white,
                    highlightedColor = new Color(0.96f, 0.96f, 0.96f),
                    pressedColor = new Color(0.78f, 0.78f, 0.78f),
                    disabledColor = new Color(0.78f, 0.78f, 0.78f, 0.5f)
                };
            }
        }
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler,
        ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        private bool interactableValue = true;
        private bool hovered;
        private bool pressed;
        private Graphic target;

        public bool interactable
        {
            get { return interactableValue; }
            set { interactableValue = value; DoStateTransition(); }
        }

        public Transition transition { get; set; } = Transition.ColorTint;
        public ColorBlock colors { get; set; } = ColorBlock.defaultColorBlock;
        public SpriteState spriteState { get; set; }
        /// <summary>The object's graphic; on a placeholder without one, an Image, as a prefab's selectable has.</summary>
        public Graphic targetGraphic
        {
            get { return target ? target : (target = GetComponent<Graphic>() ?? (gameObject.placeholder ? GetComponent<Image>() : null)); }
            set { target = value; }
        }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual bool IsInteractable()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup g in t.GetComponents<CanvasGroup>())
                {
                    if (!g.interactable) return false;
                    if (g.ignoreParentGroups) return interactableValue;
                }
            }
            return interactableValue;
        }

        /// <summary>
        /// A press selects a selectable whose navigation is on (in Unity, not None), as this
        /// program's prefabs leave it; a toggle narrows it.
        /// </summary>
        internal virtual bool navigable { get { return true; } }

        public virtual void Select() { EventSystem.current.SetSelectedGameObject(gameObject); }

        /// <summary>With sprite swap, the target image shows the sprite of the state it is in.</summary>
        private void DoStateTransition()
        {
            // Only sprite swap is acted on: with ColorTint, the default, Unity tints the target
            // graphic from colors, and here nothing changes.
            if (transition != Transition.SpriteSwap || !(targetGraphic is Image img)) return;
            SpriteState s = spriteState;
            if (!IsInteractable()) img.overrideSprite = s.disabledSprite;
            else if (pressed) img.overrideSprite = s.pressedSprite;
            else if (hovered) img.overrideSprite = s.highlightedSprite;
            else img.overrideSprite = null;
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable() && navigable) Select();
            // Unity ignores presses of buttons other than the left, in down and up alike; here any
            // button sets and clears the pressed state.
            pressed = true;
            DoStateTransition();
        }

        public virtual void OnPointerUp(PointerEventData eventData) { pressed = false; DoStateTransition(); }
        public virtual void OnPointerEnter(PointerEventData eventData) { hovered = true; DoStateTransition(); }
        public virtual void OnPointerExit(PointerEventData eventData) { hovered = false; DoStateTransition(); }
        /// <summary>
        /// Unity's OnSelect and OnDeselect update the selection state and transition; these do
        /// nothing.
        /// </summary>
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        private ButtonClickedEvent clicked = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return clicked; } set { clicked = value; } }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsActive() && IsInteractable()) clicked.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        private bool on;
        private ToggleGroup toggleGroup;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public Graphic graphic { get; set; }

        internal override void FillPlaceholder() { if (graphic == null) graphic = transform.Find("graphic").gameObject.GetComponent<Image>(); }

        public ToggleGroup group
        {
            get { return toggleGroup; }
            set
            {
                if (toggleGroup != null) toggleGroup.UnregisterToggle(this);
                toggleGroup = value;
                if (toggleGroup != null)
                {
                    toggleGroup.RegisterToggle(this);
                    // Unity registers and notifies the group only while the toggle is active; this
                    // stub does so whatever its state.
                    if (on) toggleGroup.NotifyToggleOn(this);
                }
            }
        }

        public bool isOn { get { return on; } set { Set(value, true); } }

        /// <summary>
        /// Only a toggle in a group has navigation: the program turns a toggle on when it is
        /// selected, so a lone toggle that a press selected would be turned back off by the click.
        /// </summary>
        internal override bool navigable { get { return toggleGroup != null; } }

        public void SetIsOnWithoutNotify(bool value) { Set(value, false); }

        private void Set(bool value, bool notify)
        {
            if (on == value) return;
            on = value;
            if (toggleGroup != null && isActiveAndEnabled)
            {
                if (on) toggleGroup.NotifyToggleOn(this, notify);
                else if (!toggleGroup.allowSwitchOff && !toggleGroup.AnyTogglesOn()) on = true;
            }
            // Unity fades over 0.1 seconds with the default Fade transition; here the change is
            // always instant.
            if (graphic != null) graphic.CrossFadeAlpha(on ? 1f : 0f, 0f, true);
            if (notify) onValueChanged.Invoke(on);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left) return;
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        private readonly List<Toggle> toggles = new List<Toggle>();

        public bool allowSwitchOff { get; set; }

        public void RegisterToggle(Toggle toggle) { if (!toggles.Contains(toggle)) toggles.Add(toggle); }
        public void UnregisterToggle(Toggle toggle) { toggles.Remove(toggle); }

        public void NotifyToggleOn(Toggle toggle) { NotifyToggleOn(toggle, true); }

        public void NotifyToggleOn(Toggle toggle, bool sendCallback)
        {
            foreach (Toggle t in toggles.ToArray())
            {
                if (t == toggle) continue;
                // Unity throws when the toggle is not in the group; here it goes on and turns the
                // other toggles off.
                if (sendCallback) t.isOn = false; else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() { return toggles.Any(t => t.isOn); }
        public IEnumerable<Toggle> ActiveToggles() { return toggles.Where(t => t.isOn); }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float> { }

        private float current;
        private float min;
        private float max = 1f;
        private bool whole;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        /// <summary>On a placeholder the range is the one this program's prefabs give a slider whose code sets none (a volume, 0 to 100).</summary>
        internal override void FillPlaceholder() { max = 100f; }
        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public bool wholeNumbers { get { return whole; } set { whole = value; Set(current); } }
        public virtual float value { get { return current; } set { Set(value); } }

        private void Set(float input)
        {
            float v = Mathf.Clamp(input, min, max);
            if (whole) v = Mathf.Round(v);
            if (current == v) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Scrollbar : Selectable
    {
        [Serializable]
        public class ScrollEvent : UnityEvent<float> { }

        private float current;

        public ScrollEvent onValueChanged { get; set; } = new ScrollEvent();
        public int numberOfSteps { get; set; }
        public float value { get { return current; } set { Set(value); } }

        private void Set(float input)
        {
            float v = Mathf.Clamp01(input);
            if (numberOfSteps > 1) v = Mathf.Round(v * (numberOfSteps - 1)) / (numberOfSteps - 1);
            if (current == v) return;
            current = v;
            onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : UIBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        private Vector2 normalized = new Vector2(0, 1);

        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public ScrollRectEvent onValueChanged { get; set; } = new ScrollRectEvent();

        public float verticalNormalizedPosition { get { return normalized.y; } set { SetNormalized(new Vector2(normalized.x, value)); } }

        private void SetNormalized(Vector2 value)
        {
            Vector2 v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
            if (v == normalized) return;
            normalized = v;
            onValueChanged.Invoke(v);
        }
    }

    public class Dropdown : Selectable, IPointerClickHandler
    {
        /// <summary>
        /// A click opens the list in Unity; this stub does nothing.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData) { }
    }

    public class Mask : UIBehaviour { }

    public abstract class HorizontalOrVerticalLayoutGroup : UIBehaviour
    {
        public float spacing { get; set; }
    }

    public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup { }

    public class GridLayoutGroup : UIBehaviour
    {
        public Vector2 cellSize { get; set; } = new Vector2(100, 100);
        public Vector2 spacing { get; set; }
        public int constraintCount { get; set; } = 2;
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }

        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
    }

    public class GraphicRaycaster : UIBehaviour { }
}

namespace UnityEngine
{
}
