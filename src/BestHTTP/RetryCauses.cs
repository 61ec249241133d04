namespace BestHTTP
{
    /// <summary>
    /// This enum describes why we want to restart a previously sent request.
    /// </summary>
    internal enum RetryCauses
    {
        /// <summary>
        /// None is 0 and the default, meaning no retry. The others split reconnect, server-auth
        /// (401) and proxy-auth (407) restarts.
        /// </summary>
        None,
        /// <summary>
        /// Server closed the connection without any response. In this case we will retry the request few more times, there might be networking issues.
        /// </summary>
        Reconnect,

        /// <summary>
        /// We received 401 status code, an authentication implementation present and we try to authenticate with the server.
        /// </summary>
        Authenticate,

        /// <summary>
        /// We received 407 status code, an authentication implementation present and we try to authenticate with the proxy.
        /// </summary>
        ProxyAuthenticate
    }
}
