/*
 * Progress callback receiving the request, the amount uploaded so far and the total upload length.
 */
namespace BestHTTP
{
    public delegate void OnUploadProgressDelegate(HTTPRequest originalRequest, long uploaded, long uploadLength);
}
