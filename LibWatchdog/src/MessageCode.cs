namespace LibWatchdog
{
    /// <summary>
    /// Message codes as defined in Watchdog_WindowsMessages.h, part of Desktop project
    /// </summary>
    public enum MessageCode
    {
        /// <summary>
        /// Testpoint has been updated
        /// </summary>
        TP_UPDATE = 0,
        /// <summary>
        /// Testpoint transition
        /// </summary>
        TP_STATECHANGE = 1
    }
}
