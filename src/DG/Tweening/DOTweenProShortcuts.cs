/*
 * Adds DOSpiral extension methods to Transform and Rigidbody. Each one normalizes speed and axis,
 * builds a DOTween tweener driven by SpiralPlugin, copies the remaining arguments into its plugin
 * options and returns it for chaining. The Transform variant moves localPosition, while the
 * Rigidbody variant reads world position and writes through MovePosition.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using DG.Tweening.Plugins;

namespace DG.Tweening
{
    /// <summary>
    /// DOTweenProの拡張機能を定義するクラス
    /// DOTweenProの拡張機能：Spiral
    /// </summary>
    public static class DOTweenProShortcuts
    {
        #region Spiral

        static DOTweenProShortcuts()
        {
            var plugin = new SpiralPlugin(); // Force IL2CPP compiler to generate all generics (not visible to user)
        }

        public static Tweener DOSpiral(this Transform target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.ExpandThenShrink, float speed = 1, float frequency = 10, float depth = 0, bool snapping = false)
        {
            // A speed equal or approximately equal to zero is replaced by 1.
            if (Mathf.Approximately(speed, 0)) speed = 1;
            // A null or zero axis falls back to Vector3.forward; the axis becomes the end value
            // passed to DOTween.To.
            if (!axis.HasValue || axis.HasValue && axis.Value == Vector3.zero) axis = Vector3.forward;
            // SetTarget registers the transform as the tween's target.
            var tween = DOTween.To(SpiralPlugin.Get(), () => target.localPosition, x => target.localPosition = x, axis.Value, duration).SetTarget(target);
            tween.plugOptions.mode = mode;
            tween.plugOptions.speed = speed;
            tween.plugOptions.frequency = frequency;
            tween.plugOptions.depth = depth;
            tween.plugOptions.snapping = snapping;
            return tween;
        }

        public static Tweener DOSpiral(this Rigidbody target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.ExpandThenShrink, float speed = 1, float frequency = 10, float depth = 0, bool snapping = false)
        {
            if (Mathf.Approximately(speed, 0)) speed = 1;
            if (!axis.HasValue || axis.HasValue && axis.Value == Vector3.zero) axis = Vector3.forward;
            // Uses world position and MovePosition rather than localPosition; SetTarget is called
            // separately because its return value is not needed.
            var tween = DOTween.To(SpiralPlugin.Get(), () => target.position, target.MovePosition, axis.Value, duration);
            tween.SetTarget(target);
            tween.plugOptions.mode = mode;
            tween.plugOptions.speed = speed;
            tween.plugOptions.frequency = frequency;
            tween.plugOptions.depth = depth;
            tween.plugOptions.snapping = snapping;
            return tween;
        }

        #endregion
    }
}
