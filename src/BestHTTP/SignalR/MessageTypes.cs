namespace BestHTTP.SignalR
{
    /// <summary>
    /// Message type of messages that received from the server.
    /// </summary>
    public enum MessageTypes
    {
        /// <summary>
        /// Empty JSON object.
        /// </summary>
        KeepAlive,

        /// <summary>
        /// Non-hub JSON message.
        /// </summary>
        Data,

        /// <summary>
        /// Multiple non-hub JSON messages.
        /// </summary>
        Multiple,

        /// <summary>
        /// Result of a hub method
        /// </summary>
        Result,

        /// <summary>
        /// Reported server side error of a hub method.
        /// </summary>
        Failure,

        /// <summary>
        /// Called methods of a hub.
        /// </summary>
        MethodCall,

        /// <summary>
        /// Progress report of a long running hub method.
        /// </summary>
        Progress
    }
}
