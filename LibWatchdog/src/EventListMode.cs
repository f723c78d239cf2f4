namespace LibWatchdog
{
    /// <summary>
    /// Enumeration of event list GUI modes
    /// </summary>
    public enum EventListMode
    {
        /// <summary>
        /// None is the default value 0, meaning no mode is selected.
        /// </summary>
        None,
        AlertsOnly,
        History
    }
}
