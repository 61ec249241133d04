using System;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// Interface for HTTPManager's Heartbeat.
    /// </summary>
    public interface IHeartbeat
    {
        /// <summary>
        /// dif is a TimeSpan, so elapsed time keeps tick precision rather than float seconds.
        /// </summary>
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
