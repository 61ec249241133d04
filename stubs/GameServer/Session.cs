// stand-in for the game's server
using System;
using System.IO;
using System.Net.Sockets;
using CYDARIA.Packet;

namespace GameServer
{
    /// <summary>One client link: frames out with the length prefix, as the client's Network does.</summary>
    public class Session
    {
        readonly TcpClient _client;
        public readonly NetworkStream Stream;
        public User User;
        public Link Link;
        bool _closed;

        public Session(TcpClient client)
        {
            _client = client;
            Stream = client.GetStream();
        }

        public void Send(IProtocol packet)
        {
            MemoryStream body = new MemoryStream();
            packet.Encode(body);
            byte[] frame = new byte[body.Length + 4];
            BitConverter.GetBytes(frame.Length).CopyTo(frame, 0);
            Buffer.BlockCopy(body.GetBuffer(), 0, frame, 4, (int)body.Length);
            try
            {
                Stream.Write(frame, 0, frame.Length);
            }
            catch (Exception e) when (e is IOException || e is ObjectDisposedException)
            {
                Close();
            }
        }

        /// <summary>Resets the link rather than closing it politely.</summary>
        public void Close()
        {
            if (_closed)
                return;
            _closed = true;
            _client.Client.Close(0);
        }
    }
}
