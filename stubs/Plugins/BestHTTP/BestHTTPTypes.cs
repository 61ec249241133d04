// Stand-in for the BestHTTP classes that the delegates in src/BestHTTP name (type references only).
namespace BestHTTP
{
    public class HTTPRequest { }
    public class HTTPResponse { }
    public class ConnectionBase { }
}

namespace BestHTTP.SignalR
{
    public class Connection { }
}

namespace BestHTTP.ServerSentEvents
{
    public class EventSource { }
    public class Message { }
}
