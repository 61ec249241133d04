namespace BestHTTP.Authentication
{
    /// <summary>
    /// Supported, built-in authentication types.
    /// </summary>
    public enum AuthenticationTypes
    {
        /// <summary>
        /// Unknown is 0, so a default-initialized value names no real scheme.
        /// </summary>
        Unknown,
        Basic,
        Digest
    }
}
