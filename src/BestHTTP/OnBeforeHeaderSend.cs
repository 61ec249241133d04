/*
 * Callback signature taking the HTTPRequest before its headers go out; returns nothing.
 */
namespace BestHTTP
{
    public delegate void OnBeforeHeaderSendDelegate(HTTPRequest req);
}
