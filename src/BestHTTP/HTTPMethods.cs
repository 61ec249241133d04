namespace BestHTTP
{
    /// <summary>
    /// The Http methods are describes what we want from the server.
    /// </summary>
    public enum HTTPMethods : byte
    {
        /// <summary>
        /// The GET method means retrieve whatever information (in the form of an entity) is identified by the Request-URI.
        /// <see cref="http://www.w3.org/Protocols/rfc2616/rfc2616-sec9.html#sec9.3"/>
        /// </summary>
        Get,

        /// <summary>
        /// Like a GET but the server doesn't send the content (e.g. used to test if a resource exists)
        /// </summary>
        Head,

        /// <summary>
        /// The POST method is used to request that the origin server accept the entity enclosed in the request as a new subordinate of the resource identified by the Request-URI in the Request-Line.
        /// <see cref="http://www.w3.org/Protocols/rfc2616/rfc2616-sec9.html#sec9.5"/>
        /// </summary>
        Post,

        /// <summary>
        /// The PUT method requests that the enclosed entity be stored under the supplied Request-URI. If the Request-URI refers to an already existing resource, the enclosed entity SHOULD be considered as a modified version of the one residing on the origin server.
        /// <see cref="http://www.w3.org/Protocols/rfc2616/rfc2616-sec9.html#sec9.6"/>
        /// </summary>
        Put,

        /// <summary>
        /// The DELETE method requests that the origin server delete the resource identified by the Request-URI.
        /// <see cref="http://www.w3.org/Protocols/rfc2616/rfc2616-sec9.html#sec9.7"/>
        /// </summary>
        Delete,

        /// <summary>
        /// The PATCH method requests that a set of changes described in the request entity be applied to the resource identified by the Request-URI.
        /// </summary>
        Patch,

        /// <summary>
        /// Merge HTTP method extension, used by M-SEARCH -> https://msdn.microsoft.com/en-us/library/windows/desktop/aa362825(v=vs.85).aspx
        /// </summary>
        Merge,

        /// <summary>
        /// This method allows the client to retrieve the communication options available for a particular resource or the capabilities of a server without implying a resource action or initiating a resource retrieval.
        /// <see cref="http://www.w3.org/Protocols/rfc2616/rfc2616-sec9.html#sec9.2"/>
        /// </summary>
        Options
    }
}
