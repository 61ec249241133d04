namespace BestHTTP.SignalR
{
    /// <summary>
    /// Supported SignalR protocol versions.
    /// </summary>
    public enum ProtocolVersions : byte
    {
        /// <summary>
        /// Byte-backed. Protocol_2_0 is 0, so a default value means version 2.0.
        /// </summary>
        Protocol_2_0 = 0,
        Protocol_2_1 = 1,
        Protocol_2_2 = 2
    }
}
