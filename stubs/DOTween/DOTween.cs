// Stand-in for DOTween (DG.Tweening): the static DOTween and DOVirtual API and the tween list the engine
// drives once a frame through DOTween.ManualUpdate.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.Resetting += () =>
            {
                foreach (Tween t in tweens) t.active = false;
                tweens.Clear();
            };
        }

        // Called by the engine once per frame. Tweens created during this call (in callbacks) wait for the
        // next one. DOVirtual.DelayedCall tweens ignore the time scale and run on independentTimeStep.
        public static void ManualUpdate(float deltaTime, float independentTimeStep)
        {
            foreach (Tween t in tweens.ToArray())
                if (t.active) t.Update(t.independent ? independentTimeStep : deltaTime);
            tweens.RemoveAll(t => !t.active);
        }

        public static void SetTweensCapacity(int tweenersCapacity, int sequencesCapacity) { }

        public static Tweener To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            return Float(null, getter, setter, endValue, duration);
        }

        public static Tweener To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Int(null, getter, setter, endValue, duration);
        }

        public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Alpha(null, getter, setter, endValue, duration);
        }

        // Kill and IsTweening match a tween by its target (the object a shortcut was called on).
        public static int Kill(object targetOrId, bool complete = false)
        {
            int n = 0;
            foreach (Tween t in Matching(targetOrId))
            {
                if (complete) t.DoComplete();
                t.DoKill();
                n++;
            }
            return n;
        }

        public static int KillAll(bool complete = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.active) continue;
                if (complete) t.DoComplete();
                t.DoKill();
                n++;
            }
            return n;
        }

        public static bool IsTweening(object targetOrId)
        {
            return Matching(targetOrId).Count > 0;
        }

        static List<Tween> Matching(object targetOrId)
        {
            return tweens.FindAll(t => t.active && targetOrId != null && ReferenceEquals(t.target, targetOrId));
        }

        internal static T Add<T>(T t) where T : Tween
        {
            tweens.Add(t);
            return t;
        }

        // A value tween: at startup start = getter(), end = start + endValue when relative; the value is
        // start + (end - start) * f, and exactly the end value when f is 1.
        internal static Tweener Make<T>(object target, DOGetter<T> getter, DOSetter<T> setter, T endValue, float duration,
            Func<T, T, T> add, Func<T, T, T> sub, Func<T, float, T> scale)
        {
            return Add(new CoreTweener(target, duration, relative =>
            {
                T start = getter(), end = relative ? add(start, endValue) : endValue, change = sub(end, start);
                return f => setter(f == 1f ? end : add(start, scale(change, f)));
            }));
        }

        internal static Tweener Float(object target, DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration, bool snapping = false)
        {
            DOSetter<float> set = snapping ? x => setter((float)Math.Round(x)) : setter;
            return Make(target, getter, set, endValue, duration, (a, b) => a + b, (a, b) => a - b, (c, f) => c * f);
        }

        internal static Tweener Int(object target, DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
        {
            return Make(target, getter, setter, endValue, duration, (a, b) => a + b, (a, b) => a - b, (c, f) => (int)Math.Round(c * f));
        }

        internal static Tweener Vec2(object target, DOGetter<Vector2> getter, DOSetter<Vector2> setter, Vector2 endValue, float duration, bool snapping)
        {
            DOSetter<Vector2> set = snapping ? v => setter(new Vector2((float)Math.Round(v.x), (float)Math.Round(v.y))) : setter;
            return Make(target, getter, set, endValue, duration, (a, b) => a + b, (a, b) => a - b, (c, f) => c * f);
        }

        internal static Tweener Vec3(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration, bool snapping = false)
        {
            DOSetter<Vector3> set = snapping
                ? v => setter(new Vector3((float)Math.Round(v.x), (float)Math.Round(v.y), (float)Math.Round(v.z)))
                : setter;
            return Make(target, getter, set, endValue, duration, (a, b) => a + b, (a, b) => a - b, (c, f) => c * f);
        }

        internal static Tweener Col(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Make(target, getter, setter, endValue, duration, (a, b) => a + b, (a, b) => a - b, (c, f) => c * f);
        }

        // Tweens only the alpha; the colour's other channels are read back each time they are written.
        internal static Tweener Alpha(object target, DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Float(target, () => getter().a, a =>
            {
                Color c = getter();
                c.a = a;
                setter(c);
            }, endValue, duration);
        }
    }

    public static class DOVirtual
    {
        // As in DOTween, the delay ignores Time.timeScale unless ignoreTimeScale is false.
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            Tween t = DOTween.Add(new Tween());
            t.duration = delay;
            t.ease = Ease.Linear;
            t.independent = ignoreTimeScale;
            t.onComplete = callback;
            return t;
        }
    }
}
