/*
 * Wraps one ICall with its target address and two one-shot callbacks. Init stores the address and
 * callbacks and clears Cancel. Create builds the call from a NetworkConfig and attaches the event
 * handler, after which Configure, Call, Listen and Update forward to it. TriggerCallConnected and
 * TriggerCallEnded each run their callback once and then drop it. CleanUp detaches the handler and
 * disposes the call.
 */
using Byn.Media;
using System;

public class RTCData
{
    public enum CallEndType
    {
        None,
        InitFailed,
        ConfigurationFailed,
        ConnectionFailed,
        ListeningFailed,
        TargetIsGone,
        TargetBusy,
        CallEnded,
    }

    private ICall call;

    private Action onConnected;
    private Action<CallEndType> onCallEnded;

    private bool cancel;
    private string address = string.Empty;

    public ICall CallInterface
    {
        get { return this.call; }
    }

    public bool Cancel
    {
        get { return this.cancel; }
        set { this.cancel = value; }
    }

    /// <summary>
    /// Call, Listen and Configure dereference the call directly, so Create must have returned true
    /// first.
    /// </summary>
    public void Call() { this.call.Call (this.address); }
    public void Listen() { this.call.Listen (this.address); }

    public void Init(string _address, Action _onConnected, Action<CallEndType> _onCallEnded)
    {
        this.address = _address;

        this.onConnected = _onConnected;
        this.onCallEnded = _onCallEnded;

        this.cancel = false;
    }

    public bool Create(NetworkConfig netConf, CallEventHandler e)
    {
        this.call = UnityCallFactory.Instance.Create (netConf);
        if (this.call == null) { return false; }

        // Removing before adding keeps the handler attached at most once.
        this.call.CallEvent -= e;
        this.call.CallEvent += e;

        return true;
    }

    public void Configure(MediaConfig c)
    {
        this.call.Configure (c);
    }

    public void CleanUp(CallEventHandler e)
    {
        CleanUp (e, true);
    }

    public void CleanUp(CallEventHandler e, bool clearMemory)
    {
        if (this.call != null)
        {
            this.call.CallEvent -= e;

            this.call.Dispose();
            this.call = null;

            if (clearMemory == true) { ClearMemory(); }
        }
    }

    /// <summary>
    /// Forces a full collection and waits for finalizers; the one-argument CleanUp runs it after
    /// disposing.
    /// </summary>
    public static void ClearMemory()
    {
        GC.Collect();
        GC.WaitForPendingFinalizers();
    }

    public void TriggerCallConnected()
    {
        onConnected?.Invoke();
        // Cleared after use, so a repeated trigger does nothing until Init stores a new callback.
        onConnected = null;
    }

    public void TriggerCallEnded (CallEndType t)
    {
        onCallEnded?.Invoke (t);
        onCallEnded = null;
    }

    public void Update()
    {
        if (this.call == null) { return; }

        this.call.Update();
    }
}
