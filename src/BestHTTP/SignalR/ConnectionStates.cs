namespace BestHTTP.SignalR
{
    /// <summary>
    /// Connection states.
    /// </summary>
    public enum ConnectionStates
    {
        /// <summary>
        /// Initial state.
        /// </summary>
        Initial,

        /// <summary>
        /// In this state, an authentication provider tries to authenticate the user.
        /// </summary>
        Authenticating,

        /// <summary>
        /// Negotiating with the server about the supported transports
        /// </summary>
        Negotiating,

        /// <summary>
        /// Connecting using one of the selected transports.
        /// </summary>
        Connecting,

        /// <summary>
        /// Connected, messages can be sent.
        /// </summary>
        Connected,

        /// <summary>
        /// Reconnecting using one of the selected transports.
        /// </summary>
        Reconnecting,

        /// <summary>
        /// Closed
        /// </summary>
        Closed
    }
}
