// Stand-in for DOTween's static API (DOTween.Kill/IsTweening, DOVirtual.DelayedCall); tweens move once a frame on the engine's frame hook.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        // Each frame after the scripts' Update; a teardown of the engine drops every tween.
        static DOTween()
        {
            UnityHost.Host.FrameUpdated += () => Tick(Time.deltaTime, Time.unscaledDeltaTime);
            UnityHost.Host.TornDown += () => { foreach (Tween t in active) t.killed = true; active.Clear(); };
        }

        internal static T Add<T>(T tween, UnityEngine.Object target) where T : Tween
        {
            tween.target = target;
            active.Add(tween);
            return tween;
        }

        public static int Kill(object targetOrId, bool complete = false)
        {
            int count = 0;
            foreach (Tween t in active.ToArray())
            {
                if (t.killed || !t.Matches(targetOrId)) continue;
                active.Remove(t);
                t.killed = true;
                count++;
                if (complete) { t.Finish(); Run(t.onComplete); }
            }
            return count;
        }

        public static bool IsTweening(object targetOrId, bool alsoCheckIfIsPlaying = false)
        {
            foreach (Tween t in active)
                if (!t.killed && t.Matches(targetOrId)) return true;
            return false;
        }

        // One frame: scaled tweens move by deltaTime, the ones that ignore the time scale by unscaledDeltaTime.
        internal static void Tick(float deltaTime, float unscaledDeltaTime)
        {
            foreach (Tween t in active.ToArray())
            {
                if (t.killed) continue;
                // A tween whose target was destroyed dies quietly, as in DOTween's safe mode.
                if (!ReferenceEquals(t.target, null) && t.target == null) { Remove(t); continue; }
                bool done;
                try { done = t.Advance(t.ignoreTimeScale ? unscaledDeltaTime : deltaTime); }
                catch (Exception e) { Debug.LogException(e); Remove(t); continue; }
                if (!done) continue;
                Remove(t);
                Run(t.onComplete);
            }
        }

        static void Remove(Tween t) { t.killed = true; active.Remove(t); }

        static void Run(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }
    }

    public static class DOVirtual
    {
        public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
        {
            var tween = new DelayTween { delay = delay, ignoreTimeScale = ignoreTimeScale, onComplete = callback };
            return DOTween.Add(tween, null);
        }
    }
}
