namespace BestHTTP
{
    /// <summary>
    /// Internal to the library. Values follow declaration order from Initial (0), so reordering
    /// changes every stored number.
    /// </summary>
    internal enum HTTPConnectionStates
    {
        /// <summary>
        /// Initial state of a new connection.
        /// </summary>
        Initial,

        /// <summary>
        /// The HTTPConnection is processing a request. From the start of sending the request through getting the headers and the content.
        /// </summary>
        Processing,

        /// <summary>
        /// Received a redirect response. Once the redirection will be processed, the state will be placed into WaitForRecycle state.
        /// </summary>
        Redirected,

        /// <summary>
        /// Upgraded to an other protocol. Possible protocols are : HTTP/2 over TLS, WebSocket or Upgraded HTTPResponse.
        /// </summary>
        Upgraded,

        /// <summary>
        /// The protocol is finished its work, but there are unprocessed, received data.
        /// </summary>
        WaitForProtocolShutdown,

        /// <summary>
        /// The connection finished all work, waiting to be recycled back into the pool or to be removed.
        /// </summary>
        WaitForRecycle,

        /// <summary>
        /// Free is 6, after WaitForRecycle.
        /// </summary>
        Free,

        /// <summary>
        /// The request's abort flag was set to true and waiting to be finish.
        /// </summary>
        AbortRequested,

        /// <summary>
        /// TimedOut is a state of its own, apart from AbortRequested.
        /// </summary>
        TimedOut,

        /// <summary>
        /// Closed is last, at 9.
        /// </summary>
        Closed
    }
}
