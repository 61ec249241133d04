// Stand-in for DOTween's tween types (Tween, Tweener, TweenerCore, TweenCallback, Ease, LoopType, RotateMode): delays, eases, loops, ids and OnComplete.
using System;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only five eases exist here; DOTween's Ease enum has many more.
    /// </summary>
    public enum Ease { Linear, OutQuad, InOutSine, InOutQuart, OutBounce }
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// DOTween also has FastBeyond360 and LocalAxisAdd, which are absent here.
    /// </summary>
    public enum RotateMode { Fast, WorldAxisAdd }

    public abstract class Tween
    {
        internal object id;
        internal UnityEngine.Object target;
        internal float delay, duration;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal bool ignoreTimeScale, killed;
        internal TweenCallback onComplete;
        float elapsed;
        bool started;

        internal bool Matches(object targetOrId) { return Equals(id, targetOrId) || ReferenceEquals(target, targetOrId); }

        // Moves the tween on by dt; returns true once it has completed.
        internal bool Advance(float dt)
        {
            elapsed += dt;
            float position = elapsed - delay;
            if (position < 0f) return false;
            if (!started) { started = true; Begin(); }
            if (loops >= 0 && position >= duration * loops)
            {
                Apply(loopType == LoopType.Yoyo && loops % 2 == 0 ? 0f : 1f);
                return true;
            }
            int loop = duration > 0f ? (int)(position / duration) : 0;
            float t = duration > 0f ? (position - loop * duration) / duration : 1f;
            Apply(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1f - t : t);
            return false;
        }

        internal void Finish()
        {
            if (!started) { started = true; Begin(); }
            Apply(loopType == LoopType.Yoyo && loops > 0 && loops % 2 == 0 ? 0f : 1f);
        }

        void Apply(float t) { Set(EaseFunctions.Evaluate(ease, t)); }

        internal abstract void Begin();
        internal abstract void Set(float easedT);
    }

    public abstract class Tweener : Tween { }

    // A tween that only waits (DOVirtual.DelayedCall).
    internal sealed class DelayTween : Tween
    {
        internal override void Begin() { }
        internal override void Set(float easedT) { }
    }
}

namespace DG.Tweening.Core
{
    // A tween over one value: reads the start value when it starts, then writes from + (to - from) * eased t.
    public sealed class TweenerCore<T> : Tweener
    {
        readonly Func<T> getter;
        readonly Action<T> setter;
        readonly Func<T, T> endFrom;
        readonly Func<T, T, float, T> lerp;
        T from, to;

        // endFrom turns the start value into the end value (absolute end, or start plus a relative change).
        internal TweenerCore(Func<T> getter, Action<T> setter, Func<T, T> endFrom, Func<T, T, float, T> lerp)
        {
            this.getter = getter; this.setter = setter; this.endFrom = endFrom; this.lerp = lerp;
        }

        internal override void Begin() { from = getter(); to = endFrom(from); }
        internal override void Set(float easedT) { setter(lerp(from, to, easedT)); }
    }
}

namespace DG.Tweening
{
    internal static class EaseFunctions
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutSine: return -((float)Math.Cos(Math.PI * t) - 1f) / 2f;
                case Ease.InOutQuart: return t < 0.5f ? 8f * t * t * t * t : 1f - (float)Math.Pow(-2f * t + 2f, 4) / 2f;
                case Ease.OutBounce: return OutBounce(t);
                default: return t;
            }
        }

        static float OutBounce(float t)
        {
            const float n = 7.5625f, d = 2.75f;
            if (t < 1f / d) return n * t * t;
            if (t < 2f / d) { t -= 1.5f / d; return n * t * t + 0.75f; }
            if (t < 2.5f / d) { t -= 2.25f / d; return n * t * t + 0.9375f; }
            t -= 2.625f / d;
            return n * t * t + 0.984375f;
        }
    }
}
