// Stand-in for BestHTTP's TcpClient: hands every call on to System.Net.Sockets.TcpClient.
using System.Net.Sockets;

namespace BestHTTP.PlatformSupport.TcpClient.General
{
    public class TcpClient : System.Net.Sockets.TcpClient
    {
        public TcpClient(AddressFamily family) : base(family) { }
    }
}
