/*
 * Runs a single-instance WebRTC conference room that streams low-resolution local video and shows
 * one chosen peer, picked by seat number. Join creates a conference ICall, configures video-only
 * media and listens on RoomPrefix plus the room id. When a peer is accepted each side sends
 * "seat,device", and OnNewMessage maps seats to connection ids in connectList. Frame events draw
 * the local stream and the target seat's stream into RawImages and fire the join callback on the
 * first target frame. Failures go through CheckRetry, which either reports a LeaveType once or
 * rebuilds and rejoins. CleanupCall disposes the call and clears all room state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Byn.Media;
using Byn.Net;
using UnityEngine;
using UnityEngine.UI;

public class RoomRTC : MonoBehaviour
{
    public enum LeaveType
    {
        TargetIsGone,
        ConnectionFailed,
        CallEnded,
        InitFailed,
        WaitingFailed,
    }

    public RawImage myImage;
    public RawImage targetImage;

    public string signalingServer;
    public string iceServer;
    public string iceId;
    public string icePw;
    private ICall call = null;

    //플레이어 연결.
    //Will be identified by the connection id given by the network layer. For this to work we need to implement the 2-Way Handshake to tell the newly connected party their networkid.
    //이게 있으므로, intialization이 필요없음.
    private static readonly ConnectionId NoneConnection = new ConnectionId(-2);
    /// <summary>
    /// Frames arriving with this id are drawn as the local picture; targetConnectionId holds
    /// NoneConnection while no target connection is known.
    /// </summary>
    private static readonly ConnectionId myConnection = new ConnectionId(-1);

    private Texture2D renderTextureMine;
    private Texture2D renderTextureOther;

    /// <summary>
    /// Set when the target wait starts and zeroed to cancel it; CoroutineWaitTarget polls this
    /// value.
    /// </summary>
    private float waitTimeStamp = 0;

    private Action eventJoinCompleted;
    private Action<LeaveType> eventLeave;

    /// <summary>
    /// One peer's connection id and the device code it announced, stored per seat number in
    /// connectList.
    /// </summary>
    private class ConnectData
    {
        public readonly ConnectionId id;
        public readonly int device;

        public ConnectData(ConnectionId _id ,int _device)
        {
            this.id = _id;
            this.device = _device;
        }
    }

    private int targetSeatNo = -1;
    private ConnectionId targetConnectionId = RoomRTC.NoneConnection;
    /// <summary>
    /// Filled only by OnNewMessage, so a seat appears here only after that peer's "seat,device"
    /// message has arrived.
    /// </summary>
    private Dictionary<int, ConnectData> connectList = new Dictionary<int, ConnectData>();

    private int device;
    /// <summary>
    /// Counts consecutive init or listen failures in CheckRetry; reset to 0 when the call reports
    /// WaitForIncomingCall.
    /// </summary>
    private int retry;

    //검사용 스트링
    //이 스트링을 갱신하면서 initialization 함.
    private string lastRoomID = string.Empty;

    private const string RoomPrefix = "cydaria";


    #region singleton

    private static RoomRTC thisInstance = null;

    private void Awake()
    {
        // A second RoomRTC throws, since every static entry point works on thisInstance.
        if (thisInstance != null) { throw new Exception(); }
        thisInstance = this;
    }

    #endregion

    #region class method

    //한번만 불리는 한계를 설정함.
    private void CallJoinEventOneTime()
    {
        if (this.eventJoinCompleted == null) { return; }

        this.eventJoinCompleted();
        this.eventJoinCompleted = null;
    }

    //타겟 정보를 해제하여 상대방 화면이 갱신되지 않도록 함.
    private void _ReleaseTarget()
    {
        this.targetSeatNo = -1;
        this.targetConnectionId = RoomRTC.NoneConnection;
        this.waitTimeStamp = 0f;

        // Stopping by name works because _Join always starts this coroutine by name.
        StopCoroutine ("CoroutineWaitTarget");
    }

    public static void ReleaseTarget() { thisInstance._ReleaseTarget();}

    //설정된 timer가 아닌, connection lost timeout등에 따라 상대가 접속 끊김을 트리거함.
    public static void TargetExit()
    {
        thisInstance.CallOnceLeaveEvent (LeaveType.TargetIsGone);
    }

    //seatNo를 지정하지 않으면 Target의 feild를 보이지 않도록 설정함.
    public static void Join(string roomID)
    {
        // Null callbacks leave any stored ones untouched; CheckRetry uses this overload to rebuild
        // the call after CleanupCall has cleared them.
        thisInstance._Join (roomID, -1, null, null);
    }

    public static void Join(string roomID, int _targetSeatNo, Action joinCompleted, Action<LeaveType> leave, RawImage targetImage, RawImage myImage)
    {
        // The images are replaced before _Join so frames arriving for this join are drawn into the
        // caller's RawImages.
        thisInstance.myImage = myImage;
        thisInstance.targetImage = targetImage;

        thisInstance._Join(roomID, _targetSeatNo, joinCompleted, leave);
    }

    private void UpdateTargetSeat (int _targetSeatNo)
    {
        // A seat that has not announced itself yet leaves the target at NoneConnection;
        // OnNewMessage fills it in when that seat's message arrives.
        if (this.connectList.ContainsKey(_targetSeatNo))
        {
            this.targetConnectionId = this.connectList[_targetSeatNo].id;
        }
        else
        {
            this.targetConnectionId = RoomRTC.NoneConnection;
        }

        this.targetSeatNo = _targetSeatNo;
    }

    private IEnumerator CoroutineWaitTarget()
    {
        // Any code that zeroes waitTimeStamp ends the loop at its next 0.3 s poll.
        waitTimeStamp = Time.realtimeSinceStartup;

        float timeStamp = Time.realtimeSinceStartup;
        while (true)
        {
            yield return new WaitForSeconds(0.3f);

            //서버에서 해제.
            if (waitTimeStamp == 0f) { yield break; }

            //타임아웃 나올 경우.
            if (Time.realtimeSinceStartup - waitTimeStamp > 12f) { break; }
        }

        //타임아웃이 나오므로 이벤트를 발생시키고 RTC를 해제함.
        CallOnceLeaveEvent (LeaveType.WaitingFailed);
    }

    //Roomname을 지정하면 init상태로 초기화됨.
    private void _Join(string roomID, int _targetSeatNo, Action joinCompleted, Action<LeaveType> leave)
    {
        // A negative seat means no target: no wait is started and the target image is not driven.
        if (_targetSeatNo > -1)
        {
            //상대방이 접속되어 있지 않으면 12초 내에 응답을 받지 못할 경우 타임아웃 처리함.
            if (!this.connectList.ContainsKey(_targetSeatNo))
            {
                StopCoroutine("CoroutineWaitTarget");
                // Restarting keeps a single wait running and restarts its timer.
                StartCoroutine("CoroutineWaitTarget");
            }

            //join이 되있는 상태에서 join을 호출했을 경우 대비용으로 여기에 위치시킴.
            if (this.connectList.Count > 0)
            {
                // Only when peers are already known, so a repeated Join while connected retargets
                // at once; otherwise OnNewMessage sets the connection later.
                UpdateTargetSeat(_targetSeatNo);
            }
        }

        if (joinCompleted != null) { this.eventJoinCompleted = joinCompleted; }
        if (leave         != null) { this.eventLeave = leave;                 }

        //버튼을 누를 때 상태표시 갱신.
        if (_targetSeatNo > -1) { this.targetSeatNo = _targetSeatNo; }

        // An existing call is kept: a repeated Join only changes the target and callbacks, and the
        // room id is ignored until the call is disposed.
        if (this.call != null) { return; }

        NetworkConfig config = new NetworkConfig
        {
            IceServers =
            {
                new IceServer(iceServer, iceId, icePw),
            },
            SignalingUrl = signalingServer,
            IsConference = true
        };
        
        // Stored with the prefix; CheckRetry strips RoomPrefix again before passing it to Join,
        // which re-adds it.
        lastRoomID = RoomPrefix + roomID;

        call = UnityCallFactory.Instance.Create(config);
        if (this.call == null)
        {
            Debug.Log("Failed to create the call");
            // Without a leave callback this retries; with one it reports InitFailed and resets.
            CheckRetry(LeaveType.InitFailed);
            return;
        }
        Debug.Log("Call created!");

        call.CallEvent += Call_CallEvent;

        // Video only, ideally 160x120 at 10 fps; audio is off.
        MediaConfig mediaConfig = new MediaConfig
        {
            Video = true,
            Audio = false,
            IdealWidth  = 160,
            IdealHeight = 120,
            IdealFrameRate = 10,
        };
        this.call.Configure(mediaConfig);

        call.Listen(lastRoomID);
    }

    public static void Leave()
    {
        thisInstance.ResetCall();
    }

    public static bool CheckCall()
    {
        return (thisInstance.call == null) ? false : true;
    }

    #endregion

    #region RTC methods

    private void OnNewCall(CallAcceptedEventArgs args)
    {
        // Announces this client's seat and device code to each accepted peer in the "seat,device"
        // form OnNewMessage parses.
        this.call.Send(DataManager.instance.mMySeatNo.ToString() + "," + this.device.ToString());
    }

    private void OnCallEnded(CallEndedEventArgs args)
    {
		int pos = -1;
        // Connections that never announced a seat are not in connectList and are ignored.
        foreach (var i in connectList)
		{
			if (i.Value.id == args.ConnectionId)
			{
				pos = i.Key;
				break;
			}
		}

		if (pos == -1)
		{
			return;
		}

        connectList.Remove(pos);

        // Only the target's departure reports TargetIsGone; targetConnectionId keeps its old value
        // here.
        if (this.targetConnectionId == args.ConnectionId)
        {
            CallOnceLeaveEvent(LeaveType.TargetIsGone);
        }
    }

    private int GetDeviceInfo(ConnectionId _id)
    {
        foreach (var i in connectList)
        {
            if (i.Value.id == _id)
            {
                return i.Value.device;
            }
        }
        // Unknown connections yield device 0, which CorrectTexture treats like any device other
        // than 1.
        return 0;
    }

    private void UpdateFrame(ConnectionId id, RawFrame frame)
    {
        // The local preview is drawn only while a target seat is set.
        if (myConnection == id && this.targetSeatNo > -1)
        {
			UpdateTexture(ref renderTextureMine, frame);
            myImage.texture = renderTextureMine;

            CorrectTexture(id, this.myImage, this.renderTextureMine, 160, 120);
        }
		// Frames from peers other than the target are dropped.
		if (targetConnectionId == id)
		{
			UpdateTexture(ref renderTextureOther, frame);
            targetImage.texture = renderTextureOther;

            CorrectTexture(id, this.targetImage, this.renderTextureOther, 320, 240);

            //상대방 최초 접속일 경우.
            CallJoinEventOneTime();
        }
    }

    private void CorrectTexture(ConnectionId id, RawImage rawimgae, Texture renderTexture, float w, float h)
    {
        rawimgae.texture = renderTexture;
        // Example: for the target image with w=320 and h=240, device 1 gives sizeDelta (240, 320)
        // rotated 180 degrees; any other device gives (320, 240) rotated 90 degrees.
        var dev = this.device;
        if (id != myConnection)
        {
            dev = GetDeviceInfo(id);
        }

        if (dev == 1)
        {
            var trRaw = rawimgae.GetComponent<RectTransform>();
            trRaw.sizeDelta = new Vector2(h, w);
            rawimgae.transform.rotation = Quaternion.Euler(0, 0, 180);
        }
        else
        {
            var trRaw = rawimgae.GetComponent<RectTransform>();
            trRaw.sizeDelta = new Vector2(w, h);
            rawimgae.transform.rotation = Quaternion.Euler(0, 0, 90);
        }
    }

    private void UpdateTexture(ref Texture2D tex, RawFrame frame)
    {
        // Adjust the texture to the current size
        if (tex != null)
        {
            // A frame size change destroys the old texture so one of matching size is created;
            // LoadRawTextureData needs the buffer to fit the texture.
            if (tex.width != frame.Width || tex.height != frame.Height)
            {
                Destroy(tex);
                tex = null;
            }
        }
        if (tex == null)
        {
            // Make sure the texture is compatible with webrtc
            tex = new Texture2D(frame.Width, frame.Height, TextureFormat.ARGB32, false);
            tex.wrapMode = TextureWrapMode.Clamp;
        }
        tex.LoadRawTextureData(frame.Buffer);
        tex.Apply();
    }

    private void OnNewMessage(ConnectionId id, string msg)
    {
        if (string.IsNullOrEmpty(msg)) { return; }

        string[] m = msg.Split(',');
        int seatNo;
        int dev;
        // Anything other than exactly two integer fields is ignored; "3,1" gives seat 3 on device
        // 1.
        if (m.Length != 2 || !int.TryParse(m[0], out seatNo) || !int.TryParse(m[1], out dev)) { return; }

        // A seat that reconnects replaces its earlier connection id.
        if (connectList.ContainsKey(seatNo))
		{
			connectList[seatNo] = new ConnectData(id, dev);
		}
		else
		{
			connectList.Add(seatNo, new ConnectData(id, dev));
		}

        if (this.targetSeatNo > -1 && this.targetSeatNo == seatNo)
        {
            this.targetConnectionId = id;
            // Zeroing the stamp makes CoroutineWaitTarget end quietly at its next poll.
            this.waitTimeStamp = 0f;
        }
    }

    #endregion

    private void Update()
    {
        // The call is advanced only from here, once per frame, while it exists.
        if (call != null) { call.Update(); }
    }

    private void CallOnceLeaveEvent (LeaveType lt)
    {
        // Each leave callback fires at most once; it is cleared after use and by CleanupCall.
        if (this.eventLeave == null) { return; }

        this.eventLeave (lt);
        this.eventLeave = null;
    }

    //////////////////////////////////////////////////////////////////
    //Join을 호출했을때 나오는 오류(init상황, join상황)
    //이미 Join이 된 상황에서 접속끊김이나 타겟이 나간 상황.
    private void CheckRetry (LeaveType l)
    {
        //콜백이 없음을 의미. --> Join을 호출하지 않은경우.
        if (this.eventLeave == null)
        {
            //init, listen 도중의 오류.
            ResetCall();
            
            // The first five consecutive failures bring retry to 1 through 5, each followed by a
            // rejoin; the sixth stops retrying.
            if (++retry > 5) { return; }

            //Join 수행.
            if (this.lastRoomID != string.Empty) { Join (this.lastRoomID.Substring (RoomPrefix.Length)); }
        }
        //Join을 호출했을 경우.
        else
        {
            // The callback runs before ResetCall because CleanupCall clears eventLeave.
            CallOnceLeaveEvent (l);
            ResetCall();
        }
    }

    private void Call_CallEvent (object sender, CallEventArgs e)
    {
        switch (e.Type)
        {
            case CallEventType.CallAccepted:
                Debug.Log("Connection established");
                OnNewCall(e as CallAcceptedEventArgs);
                break;
            case CallEventType.CallEnded:
                OnCallEnded(e as CallEndedEventArgs);
                break;
            case CallEventType.ListeningFailed:
                Debug.LogError("Failed to listen for incoming calls! Server might be down!");
                CheckRetry(LeaveType.ConnectionFailed);
                break;
            case CallEventType.ConnectionFailed:
                Byn.Media.ErrorEventArgs err = e as Byn.Media.ErrorEventArgs;
                Debug.LogError(err.ErrorMessage);
                CheckRetry(LeaveType.ConnectionFailed);
                break;
            case CallEventType.FrameUpdate:
                FrameUpdateEventArgs f = e as FrameUpdateEventArgs;
                UpdateFrame(f.ConnectionId, f.Frame);
                break;
            case CallEventType.Message:
                MessageEventArgs message_e = e as MessageEventArgs;
                OnNewMessage(message_e.ConnectionId, message_e.Content);
                break;
            case CallEventType.WaitForIncomingCall:
                //연결이 완료되면 성공한 것으로 간주함.
                retry = 0;
                break;
        }
    }

    /// <summary>
    /// Leave and OnDestroy both end here: the target wait stops, peers and callbacks are forgotten
    /// without firing, then the call is disposed.
    /// </summary>
    private void CleanupCall()
    {
        _ReleaseTarget();

        connectList.Clear();

        //LeaveEvent는 호출하지 않음.
        this.eventJoinCompleted = null;
        this.eventLeave = null;

        if (call != null)
        {
            Debug.Log("Destroying call!");
            call.Dispose();
            call = null;
            Debug.Log("Call destroyed");
        }
    }

    private void OnDestroy()
    {
        CleanupCall();
        thisInstance = null;
    }

    private void ResetCall()
    {
        CleanupCall();
    }
}
