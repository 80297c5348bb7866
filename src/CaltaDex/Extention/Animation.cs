namespace CaltaDex.Extention
{
    using global::System.Collections;
    using UnityEngine;

    public class AnimationManager : SingletonMonoBehaviour<AnimationManager>
    {
    }

    /// <summary>
    /// One alpha fade on a CanvasGroup, run as a coroutine on the AnimationManager singleton.
    /// </summary>
    public class AnimUnit
    {
        public CanvasGroup CanvasGroup { get; set; }

        public CompleteCallback OnCompleteCallback { get; set; }

        public IEnumerator FadeCoroutine(float to, float duration)
        {
            // Linear speed per second. For example, fading from 0 to 1 over 0.5 s gives a speed of
            // 2. A duration of 0 divides by zero, but the loop is then skipped and the alpha is
            // set straight to the target.
            // Waits one frame so a callback chained with OnComplete is set before the fade can end.
            yield return null;
            float speed = (to - this.CanvasGroup.alpha) / duration;
            while((duration -= Time.deltaTime) > 0f)
            {
                this.CanvasGroup.alpha += speed * Time.deltaTime;
                yield return null;
            }
            // Sets the exact target at the end to remove the rounding drift left by the per-frame
            // steps.
            this.CanvasGroup.alpha = to;
            if(this.OnCompleteCallback != null)
            {
                this.OnCompleteCallback();
            }
        }

        /// <summary>
        /// Set this straight after AnimFade; the callback is read only when the fade ends.
        /// </summary>
        public AnimUnit OnComplete(CompleteCallback callback)
        {
            this.OnCompleteCallback = callback;
            return this;
        }

        public delegate void CompleteCallback();
    }

    public static class CanvasGroupExtention
    {
        public static AnimUnit AnimFade(this CanvasGroup canvas_group, float to, float duration)
        {
            AnimUnit animUnit = new AnimUnit();
            animUnit.CanvasGroup = canvas_group;
            SingletonMonoBehaviour<AnimationManager>.Instance.StartCoroutine(animUnit.FadeCoroutine(to, duration));
            return animUnit;
        }
    }
}
