// Stands in for the Unity engine: the object registry, lifecycle, destruction, cloning and scene loads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    internal static partial class Engine
    {
        internal static readonly List<GameObject> Roots = new List<GameObject>();
        internal static readonly List<MonoBehaviour> Behaviours = new List<MonoBehaviour>();
        /// <summary>
        /// Scenes are C# builder actions that the host registers by name, where Unity loads scene
        /// files added to the build.
        /// </summary>
        internal static readonly Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        internal static readonly List<string> SceneOrder = new List<string>();
        internal static bool BuildingAsset;
        internal static int Suspended;
        internal static string PendingScene, ActiveScene;
        static readonly List<(Object obj, float time)> _destroyQueue = new List<(Object, float)>();

        internal static void AddRoot(GameObject go) { if (!go._asset && !go._destroyed) Roots.Add(go); }
        internal static void RemoveRoot(GameObject go) => Roots.Remove(go);
        internal static int RootIndex(GameObject go) => Roots.IndexOf(go);

        static readonly Dictionary<Type, int> _orders = new Dictionary<Type, int>();
        static int Order(Type t)
        {
            if (!_orders.TryGetValue(t, out var n))
                _orders[t] = n = t.GetCustomAttributes(typeof(DefaultExecutionOrder), true).FirstOrDefault() is DefaultExecutionOrder o ? o.order : 0;
            return n;
        }

        internal static void Register(Component c)
        {
            if (!(c is MonoBehaviour b) || c._gameObject._asset) return;
            int order = Order(b.GetType()), i = Behaviours.Count;
            while (i > 0 && Order(Behaviours[i - 1].GetType()) > order) i--;
            Behaviours.Insert(i, b);
        }

        // Brings every script under go in line with its object's active state: Awake, OnEnable, OnDisable.
        internal static void Refresh(GameObject go)
        {
            if (Suspended > 0 || go._asset || go._destroyed) return;
            foreach (var c in go._components.ToArray())
            {
                if (!(c is MonoBehaviour b) || b._destroyed) continue;
                if (go.activeInHierarchy)
                {
                    if (!b._awoken)
                    {
                        b._awoken = true;
                        Messages.Send(b, "Awake");
                        if (b._destroyed || !go.activeInHierarchy) continue;
                    }
                    if (b.enabled != b._onEnabled)
                    {
                        b._onEnabled = b.enabled;
                        Messages.Send(b, b.enabled ? "OnEnable" : "OnDisable");
                    }
                }
                else
                {
                    if (b._onEnabled) { b._onEnabled = false; Messages.Send(b, "OnDisable"); }
                    Scheduler.StopAll(b);
                }
            }
            foreach (var t in go.transform._children.ToArray())
                if (ReferenceEquals(t._parent, go.transform) && !t._destroyed) Refresh(t.gameObject);
        }

        internal static void RunStarts()
        {
            foreach (var b in Behaviours.ToArray())
            {
                if (b._started || !b._awoken || !b.isActiveAndEnabled) continue;
                b._started = true;
                if (Messages.Send(b, "Start") is System.Collections.IEnumerator e) Scheduler.Start(b, e, null);
            }
        }

        internal static void SendAll(string message)
        {
            foreach (var b in Behaviours.ToArray())
                if (b._started && b.isActiveAndEnabled) Messages.Send(b, message);
        }

        internal static void Destroy(Object obj, float t)
        {
            if (obj == null) return;
            _destroyQueue.Add((obj, Time.time + t));
        }

        internal static void ProcessDestroys()
        {
            foreach (var e in _destroyQueue.ToArray())
                if (e.time <= Time.time) { _destroyQueue.Remove(e); DestroyNow(e.obj); }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go) DestroyTree(go);
            else if (obj is Transform) Debug.LogError("Can't destroy Transform component of '" + obj.name + "'.");
            else if (obj is Component c)
            {
                if (c is MonoBehaviour b) { if (b._onEnabled) { b._onEnabled = false; Messages.Send(b, "OnDisable"); } if (b._awoken) Messages.Send(b, "OnDestroy"); }
                Kill(c);
            }
            else obj._destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all)
                foreach (var c in g._components.ToArray())
                    if (c is MonoBehaviour b && b._onEnabled && !b._destroyed) { b._onEnabled = false; Messages.Send(b, "OnDisable"); }
            foreach (var g in all)
                foreach (var c in g._components.ToArray())
                    if (c is MonoBehaviour b && b._awoken && !b._destroyed) Messages.Send(b, "OnDestroy");
            if (go._destroyed) return;
            var p = go.transform._parent;
            if (p != null) p._children.Remove(go.transform); else RemoveRoot(go);
            foreach (var g in all)
            {
                foreach (var c in g._components.ToArray()) Kill(c);
                g._destroyed = true;
                RemoveRoot(g);
            }
        }

        static void Collect(GameObject go, List<GameObject> all)
        {
            all.Add(go);
            foreach (var t in go.transform._children) Collect(t.gameObject, all);
        }

        static void Kill(Component c)
        {
            c._destroyed = true;
            if (c is MonoBehaviour b) { Scheduler.StopAll(b); Scheduler.CancelInvoke(b, null); Behaviours.Remove(b); }
            if (!(c is Transform)) c._gameObject._components.Remove(c);
        }

        internal static void KeepOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go == null) return;
            if (go.transform._parent != null) { Debug.LogWarning("DontDestroyOnLoad only works for root GameObjects or components on root GameObjects."); return; }
            go._keep = true;
        }

        internal static void LoadSceneNow(string name)
        {
            PendingScene = null;
            if (!Scenes.TryGetValue(name, out var build))
            {
                Debug.LogError("Scene '" + name + "' couldn't be loaded because it has not been registered with the host.");
                return;
            }
            foreach (var root in Roots.ToArray()) if (!root._keep) DestroyTree(root);
            ActiveScene = name;
            Build(build);
        }

        // Runs a host builder with messages held, wires what it made, then wakes it like a loaded scene.
        internal static List<GameObject> Made;
        internal static void Build(Action build)
        {
            var outer = Made;
            var made = Made = new List<GameObject>();
            Suspended++;
            try { build(); }
            finally { Suspended--; Made = outer; outer?.AddRange(made); }
            var set = new HashSet<GameObject>(made);
            var tops = made.Where(g => !g._destroyed && (g.transform._parent == null || !set.Contains(g.transform._parent.gameObject))).ToList();
            foreach (var g in tops) Wiring.Wire(g);
            foreach (var g in tops) Refresh(g);
        }

        internal static void MakeAsset(GameObject go)
        {
            if (go.transform._parent != null) go.transform.SetParent(null, false);
            var all = new List<GameObject>();
            Collect(go, all);
            foreach (var g in all)
            {
                g._asset = true;
                RemoveRoot(g);
                foreach (var c in g._components) if (c is MonoBehaviour b) { Scheduler.StopAll(b); Scheduler.CancelInvoke(b, null); Behaviours.Remove(b); }
            }
        }

        internal static void Reset()
        {
            foreach (var root in Roots.ToArray()) DestroyTree(root);
            Roots.Clear(); Behaviours.Clear(); Scenes.Clear(); SceneOrder.Clear(); _destroyQueue.Clear();
            PendingScene = ActiveScene = null; BuildingAsset = false; Suspended = 0; Made = null;
            Scheduler.Reset();
        }
    }
}
