// Stand-in for Byn WebRTC Video Chat's network types (Byn.Net.ConnectionId, IceServer).
using System.Collections.Generic;

namespace Byn.Net
{
    public struct ConnectionId
    {
        public static readonly ConnectionId INVALID = new ConnectionId(-1);

        public readonly int id;

        public ConnectionId(int id) { this.id = id; }

        public static bool operator ==(ConnectionId a, ConnectionId b) { return a.id == b.id; }
        public static bool operator !=(ConnectionId a, ConnectionId b) { return a.id != b.id; }
        public override bool Equals(object obj) { return obj is ConnectionId other && other.id == id; }
        public override int GetHashCode() { return id; }
        public override string ToString() { return id.ToString(); }
    }

    public class IceServer
    {
        public IceServer(string url, string username = null, string credential = null)
        {
            Urls = new List<string> { url };
            Username = username;
            Credential = credential;
        }

        public List<string> Urls { get; private set; }
        public string Username { get; private set; }
        public string Credential { get; private set; }
    }
}
