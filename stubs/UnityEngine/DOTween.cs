// Stand-in for DOTween (DG.Tweening) and the Spiral plugin of DOTween Pro: tweens and sequences
// that interpolate over the frame loop's time with their ease, loops and delays, fire their
// callbacks, and can be killed, completed, paused and restarted.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    /// <summary>A tween of a value from its start (read when the tween starts) to its end.</summary>
    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public T1 startValue;
        public T2 endValue;
        public TPlugOptions plugOptions;
        public DOGetter<T1> getter;
        public DOSetter<T1> setter;
        internal ABSTweenPlugin<T1, T2, TPlugOptions> tweenPlugin;
        private bool captured;

        internal override void Capture()
        {
            if (captured) return;
            captured = true;
            startValue = getter();
        }

        internal override void ApplyAt(float eased, float elapsed)
        {
            setter(tweenPlugin.Evaluate(ref plugOptions, this, startValue, endValue, eased, elapsed));
        }

        internal override void Reset() { captured = false; }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct NoOptions { }
    public struct FloatOptions { public bool snapping; }
    public struct VectorOptions { public bool snapping; public AxisConstraint axisConstraint; }
    public struct ColorOptions { public bool alphaOnly; }
}

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        internal abstract T1 Evaluate(ref TPlugOptions options, Tween t, T1 start, T2 end, float eased, float elapsed);
    }

    internal sealed class FloatPlugin : ABSTweenPlugin<float, float, FloatOptions>
    {
        internal override float Evaluate(ref FloatOptions o, Tween t, float s, float e, float eased, float elapsed)
        {
            float v = s + (e - s) * eased;
            return o.snapping ? Mathf.Round(v) : v;
        }
    }

    internal sealed class Vector3Plugin : ABSTweenPlugin<Vector3, Vector3, VectorOptions>
    {
        internal override Vector3 Evaluate(ref VectorOptions o, Tween t, Vector3 s, Vector3 e, float eased, float elapsed)
        {
            Vector3 v = Vector3.LerpUnclamped(s, e, eased);
            if (o.axisConstraint == AxisConstraint.X) { v.y = s.y; v.z = s.z; }
            if (o.axisConstraint == AxisConstraint.Y) { v.x = s.x; v.z = s.z; }
            if (o.axisConstraint == AxisConstraint.Z) { v.x = s.x; v.y = s.y; }
            return o.snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
    }

    internal sealed class ColorPlugin : ABSTweenPlugin<Color, Color, ColorOptions>
    {
        internal override Color Evaluate(ref ColorOptions o, Tween t, Color s, Color e, float eased, float elapsed)
        {
            Color v = new Color(s.r + (e.r - s.r) * eased, s.g + (e.g - s.g) * eased, s.b + (e.b - s.b) * eased, s.a + (e.a - s.a) * eased);
            if (o.alphaOnly) { v.r = s.r; v.g = s.g; v.b = s.b; }
            return v;
        }    }

    /// <summary>A Transform shake: random offsets that die out over the tween's time.</summary>
    internal sealed class ShakePlugin : ABSTweenPlugin<Vector3, Vector3, NoOptions>
    {
        private readonly Vector3 strength;
        private readonly int vibrato;
        private readonly bool fadeOut;

        internal ShakePlugin(Vector3 strength, int vibrato, bool fadeOut) { this.strength = strength; this.vibrato = vibrato; this.fadeOut = fadeOut; }

        internal override Vector3 Evaluate(ref NoOptions o, Tween t, Vector3 s, Vector3 e, float eased, float elapsed)
        {
            if (eased >= 1f) return s;
            float step = Mathf.Floor(eased * Mathf.Max(1, vibrato * t.duration));
            System.Random r = new System.Random((int)step * 7919 + t.GetHashCode());
            float k = fadeOut ? 1f - eased : 1f;
            Vector3 off = new Vector3(((float)r.NextDouble() * 2 - 1) * strength.x, ((float)r.NextDouble() * 2 - 1) * strength.y, ((float)r.NextDouble() * 2 - 1) * strength.z);
            return s + off * k;
        }
    }
}

namespace DG.Tweening.Plugins
{
    using DG.Tweening.Plugins.Core;

    public struct SpiralOptions
    {
        public float depth;
        public float frequency;
        public float speed;
        public SpiralMode mode;
        public bool snapping;
    }

    /// <summary>
    /// Moves a point round the axis it is given as end value: the radius grows with the time
    /// (and shrinks again in ExpandThenShrink), it turns frequency times a second at the speed,
    /// and moves along the axis by depth.
    /// </summary>
    public class SpiralPlugin : ABSTweenPlugin<Vector3, Vector3, SpiralOptions>
    {
        private static SpiralPlugin instance;

        public static SpiralPlugin Get() { return instance ?? (instance = new SpiralPlugin()); }

        internal override Vector3 Evaluate(ref SpiralOptions o, Tween t, Vector3 start, Vector3 axis, float eased, float elapsed)
        {
            Vector3 n = axis.normalized;
            Vector3 u = Vector3.Cross(n, Mathf.Abs(n.y) < 0.99f ? Vector3.up : Vector3.right).normalized;
            Vector3 w = Vector3.Cross(n, u);
            float radius = o.mode == SpiralMode.Expand ? eased : (eased < 0.5f ? eased * 2f : (1f - eased) * 2f);
            radius *= o.speed;
            float angle = elapsed * o.frequency * o.speed;
            Vector3 v = start + (u * Mathf.Cos(angle) + w * Mathf.Sin(angle)) * radius + n * (o.depth * eased);
            return o.snapping ? new Vector3(Mathf.Round(v.x), Mathf.Round(v.y), Mathf.Round(v.z)) : v;
        }
    }
}

namespace DG.Tweening
{
    using DG.Tweening.Plugins.Core;

    public enum Ease
    {
        Unset, Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic,
        InQuart, OutQuart, InOutQuart, InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc,
        InOutCirc, InElastic, OutElastic, InOutElastic, InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce,
        Flash, InFlash, OutFlash, InOutFlash, INTERNAL_Zero, INTERNAL_Custom
    }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }
    public enum UpdateType { Normal, Late, Fixed, Manual }
    public enum AxisConstraint { None = 0, X = 2, Y = 4, Z = 8, W = 16 }
    public enum SpiralMode { Expand, ExpandThenShrink }

    public delegate void TweenCallback();

    public interface IDOTweenInit { }

    public abstract class Tween
    {
        public object target;
        public bool isBackwards;
        public TweenCallback onComplete;
        public TweenCallback onUpdate;
        public TweenCallback onStart;
        public TweenCallback onStepComplete;
        public TweenCallback onRewind;

        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal Ease easeType = Ease.OutQuad;
        internal float easeOvershoot = 1.70158f;
        internal bool autoKill = true;
        internal bool independentUpdate;
        internal bool active = true;
        internal bool playing = true;
        internal bool complete;
        internal bool started;
        internal bool inSequence;
        internal float elapsedDelay;
        internal float position;
        internal int completedLoops;
        internal GameObject link;

        internal virtual void Capture() { }
        internal virtual void Reset() { }
        internal abstract void ApplyAt(float eased, float elapsed);

        internal float FullDuration { get { return loops < 0 ? float.PositiveInfinity : duration * loops; } }

        /// <summary>Puts the tween at a time from its start (delay left out) and applies it.</summary>
        internal void Goto(float time, bool fire)
        {
            if (!started)
            {
                started = true;
                Capture();
                if (fire) Fire(onStart);
            }
            float full = FullDuration;
            time = Mathf.Clamp(time, 0f, full);
            int loop = duration > 0 ? (int)Mathf.Min(Mathf.Floor(time / duration), loops < 0 ? int.MaxValue : loops - 1) : Math.Max(0, loops - 1);
            float inLoop = duration > 0 ? time - loop * duration : 1f;
            bool finished = time >= full;
            if (finished) inLoop = duration;
            float fraction = duration > 0 ? Mathf.Clamp01(inLoop / duration) : 1f;
            float eased = EaseManager.Evaluate(this, fraction);
            ApplyAt(eased, inLoop);
            position = time;
            while (completedLoops < loop)
            {
                completedLoops++;
                if (fire) Fire(onStepComplete);
            }
            if (fire) Fire(onUpdate);
            if (finished && !complete)
            {
                complete = true;
                if (fire) { Fire(onStepComplete); Fire(onComplete); }
            }
        }

        /// <summary>As DOTween's safe mode: an exception in a callback is logged and the tween goes on.</summary>
        private static void Fire(TweenCallback callback)
        {
            try { callback?.Invoke(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        /// <summary>Advances by a frame's time: the delay first, then the tween.</summary>
        internal void Tick(float dt)
        {
            if (!active || !playing || complete) return;
            if (elapsedDelay < delay)
            {
                elapsedDelay += dt;
                if (elapsedDelay < delay) return;
                dt = elapsedDelay - delay;
            }
            float target = isBackwards ? position - dt : position + dt;
            if (isBackwards)
            {
                target = Mathf.Max(0f, target);
                Goto(target, true);
                if (target <= 0f) { playing = false; onRewind?.Invoke(); }
                return;
            }
            Goto(target, true);
            if (complete && autoKill && !inSequence) DOTween.KillTween(this, false);
        }
    }

    public class Tweener : Tween
    {
        internal override void ApplyAt(float eased, float elapsed) { }
    }

    public sealed class Sequence : Tween
    {
        private sealed class Item
        {
            public float at;
            public Tween tween;
            public TweenCallback callback;
            public bool fired;
        }

        private readonly List<Item> items = new List<Item>();
        private float lastTime = -1f;

        public Sequence() { easeType = Ease.Linear; }

        private void Add(float at, Tween t)
        {
            DOTween.Detach(t);
            t.inSequence = true;
            items.Add(new Item { at = at, tween = t });
            duration = Mathf.Max(duration, at + t.delay + t.FullDuration);
        }

        private float lastAppendStart;

        internal Sequence Append(Tween t) { lastAppendStart = duration; Add(duration, t); return this; }
        internal Sequence Join(Tween t) { Add(lastAppendStart, t); return this; }
        internal Sequence Insert(float at, Tween t) { lastAppendStart = at; Add(at, t); return this; }

        internal Sequence AppendInterval(float interval) { lastAppendStart = duration; duration += interval; return this; }

        internal Sequence InsertCallback(float at, TweenCallback callback)
        {
            items.Add(new Item { at = at, callback = callback });
            duration = Mathf.Max(duration, at);
            return this;
        }

        internal Sequence AppendCallback(TweenCallback callback) { return InsertCallback(duration, callback); }

        internal override void ApplyAt(float eased, float elapsed)
        {
            float time = eased * duration;
            foreach (Item i in items.OrderBy(x => x.at))
            {
                if (i.callback != null)
                {
                    if (!i.fired && time >= i.at && (time > lastTime || i.at == 0f)) { i.fired = true; i.callback(); }
                    if (time < i.at) i.fired = false;
                    continue;
                }
                float local = time - i.at - i.tween.delay;
                if (local < 0f && !i.tween.started) continue;
                i.tween.Goto(Mathf.Max(0f, local), true);
            }
            lastTime = time;
        }

        internal override void Reset()
        {
            foreach (Item i in items)
            {
                i.fired = false;
                if (i.tween != null) { i.tween.started = false; i.tween.complete = false; i.tween.completedLoops = 0; i.tween.Reset(); }
            }
            lastTime = -1f;
        }

        internal void KillChildren() { foreach (Item i in items) if (i.tween != null) i.tween.active = false; }
    }

    public static class DOTween
    {
        private static readonly List<Tween> tweens = new List<Tween>();
        private static bool hooked;

        private sealed class Init0 : IDOTweenInit { }

        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            // The three settings are ignored here, and this only hooks the update into the frame
            // loop; DOTween applies recycling, safe mode and the log level from them. Callback
            // exceptions are always caught here, as in safe mode.
            Hook();
            return new Init0();
        }

        private static void Hook()
        {
            if (hooked) return;
            hooked = true;
            UnityEngine.EngineHooks.Tick += Update;
        }

        private static void Update(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) { tweens.Remove(t); continue; }
                if (t.link != null && !t.link) { KillTween(t, false); continue; }
                t.Tick(t.independentUpdate ? Time.unscaledDeltaTime : dt);
            }
        }

        internal static T Add<T>(T t, float duration) where T : Tween
        {
            Hook();
            t.duration = duration;
            tweens.Add(t);
            return t;
        }

        internal static void Detach(Tween t) { tweens.Remove(t); }

        internal static void KillTween(Tween t, bool complete)
        {
            if (!t.active) return;
            if (complete && !t.complete) t.Goto(t.FullDuration, true);
            t.active = false;
            tweens.Remove(t);
            if (t is Sequence s) s.KillChildren();
        }

        private static TweenerCore<T1, T2, TOpt> Core<T1, T2, TOpt>(ABSTweenPlugin<T1, T2, TOpt> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 end, float duration) where TOpt : struct
        {
            return Add(new TweenerCore<T1, T2, TOpt> { tweenPlugin = plugin, getter = getter, setter = setter, endValue = end }, duration);
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Core(new FloatPlugin(), getter, setter, endValue, duration);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
        {
            return Core(new Vector3Plugin(), getter, setter, endValue, duration);
        }

        public static TweenerCore<T1, T2, TPlugOptions> To<T1, T2, TPlugOptions>(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration) where TPlugOptions : struct
        {
            return Core(plugin, getter, setter, endValue, duration);
        }

        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            TweenerCore<Color, Color, ColorOptions> t = Core(new ColorPlugin(), getter, setter, new Color(0, 0, 0, endValue), duration);
            t.plugOptions.alphaOnly = true;
            return t;
        }

        public static Sequence Sequence() { return Add(new Sequence(), 0f); }

        private static bool Matches(Tween t, object targetOrId)
        {
            // Only the target is compared, since tweens here have no id; DOTween's Kill and
            // Complete by target or id also match a tween whose id equals the argument.
            return Equals(t.target, targetOrId);
        }

        public static int KillAll(bool complete = false)
        {
            Tween[] all = tweens.ToArray();
            foreach (Tween t in all) KillTween(t, complete);
            return all.Length;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            Tween[] found = tweens.Where(t => Matches(t, targetOrId)).ToArray();
            foreach (Tween t in found) KillTween(t, complete);
            return found.Length;
        }

        public static int CompleteAll(bool withCallbacks = false)
        {
            Tween[] all = tweens.Where(t => t.active && !t.complete).ToArray();
            foreach (Tween t in all) t.Complete();
            return all.Length;
        }

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            Tween[] found = tweens.Where(t => Matches(t, targetOrId) && t.active && !t.complete).ToArray();
            foreach (Tween t in found) t.Complete();
            return found.Length;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            return DOTween.Sequence().AppendInterval(delay).OnStepComplete(callback).SetUpdate(UpdateType.Normal, ignoreTimeScale);
        }
    }

    internal static class EaseManager
    {
        internal static float Evaluate(Tween t, float x)
        {
            return Evaluate(t.easeType, x, t.easeOvershoot);
        }

        internal static float Evaluate(Ease ease, float x, float s)
        {
            const float pi = Mathf.PI;
            switch (ease)
            {
                case Ease.Linear: return x;
                case Ease.InSine: return 1 - Mathf.Cos(x * pi / 2);
                case Ease.OutSine: return Mathf.Sin(x * pi / 2);
                case Ease.InOutSine: return -(Mathf.Cos(pi * x) - 1) / 2;
                case Ease.InQuad: return x * x;
                case Ease.Unset:
                case Ease.OutQuad: return 1 - (1 - x) * (1 - x);
                case Ease.InOutQuad: return x < 0.5f ? 2 * x * x : 1 - Mathf.Pow(-2 * x + 2, 2) / 2;
                case Ease.InCubic: return x * x * x;
                case Ease.OutCubic: return 1 - Mathf.Pow(1 - x, 3);
                case Ease.InOutCubic: return x < 0.5f ? 4 * x * x * x : 1 - Mathf.Pow(-2 * x + 2, 3) / 2;
                case Ease.InQuart: return x * x * x * x;
                case Ease.OutQuart: return 1 - Mathf.Pow(1 - x, 4);
                case Ease.InOutQuart: return x < 0.5f ? 8 * x * x * x * x : 1 - Mathf.Pow(-2 * x + 2, 4) / 2;
                case Ease.InQuint: return x * x * x * x * x;
                case Ease.OutQuint: return 1 - Mathf.Pow(1 - x, 5);
                case Ease.InOutQuint: return x < 0.5f ? 16 * x * x * x * x * x : 1 - Mathf.Pow(-2 * x + 2, 5) / 2;
                case Ease.InExpo: return x == 0 ? 0 : Mathf.Pow(2, 10 * x - 10);
                case Ease.OutExpo: return x == 1 ? 1 : 1 - Mathf.Pow(2, -10 * x);
                case Ease.InOutExpo: return x == 0 ? 0 : x == 1 ? 1 : x < 0.5f ? Mathf.Pow(2, 20 * x - 10) / 2 : (2 - Mathf.Pow(2, -20 * x + 10)) / 2;
                case Ease.InCirc: return 1 - Mathf.Sqrt(1 - x * x);
                case Ease.OutCirc: return Mathf.Sqrt(1 - (x - 1) * (x - 1));
                case Ease.InOutCirc: return x < 0.5f ? (1 - Mathf.Sqrt(1 - 4 * x * x)) / 2 : (Mathf.Sqrt(1 - Mathf.Pow(-2 * x + 2, 2)) + 1) / 2;
                case Ease.InBack: return (s + 1) * x * x * x - s * x * x;
                case Ease.OutBack: return 1 + (s + 1) * Mathf.Pow(x - 1, 3) + s * Mathf.Pow(x - 1, 2);
                case Ease.InOutBack:
                    {
                        float c2 = s * 1.525f;
                        return x < 0.5f ? Mathf.Pow(2 * x, 2) * ((c2 + 1) * 2 * x - c2) / 2 : (Mathf.Pow(2 * x - 2, 2) * ((c2 + 1) * (x * 2 - 2) + c2) + 2) / 2;
                    }
                case Ease.InElastic: return x == 0 ? 0 : x == 1 ? 1 : -Mathf.Pow(2, 10 * x - 10) * Mathf.Sin((x * 10 - 10.75f) * (2 * pi / 3));
                case Ease.OutElastic: return x == 0 ? 0 : x == 1 ? 1 : Mathf.Pow(2, -10 * x) * Mathf.Sin((x * 10 - 0.75f) * (2 * pi / 3)) + 1;
                case Ease.InOutElastic:
                    {
                        float c5 = 2 * pi / 4.5f;
                        return x == 0 ? 0 : x == 1 ? 1 : x < 0.5f ? -(Mathf.Pow(2, 20 * x - 10) * Mathf.Sin((20 * x - 11.125f) * c5)) / 2 : Mathf.Pow(2, -20 * x + 10) * Mathf.Sin((20 * x - 11.125f) * c5) / 2 + 1;
                    }
                case Ease.InBounce: return 1 - Bounce(1 - x);
                case Ease.OutBounce: return Bounce(x);
                case Ease.InOutBounce: return x < 0.5f ? (1 - Bounce(1 - 2 * x)) / 2 : (1 + Bounce(2 * x - 1)) / 2;
                // The flash eases are plain linear here, with none of the flashing back and forth
                // they give in DOTween.
                case Ease.Flash:
                case Ease.InFlash:
                case Ease.OutFlash:
                case Ease.InOutFlash: return x;
                case Ease.INTERNAL_Zero: return 1;
                // INTERNAL_Custom ends up here, so a custom ease curve or function is never
                // applied and such a tween runs linearly.
                default: return x;
            }
        }

        private static float Bounce(float x)
        {
            const float n1 = 7.5625f, d1 = 2.75f;
            if (x < 1 / d1) return n1 * x * x;
            if (x < 2 / d1) { x -= 1.5f / d1; return n1 * x * x + 0.75f; }
            if (x < 2.5f / d1) { x -= 2.25f / d1; return n1 * x * x + 0.9375f; }
            x -= 2.625f / d1;
            return n1 * x * x + 0.984375f;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.easeType = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops == 0 ? 1 : loops; return t; }
        public static T SetTarget<T>(this T t, object target) where T : Tween { t.target = target; return t; }
        public static T SetLink<T>(this T t, GameObject gameObject) where T : Tween { t.link = gameObject; return t; }
        /// <summary>
        /// updateType is ignored, so every tween runs in the one frame-loop tick; DOTween runs Late
        /// tweens in LateUpdate, Fixed tweens in FixedUpdate and Manual tweens only on a manual
        /// update call.
        /// </summary>
        public static T SetUpdate<T>(this T t, UpdateType updateType, bool isIndependentUpdate) where T : Tween { t.independentUpdate = isIndependentUpdate; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween { t.onUpdate = action; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnRewind<T>(this T t, TweenCallback action) where T : Tween { t.onRewind = action; return t; }

        public static Sequence Append(this Sequence s, Tween t) { return s.Append(t); }
        public static Sequence Join(this Sequence s, Tween t) { return s.Join(t); }
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) { return s.Insert(atPosition, t); }
        public static Sequence AppendInterval(this Sequence s, float interval) { return s.AppendInterval(interval); }
        public static Sequence AppendCallback(this Sequence s, TweenCallback callback) { return s.AppendCallback(callback); }
        public static Sequence InsertCallback(this Sequence s, float atPosition, TweenCallback callback) { return s.InsertCallback(atPosition, callback); }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false) { if (t != null) DOTween.KillTween(t, complete); }

        public static void Complete(this Tween t) { Complete(t, false); }

        public static void Complete(this Tween t, bool withCallbacks)
        {
            // withCallbacks is ignored here. Goto always runs with firing on, and a sequence's
            // inserted callbacks fire in any case. In DOTween, false skips a sequence's internal
            // callbacks. The same holds for DOTween.Complete and CompleteAll.
            if (t == null || !t.active || t.complete || t.loops < 0) return;
            t.Goto(t.FullDuration, true);
            if (t.autoKill && !t.inSequence) DOTween.KillTween(t, false);
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null && t.active && t.playing) t.playing = false;
            return t;
        }

        public static void PlayBackwards(this Tween t)
        {
            if (t == null || !t.active) return;
            t.isBackwards = true;
            t.complete = false;
            t.playing = true;
        }

        public static void Restart(this Tween t, bool includeDelay = true, float changeDelayTo = -1)
        {
            if (t == null || !t.active) return;
            if (changeDelayTo >= 0) t.delay = changeDelayTo;
            t.Reset();
            t.started = false;
            t.complete = false;
            t.completedLoops = 0;
            t.position = 0f;
            t.elapsedDelay = includeDelay ? 0f : t.delay;
            t.isBackwards = false;
            t.playing = true;
        }

        public static bool IsActive(this Tween t) { return t != null && t.active; }
    }

    public static class ShortcutExtensions
    {
        private static T Target<T>(T t, object target) where T : Tween { t.target = target; return t; }

        public static TweenerCore<float, float, FloatOptions> DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return Target(DOTween.To(() => target.alpha, x => target.alpha = x, endValue, duration), target);
        }

        public static TweenerCore<Color, Color, ColorOptions> DOFade(this UnityEngine.UI.Graphic target, float endValue, float duration)
        {
            return Target(DOTween.ToAlpha(() => target.color, x => target.color = x, endValue, duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFade(this AudioSource target, float endValue, float duration)
        {
            return Target(DOTween.To(() => target.volume, x => target.volume = x, Mathf.Clamp01(endValue), duration), target);
        }

        public static TweenerCore<float, float, FloatOptions> DOFloat(this Material target, float endValue, string property, float duration)
        {
            return Target(DOTween.To(() => target.GetFloat(property), x => target.SetFloat(property, x), endValue, duration), target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => target.localPosition, x => target.localPosition = x, endValue, duration);
            t.plugOptions.snapping = snapping;
            return Target(t, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => target.localPosition, x => target.localPosition = x, new Vector3(endValue, 0, 0), duration);
            t.plugOptions.axisConstraint = AxisConstraint.X;
            t.plugOptions.snapping = snapping;
            return Target(t, target);
        }

        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            TweenerCore<Vector3, Vector3, VectorOptions> t = DOTween.To(() => target.localScale, x => target.localScale = x, new Vector3(0, endValue, 0), duration);
            t.plugOptions.axisConstraint = AxisConstraint.Y;
            return Target(t, target);
        }

        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            // randomness and snapping are ignored here. DOTween uses randomness to vary the shake
            // direction, and snapping to round the position to whole values.
            return Target(DOTween.To(new ShakePlugin(strength, vibrato, fadeOut), () => target.localPosition, x => target.localPosition = x, Vector3.zero, duration), target);
        }

        /// <summary>A jump: the sideways move and the rise and fall (jumpPower high, numJumps times) as one sequence.</summary>
        public static Sequence DOJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            // snapping is ignored in this jump, whereas DOTween rounds the moved position to whole
            // values when it is set.
            if (numJumps < 1) numJumps = 1;
            Vector3 start = target.position;
            Sequence s = DOTween.Sequence();
            float offsetY = 0f;
            float baseY = 0f;
            s.Append(DOTween.To(() => 0f, f =>
            {
                Vector3 flat = Vector3.LerpUnclamped(start, endValue, f);
                baseY = flat.y;
                target.position = new Vector3(flat.x, baseY + offsetY, flat.z);
            }, 1f, duration).SetEase(Ease.Linear));
            s.Join(DOTween.To(() => 0f, f =>
            {
                float phase = f * numJumps % 1f;
                offsetY = jumpPower * 4f * phase * (1f - phase);
                Vector3 p = target.position;
                target.position = new Vector3(p.x, baseY + offsetY, p.z);
            }, 1f, duration).SetEase(Ease.Linear));
            s.target = target;
            return s;
        }

        public static int DOKill(this Component target, bool complete = false) { return DOTween.Kill(target, complete); }
    }
}

namespace UnityEngine
{
    /// <summary>What outside libraries in this stand-in (the tweens) hook into the frame loop.</summary>
    internal static class EngineHooks
    {
        internal static event Action<float> Tick { add { Engine.Ticked += value; } remove { Engine.Ticked -= value; } }
    }
}
