// Part of the Byn WebRTC stand-in: stands in for the signaling server. Each link holds one call here among this process's calls (LocalCall), so calls of other processes on this machine meet them by address.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Byn.Media
{
    public sealed class SignalingServer
    {
        readonly List<LocalCall> calls = new List<LocalCall>();
        readonly List<TcpClient> links = new List<TcpClient>();
        TcpListener listener;
        Timer pump;

        /// <summary>Binds host:port (0 = a free port), returns the bound port; the calls held here are updated every 20 ms.</summary>
        public int Start(string host, int port)
        {
            // The link is plain TCP carrying one text line per command, where Byn's signaling
            // server speaks WebSocket. The listener binds only the first address the host name
            // resolves to.
            listener = new TcpListener(Dns.GetHostAddresses(host)[0], port);
            listener.Start();
            new Thread(Accept) { IsBackground = true }.Start();
            // The calls run inside this server rather than in the clients, so this timer drives
            // them. Their events are written back down each link within about 20 ms, on the timer
            // thread, under LocalCall.Gate.
            pump = new Timer(_ => { lock (LocalCall.Gate) foreach (LocalCall c in calls.ToArray()) c.Update(); }, null, 20, 20);
            return ((IPEndPoint)listener.LocalEndpoint).Port;
        }

        public void Stop()
        {
            pump?.Dispose();
            listener?.Stop();
            lock (LocalCall.Gate) foreach (TcpClient link in links.ToArray()) link.Close();
        }

        void Accept()
        {
            try
            {
                while (true)
                {
                    TcpClient link = listener.AcceptTcpClient();
                    lock (LocalCall.Gate) links.Add(link);
                    new Thread(() => Serve(link)) { IsBackground = true }.Start();
                }
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
            }
        }

        void Serve(TcpClient link)
        {
            LocalCall call = null;
            try
            {
                StreamReader reader = new StreamReader(link.GetStream(), Encoding.UTF8);
                StreamWriter writer = new StreamWriter(link.GetStream(), new UTF8Encoding(false)) { AutoFlush = true };
                string line;
                while ((line = reader.ReadLine()) != null)
                {
                    string[] f = line.Split(' ');
                    lock (LocalCall.Gate)
                    {
                        if (f[0] == "open")
                        {
                            call = new LocalCall(new NetworkConfig { IsConference = f[1] == "1" });
                            call.CallEvent += (s, e) => Write(writer, RemoteCall.ToLine(e));
                            calls.Add(call);
                        }
                        else if (f[0] == "configure")
                            call.Configure(f.Length == 1 ? null : new MediaConfig { Audio = f[1] == "1", Video = f[2] == "1", IdealWidth = Size(f[3]), IdealHeight = Size(f[4]), IdealFrameRate = Size(f[5]) });
                        else if (f[0] == "listen")
                            call.Listen(Uri.UnescapeDataString(f[1]));
                        else if (f[0] == "call")
                            call.Call(Uri.UnescapeDataString(f[1]));
                        else if (f[0] == "send")
                            call.Send(Uri.UnescapeDataString(f[1]));
                    }
                }
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
            lock (LocalCall.Gate)
            {
                links.Remove(link);
                link.Close();
                if (call != null)
                {
                    calls.Remove(call);
                    call.Dispose();
                }
            }
        }

        static int? Size(string v) { return v == "0" ? (int?)null : int.Parse(v); }

        static void Write(StreamWriter writer, string line)
        {
            try
            {
                writer.WriteLine(line);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
            }
        }
    }
}
