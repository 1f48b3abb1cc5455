// Stand-in for DOTween (DG.Tweening): the Transform and RectTransform shortcuts. Each tween's target is
// the component it was called on, so DOTween.Kill(transform) and transform.DOKill() find it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vec3(t, () => t.position, v => t.position = v, endValue, duration, snapping);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(t, () => t.position.x, x => { Vector3 p = t.position; p.x = x; t.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(t, () => t.position.y, y => { Vector3 p = t.position; p.y = y; t.position = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vec3(t, () => t.localPosition, v => t.localPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(t, () => t.localPosition.x, x => { Vector3 p = t.localPosition; p.x = x; t.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOLocalMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(t, () => t.localPosition.y, y => { Vector3 p = t.localPosition; p.y = y; t.localPosition = p; }, endValue, duration, snapping);
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return DOTween.Vec3(t, () => t.localScale, v => t.localScale = v, endValue, duration);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        // Tweens localEulerAngles. Fast: each axis takes the short way (within 180 degrees); FastBeyond360:
        // the angles go literally from the current ones to endValue; LocalAxisAdd (and SetRelative): endValue
        // is added to the current angles.
        public static Tweener DOLocalRotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return DOTween.Add(new CoreTweener(t, duration, relative =>
            {
                Vector3 start = t.localEulerAngles;
                // DOTween's LocalAxisAdd turns the transform about its own axes, as
                // Transform.Rotate in Space.Self does, but here endValue is simply added to the
                // Euler angles; the two agree for a turn about the local z axis alone.
                Vector3 end = relative || mode == RotateMode.LocalAxisAdd ? start + endValue : endValue;
                Vector3 change = end - start;
                if (mode == RotateMode.Fast) change = new Vector3(Wrap(change.x), Wrap(change.y), Wrap(change.z));
                return f => t.localEulerAngles = f == 1f ? end : start + change * f;
            }));
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }

        // Shakes localEulerAngles around the start value, vibrato half-swings over the duration, the
        // amplitude fading to zero when fadeOut; it ends on the start value (randomness is not modelled).
        public static Tweener DOShakeRotation(this Transform t, float duration, Vector3 strength, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return DOTween.Add(new CoreTweener(t, duration, relative =>
            {
                Vector3 start = t.localEulerAngles;
                return f => t.localEulerAngles = f >= 1f ? start
                    : start + strength * (float)(Math.Sin(f * vibrato * Math.PI) * (fadeOut ? 1 - f : 1));
            }));
        }

        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return Path(t, false, path, duration, pathType, resolution);
        }

        public static Tweener DOLocalPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return Path(t, true, path, duration, pathType, resolution);
        }

        // The path starts at the position the transform has when the tween starts and passes through the
        // given points (Catmull-Rom curve, or straight lines), at constant speed along its length.
        static Tweener Path(Transform t, bool local, Vector3[] path, float duration, PathType pathType, int resolution)
        {
            return DOTween.Add(new CoreTweener(t, duration, relative =>
            {
                List<Vector3> wp = new List<Vector3> { local ? t.localPosition : t.position };
                wp.AddRange(path);
                int steps = pathType == PathType.CatmullRom ? Math.Max(1, resolution) : 1;
                List<Vector3> pts = new List<Vector3> { wp[0] };
                for (int i = 0; i < wp.Count - 1; i++)
                    for (int s = 1; s <= steps; s++)
                        pts.Add(s == steps ? wp[i + 1] : CatmullRom(wp[Math.Max(i - 1, 0)], wp[i], wp[i + 1], wp[Math.Min(i + 2, wp.Count - 1)], s / (float)steps));
                float[] len = new float[pts.Count];
                for (int i = 1; i < pts.Count; i++) len[i] = len[i - 1] + (pts[i] - pts[i - 1]).magnitude;
                return f =>
                {
                    Vector3 p = pts[pts.Count - 1];
                    if (f < 1f)
                    {
                        float d = Math.Max(0f, f) * len[len.Length - 1];
                        int i = 1;
                        while (i < pts.Count - 1 && len[i] < d) i++;
                        float seg = len[i] - len[i - 1];
                        p = seg > 0 ? pts[i - 1] + (pts[i] - pts[i - 1]) * ((d - len[i - 1]) / seg) : pts[i];
                    }
                    if (local) t.localPosition = p; else t.position = p;
                };
            }));
        }

        static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float s)
        {
            return 0.5f * (2f * p1 + (p2 - p0) * s + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (s * s) + (3f * p1 - p0 - 3f * p2 + p3) * (s * s * s));
        }

        public static Tweener DOAnchorPos(this RectTransform t, Vector2 endValue, float duration, bool snapping = false)
        {
            return DOTween.Vec2(t, () => t.anchoredPosition, v => t.anchoredPosition = v, endValue, duration, snapping);
        }

        public static Tweener DOAnchorPosY(this RectTransform t, float endValue, float duration, bool snapping = false)
        {
            return DOTween.Float(t, () => t.anchoredPosition.y, y => { Vector2 p = t.anchoredPosition; p.y = y; t.anchoredPosition = p; }, endValue, duration, snapping);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
