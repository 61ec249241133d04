/*
 * Callback signature that receives the SignalR Connection once it has closed.
 */
namespace BestHTTP.SignalR
{
    public delegate void OnClosedDelegate(Connection connection);
}
