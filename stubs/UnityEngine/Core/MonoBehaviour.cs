// Stands in for the Unity engine: MonoBehaviour, the base of scripts (coroutines and Invoke by name).
using System.Collections;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool _awoken, _onEnabled, _started;

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName)
        {
            var m = Messages.Find(GetType(), methodName);
            return m == null ? null : Scheduler.Start(this, (IEnumerator)m.Invoke(this, null), methodName);
        }
        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(this, routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, routine);
        public void StopCoroutine(string methodName) => Scheduler.Stop(this, methodName);
        public void StopAllCoroutines() => Scheduler.StopAll(this);

        public void Invoke(string methodName, float time) => Scheduler.Invoke(this, methodName, time, -1f);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.Invoke(this, methodName, time, repeatRate);
        public void CancelInvoke() => Scheduler.CancelInvoke(this, null);
        public void CancelInvoke(string methodName) => Scheduler.CancelInvoke(this, methodName);
        public bool IsInvoking(string methodName) => Scheduler.IsInvoking(this, methodName);
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour _owner;
        internal IEnumerator _root;
        internal string _method;
        internal readonly System.Collections.Generic.Stack<IEnumerator> _stack = new System.Collections.Generic.Stack<IEnumerator>();
        internal object _wait;
        internal int _waitFrame;
        internal float _until;
        internal bool _done;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float _seconds;
        public WaitForSeconds(float seconds) { _seconds = seconds; }
    }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
}
