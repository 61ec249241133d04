/*
 * Keeps TCP connections to an account, lobby and game server in one Network component that
 * survives scene loads, with one NetworkConnection per slot. Login runs as a chain: connect to the
 * account server and send LOGIN_REQ; on success, connect to the lobby address from the reply and
 * send ENTER_LOBBY_REQ. The game connection opens only when ConnectGameServer is called. Each
 * NetworkConnection connects synchronously with a timeout and reads length-prefixed packets on
 * socket callback threads into a locked queue. Its Update, driven by Network.FixedUpdate, drains
 * that queue on the main thread as "net_" events, sends pings and retries lost connections.
 */
using UnityEngine;
using CYDARIA.Packet;
using UnityEngine.Events;
using BestHTTP.PlatformSupport.TcpClient.General;
using System.IO;
using System;
using System.Net.Sockets;
using System.Collections;
using System.Collections.Generic;

public class Network : MonoBehaviour 
{
    /// <summary>
    /// The values index _connections, and NUM_CONNECTION (3) is the slot count that sizes the
    /// array, so any new type must come before it.
    /// </summary>
    public enum CONNECTION_TYPE
    {
        CONNECTION_TYPE_ACCOUNT,
        CONNECTION_TYPE_LOBBY,
        CONNECTION_TYPE_GAME,
        NUM_CONNECTION
    }

    /// <summary>
    /// Tracks only login progress. StartConnect, LOGIN_RES and ENTER_LOBBY_RES set it, separately
    /// from each connection's own ConnectionState.
    /// </summary>
    public enum STATE
    {
        NOT_CONNECTED = 0,
        CONNECTING_ACCOUNT,
        CONNECTED_ACCOUNT,
        CONNECTING_LOBBY,
        CONNECTED_LOBBY
    }

    private static Network network = null;
    public static Network instance
    {
        get { return network; }
    }

    STATE _state = STATE.NOT_CONNECTED;

    /// <summary>
    /// Slots stay null until the first instance runs InitConnect in Start, which is why callers
    /// check for null.
    /// </summary>
    NetworkConnection[] _connections = new NetworkConnection[(int)CONNECTION_TYPE.NUM_CONNECTION];

    void Start()
    {
        // A second Network, such as one from a reloaded scene, is destroyed. The surviving
        // instance then closes and rebuilds all its connections.
        if(instance != null)
        {
            DestroyImmediate(gameObject);
            instance.CloseAllConnection();
        }
        else
        {
            DontDestroyOnLoad(this);
            network = this;
            InitConnect();
        }
    }

    /// <summary>
    /// Replaces every slot with a fresh NotConnected connection without closing the old sockets, so
    /// callers holding live connections must Disconnect them first, as CloseAllConnection does.
    /// </summary>
    public void InitConnect()
    {
        for (int i = 0; i < (int)CONNECTION_TYPE.NUM_CONNECTION; ++i)
        {
            _connections[i] = new NetworkConnection();
            _connections[i].Init((CONNECTION_TYPE)i);
        }

        _state = STATE.NOT_CONNECTED;
    }

    public void CloseAllConnection()
    {
        for (int i = 0; i < (int)CONNECTION_TYPE.NUM_CONNECTION; ++i)
        {
            if (_connections[i] != null)
                _connections[i].Disconnect();
        }
        InitConnect();
    }

	/// <summary>
	/// Only this slot is reset; _state is left unchanged.
	/// </summary>
	public void CloseConnection(CONNECTION_TYPE connectionType)
	{
		int i = (int)connectionType;
		if (_connections[i] != null)
		{
			_connections[i].Disconnect();
			_connections[i] = new NetworkConnection();
			_connections[i].Init((CONNECTION_TYPE)i);
		}
	}

    void OnDestroy()
    {
        EventManager.StopListening(this); 
    }

    /// <summary>
    /// Runs on the main thread at the physics step rate, so event handlers, pings and reconnect
    /// checks all run there.
    /// </summary>
    void FixedUpdate()
    {
        for (int i = 0; i < (int)CONNECTION_TYPE.NUM_CONNECTION; ++i)
        {
            if (_connections[i] != null)
                _connections[i].Update();
        }
    }

    void Init()
    {
        
    }

    public STATE GetCurrentState()
    {
        return _state;
    }

    /// <summary>
    /// Defaults to the lobby connection, and an empty slot reports NotConnected.
    /// </summary>
    public ConnectionState GetCurrentConnectionState(CONNECTION_TYPE connectionType = CONNECTION_TYPE.CONNECTION_TYPE_LOBBY)
    { 
        if (_connections[(int)connectionType] == null)
            return ConnectionState.NotConnected;
        return _connections[(int)connectionType].connectState;
    }

    public void StartConnect()
    {
        string ip = DataManager.instance.GetServerIp();
        // ":"[0] is the char ':'. For example, "host:7000" gives serverIP "host" and port 7000. A
        // string without a colon makes ipport[1] throw, and a non-numeric port makes Int32.Parse
        // throw.
        string[] ipport = ip.Split(":"[0]);

        string serverIP = ipport[0];
        int port = Int32.Parse(ipport[1]);

        _state = STATE.CONNECTING_ACCOUNT;

        // NetworkConnection.StartConnect blocks for up to its timeout and runs whichever callback
        // applies before returning, on this same thread.
        _connections[(int)CONNECTION_TYPE.CONNECTION_TYPE_ACCOUNT].StartConnect(serverIP, port, 
            () =>
            {
                // The listener is registered before the request goes out, so the reply cannot
                // arrive unhandled. LOGIN_RES removes it after the first reply.
                EventManager.StartListening("net_" + CYDARIA.Packet.LOGIN_RES.Key, LOGIN_RES);

                LOGIN_REQ req = new LOGIN_REQ();

                req.site_code = (int)DataManager.instance.mSiteCode;
                req.site_id = DataManager.instance.mAuthId;
                req.site_name = DataManager.instance.mAuthName;
                req.site_email = DataManager.instance.mAuthEmail;
                req.face_url = DataManager.instance.mFaceUrl;
                req.device = DataManager.instance.mDeviceName;
                req.os = DataManager.instance.mOSName;
                req.country_code = "kr";
                req.version = DataManager.instance.mVersion;
                req.access_token = DataManager.instance.mAccessToken;
            
                instance.Send(req, CONNECTION_TYPE.CONNECTION_TYPE_ACCOUNT);
            },
            () =>
            {
                // On failure every slot is reset and _state returns to NOT_CONNECTED.
                CloseAllConnection();
                InitConnect();
            });
    }

    /// <summary>
    /// An empty slot drops the packet silently. Otherwise NetworkConnection.Send decides whether
    /// the packet is written or queued.
    /// </summary>
    public void Send(IProtocol packet, CONNECTION_TYPE connectionType = CONNECTION_TYPE.CONNECTION_TYPE_LOBBY)
    {
        if (_connections[(int)connectionType] == null)
            return;

        _connections[(int)connectionType].Send(packet);
    }

    void LOGIN_RES(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.LOGIN_RES res = new CYDARIA.Packet.LOGIN_RES();
        res.Decode(stream, 0);

        if (res.err == (int)ERRCODE.ERR_NONE)
        {
            _state = STATE.CONNECTED_ACCOUNT;

            // Records the last login site, but stores the per-site id only for the guest and FB
            // site codes.
            PlayerPrefs.SetInt("SITE_CODE_LAST", (int)DataManager.instance.mSiteCode);
            switch (DataManager.instance.mSiteCode)
            {
                case CYDARIA.Packet.SITE_CODE.SITE_CODE_GUEST:
                    PlayerPrefs.SetString("SITE_GUEST", DataManager.instance.mAuthId);
                    break;
                case CYDARIA.Packet.SITE_CODE.SITE_CODE_FB:
                    PlayerPrefs.SetString("SITE_FB", DataManager.instance.mAuthId);
                    break;
            }

            DataManager.instance.mLobbyServerIP = res.lobby_server_ip;
            DataManager.instance.mLobbyServerPort = res.lobby_server_port;

            // CONNECTED_ACCOUNT is overwritten within the same call, so outside readers only ever
            // see CONNECTING_LOBBY here.
            _state = STATE.CONNECTING_LOBBY;
            ConnectLobbyServer();
        }
        else
        {
            // On an error code no lobby connection is attempted, and _state stays
            // CONNECTING_ACCOUNT.
            DataManager.instance.InitAccount();
        }

        // The listener is removed on both success and error, so a second LOGIN_RES goes unhandled
        // until StartConnect runs again.
        EventManager.StopListening("net_" + CYDARIA.Packet.LOGIN_RES.Key, LOGIN_RES);
    }

    void ENTER_LOBBY_RES(uint cmd, byte[] stream)
    {
        CYDARIA.Packet.ENTER_LOBBY_RES res = new CYDARIA.Packet.ENTER_LOBBY_RES();
        res.Decode(stream, 0);

        // On an error code _state stays CONNECTING_LOBBY.
        if (res.err == (int)CYDARIA.Packet.ERRCODE.ERR_NONE)
        {
            _state = STATE.CONNECTED_LOBBY;
        }

        EventManager.StopListening("net_" + CYDARIA.Packet.ENTER_LOBBY_RES.Key, ENTER_LOBBY_RES);
    }

    public void ConnectLobbyServer()
    {
        _connections[(int)CONNECTION_TYPE.CONNECTION_TYPE_LOBBY].StartConnect(DataManager.instance.mLobbyServerIP, DataManager.instance.mLobbyServerPort,
            () =>
            {
                EventManager.StartListening("net_" + CYDARIA.Packet.ENTER_LOBBY_RES.Key, ENTER_LOBBY_RES);

                CYDARIA.Packet.ENTER_LOBBY_REQ req = new CYDARIA.Packet.ENTER_LOBBY_REQ();
                req.auth_token = DataManager.instance.mAuthToken;

                instance.Send(req, CONNECTION_TYPE.CONNECTION_TYPE_LOBBY);
            },
            () =>
            {
                // Unity's Invoke finds the method by its name string, so renaming
                // ConnectLobbyServer silently stops this retry. Retries repeat every 3 seconds
                // until a connect succeeds.
                Invoke("ConnectLobbyServer", 3);
            });
    }

    /// <summary>
    /// eventConnected runs only after a successful connect. Each failure schedules another attempt
    /// 3 seconds later through DOTween, with the same callback and no limit.
    /// </summary>
    public void ConnectGameServer(System.Action eventConnected)
    {
        _connections[(int)CONNECTION_TYPE.CONNECTION_TYPE_GAME].StartConnect(DataManager.instance.mMyTableInfo.server_info.host, DataManager.instance.mMyTableInfo.server_info.port,
            () =>
            {
                eventConnected();
            }, 
            () =>
            {
                DG.Tweening.DOVirtual.DelayedCall(3, () => ConnectGameServer(eventConnected));
            });
    }
}

/// <summary>
/// One received packet. cmd and err come from its header, and stream holds the whole packet, header
/// included.
/// </summary>
public class ProcessToken
{
    public uint cmd;
    public int err;
    public MemoryStream stream;
}

public class NetworkConnection
{
    /// <summary>
    /// Written from the main thread and also from socket callback threads through OnLostConnection.
    /// </summary>
    public ConnectionState connectState;

    Network.CONNECTION_TYPE mConnectType;

    BestHTTP.PlatformSupport.TcpClient.General.TcpClient m_clientSocket;
    /// <summary>
    /// Accumulates received bytes. m_readBufferOffset counts the valid bytes at its start.
    /// </summary>
    byte[] m_readBuffer;
    int m_readBufferOffset = 0;

    NetworkStream outStream = null;

    /// <summary>
    /// Set by ConnectCallback only when EndConnect succeeds; StartConnect waits on it.
    /// </summary>
    System.Threading.ManualResetEvent allDone = new System.Threading.ManualResetEvent(false);


    private System.DateTime lastReconnectTime = System.DateTime.Now;
    private System.DateTime lastPingTime = System.DateTime.Now;

    /// <summary>
    /// In seconds, both the connect timeout and the interval between reconnect attempts.
    /// waitTimeForPing is the interval between pings.
    /// </summary>
    public int waitTimeForConnect = 3;
    public int waitTimeForPing = 10;

    /// <summary>
    /// ProcessData fills it on IO threads and Update drains it on the main thread, both under
    /// lock(tokens).
    /// </summary>
    Queue<ProcessToken> tokens;

    Queue<CYDARIA.Packet.IProtocol> fail_packets = new Queue<CYDARIA.Packet.IProtocol>();

    private string m_serverIP;
    private int m_serverPort;

    void Start()
    {

    }

    System.Action _eventConnected = null;
    System.Action _eventConnectFailed = null;

    /// <summary>
    /// While NotConnected, packets already queued are not dispatched and no reconnect is tried.
    /// </summary>
    public void Update()
    {
        if (connectState == ConnectionState.NotConnected)
            return;

        // Process : cmd, stream 
        // Recv Dispatch
        while(tokens.Count > 0)
        {
            ProcessToken token;
            lock (tokens) token = tokens.Dequeue();

            if (token.err != 0)
            {
                ServerManager.instance.CheckErrorMsg(token.err);
            }

            Log(token.cmd, token.err);

            // The event name "net_" plus the command number matches listeners registered as "net_"
            // plus a packet Key. GetBuffer returns the stream's underlying array, which starts
            // with the header and can be longer than the packet.
            EventManager.TriggerEvent("net_" + token.cmd, token.cmd, token.stream.GetBuffer());
        }

        if (connectState == ConnectionState.AwaitReconnect)
        {
            TimeSpan reconnectTimeout = System.DateTime.Now - lastReconnectTime;
            
            if (reconnectTimeout.TotalSeconds >= waitTimeForConnect)
            {
                lastReconnectTime = System.DateTime.Now;

                // This call replaces the stored success and failure callbacks, so the callbacks
                // from the original connect are no longer used. For a game connection,
                // reconnecting re-enters the table with is_reconnect = 1.
                StartConnect(m_serverIP, m_serverPort, 
                    () =>
                    {
                        switch(mConnectType)
                        {
                            case Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME:
                                ENTER_TABLE_REQ req = new ENTER_TABLE_REQ();
                                req.auth_token = DataManager.instance.mAuthToken;
                                req.is_reconnect = 1;
                                Network.instance.Send(req, Network.CONNECTION_TYPE.CONNECTION_TYPE_GAME);
                                break;
                        }
                    },
                    null);
            }
        }
        else if (connectState == ConnectionState.Connected)
        {
            //Ping

            TimeSpan pingTimeout = System.DateTime.Now - lastPingTime;
            // Pings go through Send, so they use the same framing and are only sent while
            // Connected.
            if (pingTimeout.TotalSeconds >= waitTimeForPing)
            {
                lastPingTime = System.DateTime.Now;
                
                PING_REQ req = new PING_REQ();
                Send(req);
            }
        }
    }

    /// <summary>
    /// Must run before Update or StartConnect, because tokens is created here. The read buffer is
    /// 163840 bytes, which also caps the packet length.
    /// </summary>
    public void Init(Network.CONNECTION_TYPE connectType)
    {
        mConnectType = connectType;

        tokens = new Queue<ProcessToken>();
        connectState = ConnectionState.NotConnected;
        m_readBuffer = new byte[4096 * 40];
    }
    
    public void StartConnect(string serverIP, int serverPort, System.Action eventConnected, System.Action eventConnectFailed)
    {
        _eventConnected = eventConnected;
        _eventConnectFailed = eventConnectFailed;

        m_serverIP = serverIP;
        m_serverPort = serverPort;
        // Disconnect leaves AwaitReconnect untouched, so a retry from Update still takes the
        // AttemptingReconnect path below.
        if (connectState != ConnectionState.NotConnected)
        {
            Disconnect();
        }

        bool isIpv6 = false;
        System.Net.IPAddress[] addresses = System.Net.Dns.GetHostAddresses(m_serverIP);

        if (addresses.Length <= 0) // ip 주소를 받아오지 못하면...정상적인 망이 아닌경우
        {
            return;
        }

        System.Net.IPEndPoint remoteIpEndPoint = null;
        System.Net.IPAddress CurrentAddress = null;

        // The first IPv6 address wins; otherwise the last IPv4 address seen is used. For example,
        // [IPv4 A, IPv6 B] picks B and opens an IPv6 socket.
        foreach (var address in addresses)
        {
            if (address.AddressFamily == AddressFamily.InterNetworkV6) // IPV6 일때
            {
                isIpv6 = true;
                CurrentAddress = address;
                break;
            }
            else if (address.AddressFamily == AddressFamily.InterNetwork)  // IPV4 일때
            {
                CurrentAddress = address;
            }
        }

        remoteIpEndPoint = new System.Net.IPEndPoint(CurrentAddress, serverPort);

        if (isIpv6)
        {
            m_clientSocket = new BestHTTP.PlatformSupport.TcpClient.General.TcpClient(AddressFamily.InterNetworkV6);
        }
        else
        {
            m_clientSocket = new BestHTTP.PlatformSupport.TcpClient.General.TcpClient(AddressFamily.InterNetwork);
        }

        try
        {
            if (connectState == ConnectionState.NotConnected)
            {
                connectState = ConnectionState.AttemptingConnect;
            }
            else if (connectState == ConnectionState.AwaitReconnect)
            {
                connectState = ConnectionState.AttemptingReconnect;
            }

            // Reset before BeginConnect so that a signal left over from an earlier connect cannot
            // end this wait.
            allDone.Reset();

            System.IAsyncResult result = m_clientSocket.BeginConnect(CurrentAddress, serverPort, ConnectCallback, null);

            // Blocks the calling thread for up to waitTimeForConnect (3) seconds. A connect that
            // fails in ConnectCallback never sets the event, so it is also reported as a timeout
            // here.
            bool success = allDone.WaitOne(TimeSpan.FromSeconds(waitTimeForConnect));
            if (!success)
            {
                m_clientSocket.Close();
                m_clientSocket = null;

                if(_eventConnectFailed != null)
                    _eventConnectFailed();

                UnityEngine.Debug.LogError(string.Format("Client unable to connect. Failed(" + serverIP + ":" + serverPort + ", " + connectState));
                // A failed first attempt goes to ConnectionChecker. A failed reconnect returns to
                // AwaitReconnect and shows the indicator, so Update tries again after
                // waitTimeForConnect.
                if (connectState == ConnectionState.AttemptingConnect)
                    ConnectionChecker.Instance.DoConnectionIsFailed();
                else if (connectState == ConnectionState.AttemptingReconnect)
                {
                    connectState = ConnectionState.AwaitReconnect;
                    SceneLoader.Instance.SetIndicator(true);
                }
            }
            else
            {
                EndConnect();
            }
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(string.Format("Client exception on beginconnect: {0}", e.Message));
            if (_eventConnectFailed != null)
                _eventConnectFailed();
            if (connectState == ConnectionState.AttemptingReconnect)
                connectState = ConnectionState.AwaitReconnect;
        }
    }

    /// <summary>
    /// AwaitReconnect is kept so that the connection is still retried from Update after the socket
    /// is closed.
    /// </summary>
    public void Disconnect()
    {
        if (connectState == ConnectionState.NotConnected)
            return;

        if (m_clientSocket != null)
        {
            m_clientSocket.Close();
            m_clientSocket = null;
        }
        // Discards any partially received packet, so the next connection starts with an empty
        // buffer.
        m_readBufferOffset = 0;

        if (connectState != ConnectionState.AwaitReconnect)
            connectState = ConnectionState.NotConnected;
    }



    public void ConnectCallback(System.IAsyncResult ar)
    {
        // A refused or timed-out connect is left to StartConnect's wait, which reports it.
        try
        {
            m_clientSocket.EndConnect(ar);
            allDone.Set();
        }
        catch (Exception e)
        {
            UnityEngine.Debug.LogError(string.Format("Client exception on endconnect: {0}", e.Message));
        }
    }   

    /// <summary>
    /// Reading starts before the success callback runs, so replies to requests sent inside that
    /// callback are captured.
    /// </summary>
    void EndConnect()
    {
        try
        {
            outStream = (NetworkStream)m_clientSocket.GetStream();

            m_clientSocket.NoDelay = true;
            
            BeginReceiveData();

            if (connectState == ConnectionState.AttemptingConnect)
            {
                connectState = ConnectionState.Connected;

                if (_eventConnected != null)
                    _eventConnected();
            }
            else if(connectState == ConnectionState.AttemptingReconnect)
            {
                SceneLoader.Instance.SetIndicator(false);
                connectState = ConnectionState.Connected;

                if (_eventConnected != null)
                    _eventConnected();
            }
        }
        catch (System.Exception)
        {
            m_clientSocket.Close();
            m_clientSocket = null;

            if (_eventConnectFailed != null)
                _eventConnectFailed();
        }
    }

    void OnDestroy()
    {
        if (m_clientSocket != null)
        {
            m_clientSocket.Close();
            m_clientSocket = null;
        }
    }

    void BeginReceiveData()
    {
        System.AsyncCallback callback = EndReceiveData;

        try
        {
            // Reads into the free tail of the buffer, after the m_readBufferOffset bytes already
            // held.
            m_clientSocket.GetStream().BeginRead(m_readBuffer, m_readBufferOffset, m_readBuffer.Length - m_readBufferOffset, callback, null);
        }
        catch (System.Net.Sockets.SocketException ex)
        {
            OnLostConnection(ex.Message);
        }
    }

    /// <summary>
    /// Runs on IO threads as well. Only Connected and AttemptingReconnect move to AwaitReconnect,
    /// which Update then picks up to reconnect.
    /// </summary>
    void OnLostConnection(string msg)
    {
        if (connectState == ConnectionState.Connected || connectState == ConnectionState.AttemptingReconnect)
            connectState = ConnectionState.AwaitReconnect;

        ConnectionChecker.Instance.DoConnectionCheck();
    }

    /// <summary>
    /// Runs on a socket callback thread, and any exception here ends in OnLostConnection.
    /// </summary>
    void EndReceiveData(System.IAsyncResult iar)
    {
        int numberOfReadBytes = 0;
        try
        {
            lock (m_clientSocket.GetStream())
            {
                numberOfReadBytes = m_clientSocket.GetStream().EndRead(iar);
            }
            // Zero bytes means the peer closed the stream. Throwing routes this into the catch
            // below.
            if (numberOfReadBytes == 0)
                throw new IOException("Connection closed by the server");

            m_readBufferOffset += numberOfReadBytes;

            // Fewer than 8 bytes cannot hold the length and command, so more data is read first.
            if (m_readBufferOffset < 8)
            {
                BeginReceiveData();
                return;
            }

            // Extracts every complete packet already buffered before issuing the next read.
            while (true)
            {
                if (ProcessData() == false)
                    break;
            }

            lock (m_clientSocket.GetStream())
            {
                // 다시 시작한다
                m_clientSocket.GetStream().BeginRead(m_readBuffer, m_readBufferOffset,
                   m_readBuffer.Length - m_readBufferOffset, EndReceiveData, null);
            }
        }
        catch (System.Exception e)
        {
            OnLostConnection(e.Message);
        }
    }

    /// <summary>
    /// The header holds an int32 total length at 0, a uint32 command at 4 and an int32 error at 8.
    /// Returns true when it removes one complete packet, and false when too few bytes are buffered.
    /// </summary>
    bool ProcessData()
    {
        if (m_readBufferOffset < 8)
        {
            return false;
        }

        int len = 0;
        uint cmd = 0;
        int err = 0;

        len = System.BitConverter.ToInt32(m_readBuffer, 0);
        cmd = System.BitConverter.ToUInt32(m_readBuffer, 4);
        err = System.BitConverter.ToInt32(m_readBuffer, 8);

        // A length outside 8 to the buffer size discards all buffered data. The exception reaches
        // EndReceiveData's catch and is treated as a lost connection.
        if (len < 8 || len > m_readBuffer.Length)
        {
            m_readBufferOffset = 0;
            throw new InvalidDataException("Invalid packet length: " + len);
        }

        if (len <= m_readBufferOffset)
        {
            ProcessToken token = new ProcessToken();
            token.cmd = cmd;
            token.err = err;
            token.stream = new System.IO.MemoryStream();
            token.stream.Write(m_readBuffer, 0, len);

            lock (tokens) tokens.Enqueue(token);

            // For example, with an offset of 30 and len of 20, bytes 20 to 29 move to the front
            // and the offset becomes 10.
            m_readBufferOffset = m_readBufferOffset - len;
            if (m_readBufferOffset > 0)
            {
                System.Buffer.BlockCopy(m_readBuffer, len, m_readBuffer, 0, m_readBufferOffset);
            }
        }
        else
            return false;        

        return true;
    }

    public void Log(uint cmd, int err)
    {
        CYDARIA.Packet.ERRCODE e = (ERRCODE)err;
        if (e == ERRCODE.ERR_NONE)
        {
        }

    }

    /// <summary>
    /// Frames the packet as a 4-byte length that counts itself plus the encoded body. For example,
    /// a 16-byte body gives len 20, and 20 bytes are written.
    /// </summary>
    public void Send(IProtocol packet)
    {
        // When not Connected, the packet is queued in fail_packets and ConnectionChecker is asked
        // to check the connection.
        if (connectState != ConnectionState.Connected)
        {
            UnityEngine.Debug.Log(UnityEngine.Time.frameCount + "AddFailPacket // " + packet);
            AddFailPacket(packet);
            ConnectionChecker.Instance.DoConnectionCheck();
            return;
        }

        MemoryStream ms = new MemoryStream();
        packet.Encode(ms);

        MemoryStream headerStream = new MemoryStream();
        int len = (int)ms.Length + 4;
        headerStream.Write(System.BitConverter.GetBytes(len), 0, 4);
        headerStream.Write(ms.GetBuffer(), 0, len - 4);

        if (SendRaw(headerStream.GetBuffer(), len) == false)
        {
            AddFailPacket(packet);
        }
    }

    private void AddFailPacket(IProtocol packet)
    {
        fail_packets.Enqueue(packet);
    }

    /// <summary>
    /// Returning true only means the write was started; the write completes in EndSend.
    /// </summary>
    bool SendRaw(byte[] msgArray, int len)
    {
        try
        {
            if (m_clientSocket != null && m_clientSocket.Connected)
            {
                outStream.BeginWrite(msgArray, 0, len, EndSend, null);
            }
            else
            {
                UnityEngine.Debug.LogError("client.connected----->>false");
                OnLostConnection("client.connected----->>false");
                return false;
            }

            return true;
        }
        catch (System.Net.Sockets.SocketException e)
        {
            OnLostConnection(e.Message);
            return false;
        }
    }

    void EndSend(System.IAsyncResult iar)
    {
        outStream.EndWrite(iar);
    }
}
