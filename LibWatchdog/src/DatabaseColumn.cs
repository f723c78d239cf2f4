namespace LibWatchdog
{
    // These symbols are used for type-safe column name evaluation
    /// <summary>
    /// Table and column naming standards;  this is a syntatic class which must be kept in sync with
    ///  actual database source code.  Arguably it should be calculated from the base schema source
    ///  so no coding errors could conflict with the database.
    /// </summary>
    public struct DatabaseColumn
    {
        /// <summary>
        /// Host table columns
        /// </summary>
        public enum Host
        {
            /// <summary>
            /// None takes value 0 so that a default enum never names a real column.
            /// </summary>
            None,
            HostID,
            Address,
            FriendlyName,
            HostType,
            /// <summary>
            /// The enum names are passed as column and parameter names, so renaming a member
            /// changes the SQL name used.
            /// </summary>
            SqlAuthName,
            SqlAuthPwd,
            Nodes
        }
        /// <summary>
        /// Testpoint table columns
        /// </summary>
        public enum Testpoint
        {
            None,
            HostID,
            Class,
            Instance
        }
        /// <summary>
        /// TestpointOption table columns
        /// </summary>
        public enum TestpointOption
        {
            None,
            /// <summary>
            /// The order of these members here does not set the parameter order; each call site
            /// lists its own order.
            /// </summary>
            TestpointOptionID,
            TestFreqSeconds,
            WarningStateThreshold,
            FailedStateThreshold,
            HAstateThreshold
        }
        /// <summary>
        /// EmailNotifySettings table columns
        /// </summary>
        public enum EmailNotifySettings
        {
            None,
            Enabled,
            Recipient,
            ServerAddress,
            Port,
            SenderAddress
        }
        /// <summary>
        /// DesktopNotifySettings table columns
        /// </summary>
        public enum DesktopNotifySettings
        {
            None,
            SlideshowEnable,
            PopupEnable,
            /// <summary>
            /// These names must match the reader column names used in
            /// DesktopNotificationConfig.Load.
            /// </summary>
            BeepEnable    
        }
        /// <summary>
        /// HA table columns
        /// </summary>
        public enum HA
        {
            None,
            HAID,
            Backup,
            Node,
            TaskID,
            /// <summary>
            /// State is stored as an int holding HAState values.
            /// </summary>
            State
        }
    }

}
