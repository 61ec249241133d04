// Part of the Byn WebRTC stand-in: a call that connects to other calls in this process by address (calls of other processes come in through SignalingServer); events arrive through Update, video frames are blank.
using System.Collections.Generic;
using System.Diagnostics;
using Byn.Net;

namespace Byn.Media
{
    internal sealed class LocalCall : ICall
    {
        /// <summary>Held by every call's members: the calls of this process are met from the signaling server's threads too.</summary>
        internal static readonly object Gate = new object();
        static readonly Dictionary<string, List<LocalCall>> listening = new Dictionary<string, List<LocalCall>>();
        static int nextId = 1;

        readonly NetworkConfig network;
        readonly Queue<CallEventArgs> pending = new Queue<CallEventArgs>();
        readonly Dictionary<LocalCall, ConnectionId> peers = new Dictionary<LocalCall, ConnectionId>();
        readonly Stopwatch clock = Stopwatch.StartNew();
        MediaConfig media;
        string address;
        double nextFrameAt;
        bool disposed;

        internal LocalCall(NetworkConfig network) { this.network = network; }

        public event CallEventHandler CallEvent;

        public void Configure(MediaConfig config)
        {
            lock (Gate)
            {
                media = config;
                // Only a null configuration raises an event here (ConfigurationFailed). The
                // library also reports ConfigurationComplete, or a failure, once it has tried to
                // open the devices.
                if (config == null) pending.Enqueue(new ErrorEventArgs(CallEventType.ConfigurationFailed, "no media configuration"));
            }
        }

        // In a conference everyone listening on the address is connected; otherwise one listener holds the address.
        public void Listen(string address)
        {
            lock (Gate)
            {
                if (!listening.TryGetValue(address, out List<LocalCall> calls)) listening[address] = calls = new List<LocalCall>();
                if (!network.IsConference && calls.Count > 0)
                {
                    pending.Enqueue(new ErrorEventArgs(CallEventType.ListeningFailed, "address in use: " + address));
                    return;
                }
                this.address = address;
                pending.Enqueue(new CallEventArgs(CallEventType.WaitForIncomingCall));
                if (network.IsConference) foreach (LocalCall other in calls.ToArray()) Connect(other);
                calls.Add(this);
            }
        }

        public void Call(string address)
        {
            lock (Gate)
            {
                // Unlike the library, no signaling server takes part: the call connects at once to
                // the first call listening on the address, and both sides get CallAccepted on
                // their next Update.
                if (!listening.TryGetValue(address, out List<LocalCall> calls) || calls.Count == 0)
                {
                    pending.Enqueue(new ErrorEventArgs(CallEventType.ConnectionFailed, "nobody is listening on " + address));
                    return;
                }
                Connect(calls[0]);
            }
        }

        void Connect(LocalCall other)
        {
            var mine = new ConnectionId(nextId++);
            var theirs = new ConnectionId(nextId++);
            peers[other] = mine;
            other.peers[this] = theirs;
            pending.Enqueue(new CallAcceptedEventArgs(mine));
            other.pending.Enqueue(new CallAcceptedEventArgs(theirs));
        }

        public void Send(string message)
        {
            lock (Gate)
            {
                foreach (KeyValuePair<LocalCall, ConnectionId> peer in peers)
                    peer.Key.pending.Enqueue(new MessageEventArgs(peer.Key.peers[this], message));
            }
        }

        public void Update()
        {
            lock (Gate)
            {
                if (disposed) return;
                if (media != null && clock.Elapsed.TotalSeconds >= nextFrameAt)
                {
                    nextFrameAt = clock.Elapsed.TotalSeconds + 1.0 / (media.IdealFrameRate ?? 30);
                    // Frames are blank buffers at the configured size, made once every
                    // 1/IdealFrameRate seconds (10 gives one every 0.1 s), where the library
                    // delivers camera and remote video images.
                    if (media.Video) pending.Enqueue(new FrameUpdateEventArgs(ConnectionId.INVALID, BlankFrame(media)));
                    foreach (KeyValuePair<LocalCall, ConnectionId> peer in peers)
                        if (peer.Key.media != null && peer.Key.media.Video) pending.Enqueue(new FrameUpdateEventArgs(peer.Value, BlankFrame(peer.Key.media)));
                }
                while (pending.Count > 0 && !disposed)
                {
                    CallEventArgs e = pending.Dequeue();
                    if (CallEvent != null) CallEvent(this, e);
                }
            }
        }

        static RawFrame BlankFrame(MediaConfig m) { return new RawFrame(m.IdealWidth ?? 320, m.IdealHeight ?? 240); }

        public void Dispose()
        {
            lock (Gate)
            {
                if (disposed) return;
                disposed = true;
                if (address != null && listening.TryGetValue(address, out List<LocalCall> calls)) calls.Remove(this);
                foreach (KeyValuePair<LocalCall, ConnectionId> peer in peers)
                {
                    ConnectionId seenAs = peer.Key.peers[this];
                    peer.Key.peers.Remove(this);
                    peer.Key.pending.Enqueue(new CallEndedEventArgs(seenAs));
                }
                peers.Clear();
                pending.Clear();
                CallEvent = null;
            }
        }
    }
}
