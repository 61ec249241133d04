/*
 * Video link between two peers built on a WebRTC call library. One RTCData is a video-sending
 * "call" side and another is a media-less "listen" side, each wired to its own event handler.
 * Static entry points forward to the single instance registered in Awake. Each side is set up,
 * configured and told to listen. Its handler retries after a delay on failures or ended calls, and
 * places a call when listening fails. Frames are drawn into RawImages sized and rotated by a
 * device code.
 */
using Byn.Media;
using Byn.Net;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System;

[DefaultExecutionOrder(1)]
public class WebRTC : MonoBehaviour
{
    public Text log;
    private RawImage localImage;
    private RawImage remoteImage;
    private Texture2D localTexture;
    private Texture2D remoteTexture;
    private WebCamTexture localCam;
    private int device;
    /// <summary>
    /// The single registered instance. Awake throws if a second one appears, and OnDestroy clears
    /// it again.
    /// </summary>
    private static WebRTC thisInstance;
    private Coroutine coroutineTryCall;
    private Coroutine coroutineTryListen;
    private Coroutine coroutineResetListen;
    private Coroutine coroutineResetCall;
    /// <summary>
    /// Always true here, so the delayed reset paths in StartResetListen and StartResetCall always
    /// run.
    /// </summary>
    private readonly bool retryReset = true;
    public string signaling = "ws://signaling.because-why-not.com/callapp";
    public string ice = "turn:turn.example:3478";
    public string iceID = "YOUR_ICE_USERNAME";
    public string icePW = "YOUR_ICE_PASSWORD";
    private List<string> logs = new List<string>();
    /// <summary>
    /// The preview is 160 by 120 at 10 fps; remote frames are shown at double size, 320 by 240.
    /// </summary>
    private readonly int width = 160;
    private readonly int height = 120;
    private readonly int fps = 10;
    /// <summary>
    /// Seconds before a retry after a failure, and seconds a side may wait for its peer before it
    /// is torn down and redone.
    /// </summary>
    private readonly float retryDelay = 1f;
    private readonly float resetDelay = 5f;
    private RTCData listen = new RTCData();
    private RTCData call = new RTCData();

    public static void Log(string l)
    {
        thisInstance.AddLog(l);
    }

    private void AddLog(string l)
    {
        if (log == null)
        {
            return;
        }
        if (!log.gameObject.activeSelf)
        {
            return;
        }
        // Keeps at most 16 entries: once 16 are stored, the oldest is dropped before the next one
        // is added. The text is rebuilt newest first, and nothing is recorded while the log text
        // is missing or inactive.
        if (logs.Count > 15)
        {
            logs.RemoveAt(0);
        }
        logs.Add(Time.frameCount + ": " + l + "\n");
        string text = string.Empty;
        for (int i = logs.Count - 1; i > -1; i--)
        {
            text += logs[i];
        }
        log.text = text;
    }

    private void Awake()
    {
        if (thisInstance != null)
        {
            throw new Exception();
        }
        thisInstance = this;
        // The local preview uses device code 1, which CorrectTexture maps to a 90-degree rotation.
        device = 1;
    }

    private void OnDestroy()
    {
        if (localCam != null)
        {
            localCam.Stop();
            Destroy(localCam);
            localCam = null;
        }
        _CleanUp();
        thisInstance = null;
    }

    public static void Call(string targetID, Action onListenComplete, Action<RTCData.CallEndType> onCallEnd)
    {
        thisInstance._Call(targetID, onListenComplete, onCallEnd);
    }

    private void _Call(string targetID, Action onCallComplete, Action<RTCData.CallEndType> onCallEnd)
    {
        // Stops the webcam preview, since it only plays while the listen side runs without a call
        // side; the call side's own frames can fill the preview image instead.
        ResetLocalCam(true, listen.CallInterface != null);
        call.Init(targetID, onCallComplete, onCallEnd);
        TryCall();
    }

    public static void Listen(string targetID, Action onListenComplete, Action<RTCData.CallEndType> onCallEnd, RawImage local, RawImage remote)
    {
        thisInstance._Listen(targetID, onListenComplete, onCallEnd, local, remote);
    }

    private void _Listen(string targetID, Action onListenComplete, Action<RTCData.CallEndType> onCallEnd, RawImage local, RawImage remote)
    {
        // The target images are stored only here; the preview and all frame drawing use whatever
        // was passed last.
        localImage = local;
        remoteImage = remote;
        ResetLocalCam(call.CallInterface != null, true);
        listen.Init(targetID, onListenComplete, onCallEnd);
        TryListen();
    }

    private void TryCall()
    {
        Try(call, Call_CallEvent, true);
    }

    private void TryListen()
    {
        Try(listen, Listen_CallEvent, false);
    }

    private void Try(RTCData d, CallEventHandler e, bool video)
    {
        // A side cancelled by a non-temporary hang-up ends its retry chain here. Otherwise the
        // side is rebuilt, configured and started listening; if creation fails, InitFailed is
        // reported to the caller.
        if (d.Cancel)
        {
            AddLog("Cancel");
            return;
        }
        if (d == call)
        {
            AddLog("Try - call");
        }
        else
        {
            AddLog("Try - listen");
        }


        if (!Setup(d, e))
        {
            d.TriggerCallEnded(RTCData.CallEndType.InitFailed);
            return;
        }
        Configure(d, video);
        d.Listen();
    }

    public static void CleanUp()
    {
        thisInstance._CleanUp();
    }

    private void _CleanUp()
    {
        // Stops every pending retry and reset timer before releasing both sides, so no delayed
        // action runs afterwards.
        StopAllCoroutines();
        call.CleanUp(Call_CallEvent, false);
        listen.CleanUp(Listen_CallEvent, false);
        RTCData.ClearMemory();
    }

    /// <summary>
    /// A temporary clean-up, used by the reset paths, only releases the side. A full one also marks
    /// the side cancelled, so later Try calls return at once, and re-evaluates the preview camera.
    /// Any end type other than None is reported before the release.
    /// </summary>
    private void CleanUp(RTCData d, Coroutine c, CallEventHandler e, RTCData.CallEndType t, bool temp)
    {
        if (c != null)
        {
            StopCoroutine(c);
        }
        if (t != RTCData.CallEndType.None)
        {
            d.TriggerCallEnded(t);
        }
        d.CleanUp(e);
        if (!temp)
        {
            d.Cancel = true;
            ResetLocalCam();
        }
    }

    public static void HangUp(bool _listen)
    {
        HangUp(_listen, RTCData.CallEndType.None);
    }

    public static void HangUp(bool _listen, RTCData.CallEndType t)
    {
        thisInstance._HangUp(_listen, t);
    }

    private void _HangUp(bool _listen, RTCData.CallEndType t)
    {
        _HangUp(_listen, t, false);
    }

    private void _HangUp(bool _listen, RTCData.CallEndType t, bool temp)
    {
        if (_listen)
        {
            // The chosen side's pending reset timer is stopped first so it cannot fire after the
            // hang-up.
            CheckStopCoroutine(ref coroutineResetListen);
            CleanUp(listen, coroutineTryListen, Listen_CallEvent, t, temp);
        }
        else
        {
            CheckStopCoroutine(ref coroutineResetCall);
            CleanUp(call, coroutineTryCall, Call_CallEvent, t, temp);
        }
    }

    private bool Setup(RTCData d, CallEventHandler callEvent)
    {
        // Releases any previous object for this side before creating a new one. A missing call
        // factory throws instead of returning false, so it is never reported as InitFailed.
        d.CleanUp(callEvent);
        if (UnityCallFactory.Instance == null)
        {
            AddLog("UnityCallFactory.Instance == null");
            throw new Exception("UnityCallFactory.Instance == null");
        }

        NetworkConfig networkConfig = new NetworkConfig();
        networkConfig.SignalingUrl = signaling;
        networkConfig.IceServers.Add(new IceServer(ice, iceID, icePW));
        return d.Create(networkConfig, callEvent);
    }

    private void ResetLocalCam()
    {
        ResetLocalCam(call.CallInterface != null, listen.CallInterface != null);
    }

    private void PlayLocalCam()
    {
        localCam.Play();
        AddLog("localCam.Play");
    }

    private void ResetLocalCam(bool c, bool l)
    {
        // The preview plays only when the listen side exists and the call side does not; every
        // other combination stops a playing camera. The webcam is created once, set to the first
        // front-facing device if one exists, and later calls only restart it when it has stopped.
        if (!c &&
            l)
        {
            if (localCam == null)
            {
                localCam = new WebCamTexture();
                localCam.requestedWidth = width;
                localCam.requestedHeight = height;
                localCam.requestedFPS = fps;

                foreach (var d in WebCamTexture.devices)
                {
                    if (!d.isFrontFacing)
                    {
                        continue;
                    }
                    localCam.deviceName = d.name;
                    break;
                }
            }
            else
            {
                if (localCam.isPlaying)
                {
                    return;
                }
            }
            CorrectTexture(device, localImage, localCam, width, height, true);
            PlayLocalCam();
        }
        else
        {
            if (localCam == null)
            {
                return;
            }
            if (!localCam.isPlaying)
            {
                return;
            }
            AddLog("localCam.Stop");
            localCam.Stop();
        }
    }

    private void Configure(RTCData d, bool video)
    {
        MediaConfig mediaConfig = new MediaConfig();
        // No audio is requested. The call side asks for video between 160x120 and 320x240, ideally
        // 320x240 at 10 fps; the listen side requests no media at all.
        mediaConfig.Audio = false;
        mediaConfig.Video = video;
        if (video)
        {
            mediaConfig.IdealWidth = 320;
            mediaConfig.IdealHeight = 240;
            mediaConfig.MinWidth = 160;
            mediaConfig.MinHeight = 120;
            mediaConfig.MaxWidth = 320;
            mediaConfig.MaxHeight = 240;
            mediaConfig.IdealFrameRate = fps;
        }
        d.Configure(mediaConfig);
    }

    /// <summary>
    /// Device code for the remote image: 1 when no video target is known for the local seat,
    /// otherwise the stored device info for that target.
    /// </summary>
    private int GetTargetDevice()
    {
        int index = DataManager.instance.GetVideoTargetInfo(DataManager.instance.mMySeatNo);
        if (index < 0)
        {
            return 1;
        }
        return DataManager.instance.GetDeviceInfo(index);
    }

    private IEnumerator CoroutineActionDelayed(Action a, float d)
    {
        yield return new WaitForSeconds(d);
        a.Invoke();
    }

    /// <summary>
    /// Starting a delayed action replaces any pending one in the same slot, so each slot holds at
    /// most one timer.
    /// </summary>
    private void CallActionDelayed(ref Coroutine c, Action a, float d)
    {
        if (c != null)
        {
            StopCoroutine(c);
        }
        c = StartCoroutine(CoroutineActionDelayed(a, d));
    }

    private void CheckStopCoroutine(ref Coroutine c)
    {
        if (c == null)
        {
            return;
        }
        StopCoroutine(c);
        c = null;
    }

    /// <summary>
    /// Delayed retry: cancels the side's reset timer, releases the side, then runs TryCall again
    /// after d seconds.
    /// </summary>
    private void TryCall(float d)
    {
        CheckStopCoroutine(ref coroutineResetCall);
        call.CleanUp(Call_CallEvent);
        CallActionDelayed(ref coroutineTryCall, TryCall, d);
    }

    private void TryListen(float d)
    {
        CheckStopCoroutine(ref coroutineResetListen);
        listen.CleanUp(Listen_CallEvent);
        CallActionDelayed(ref coroutineTryListen, TryListen, d);
    }

    /// <summary>
    /// Reset path: a temporary hang-up with no end report, then a fresh listen after retryDelay.
    /// The side is not cancelled, so the retry goes ahead.
    /// </summary>
    private void ResetListen()
    {
        _HangUp(true, RTCData.CallEndType.None, temp: true);
        TryListen(retryDelay);
    }

    /// <summary>
    /// Armed when a side waits for its peer or falls back to calling. If no CallAccepted stops it
    /// within resetDelay (5 seconds), the side is torn down and retried.
    /// </summary>
    private void StartResetListen()
    {
        if (!retryReset)
        {
            return;
        }
        CallActionDelayed(ref coroutineResetListen, ResetListen, resetDelay);
    }

    private void ResetCall()
    {
        _HangUp(false, RTCData.CallEndType.None, temp: true);
        TryCall(retryDelay);
    }

    private void StartResetCall()
    {
        if (!retryReset)
        {
            return;
        }
        CallActionDelayed(ref coroutineResetCall, ResetCall, resetDelay);
    }

    private void Listen_CallEvent(object sender, CallEventArgs args)
    {
        if (args.Type == CallEventType.ConfigurationFailed)
        {
            AddLog("Listen-ConfigurationFailed");
            TryListen(retryDelay);
            return;
        }
        if (args.Type == CallEventType.ConnectionFailed)
        {
            AddLog("Listen-ConnectionFailed");
            TryListen(retryDelay);
            return;
        }
        // When listening fails, the side places a call instead and arms a reset in case that
        // stalls.
        if (args.Type == CallEventType.ListeningFailed)
        {
            AddLog("Listen-ListeningFailed");
            listen.Call();
            StartResetListen();
            return;
        }
        if (args.Type == CallEventType.CallAccepted)
        {
            CheckStopCoroutine(ref coroutineTryListen);
            CheckStopCoroutine(ref coroutineResetListen);
            AddLog("Listen-CallAccepted");
            return;
        }
        if (args.Type == CallEventType.CallEnded)
        {
            AddLog("Listen-CallEnded");
            TryListen(retryDelay);
            return;
        }
        if (args.Type == CallEventType.FrameUpdate)
        {
            FrameUpdateEventArgs frameUpdateEventArgs = args as FrameUpdateEventArgs;
            // Only frames with a real connection id come from the peer. Each one triggers the
            // connected notice and redraws the remote image at 320x240 with the peer's device
            // orientation.
            if (frameUpdateEventArgs.ConnectionId != ConnectionId.INVALID)
            {
                UnityMediaHelper.UpdateTexture(ref remoteTexture, frameUpdateEventArgs.Frame, frameUpdateEventArgs.Format);
                listen.TriggerCallConnected();
                CorrectTexture(GetTargetDevice(), remoteImage, remoteTexture, width * 2, height * 2, false);
            }
            return;
        }
        if (args.Type == CallEventType.WaitForIncomingCall)
        {
            StartResetListen();
            return;
        }
    }

    private void Call_CallEvent(object sender, CallEventArgs args)
    {
        if (args.Type == CallEventType.ConfigurationFailed)
        {
            AddLog("Call-ConfigurationFailed");
            TryCall(retryDelay);
            return;
        }
        if (args.Type == CallEventType.ConnectionFailed)
        {
            AddLog("Call-ConnectionFailed");
            TryCall(retryDelay);
            return;
        }
        if (args.Type == CallEventType.ListeningFailed)
        {
            AddLog("Call-ListeningFailed");
            call.Call();
            StartResetCall();
            return;
        }
        // Unlike the listen side, the call side reports the connection when the call is accepted
        // rather than on received frames.
        if (args.Type == CallEventType.CallAccepted)
        {
            CheckStopCoroutine(ref coroutineTryCall);
            CheckStopCoroutine(ref coroutineResetCall);
            AddLog("Call-CallAccepted");
            call.TriggerCallConnected();
            return;
        }
        if (args.Type == CallEventType.CallEnded)
        {
            AddLog("Call-CallEnded");
            TryCall(retryDelay);
            return;
        }
        if (args.Type == CallEventType.FrameUpdate)
        {
            FrameUpdateEventArgs frameUpdateEventArgs = args as FrameUpdateEventArgs;
            // Frames with the invalid connection id are this side's own camera; they are drawn
            // into the preview only while the listen side exists.
            if (frameUpdateEventArgs.ConnectionId == ConnectionId.INVALID &&
                listen.CallInterface != null)
            {
                UnityMediaHelper.UpdateTexture(ref localTexture, frameUpdateEventArgs.Frame, frameUpdateEventArgs.Format);
                CorrectTexture(device, localImage, localTexture, width, height, false);
            }
            return;
        }
        if (args.Type == CallEventType.WaitForIncomingCall)
        {
            StartResetCall();
            return;
        }
    }

    /// <summary>
    /// Device code 2 turns local images 270 degrees, and turns remote images 180 degrees with width
    /// and height swapped. Code 1 turns both 90 degrees. Any other code keeps local images upright
    /// and turns remote ones 180 degrees. Example: a remote image at 320x240 with code 2 gets a
    /// sizeDelta of 240x320.
    /// </summary>
    private void CorrectTexture(int device, RawImage rawimgae, Texture renderTexture, float w, float h, bool local)
    {
        rawimgae.texture = renderTexture;
        if (device == 2)
        {
            RectTransform c = rawimgae.GetComponent<RectTransform>();
            if (local)
            {
                c.sizeDelta = new Vector2(w, h);
                rawimgae.transform.rotation = Quaternion.Euler(0f, 0f, 270);
            }
            else
            {
                c.sizeDelta = new Vector2(h, w);
                rawimgae.transform.rotation = Quaternion.Euler(0f, 0f, 180);
            }
        }
        else
        {
            RectTransform c = rawimgae.GetComponent<RectTransform>();
            c.sizeDelta = new Vector2(w, h);
            if (device == 1)
            {
                rawimgae.transform.rotation = Quaternion.Euler(0f, 0f, 90);
            }
            else
            {
                if (local)
                {
                    rawimgae.transform.rotation = Quaternion.identity;
                }
                else
                {
                    rawimgae.transform.rotation = Quaternion.Euler(0f, 0f, 180);
                }
            }
        }
    }

    private void Update()
    {
        // Both sides are advanced once per frame, the listen side first.
        listen.Update();
        call.Update();
    }
}
