// Stand-in for DOTween's Transform shortcuts (DOMove, DOLocalMove[X/Y], DOScale[X], DORotate, DOLocalRotate).
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        internal static Tweener To<T>(UnityEngine.Object target, float duration, Func<T> getter, Action<T> setter, Func<T, T> endFrom, Func<T, T, float, T> lerp)
        {
            return DOTween.Add(new TweenerCore<T>(getter, setter, endFrom, lerp) { duration = duration }, target);
        }

        internal static Vector3 Lerp(Vector3 a, Vector3 b, float t) { return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t); }
        internal static float Lerp(float a, float b, float t) { return a + (b - a) * t; }

        /// <summary>
        /// snapping is ignored here and in DOLocalMove, DOLocalMoveX and DOLocalMoveY. In DOTween,
        /// true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.position, v => target.position = v, _ => endValue, Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, _ => endValue, Lerp);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, v => new Vector3(endValue, v.y, v.z), Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return To(target, duration, () => target.localPosition, v => target.localPosition = v, v => new Vector3(v.x, endValue, v.z), Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, _ => new Vector3(endValue, endValue, endValue), Lerp);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            return To(target, duration, () => target.localScale, v => target.localScale = v, v => new Vector3(endValue, v.y, v.z), Lerp);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => target.rotation, q => target.rotation = q, q => q, Rotation(endValue, mode));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return To(target, duration, () => target.localRotation, q => target.localRotation = q, q => q, Rotation(endValue, mode));
        }

        // Fast turns the Euler angles from the start towards endValue; WorldAxisAdd turns by endValue about the world axes.
        static Func<Quaternion, Quaternion, float, Quaternion> Rotation(Vector3 endValue, RotateMode mode)
        {
            if (mode == RotateMode.WorldAxisAdd) return (from, _, t) => Quaternion.Euler(endValue * t) * from;
            // Each Euler angle is interpolated on its own here, not along the shortest turn as in
            // DOTween's Fast mode. For example, 350° to 10° sweeps back 340° through 180° instead
            // of turning 20°.
            return (from, _, t) => Quaternion.Euler(Lerp(from.eulerAngles, endValue, t));
        }
    }
}
