/*
 * Names the three SignalR transports; WebSocket is 0 and therefore the default.
 */
namespace BestHTTP.SignalR
{
    public enum TransportTypes
    {
        WebSocket,
        ServerSentEvents,
        LongPoll
    }
}
