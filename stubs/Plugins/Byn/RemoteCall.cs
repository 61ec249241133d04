// Part of the Byn WebRTC stand-in: a call that meets the calls of other processes through the signaling server at NetworkConfig.SignalingUrl (SignalingServer), one line a command or event; events arrive through Update.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Byn.Net;

namespace Byn.Media
{
    internal sealed class RemoteCall : ICall
    {
        readonly ConcurrentQueue<CallEventArgs> pending = new ConcurrentQueue<CallEventArgs>();
        readonly TcpClient client = new TcpClient();
        readonly StreamWriter writer;
        readonly string failure;
        bool disposed;

        internal RemoteCall(NetworkConfig network)
        {
            Uri url = new Uri(network.SignalingUrl);
            try
            {
                client.Connect(url.Host, url.Port);
                writer = new StreamWriter(client.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                writer.WriteLine("open " + (network.IsConference ? 1 : 0));
                new Thread(Read) { IsBackground = true }.Start();
            }
            catch (SocketException e)
            {
                failure = "no signaling server at " + url.Authority + ": " + e.Message;
            }
        }

        public event CallEventHandler CallEvent;

        public void Configure(MediaConfig c)
        {
            // Only Audio, Video and the ideal width, height and frame rate reach the server.
            // MinWidth, MinHeight, MaxWidth and MaxHeight are dropped, so the call never sees
            // those limits.
            Command(c == null ? "configure" : string.Join(" ", "configure", c.Audio ? 1 : 0, c.Video ? 1 : 0, c.IdealWidth ?? 0, c.IdealHeight ?? 0, c.IdealFrameRate ?? 0));
        }

        public void Listen(string address) { Command("listen " + Uri.EscapeDataString(address)); }

        public void Call(string address) { Command("call " + Uri.EscapeDataString(address)); }

        public void Send(string message) { Command("send " + Uri.EscapeDataString(message)); }

        void Command(string line)
        {
            try
            {
                if (writer == null) throw new IOException(failure);
                writer.WriteLine(line);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                pending.Enqueue(new ErrorEventArgs(CallEventType.ConnectionFailed, e.Message));
            }
        }

        void Read()
        {
            try
            {
                StreamReader reader = new StreamReader(client.GetStream(), Encoding.UTF8);
                string line;
                while ((line = reader.ReadLine()) != null)
                    pending.Enqueue(ToEvent(line));
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }

        public void Update()
        {
            while (!disposed && pending.TryDequeue(out CallEventArgs e))
                CallEvent?.Invoke(this, e);
        }

        public void Dispose()
        {
            disposed = true;
            CallEvent = null;
            client.Close();
        }

        /// <summary>An event as one line: type, connection id, frame width and height, text (escaped).</summary>
        internal static string ToLine(CallEventArgs e)
        {
            ConnectionId id = e is CallAcceptedEventArgs a ? a.ConnectionId : e is CallEndedEventArgs n ? n.ConnectionId
                : e is MessageEventArgs m ? m.ConnectionId : e is FrameUpdateEventArgs f ? f.ConnectionId : ConnectionId.INVALID;
            RawFrame frame = (e as FrameUpdateEventArgs)?.Frame;
            string text = (e as ErrorEventArgs)?.ErrorMessage ?? (e as MessageEventArgs)?.Content ?? "";
            return string.Join(" ", e.Type, id.id, frame?.Width ?? 0, frame?.Height ?? 0, Uri.EscapeDataString(text));
        }

        static CallEventArgs ToEvent(string line)
        {
            string[] f = line.Split(' ');
            CallEventType type = (CallEventType)Enum.Parse(typeof(CallEventType), f[0]);
            ConnectionId id = new ConnectionId(int.Parse(f[1]));
            string text = Uri.UnescapeDataString(f[4]);
            switch (type)
            {
                case CallEventType.CallAccepted: return new CallAcceptedEventArgs(id);
                case CallEventType.CallEnded: return new CallEndedEventArgs(id);
                case CallEventType.Message: return new MessageEventArgs(id, text);
                // Only the frame's size crosses the link, so the frame delivered here is an
                // all-zero buffer of that size rather than a video image.
                case CallEventType.FrameUpdate: return new FrameUpdateEventArgs(id, new RawFrame(int.Parse(f[2]), int.Parse(f[3])));
                case CallEventType.WaitForIncomingCall: return new CallEventArgs(type);
                default: return new ErrorEventArgs(type, text);
            }
        }
    }
}
