/*
 * Callback receiving the Connection and an untyped object payload for non-hub messages.
 */
namespace BestHTTP.SignalR
{
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);
}
