/*
 * Error callback taking a Connection and message, unlike the ServerSentEvents one taking an
 * EventSource.
 */
namespace BestHTTP.SignalR
{
    public delegate void OnErrorDelegate(Connection connection, string error);
}
