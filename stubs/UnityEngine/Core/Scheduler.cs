// Stands in for the Unity engine: runs coroutines and Invoke/InvokeRepeating on the engine clock.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    internal static class Scheduler
    {
        static readonly List<Coroutine> _running = new List<Coroutine>();
        sealed class Call { internal MonoBehaviour owner; internal string name; internal float time, rate; }
        static readonly List<Call> _calls = new List<Call>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string method)
        {
            if (routine == null) throw new System.NullReferenceException("routine is null");
            if (owner._destroyed || !owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { _owner = owner, _root = routine, _method = method };
            c._stack.Push(routine);
            _running.Add(c);
            Step(c);
            return c;
        }

        static void Step(Coroutine c)
        {
            while (!c._done)
            {
                var e = c._stack.Peek();
                bool moved;
                try { moved = e.MoveNext(); }
                catch (System.Exception ex) { Debug.LogException(ex); Finish(c); return; }
                if (c._done) return;
                if (!moved)
                {
                    c._stack.Pop();
                    if (c._stack.Count == 0) Finish(c);
                    continue;
                }
                var y = e.Current;
                c._waitFrame = Time.frameCount;
                c._wait = y;
                switch (y)
                {
                    case Coroutine other when other._done: continue;
                    case CustomYieldInstruction cy when !cy.keepWaiting: continue;
                    case Coroutine _: case CustomYieldInstruction _: return;
                    case IEnumerator nested: c._stack.Push(nested); continue;
                    case WaitForSeconds w: c._until = Time.time + w._seconds; return;
                    default: c._wait = null; return;
                }
            }
        }

        static void Finish(Coroutine c) { c._done = true; _running.Remove(c); }

        internal static void Tick()
        {
            foreach (var c in _running.ToArray())
            {
                if (c._done) continue;
                if (c._owner._destroyed || !c._owner.gameObject.activeInHierarchy) { Finish(c); continue; }
                bool ready = c._wait switch
                {
                    null => Time.frameCount > c._waitFrame,
                    WaitForSeconds _ => Time.frameCount > c._waitFrame && Time.time >= c._until,
                    Coroutine o => o._done,
                    CustomYieldInstruction cy => !cy.keepWaiting,
                    _ => true
                };
                if (ready) Step(c);
            }
        }

        internal static void Stop(MonoBehaviour owner, Coroutine c) { if (c != null && ReferenceEquals(c._owner, owner)) Finish(c); }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine) => StopWhere(c => ReferenceEquals(c._owner, owner) && c._root == routine);
        internal static void Stop(MonoBehaviour owner, string method) => StopWhere(c => ReferenceEquals(c._owner, owner) && c._method == method);
        internal static void StopAll(MonoBehaviour owner) => StopWhere(c => ReferenceEquals(c._owner, owner));
        static void StopWhere(System.Predicate<Coroutine> match) { foreach (var c in _running.ToArray()) if (match(c)) Finish(c); }

        internal static void Invoke(MonoBehaviour owner, string name, float time, float rate)
        {
            if (Messages.Find(owner.GetType(), name) == null)
            {
                Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + name + " couldn't be called.");
                return;
            }
            _calls.Add(new Call { owner = owner, name = name, time = Time.time + time, rate = rate });
        }

        internal static void TickInvokes()
        {
            foreach (var c in _calls.ToArray())
            {
                if (!_calls.Contains(c) || Time.time < c.time) continue;
                if (c.rate < 0) _calls.Remove(c); else c.time += System.Math.Max(c.rate, 0.0001f);
                if (!c.owner._destroyed) Messages.Send(c.owner, c.name);
            }
        }

        internal static void CancelInvoke(MonoBehaviour owner, string name) => _calls.RemoveAll(c => ReferenceEquals(c.owner, owner) && (name == null || c.name == name));
        internal static bool IsInvoking(MonoBehaviour owner, string name) => _calls.Exists(c => ReferenceEquals(c.owner, owner) && c.name == name);

        internal static void Reset() { foreach (var c in _running) c._done = true; _running.Clear(); _calls.Clear(); }
    }
}
