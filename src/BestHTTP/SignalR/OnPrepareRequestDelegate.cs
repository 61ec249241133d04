/*
 * Hook given the Connection, an HTTPRequest and the RequestTypes kind of that request.
 */
namespace BestHTTP.SignalR
{
    public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);
}
