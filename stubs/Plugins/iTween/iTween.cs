// A small working replacement of iTween (MoveTo, ScaleTo, RotateTo, ValueTo, Stop, Hash): tweens run on the engine clock; "onupdate" calls its method by name on the target.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public class iTween
{
    public enum EaseType { linear, easeOutQuart, easeOutExpo, easeOutBack }
    public enum LoopType { none, loop, pingPong }

    static readonly List<iTween> running = new List<iTween>();

    // Each frame after the scripts' Update; a teardown of the engine drops every tween.
    static iTween()
    {
        UnityHost.Host.FrameUpdated += Tick;
        UnityHost.Host.TornDown += running.Clear;
    }

    readonly GameObject target;
    readonly string kind;
    readonly Hashtable args;
    readonly Func<Vector3> get;
    readonly Action<Vector3> set;
    Vector3 from, to;
    float elapsed;
    bool started;

    iTween(GameObject target, string kind, Hashtable args, Func<Vector3> get, Action<Vector3> set)
    {
        this.target = target; this.kind = kind; this.args = args; this.get = get; this.set = set;
        running.Add(this);
    }

    /// <summary>Keys are read in lower case ("easeType" is "easetype").</summary>
    public static Hashtable Hash(params object[] args)
    {
        var hash = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) hash[((string)args[i]).ToLowerInvariant()] = args[i + 1];
        return hash;
    }

    static bool Local(Hashtable args) => args["islocal"] is bool b && b;

    /// <summary>"position" (world, or local with "islocal").</summary>
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        if (Local(args)) new iTween(target, "move", args, () => t.localPosition, v => t.localPosition = v);
        else new iTween(target, "move", args, () => t.position, v => t.position = v);
    }

    /// <summary>"scale" (local scale).</summary>
    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        new iTween(target, "scale", args, () => t.localScale, v => t.localScale = v);
    }

    /// <summary>"rotation" in Euler angles (world, or local with "islocal"), the short way round.</summary>
    public static void RotateTo(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        if (Local(args)) new iTween(target, "rotate", args, () => t.localRotation.eulerAngles, v => t.localRotation = Quaternion.Euler(v));
        else new iTween(target, "rotate", args, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v));
    }

    /// <summary>"from" to "to" (floats), each step sent to "onupdate" on "onupdatetarget" (the target by default).</summary>
    public static void ValueTo(GameObject target, Hashtable args)
    {
        var receiver = args["onupdatetarget"] as GameObject ?? target;
        var tween = new iTween(target, "value", args, null, v => Send(receiver, (string)args["onupdate"], v.x));
        tween.from = new Vector3(Convert.ToSingle(args["from"]), 0, 0);
        tween.to = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
    }

    public static void Stop(GameObject target) { running.RemoveAll(t => t.target == target); }

    // SendMessage-like: every component of the receiver with a method of that name taking the value.
    static void Send(GameObject receiver, string method, float value)
    {
        if (method == null || receiver == null) return;
        foreach (var c in receiver.GetComponents<MonoBehaviour>())
            c.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(float) }, null)?.Invoke(c, new object[] { value });
    }

    float Number(string key) => args[key] == null ? 0f : Convert.ToSingle(args[key]);

    static void Tick()
    {
        foreach (iTween t in running.ToArray())
        {
            if (!running.Contains(t)) continue;
            if (t.target == null) { running.Remove(t); continue; }
            if (!t.target.activeInHierarchy) continue;
            try { if (t.Advance(Time.deltaTime)) running.Remove(t); }
            catch (Exception e) { running.Remove(t); Debug.LogException(e is TargetInvocationException ? e.InnerException : e); }
        }
    }

    // Moves on by dt; true once done. On starting (after "delay") it replaces a running tween of its kind on the same object.
    bool Advance(float dt)
    {
        elapsed += dt;
        float position = elapsed - Number("delay"), time = Number("time");
        if (position < 0) return false;
        if (!started)
        {
            started = true;
            running.RemoveAll(o => o != this && o.started && o.target == target && o.kind == kind);
            if (get != null)
            {
                from = get();
                to = (Vector3)args[kind == "move" ? "position" : kind == "scale" ? "scale" : "rotation"];
                if (kind == "rotate") to = from + new Vector3(Turn(from.x, to.x), Turn(from.y, to.y), Turn(from.z, to.z));
            }
        }
        var loop = args["looptype"] is LoopType l ? l : LoopType.none;
        float p = time > 0 ? position / time : 1;
        if (loop == LoopType.none && p >= 1) { set(to); return true; }
        int cycle = (int)Math.Floor(p);
        float f = p - cycle;
        if (loop == LoopType.pingPong && cycle % 2 == 1) f = 1 - f;
        float e = Ease(args["easetype"] is EaseType et ? et : EaseType.easeOutExpo, f);
        set(from + (to - from) * e);
        return false;
    }

    // The angle from a to b the short way, -180..180.
    static float Turn(float a, float b) { float d = (b - a) % 360; return d > 180 ? d - 360 : d < -180 ? d + 360 : d; }

    static float Ease(EaseType type, float t)
    {
        switch (type)
        {
            case EaseType.linear: return t;
            case EaseType.easeOutQuart: return 1 - (float)Math.Pow(1 - t, 4);
            case EaseType.easeOutBack: { const float c1 = 1.70158f, c3 = c1 + 1; return 1 + c3 * (float)Math.Pow(t - 1, 3) + c1 * (float)Math.Pow(t - 1, 2); }
            default: return t >= 1 ? 1 : 1 - (float)Math.Pow(2, -10 * t);
        }
    }
}
