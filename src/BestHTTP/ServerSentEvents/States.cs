namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// States of the EventSource.
    /// </summary>
    public enum States
    {
        /// <summary>
        /// The connection has not yet been established, 
        /// or it was closed and the user agent is reconnecting
        /// </summary>
        Initial,

        /// <summary>
        /// The user agent is trying to open a connection.
        /// </summary>
        Connecting,

        /// <summary>
        /// The user agent has an open connection and is dispatching 
        /// events as it receives them.
        /// </summary>
        Open,

        /// <summary>
        /// A connection is not open, but the user agent is trying to reconnect.
        /// </summary>
        Retrying,

        /// <summary>
        /// The next time processed the Closing state the EventSource will change it's state to Closed.
        /// </summary>
        Closing,

        /// <summary>
        /// The connection is permanently closed, 
        /// and the user agent will not reconnect
        /// </summary>
        Closed
    }

    /// <summary>
    /// Same signature as OnEventDelegate, yet a separate type, so neither can be assigned to the
    /// other directly.
    /// </summary>
    public delegate void OnMessageDelegate(EventSource eventSource, Message message);
    /// <summary>
    /// Same name as the SignalR OnErrorDelegate, but a distinct type in this namespace.
    /// </summary>
    public delegate void OnErrorDelegate(EventSource eventSource, string error);
    /// <summary>
    /// The only delegate here that returns a value; the bool is the handler's answer on retrying.
    /// </summary>
    public delegate bool OnRetryDelegate(EventSource eventSource);
    public delegate void OnGeneralEventDelegate(EventSource eventSource);
    /// <summary>
    /// Passes both old and new States for transition handling.
    /// </summary>
    public delegate void OnStateChangedDelegate(EventSource eventSource, States oldState, States newState);
    public delegate void OnEventDelegate(EventSource eventSource, Message message);
}
