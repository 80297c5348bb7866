/*
 * Fades a black Image between transparent and opaque over a set time and reports the end through a
 * callback. Play sets the starting alpha and direction, turns on raycast blocking and enables the
 * component. Update then steps the alpha each frame until it leaves the range between 0 and 1. At
 * that point it disables itself, stops blocking raycasts and invokes the callback.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CaltaDex.UI
{
    public class FadePanel : UIBaseObjectController
    {
        private enum FadeState
        {
            None,
            FadeIn,
            FadeOut,
        }

        private Image fadepanel;
        /// <summary>
        /// Fetches the Image on first use and adds one if the object has none; the setter ignores
        /// any assigned value.
        /// </summary>
        private Image fadePanel
        {
            get
            {
                if (fadepanel == null)
                {
                    fadepanel = GetComponent<Image>();
                }

                if (fadepanel == null)
                {
                    fadepanel = gameObject.AddComponent<Image>();
                }

                return fadepanel;
            }
            set { }
        }

        private FadeState _fadeState = FadeState.None;

        public bool IsFading { get { return (_fadeState != FadeState.None); } }

        [SerializeField]
        private float _duration = 0.0f;
        public float Duration { get { return this._duration; } }

        [SerializeField]
        private bool _ignoreTimeScale = true;

        /// <summary>
        /// Holds one callback: Play assigns it rather than adding to it, so each Play drops the
        /// previous one.
        /// </summary>
        private event global::System.Action _onFinished;

        public float Alpha
        {
            get { return this.fadePanel.color.a; }
            // Setting the alpha also forces the color to black.
            set { this.fadePanel.color = new Color(0f, 0f, 0f, value); }
        }

        /// <summary>
        /// Moves the panel to last sibling on every frame the component is enabled, so it draws
        /// over the other UI under the same parent.
        /// </summary>
        private void Update()
        {
            //一番上に
            transform.SetAsLastSibling();

            if (!this.IsFading) return;

            // The step per frame is delta time / duration. With a 0.5 s duration and 0.016 s
            // frames, alpha moves 0.032 per frame, about 31 frames from end to end.
            var speed = 1f / this._duration;
            // Unscaled time keeps the fade running while Time.timeScale is 0.
            if (_ignoreTimeScale)
            {
                speed *= Time.unscaledDeltaTime;
            }
            else
            {
                speed *= Time.deltaTime;
            }

            // FadeIn raises the alpha toward opaque; FadeOut lowers it toward transparent.
            this.Alpha += speed * ((_fadeState == FadeState.FadeIn) ? 1f : -1f);

            // The fade ends on the first step that reaches or passes 0 or 1; the alpha is not
            // clamped back.
            if (this.Alpha > 0f && this.Alpha < 1f) return;

            this._fadeState = FadeState.None;
            this.enabled = false;

            this.fadePanel.raycastTarget = false;

            if (this._onFinished != null)
            {
                this._onFinished();
            }
        }

        /// <summary>
        /// Gets or adds a CanvasFader on target, enables it and starts it.
        /// </summary>
        public static void Begin(GameObject target, bool isFadeOut, float duration)
        {
            var component = target.GetComponent<CanvasFader>();
            if (component == null)
            {
                component = target.AddComponent<CanvasFader>();
            }
            component.enabled = true;

            component.Play(isFadeOut, duration);
        }

        public void Play(bool isFadeOut, float duration, bool ignoreTimeScale = true, global::System.Action onFinished = null)
        {
            SetActive(true);

            //レイキャストを止める
            this.fadePanel.raycastTarget = true;

            this.enabled = true;

            this._ignoreTimeScale = ignoreTimeScale;

            this._onFinished = onFinished;
            // A fade-out starts opaque (alpha 1) and a fade-in starts transparent (alpha 0).
            this.Alpha = (isFadeOut) ? 1 : 0;
            this._fadeState = (isFadeOut) ? FadeState.FadeOut : FadeState.FadeIn;

            this._duration = duration;
        }

        /// <summary>
        /// Hides the object and halts the fade without invoking the callback.
        /// </summary>
        public void Stop()
        {
            SetActive(false);

            this._fadeState = FadeState.None;
            this.enabled = false;
        }
    }
}
