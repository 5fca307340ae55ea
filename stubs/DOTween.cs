// Stand-in for DOTween (DG.Tweening, DG.Tweening.Core): the called members, tweening for real over the stepped frames.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening.Core;

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
    public delegate void TweenCallback();

    // OutQuad is DOTween's default ease.
    public enum Ease { Linear, InOutSine, OutQuad }
    public enum LoopType { Restart, Yoyo, Incremental }
    public enum RotateMode { LocalAxisAdd }

    public abstract class Tween
    {
        internal object target, id;
        internal float duration, pos;
        internal int loops = 1, loop;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Action start;          // reads the start values on the first update
        internal Action<float> apply;   // eased progress: 0 at the start, 1 at the end, beyond 1 for Incremental loops
        internal bool started, killed;

        static float Eval(Ease e, float t)
        {
            if (e == Ease.Linear)
                return t;
            if (e == Ease.InOutSine)
                return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
            return t * (2 - t);
        }

        // Advances by dt and applies the value; true when the last loop has ended.
        internal bool Step(float dt)
        {
            pos += dt;
            int last = loops < 0 ? int.MaxValue : Math.Max(loops, 1) - 1;
            if (duration <= 0)
                last = loop;
            while (pos >= duration && loop < last)
            {
                pos -= duration;
                loop++;
            }
            bool done = loop == last && pos >= duration;
            float t = done || duration <= 0 ? 1 : pos / duration;
            float v;
            if (loopType == LoopType.Yoyo && loop % 2 == 1)
                v = Eval(ease, 1 - t);
            else if (loopType == LoopType.Incremental)
                v = loop + Eval(ease, t);
            else
                v = Eval(ease, t);
            apply(v);
            return done;
        }
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        // Tweens play from the next ManualUpdate on, as with DOTween's autoplay.
        internal static Tweener Add(object target, float duration, Action start, Action<float> apply)
        {
            Tweener t = new Tweener { target = target, duration = duration, start = start, apply = apply };
            tweens.Add(t);
            return t;
        }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float s = 0;
            return Add(null, duration, () => s = getter(), v => setter(s + (endValue - s) * v));
        }

        // Kills the tweens whose target or id is targetOrId.
        public static int Kill(object targetOrId)
        {
            if (targetOrId == null)
                return 0;
            return tweens.RemoveAll(t => (Equals(t.target, targetOrId) || Equals(t.id, targetOrId)) && (t.killed = true));
        }

        public static void Clear()
        {
            foreach (Tween t in tweens)
                t.killed = true;
            tweens.Clear();
        }

        /// <summary>
        /// In this stub only this call advances tweens, by deltaTime; unscaledDeltaTime is ignored.
        /// DOTween instead updates default tweens by itself every frame and uses ManualUpdate only
        /// for tweens set to UpdateType.Manual.
        /// </summary>
        public static void ManualUpdate(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (t.killed)
                    continue;
                if (t.target is UnityEngine.Object o && o == null)
                {
                    Remove(t);
                    continue;
                }
                try
                {
                    if (!t.started)
                    {
                        t.started = true;
                        t.start?.Invoke();
                    }
                    if (t.Step(deltaTime))
                    {
                        Remove(t);
                        t.onComplete?.Invoke();
                    }
                }
                catch (Exception e)
                {
                    Remove(t);
                    Debug.LogException(e);
                }
            }
        }

        static void Remove(Tween t)
        {
            t.killed = true;
            tweens.Remove(t);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        // loops -1 repeats forever.
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        /// <summary>
        /// Does nothing in this stub, where every tween plays from creation. DOTween's Play also
        /// resumes a paused tween, which this stub has no way to make.
        /// </summary>
        public static T Play<T>(this T t) where T : Tween
        {
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float s = 0;
            return DOTween.Add(target, duration, () => s = target.color.a, v =>
            {
                Color c = target.color;
                c.a = s + (endValue - s) * v;
                target.color = c;
            });
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 s = default;
            return DOTween.Add(target, duration, () => s = target.localScale, v => target.localScale = s + (endValue - s) * v);
        }

        // The called mode, LocalAxisAdd: turns by endValue from the start rotation.
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion q = Quaternion.identity;
            return DOTween.Add(target, duration, () => q = target.localRotation, v => target.localRotation = q * Quaternion.Euler(endValue * v));
        }

        // The Blendable tweens add each frame's increment, so tweens on the same target add up.
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration)
        {
            float last = 0;
            return DOTween.Add(target, duration, null, v =>
            {
                target.localPosition += byValue * (v - last);
                last = v;
            });
        }

        public static Tweener DOBlendableScaleBy(this Transform target, Vector3 byValue, float duration)
        {
            float last = 0;
            return DOTween.Add(target, duration, null, v =>
            {
                target.localScale += byValue * (v - last);
                last = v;
            });
        }
    }
}
