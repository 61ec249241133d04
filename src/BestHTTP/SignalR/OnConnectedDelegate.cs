/*
 * Callback signature that receives the SignalR Connection once it is connected.
 */
namespace BestHTTP.SignalR
{
    public delegate void OnConnectedDelegate(Connection connection);
}
