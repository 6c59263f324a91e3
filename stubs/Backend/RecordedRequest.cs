// Stand-in for the telehealth backend and the geocoding service: one request that reached
// the stand-in server, as it came in.
namespace Backend.Stub
{
    /// <summary>
    /// A request received by <see cref="BackendServer"/>.
    /// </summary>
    public class RecordedRequest
    {
        /// <summary>HTTP method, e.g. GET.</summary>
        public string Method { get; set; }

        /// <summary>Path and query as requested, e.g. /api/x?a=1.</summary>
        public string PathAndQuery { get; set; }

        /// <summary>URL-decoded path with its leading '/'.</summary>
        public string Path { get; set; }

        /// <summary>Authorization header, or null when absent.</summary>
        public string Authorization { get; set; }

        /// <summary>Request body (empty when none).</summary>
        public string Body { get; set; }

        /// <summary>Content-Type header, or null when absent.</summary>
        public string ContentType { get; set; }
    }
}
