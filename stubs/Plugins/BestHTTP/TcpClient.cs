// Stand-in for BestHTTP's TcpClient: hands every call on to System.Net.Sockets.TcpClient.
using System;
using System.Net;
using System.Net.Sockets;

namespace BestHTTP.PlatformSupport.TcpClient.General
{
    public class TcpClient : System.Net.Sockets.TcpClient
    {
        public TcpClient(AddressFamily family) : base(family) { }

        // An exception thrown by the callback is logged, as the engine logs what a script throws, instead of ending the process.
        public new IAsyncResult BeginConnect(IPAddress address, int port, AsyncCallback callback, object state)
        {
            return base.BeginConnect(address, port, ar =>
            {
                try { callback(ar); }
                catch (Exception e) { UnityEngine.Debug.LogException(e); }
            }, state);
        }
    }
}
