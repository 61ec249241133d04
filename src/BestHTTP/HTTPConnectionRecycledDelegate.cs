/*
 * Internal callback signature that takes a single ConnectionBase and returns nothing.
 */
namespace BestHTTP
{
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
