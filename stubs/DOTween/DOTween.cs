// Stand-in for DOTween: tweens and sequences run on the engine's clock, set their target's value
// as they go, and call OnComplete when they end.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum Ease { Linear, InOutSine, OutExpo }

    public class Tween
    {
        internal object target;
        internal float duration, elapsed, delay;
        internal int loops = 1;
        internal LoopType loopType;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool active = true;

        internal virtual void update(float dt)
        {
            if (delay > 0) { delay -= dt; if (delay > 0) return; dt = -delay; delay = 0; }
            elapsed += dt;
            if (loops < 0 || elapsed < duration * loops)
            {
                float t = duration <= 0 ? 1 : (elapsed % duration) / duration;
                // Incremental loops replay like Restart here, unlike DOTween, which starts each
                // loop from the previous loop's end value.
                if (loopType == LoopType.Yoyo && duration > 0 && ((int)(elapsed / duration)) % 2 == 1) t = 1 - t;
                apply?.Invoke(t);
                return;
            }
            complete();
        }

        internal virtual void complete()
        {
            if (!active) return;
            active = false;
            apply?.Invoke(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0 : 1);
            onComplete?.Invoke();
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        readonly List<(float at, TweenCallback cb)> callbacks = new List<(float, TweenCallback)>();
        int next;

        public Sequence AppendCallback(TweenCallback callback) { callbacks.Add((duration, callback)); return this; }
        public Sequence AppendInterval(float interval) { duration += interval; return this; }

        internal override void update(float dt)
        {
            // This update skips the delay field, so SetDelay has no effect on a sequence in this
            // stub, unlike DOTween.
            elapsed += dt;
            fire(elapsed);
            if (active && elapsed >= duration) complete();
        }

        void fire(float upTo)
        {
            while (active && next < callbacks.Count && callbacks[next].at <= upTo + 1e-5f) callbacks[next++].cb();
        }

        internal override void complete()
        {
            if (!active) return;
            fire(float.MaxValue);
            base.complete();
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static bool hooked;

        /// <summary>
        /// This stub returns null, while DOTween's Init returns a settings object that further
        /// setup calls can chain on.
        /// </summary>
        public static object Init() { hook(); return null; }
        public static Sequence Sequence() => add(new Sequence());

        internal static T add<T>(T t) where T : Tween
        {
            hook();
            tweens.Add(t);
            return t;
        }

        static void hook()
        {
            if (hooked) return;
            hooked = true;
            EngineLoop.frameUpdate += dt =>
            {
                foreach (var t in tweens.ToArray())
                {
                    if (t.active) EngineLoop.guard(() => t.update(dt));
                }
                tweens.RemoveAll(t => !t.active);
            };
        }

        /// <summary>Forgets every tween, for a fresh start of the engine loop.</summary>
        public static void reset() { tweens.Clear(); hooked = false; }

        internal static int finish(object target, bool complete)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.active || t.target != target) continue;
                n++;
                if (complete) t.complete(); else t.active = false;
            }
            return n;
        }

        internal static Tweener to(object target, float duration, Action<float> apply) =>
            add(new Tweener { target = target, duration = duration, apply = apply });
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        /// <summary>
        /// The ease is ignored in this stub, so every tween moves linearly, unlike DOTween, which
        /// shapes progress by the ease (OutQuad by default).
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween { t.loops = loops; t.loopType = loopType; return t; }
        public static T Play<T>(this T t) where T : Tween => t;
        public static void Kill(this Tween t, bool complete = false) { if (complete) t.complete(); else t.active = false; }
    }

    public static class ShortcutExtensions
    {
        static float lerp(float a, float b, float t) => a + (b - a) * t;
        static Vector3 lerp(Vector3 a, Vector3 b, float t) => new Vector3(lerp(a.x, b.x, t), lerp(a.y, b.y, t), lerp(a.z, b.z, t));

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
        {
            var from = tr.localScale;
            return DOTween.to(tr, duration, t => tr.localScale = lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform tr, float endValue, float duration) => tr.DOScale(Vector3.one * endValue, duration);

        public static Tweener DOScaleY(this Transform tr, float endValue, float duration)
        {
            var from = tr.localScale.y;
            return DOTween.to(tr, duration, t => tr.localScale = new Vector3(tr.localScale.x, lerp(from, endValue, t), tr.localScale.z));
        }

        /// <summary>Punches leave the value where it started once they end.</summary>
        public static Tweener DOPunchScale(this Transform tr, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var from = tr.localScale;
            // Vibrato and elasticity are ignored here: the value makes one half-sine bump that
            // dies back to the start, unlike DOTween's punch, which swings back and forth vibrato
            // times.
            return DOTween.to(tr, duration, t => tr.localScale = from + punch * (float)(Math.Sin(t * Math.PI) * (1 - t)));
        }

        public static Tweener DOPunchPosition(this Transform tr, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            var from = tr.localPosition;
            return DOTween.to(tr, duration, t => tr.localPosition = from + punch * (float)(Math.Sin(t * Math.PI) * (1 - t)));
        }

        public static Tweener DOFade(this Image img, float endValue, float duration)
        {
            var from = img.color.a;
            return DOTween.to(img, duration, t => { var c = img.color; c.a = lerp(from, endValue, t); img.color = c; });
        }

        public static Tweener DOColor(this Image img, Color endValue, float duration)
        {
            var from = img.color;
            return DOTween.to(img, duration, t => img.color = new Color(lerp(from.r, endValue.r, t), lerp(from.g, endValue.g, t), lerp(from.b, endValue.b, t), lerp(from.a, endValue.a, t)));
        }

        public static Tweener DOFade(this CanvasGroup cg, float endValue, float duration)
        {
            var from = cg.alpha;
            return DOTween.to(cg, duration, t => cg.alpha = lerp(from, endValue, t));
        }

        public static Tweener DOFade(this AudioSource src, float endValue, float duration)
        {
            var from = src.volume;
            return DOTween.to(src, duration, t => src.volume = lerp(from, endValue, t));
        }

        public static Tweener DOValue(this Slider slider, float endValue, float duration)
        {
            var from = slider.value;
            return DOTween.to(slider, duration, t => slider.value = lerp(from, endValue, t));
        }

        public static int DOKill(this Component target, bool complete = false) => DOTween.finish(target, complete);
        public static int DOComplete(this Component target, bool withCallbacks = false) => DOTween.finish(target, true);
    }
}
