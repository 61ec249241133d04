namespace BestHTTP
{
    /// <summary>
    /// Supported protocols to upgraded to.
    /// </summary>
    public enum SupportedProtocols
    {
        /// <summary>
        /// Unknown is 0, so an unset protocol is never read as HTTP.
        /// </summary>
        Unknown,

        /// <summary>
        /// HTTP protocol.
        /// </summary>
        HTTP,

        /// <summary>
        /// WebSocket protocol.
        /// </summary>
        WebSocket,

        /// <summary>
        /// Server Sent Events protocol.
        /// </summary>
        ServerSentEvents
    }
}
