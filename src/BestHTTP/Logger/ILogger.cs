using System;

namespace BestHTTP.Logger
{
    /// <summary>
    /// Log types
    /// </summary>
    public enum Loglevels : byte
    {
        /// <summary>
        /// All log message, including Verbose
        /// </summary>
        All,
        /// <summary>
        /// Informational, Warning, Error and Exception messages
        /// </summary>
        Information,
        /// <summary>
        /// Warning, Error and Exception messages
        /// </summary>
        Warning,
        /// <summary>
        /// Error and Exception messages
        /// </summary>
        Error,
        /// <summary>
        /// Only Exceptions
        /// </summary>
        Exception,
        /// <summary>
        /// Disable logging
        /// </summary>
        None
    }

    /// <summary>
    /// Loglevels run from All (0) to None (5). A level lets through messages at or above it, e.g.
    /// Warning passes Warning, Error and Exception.
    /// </summary>
    public interface ILogger
    {
        Loglevels Level { get; set; }

        string FormatVerbose { get; set; }
        string FormatInfo { get; set; }
        string FormatWarn { get; set; }
        string FormatErr { get; set; }
        string FormatEx { get; set; }

        void Verbose(string division, string verb);
        void Information(string division, string info);
        void Warning(string division, string warn);
        void Error(string division, string err);
        /// <summary>
        /// Only Exception takes an Exception object besides the message.
        /// </summary>
        void Exception(string division, string msg, Exception ex);
    }
}
