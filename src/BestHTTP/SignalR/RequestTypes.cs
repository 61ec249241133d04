/*
 * Tags each SignalR HTTP request kind, Negotiate through Ping, numbered 0 to 7.
 */
namespace BestHTTP.SignalR
{
    public enum RequestTypes
    {
        Negotiate,
        Connect,
        Start,
        Poll,
        Send,
        Reconnect,
        Abort,
        Ping
    }
}
