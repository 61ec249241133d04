namespace BestHTTP
{
    /// <summary>
    /// Delegate type for the OnDownloadProgress callback.
    /// </summary>
    public delegate void OnDownloadProgressDelegate(HTTPRequest originalRequest, long downloaded, long downloadLength);
}
