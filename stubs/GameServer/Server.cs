// stand-in for the game's server
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>The client's three links, all served on the one address.</summary>
    public enum Link { Account, Lobby, Game }

    /// <summary>
    /// One listener serves the account, lobby and game links. A frame is [int32 length incl. itself]
    /// [uint32 key][fields]; each request is decoded by its packet class and handled under one lock.
    /// The handlers live in the other parts of this class, one file a feature.
    /// </summary>
    public partial class Server
    {
        TcpListener _listener;
        readonly List<Session> _sessions = new List<Session>();
        readonly Dictionary<uint, Action<Session, byte[]>> _handlers = new Dictionary<uint, Action<Session, byte[]>>();
        readonly object _gate = new object();

        /// <summary>The bound address and port, handed out as the lobby and game addresses.</summary>
        public string Host { get; private set; }
        public int Port { get; private set; }

        public Server()
        {
            InitAccount();
            InitLobby();
            InitFriends();
            InitProfiles();
            InitBonus();
            InitTables();
            InitStore();
            InitTournaments();
            InitTmTables();
            InitTableExtras();
        }

        /// <summary>Binds host:port (0 = a free port) and returns the bound port.</summary>
        public int Start(string host, int port)
        {
            TcpListener listener = new TcpListener(Resolve(host), port);
            listener.Start();
            _listener = listener;
            Host = ((IPEndPoint)listener.LocalEndpoint).Address.ToString();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            new Thread(() => Accept(listener)) { IsBackground = true }.Start();
            return Port;
        }

        /// <summary>Closes the listener, every link and the bots' calls; the users stay.</summary>
        public void Stop()
        {
            if (_listener != null)
                _listener.Stop();
            StopTables();
            _signaling?.Stop();
            lock (_gate)
            {
                foreach (VideoPeer p in VideoPeers)
                    p.Stop();
                foreach (Session s in _sessions.ToArray())
                    s.Close();
            }
        }

        /// <summary>Pushes a packet to a signed-in user on one of its links.</summary>
        public void Send(ulong uid, IProtocol packet, Link link = Link.Lobby)
        {
            lock (_gate)
            {
                Session s = LinkOf(uid, link);
                if (s != null)
                    s.Send(packet);
            }
        }

        /// <summary>Drops a user's link, as a server that lost it would.</summary>
        public void Drop(ulong uid, Link link = Link.Lobby)
        {
            lock (_gate)
            {
                Session s = LinkOf(uid, link);
                if (s != null)
                    s.Close();
            }
        }

        Session LinkOf(ulong uid, Link link)
        {
            User user;
            Session s;
            return _byUid.TryGetValue(uid, out user) && user.Links.TryGetValue(link, out s) ? s : null;
        }

        /// <summary>The address the client would pick for the host: the first IPv6, else the last IPv4.</summary>
        static IPAddress Resolve(string host)
        {
            IPAddress chosen = null;
            foreach (IPAddress a in Dns.GetHostAddresses(host))
            {
                if (a.AddressFamily == AddressFamily.InterNetworkV6)
                    return a;
                if (a.AddressFamily == AddressFamily.InterNetwork)
                    chosen = a;
            }
            return chosen;
        }

        void Accept(TcpListener listener)
        {
            while (true)
            {
                TcpClient client;
                try
                {
                    client = listener.AcceptTcpClient();
                }
                catch (Exception)
                {
                    return;
                }
                client.NoDelay = true;
                Session s = new Session(client);
                lock (_gate)
                    _sessions.Add(s);
                new Thread(() => Read(s)) { IsBackground = true }.Start();
            }
        }

        void Read(Session s)
        {
            try
            {
                byte[] head = new byte[4];
                while (true)
                {
                    s.Stream.ReadExactly(head, 0, 4);
                    int len = BitConverter.ToInt32(head, 0);
                    if (len < 8)
                        break;
                    byte[] frame = new byte[len];
                    Buffer.BlockCopy(head, 0, frame, 0, 4);
                    s.Stream.ReadExactly(frame, 4, len - 4);
                    Dispatch(s, frame);
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException || e is InvalidOperationException)
            {
            }
            lock (_gate)
            {
                s.Close();
                _sessions.Remove(s);
                Session held;
                if (s.User != null && s.User.Links.TryGetValue(s.Link, out held) && held == s)
                    s.User.Links.Remove(s.Link);
            }
        }

        void Dispatch(Session s, byte[] frame)
        {
            uint key = BitConverter.ToUInt32(frame, 4);
            lock (_gate)
            {
                Action<Session, byte[]> handler;
                if (!_handlers.TryGetValue(key, out handler))
                    Console.WriteLine("no handler for key " + key);
                else
                {
                    try
                    {
                        handler(s, frame);
                    }
                    catch (Exception e)
                    {
                        Console.Error.WriteLine("request " + key + ": " + e);
                    }
                }
            }
        }

        /// <summary>
        /// Registers the handler of a request. A signed-in request carries auth_token as its first
        /// field; its user is looked up by it and the link it came on is recorded as that user's
        /// link. An unknown token is answered with error 1, which the client shows as AUTH_FAIL.
        /// </summary>
        void On<T>(uint key, Link link, Action<Session, User, T> handler, bool signedIn = true) where T : IProtocol, new()
        {
            _handlers[key] = (s, frame) =>
            {
                T req = new T();
                req.Decode(frame, 0);
                User user = null;
                if (signedIn)
                {
                    string token = Encoding.UTF8.GetString(frame, 10, BitConverter.ToInt16(frame, 8));
                    if (!_byToken.TryGetValue(token, out user))
                    {
                        s.Send(new DISCONNECT_NOTI { err = 1 });
                        return;
                    }
                    Attach(s, user, link);
                }
                handler(s, user, req);
            };
        }

        void Attach(Session s, User user, Link link)
        {
            s.User = user;
            s.Link = link;
            user.Links[link] = s;
        }
    }
}
