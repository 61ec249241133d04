/*
 * Protocol contract: reports whether it is closed and handles its pending events on demand.
 */
namespace BestHTTP
{
    public interface IProtocol
    {
        bool IsClosed { get; }
        void HandleEvents();
    }
}
