namespace Watchdog
{
    /// <summary>
    /// Constant variable for CMC communication
    /// </summary>
    public struct CMC
    {
        /// <summary>
        /// User defined agent name for CMC task
        /// </summary>
        public const string UserAgent = "User-Agent: watchdog";

        /// <summary>
        /// CMC listening port
        /// </summary>
        public const int Port = 4800;

        /// <summary>
        /// GetVersion header
        /// </summary>
        public const string GetVersion = "CMCP/1.0 GVER";

        // constant variables used for locating
        // predefined statuses from CMC's 
        // response header
        public const string GetBackups = "CMCP/1.0 2253";
        /// <summary>
        /// Same layout as GetBackups: the protocol tag followed by a four-digit code.
        /// </summary>
        public const string GetTaskStatus = "CMCP/1.0 2403";
        public const string GetNodeStatus = "CMCP/1.0 2405";
        public const string DoFailover = "CMCP/1.0 2401";
        public const string DoFailback = "CMCP/1.0 2402";

        // constant variables for content_length
        public const string ContentLength = "Content-Length: {0}";

        /// <summary>
        /// These status lines hold a code and its text in one string, unlike the request headers
        /// above.
        /// </summary>
        public const string Failovered = "CMCP/1.0 71 Failovered";
        public const string Failbacked = "CMCP/1.0 70 Failbacked";
        public const string TaskQueued = "CMCP/1.0 60 Task Queued";
        public const string TaskCompleted = "CMCP/1.0 61 Task Complete";

        public const string NoContent = "CMCP/1.0 2 No Content";
        public const string NotSupported = "CMCP/1.0 101 Not Supported";
        public const string NotFound = "CMCP/1.0 105 Not Found";
        public const string Duplicated = "CMCP/1.0 104 Duplicated";
        public const string Ok = "CMCP/1.0 0 OK";
        
        /// <summary>
        /// Held as a dotted string, not a number.
        /// </summary>
        public const string SupportedVersion = "2.1.00";
    }
}
