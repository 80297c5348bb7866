using DG.Tweening;
using UnityEngine;

namespace CaltaDex.UI
{
    /// <summary>
    /// Fades a whole object through its CanvasGroup, which it adds when the object has none.
    /// FadePanel.Begin puts it on the target; like FadePanel.Play, a fade-out goes from 1 to 0 and
    /// a fade-in from 0 to 1.
    /// </summary>
    public class CanvasFader : MonoBehaviour
    {
        /// <summary>
        /// 対象のキャンバスグループ
        /// </summary>
        private CanvasGroup canvasGroup;

        /// <summary>
        /// 実行中のフェード
        /// </summary>
        private Tween fadeTween;

        /// <summary>
        /// フェード開始
        /// </summary>
        /// <param name="isFadeOut">trueで消える、falseで現れる</param>
        /// <param name="duration">時間(秒)</param>
        public void Play(bool isFadeOut, float duration)
        {
            if (canvasGroup == null)
            {
                canvasGroup = GetComponent<CanvasGroup>();
            }
            if (canvasGroup == null)
            {
                canvasGroup = gameObject.AddComponent<CanvasGroup>();
            }

            // A fade already running stops where it is, so only one tween writes the alpha.
            if (fadeTween != null && fadeTween.IsActive())
            {
                fadeTween.Kill();
            }

            if (isFadeOut)
            {
                canvasGroup.alpha = 1.0f;
                fadeTween = DoTweenOperator.Instance.FadeOut(canvasGroup, duration);
            }
            else
            {
                canvasGroup.alpha = 0.0f;
                fadeTween = DoTweenOperator.Instance.FadeIn(canvasGroup, duration);
            }
        }
    }
}
