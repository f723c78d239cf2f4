namespace LibWatchdog
{
    /// <summary>
    /// Syntatic class containing query text fragments, and database queries staged by otherwise
    ///  un-related tables to localize database access in the underlying layer
    /// </summary>
    public struct DatabaseQuery
    {
        /// <summary>
        /// Database queries relating to desktop notifications
        /// </summary>
        public struct DesktopNotifySettings
        {
            /// <summary>
            /// Query
            /// </summary>
            public const string SuppressUntil = "SELECT [SuppressUntil] FROM DesktopNotifySettings WHERE DesktopNotifySettingsID=1;";
            /// <summary>
            /// Query
            /// </summary>
            public const string SuppressUntil_u = "PARAMETERS [x_SuppressUntil] Date; " +
                " UPDATE [DesktopNotifySettings] SET [SuppressUntil]=[x_SuppressUntil];";
        }
    }
}
