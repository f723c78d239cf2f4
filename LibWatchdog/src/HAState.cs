namespace LibWatchdog
{
    /// <summary>
    /// Current setting for high-availability subsystem
    /// </summary>
    public enum HAState
    {
        /// <summary>Unknown/null state</summary>
        None,
        /// <summary>Failover has been queued but not enacted</summary>
        FailoverQueued,
        /// <summary>Node is primary (active)</summary>
        Node,
        /// <summary>Failback has been queued but not enacted</summary>
        FailbackQueued
    };
}
