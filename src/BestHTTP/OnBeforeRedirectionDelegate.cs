/*
 * Callback given the original request, its response and the target Uri, returning a bool decision.
 */
namespace BestHTTP
{
    public delegate bool OnBeforeRedirectionDelegate(HTTPRequest originalRequest, HTTPResponse response, System.Uri redirectUri);
}
