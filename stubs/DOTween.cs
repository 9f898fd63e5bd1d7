// Stand-in for DOTween (DG.Tweening): tweens run over the player loop's frames and call their callback once at the end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    /// <summary>
    /// Only three eases exist here, while DOTween's Ease enum has many more.
    /// </summary>
    public enum Ease { Linear, InOutSine, OutQuad }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal Action<float> apply;
        internal Ease ease = Ease.OutQuad;
        public TweenCallback onComplete;
    }

    public static class DOTween
    {
        static readonly List<Tween> running = new();

        internal static Tween Start(object target, float duration, Action<float> apply)
        {
            var t = new Tween { target = target, duration = duration, apply = apply };
            running.Add(t);
            return t;
        }

        public static int Kill(object target) => running.RemoveAll(t => ReferenceEquals(t.target, target));
        internal static void KillAll() => running.Clear();

        /// <summary>
        /// Advanced only by the step passed in, while DOTween updates its tweens itself every
        /// frame.
        /// </summary>
        internal static void Update(float step)
        {
            foreach (var t in running.ToArray())
            {
                if (!running.Contains(t)) continue;
                if (t.target is UnityEngine.Object o && o == null) { running.Remove(t); continue; }
                t.elapsed += step;
                float k = t.duration <= 0 ? 1f : Mathf.Clamp01(t.elapsed / t.duration);
                t.apply(t.ease switch
                {
                    Ease.InOutSine => -(MathF.Cos(MathF.PI * k) - 1f) / 2f,
                    Ease.OutQuad => 1f - (1f - k) * (1f - k),
                    _ => k
                });
                if (k < 1f) continue;
                running.Remove(t);
                t.onComplete?.Invoke();
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.localPosition;
            return DOTween.Start(target, duration, k => target.localPosition = Vector3.LerpUnclamped(from, endValue, k));
        }

        public static Tween DOScale(this Transform target, float endValue, float duration)
        {
            var from = target.localScale;
            return DOTween.Start(target, duration, k => target.localScale = Vector3.LerpUnclamped(from, Vector3.one * endValue, k));
        }

        public static Tween DOMove(this Rigidbody target, Vector3 endValue, float duration)
        {
            var from = target.position;
            return DOTween.Start(target, duration, k => target.position = Vector3.LerpUnclamped(from, endValue, k));
        }

        public static Tween DOFade(this Image target, float endValue, float duration)
        {
            float from = target.color.a;
            return DOTween.Start(target, duration, k =>
            {
                var c = target.color;
                c.a = from + (endValue - from) * k;
                target.color = c;
            });
        }

        /// <summary>Stops this target's running tweens without calling their callbacks.</summary>
        public static int DOKill(this Component target, bool complete = false) => DOTween.Kill(target);
    }
}
