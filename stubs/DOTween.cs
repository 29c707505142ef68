// Stand-in for DOTween (DG.Tweening): a small tween runner advanced by the player loop after
// Update. Tweens compute their values from the start value taken when they begin, with delay,
// loops, easing, callbacks and DOTween.timeScale (0 stops every tween).
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();

    public delegate void DOSetter<in T>(T value);
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Which axes a position tween writes.</summary>
    public enum AxisConstraint { None, X }
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Unset, Linear, OutQuad, OutBack }

    public enum LoopType { Restart, Yoyo }

    public class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal bool ignoreTimeScale, playing = true, killed, started;
        internal Func<Action<float>> begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;

        /// <summary>Stops the tween where it is; the callers never ask to complete it.</summary>
        public void Kill(bool complete = false) { killed = true; }

        /// <summary>
        /// Pause and Play here return nothing, while DOTween's return the tween so calls can be
        /// chained.
        /// </summary>
        public void Pause() { playing = false; }

        public void Play() { playing = true; }

        public bool IsPlaying() { return playing && !killed; }

        internal void Advance(float dt)
        {
            elapsed += dt;
            float t = elapsed - delay;
            if (t < 0)
            {
                return;
            }
            if (!started)
            {
                started = true;
                apply = begin?.Invoke();
            }
            if (loops >= 0 && t >= duration * Math.Max(loops, 1))
            {
                Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
                killed = true;
                Complete();
                return;
            }
            int loop = (int)(t / duration);
            float f = (t - loop * duration) / duration;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - f : f);
        }

        void Apply(float f)
        {
            if (apply != null)
            {
                DOTween.Safe(() => apply(Eased(f)));
            }
        }

        void Complete()
        {
            if (onComplete != null)
            {
                DOTween.Safe(() => onComplete());
            }
        }

        float Eased(float f)
        {
            switch (ease)
            {
                case Ease.Linear:
                    return f;
                case Ease.OutBack:
                    float s = 1.70158f, g = f - 1;
                    return 1 + (s + 1) * g * g * g + s * g * g;
                default:
                    return f * (2 - f);
            }
        }
    }

    public class Tweener : Tween { }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }

        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class DOTween
    {
        public static float timeScale = 1f;
        static List<Tween> tweens = new List<Tween>();

        internal static Tweener Add(object target, float duration, Func<Action<float>> begin)
        {
            var t = new Tweener { target = target, duration = duration, begin = begin };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Add(null, duration, () =>
            {
                int start = getter();
                return f => setter((int)Math.Round(start + (endValue - start) * f));
            });
        }

        public static int Kill(object target)
        {
            var found = tweens.FindAll(t => t.target == target && !t.killed);
            found.ForEach(t => t.Kill());
            return found.Count;
        }

        /// <summary>A tween whose target was destroyed is killed; a callback's error is logged, as DOTween's safe mode does.</summary>
        internal static void Safe(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween callback: " + e.Message);
            }
        }

        internal static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.target is UnityEngine.Object o && o == null)
                {
                    t.killed = true;
                }
                if (!t.killed && t.playing)
                {
                    t.Advance((t.ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime) * timeScale);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }

        internal static void Reset()
        {
            tweens.Clear();
            timeScale = 1f;
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tweener t = DOTween.Add(null, delay, null).OnComplete(callback);
            t.ignoreTimeScale = ignoreTimeScale;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, endValue, duration, AxisConstraint.None, (t, v) => t.position = v, t => t.position);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Move(target, endValue, duration, AxisConstraint.None, (t, v) => t.localScale = v, t => t.localScale);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
        {
            return Move(target, endValue, duration, AxisConstraint.None, (t, v) => ((RectTransform)t).anchoredPosition = v, t => ((RectTransform)t).anchoredPosition);
        }

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
        {
            return Move(target, new Vector3(endValue, 0), duration, AxisConstraint.X, (t, v) => ((RectTransform)t).anchoredPosition = v, t => ((RectTransform)t).anchoredPosition);
        }

        static Tweener Move(Transform target, Vector3 end, float duration, AxisConstraint axis, Action<Transform, Vector3> set, Func<Transform, Vector3> get)
        {
            return DOTween.Add(target, duration, () =>
            {
                Vector3 start = get(target), to = axis == AxisConstraint.X ? new Vector3(end.x, start.y, start.z) : end;
                return f => set(target, Vector3.LerpUnclamped(start, to, f));
            });
        }

        public static Tweener DOColor(this Graphic target, Color endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                Color start = target.color;
                return f => target.color = Color.LerpUnclamped(start, endValue, f);
            });
        }

        /// <summary>
        /// DOTween clamps the end fill to the range 0 to 1; this stub uses the value as given.
        /// </summary>
        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            return DOTween.Add(target, duration, () =>
            {
                float start = target.fillAmount;
                return f => target.fillAmount = start + (endValue - start) * f;
            });
        }

        public static int DOKill(this Component target) { return DOTween.Kill(target); }
    }
}
