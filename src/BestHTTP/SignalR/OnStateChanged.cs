/*
 * Callback receiving the Connection plus its old and new ConnectionStates values.
 */
namespace BestHTTP.SignalR
{
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);
}
