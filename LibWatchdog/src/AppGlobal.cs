namespace LibWatchdog
{
    /// <summary>
    /// Singleton instance which maintains coordination of various resident services
    /// </summary>
    public class AppGlobal
    {
        /// <summary>
        /// The instance is created lazily without a lock, so the first access from two threads at
        /// once can create two instances.
        /// </summary>
        private static AppGlobal _default;
        /// <summary>
        /// Singleton accessor
        /// </summary>
        public static AppGlobal Default
        { get { if (_default == null) { _default = new AppGlobal(); } return _default; } }

        /// <summary>
        /// This is a plain flag with no synchronization. Readers see whatever value was last set.
        /// </summary>
        private bool _reloading;
        /// <summary>
        /// Config reload in progress; set at the beginning of a reload sequence
        /// </summary>
        public bool Reloading
        { get { return _reloading; } set { _reloading = value; } }


        /// <summary>
        /// Signal an update to the config
        /// </summary>
        public void NotifyReload() { if (ConfigUpdated != null) { ConfigUpdated(); } }

        /// <summary>
        /// Event to signal update to others
        /// </summary>
        public event ConfigUpdateEventHandler ConfigUpdated;
        /// <summary>
        /// Reload callback type
        /// </summary>
        public delegate void ConfigUpdateEventHandler();
    }
}
