/*
 * Holds the text of a line-based protocol spoken over TCP on Port. It has request command lines
 * and header templates that callers join with Environment.NewLine, and response status lines that
 * replies are matched against with StartsWith.
 */
namespace Watchdog
{
    public struct CMC
    {
        public const int Port = 4800;
        /// <summary>
        /// Filled with the body's character count, including its trailing newline. GetBackups and
        /// GetVersion requests are sent without it.
        /// </summary>
        public const string ContentLength = "Content-Length: {0}";
        public const string DoFailback = "CMCP/1.0 2402";
        public const string DoFailover = "CMCP/1.0 2401";
        public const string Duplicated = "CMCP/1.0 104 Duplicated";
        public const string Failbacked = "CMCP/1.0 70 Failbacked";
        public const string Failovered = "CMCP/1.0 71 Failovered";
        public const string GetBackups = "CMCP/1.0 2253";
        public const string GetNodeStatus = "CMCP/1.0 2405";
        public const string GetTaskStatus = "CMCP/1.0 2403";
        public const string GetVersion = "CMCP/1.0 GVER";
        public const string NoContent = "CMCP/1.0 2 No Content";
        public const string NotFound = "CMCP/1.0 105 Not Found";
        public const string NotSupported = "CMCP/1.0 101 Not Supported";
        public const string Ok = "CMCP/1.0 0 OK";
        /// <summary>
        /// Compared as a version number by supportCMC; a version must be strictly greater.
        /// </summary>
        public const string SupportedVersion = "2.0.15";
        /// <summary>
        /// TaskQueued and Duplicated replies may carry a task ID, which parseTaskID takes from
        /// their end.
        /// </summary>
        public const string TaskCompleted = "CMCP/1.0 61 Task Complete";
        public const string TaskQueued = "CMCP/1.0 60 Task Queued";
        public const string UserAgent = "User-Agent: watchdog";
    }
}
