namespace BestHTTP
{
    /// <summary>
    /// The enum represents the current state of the HTTPRequest object.
    /// </summary>
    public enum HTTPRequestStates
    {
        /// <summary>
        /// The initial state of a HTTPRequest. Plugin code shouldn't set the request object to this state.
        /// </summary>
        Initial,

        /// <summary>
        /// Queued for processing. The HTTP Manager will process it when it's the time come.
        /// </summary>
        Queued,

        /// <summary>
        /// The HTTPConnection object is processing the request. The plugin sends the request to the server then processes the response from the server. The plugin code shouldn't set the request object to this state.
        /// </summary>
        Processing,

        /// <summary>
        /// The request is finished, the plugin processed the response from the server and exited without any error.
        /// </summary>
        Finished,

        /// <summary>
        /// The processing is ended with an error. Check the Exception property for the details.
        /// </summary>
        Error,

        /// <summary>
        /// The request is aborted.
        /// </summary>
        Aborted,

        /// <summary>
        /// Connecting to the server didn't succeed in time.
        /// </summary>
        ConnectionTimedOut,

        /// <summary>
        /// The processing of the request didn't finish in time.
        /// </summary>
        TimedOut
    }
}
