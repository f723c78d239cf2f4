namespace LibWatchdog
{
    /// <summary>
    /// Test result numbers as used in application; this enumeration is shared with the database for IDs,
    /// so don't change the numbers if you don't have to.
    /// </summary>
    public enum TestpointState
    {
        /// <summary>
        /// Check state has not completed, or is invalid
        /// </summary>
        Invalid = 0,
        /// <summary>
        /// Result not known
        /// </summary>
        Unknown = 1,
        /// <summary>
        /// Testpoint is OK
        /// </summary>
        OK = 2,
        /// <summary>
        /// HA takeover is in progress
        /// </summary>
        HA = 3,
        /// <summary>
        /// Testpoint failing
        /// </summary>
        Warning = -1,
        /// <summary>
        /// Testpoint failed
        /// </summary>
        Failed = -2  // -1,-2 reserved for sort order purposes
    };
}
