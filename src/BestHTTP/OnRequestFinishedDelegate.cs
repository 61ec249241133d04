/*
 * Callback signature receiving the original HTTPRequest and the HTTPResponse it produced.
 */
namespace BestHTTP
{
    public delegate void OnRequestFinishedDelegate(HTTPRequest originalRequest, HTTPResponse response);
}
