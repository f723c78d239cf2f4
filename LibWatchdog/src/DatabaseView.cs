namespace LibWatchdog
{
    //Symbols used as table-type constants
    //Access to command text / view definitions is hidden in Database class

    /// <summary>
    /// Database view names, core tables and queries used by application
    /// </summary>
    public enum DatabaseView
    {
        /// <summary>
        /// None, invalid
        /// </summary>
        None,
        /// <summary>
        /// vw_Host
        /// </summary>
        vw_Host,
        /// <summary>
        /// vw_Testpoint
        /// </summary>
        vw_Testpoint,
        /// <summary>
        /// vw_TestpointEvent
        /// </summary>
        vw_TestpointEvent,
        /// <summary>
        /// vw_TestpointOption
        /// </summary>
        vw_TestpointOption,
        /// <summary>
        /// vw_EmailNotifySettings
        /// </summary>
        vw_EmailNotifySettings,
        /// <summary>
        /// vw_DesktopNotifySettings
        /// </summary>
        vw_DesktopNotifySettings,
        /// <summary>
        /// vw_HA
        /// </summary>
        vw_HA,

        /// <summary>
        /// vw_Testpoint_findID query
        /// </summary>
        vw_Testpoint_findID = 101,
        /// <summary>
        /// vw_Host create query
        /// </summary>
        vw_Host_c = 201,
        /// <summary>
        /// vw_Testpoint create query
        /// </summary>
        vw_Testpoint_c = 202,
        /// <summary>
        /// vw_TestpointEvent create query
        /// </summary>
        vw_TestpointEvent_c = 203,
        /// <summary>
        /// vw_SchemaVersion create query
        /// </summary>
        vw_SchemaVersion_c = 204,        
        /// <summary>
        /// vw_HA create query
        /// </summary>
        vw_HA_c = 205,
        /// <summary>
        /// vw_Host update query
        /// </summary>
        vw_Host_u = 301,
        /// <summary>
        /// vw_TestpointOption update query
        /// </summary>
        vw_TestpointOption_u = 302,
        /// <summary>
        /// vw_EmailNotifySettings update query
        /// </summary>
        vw_EmailNotifySettings_u = 303,
        /// <summary>
        /// vw_DesktopNotifySettings update query
        /// </summary>
        vw_DesktopNotifySettings_u = 304,
        /// <summary>
        /// vw_HA update query
        /// </summary>
        vw_HA_u = 305,

        /// <summary>
        /// vw_Host delete query
        /// </summary>
        vw_Host_d = 401,
        /// <summary>
        /// vw_HA delete query
        /// </summary>
        vw_HA_d = 402

    }
}
