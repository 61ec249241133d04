namespace BestHTTP.SignalR
{
    /// <summary>
    /// State of a transport.
    /// </summary>
    public enum TransportStates
    {
        /// <summary>
        /// Values follow declaration order, from Initial at 0 to Closed at 6.
        /// </summary>
        Initial,

        Connecting,

        Reconnecting,

        Starting,

        Started,

        Closing,

        Closed
    }
}
